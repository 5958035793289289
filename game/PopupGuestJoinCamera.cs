/*
 * Invites a guest user to sign up, showing a description chosen by popup type, a price, and
 * buttons to continue as a guest or open the hub login. Everything starts from InstantiateAndShow,
 * which refuses when the user is not a guest. For the tutorial friend type, it sends a one-time
 * event reward request, or refuses if that event is already recorded. Each refusal calls the hide
 * callback at once and returns null. Otherwise it loads the prefab, runs Init with the camera
 * disabled, stores the callback and starts ShowAfter, which re-enables the camera one frame later.
 * Closing pops the popup, dismisses the panel, calls the callback and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System;

public class PopupGuestJoinCamera : MonoBehaviour, 
										IPopupCamera
{
	public delegate void DelegateHide();
	
	public Camera			m_cam		= null;
	public SpriteRoot		m_imgBlack	= null;
	public SpriteRoot		m_imgBodyBG	= null; // 스크롤 바디
	public Transform 		m_tmHead	= null; // 하단 고정	
	public Transform		m_tmTail	= null; // 상단 고정
	public GameObject		m_objSlider	= null;  // slider
	public GameObject  		m_objSliderBG = null; // slider bg

	public UIScrollList		m_sclDesc	= null;			
	public UIPanel			m_mainPanel	= null;
			
	public SpriteText		m_textTitle	= null; //고스트 유저 입니다.		
	public SpriteText		m_textReward = null; // 보상
	public SpriteText		m_textNpcName = null; // NPC 이름

	public SpriteText		m_textHubDesc = null;
	
	public SpriteText		m_textCash = null; // 가격	
	
	public UIButton			m_btnCloseForGuestUser = null; // 계속사용 버튼	
	public UIButton			m_btnHub	= null;   // 허브 가입 버튼
				
	public DelegateHide		m_delegateHide = null;
	
	private TimeAnimation m_aniBlack;
	
	/// <summary>
	/// Set in Awake to the most recently created popup.
	/// </summary>
	public static PopupGuestJoinCamera Instance = null;
			
	public Camera GetCamera()
	{
		return m_cam;
	}
	public void OnEscape()
	{
		if(D.L)	Debug.Log("OnEscape");
		OnClose();
	}
	
	void Awake()
	{
		Instance = this;
	}
			
	void Start ()
	{
		UnityUtil.CheckRenderCamera(this, m_cam);
		UnityUtil.SetResize3x3(this);
		
		UnityUtil.SetButtonScript(this);
		
		// Created in Start, which runs before ShowAfter resumes after its one-frame wait, so the
		// overlay animation exists when it is first shown.
		m_aniBlack						= new TimeAnimation(0.1f, DelegateAniBlack);
	}
	
	public void Show()
	{		
		StartCoroutine(ShowAfter());
	}
	
	IEnumerator ShowAfter()
	{
		PopupCameraManager.Push(this, GetType().ToString());
		
		yield return null;
		
		gameObject.SetActive(true);
		m_cam.enabled = true;
		
		m_aniBlack.Show(true);
		m_mainPanel.BringIn();	
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		yield return new WaitForSeconds(0.1f);			
	}
	
	private void Init(int itype)
	{	
		// The camera stays off until ShowAfter turns it on, so the popup is not rendered while
		// Init fills it in.
		m_cam.enabled = false; // 비활성화 시킴.
		
		m_textTitle.LocalizedText = "#GuestJoinTitle"; //회원 가입 안내
						
		m_textReward.LocalizedText = "#Reward"; // 보상
		m_textNpcName.LocalizedText = "NPC01"; // NPC 위치. . 	
		
		// Any type not matched in this chain falls back to the generic description.
		if(itype == ((int)PopupGuestType.type.TUTORIAL_FRIEND))
			m_textHubDesc.LocalizedText = "#GuestFriendDesc_01";
		else if(itype == ((int)PopupGuestType.type.TUTORIAL_FISH_CHILD))
			m_textHubDesc.LocalizedText = "#GuestFriendDesc_Level";
		else if(itype == ((int)PopupGuestType.type.PEARL_RENTAL))
			m_textHubDesc.LocalizedText = "#GuestPearlRentalDesc";
		else
			m_textHubDesc.LocalizedText = "#GuestFriendDesc";
		
		m_sclDesc.ScrollListTo(0f);
		m_sclDesc.UpdateCamera();				
		
		// 스크롤 판단
		float textHeight = m_textHubDesc.GetDisplayLineCount() * m_textHubDesc.characterSize;
		// Estimated text height is lines times characterSize plus the gaps between lines: 4 lines
		// of size 10 with spacing 2 give 40 + 3 × 2 = 46.
		textHeight += (m_textHubDesc.GetDisplayLineCount() -1) * m_textHubDesc.lineSpacing;
		
				
		float scrollWidthSize = m_sclDesc.viewableArea.y;	
			
		// The slider and its background appear only when the floored height exceeds the viewable
		// height. For example, a height of 46 against an area of 50 keeps them hidden.
		if(Math.Floor(textHeight) <= scrollWidthSize)
		{
			m_objSliderBG.SetActive(false);
			m_objSlider.SetActive(false);	
		}
		else
		{
			m_objSliderBG.SetActive(true);
			m_objSlider.SetActive(true);				
		}	
			
		m_sclDesc.touchScroll = true;
				
		
		// 가격표시
		m_btnCloseForGuestUser.LocalizedText = "#ButtonLater";
		
		m_btnHub.LocalizedText = "#ButtonJoin";
					
		int iprice = 5;
		m_textCash.LocalizedText = Localization.GetRealCurrency(iprice);
		
		
	}
	
	void Update()
	{
		// Animation
		m_aniBlack.Update();
	}
	
	
	void OnInputSkip()
	{
		if(D.L)	Debug.Log("OnInputSkip");
	}
		
	void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);
		Hide();
	}
	
	void OnHub()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);			// 버튼 소리
		// The popup stays open while the hub login view is shown.
		PluginManager.Instance.ShowHubLoginView();
	}
	
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		
		if(ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
		
	}	
	
	public void Hide()
	{
		StartCoroutine(HideAfter());
	}
	IEnumerator HideAfter()
	{
		yield return null;
		
		PopupCameraManager.Pop(this);
		
		(m_mainPanel).Dismiss();
		m_aniBlack.Show(false);
		
		if(m_delegateHide != null)
			m_delegateHide();
		
		Destroy(gameObject);
	}
	
	static public PopupGuestJoinCamera InstantiateAndShow(int itype, DelegateHide funcHide)
	{
		// Non-guests never see the popup; the callback runs immediately so the caller can carry
		// on.
		if(Hub2Manager.Instance.IsGuest == false)
		{
			if(D.L)	Debug.LogError("PopupGuestJoinCamera -> Hub2Manager.Instance.IsGuest == false");
			
			if(funcHide != null)
				funcHide();
			
			return null;
		}
		
		/////////////////////////////////////////////////////////////////////////////
		// 응모 물고기 보상으로 VIP 모델링 1회 응모
		if(itype == (int)PopupGuestType.type.TUTORIAL_FRIEND)
		{
			// The reward request is sent only while EV_GUEST_1 is not yet recorded. The popup
			// opens without waiting for the response, and the event is recorded when the response
			// arrives.
			if(UserInfo.GetFirstEnter("EV_GUEST_1") == null)
			{
				FishingReqEventReward req = new FishingReqEventReward();
				req.m_strEventID = "EV_GUEST_1";
				req.m_bDoNotSessionClear = true;
				
				PhpManager.Instance.SendRequest(req, (FishingResEventReward res) => 
				{
					UserInfo.Instance.AppendFirstEnter(req.m_strEventID);
				});
			}
			else
			{
				// Once the event is recorded, this type of popup is not shown again.
				if(D.L)	Debug.LogError("PopupGuestJoinCamera -> EV_GUEST_1 != null");
				
				if(funcHide != null)
					funcHide();
			
				return null;
			}
		}
		//////////////////////////////////////////////////////////////////////////////
		
		UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupGuestJoinCamera");
	
		GameObject clone		= Instantiate(obj) as GameObject;
		PopupGuestJoinCamera popup	= clone.GetComponent<PopupGuestJoinCamera>();
		if(null == popup)
		{
			if(D.L)	Debug.LogError("Resources.Load(PopupGuestJoinCamera) -> GetComponent<PopupGuestJoinCamera>() fail");
			
			Destroy(clone);
			
			if(funcHide != null)
				funcHide();
			
			return null;
		}
		
		// Init runs before the callback is stored and before Show, so the texts and slider state
		// are ready when the camera is enabled.
		popup.Init(itype);
		popup.m_delegateHide = funcHide;
		popup.Show();
		return popup;
	}
}
