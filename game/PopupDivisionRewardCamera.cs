/*
 * Shows the division's final-week reward popup with three tabs: reserved rewards to collect, rank
 * rewards and tier rewards. Each tab index owns one panel in m_tmPanel. ShowNow pushes the popup
 * onto PopupCameraManager, then after 0.1 s binds the render camera, fades in the backdrop and
 * brings in the panel. A frame later it opens the reserved tab if the user has reserved rewards,
 * and otherwise the current tab. Tab clicks arrive through OnTapEventAfter. Hide pops the camera,
 * dismisses the panel, notifies m_delegateClose and destroys the object a frame later.
 */
using UnityEngine;
using System.Collections;

//디비젼 마지막주 예약 보상 받는 페이지
public class PopupDivisionRewardCamera : MonoBehaviour, IPopupCamera
{
	public UIPanel					m_panel = null;
	public SpriteRoot				m_imgBlack = null;	
	public UITabButtonCtrl 			m_TabCtrl = null;
	public Transform[] 				m_tmTabBtns = null;				
	public Transform[] 				m_tmPanel = null;
	public DivisionReservedRewardPanel 	m_panelReserved = null;
	
	public SpriteText 				m_textButtonOK;

	public delegate void DelegateClose();
	public DelegateClose m_delegateClose = () => {};

	Camera	m_Camera = null;

	TimeAnimation 					m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// Starts on tab 1. ShowAfter moves it to 0 when reserved rewards exist, and tab clicks copy
	/// the control's SelectedIndex back here.
	/// </summary>
	int m_iCurrentTap = 1;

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
	/// <summary>
	/// Caches the Camera on this object on the first call and returns null if there is none.
	/// </summary>
	public Camera GetCamera()
	{
		if(m_Camera == null)
			m_Camera = GetComponent<Camera>();
		return m_Camera;
	}
	public void OnEscape() 
	{
		if(D.L) Debug.Log("OnEscape");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		OnClose();
	}
	void Awake()
	{
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
		
		m_textButtonOK.LocalizedText = "#ButtonOK";
	}
	void Start()
	{
		if(m_TabCtrl != null)
		{
			// Label order matches the tab indices 0 to 2 that ChangeTabObjs maps to panels.
			string[] tabText = new string[3] { "#REWARD_GET", "#RANK_REWARD", "#TIER_REWARD" };
			m_TabCtrl.Init (m_iCurrentTap, OnTapEventAfter, tabText);
			m_TabCtrl.ResizeByLineCount(2);
			m_TabCtrl.SetTextColor(new Color(1,1,1), new Color(38/255f,94/255f,148/255f));
		}
	}
	void Update()
	{
		m_aniBlack.Update();
	}
	/// <summary>
	/// Shows panel idx mod 3 and hides the other two: for idx 1, panel 1 is shown and panels 2 and
	/// 0 are hidden. The reserved rewards panel is refreshed every time tab 0 is selected.
	/// </summary>
	void ChangeTabObjs(int idx)
	{
		if(m_tmPanel != null && m_tmPanel.Length >= 1)
		{
			m_tmPanel[(idx + 0) % 3].gameObject.SetActive (true);
			m_tmPanel[(idx + 1) % 3].gameObject.SetActive (false);
			m_tmPanel[(idx + 2) % 3].gameObject.SetActive (false);
		}

		if(idx == 0)
			m_panelReserved.RefreshUI();
	}
	
	void OnTapEventAfter(int idx)
	{
		if(m_TabCtrl != null)
		{
			m_TabCtrl.UpdateUI(idx);
	
			ChangeTabObjs(idx);
			m_iCurrentTap = m_TabCtrl.SelectedIndex;
		}
	}
 
	void OnClose()
	{ 
		Hide();
	}
	//------------------------------------------------- 외부 참조

	public void Show()
	{
		PopupPriorityManager.ShowRequest(this);	
	}
	
	public void ShowNow()
	{
		PopupCameraManager.Push(this, GetType().ToString());
		StartCoroutine(ShowAfter(0.1f));
	}
	public void Hide()
	{
		StartCoroutine(HideAfter());
	}
	//------------------------------------------------- Coroutine
	IEnumerator ShowAfter(float fDelay = 0.5f)
	{
		yield return new WaitForSeconds(fDelay);
	
		UnityUtil.SetRenderCamera(this);
		
		m_aniBlack.Show(true);
		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		
		yield return null;

		// UserInfo.Division is checked for null before its reserved list is counted.
		if (UserInfo.Division != null && UserInfo.Division.GetReservedRewardList().Count > 0)
		{
			m_iCurrentTap = 0;
			m_TabCtrl.UpdateUI(m_iCurrentTap);
		}
		ChangeTabObjs(m_iCurrentTap);

		yield return new WaitForSeconds(0.3f);
	}
	IEnumerator HideAfter()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		yield return null;
		
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		
		// The delegate field is public and may have been set to null, hence the check.
		if(m_delegateClose != null) m_delegateClose();
		
		yield return null;
		Destroy(gameObject);
	}
	//------------------------------------------------- InstanceFunc
	public static PopupDivisionRewardCamera Instantiate()
	{
	    // Returns null if the prefab is missing or lacks this component, logging when D.L is set,
	    // and destroys the clone in the second case.
	    Object createObject = Resources.Load("UI/PopupPanel/PopupDivisionRewardCamera");
	    if( null == createObject ) 
	    {
	    	if( D.L ) { UnityEngine.Debug.LogError("Resources.Load(PopupDivisionRewardCamera) fail"); }
	        return null;
	    }
	    
	    GameObject kGameObject = Instantiate( createObject ) as GameObject;
	    PopupDivisionRewardCamera kPopupScript = kGameObject.GetComponent<PopupDivisionRewardCamera>();
	    if( null == kPopupScript )
	    {
	       if( D.L ) { UnityEngine.Debug.LogError("Resources.Load(PopupDivisionRewardCamera) -> GetComponent<PopupDivisionRewardCamera>() fail"); }
	       Destroy(kGameObject);
	       return null;
	    }
	    
	    return kPopupScript;
	}
	
}
