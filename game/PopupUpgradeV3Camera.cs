/*
 * Runs the shop's item-upgrade popup and its success and failure animations. Init fills the labels
 * from m_data and selects the Special or Normal tab; Init must run first, because later steps use
 * the glow transform and the item-info object it creates. ShowNow fades in the backdrop, reads the
 * held ticket count and lays out the pre-upgrade view. The buy handlers send a price type and
 * ticket UID through m_delegateCommand, and the caller then runs Play or UpgradeFailPlay. Those
 * coroutines animate this panel together with the shop models and gauge on PopupShopV7Camera while
 * UI input is locked. Hide is refused while they run; otherwise it fades out and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupUpgradeV3Camera : MonoBehaviour, IPopupCamera
{
	/// <summary>
	/// Rotation speed of the glow in degrees per second, applied in Update; after one second
	/// m_rotate has dropped by 90.
	/// </summary>
	private const float sppedGlow = 90f;		//GLow
	private const float scaleIcon = 0.85f;		//Icon

	/// <summary>
	/// Duration of the white flash fade-in in both play coroutines, and the delay in HideAfter
	/// before m_delHide is called.
	/// </summary>
	private const float timeFadeIn = 0.2f;
	private const float timeFadeOut = 1f;

	/// <summary>
	/// Dark backdrop; StartAfter fades its alpha from 0 to 0.5 and HideAfter fades it back down.
	/// </summary>
	public SpriteRoot m_imgBlack;
	/// <summary>
	/// Full-screen flash overlay; Init makes it transparent and inactive, and the play coroutines
	/// fade it in and out around the result layout switch.
	/// </summary>
	public SpriteRoot m_imgWhite;
	public UIPanel m_panel;

	public SpriteRoot m_imgBG;
	public Transform m_tmBottom;
	public Transform m_tmFailItemNamePos;
	public SpriteText m_textTitle;
	public UIButton m_btnClose;
	public UIButton m_btnGoldBuy;
	public SpriteText m_textGoldBuy;
	public UIButton m_btnTicketBuy;
	public SpriteText m_textTicketBuy;
	public UIButton m_btnCashBuy;
	public SpriteText m_textCashBuy;
	public UIButton m_btnOK;
	public SpriteText m_textOK;

	public SpriteRoot m_imgDefaultTop;
	public SpriteRoot m_imgResultTop;

	public GameObject m_objSpecialTabOn;
	public GameObject m_objNormalTabOn;
	public SpriteText m_textSpecialUpgrade;
	public SpriteText m_textNormalUpgrade;

	public Transform m_tmIcon;
	/// <summary>
	/// Every entry receives the same item name, but only index 0 is resized and tinted by grade, so
	/// the array needs at least one element.
	/// </summary>
	public SpriteText[] m_textNameArr;
	public SpriteText m_textDiffName;
	public SpriteText m_textDiffOldVal;
	public SpriteText m_textDiffCurVal;
	public SpriteText m_textTip;
	public SpriteText m_remainUpgradeTip;
	public SpriteText m_textNormalTip;
	public SpriteText m_textLuxuryTip;

	public enum ButtonType
	{
		BuyCash = 0,
		BuyGold,
	}


	public SpriteText m_textUpgradeResult;
	public SpriteRoot m_imgGlow;
	public SpriteRoot m_imgBgLuxuryTipGlow;
	public SpriteRoot m_imgRibbon;

	// 고급 강화 타이틀
	public Transform m_tmLuxuryTitle_en;
	/// <summary>
	/// Receives neither text nor layout here; the two title transforms are only shown or hidden by
	/// layer, one at a time, in SetUpgradeBeforeUI and SetBottomUI.
	/// </summary>
	public Transform m_tmLuxuryTitle_ko;
	/// <summary>
	/// One label per character of the localized tab title; SetResultInfoTitle indexes the string by
	/// this array's length, so the string must be at least this long.
	/// </summary>
	public SpriteText[] m_textLuxArr;
	/// <summary>
	/// Slots are filled by child lookup for each letter of a fixed 15-letter word and then indexed
	/// by the same word, so the array must hold exactly 15 entries.
	/// </summary>
	public SpriteText[] m_textLuxArrEn;

	public GameObject[] m_arrObjStar;

	public GameObject m_objTicketInfo;
	public Transform m_tmIconTicketPos;
	public Transform m_tmToolTipParents;
	public SpriteText m_textTicketInfoTitle;
	public SpriteText m_textRemainTicket;

	/// <summary>
	/// Init makes these non-looping and stops them, so ParticleAfter can play each one exactly once
	/// after a successful upgrade.
	/// </summary>
	public ParticleSystem[] m_particles;

	public delegate void DelegateHide();
	/// <summary>
	/// Defaults to an empty lambda so HideAfter can invoke it without a null check; it runs
	/// timeFadeIn seconds after hiding starts.
	/// </summary>
	public DelegateHide m_delHide = () =>{};
 	public delegate void DelegateCommand( UpgradePriceType eType, long nTicketUID);
	/// <summary>
	/// Receives the chosen price type and a ticket UID: the gold path passes 0, while the ticket
	/// and cash paths pass m_nTicketUID as found by SetTicketInfo.
	/// </summary>
	public DelegateCommand m_delegateCommand = ( a, b ) =>{};

	/// <summary>
	/// SetResultInfo uses this panel on the Normal tab and m_scriptLuxuryInfo on the Special tab,
	/// deactivating the other one.
	/// </summary>
	public HighGradeUpgradeInfo m_scriptHighGradeInfo = null;
	public LuxuryUpgradeInfo m_scriptLuxuryInfo = null;

	/// <summary>
	/// Read by nearly every method; the caller must fill it before Init, which copies names, diff
	/// values, item ID, grade and upgrade count into the UI.
	/// </summary>
	public PopupUpgradeData m_data = new PopupUpgradeData();

	private bool m_show = false;
	/// <summary>
	/// Set first thing in HideAfter; ParticleAfter checks it after each burst and stops firing once
	/// the popup is closing.
	/// </summary>
	private bool m_hide = false;
	/// <summary>
	/// True from the start to the end of PlayAfter or PlayAfterFail; while set, Hide does nothing,
	/// so Close and Escape are ignored mid-animation.
	/// </summary>
	private bool m_bNowProgress = false;
	
	private GameObject m_goIcon;
	private Transform m_tmGlow;

	private GameObject m_objItemInfoCommonUI;
	private ItemInfoCommonUI m_scriptItemInfo;
    
	/// <summary>
	/// Glow angle in degrees, kept within [0, 360) by Update.
	/// </summary>
	private float m_rotate;
	private bool m_bAlreadySet = false;
    
	/// <summary>
	/// Set by the asynchronous icon load in SetTicketInfo; once set, SetTicketInfo skips loading
	/// again.
	/// </summary>
	private GameObject m_objIconTicket;
	/// <summary>
	/// UID of the first matching inventory item found by SetTicketInfo; stays 0 if none is found.
	/// </summary>
	private long m_nTicketUID;

    //< 강화 uiType
	public enum UpgradeUIType
	{
		None = -1,
        
		Special = 0,    //< 고급 강화
		Normal,			//< 일반 강화
	}

	/// <summary>
	/// Starts at None so the first SetUIType call from Init always differs and applies its layout.
	/// </summary>
	private UpgradeUIType m_eUIType = UpgradeUIType.None;

	public enum UpgradePriceType
	{
		None = -1,

		GOLD,			//< 골드로 강화
		CASH,			//< 캐쉬로 강화
		TICKET_AND_GOLD,//< 티켓과 골드로 강화
	}

	/// <summary>
	/// Set when a purchase is confirmed; PlayAfter and DiffAfter skip the option text and the
	/// background growth only when it is GOLD, so None counts as non-gold.
	/// </summary>
	private UpgradePriceType m_ePriceType = UpgradePriceType.None;
	/// <summary>
	/// Snapshot of whether the Special tab was selected when Play or UpgradeFailPlay started,
	/// returned by GetSpecialUIState.
	/// </summary>
	private bool m_bDefaultSpecialUI = true;

	/// <summary>
	/// Applied to the label of the tab that is not selected; the selected tab's label is set to
	/// white in SetUIType.
	/// </summary>
	private Color COLOR_TEXT_ON = new Color(0.15f, 0.37f, 0.58f);	//< 강화 텍스트 on 색

	/// <summary>
	/// IPopupCamera member: the popup renders through the Camera on this same object.
	/// </summary>
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	/// <summary>
	/// The back key takes the same path as the close button, so it is also ignored while
	/// m_bNowProgress is set.
	/// </summary>
	public void OnEscape()
	{
		if(D.L) { Debug.Log("OnEscape. UpgradeCamera"); }
		OnClose();
	}
    
	/// <summary>
	/// Destroys any earlier instance first so repeated calls keep one item-info object, then
	/// parents the new prefab under m_tmIcon at z -0.1, slightly in front of it. HideAfter and the
	/// play coroutines later use the stored references.
	/// </summary>
	private void LoadCommonItemInfo(string strItemId, int iGrade, int iUpgradeCnt, bool bInput)
	{
		if(m_objItemInfoCommonUI != null)
			Destroy(m_objItemInfoCommonUI);
        
		Object objItemInfoCommonUI = Resources.Load("UI/Common/ItemInfoCommonUI");
		m_objItemInfoCommonUI = Instantiate(objItemInfoCommonUI) as GameObject;
        
		Transform tm = m_objItemInfoCommonUI.transform;
		tm.parent = m_tmIcon.transform;
		tm.localPosition = new Vector3(0,0,-0.1f);
        
		m_scriptItemInfo = m_objItemInfoCommonUI.GetComponent<ItemInfoCommonUI>();
		m_scriptItemInfo.CreateItemInfo(strItemId, iGrade, "+", iUpgradeCnt, bInput);
	}

	/// <summary>
	/// Pointing every button's scriptWithMethodToInvoke at this component makes each button's
	/// configured method name (OnBuyGold, OnClose and so on) resolve on this popup.
	/// </summary>
	void Awake()
	{
		m_btnCashBuy.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnGoldBuy.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnTicketBuy.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnOK.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnClose.Transitions = UnityUtil.DefaultButtonAnimation();

		m_btnCashBuy.scriptWithMethodToInvoke = this;
		m_btnGoldBuy.scriptWithMethodToInvoke = this;
		m_btnTicketBuy.scriptWithMethodToInvoke = this;
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnClose.scriptWithMethodToInvoke = this;
	}

	/// <summary>
	/// Lays out the static popup from m_data. Order matters: the diff labels are sized before they
	/// are positioned, the item info is created before the glow and OK are hidden, and SetUIType
	/// comes last because it reads the finished layout.
	/// </summary>
	public void Init(bool bSpecialUI)
	{
		// Both overlays are stretched to 1.1 times full-screen size and centred vertically below.
		UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
		UnityUtil.SetFullSizeMore( m_imgWhite, 1.1f );
		UnityUtil.SetQuarterImageToCircle( m_imgGlow );
		
		Vector3 pos;
		
		pos = m_imgBlack.transform.localPosition;
		pos.y = 0;
		m_imgBlack.transform.localPosition = pos;
		
		pos = m_imgWhite.transform.localPosition;
		pos.y = 0;
		m_imgWhite.transform.localPosition = pos;
		// The flash stays transparent and inactive until a play coroutine turns it on.
		m_imgWhite.Color = new Color( 1, 1, 1, 0 );
		m_imgWhite.gameObject.SetActive( false );
		
		pos = m_btnOK.transform.localPosition;
		pos.y = 0;
		m_btnOK.transform.localPosition = pos;
		
		SetHeadUI(false);
		
		foreach (SpriteText text in m_textNameArr)
		{
			text.LocalizedText = m_data.ItemNameBefore;
		}

		// Fits the first name label using the value 2 passed in, then tints it by item grade.
		Localization.ResizeToCustomLineLocalizedText(m_textNameArr[0], m_data.ItemNameBefore, 2);
		m_textNameArr[0].Color = ShopInfo.GetGradeColor(m_data.ItemGrade);
		m_textTitle.LocalizedText = "#S7_UpgradeTitle";
		m_textSpecialUpgrade.LocalizedText = "#ShopUpgradeLuxury";
		m_textNormalUpgrade.LocalizedText = "#ShopUpgradeNormal";
		m_textDiffName.LocalizedText = m_data.ItemDiffName;
		// The old value is followed by the localized arrow. The new value starts at alpha 0 so
		// DiffAfter or DiffAfterFail can fade it in.
		m_textDiffOldVal.LocalizedText = m_data.ItemDiffOldVal.ToString() + " " + Localization.Get("#S7_->");
		m_textDiffCurVal.LocalizedText = m_data.ItemDiffNewVal.ToString();
		m_textDiffCurVal.Color = new Color( 0x00/255.0f, 0xff/255.0f, 0.64f, 0.0f );

        // 영어의 경우 작아짐.
        float fSizeXMax = 78f;
        // If the three diff labels together exceed 78 units, each is shrunk by 10% once and its
        // text reassigned so it lays out at the new size. For example, widths 30 + 30 + 25 = 85
        // trigger one shrink, even if the result is still over 78.
        float fSizeXUnit = m_textDiffName.TotalWidth + m_textDiffOldVal.TotalWidth + m_textDiffCurVal.TotalWidth;
        if (fSizeXUnit > fSizeXMax)
        {
            m_textDiffName.characterSize *= 0.9f;
            m_textDiffName.LocalizedText = m_textDiffName.Text;
            m_textDiffOldVal.characterSize *= 0.9f;
            m_textDiffOldVal.LocalizedText = m_textDiffOldVal.Text;
            m_textDiffCurVal.characterSize *= 0.9f;
            m_textDiffCurVal.LocalizedText = m_textDiffCurVal.Text;
        }

		// Places the name left of centre and the new value right of centre with a 1-unit gap; a
		// name 20 units wide ends at x = -11.
		pos = m_textDiffName.transform.localPosition;
		pos.x = -(m_textDiffName.TotalWidth / 2) - 1f;
		m_textDiffName.transform.localPosition = pos;
		pos = m_textDiffCurVal.transform.localPosition;
		pos.x = (m_textDiffCurVal.TotalWidth / 2) + 1f;
		m_textDiffCurVal.transform.localPosition = pos;

		m_textTip.LocalizedText = string.Empty;
		m_textOK.LocalizedText = "#Error_Done";

		// Item info starts at the current upgrade count; later UpdateInfo calls bump it to +1 on
		// success or leave it unchanged on failure.
		LoadCommonItemInfo(m_data.ItemID, m_data.ItemGrade, m_data.ItemUpgradeCount, false);
		
		m_tmGlow = m_imgGlow.transform;
		
		// The glow and the OK button stay on the Hide layer until the result phase shows them.
		m_imgGlow.gameObject.layer = UnityLayer.Hide;
		m_btnOK.gameObject.layer = UnityLayer.Hide;
		m_textOK.gameObject.layer = UnityLayer.Hide;
		
		foreach (ParticleSystem p in m_particles)
		{
			p.loop = false;
			p.Stop();
		}
        
		// SetHeadUI(false) runs a second time here; SetUIType then applies the tab, which cannot
		// be refused because m_eUIType is still None.
		UpgradeUIType eUI = (bSpecialUI) ? UpgradeUIType.Special : UpgradeUIType.Normal;
		SetHeadUI(false);

		SetUIType(eUI);

	}

	//! 촐영 시작 엔드 처리
	private IEnumerator StartAfter()
	{
		// Registers this camera with PopupCameraManager and brings the panel in. It then fades the
		// backdrop alpha linearly to 0.5 over 0.3 s of real time, so a changed timeScale does not
		// slow it, and finally raises the panel 2.5 units per rod option (3 options give y = 7.5).
		PopupCameraManager.Push(this, this.GetType().ToString() );
		m_panel.BringIn();

		float start = Time.realtimeSinceStartup, delta;
		Color c;

		c = m_imgBlack.Color;
		c.a = 0f;
		m_imgBlack.Color = c;

		float r;
		do
		{
			delta = Time.realtimeSinceStartup - start;
			r = delta / 0.3f;
			c.a = r * 0.5f;
			m_imgBlack.Color = c;
			yield return null;
		} while( r < 1f );

		List<RodOptionValue> optionlist = GameData.ParsingRodOption(m_data.RodOption);
		Vector3 windowPos = m_panel.transform.localPosition;
		windowPos.y = 0f;
		windowPos.y += optionlist.Count * 2.5f;
		m_panel.transform.localPosition = windowPos;
	}

	void Update()
	{
		// Does nothing until Init has cached the glow transform.
		if (m_tmGlow == null) return;
		
		// Decrements the angle and wraps it below zero; at 60 fps a frame removes about 1.5
		// degrees, and -1.5 becomes 358.5.
		m_rotate -= Time.deltaTime * sppedGlow;
		if (m_rotate < 0f)
			m_rotate += 360f;
		m_tmGlow.localRotation = Quaternion.Euler( 0f, 0f, m_rotate );
	}
	
	/// <summary>
	/// Re-enables the three buy buttons that DelegatePopupCommand and DelegatePopupCommandForTicket
	/// disable before sending a purchase.
	/// </summary>
	public void ResetBuyBtnState()
	{
		m_btnGoldBuy.controlIsEnabled = true;
		m_btnCashBuy.controlIsEnabled = true;
		m_btnTicketBuy.controlIsEnabled = true;
	}

	private void OnToolTip()
	{
		// The tooltip key depends on the current tab, with a fallback key when no tab is set.
		if(m_eUIType == UpgradeUIType.Normal)
			GParticleCamera.ShowToolTip("#ShopUpgradeTicketDesc", m_tmToolTipParents);
		else if(m_eUIType == UpgradeUIType.Special)
			GParticleCamera.ShowToolTip("#ShopLuxuryUpgradeDesc", m_tmToolTipParents);
		else
			GParticleCamera.ShowToolTip("#NoDesc", m_tmToolTipParents);
	}

	/// <summary>
	/// Opens a gold confirmation popup after locking input for 0.5 s. Closing that popup re-enables
	/// the buy buttons, and confirming goes to DelegatePopupCommand.
	/// </summary>
	private void OnBuyGold()
	{
		if(D.L) { Debug.Log("OnBuyGold"); }
		PluginManager.LockInputTimer(0.5f);

		var popup = PopupSimpleCurrencyCamera.Instantiate();
		popup.m_delHide = () =>
			{
				m_btnGoldBuy.controlIsEnabled = true;
				m_btnCashBuy.controlIsEnabled = true;
				m_btnTicketBuy.controlIsEnabled = true;
			};
		popup.m_delCommand = DelegatePopupCommand;
		string msg = (Localization.Get ("#ShopUpgradeNormalWarning"))+"\n"+(Localization.Get ("#ShopUpgradeNormalQuastion"))+"\n\n"+(Localization.Get ("#ShopUpgradeNormalNotice"));
		
		// 골드금액 확인
		int goldPrice = Mathf.CeilToInt(m_data.GoldPrice * m_data.DCRate);
		popup.Init("#ShopUpgradeNormalV2", msg, goldPrice, 0);
		
		popup.Show();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}

	private void OnBuyTicketAndGold()
	{
		if(D.L) { Debug.Log("OnBuyTicketAndGold"); }
		PluginManager.LockInputTimer(0.5f);

		var eTiecketEtc = GameData.GetItemEtc("Ie_9003_01");
		var eShopItemData = new ShopItemData(eTiecketEtc);

		var popup = PopupSimpleCurrencyCamera.Instantiate();
		popup.m_delHide = () =>
			{
				m_btnGoldBuy.controlIsEnabled = true;
				m_btnCashBuy.controlIsEnabled = true;
				m_btnTicketBuy.controlIsEnabled = true;
			};
		popup.m_delCommand = DelegatePopupCommandForTicket;
	
		string msg = (Localization.Get ("#ShopUpgradeTicketWarning"))+"\n"+(Localization.Get ("#ShopUpgradeNormalQuastion"))+"\n\n"+(Localization.Get ("#ShopUpgradeTicketNotice"));
	
		// Both prices are discounted and rounded up separately: TicketPrice 3 at TicketDCRate 0.5
		// gives 1.5, shown as 2.
		int goldPrice = Mathf.CeilToInt(m_data.GoldPrice * m_data.DCRate);
		int ticketPrice = Mathf.CeilToInt(m_data.TicketPrice * m_data.TicketDCRate);
		popup.Init("#ShopUpgradeTicket", msg, goldPrice, 0, ticketPrice);
		popup.Show();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}

	//< 일반 강화 구매 확인
	private void DelegatePopupCommand( PopupSimpleCurrencyCommandType type )
	{
		// Ignores the command type. It disables all buy buttons so a second purchase cannot be
		// sent, records GOLD for the play coroutines, and reports a ticket UID of 0.
		m_btnGoldBuy.controlIsEnabled = false;
		m_btnCashBuy.controlIsEnabled = false;
		m_btnTicketBuy.controlIsEnabled = false;
		
		m_ePriceType = UpgradePriceType.GOLD;
		m_delegateCommand((UpgradePriceType.GOLD), 0);
	}

	//< 일반 강화 티켓 확인
	private void DelegatePopupCommandForTicket( PopupSimpleCurrencyCommandType type )
	{
		// Same as the gold path, but it records TICKET_AND_GOLD and forwards the UID of the held
		// item found by SetTicketInfo.
		m_btnGoldBuy.controlIsEnabled = false;
		m_btnCashBuy.controlIsEnabled = false;
		m_btnTicketBuy.controlIsEnabled = false;
		
		m_ePriceType = UpgradePriceType.TICKET_AND_GOLD;
		m_delegateCommand((UpgradePriceType.TICKET_AND_GOLD), m_nTicketUID);
	}

	/// <summary>
	/// Sends the cash purchase right away with no confirmation popup and without disabling the buy
	/// buttons.
	/// </summary>
	private void OnBuyCash()
	{
		PluginManager.LockInputTimer(0.5f);
        
		if(D.L) { Debug.Log("OnBuyCash"); }

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        
		m_ePriceType = UpgradePriceType.CASH;
		m_delegateCommand(UpgradePriceType.CASH, m_nTicketUID);
	}

	private void OnClose()
	{
		if(D.L) { Debug.Log("OnClose"); }

		SoundManager.Instance.PlayXButtonSound();

		Hide();
	}

	/// <summary>
	/// Starts closing, then reopens the shop's detail-upgrade event for the item currently in the
	/// shop detail view. It waits one second first when any quests are listed as complete.
	/// </summary>
	private void OnRetry()
	{
        Hide();
        StartCoroutine(OnReryAfter());
    }

    private IEnumerator OnReryAfter()
	{
		if(QuestInfo.Instance.GetCompleteList().Count > 0)
			yield return new WaitForSeconds(1f);
        
		PopupShopV7Camera.Instance.OnEvent(PopupShopV7Camera.ShopEvent.DetailUpgrade, PopupShopV7Camera.Instance.m_detail.m_data);
		PluginManager.LockInputTimer(0.5f);
		yield return null;
	}

	void OnChangeNormalUI()
	{
        // SetUIType returns false when the tab is already selected, so the press sound plays only
        // on a real switch.
        if(SetUIType(UpgradeUIType.Normal))
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
	}
    
	void OnChangeSpecialUI()
	{
        if(SetUIType(UpgradeUIType.Special))
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
	}

	public void Hide()
	{
		if(D.L) { Debug.Log("Hide"); }
		// Hide is ignored while a play coroutine runs; callers retry after it finishes.
		if (m_bNowProgress == false)
			StartCoroutine(HideAfter());
	}

	public void Play(DelegatePlay func)
	{
		// The tab is captured before the animation changes the layout; func is called partway
		// through PlayAfter, once the result layout and shop models are restored.
		m_bDefaultSpecialUI = ( m_eUIType == UpgradeUIType.Special ) ? true : false;
		StartCoroutine( PlayAfter(func) );
	}
    
	public void UpgradeFailPlay(DelegatePlay func)
	{
		m_bDefaultSpecialUI = ( m_eUIType == UpgradeUIType.Special ) ? true : false;
		StartCoroutine( PlayAfterFail( func ));
	}
    
	public bool GetSpecialUIState()
	{
		return m_bDefaultSpecialUI;
	}

	//! 촬영 종료 앤드 처리
	private IEnumerator HideAfter()
	{
		// Closes the popup in order. The close flag is raised so fireworks stop, the OK button is
		// hidden, the panel is dismissed and the camera is popped. After timeFadeIn the hide
		// callback runs, the diff and tip are hidden, the shop particles are stopped, and the
		// backdrop fades over 0.3 s before the object is destroyed 0.5 s later.
		m_hide = true;

		UnityUtil.SetLayerRecursively( m_btnOK, UnityLayer.Hide );
		
		m_panel.Dismiss();

		m_objTicketInfo.SetActive(false);
		m_scriptHighGradeInfo.Hide();
		m_objItemInfoCommonUI.SetActive(false);

		PopupCameraManager.Pop(this);

		yield return new WaitForSeconds(timeFadeIn);
		m_delHide();
		m_textDiffCurVal.gameObject.SetActive(false);
        
		UnityUtil.SetLayerRecursively( m_textTip, UnityLayer.Hide );
        // Stops the shop's upgrade particles in case the popup closes while they are still
        // playing.
        foreach(ParticleSystem p in PopupShopV7Camera.Instance.m_particleUpgrade)
        {
        	p.Stop();
        }

		float start = Time.realtimeSinceStartup, delta;
		Color c;

		c = m_imgBlack.Color;
		c.a = 0f;
		m_imgBlack.Color = c;

		float r;
		do
		{
			delta = Time.realtimeSinceStartup - start;
			r = delta / 0.3f;
			c.a = ( 1f - r ) * 0.5f;
			m_imgBlack.Color = c;
			yield return null;
		} while( r < 1f );

		Destroy( gameObject, 0.5f );
	}
    
 	//! UI 상단 설정
 	private void SetHeadUI( bool bResult )
 	{
        // Switches between the default and result header images and places the background just
        // under the chosen one. y = topY - resultTop.height / 2 ± 1, with +1 for result and -1 for
        // default; for example, a result top at y 40 with height 20 gives 31.
        Vector3 pos = m_imgBG.transform.localPosition;
        
        float posY = 0f;
        float scale = 0f;
        
        // Result UI
        if(bResult == true)
        {
            scale = 1f;
            posY = m_imgResultTop.gameObject.transform.localPosition.y;
            UnityUtil.SetLayerRecursively(m_imgDefaultTop.gameObject, UnityLayer.Hide);
            UnityUtil.SetLayerRecursively(m_imgResultTop.gameObject, UnityLayer.Show_Input);
        }
        else
        {
            scale = -1f;
            posY = m_imgDefaultTop.gameObject.transform.localPosition.y;
            UnityUtil.SetLayerRecursively(m_imgDefaultTop.gameObject, UnityLayer.Show_Input);
            UnityUtil.SetLayerRecursively(m_imgResultTop.gameObject, UnityLayer.Hide);
        }
        
        pos.y = (posY - (m_imgResultTop.height * 0.5f)) + scale;
        m_imgBG.transform.localPosition = pos;
    }
    
 	//! UI 타입 설정
	private bool SetUIType( UpgradeUIType eUIType )
	{
		// Returning false on an unchanged tab avoids rebuilding the layout and lets callers skip
		// the press sound.
		if(m_eUIType == eUIType)
		{
			return false;
		}
        
		if(D.L) { Debug.Log("SetUIType m_eUIType : " + m_eUIType); }
        
		m_eUIType = eUIType;
        
        switch (m_eUIType)
        {
        case UpgradeUIType.Special:
            {
				// Ticket info is shown only on the Normal tab; the Special tab shows the cash
				// button instead, as set up by SetBottomUI.
				m_objTicketInfo.SetActive(false);
                
                m_objSpecialTabOn.SetActive(true);
                m_objNormalTabOn.SetActive(false);
                
                m_textSpecialUpgrade.Color = Color.white;
                m_textNormalUpgrade.Color = COLOR_TEXT_ON;

				if(m_textNormalTip != null)
					m_textNormalTip.LocalizedText = string.Empty;
            }
            break;
        case UpgradeUIType.Normal:
            {
				m_objTicketInfo.SetActive(true);
				
                m_objSpecialTabOn.SetActive(false);
                m_objNormalTabOn.SetActive(true);
                
                m_textSpecialUpgrade.Color = COLOR_TEXT_ON;
                m_textNormalUpgrade.Color = Color.white;
                
			if(m_textNormalTip != null)
				m_textNormalTip.LocalizedText = Localization.Get("#ShopUpgradeNormalTipV2");
            }
            break;
        default:
            break;
		}
        
		// After the tab switch, the title letters, buy buttons and option panel are rebuilt. The
		// background height is |ribbonY - panelHeight| + 9, and the bottom bar sits 5 units below
		// it: ribbon y 20 with panel height 80 gives 69, and a background at y 10 puts the bottom
		// at -64.
		SetResultInfoTitle();
		SetBottomUI(false);

		float fTotalHeight = 0f;
		if(m_data != null && m_data.RodOption != null)
		{
			fTotalHeight = SetResultInfo();

			float height = m_imgRibbon.transform.localPosition.y - fTotalHeight;
			height = Mathf.Abs(height) + 9.0f;

			m_imgBG.SetHeight(height);

			Vector3 pos = m_tmBottom.transform.localPosition;
			pos.y = m_imgBG.transform.localPosition.y - m_imgBG.height - 5.0f;
			m_tmBottom.transform.localPosition = pos;
		}

		// Button scripts are reassigned after the tab objects have been switched on and off.
		UnityUtil.SetButtonScript( this );

		return true;
	}

 	//! 하단 UI 설정
 	private void SetBottomUI(bool bResult)
 	{
		// Result mode hides every buy button by layer and clears its label, then returns without
		// looking at the tab.
		if(bResult == true)
		{
			UnityUtil.SetLayerRecursively(m_tmLuxuryTitle_en, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_tmLuxuryTitle_ko, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_btnGoldBuy, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_btnCashBuy, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_btnTicketBuy, UnityLayer.Hide);
			
			m_textCashBuy.Text = string.Empty;
			m_textGoldBuy.Text = string.Empty;
			m_textTicketBuy.Text = string.Empty;

			return;
		}

		switch(m_eUIType)
		{
			case UpgradeUIType.Special:
			{
				// The Special tab offers only the cash button, and only when CashPrice is
				// positive.
				m_btnGoldBuy.gameObject.SetActive(false);
				m_btnTicketBuy.gameObject.SetActive(false);

				m_textGoldBuy.Text = string.Empty;
				m_textTicketBuy.Text = string.Empty;

				if(m_data.CashPrice > 0)
				{
					m_btnCashBuy.gameObject.SetActive(true);
					m_textCashBuy.LocalizedText = "#S7_UpgradeByCash";
				}
				else
				{
					m_btnCashBuy.gameObject.SetActive(false);
				}
			}
			break;
			
			case UpgradeUIType.Normal:
			{
				m_btnCashBuy.gameObject.SetActive(false);
				m_textCashBuy.Text = string.Empty;
				// Gold and ticket buttons both start from the ticket button's position, so they
				// share y and z. With both prices positive, gold sits at x -24 and ticket at 24;
				// with one price, the visible button is centred at 0; a non-positive price hides
				// its button.
				Vector3 pos = m_btnTicketBuy.transform.localPosition;

				if(m_data.GoldPrice > 0)
				{
					m_btnGoldBuy.gameObject.SetActive(true);
					m_textGoldBuy.LocalizedText = "#S7_UpgradeByGoldV2";

					if(m_data.TicketPrice > 0)
					{
						pos.x = -24;
					}
					else
					{
						pos.x = 0;
					}
				}
				else
				{
					m_btnGoldBuy.gameObject.SetActive(false);
				}

				m_btnGoldBuy.transform.localPosition = pos;
				pos = m_btnGoldBuy.transform.localPosition;

				if(m_data.TicketPrice > 0)
				{
					m_btnTicketBuy.gameObject.SetActive(true);
					m_textTicketBuy.LocalizedText = "#S7_UpgradeByGoldAndTicket";
					if(m_data.GoldPrice > 0)
					{
						pos.x = 24;
					}
					else
					{
						pos.x = 0;
					}
				}
				else
				{
					m_btnTicketBuy.gameObject.SetActive(false);
				}

				m_btnTicketBuy.transform.localPosition = pos;
			}
			break;
		}
 	}
    
 	//! 결과 UI 타이틀 설정
 	private void SetResultInfoTitle()
    {
        // Writes the tab title one character per label. The Korean path uses the localized string
        // and would fail if no tab were set, since the string would be null. Other languages spell
        // the fixed word into labels found under the English title as children named
        // "0_TEXT_LUXURY_TITLE" to "14_TEXT_LUXURY_TITLE", whatever the tab.
        string strUpgrade = null;
        
        switch (m_eUIType)
        {
            case UpgradeUIType.Special:
            {
                strUpgrade = Localization.Get ("#ShopUpgradeLuxury");
            }
            break;
            case UpgradeUIType.Normal:
            {
                strUpgrade = Localization.Get("#ShopUpgradeTicket");
            }
            break;
        }

		if(Localization.IsKO)
		{
			for(int i = 0; i < m_textLuxArr.Length; i++ )
			{
	        	m_textLuxArr[i].LocalizedText = strUpgrade[i].ToString();
			}
		}
		else
		{
			strUpgrade = "advancedpowerup";
			for(int i = 0; i < strUpgrade.Length; i++ )
			{
				string comp_name = i.ToString() + "_TEXT_LUXURY_TITLE";
				m_textLuxArrEn[i] = m_tmLuxuryTitle_en.FindChild(comp_name).GetComponent<SpriteText>();
			}

			for (int i = 0; i < m_textLuxArrEn.Length; i++)
			{
				m_textLuxArrEn[i].LocalizedText = strUpgrade[i].ToString();
			}
		}

    }
    
 	//! 결과 UI 설정
 	private float SetResultInfo()
 	{
		// Initializes the option panel for the current tab from m_data, deactivates the other
		// panel and returns the active panel's total height for the background sizing in SetUIType
		// and SetUpgradeBeforeUI.
		float fTotalHeight = 0f;

        if(m_eUIType == UpgradeUIType.Normal)
        {
            m_scriptLuxuryInfo.gameObject.SetActive(false);
			m_scriptHighGradeInfo.Init(m_data);

			fTotalHeight = m_scriptHighGradeInfo.GetTotalUIHeight();
        }
        else
        {
            m_scriptHighGradeInfo.gameObject.SetActive(false);
			m_scriptLuxuryInfo.Init(m_data);

			fTotalHeight = m_scriptLuxuryInfo.GetTotalUIHeight();
        }

		return fTotalHeight;
    }
    
 	//! 강화 실패시 연출
 	private IEnumerator PlayAfterFail(DelegatePlay func)
	{
        // Failure animation. It hides the tooltip, locks input, collapses both option panels and
        // switches to result mode. Over 1 s the panel slides off, the backdrop clears and the rod
        // or reel moves. A gauge then fills partway, the icon follows the shop's shake object, and
        // a white flash covers the switch to the result layout. Finally func runs, the flash fades
        // out, and the diff and OK button appear.
        m_tmToolTipParents.gameObject.SetActive(false);
		m_bNowProgress = true;
		UIManager.instance.LockInput();
        
        m_scriptHighGradeInfo.transform.localScale = Vector3.zero;
        m_scriptLuxuryInfo.transform.localScale = Vector3.zero;
            
		SetHeadUI(true);
		SetBottomUI(true);
        SetUpgradeResultUI(false);

		TimeHolder timer = new TimeHolder(1f);

		yield return null;
        
		Transform tmPanel = m_panel.transform;
        
		Vector3 posSrc = tmPanel.localPosition;
		Transform tmLure = PopupShopV7Camera.Instance.m_goShopModelLure.transform;
		Transform tmLine = PopupShopV7Camera.Instance.m_goShopModelLine.transform;
		Transform tmReel = PopupShopV7Camera.Instance.m_goShopModelReel.transform;
        Transform tmRod = PopupShopV7Camera.Instance.m_goShopModelRod.transform;
		
		Vector3 posLureStart = tmLure.position;
		Vector3 posLineStart = tmLine.position;
		Vector3 posReelStart = tmReel.position;
        Vector3 posRodStart = tmRod.position;

		Vector3 posReelEnd = PopupShopV7Camera.Instance.m_tmShopModelUpgradeReelCenter.position;
        Vector3 posRodEnd = posRodStart;
        // The rod target is 2 units above and 0.5 units further along z than its start; other
        // items move their reel to the shop's reel centre instead.
        posRodEnd.y = posRodEnd.y + 2.0f;
        posRodEnd.z = posRodEnd.z + 0.5f;

		Vector3 pos;
        Color c;
        
		// Lure and line drop 3 units for the whole animation and are put back near the end.
		pos = tmLure.position;
		pos.y -= 3f;
		tmLure.position = pos;
		pos = tmLine.position;
		pos.y -= 3f;
		tmLine.position = pos;
        
		timer.Reset(1f);

		float r;
		do
		{
			timer.Update();
			r = timer.Ratio;

			pos = posSrc;
			// The panel's x follows a QuinticIn curve toward posSrc.x + 200 while the backdrop
			// alpha falls from 0.5 to 0.
			pos.x = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.QuinticIn, r, 1f, posSrc.y, posSrc.x + 200f );
			tmPanel.localPosition = pos;
            
			c = m_imgBlack.Color;
			c.a = ( 1f - r ) * 0.5f;
			m_imgBlack.Color = c;

			float c1 = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, r, 1f, 0f, 1f );

			if(GameData.IsRod(m_data.ItemID))		//< 낚시대
			{
				tmRod.position = posRodStart + (posRodEnd - posRodStart) * c1;
			}
			else		//< 그외
			{
				tmReel.position = posReelStart + (posReelEnd - posReelStart) * c1;
			}

			yield return null;
		} while( timer.IsLive );

		foreach(ParticleSystem p in PopupShopV7Camera.Instance.m_particleUpgrade)
		{
			p.gameObject.layer = UnityLayer.ShopModel;
        	p.Play();
		}

		PopupShopV7Camera.Instance.HideMaterialLock();
		PopupShopV7Camera.Instance.m_imgUpgradeEmpty.gameObject.layer = UnityLayer.Show_NoInput;
		PopupShopV7Camera.Instance.m_imgUpgradeFull.gameObject.layer = UnityLayer.Show_NoInput;
		UnityUtil.SetResize2x2( PopupShopV7Camera.Instance.m_imgUpgradeEmpty, 1f );
		UnityUtil.SetResize2x2( PopupShopV7Camera.Instance.m_imgUpgradeFull, 0f );
		m_textDiffCurVal.LocalizedText = m_data.ItemDiffNewVal.ToString();

		yield return null;

		timer.Reset(2.5f);
            
		// On failure the gauge stops at a random 60–90% of full; with 0.75 drawn, the full bar
		// ends at 0.75 of its size. UpdateOrFastWhenInput lets a tap shorten the 2.5 s fill.
		float resetRandomPercent = UnityEngine.Random.Range(0.6f, 0.9f);

		do
		{
			timer.UpdateOrFastWhenInput();			
			UnityUtil.SetResize2x2( PopupShopV7Camera.Instance.m_imgUpgradeFull, timer.Ratio * resetRandomPercent );
			yield return null;
		} while( timer.IsLive );

		Vector3 icon_position = PopupShopV7Camera.Instance.m_detail.m_imgIcon.transform.position;

		Vector3 first_position = PopupShopV7Camera.Instance.m_detail.m_imgIcon.transform.position;
		Vector3 last_position = PopupShopV7Camera.Instance.m_detail.m_imgIcon.transform.position;

		yield return null;

		// Failure leaves the displayed upgrade count unchanged, unlike IconSpringAfter's +1.
		m_scriptItemInfo.UpdateInfo(m_data.ItemUpgradeCount);

		float start = Time.realtimeSinceStartup, delta;
		float first_posX = first_position.x;
		// For one second of real time the detail icon copies the shake object's x and y, and it is
		// then put back at the position captured before the shake.
		PopupShopV7Camera.Instance.m_shake_move_obj.SetToggleState(0);
		
		do
		{
			delta = Time.realtimeSinceStartup - start;
			r = delta / 1f;

			Vector3 pos_shake = PopupShopV7Camera.Instance.m_shake_move_obj.transform.position;
			
			pos = PopupShopV7Camera.Instance.m_detail.m_imgIcon.transform.position;
			pos.x = pos_shake.x;
			pos.y = pos_shake.y;
			PopupShopV7Camera.Instance.m_detail.m_imgIcon.transform.position = pos;

			yield return null;

		} while( r < 1f );

		PopupShopV7Camera.Instance.m_detail.m_imgIcon.transform.position = last_position;
		
		// Builds the after-upgrade layout while the flash is about to cover it.
		ReInitUI(true, false);

		c = m_imgWhite.Color;
		c.a = 0f;
		m_imgWhite.Color = c;
		m_imgWhite.gameObject.SetActive( true );
		m_imgWhite.gameObject.layer = UnityLayer.Show_NoInput;

		start = Time.realtimeSinceStartup;
		// The flash stops at alpha 0.7, reached after about 0.7 × timeFadeIn = 0.14 s.
		do
		{
			delta = Time.realtimeSinceStartup - start;
			r = delta / timeFadeIn;
			c.a = r;
			m_imgWhite.Color = c;
			yield return null;
		} while( r < 0.7f );

		m_imgBlack.Color = new Color( 1, 1, 1, 0.5f );
        
		tmPanel.localPosition = posSrc;

		// The panel is moved back to its source x with y reset to 2.5 units per rod option,
		// matching StartAfter.
		Vector3 windowPos = m_panel.transform.localPosition;
		windowPos.y = 0f;
		List<RodOptionValue> optionlist = GameData.ParsingRodOption(m_data.RodOption);
		if(optionlist.Count > 0)
			windowPos.y += optionlist.Count * 2.5f;

		m_panel.transform.localPosition = windowPos;


		m_tmIcon.transform.localScale = new Vector3(1f, 1f, 1f);

		UnityUtil.SetLayerRecursively( m_tmGlow, UnityLayer.Hide );
		UnityUtil.SetLayerRecursively( m_imgGlow, UnityLayer.Hide );
		UnityUtil.SetLayerRecursively( m_textTip, UnityLayer.Show_NoInput );
		
		foreach(SpriteText text in m_textNameArr)
		{
			text.LocalizedText = m_data.ItemNameAfter;
			// On failure every name label is moved to a fixed anchor point.
			text.transform.position = m_tmFailItemNamePos.position;	//언어에 따라 좌표가 다를때 처리.
		}

		foreach(ParticleSystem p in PopupShopV7Camera.Instance.m_particleUpgrade)
		{
        	p.Stop();
		}
		PopupShopV7Camera.Instance.m_imgUpgradeEmpty.gameObject.layer = UnityLayer.Hide;
		PopupShopV7Camera.Instance.m_imgUpgradeFull.gameObject.layer = UnityLayer.Hide;
		PopupShopV7Camera.Instance.RestoreMaterialLock();

		string arrow = Localization.Get("#S7_->");
		string strText = string.Empty;
		
		// Lists each rod option at its current value only, one per line, because nothing changed.
		List<RodOptionValue> list = GameData.ParsingRodOption(m_data.RodOption);
		foreach(RodOptionValue val in list)
		{
			if (strText.Length > 0)
				strText += "\n";

			string name = GameData.LocalizationRodOptionName(val);
			string old_val = GameData.LocalizationRodOptionValue(val);
			strText += string.Format("[#69B5FF]{0}: {1} ", name, old_val);
		}
		m_textTip.LocalizedText = strText;
		
		c = m_textTip.Color;
		c.a = 0f;
		m_textTip.Color = c;

		// Models return to their starting positions before func runs, so the caller sees the shop
		// in its normal state.
		tmReel.position = posReelStart;
		tmLure.position = posLureStart;
		tmLine.position = posLineStart;
		tmRod.position = posRodStart;

		func();

		c = m_imgWhite.Color;
		timer = new TimeHolder(1f);
        
		do
		{
			timer.Update();
			r = timer.Ratio;
			c.a = 1f - r;
			m_imgWhite.Color = c;
			yield return null;
		} while( timer.IsLive );
        
		m_imgWhite.gameObject.layer = UnityLayer.Hide;
		m_imgWhite.gameObject.SetActive( false );

		foreach( ParticleSystem p in PopupShopV7Camera.Instance.m_particleUpgrade )
		{
			p.gameObject.layer = UnityLayer.Hide;
		}

        // The diff animation runs on its own while this coroutine waits 0.3 s and then fades the
        // OK button in over 0.3 s.
        StartCoroutine(DiffAfterFail());
        
		timer.Reset(0.3f);
		do
		{
			timer.Update();
			yield return null;
		} while( timer.IsLive );

		// Fades every sprite and text under the OK button together; its layer allows no input
		// until the fade ends and switches to Show_Input afterwards.
		SpriteText[] listText = m_btnOK.GetComponentsInChildren<SpriteText>();
		SpriteRoot[] listImg = m_btnOK.GetComponentsInChildren<SpriteRoot>();

		UnityUtil.SetLayerRecursively( m_btnOK, UnityLayer.Show_NoInput );

		timer.Reset(0.3f);
		do
		{
			timer.Update();

			r = timer.Ratio;

			foreach(SpriteText text in listText)
			{
				c = text.Color;
				c.a = r;
				text.Color = c;
			}
			foreach(SpriteRoot img in listImg)
			{
				c = img.Color;
				c.a = r;
				img.Color = c;
			}

			yield return null;
		} while( timer.IsLive );

		UnityUtil.SetLayerRecursively( m_btnOK, UnityLayer.Show_Input );

		UIManager.instance.UnlockInput();
		m_bNowProgress = false;
	}

	private IEnumerator PlayAfter(DelegatePlay func)
	{
		// Success animation. Its opening matches PlayAfterFail. After that, the gauge fills
		// completely, the flash reaches full opacity, and option changes are shown unless the
		// purchase was gold. The icon spring finishes before the flash fades, fireworks and the
		// diff animation run in parallel, and quests and quick slots are refreshed at the end.
		m_tmToolTipParents.gameObject.SetActive(false);
		m_bNowProgress = true;
		UIManager.instance.LockInput();

		m_scriptHighGradeInfo.transform.localScale = Vector3.zero;
        m_scriptLuxuryInfo.transform.localScale = Vector3.zero;
            
		SetHeadUI(true);
		SetBottomUI(true);
		SetUpgradeResultUI(true);

		TimeHolder timer = new TimeHolder(1f);

		yield return null;

		Transform tmPanel = m_panel.transform;

		Vector3 posSrc = tmPanel.localPosition;

		Transform tmLure = PopupShopV7Camera.Instance.m_goShopModelLure.transform;
		Transform tmLine = PopupShopV7Camera.Instance.m_goShopModelLine.transform;
		Transform tmReel = PopupShopV7Camera.Instance.m_goShopModelReel.transform;
		Transform tmRod = PopupShopV7Camera.Instance.m_goShopModelRod.transform;

		Vector3 posLureStart = tmLure.position;
		Vector3 posLineStart = tmLine.position;
		Vector3 posReelStart = tmReel.position;
		Vector3 posRodStart = tmRod.position;
        
		Vector3 posReelEnd = PopupShopV7Camera.Instance.m_tmShopModelUpgradeReelCenter.position;
        Vector3 posRodEnd = posRodStart;
        posRodEnd.y = posRodEnd.y + 2.0f;
        posRodEnd.z = posRodEnd.z + 0.5f;

		Vector3 pos;
		Color c;
        
		pos = tmLure.position;
		pos.y -= 3f;
		tmLure.position = pos;
		pos = tmLine.position;
		pos.y -= 3f;
		tmLine.position = pos;

		timer.Reset(1f);

		float r;
		do
		{
			timer.Update();
			r = timer.Ratio;

			pos = posSrc;
			pos.x = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.QuinticIn, r, 1f, posSrc.y, posSrc.x + 200f );
			tmPanel.localPosition = pos;

			c = m_imgBlack.Color;
			c.a = ( 1f - r ) * 0.5f;
			m_imgBlack.Color = c;

			float c1 = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, r, 1f, 0f, 1f );

			if(GameData.IsRod(m_data.ItemID))		//< 낚시대
			{
				tmRod.position = posRodStart + (posRodEnd - posRodStart) * c1;
			}
			else		//< 그외
			{
				tmReel.position = posReelStart + (posReelEnd - posReelStart) * c1;
			}

			yield return null;
		} while( timer.IsLive );

		foreach(ParticleSystem p in PopupShopV7Camera.Instance.m_particleUpgrade)
		{
			p.gameObject.layer = UnityLayer.ShopModel;
        	p.Play();
		}
        
		PopupShopV7Camera.Instance.HideMaterialLock();
		PopupShopV7Camera.Instance.m_imgUpgradeEmpty.gameObject.layer = UnityLayer.Show_NoInput;
		PopupShopV7Camera.Instance.m_imgUpgradeFull.gameObject.layer = UnityLayer.Show_NoInput;
		UnityUtil.SetResize2x2( PopupShopV7Camera.Instance.m_imgUpgradeEmpty, 1f );
		UnityUtil.SetResize2x2( PopupShopV7Camera.Instance.m_imgUpgradeFull, 0f );
		m_textDiffCurVal.LocalizedText = m_data.ItemDiffNewVal.ToString();
        
		yield return null;
        
		timer.Reset(2.5f);
		do
		{
			timer.UpdateOrFastWhenInput();			
			// On success the full bar grows to its whole size over 2.5 s, faster on input.
			UnityUtil.SetResize2x2( PopupShopV7Camera.Instance.m_imgUpgradeFull, timer.Ratio );
			yield return null;
		} while( timer.IsLive );

        ReInitUI(true, true);
		
		c = m_imgWhite.Color;
		c.a = 0f;
		m_imgWhite.Color = c;
		m_imgWhite.gameObject.layer = UnityLayer.Show_NoInput;
		
		float start = Time.realtimeSinceStartup, delta;
		do
		{
			delta = Time.realtimeSinceStartup - start;
			r = delta / timeFadeIn;
			c.a = r;
			m_imgWhite.Color = c;
			// Unlike the failure path, the flash is ramped to full opacity over timeFadeIn.
			yield return null;
		} while( r < 1f );

		m_imgBlack.Color = new Color( 1, 1, 1, 0.5f );
        
		tmPanel.localPosition = posSrc;
		
		Vector3 windowPos = m_panel.transform.localPosition;
		windowPos.y = 0f;
		// The option offset and option text apply only when the price type is not GOLD, so a gold
		// upgrade keeps the panel at y 0 and the tip empty.
		if(m_ePriceType != UpgradePriceType.GOLD)
		{
			List<RodOptionValue> optionlist = GameData.ParsingRodOption(m_data.RodOption);
			if(optionlist.Count > 0)
				windowPos.y += optionlist.Count * 2.5f;
		}
		m_panel.transform.localPosition = windowPos;
        
		m_tmIcon.transform.localScale = new Vector3(1f, 1f, 1f);
        
		UnityUtil.SetLayerRecursively( m_tmGlow, UnityLayer.Show_NoInput );
		UnityUtil.SetLayerRecursively( m_imgGlow, UnityLayer.Show_NoInput );
		UnityUtil.SetLayerRecursively( m_textTip, UnityLayer.Show_NoInput );
        
		foreach(SpriteText text in m_textNameArr)
		{
			text.LocalizedText = m_data.ItemNameAfter;
		}
		Localization.ResizeToCustomLineLocalizedText(m_textNameArr[0], m_data.ItemNameAfter, 2);
        
		foreach( ParticleSystem p in PopupShopV7Camera.Instance.m_particleUpgrade )
		{
        	p.Stop();
		}
        
		PopupShopV7Camera.Instance.m_imgUpgradeEmpty.gameObject.layer = UnityLayer.Hide;
		PopupShopV7Camera.Instance.m_imgUpgradeFull.gameObject.layer = UnityLayer.Hide;
		PopupShopV7Camera.Instance.RestoreMaterialLock();


		if(m_ePriceType != UpgradePriceType.GOLD)
		{
			string arrow = Localization.Get("#S7_->");
			string strText = string.Empty;
	        
			List<RodOptionValue> list = GameData.ParsingRodOption(m_data.RodOption);
			foreach(RodOptionValue val in list)
			{
				if (strText.Length > 0)
					strText += "\n";

				string name = GameData.LocalizationRodOptionName(val);
				string old_val = GameData.LocalizationRodOptionValue(val);
				// Each parsed option is formatted, its upgrade field is incremented, and it is
				// formatted again to produce the "old arrow new" line, for example "Power: 10 ->
				// 12".
				val.upgrade++;
				string new_val = GameData.LocalizationRodOptionValue(val);
				strText += string.Format("[#69B5FF]{0}: {1} {2} [#2BFFA67]{3}", name, old_val, arrow, new_val);
			}
			m_textTip.LocalizedText = strText;
	        
			c = m_textTip.Color;
			c.a = 0f;
			m_textTip.Color = c;
		}

		tmReel.position = posReelStart;
		tmLure.position = posLureStart;
		tmLine.position = posLineStart;
		tmRod.position = posRodStart;

		func();

        // Waits for the icon spring to finish before fading the flash out.
        yield return StartCoroutine(IconSpringAfter());

		c = m_imgWhite.Color;
		timer = new TimeHolder(1f);

		do
		{
			timer.Update();
			r = timer.Ratio;
			c.a = 1f - r;
			m_imgWhite.Color = c;
			yield return null;
		} while( timer.IsLive );

		m_imgWhite.gameObject.layer = UnityLayer.Hide;

		foreach( ParticleSystem p in PopupShopV7Camera.Instance.m_particleUpgrade )
		{
			p.gameObject.layer = UnityLayer.Hide;
		}

		StartCoroutine(ParticleAfter());
		StartCoroutine(DiffAfter());
        
		timer.Reset(0.3f);
		do
		{
			timer.Update();
			yield return null;
		} while( timer.IsLive );

		SpriteText[] listText = m_btnOK.GetComponentsInChildren<SpriteText>();
		SpriteRoot[] listImg = m_btnOK.GetComponentsInChildren<SpriteRoot>();

		UnityUtil.SetLayerRecursively( m_btnOK, UnityLayer.Show_NoInput );

		timer.Reset(0.3f);
		do
		{
			timer.Update();

			r = timer.Ratio;

			foreach(SpriteText text in listText)
			{
				c = text.Color;
				c.a = r;
				text.Color = c;
			}
			foreach(SpriteRoot img in listImg)
			{
				c = img.Color;
				c.a = r;
				img.Color = c;
			}

			yield return null;
		} while( timer.IsLive );

		UnityUtil.SetLayerRecursively( m_btnOK, UnityLayer.Show_Input );



		UIManager.instance.UnlockInput();
		m_bNowProgress = false;
		// Once input is unlocked, completed quests are checked after 0.4 s. The shop quick slot
		// for rods or reels is then refreshed according to the detail item's ID.
		QuestInfo.CheckQuestCompleteAndShow(0.4f);
		
		FishingItem item = UserInfo.Instance.GetItem(PopupShopV7Camera.Instance.m_detail.m_data.m_nItemUID);
		if(GameData.IsRod(PopupShopV7Camera.Instance.m_detail.m_data.m_strItemID) == true)
		{
			PopupShopV7Camera.Instance.UpdateQuickSlot(ShopQuickSlotType.Rod);
		}
		else if(GameData.IsReel(PopupShopV7Camera.Instance.m_detail.m_data.m_strItemID) == true)
		{
       		PopupShopV7Camera.Instance.UpdateQuickSlot(ShopQuickSlotType.Reel);
   		}
 	}
    
 	//! 아이콘 흔들기
 	private IEnumerator IconQuakeAfter()
 	{
		// Shakes the detail icon horizontally for 0.3 s of real time. The offset follows a
		// CircularOut curve of 1 - r between -5 and 5 and is added to the icon's position captured
		// at the start, and the item info is set to the count minus one.
		Vector3 icon_position = Vector3.zero;

		yield return null;

		Vector3 first_position = PopupShopV7Camera.Instance.m_detail.m_imgIcon.transform.position;

        m_scriptItemInfo.UpdateInfo(m_data.ItemUpgradeCount - 1);
        
		float start = Time.realtimeSinceStartup, delta;
		float r;
		do
		{
			delta = Time.realtimeSinceStartup - start;
			r = delta / 0.3f;

			float sc = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CircularOut, (1f-r), 1f, -5f, 5f);
			icon_position.x = sc;

			PopupShopV7Camera.Instance.m_detail.m_imgIcon.transform.position = first_position + icon_position;

			yield return null;

		} while( r < 1f );
 	}

 	//! 아이콘 튀기기
	private IEnumerator IconSpringAfter()
	{
        // Waits one frame, shows the count plus one, and moves the icon onto the glow's x and y
        // while keeping its own z. For 0.3 s of real time it drives the icon's x and y scale with
        // a SinusInOut curve of 1 - r between 1 and 4, then plays two sounds 0.05 s apart.
        yield return null;
        
        m_scriptItemInfo.UpdateInfo(m_data.ItemUpgradeCount + 1);

		float start = Time.realtimeSinceStartup, delta;
		
		Vector3 pos = m_tmGlow.localPosition;
		pos.z = m_tmIcon.localPosition.z;
		m_tmIcon.localPosition = pos;

		float r;
		do
		{
			delta = Time.realtimeSinceStartup - start;
			r = delta / 0.3f;

			float sc = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.SinusInOut, (1f-r), 1f, 1f, 4f);

			Vector3 scale = m_tmIcon.localScale;
			scale.x = sc;
			scale.y = sc;

			m_tmIcon.localScale = scale;
            
			yield return null;
		} while( r < 1f );
        
		SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
		yield return new WaitForSeconds(0.05f);
        SoundManager.Instance.PlayUISound(UI_SOUND.LandingRewardGood);
	}

 	//! 파티클 연출
	private IEnumerator ParticleAfter()
	{
		// Fires every particle once in random order by drawing indices from a shrinking list, with
		// a firework sound each time and a random 0.3–0.7 s gap. Three particles therefore take
		// about 0.9–2.1 s. It stops after the current burst once m_hide is set.
		yield return null;

		List<int> list = new List<int>();
		for( int i = 0; i < m_particles.Length; i++ ) list.Add( i );

		TimeHolder timer = new TimeHolder(0.3f);

		while( list.Count > 0 )
		{
			int i = list[ Random.Range( 0, list.Count ) ];
			list.Remove( i );

			ParticleSystem p = m_particles[ i ];
			p.Play();

			SoundManager.Instance.PlayUISound(UI_SOUND.Firework);

			if( m_hide )
				yield break;

			timer.Reset( Random.Range( 0.3f, 0.7f ) );
			do { timer.Update(); yield return null; } while( timer.IsLive );
		}
	}
    
 	/// <summary>
 	/// Chooses the before-upgrade or after-upgrade layout from bUpgradeAfter.
 	/// </summary>
 	private void ReInitUI(bool bUpgradeAfter, bool bUpgradeResult)
 	{
		if(!bUpgradeAfter)
			SetUpgradeBeforeUI();
		else
			SetUpgradeAfterUI();
	}

	//! 강화 이전 한번만 실행하는 UI 설정
	private void SetOnceUpgradeBeforeUI()
	{
		// Runs at most once per popup: moves the name left and the new value right by half of (old
		// value width + 7); an old value 20 units wide moves each by 13.5.
		if(m_bAlreadySet == true)
			return;

		m_bAlreadySet = true;

		Vector3 pos;

		float fWidthBefore = m_textDiffOldVal.TotalWidth + 7f;
		float fPosBeforeX = m_textDiffName.transform.localPosition.x;
		float fPosAfterX = m_textDiffCurVal.transform.localPosition.x;

		pos = m_textDiffName.transform.localPosition;
		pos.x = fPosBeforeX - fWidthBefore / 2;
		
		m_textDiffName.transform.localPosition = pos;
		
		pos = m_textDiffCurVal.transform.localPosition;
		pos.x = fPosAfterX + fWidthBefore / 2;
		m_textDiffCurVal.transform.localPosition = pos;
	}

 	//! 강화 이전 UI 설정
 	private void SetUpgradeBeforeUI()
    {
        // Builds the pre-upgrade view. It makes the new value opaque, shows one of the two title
        // transforms depending on whether the language option is EN_US, shows the tips and ribbon,
        // and spreads the diff labels as SetOnceUpgradeBeforeUI does, but on every call. It then
        // resizes the background and refreshes the remaining-upgrade text and the buy buttons.
        Color c;
        
        c = new Color (0x00/255.0f, 0xff/255.0f, 0.64f, 1.0f);
        m_textDiffCurVal.Color = c;
        
		if(OptionInfo.eLanguage == LANGUAGE_OPTION.EN_US)
		{
			UnityUtil.SetLayerRecursively(m_tmLuxuryTitle_en, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_tmLuxuryTitle_ko, UnityLayer.Show_NoInput);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_tmLuxuryTitle_en, UnityLayer.Show_NoInput);
			UnityUtil.SetLayerRecursively(m_tmLuxuryTitle_ko, UnityLayer.Hide);
		}


        UnityUtil.SetLayerRecursively( m_remainUpgradeTip, UnityLayer.Show_NoInput );
        UnityUtil.SetLayerRecursively( m_imgBgLuxuryTipGlow, UnityLayer.Show_NoInput );
        UnityUtil.SetLayerRecursively( m_imgRibbon, UnityLayer.Show_NoInput );
        UnityUtil.SetLayerRecursively( m_textLuxuryTip, UnityLayer.Show_NoInput );
        UnityUtil.SetLayerRecursively( m_textUpgradeResult, UnityLayer.Hide );

		m_textNormalTip.gameObject.SetActive(true);
        
		Vector3 pos;
        
		float fWidthBefore = m_textDiffOldVal.TotalWidth + 7f;
		float fPosBeforeX = m_textDiffName.transform.localPosition.x;
		float fPosAfterX = m_textDiffCurVal.transform.localPosition.x;

		pos = m_textDiffName.transform.localPosition;
		pos.x = fPosBeforeX - fWidthBefore / 2;
		
		m_textDiffName.transform.localPosition = pos;
		
		pos = m_textDiffCurVal.transform.localPosition;
		pos.x = fPosAfterX + fWidthBefore / 2;
		m_textDiffCurVal.transform.localPosition = pos;
        
		float fTotalHeight = SetResultInfo();
        
		float height = m_imgRibbon.transform.localPosition.y - fTotalHeight;
		height = Mathf.Abs(height) + 9.0f;

		m_imgBG.SetHeight( height );

		pos = m_tmBottom.transform.localPosition;
		pos.y = m_imgBG.transform.localPosition.y - m_imgBG.height - 5.0f;

		// If the bottom bar falls outside the camera's vertical view, the orthographic size grows
		// to reach it and the backdrop is resized. A bottom at y -70 with size 64 raises the size
		// to 70.
		if(Mathf.Abs(pos.y) > GetComponent<Camera>().orthographicSize)
		{
			GetComponent<Camera>().orthographicSize = Mathf.Abs(pos.y);
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
		}

		m_tmBottom.transform.localPosition = pos;
		
		if(m_remainUpgradeTip != null)
		{
            string strtext = Localization.Get ("#ShopUpgradeRemain");
			// Remaining upgrades are the maximum grade minus the current count: 10 - 3 = 7.
			m_remainUpgradeTip.LocalizedText = strtext + " : " + string.Format("{0}", GameData.GetMaxUpgradeGrade() - m_data.ItemUpgradeCount);
		}

		SetBottomUI(false);
	}

	private void SetTicketInfo()
	{
		// Shows the count of the first inventory entry with the fixed item ID "Ie_9003_01" and
		// stores its UID. With no match, the count shows x0 and the stored UID is left as it was.
		m_textTicketInfoTitle.LocalizedText = "#ShopResetItemV2_HeldTicket";

		int nCount = 0;
		foreach(FishingItem item in UserInfo.Data.m_listItem)
		{
			if(item.m_strItemID.Equals("Ie_9003_01"))
			{
				nCount = item.m_iCount;
				m_nTicketUID = item.m_nItemUID;
				break;
			}
		}

		m_textRemainTicket.Text = string.Format("x{0}", nCount);

		if(m_objIconTicket != null)
			return;

		// The icon loads asynchronously and at most once; the callback parents it under the ticket
		// anchor and registers it with the parent panel. OnDestroy cancels a load still pending
		// for this owner.
		ItemLoader.LoadIcon(this, "Ie_9003_01", result =>
			{
				m_objIconTicket = result.go;

				if(m_objIconTicket == null)
				{
					if(D.L) { Debug.LogError("Icon Load Fail. Ie_9003_01"); }
					return;
				}
				m_objIconTicket.transform.parent = m_tmIconTicketPos;
				m_objIconTicket.transform.localPosition = Vector3.zero;
				m_objIconTicket.transform.localScale = new Vector3(1f, 1f, 1f);
				UnityUtil.AddSubjectOnParentPanel(m_objIconTicket);
			});
	}

	//! 강화 이후 UI 설정
	private void SetUpgradeAfterUI()
	{
		// Builds the post-upgrade view. It switches to the result header, hides ticket info, the
		// titles, the ribbon and the tips, and makes the new value transparent. It also moves the
		// new value left by half of (old width + 7), so DiffAfter's slide of the same amount puts
		// it back at its pre-upgrade x.
		SetHeadUI(true);

		m_objTicketInfo.SetActive(false);

		Color c;
        
		c = new Color (0x00/255.0f, 0xff/255.0f, 0.64f, 0.0f);
		m_textDiffCurVal.Color = c;
        
		Vector3 pos;

		UnityUtil.SetLayerRecursively(m_tmLuxuryTitle_en, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_tmLuxuryTitle_ko, UnityLayer.Hide);

        UnityUtil.SetLayerRecursively( m_imgBgLuxuryTipGlow, UnityLayer.Hide );
        UnityUtil.SetLayerRecursively( m_imgRibbon, UnityLayer.Hide );
        UnityUtil.SetLayerRecursively( m_textLuxuryTip, UnityLayer.Hide );
		UnityUtil.SetLayerRecursively( m_textUpgradeResult, UnityLayer.Show_NoInput );

		m_textNormalTip.gameObject.SetActive(false);
        
		float fWidthBefore = m_textDiffOldVal.TotalWidth + 7f;
		float fPosBeforeX = m_textDiffName.transform.localPosition.x;
		float fPosAfterX = m_textDiffCurVal.transform.localPosition.x;

		pos = m_textDiffCurVal.transform.localPosition;
		pos.x = fPosAfterX - fWidthBefore / 2;
		m_textDiffCurVal.transform.localPosition = pos;
        

		pos = m_textTip.transform.localPosition;
		pos.y = -62.0f;
		m_textTip.transform.localPosition = pos;
        
        
		// The background is sized to fit just the diff row, as |name y| + name height + 15, and
		// the bottom bar sits directly under it without the 5-unit gap.
		float height = Mathf.Abs(m_textDiffName.transform.localPosition.y) + (m_textDiffName.TotalHeight) + 15.0f;

		m_imgBG.SetHeight( height );

		pos = m_tmBottom.transform.localPosition;
		pos.y = m_imgBG.transform.localPosition.y - m_imgBG.height;

		m_tmBottom.transform.localPosition = pos;
		if(D.L) { Debug.LogError("pos : " + pos); }
		
		if(m_remainUpgradeTip != null)
		{
			string strtext = Localization.Get ("#ShopUpgradeRemain");
			// After success one more level is used: max 10 with count 3 leaves 6.
			m_remainUpgradeTip.Text = strtext + " : " + string.Format("{0}", GameData.GetMaxUpgradeGrade() - (m_data.ItemUpgradeCount + 1));
		}
		
        c = m_textTip.Color;
        c.a = 0f;
        m_textTip.Color = c;
	}
    
 	//! 강화 결과 UI 설정
 	private void SetUpgradeResultUI(bool b_UpgradeResult)
 	{
 		// Sets the result line and title for success or failure; the remaining-upgrade tip is
 		// hidden in both cases.
 		if(b_UpgradeResult == true)
 		{
			m_textUpgradeResult.LocalizedText = Localization.Get("#ShopUpgradeSuccessLine");
			m_textTitle.LocalizedText = "#ShopUpgradeSuccessTitle";

			UnityUtil.SetLayerRecursively( m_remainUpgradeTip, UnityLayer.Hide );
 		}
 		else
 		{
			m_textUpgradeResult.LocalizedText = "[#C24A2C]" + Localization.Get("#ShopUpgradeFailLine");
			m_textTitle.LocalizedText = "#ShopUpgradeFailTitle";

			UnityUtil.SetLayerRecursively( m_remainUpgradeTip, UnityLayer.Hide );
		}
 	}
    
	 //! 강화 이전 실패시
	 //! : diff 실패 라벨
	private IEnumerator DiffAfterFail()
	{
		yield return null;
        
		float x1 = 0f;
		float w = m_textDiffOldVal.TotalWidth + 7f;

		x1 = m_textDiffName.transform.localPosition.x;
		float x2 = m_textDiffCurVal.transform.localPosition.x;
		
 		Color c;

		c = new Color (0xff/255.0f, 0.1f, 0x00/255.0f, 0.0f);
		
		m_textDiffCurVal.Color = c;
		
		TimeHolder timer = new TimeHolder(0.5f);
		
		float r;
		Vector3 pos;
		do
		{
			timer.Update();

			r = timer.Ratio;
			pos = m_textDiffCurVal.transform.localPosition;
			
			pos.x = x2 + r*w/2;
			m_textDiffCurVal.transform.localPosition = pos;

			c.a = r;
			m_textDiffCurVal.Color = c;

			yield return null;
		} while( timer.IsLive );

		if(m_textTip.Size.y > 1.0f)
		{
			float bg_height_1 = m_imgBG.height;
			float bg_height_2 = bg_height_1 + m_textTip.Size.y + 10.0f;
		
			timer.Reset( 0.5f );
			do
			{
				timer.Update();
				
				r = timer.Ratio;
				
				float fheight = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuinticOut, r, 1f, bg_height_1, bg_height_2);
				m_imgBG.SetHeight( fheight );

				pos = m_tmBottom.transform.localPosition;
				pos.y = m_imgBG.transform.localPosition.y - m_imgBG.height;

				m_tmBottom.transform.localPosition = pos;

				yield return null;
			} while( timer.IsLive );
		
			timer.Reset( 0.3f );
			do
			{
				timer.Update();
				
				r = timer.Ratio;
				c = m_textTip.Color;
				c.a = r;
				m_textTip.Color = c;

				yield return null;
			} while( timer.IsLive );
		}

		yield return null;
	}
	

 	//! 강화 이후
 	//! : diff 이펙트
	private IEnumerator DiffAfter()
	{
		// Same slide, fade and growth as DiffAfterFail, in the success color, but the background
		// growth and tip fade are gated on the price type not being GOLD instead of on the tip's
		// size, since the gold path writes no option text.
		yield return null;

		float x1 = 0f;
		float w = m_textDiffOldVal.TotalWidth + 7f;

		x1 = m_textDiffName.transform.localPosition.x;
		float x2 = m_textDiffCurVal.transform.localPosition.x;
		
 		Color c;
		
		c = new Color (0x00/255.0f, 0xff/255.0f, 0.64f, 0.0f);

		m_textDiffCurVal.Color = c;
		
		TimeHolder timer = new TimeHolder(0.5f);
		
		float r;
		Vector3 pos;
		do
		{
			timer.Update();
			r = timer.Ratio;
			pos = m_textDiffCurVal.transform.localPosition;
			
			pos.x = x2 + r*w/2;
			m_textDiffCurVal.transform.localPosition = pos;

			c.a = r;
			m_textDiffCurVal.Color = c;

			yield return null;
		} while( timer.IsLive );

		if(m_ePriceType != UpgradePriceType.GOLD)
		{
			float bg_height_1 = m_imgBG.height;
			float bg_height_2 = m_imgBG.height + m_textTip.Size.y + 10.0f;
		
			timer.Reset( 0.5f );
			do
			{
				timer.Update();
				
				r = timer.Ratio;
				
				float fheight = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuinticOut, r, 1f, bg_height_1, bg_height_2);
				m_imgBG.SetHeight( fheight );

				pos = m_tmBottom.transform.localPosition;
				pos.y = m_imgBG.transform.localPosition.y - m_imgBG.height;

				m_tmBottom.transform.localPosition = pos;

				yield return null;
			} while( timer.IsLive );
		
			timer.Reset( 0.3f );
			do
			{
				timer.Update();
				
				r = timer.Ratio;
				c = m_textTip.Color;
				c.a = r;
				m_textTip.Color = c;

				yield return null;
			} while( timer.IsLive );
		}
	}
	
	/// <summary>
	/// Loads and instantiates the popup prefab. It returns null when the prefab is missing, and
	/// also when the component is missing, in which case the new instance is destroyed first.
	/// </summary>
	public static PopupUpgradeV3Camera Instantiate()
	{
		Object objPopup = Resources.Load("UI/PopupPanel/PopupUpgradeV3Camera");
		if( null == objPopup )
		{
			if(D.L) { Debug.LogError("Resources.Load(PopupUpgradeV3Camera) fail"); }
			return null;
		}

		GameObject go = Instantiate(objPopup) as GameObject;

		PopupUpgradeV3Camera popup = go.GetComponent<PopupUpgradeV3Camera>();
		if( null == popup )
		{
			if(D.L) { Debug.LogError("Resources.Load(PopupUpgradeV3Camera) -> GetComponent<PopupUpgradeV3Camera>() fail" ); }
			Destroy( go );
			return null;
		}
		return popup;
	}

	public void Show()
	{
		// The object stays inactive until PopupPriorityManager handles the request; ShowNow
		// performs the actual display.
		gameObject.SetActive(false);
		PopupPriorityManager.ShowRequest(this);
	}

	/// <summary>
	/// Activates the object and starts StartAfter, which pushes the camera and brings the panel in
	/// before its first yield. It then reads the held ticket count and builds the pre-upgrade
	/// layout.
	/// </summary>
	public void ShowNow()
	{
		gameObject.SetActive(true);

		StartCoroutine(StartAfter());

		SetTicketInfo();

		ReInitUI(false, false);
	}


	/// <summary>
	/// Cancels any icon load still pending for this popup so its callback cannot touch a destroyed
	/// object.
	/// </summary>
	void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}
}
