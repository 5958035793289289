/*
 * Shows one guild in a popup with three tabs (info, members, battle match) and a bottom Yes button
 * whose label and state depend on POPUP_TYPE. A caller gets the single cached instance from the
 * static Instantiate, then calls Show(type, guild), which stores both and starts ShowAfter.
 * ShowAfter fills the tabs (InitText) and header (SetHeaderLayout), then on the next frame pushes
 * the popup on PopupCameraManager, fades in the black backdrop and brings the panel in. Button
 * presses report back through m_delegateCommand. Hide runs HideAfter, which tears everything down
 * and clears the cached instance and m_bShow so a later Instantiate and Show start fresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupGuildInfoV2Camera : MonoBehaviour, IPopupCamera
{
	public class PopupScrollItem
	{
		public GameObject m_gameObj;
		public float	 m_fOldY = -9999.0f;
	}
	
	public enum POPUP_TYPE
	{
		NONE,
		GUILD_JOIN_CANCEL,
		GUILD_INVITE_ACCEPT,
		GUILD_REQ_JOIN,
		GUILD_CANNOT_REQ_JOIN,
		GUILD_INFO
	}
	
	public delegate void DelegateComfirm(bool bYes);
	/// <summary>
	/// Receives the popup and true when OnYes forwards a press, false when OnCancel does; the popup
	/// does not hide itself, so the handler decides whether to close it.
	/// </summary>
	public delegate void DelegateCommand(PopupGuildInfoV2Camera popup, bool bYes);
	public DelegateCommand	m_delegateCommand;
	
	public delegate void DelegateHide(PopupGuildInfoV2Camera popup);
	/// <summary>
	/// Defaults to an empty lambda so it can be invoked before a caller assigns one; OnClose,
	/// HideForce and HideAfter each invoke it while closing.
	/// </summary>
	public PopupCashV2Camera.DelegateClose m_delegateClose = new PopupCashV2Camera.DelegateClose(()=>{});

	public UIPanel m_panel;
	public UIButton m_buttonYes;
	
	public SpriteRoot 			m_imgBlack;
	public GameObject 			m_objBtnClose;
	public SpriteRoot 			m_imgHeadTabShadow;	
	public Transform 			m_tmTabRoot;
	public Transform[]			m_tmTabButton;
	public SpriteRoot[]			m_imgTabWhite;
	public SpriteRoot[]			m_imgTabBlue;

	public UITabButtonCtrl	m_TabCtrlGuild;
	public Transform[]		m_tmTabs;
	/// <summary>
	/// Stays Empty until Awake builds the real 0.2-second backdrop fade; Update ticks it every
	/// frame.
	/// </summary>
	TimeAnimation			m_aniBlack = TimeAnimation.Empty;

	public GuildInfoV2Panel	m_GuildInfoPanel = null;
	public GuildMemberPanel	m_GuildMemberPanel = null;
	public GuildBattleMatchPanel m_GuildMatchPanel = null;
	
	/// <summary>
	/// Created lazily by SetButtonGray on first use and reused after that through its ref
	/// parameter.
	/// </summary>
	UIButton				m_btnGray = null;

	/// <summary>
	/// Selected tab index, starting at 0; Start passes it to the tab control and OnTapEventAfter
	/// keeps it in step with the control.
	/// </summary>
	int					m_iCurrentTap = 0;
	bool				m_bBlockDeviceInput = false;
	POPUP_TYPE			m_ePopupType = POPUP_TYPE.NONE;

	FishingGuild		m_FishingGuild = null;

	public bool BlockDeviceInput
	{
		get
		{
			return m_bBlockDeviceInput;
		}
	}

	/// <summary>
	/// Callback of m_aniBlack: the backdrop alpha is half of v, so v = 1 gives 0.5 and v = 0.6
	/// gives 0.3. On BeginShow the backdrop is stretched to 1.1 times full size and activated, and
	/// on EndHide it is deactivated.
	/// </summary>
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1, 1, 1, v * 0.5f);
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
	
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	/// <summary>
	/// Escape closes the popup unless SetBlockDeviceInput(true) has been called.
	/// </summary>
	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");
		if(m_bBlockDeviceInput == false)
			OnClose();
	}

	void Awake()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);
		
		// Hiding at once makes the backdrop start invisible, so the first Show fades it in from
		// zero.
		m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(this.DelegateAniBlack));
		m_aniBlack.HideJust();

	}

	void Start()
	{
		// With no tab control the tab contents are left in their prefab state.
		if( m_TabCtrlGuild != null )
		{
			string[] key_list = new string[] { "#GUILD_INFO", "#GUILD_MEMBER", "#GUILD_BATTLE_INFO" };
			m_TabCtrlGuild.Init( m_iCurrentTap, OnTapEventAfter, key_list );
			m_TabCtrlGuild.SetTextColor( new Color( 1, 1, 1 ), new Color( 38.0f / 255.0f, 94.0f / 255.0f, 148.0f / 255.0f ) );
			
			ChangeTabObjs( m_iCurrentTap );
		}	

	}

	/// <summary>
	/// Fills texts and panels for the stored m_ePopupType and m_FishingGuild, so Show must set both
	/// first. The Yes button is first put back at the centre and the Delete button hidden, so every
	/// type starts from the same layout. Only GUILD_INVITE_ACCEPT brings the Delete button back and
	/// shifts Yes to x = 24. NONE leaves the Yes label as it is.
	/// </summary>
	private void InitText()
	{
		// The length check keeps index 1 in range; that tab holds the member list description
		// text.
		if( m_tmTabs != null && m_tmTabs.Length >= 3 )
		{
			UnityUtil.SetChildObjText( m_tmTabs[ 1 ],"GuildMemberListPanel/BG_BODY_Search/0_BG_Desc/Text_Desc", "#GUILD_MEMBERLIST_EXP", true, true );
		}

		GameObject BtnYes = UnityUtil.GetChildObjGameObj( transform, "PopupMainPanel/BG_TAIL/BTN_Yes" );
		GameObject Btn3Delete = UnityUtil.GetChildObjGameObj( transform, "PopupMainPanel/BG_TAIL/3_BTN_Delete" );

		if( BtnYes != null )
			BtnYes.transform.localPosition = new Vector3( 0.0f, 10.2f, -0.1f );
		if( Btn3Delete != null )
			Btn3Delete.SetActive( false );

		if( m_ePopupType == POPUP_TYPE.GUILD_JOIN_CANCEL )
		{
			UnityUtil.SetChildObjText( transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#GUILD_JOIN_CANCEL", true, true );
		}
		else if( m_ePopupType == POPUP_TYPE.GUILD_INVITE_ACCEPT )
		{
			if( Btn3Delete != null )
				Btn3Delete.SetActive(true);
			if( BtnYes != null )
				BtnYes.transform.localPosition = new Vector3( 24.0f, 10.2f, -0.1f );

			UnityUtil.SetChildObjText( transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#GUILD_INVITE_ACCEPT", true, true );
			UnityUtil.SetChildObjText( transform, "PopupMainPanel/BG_TAIL/3_BTN_Delete/Text_Delete", "#GUILD_INVITE_CANCEL", true, true );
		}
		else if( m_ePopupType == POPUP_TYPE.GUILD_REQ_JOIN )
		{
			// A guild with m_iJoinFree == 1 gets the "#JoinNow" label instead of the request
			// label.
			if( m_FishingGuild != null && m_FishingGuild.m_iJoinFree == 1)
			{
				UnityUtil.SetChildObjText( transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#JoinNow", true, true );
			}
			else
			{
				UnityUtil.SetChildObjText( transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#GUILD_REQ_JOIN", true, true );
			}
		}
		else if( m_ePopupType == POPUP_TYPE.GUILD_INFO )
		{
			UnityUtil.SetChildObjText( transform,"PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#ButtonOK", true, true );
		}
		else if( m_ePopupType == POPUP_TYPE.GUILD_CANNOT_REQ_JOIN )
		{
			UnityUtil.SetChildObjText( transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#GUILD_REQ_JOIN", true, true );
			// Swaps the Yes button for a gray copy showing the description message, so the join
			// cannot be requested.
			SetButtonGray( m_buttonYes, ref m_btnGray, "#GUILD_CANNOT_REQ_JOIN_DESC" );
		}

		if( m_FishingGuild != null )
		{
			if( m_GuildInfoPanel != null )
				m_GuildInfoPanel.SetData( m_FishingGuild );

			if( m_GuildMemberPanel != null )
			{
				List<FishingGuildMember> temp_member_list = new List<FishingGuildMember>();
				// Only members with m_iGrade above 100 are passed to the member panel: grade 100
				// is skipped, grade 101 is listed.
				for( int i = 0; i < m_FishingGuild.m_listMember.Count; i++ )
				{
					FishingGuildMember member = m_FishingGuild.m_listMember[ i ];
					if( member.m_iGrade <= 100 )
					{  
						continue;
					}					
					temp_member_list.Add( member );
				}				
				m_GuildMemberPanel.SetGuildMemberList( temp_member_list, ClickDelegateWithData );
			}

			if( m_GuildMatchPanel != null )
				m_GuildMatchPanel.Init( m_FishingGuild );
		}


		// This runs even when no guild was given, so the member panel is always initialised.
		if( m_GuildMemberPanel != null )
			m_GuildMemberPanel.InitUI();
	}

	/// <summary>
	/// Member panel click callback: opens the user info popup for the clicked member with this
	/// guild, the member's level and hub IDs. A null item is ignored.
	/// </summary>
	void ClickDelegateWithData( PopupGuildMemberItem item )
	{
		if( item != null )
		{
			PopupUserInfoCamera popupUserInfo = PopupUserInfoCamera.Instantiate();
			if( popupUserInfo != null )
			{
				popupUserInfo.Init( PopupUserInfoCamera.UIType.GuildMemberInfo, m_FishingGuild );
				popupUserInfo.SetLevelText(item.Data.m_iLevel);
				popupUserInfo.Show( item.Data.m_strHubID, item.Data.m_nHubUID );
			}
		}
	}

	/// <summary>
	/// Activates tab idx % 3 and deactivates the other two; for idx = 1, tab 1 is shown and tabs 2
	/// and 0 are hidden. Only the first three entries are touched.
	/// </summary>
	void ChangeTabObjs( int idx )
	{
		if( m_tmTabs != null && m_tmTabs.Length >= 3 )
		{
			m_tmTabs[ idx % 3       ].gameObject.SetActive(true);
			m_tmTabs[ (idx + 1) % 3 ].gameObject.SetActive(false);
			m_tmTabs[ (idx + 2) % 3 ].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// After the control redraws and the content is swapped, the stored index is read back from the
	/// control's SelectedIndex rather than taken from idx.
	/// </summary>
	void OnTapEventAfter( int idx )
	{
		if( m_TabCtrlGuild != null )
		{
			m_TabCtrlGuild.UpdateUI(idx);
			
			ChangeTabObjs( idx );
			m_iCurrentTap = m_TabCtrlGuild.SelectedIndex;
		}
	}
	/// <summary>
	/// Without this tick the backdrop fade never advances.
	/// </summary>
	void Update()
	{
		m_aniBlack.Update();
	}


	void OnToolTipPress01()
	{
		if (D.L) Debug.LogError("OnToolTipPress01");
	}

	void OnToolTipPress02()
	{
		if (D.L) Debug.LogError("OnToolTipPress02");
	}

	/// <summary>
	/// Moves btn to the gray-ignore layer and creates a same-size gray copy on first use, storing
	/// it through btn_gray. A null msg shows the original button again; any other msg hides it and
	/// shows the gray copy with the same label plus the message.
	/// </summary>
	void SetButtonGray(UIButton btn, ref UIButton btn_gray, string msg)
	{
		UnityUtil.SetLayerRecursively(btn, (int)GUICollider.EZ_BUTTON_GRAY_IGNORE);

		if(btn_gray == null)
		{
			btn_gray = ButtonGray.CreateButtonSameSize(btn);
		}
			
		if(msg == null)
		{
			btn_gray.gameObject.SetActive(false);
			btn.gameObject.SetActive(true);
		}
		else
		{
			btn.gameObject.SetActive(false);
			btn_gray.gameObject.SetActive(true);
			if(btn.spriteText != null)
				btn_gray.LocalizedText = btn.spriteText.Text;
			ButtonGray.SetMessage(btn_gray, msg);
		}
	}
	
	// 화면 출력
	public static PopupGuildInfoV2Camera	m_PopupGuildInfo		= null;

	/// <summary>
	/// A second call while already shown is ignored. Type and guild are stored before the coroutine
	/// starts because InitText reads them one frame later at the earliest.
	/// </summary>
	public void Show( POPUP_TYPE eType, FishingGuild fishingguild )
	{
		if( m_bShow == true )
			return;
		
		m_ePopupType = eType;
		m_bShow = true;
		m_FishingGuild = fishingguild;
		Show( 0.01f );
	}

	private bool m_bShow = false;
	/// <summary>
	/// Only starts ShowAfter; it sets neither m_bShow nor the type, so it uses whatever is already
	/// stored.
	/// </summary>
	public void Show( float delay )
	{
		StartCoroutine( ShowAfter(delay) );
	}

	/// <summary>
	/// Presents at once, without ShowAfter's text fill, header layout, sound or delay.
	/// </summary>
	public void ShowForce()
	{
		PopupCameraManager.Push(this, GetType().ToString());
		UnityUtil.SetRenderCamera(this);
		m_aniBlack.Show(true);
		m_panel.BringIn();
	}

	/// <summary>
	/// Immediate teardown. Unlike HideAfter, it leaves m_PopupGuildInfo and m_bShow as they are.
	/// </summary>
	public void HideForce()
	{
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		if(m_delegateClose != null)
			m_delegateClose.Invoke();
		DestroyImmediate(gameObject);
	}

	void OnClose()
	{
		Hide();
		SoundManager.Instance.PlayXButtonSound();
		// m_delegateClose is called here and then cleared, so HideAfter does not call it a
		// second time when the popup is closed this way.
		if( m_delegateClose != null )
			m_delegateClose.Invoke();
		m_delegateClose = null;
	}

	/// <summary>
	/// For GUILD_REQ_JOIN with any entries in GuildInfo.ListInvite, a warning popup appears first
	/// and the command is forwarded only if it is confirmed. Every other case forwards true at
	/// once.
	/// </summary>
	void OnYes()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		if( m_ePopupType == POPUP_TYPE.GUILD_REQ_JOIN )
		{
			if( GuildInfo.ListInvite.Count > 0 )
			{
				ShowPopupCamera( "#GUILD_REQ_JOIN_WARNNING", delegate( bool bYes ) 
				                 {
					if( bYes == true )
					{
						if( m_delegateCommand != null )
							m_delegateCommand( this, true );
					}					
				} );
			}
			else
			{
				if( m_delegateCommand != null )
					m_delegateCommand( this, true );
			}
		}
		else
		{
			if( m_delegateCommand != null )
				m_delegateCommand( this, true );
		}
	}


	void OnCancel()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);

		if( m_delegateCommand != null )
			m_delegateCommand( this, false );
	}

	/// <summary>
	/// Closing is deferred through a coroutine, so the popup stays up for the rest of this frame.
	/// </summary>
	public void Hide()
	{
		StartCoroutine(HideAfter());
	}
	
	/// <summary>
	/// Returns the cached instance if there is one; otherwise it loads the prefab, instantiates it
	/// and caches its component. If the load fails or the component is missing it returns null,
	/// destroying the object in the second case.
	/// </summary>
	public static PopupGuildInfoV2Camera Instantiate()
	{
		if( null == m_PopupGuildInfo )
		{
			Object res = Resources.Load("UI/PopupPanel/PopupGuildInfoV2Camera");
			if( null == res )
			{
				if (D.L) Debug.LogError("Resources.Load(PopupGuildInfoV2Camera) fail");
				return null;
			}

			GameObject go = Instantiate(res) as GameObject;
			m_PopupGuildInfo = go.GetComponent<PopupGuildInfoV2Camera>();
			if( null == m_PopupGuildInfo )
			{
				if (D.L) Debug.LogError("Resources.Load(PopupGuildInfoV2Camera) -> GetComponent<PopupGuildInfoV2Camera>() fail");
				Destroy(go);
				return null;
			}			
		}
		return m_PopupGuildInfo;
	}

	public void SetBlockDeviceInput( bool inputBlock )
	{
		m_bBlockDeviceInput = inputBlock;
	}

	/// <summary>
	/// Locks input for 0.5 seconds and opens a notice popup whose command handler hides it and then
	/// passes bYes on to func.
	/// </summary>
	void ShowPopupCamera( string strMsg, DelegateComfirm func )
	{
		PluginManager.LockInputTimer( 0.5f );
		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_delegateHide = delegate( PopupCamera hidden ) { };
		popup.m_delegateCommand = delegate( PopupCamera popup2, bool bYes )
		{
			popup2.Hide();
			func( bYes );
		};
		popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
		popup.m_buttonYes.LocalizedText = "#Error_Done";
		popup.m_textContents.LocalizedText = strMsg;
		popup.Show();
	}

	/// <summary>
	/// Content and header are laid out first; presentation and the popup sound follow on the next
	/// frame.
	/// </summary>
	IEnumerator ShowAfter(float delay)
	{
		yield return new WaitForSeconds(delay);

		InitText();
		SetHeaderLayout();
		yield return null;
		
		PopupCameraManager.Push(this, GetType().ToString());
		UnityUtil.SetRenderCamera(this);
		m_aniBlack.Show(true);
		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);	
	}
	
	/// <summary>
	/// Destroy takes effect at the end of the frame, so the lines after it still run. Clearing
	/// m_PopupGuildInfo and m_bShow lets the next Instantiate load a new prefab and the next Show
	/// be accepted.
	/// </summary>
	IEnumerator HideAfter()
	{
		yield return null;
		
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		if(m_delegateClose != null)
			m_delegateClose.Invoke();
		Destroy(gameObject);

		m_PopupGuildInfo = null;
		m_bShow = false;
	}

	/// <summary>
	/// GUILD_INFO hides the close button; every other type shows it.
	/// </summary>
	private void SetHeaderLayout()
	{
		// false : 見消, true : 見えます
		switch( m_ePopupType )	
		{	
		case POPUP_TYPE.GUILD_INFO:
			SetHeaderWithCloseBtn(false);
			break;

		default:	
			SetHeaderWithCloseBtn(true);
			break;		
		}
	}

	/// <summary>
	/// With the close button: shadow 102 wide at x = -8, tab spacing 33, tab widths 34 and 35.
	/// Without it: shadow 119 wide at x = 0, spacing 39, widths 40 and 41. Tab i goes to x = (i -
	/// 1) * spacing, so spacing 33 gives -33, 0 and 33 relative to the tab root. The widths read
	/// from the sprites are overwritten in both branches.
	/// </summary>
	private void SetHeaderWithCloseBtn(bool showCloseBtn)
	{	
		Vector3		originPos = Vector3.zero;
		
		m_objBtnClose.SetActive(showCloseBtn);
		float headShadow_x = 0f;				
		float item_x 			= 0f;
		float normalTab_width 		= m_imgTabWhite[0].width;
		float longTab_width 		= m_imgTabBlue[0].width;
		//중앙에 Button있을시의 값 : 102(헤더 헤더그림자),33(아이템카운트),34(노멀탭),35(롱탭)

		if ( showCloseBtn )
		{										
			m_imgHeadTabShadow.SetSize( 102f, 17f );			
			headShadow_x = -8f;		
			item_x = 33f;
			normalTab_width = 34f;
			longTab_width = 35f;
		}
		else	// 노멀탭과 롱탭 가운데 값을 계산하여 그 값을 더해줌
		{				
			m_imgHeadTabShadow.SetSize( 119f, 17f );		
			headShadow_x = 0f;		
			item_x = 39f;
			normalTab_width = 40f;
			longTab_width = 41f;
		}
		
		// 헤더그림자 위치
		originPos = m_imgHeadTabShadow.transform.localPosition;
		originPos.x = headShadow_x;
		m_imgHeadTabShadow.transform.localPosition = originPos;
		
		// 탭전체 위치
		originPos = m_tmTabRoot.localPosition;
		originPos.x = headShadow_x;
		m_tmTabRoot.localPosition = originPos;
		
		// The loop runs over m_imgTabWhite, so m_tmTabButton and m_imgTabBlue need at least as
		// many entries.
		for( int i = 0; i < m_imgTabWhite.Length; i++ )
		{
			Transform TabButton = m_tmTabButton[i];
			TransformUtil.LocalPositionX( TabButton, (i - 1) * item_x );
			
			SpriteRoot	WhiteTab = m_imgTabWhite[i];		// White 탭
			WhiteTab.SetWidth( normalTab_width );
			
			SpriteRoot 	BlueTab = m_imgTabBlue[i];			// Blue 탭
			BlueTab.SetWidth( longTab_width );
		}
	}
}
