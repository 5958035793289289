/*
 * Shows one guild buff's details and lets the player buy it with cash or guild gold. The static
 * Instantiate loads the prefab, then the caller passes a GuildBuffListItem to Init. Init arranges
 * the buttons by buff state, clones the icon, fills the texts and colours, and for locked buffs
 * puts gray buttons that show a notice in place of the price buttons. Show refuses when the layout
 * rejected the item; otherwise it registers with PopupCameraManager and fades in a backdrop a
 * frame later, driven by Update. Buying hands the chosen Command and the item to m_delCommand
 * before Hide pops, calls m_delHide and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class PopupGuildBuffBuyCamera : MonoBehaviour, IPopupCamera
{
	/// <summary>
	/// Currency the player chose, passed to m_delCommand by OnBuyCash and OnBuyGuildGold.
	/// </summary>
	public enum Command
	{
		Cash,
		GuildGold,
	}
	
	public delegate void DelegateHide();
	public delegate void DelegateCommand( Command cmd, GuildBuffListItem buffItem );
	
	/// <summary>
	/// Defaults are empty delegates, so callers may leave either unset; both are invoked without a
	/// null check.
	/// </summary>
	public DelegateHide m_delHide = delegate(){};
	public DelegateCommand	m_delCommand = delegate(Command a, GuildBuffListItem b){};
	
	
	#region PUBLIC
	public SpriteRoot		m_imgBlack;
	public UIPanel			m_panel;
	public Transform		m_tmHead;
	public SpriteText		m_textTitle;
	public GameObject		m_objBtnClose;
	public Transform		m_tmTail;
	public SpriteRoot		m_imgBG;
	public SpriteText		m_textIconValue;
	public SpriteText		m_textBuffName;
	public SpriteText		m_textBuffDesc;
	public SpriteText		m_textOpenLevel;
	public Transform		m_tmBtnGuildGold;
	public Transform		m_tmBtnCash;
	public UIButton			m_btnGuildGold;
	public UIButton			m_btnCash;
	public SpriteText		m_textBtnGuildGold;
	public SpriteText		m_textBtnCash;
	public GameObject		m_objBtnOK;
	public SpriteText		m_textBtnOK;
	public Transform		m_tmBGIcon;
	#endregion
	
	
	#region PRIVATE
	/// <summary>
	/// Template that ButtonGray.CreateButton_Currency uses when SetButtonGray builds the gray
	/// buttons.
	/// </summary>
	public UIButton			m_btnGray;
	
	/// <summary>
	/// Fade of the dark backdrop, built in Awake with a 0.2 duration and advanced every Update.
	/// </summary>
	private TimeAnimation	m_aniBlack			= TimeAnimation.Empty;
	private GuildBuffListItem m_buffItem;
		
	// Buff이 구매 가능한 상황인지?
	private bool m_bCanShow;
	
	// Button Position
	static private Vector3 POS_BOTTOM_BTN_LEFT = new Vector3( -23.0f, -10.5f, -0.1f );
	/// <summary>
	/// Bottom button slots: left and right sit 23 units either side of the centre and are used when
	/// two currency buttons show at once.
	/// </summary>
	static private Vector3 POS_BOTTOM_BTN_CENTER = new Vector3( 0.0f, -10.5f, -0.1f );
	static private Vector3 POS_BOTTOM_BTN_RIGHT = new Vector3( 23.0f, -10.5f, -0.1f );
	
	// Color
	static private Color COLOR_NORMAL = new Color( 198.0f/255.0f, 198.0f/255.0f, 198.0f/255.0f );
	static private Color COLOR_ACTIVE = new Color( 46.0f/255.0f, 243.0f/255.0f, 188.0f/255.0f );
	static private Color COLOR_ACTIVE_SPECIAL = new Color( 1.0f, 216.0f/255.0f, 0.0f );
	
	/// <summary>
	/// Outline colour that ResetColor gives the icon value text in every state.
	/// </summary>
	static private Color COLOR_TEXT_LINE = new Color( 28.0f/255.0f, 27.0f/255.0f, 45.0f/255.0f );
	static private Color COLOR_TEXT_NORMAL = Color.white;
	static private Color COLOR_TEXT_ACTIVE = new Color( 150.0f/255.0f, 1.0f, 224.0f/255.0f );
	static private Color COLOR_TEXT_ACTIVE_SPECIAL = new Color( 1.0f, 235.0f/255.0f, 126.0f/255.0f );
	
	/// <summary>
	/// Clone of the list item's icon that CopyIcon parents under m_tmBGIcon.
	/// </summary>
	private GameObject m_objIcon;
	
	/// <summary>
	/// Created lazily by SetButtonGray and reused if it runs again on the same popup.
	/// </summary>
	private UIButton m_btnGrayCash;
	private UIButton m_btnGrayGuildGold;
	#endregion
	
	
	#region FUNCTION
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}
	
    // BackKey
	public void OnEscape()
	{
		if ( D.L ) Debug.Log("OnEscape. Upgrade reset camera");
		OnClose();
	}
	
    // Events
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Alpha is half the animation value, so the backdrop reaches at most 0.5 opacity (v = 1
		// gives 0.5).
		m_imgBlack.Color = new Color(1f, 1f, 1f,  v*0.5f);
		if ( ani == TimeAnimation.Ani.BeginShow )
		{
			// Stretched to cover the screen only as the show begins, and deactivated once the hide
			// has finished.
			UnityUtil.SetFullSizeMore(m_imgBlack, 1f);
			m_imgBlack.gameObject.SetActive( true );
		}
		else if ( ani == TimeAnimation.Ani.EndHide )
		{
			m_imgBlack.gameObject.SetActive( false );
		}
	}
	
    // Buff의 버튼 근방을 클릭했을 때 표시할 Popup
    // ex) cash button 으로 구매 불가능한지, 또는 선행 버프를 먼저 구매하지 못했는지, etc 
    private void SetButtonGray()
    {
        // When the guild can't buy buffs nothing is built and LayoutItem has already left only the
        // OK button.
        if ( !GuildInfo.CanBuyBuff() )
            return;
        
        if ( m_btnGrayCash == null )
        {
            m_btnGrayCash = ButtonGray.CreateButton_Currency( m_btnCash, m_btnGray );
            UnityUtil.SetLayerRecursively( m_btnGrayCash, UnityLayer.Show_Input );
        }
        
        // Gray buttons start hidden on every call; only the Lock branch below turns them on.
        m_btnGrayCash.gameObject.SetActive( false );
        
        if ( m_btnGrayGuildGold == null )
        {
            m_btnGrayGuildGold = ButtonGray.CreateButton_Currency( m_btnGuildGold, m_btnGray );
            UnityUtil.SetLayerRecursively( m_btnGrayGuildGold, UnityLayer.Show_Input );
        }
        
        m_btnGrayGuildGold.gameObject.SetActive( false );
        
        int iMyLevel = 0;
        
        if ( GuildInfo.Data != null )
            iMyLevel = GuildInfo.Data.m_iLevel;
         
        else if ( D.L ) Debug.LogError("GuildInfo.Data is null.");
        
        // For a locked buff, each currency with a positive price has its real button hidden and a
        // gray copy carrying the same label shown. Tapping the copy shows a notice with the buff's
        // name and required level.
        if ( m_buffItem.State == GuildBuffListItem.BuffState.Lock )
        {
            bool bCashActive = false;
            bool bGuildGoldActive = false;
            
            if ( m_buffItem.BuffData.m_iCashPrice > 0 )
                bCashActive = true;
            
            if ( m_buffItem.BuffData.m_iGoldPrice > 0 )
                bGuildGoldActive = true;
            
            string strMessage = Localization.Get( "#Guild_Buff_Lock_Desc_", Localization.GetGuildBuffName( m_buffItem.BuffData ), m_buffItem.BuffData.m_iLevel );
            string strTitle = "#PopupTitle_Notice";
            
            if ( bCashActive == true )
            {
                m_btnCash.gameObject.SetActive( false );
                m_btnGrayCash.spriteText.TextSP = m_btnCash.spriteText.text;
                m_btnGrayCash.gameObject.SetActive( true );
                
                ButtonGray.SetMessageWithTitle( m_btnGrayCash, strMessage, strTitle );
            }
            
            if ( bGuildGoldActive == true )
            {
                m_btnGuildGold.gameObject.SetActive( false );
                m_btnGrayGuildGold.spriteText.TextSP = m_btnGuildGold.spriteText.text;
                m_btnGrayGuildGold.gameObject.SetActive( true );
                
                ButtonGray.SetMessageWithTitle( m_btnGrayGuildGold, strMessage, strTitle );
            }
            
            // Both prices gives left and right slots; with one price both gray buttons are
            // centred, and the unused one stays hidden.
            if ( bCashActive == true && bGuildGoldActive == true )
            {
                m_btnGrayCash.transform.localPosition = POS_BOTTOM_BTN_LEFT;
                m_btnGrayGuildGold.transform.localPosition = POS_BOTTOM_BTN_RIGHT;
            }
            
            else if ( bCashActive == true || bGuildGoldActive == true )
            {
                m_btnGrayCash.transform.localPosition = POS_BOTTOM_BTN_CENTER;
                m_btnGrayGuildGold.transform.localPosition = POS_BOTTOM_BTN_CENTER;
            }
        }
    }
    
    
    private void Awake()
    {
    	UnityUtil.SetButtonScript(this);
        
        // Built in Awake so the fade exists before Init or Show are called; Start resets it to
        // hidden again.
        m_aniBlack = new TimeAnimation( 0.2f, new TimeAnimation.DelegateAni( DelegateAniBlack ) );
        m_aniBlack.HideJust();
    }
    
    // 표시할 Buff로부터 받아와 초기화
    public void Init( GuildBuffListItem buffItem )
    {
        // Error Check
        if ( buffItem == null )
        {
            // m_bCanShow keeps its current value, false on a fresh instance, so a following Show
            // destroys this component instead of displaying.
            if ( D.L) Debug.LogError("Init() - Invalid Access. buffItem is null.");
            return;
        }
        
        // Copy Member Data
        m_buffItem = buffItem;
        
        // Layout에 관련된 Data 설정
        LayoutItem();
        
        // Icon 복사
        CopyIcon();
        
        // Text 내용 복사
        SetTexts();
        
        // GuildBuffListItem 에 설정된 값으로 Color 설정
        ResetColor();
        
        // Runs last and copies the labels currently shown on m_btnCash and m_btnGuildGold into the
        // gray buttons.
        SetButtonGray();
    }
    
    // State에 따른 Layout 정리
    private void LayoutItem()
    {
        if ( m_buffItem == null )
        {
            if ( D.L) Debug.LogError("LayoutItem() - Invalid Access. m_buffItem is null.");
            // 잘못된 상황 - 숨기기 위해 플래그 설정
            m_bCanShow = false;
            return;
        }
        
        // With buying allowed the buttons follow the state. Cash or GuildGold shows one price
        // button centred, DualCurrency shows cash left and guild gold right, Active and Cooltime
        // show only OK, and Lock shows only Close. Any other state clears m_bCanShow.
        if ( GuildInfo.CanBuyBuff() == true )
        {
            switch( m_buffItem.State )
            {
            case GuildBuffListItem.BuffState.Cash:
                {
                    m_bCanShow = true;
                    m_tmBtnCash.gameObject.SetActive( true );
                    m_tmBtnGuildGold.gameObject.SetActive( false );
                    m_objBtnClose.SetActive( true );
                    m_objBtnOK.SetActive( false );
                    m_tmBtnCash.localPosition = POS_BOTTOM_BTN_CENTER;
                }
                break;
                
            case GuildBuffListItem.BuffState.GuildGold:
                {
                    m_bCanShow = true;
                    m_tmBtnCash.gameObject.SetActive( false );
                    m_tmBtnGuildGold.gameObject.SetActive( true );
                    m_objBtnClose.SetActive( true );
                    m_objBtnOK.SetActive( false );
                    m_tmBtnGuildGold.localPosition = POS_BOTTOM_BTN_CENTER;
                }
                break;
                
            case GuildBuffListItem.BuffState.DualCurrency:
                {
                    m_bCanShow = true;
                    m_tmBtnCash.gameObject.SetActive( true );
                    m_tmBtnGuildGold.gameObject.SetActive( true );
                    m_objBtnClose.SetActive( true );
                    m_objBtnOK.SetActive( false );
                    m_tmBtnCash.localPosition = POS_BOTTOM_BTN_LEFT;
                    m_tmBtnGuildGold.localPosition = POS_BOTTOM_BTN_RIGHT;
                }
                break;
                
            case GuildBuffListItem.BuffState.Active:
            case GuildBuffListItem.BuffState.Cooltime:
                {
                    m_bCanShow = true;
                    m_tmBtnCash.gameObject.SetActive( false );
                    m_tmBtnGuildGold.gameObject.SetActive( false );
                    m_objBtnClose.SetActive( false );
                    m_objBtnOK.SetActive( true );
                }
                break;
                
            case GuildBuffListItem.BuffState.Lock:
                {
                    m_bCanShow = true;
                    m_tmBtnCash.gameObject.SetActive( false );
                    m_tmBtnGuildGold.gameObject.SetActive( false );
                    m_objBtnClose.SetActive( true );
                    m_objBtnOK.SetActive( false );
                }
                break;
                
            default:
                m_bCanShow = false;
                break;
            }
        }
        
        else
        {
            // When buying isn't allowed the popup is view only with an OK button, whatever the
            // buff's state.
            m_bCanShow = true;
            m_tmBtnCash.gameObject.SetActive( false );
            m_tmBtnGuildGold.gameObject.SetActive( false );
            m_objBtnClose.SetActive( false );
            m_objBtnOK.SetActive( true );
        }
    }
    
    // Icon 복사
    private void CopyIcon()
    {
        if ( m_buffItem == null )
        {
            if ( D.L) Debug.LogError("CopyIcon() - Invalid Access. m_buffItem is null.");
            return;
        }
        
        if ( m_buffItem.IconObject != null )
        {
            // A copy is placed here so the list item's own icon stays where it is; it is shown at
            // 1.1 times its scale.
            m_objIcon = Instantiate( m_buffItem.IconObject );
            
            Transform tmIcon = m_objIcon.transform;
            
            tmIcon.parent = m_tmBGIcon;
            tmIcon.localPosition = new Vector3( 0.0f, 0.3f, -1.0f );
            tmIcon.localScale = Vector3.one * 1.1f;
        }
    }
    
    // Text
     private void SetTexts()
     {
        if ( m_buffItem == null )
        {
            if ( D.L) Debug.LogError("CopyIcon() - Invalid Access. m_buffItem is null.");
            return;
        }
        
        // Fraction shown as a truncated whole percent, e.g. 0.155 gives 15 and the text "15%".
        // Type 2 shows a count such as "x3" from the special data, and other types keep the
        // percent.
        string strValue = string.Format( "{0}%", (int)(m_buffItem.BuffData.m_fOptionPercent*100.0f) );
        
        if ( m_buffItem.BuffData.m_iType == 1 )
        {
            strValue = string.Format( "{0}%", (int)(m_buffItem.BuffData.m_fOptionPercent*100.0f) );
        }
        
        else if ( m_buffItem.BuffData.m_iType == 2 )
        {
            GuildBuffSpecialData specialData = GameData.GetGuildBuffSpecialData( m_buffItem.BuffData.m_strOptionID );
            
            strValue = string.Format( "x{0}", specialData.m_iCount );
        }
        
        m_textIconValue.Text = strValue;
        
        // Localize, Ok,
        m_textBtnOK.LocalizedText = "#ButtonOK";
        
        
        // BuffData로부터 받아온 텍스트
        // Text - Buff 명칭, 설명, 각각 설정
        m_textBuffName.LocalizedText = Localization.GetGuildBuffName( m_buffItem.BuffData );
        m_textBuffDesc.LocalizedText = Localization.GetGuildBuffDesc( m_buffItem.BuffData );
        
        // Localization 으로부터 받아온 텍스트 
        m_textOpenLevel.LocalizedText = Localization.Get( "#Guild_Buff_Available", m_buffItem.BuffData.m_iLevel );
        
        // <상태에 따른 Text 설정>
        switch( m_buffItem.State )
        {
        // Lock fills both price labels even though its real price buttons are hidden, because
        // SetButtonGray copies button labels into the gray ones.
        case GuildBuffListItem.BuffState.Cash:
            m_textTitle.LocalizedText = "#Guild_Buff_Buy";
            m_textBtnCash.Text = Localization.GetRealCurrency( m_buffItem.BuffData.m_iCashPrice );
            break;
            
        case GuildBuffListItem.BuffState.GuildGold:
            m_textTitle.LocalizedText = "#Guild_Buff_Buy";
            m_textBtnGuildGold.Text = Localization.GetRealCurrency( m_buffItem.BuffData.m_iGoldPrice );
            break;
            
        case GuildBuffListItem.BuffState.DualCurrency:
            m_textTitle.LocalizedText = "#Guild_Buff_Buy";
            m_textBtnCash.Text = Localization.GetRealCurrency( m_buffItem.BuffData.m_iCashPrice );
            m_textBtnGuildGold.Text = Localization.GetRealCurrency( m_buffItem.BuffData.m_iGoldPrice );
            break;
            
        case GuildBuffListItem.BuffState.Active:
            m_textTitle.LocalizedText = "#Guild_Buff_Active";
            break;
            
        case GuildBuffListItem.BuffState.Cooltime:
            m_textTitle.LocalizedText = "#GUILD_BUF";
            break;
            
        case GuildBuffListItem.BuffState.Lock:
            m_textTitle.LocalizedText = "#Guild_Buff_Buy";
            m_textBtnCash.Text = Localization.GetRealCurrency( m_buffItem.BuffData.m_iCashPrice );
            m_textBtnGuildGold.Text = Localization.GetRealCurrency( m_buffItem.BuffData.m_iGoldPrice );
            break;
            
        // An unknown state returns here, skipping the title override and the resize below.
        default:
            return;
        }
        
        // Players whose guild can't buy always see the general buff title instead of the state
        // title.
        if ( GuildInfo.CanBuyBuff() == false )
        {
            m_textTitle.LocalizedText = "#GUILD_BUF";
        }
        
        m_textTitle.ResizeByLineCount( 1 );
    }
    
    // Text Color 및 Background 색상 설정
    private void ResetColor()
    {
        if ( m_buffItem == null )
        {
       		return;
        }
        
        // Icon value outline: Active uses COLOR_TEXT_ACTIVE, Cooltime uses the special yellow, and
        // every other state uses white.
        if ( m_buffItem.State == GuildBuffListItem.BuffState.Active )
        {
            m_textIconValue.OutlineTextColor = COLOR_TEXT_ACTIVE;
        }
        
        else if ( m_buffItem.State == GuildBuffListItem.BuffState.Cooltime )
        {
            m_textIconValue.OutlineTextColor = COLOR_TEXT_ACTIVE_SPECIAL;
        }
        
        else
        {
            m_textIconValue.OutlineTextColor = COLOR_TEXT_NORMAL;
        }

        m_textIconValue.OutlineLineColor = COLOR_TEXT_LINE;
    }
    
    
    // Display
    public void Show()
    {
        // Only this component is destroyed, not its game object, and nothing is pushed onto the
        // popup manager.
        if ( m_bCanShow == false )
        {
            if ( D.L ) Debug.LogError("Show() - Popup Can't Show.");
            
            Destroy( this );
            
            return;
        }
        
        // Registered with the manager at once, while the fade and the panel slide wait one frame
        // in ShowAfter.
        PopupCameraManager.Push(this,this.GetType().ToString());
        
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
    	// m_delHide runs before the object is destroyed, so the caller's handler still sees this
    	// popup.
    	PopupCameraManager.Pop(this);
    	m_aniBlack.Show( false );
    	m_delHide();
    	Destroy( gameObject );
    }
    
	private void Start()
    {
    	m_aniBlack.HideJust();
    }
    
    private void Update()
    {
    	m_aniBlack.Update();
    }
    

	// Callback
    public void OnBuyCash()
    {
    	// Input locks for 0.5 seconds against repeated taps, and the command is sent before Hide
    	// so the handler gets the item while the popup is alive.
    	PluginManager.LockInputTimer( 0.5f );
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		m_delCommand( Command.Cash, m_buffItem );
		Hide();
    }
    
    public void OnBuyGuildGold()
    {
    	PluginManager.LockInputTimer( 0.5f );
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		m_delCommand( Command.GuildGold, m_buffItem );
		Hide();
    }
    
    public void OnClose()
    {
		Hide();
    	SoundManager.Instance.PlayXButtonSound();
    }
    
    public void OnTooltip()
    {
        if ( D.L ) Debug.LogError("OnToolTipPress");
        
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
        
        string strMessage = string.Empty;
        
        // Type 1 uses Tooltip2 and type 2 uses Tooltip1; any other type passes an empty message.
        if ( m_buffItem.BuffData.m_iType == 1 )
        {
            strMessage = "#GuildBuff_Tooltip2";
        }
        
        else if ( m_buffItem.BuffData.m_iType == 2 )
        {
            strMessage = "#GuildBuff_Tooltip1";
        }
        
        GParticleCamera.ShowToolTip( strMessage, transform, TextAnchor.MiddleRight );
    }
    

    // Instantiate
    public static PopupGuildBuffBuyCamera Instantiate()
    {
		// Loads the prefab on every call, so each call makes a new popup. Returns null if the
		// resource or the component is missing, destroying the clone in the second case.
		Object obj = Resources.Load("UI/PopupPanel/PopupGuildBuffBuyCamera");
		if ( null == obj )
		{
			if(D.L) Debug.LogError("Resources.Load(PopupGuildBuffBuyCamera) fail");
			return null;
		}
		
		GameObject goBuyCamera = (GameObject)Instantiate(obj);
        
        PopupGuildBuffBuyCamera uiBuyCamera = goBuyCamera.GetComponent<PopupGuildBuffBuyCamera>();
		if ( null == uiBuyCamera )
		{
			if(D.L) Debug.LogError("Resources.Load(PopupGuildBuffBuyCamera) -> GetComponent<PopupGuildBuffBuyCamera>() fail");
			
			Destroy( goBuyCamera );
			
			return null;
		}
		
        return uiBuyCamera;
    }
	#endregion
}
