/*
 * Shows a popup for buying or viewing one user buff. The static Instantiate loads the prefab from
 * Resources and returns its component. The caller must call Init with a UserBuffListItem before
 * Show, because Init runs LayoutItem, which sets the m_bCanShow flag that Show checks. Show pushes
 * the popup onto PopupCameraManager, then a frame later fades in the black backdrop and brings the
 * panel in. OnBuyCash passes the item to m_delCommand and then hides, while OnClose and OnEscape
 * only hide. HideAfter pops the camera, fades the backdrop out, calls m_delHide and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

public class PopupUserBuffBuyCamera : MonoBehaviour, IPopupCamera
{
	public SpriteRoot	m_imgBlack;
	
	public UIPanel		m_panel;
	public Transform	m_tmHead;
	public SpriteText	m_textTitle;
	public GameObject	m_objBtnClose;
	public Transform	m_tmTail;
	public SpriteRoot	m_imgBG;
	public SpriteText	m_textIconValue;
	public SpriteText	m_textBuffName;
	public SpriteText	m_textBuffDesc;
	public Transform	m_tmBtnCash;
	public UIButton		m_btnCash;
	public SpriteText	m_textBtnCash;
	public GameObject	m_objBtnOK;
	public SpriteText	m_textBtnOK;
	public Transform	m_tmBGIcon;
	public GameObject	m_objCashIcon;
	public UIButton		m_btnGray;
	
	// Command
	public delegate void DelegateHide();
	/// <summary>
	/// The handler receives the item that was shown when the cash or ticket button is pressed.
	/// </summary>
	public delegate void DelegateCommand( UserBuffListItem buffItem );
	
	// Member
	private UserBuffListItem m_buffItem = null;
	
	/// <summary>
	/// Only LayoutItem sets this flag, so it stays false until Init runs with a state that
	/// LayoutItem handles.
	/// </summary>
	private bool m_bCanShow = false;
	
	private GameObject m_objIcon = null;
	/// <summary>
	/// This is filled in later by the ItemLoader callback in CopyIcon, and only for the Ticket
	/// state.
	/// </summary>
	private GameObject m_objTicketIcon = null;
	
	/// <summary>
	/// Awake replaces this with a 0.2-second animation that drives DelegateAniBlack, and Update
	/// advances it every frame.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;
	
	// Delegate
	public DelegateHide m_delHide = delegate() {};
	/// <summary>
	/// Both delegates start as empty anonymous methods, so OnBuyCash and HideAfter can invoke them
	/// without a null check.
	/// </summary>
	public DelegateCommand m_delCommand = delegate( UserBuffListItem a ) {};
	
	/// <summary>
	/// Each channel is a 0-255 value divided by 255. The line colour is used for the outline, and
	/// normal or active is chosen by state in ResetColor.
	/// </summary>
	static private Color COLOR_TEXT_LINE			= new Color( 28.0f / 255.0f, 27.0f / 255.0f, 45.0f / 255.0f );
	static private Color COLOR_TEXT_NORMAL			= Color.white;
	static private Color COLOR_TEXT_ACTIVE			= new Color( 150.0f / 255.0f, 1.0f, 224.0f / 255.0f );
	static private Color COLOR_TEXT_CASH			= new Color( 184.0f / 255.0f, 247.0f / 255.0f, 198.0f / 255.0f );
	static private Color COLOR_TEXT_TICKET			= new Color( 1.0f, 1.0f, 1.0f );
	
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}
	
	public void OnEscape()
	{
		if ( D.L ) Debug.Log( "OnEscape. Upgrade reset camera" );
		
		OnClose();
	}
	
	/// <summary>
	/// TimeAnimation calls this with progress v, and the alpha is v * 0.5, so a fully shown
	/// backdrop is half transparent.
	/// </summary>
	private void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		m_imgBlack.Color = new Color( 1.0f, 1.0f, 1.0f, v * 0.5f );
		
		switch ( ani )
		{
		case TimeAnimation.Ani.BeginShow:
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.0f );
			m_imgBlack.gameObject.SetActive( true );
			break;
			
		case TimeAnimation.Ani.EndHide:
			m_imgBlack.gameObject.SetActive( false );
			break;
		}
	}
	
	private void Awake()
	{	
		UnityUtil.SetButtonScript( this );
		
		m_aniBlack = new TimeAnimation( 0.2f, new TimeAnimation.DelegateAni( DelegateAniBlack ) );
		m_aniBlack.HideJust();
	}
	
	/// <summary>
	/// A null item returns before anything is set, leaving m_bCanShow false so that a later Show
	/// refuses. LayoutItem runs first, so button visibility and the flag are settled before the
	/// icons and texts are filled.
	/// </summary>
	public void Init(UserBuffListItem buffItem)
	{
		if ( null == buffItem )
		{
			if ( D.L ) Debug.LogError( "Init() - Invalid Access. buffItem is null." );
			return;
		}
		m_buffItem = buffItem;
		
		LayoutItem();
		
		CopyIcon();
		
		SetTexts();
		
		ResetColor();
	}
	
	private void LayoutItem()
	{
		if ( null == m_buffItem )
		{
			if ( D.L ) Debug.LogError( "LayoutItem() - Invalid Access. m_buffItem is null." );
			m_bCanShow = false;
			return;
		}
		
		switch ( m_buffItem.State )
		{
		// For Ticket and Cash the purchase button and the close button are shown and OK is hidden.
		// The cash icon appears only for Cash.
		case UserBuffListItem.BuffState.Ticket:
			m_bCanShow = true;
			m_tmBtnCash.gameObject.SetActive( true );
			m_objBtnClose.SetActive( true );
			m_objBtnOK.SetActive( false );
			m_objCashIcon.SetActive( false );
			GameObjectUtil.SmartActive( m_objTicketIcon, true );
			break;
		
		case UserBuffListItem.BuffState.Cash:
			m_bCanShow = true;
			m_tmBtnCash.gameObject.SetActive( true );
			m_objBtnClose.SetActive( true );
			m_objBtnOK.SetActive( false );
			m_objCashIcon.SetActive( true );
			GameObjectUtil.SmartActive( m_objTicketIcon, false );
			break;
			
		// These four states are view-only: the purchase button is hidden and only OK is shown.
		case UserBuffListItem.BuffState.Active:
		case UserBuffListItem.BuffState.ActiveGuild:
		case UserBuffListItem.BuffState.Guild:
		case UserBuffListItem.BuffState.TicketGuild:
			m_bCanShow = true;
			m_tmBtnCash.gameObject.SetActive( false );
			m_objBtnOK.SetActive( true );
			break;
		
		// Any other state leaves m_bCanShow false, so Show destroys this component instead of
		// showing.
		default:
			m_bCanShow = false;
			break;
		}
	}
	
	private void CopyIcon()
	{
		if ( null == m_buffItem )
		{
			if ( D.L ) Debug.LogError( "CopyIcon() - Invalid Access. m_buffItem is null." );
			return;
		}
		
		if ( null != m_buffItem.IconObject )
		{
			// The icon is cloned rather than reparented, so the list item keeps its own icon.
			m_objIcon = Instantiate( m_buffItem.IconObject );
			Transform tm = m_objIcon.transform;
			tm.parent = m_tmBGIcon;
			tm.localPosition = new Vector3( 0.0f, 0.3f, -1.0f );
			tm.localScale = Vector3.one * 1.1f;
		}
		
		if ( UserBuffListItem.BuffState.Ticket == m_buffItem.State )
		{
			// The load is asynchronous. When it finishes, the callback parents the ticket icon
			// under the cash button at the cash icon's local position and at 0.4 scale, so it
			// takes the place of the cash icon that LayoutItem hid.
			ItemLoader.LoadIcon( this, m_buffItem.BuffData.m_strUserTicketID, delegate ( IconLoadResult result )
			{
				m_objTicketIcon = result.go;
				if ( null != m_objTicketIcon )
				{
					Transform tm = m_objTicketIcon.transform;
					tm.parent = m_tmBtnCash;
					tm.localPosition = m_objCashIcon.transform.localPosition;
					tm.localScale = Vector3.one * 0.4f;
				}
			}, false );
		}
	}
	
	private void SetTexts()
	{
		if ( null == m_buffItem )
		{
			if ( D.L ) Debug.LogError( "CopyIcon() - Invalid Access. m_buffItem is null." );
			return;
		}
		
		// The cast truncates the value. For example, 0.155 becomes 15.5, which becomes 15, shown
		// as "15%".
		string strIconValue = string.Format( "{0}%", (int)(m_buffItem.BuffData.m_fOptionPercent * 100.0f) );
		m_textIconValue.Text = strIconValue;
		
		m_textBtnOK.LocalizedText = "#ButtonOK";
				
		m_textBuffName.LocalizedText = Localization.GetGuildBuffName( m_buffItem.BuffData );
		m_textBuffDesc.LocalizedText = Localization.GetUserBuffDesc( m_buffItem.BuffData );
				
		switch ( m_buffItem.State )
		{
		case UserBuffListItem.BuffState.Ticket:
			m_textTitle.LocalizedText = "#UserBuff_Buy";
			// In the Ticket state the button shows a cost of 1 in the ticket colour instead of a
			// currency price.
			m_textBtnCash.Text = "1";
			m_textBtnCash.Color = COLOR_TEXT_TICKET;
			break;
			
		case UserBuffListItem.BuffState.Cash:
			m_textTitle.LocalizedText = "#UserBuff_Buy";
			m_textBtnCash.Text = Localization.GetRealCurrency( m_buffItem.BuffData.m_iCashPriceUser );
			m_textBtnCash.Color = COLOR_TEXT_CASH;
			break;
			
		case UserBuffListItem.BuffState.Active:
			m_textTitle.LocalizedText = "#Guild_Buff_Active";
			break;
			
		// The guild states and any other state return here, leaving the prefab's title and
		// skipping the resize below.
		default:
			return;
		}
		
		m_textTitle.ResizeByLineCount( 1 );
	}
	
	private void ResetColor()
	{
		if ( null == m_buffItem )
		{
			return;
		}
		
		// TicketGuild is not in this list, so it gets the normal white outline text like Ticket
		// and Cash.
		if ( UserBuffListItem.BuffState.Active == m_buffItem.State || 
			 UserBuffListItem.BuffState.ActiveGuild == m_buffItem.State || 
			 UserBuffListItem.BuffState.Guild == m_buffItem.State )
		{
			m_textIconValue.OutlineTextColor = COLOR_TEXT_ACTIVE;
		}
		else
		{
			m_textIconValue.OutlineTextColor = COLOR_TEXT_NORMAL;
		}
		
		m_textIconValue.OutlineLineColor = COLOR_TEXT_LINE;
	}
	
	public void Show()
	{
		if ( false == m_bCanShow )
		{
			if ( D.L ) Debug.LogError( "Show() - Popup Can't Show." );
			// Only this component is destroyed here, not its game object.
			Destroy( this );
			return;
		}
		
		// The push happens at once, while the fade and panel entry wait one frame inside
		// ShowAfter.
		PopupCameraManager.Push( this, this.GetType().ToString() );

		StartCoroutine( ShowAfter() );
	}
	
	public void Hide()
	{
		StartCoroutine( HideAfter() );
	}
	
	IEnumerator ShowAfter()
	{
		yield return null;
		
		m_aniBlack.Show( true );
		m_panel.BringIn();
		
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );
	}
	
	IEnumerator HideAfter()
	{
		yield return null;
		
		// The popup is popped before m_delHide runs, so the handler sees the manager without this
		// popup.
		PopupCameraManager.Pop( this );
		
		m_aniBlack.Show( false );
		
		m_delHide();
		
		Destroy( gameObject );
	}
	
	void Start()
	{
		// The backdrop is hidden again here, in addition to Awake.
		m_aniBlack.HideJust();
	}
	
	// Update is called once per frame
	void Update()
	{
		m_aniBlack.Update();
	}
	
	public void OnBuyCash()
	{
		// Input is locked for 0.5 seconds. The item is handed to m_delCommand before Hide starts,
		// while the popup and m_buffItem still exist.
		PluginManager.LockInputTimer( 0.5f );
		
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		
		m_delCommand( m_buffItem );
		Hide();
	}
	
	public void OnClose()
	{		
		Hide();
		
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonCancel );
	}
	
	public void OnTooltip()
	{
		if ( D.L ) Debug.LogError( "OnToolTipPress" );
	}
	
	
	/// <summary>
	/// Each call loads and clones a new copy of the prefab. It returns null if the load fails, or
	/// destroys the clone and returns null if the clone lacks this component.
	/// </summary>
	static public PopupUserBuffBuyCamera Instantiate()
	{
		Object objBuy = Resources.Load( "UI/PopupPanel/PopupUserBuffBuyCamera" );
		if ( null == objBuy )
		{
			if ( D.L ) Debug.LogError( "Resources.Load(PopupUserBuffBuyCamera) fail" );
			return null;
		}
		
		GameObject objBuyClone = Instantiate( objBuy ) as GameObject;
		PopupUserBuffBuyCamera popupBuyClone = objBuyClone.GetComponent<PopupUserBuffBuyCamera>();
		if ( null == popupBuyClone )
		{
			if ( D.L ) Debug.LogError( "Resources.Load(PopupUserBuffBuyCamera) -> GetComponent<PopupUserBuffBuyCamera>() fail" );
			Destroy( objBuyClone );
			return null;
		}
		
		return popupBuyClone;
	}

}
