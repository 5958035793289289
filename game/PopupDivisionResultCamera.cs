/*
 * Shows last week's division ranking in a popup that renders through its own camera. Instantiate
 * loads the prefab, and Init must run before display: it builds the dim-backdrop animation, keeps
 * the ranking response, fills the title and texts, fits the panel's bring-in scale to the screen,
 * and creates a child rank list fed with the same response. ShowNow pushes the popup onto
 * PopupCameraManager and fades in the backdrop ahead of the panel. Hide pops it, dismisses the
 * panel, fades the backdrop out, fires the hide and close delegates and destroys the object. The
 * rank list reports back through callbacks that toggle the empty-list text and the title's
 * remaining time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// 지난주 랭킹 보여주는 UI
public class PopupDivisionResultCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateHide ( PopupDivisionResultCamera popup );
	public delegate void DelegateClose();
	public delegate void DelegateReqRankListAfter(FishingResDivisionRankList res);
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it points at the most recently awakened popup and
	/// becomes null as soon as any instance is destroyed.
	/// </summary>
	public static PopupDivisionResultCamera Instance = null;
	
	#region UI variable
	public Camera					m_cameraPopup = null;
	public SpriteBase 				m_imgBlack = null;
	public UIPanel					m_uiPanel = null;

	[Header("Top UI")]
	public SpriteBase				m_bgTop;
	public SpriteText				m_textTitle;

	[Header("Center UI")]
	public SpriteBase				m_bgCenter;
	public SpriteText				m_textDivisionResultInfo;
	public SpriteText				m_textRankEmpty;
	public Transform				m_tmDivisionRankInfo;

	[Header("Bottom UI")]
	public SpriteBase				m_bgBottom;
	public UIButton					m_btnClose;	
	public SpriteText				m_textButton;	
	#endregion
	
	#region member variable
	/// <summary>
	/// All three delegates start as no-op lambdas, so they can be invoked without null checks
	/// unless a caller assigns null.
	/// </summary>
	public DelegateHide				m_delegateHide = (popup) => { };
	public DelegateClose			m_delegateClose = () => { };
	public DelegateReqRankListAfter	m_delegateReqRankListAfter = (res) => { };
	#endregion

	#region private member variable
	/// <summary>
	/// Update ticks this silent one-second animation until Init replaces it with the 0.1 s backdrop
	/// fade.
	/// </summary>
	TimeAnimation m_aniBlack = new TimeAnimation(1f, (float a, TimeAnimation.Ani b) => { } );
	PopupDivisionRankItemList m_RankList = null;
	FishingResDivisionRankList m_prevRankingRes = null;
	#endregion
    
	/// <summary>
	/// Maps animation progress v to backdrop alpha v*0.5, so a fully shown backdrop is half opaque.
	/// When showing begins, the sprite is stretched to 1.1 times full screen and enabled; once
	/// hiding ends, it is disabled.
	/// </summary>
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{ 
		m_imgBlack.Color = new Color(1,1,1, v*0.5f);

		if(ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
			m_imgBlack.gameObject.SetActive(false);
	}

	public Camera GetCamera() { return m_cameraPopup; }
	public void OnEscape() 
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}
	public void Show() { PopupPriorityManager.ShowRequest(this); }
	public void Hide() { _Hide(); }
	public void ShowNow()
	{
		// Paired with the Pop in _Hide, which runs before the panel's dismiss transition starts.
		PopupCameraManager.Push(this, GetType().ToString());
		gameObject.SetActive(true);
		_Show();
	}
	#region private function
	void _Show() 
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		StartCoroutine(ShowUIPanelAfter());
	}
	void _Hide() 
	{ 
		PopupCameraManager.Pop(this);
		// The rank list container is hidden at once so it does not stay visible while the panel's
		// dismiss transition plays.
		m_tmDivisionRankInfo.gameObject.SetActive(false);
		StartCoroutine(HideUIPanelAfter());
	}
	IEnumerator ShowUIPanelAfter()
	{
		// Waits a frame, starts the backdrop fade, then brings in the panel 0.1 s later, so the
		// backdrop leads the panel.
		yield return null;
		m_aniBlack.Show(true);
		yield return new WaitForSeconds(0.1f);
		m_uiPanel.BringIn();
	}
	IEnumerator HideUIPanelAfter()
	{
		yield return null;
		// Order: dismiss the panel, wait 0.2 s, fade the backdrop out over 0.1 s, notify the hide
		// and then the close listeners, and destroy after 0.5 s. Update keeps ticking the fade
		// during that delay, so the fade finishes before the object goes.
		m_uiPanel.Dismiss();
		yield return new WaitForSeconds(0.2f);
		m_aniBlack.Show(false);
		m_delegateHide(this);
		m_delegateClose();
		Destroy(gameObject, 0.5f);
	}
    #endregion

    #region instantiate
    /// <summary>
    /// Returns null if the prefab is missing or lacks this component, logging when D.L is set. In
    /// the second case the clone is destroyed first.
    /// </summary>
    public static PopupDivisionResultCamera Instantiate()
	{
	    UnityEngine.Object createObject = Resources.Load("UI/PopupPanel/PopupDivisionResultCamera");
	    if( null == createObject ) 
	    {
	    	if( D.L ) { UnityEngine.Debug.LogError("Resources.Load(PopupDivisionResultCamera) fail"); }
	        return null;
	    }
	    
	    GameObject go = Instantiate( createObject ) as GameObject;
	    PopupDivisionResultCamera script = go.GetComponent<PopupDivisionResultCamera>();
	    if( null == script )
	    {
	       if( D.L ) { UnityEngine.Debug.LogError("Resources.Load(PopupDivisionResultCamera) -> GetComponent<PopupDivisionResultCamera>() fail"); }
	       Destroy(go);
	       return null;
	    }
	    
	    return script;
	}
    #endregion

    #region unity event function
	void Awake()
	{
		Instance = this;
		UnityUtil.CheckRenderCamera(this, m_cameraPopup) ;
	}
	void OnDestroy()
	{
		Instance = null;
	}
	void Update()
	{
		m_aniBlack.Update();
	}
	#endregion

	#region public function
	/// <summary>
	/// Must run before ShowNow, because UpdateTimeString reads m_prevRankingRes; a null res leaves
	/// the remaining time out of the title.
	/// </summary>
	public void Init(FishingResDivisionRankList res = null)
	{
		// Replaces the one-second placeholder animation with the 0.1 s backdrop fade driven by
		// DelegateAniBlack.
		m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);
		m_aniBlack.HideJust();
		UnityUtil.SetButtonScript(this);
		
		// Stored before InitLocalizedText and InitRankList because both read it: the first for the
		// title's remaining time, the second to seed the list.
		m_prevRankingRes = res;

		InitLocalizedText();
		InitPopupScale();
		InitRankList();
	}
	#endregion

	#region private function
	/// <summary>
	/// Fits the panel to wide screens by writing one uniform scale into every Scale step of the
	/// BringInForward transition. Example: orthographicSize 400 on 1920x1080 gives height 800 and
	/// width about 1422. With a center width of 1000 and top, center and bottom heights summing to
	/// 700, the x scale is 1.42 and the y scale 1.14. The smaller value, 1.14, is used for both
	/// axes. When the width minus 20 is not above the center width, the scale stays at 1,1.
	/// </summary>
	void InitPopupScale()
    {
	    float width, height;
	    // 팝업 사이즈가 작은 경우 크기 조정
		Vector2 size = Vector2.one;
        height = m_cameraPopup.orthographicSize * 2;
        width = height * Screen.width / Screen.height;
        if (width - 20 > m_bgCenter.width)
	    {
	        // 팝업 폭에 꽉차게 스케일 조정
	        size.x = width / m_bgCenter.width;
	        // 팝업 높이에 꽉차게 스케일 조정
	        size.y = height / (m_bgTop.height + m_bgCenter.height + m_bgBottom.height);
	        // 작은 값으로 스케일 늘림(패딩 생기면 안됨)
	        if (size.x > size.y)
	            size.x = size.y;
	        else
	            size.y = size.x;
	    }
	    // size를 EZTransition에 추가하여 팝업 연출 완성
	    EZTransition t = m_uiPanel.GetTransition(UIPanelManager.SHOW_MODE.BringInForward);
	    // Without a BringInForward transition, the computed scale is not applied.
	    if (t != null)
	    {
	        for (int i = 0; i < t.animationTypes.Length; i++)
	        {
	            if (t.animationTypes[i] == EZAnimation.ANIM_TYPE.Scale)
	            {
	                t.animParams[i].vec2 = new Vector3(size.x, size.y, 1);
	            }
	        }
	    }
    }

	void InitLocalizedText()
	{
		m_textButton.LocalizedText = "#ButtonOK";
		m_textRankEmpty.LocalizedText = "#DivisionResultEmpty";
		// Stays hidden until the rank list's callback reports no data.
		m_textRankEmpty.gameObject.SetActive(false);
		m_textDivisionResultInfo.LocalizedText = "#DivisionResultInfo";
		UpdateTimeString();
	}

	/// <summary>
	/// Builds the title from the localized "#DivisionResult" plus a remaining-time suffix taken
	/// from m_iEndTime seconds. 93600 s is 1 day 2 h and gives "(1D)"; 18000 s gives "(5H)"; under
	/// an hour still shows "(1H)". The suffix is dropped when there is no response, the end time is
	/// negative, it exceeds 15 days, or bHideTime is set.
	/// </summary>
	void UpdateTimeString(bool bHideTime = false)
	{
		bool bNoRes = m_prevRankingRes == null;
		TimeSpan ts = bNoRes ? TimeSpan.Zero : TimeSpan.FromSeconds(m_prevRankingRes.m_iEndTime);
		int day = ts.Days;
		int hour = ts.Hours < 1 ? 1 : ts.Hours;
		string strRemainTime = (day == 0) ? string.Format("({0}H)", hour) : string.Format("({0}D)", day);

		if (bNoRes || m_prevRankingRes.m_iEndTime < 0 || day > 15 || bHideTime)
		{
			strRemainTime = string.Empty;
		}

		m_textTitle.LocalizedText = string.Format("{0} {1}", 
				Localization.Get("#DivisionResult"), strRemainTime);
	}

	void InitRankList()
	{
		// Creates the list only when the container is empty or no list is held, so repeated Init
		// calls keep a single list.
		if (m_tmDivisionRankInfo.childCount == 0 || m_RankList == null)
		{
			UnityEngine.Object createObject = Resources.Load("UI/PopupPanel/PopupDivisionRankItemList");
		    GameObject go = Instantiate( createObject ) as GameObject;
		    PopupDivisionRankItemList script = go.GetComponent<PopupDivisionRankItemList>();
			m_RankList = script;
		    if (m_RankList != null)
		    {
				m_RankList.transform.parent = m_tmDivisionRankInfo;
				TransformUtil.LocalPosition(m_RankList.transform, 0f, 0f, -0.1f);
				m_RankList.transform.localScale = Vector3.one;
				// When the list loads without data, the empty message is shown and the title is
				// redrawn with no remaining time.
				m_RankList.m_delegateRankList = (popup) => {
					if (!popup.HasData())
					{
						m_textRankEmpty.gameObject.SetActive(true);
						UpdateTimeString(true);
					}
					else
					{
						m_textRankEmpty.gameObject.SetActive(false);
					}					
				};
				// Reads m_delegateReqRankListAfter at call time, so a delegate assigned after Init
				// still receives the list's responses.
				m_RankList.m_delegateReqRankListAfter = (res) => {
					m_delegateReqRankListAfter(res);
				};
				m_RankList.Init(PopupDivisionRankItemList.RankType.Previous, m_prevRankingRes);
				m_RankList.SetListHeight(103f);
		    }
		}
	}

	/// <summary>
	/// Button handler that matches OnEscape except that it plays the confirm sound.
	/// </summary>
	void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		Hide();
	}
	#endregion
}
