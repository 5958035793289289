/*
 * A popup listing event banners. Instantiate keeps one static instance. Show() goes on only when
 * LiveMercuryEventInfo.GetMercuryEvent() has entries and otherwise hides. Show(string) caches that
 * list, sets labels, shows the loading indicator and has LoadBanner fetch the banners one after
 * another into the scroll list. AutoFit then sizes the frame to the banners, and the popup fades
 * in 0.1 s later. Yes and No report through m_delegateCommand and hide; HideAfter pops the camera,
 * fades the backdrop, calls m_delegateHide, destroys the object and clears the static reference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupMercuryEventCamera : MonoBehaviour, IPopupCamera {
	
	public UIPanel m_panel;
	
	public SpriteText m_textTitle;
	public UIButton m_buttonYes;
	public UIButton m_buttonNo;
	
	public SpriteRoot	m_imgBG;	
	public SpriteRoot	m_imgBlack;
	
	
	//Head	
	public Transform m_tmHead;
	
	//Tail
	public Transform m_tmTail;
	
	//List
	public SpriteRoot m_imgListCover;
	public SpriteText m_textEvent;
	public Transform m_tmEventIcon;	
	public Transform m_tmEventObjs;
	public UIScrollList m_sclBanner;	
	
	
	
	public PopupMercuryEventCamera()
	{
		
	}
	
	public delegate void DelegateHide(PopupMercuryEventCamera popup);
	/// <summary>
	/// Both delegates default to empty bodies, so they are invoked without null checks.
	/// </summary>
	public DelegateHide m_delegateHide = delegate(PopupMercuryEventCamera a) {};
	
	public delegate void DelegateCommand(PopupMercuryEventCamera popup, bool yes);
	public DelegateCommand m_delegateCommand = delegate(PopupMercuryEventCamera a, bool b) {};
	
	public delegate void DelegateLoadComplete();
	
	/// <summary>
	/// While true, OnEscape plays its sound but leaves the popup open.
	/// </summary>
	private bool m_bBlockDeviceInput = false;
	
 	public bool BlockDeviceInput { get { return m_bBlockDeviceInput; } }
	
	public static PopupMercuryEventCamera m_PopupMercuryEvent = null;
	
	/// <summary>
	/// Replaced in Awake by a 0.2 s backdrop fade.
	/// </summary>
	TimeAnimation m_aniBlack = TimeAnimation.Empty;
	/// <summary>
	/// Banner templates instantiated by LoadBanner; they are destroyed once the scroll list holds
	/// its items.
	/// </summary>
	private List<GameObject> m_listItem = new List<GameObject>();
	
	List<LiveMercuryEventInfo> m_listCurrEvent = new List<LiveMercuryEventInfo>();

	bool m_bShow = false;
	
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// The backdrop reaches alpha 0.5 at v = 1.
		m_imgBlack.Color = new Color(1, 1, 1, v*0.5f);
		if (TimeAnimation.Ani.BeginShow == ani) {
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		} else if (TimeAnimation.Ani.EndHide == ani)
			m_imgBlack.gameObject.SetActive(false);
	}
	
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}
	
	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if (m_bBlockDeviceInput) {
			return;
		}
		// When input is not blocked, escape counts as Yes, so m_delegateCommand receives true.
		OnYes();
	}
	
	void Awake()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
		
		m_buttonYes.Transitions = UnityUtil.DefaultButtonAnimation();
		m_buttonNo.Transitions = UnityUtil.DefaultButtonAnimation();
	}
	
	void Update()
	{
		m_aniBlack.Update();
	}
	
	void OnYes()
	{
		m_delegateCommand(this, true);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		Hide();
	}
	
	void OnNo()
	{
		m_delegateCommand(this, false);
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}
	
	public void Show()
	{
		// m_bShow stops a second Show from loading the banners again while the popup is open.
		if(m_bShow)
		{
			return;
		}
		if(LiveMercuryEventInfo.GetMercuryEvent() != null && LiveMercuryEventInfo.GetMercuryEvent().Count > 0)
		{
			
			Show(null);
		}
		else
		{
			Hide();
		}
		
	}
	
	public void Show(string strURL)
	{
		m_bShow = true;
		
		// Cached so that LoadBanner and ResizeScrollList work from the same count.
		m_listCurrEvent = LiveMercuryEventInfo.GetMercuryEvent();
		
		m_textTitle.LocalizedText = "#MercuryEventTitle";

		m_textEvent.LocalizedText = "#MainTitle_Event";
		
		m_buttonYes.LocalizedText = "#ButtonOK";
		
		PluginManager.Instance.ShowLoading();
		LoadBanner(0, DelegateBannerLoadComplete);
		
		LiveMercuryEventInfo.AppendFirstEnter();
	}
	
	/// <summary>
	/// Each call instantiates one template, and its image callback adds a copy to m_sclBanner and
	/// recurses with idx + 1. Because one template is added per call, m_listItem[idx] is the one
	/// from the same call. After the last banner the templates are destroyed, and AutoFit uses that
	/// last banner's aspect for the whole list.
	/// </summary>
	private void LoadBanner(int idx, DelegateLoadComplete delLoadComplete)
	{	
		Object pfRes = Resources.Load("UI/PopupPanel/PopupMercuryEventItem");
		GameObject objRes = GameObject.Instantiate(pfRes) as GameObject;
		m_listItem.Add(objRes);
		PopupMercuryEventItem popup = objRes.GetComponent<PopupMercuryEventItem>();
		
		if(m_listCurrEvent.Count > 0)
		{
			LiveMercuryEventInfo mercury  = m_listCurrEvent[idx];
			popup.LoadImage(mercury, delegate (LiveMercuryEventInfo data, float aspect)
			{	
				IUIListObject item = m_sclBanner.CreateItem(m_listItem[idx]);
				PopupMercuryEventItem listedItem = item.gameObject.GetComponent <PopupMercuryEventItem>();
				listedItem.SetEventUrlInfo(data);
				if(idx < (m_listCurrEvent.Count - 1))
				{
					LoadBanner(idx+1, DelegateBannerLoadComplete);
				}
				else
				{
					foreach(GameObject template in m_listItem)
					{
						GameObject.Destroy(template);
					}
					m_listItem.Clear();
					AutoFit(aspect);
					delLoadComplete();
				}
			});
		}
		else
		{
				// With no events, the popup destroys itself at once and the loading indicator is
				// hidden.
				foreach(GameObject template in m_listItem)
				{
					GameObject.Destroy(template);
				}
				m_listItem.Clear();
				GameObject.DestroyImmediate(gameObject);
				PluginManager.Instance.HideLoading();
		}
		
	}
	
	void DelegateBannerLoadComplete()
	{
		PluginManager.Instance.HideLoading();
		// The popup appears 0.1 s after the last banner has loaded.
		StartCoroutine(ShowAfter(0.1f));
	}
	
	public void Show(float delay)
	{
		StartCoroutine(ShowAfter(delay));
	}
	
	/// <summary>
	/// Shows at once, with no delay and no sound.
	/// </summary>
	public void ShowForce()
	{
			PopupCameraManager.Push(this, this.GetType().ToString());
			
			m_aniBlack.Show(true);
		m_panel.BringIn();
	}
	
	/// <summary>
	/// Unlike HideAfter, this leaves m_PopupMercuryEvent and m_bShow as they are and destroys the
	/// object immediately.
	/// </summary>
	public void HideForce()
	{
		PopupCameraManager.Pop(this);
						
		m_panel.Dismiss();
			
				m_aniBlack.Show(false);
			
		m_delegateHide(this);
		GameObject.DestroyImmediate(gameObject);
	}
	
	public void Hide()
	{
		StartCoroutine(HideAfter());
	}
	
	IEnumerator ShowAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		PopupCameraManager.Push(this, this.GetType().ToString());
		
		m_aniBlack.Show(true);
		m_panel.BringIn();
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}
	
	IEnumerator HideAfter() 
	{
		// After one frame it pops, dismisses the panel, fades out and notifies.
		// m_PopupMercuryEvent and m_bShow are cleared so a later Instantiate creates a new popup.
		yield return null;
		PopupCameraManager.Pop(this);
						
		m_panel.Dismiss();
			
				m_aniBlack.Show(false);
			
		m_delegateHide(this);
		GameObject.Destroy(gameObject);
		m_PopupMercuryEvent = null;
		m_bShow = false;
	}
	
	
	/// <summary>
	/// Returns the existing popup or loads a new one; returns null on a missing prefab or
	/// component.
	/// </summary>
	public static PopupMercuryEventCamera Instantiate()
	{
		if(m_PopupMercuryEvent == null)
		{
			Object pfRes = Resources.Load("UI/PopupPanel/PopupMercuryEventCamera");
			if (null == pfRes) {
				if (D.L)Debug.LogError("Resources.Load(PopupMercuryEventCamera) fail");
				return null;
			}
		
			GameObject objRes = GameObject.Instantiate(pfRes) as GameObject;
		
			m_PopupMercuryEvent = objRes.GetComponent<PopupMercuryEventCamera>();
			if (null == m_PopupMercuryEvent) {
				if (D.L)Debug.LogError("Resources.Load(PopupMercuryEventCamera) -> GetComponent<PopupMercuryEventCamera>() fail");
				Destroy(objRes);
				return null;
			}
		}
		return m_PopupMercuryEvent;
	}
	
	/// <summary>
	/// Head, tail and a 20 margin form the height outside the list. For example, a list height of
	/// 300 gives a background of 320, head y 158, tail y −160, list centre −5, event header y 146
	/// and a cover height of 158 − 146 + 2 = 14.
	/// </summary>
	public void AutoFit(float aspect)
	{
		SpriteRoot head = m_tmHead.gameObject.GetComponent<SpriteRoot>();
		float bg_height = head.height;
		bg_height += m_tmTail.gameObject.GetComponent<SpriteRoot>().height;
		
		float space = 20f;
		
		bg_height +=space;    // Head, Tail 여백
		
		ResizeScrollList(aspect, bg_height);

		m_imgBG.SetHeight(m_sclBanner.viewableArea.y+20f);
		
		float bg_half_height = m_imgBG.height * 0.5f;
		float head_bg_gap = 2f;
		
		Vector3 pos;
		
		pos = m_tmHead.localPosition;
		pos.y = bg_half_height - head_bg_gap;
		m_tmHead.localPosition = pos;
		
		pos = m_tmTail.localPosition;
		pos.y = -bg_half_height;
		m_tmTail.localPosition = pos;
		
		
		pos = m_sclBanner.transform.localPosition;
		pos.y = m_tmTail.localPosition.y + m_sclBanner.viewableArea.y * 0.5f + 5f;
		m_sclBanner.transform.localPosition = pos;
		
		pos = m_tmEventObjs.localPosition;		
		pos.y = m_sclBanner.transform.localPosition.y + m_sclBanner.viewableArea.y * 0.5f + 1f; 
		m_tmEventObjs.localPosition = pos;
		
		float bg_coverheight = m_tmHead.localPosition.y - m_tmEventObjs.localPosition.y + head_bg_gap;
		m_imgListCover.SetSize(m_imgListCover.width, bg_coverheight);

	}
	
	/// <summary>
	/// List height is viewableArea.x × aspect × event count, capped by the camera height minus the
	/// fixed parts. With x 200, aspect 0.5 and 3 events it is 300; with orthographicSize 240 and
	/// 100 outside the list, 380 is available, so 300 stays and scrolling is off. With 5 events,
	/// 500 is capped to 380, scrolling is turned on and the head is resized to 240 − 400/2 + 2 =
	/// 42.
	/// </summary>
	public void ResizeScrollList(float aspect, float fHeightExceptList)
	{
		float camHeight = GetComponent<Camera>().orthographicSize*2;
        
        float listHeightAble = camHeight - fHeightExceptList;

		float viewableY = m_sclBanner.viewableArea.x * (aspect * m_listCurrEvent.Count);
        			
		// 화면보다 크면 현재 화면은 그대로..
        viewableY = Mathf.Min(listHeightAble, viewableY);
		
        m_sclBanner.viewableArea = new Vector2(m_sclBanner.viewableArea.x, viewableY);
        m_sclBanner.UpdateCamera();
		
		// PickRange 가 길어졌다. -> 스크롤 가능하다.
        if (listHeightAble == viewableY) {
            m_sclBanner.controlIsEnabled = true;
			
			// 뷰블 사이즈만큼만 head, tail 배경 애니매이션 해야한다.
			float height = GetComponent<Camera>().orthographicSize;
	
			float fHeadHeight = height - (m_sclBanner.viewableArea.y + 20f)* 0.5f + 2f;
				
			SpriteRoot head = m_tmHead.gameObject.GetComponent<SpriteRoot>();
			head.SetSize(head.width , fHeadHeight);  // head의 와이드길이 * 헤드바닥 테두리 두께
			head.SetCustomMeshResize3x3();
        } else {
            m_sclBanner.controlIsEnabled = false;
        }
	}
	
	public void SetBlockDeviceInput(bool inputBlock)
	{
		m_bBlockDeviceInput = inputBlock;
	}
}
