/*
 * Lets the player reset an item's upgrades in one of two modes, ticket or coupon, and hands the
 * actual reset to whoever listens on the delegates. Instantiate loads the prefab and runs Init,
 * which sets up text, starts the four mode icon loads and creates the hidden dim-background fade.
 * The caller then fills m_data and calls Show. Show pushes the popup, fills the item text, picks
 * the starting mode from the player's ticket and coupon counts, and one frame later fades in and
 * loads the item icon. m_bIsTicketUI is shared by the mode switches, icon callbacks, RefreshUI and
 * OnHelp, and Hide pops the popup and destroys it a frame later.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Item upgrade reset popup with two modes: ticket mode costs one ticket, coupon mode costs coupons
/// plus gold or cash.
/// </summary>
public class PopupUpgradeResetV2Camera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateHide();
	/// <summary>
	/// Raised from HideAfter just before the object is destroyed; it starts as an empty delegate,
	/// so invoking it needs no null check.
	/// </summary>
	public DelegateHide m_delHide = delegate() { };

	public delegate void DelegateTicket();
	/// <summary>
	/// Invoked by OnBuyTicket with no ticket-count check in this class.
	/// </summary>
	public DelegateTicket m_delTicket = delegate() { };

	public delegate void DelegateCoupon(bool isGold);
	/// <summary>
	/// Receives true from the gold button and false from the cash button, and only after the held
	/// coupons cover m_iEquipInitCount.
	/// </summary>
	public DelegateCoupon m_delCoupon = delegate(bool isGold) { };
	

	public SpriteRoot m_imgBlack;
	public UIPanel m_panel;
	/// <summary>
	/// Must be assigned before Show, because Show, RefreshUI, the mode switches and the buy
	/// handlers all read it.
	/// </summary>
	public ShopItemData m_data;

	public GameObject m_objTitleBtnTicketOff;
	public GameObject m_objTitleBtnTicketOn;
	public GameObject m_objTitleBtnCouponOff;
	public GameObject m_objTitleBtnCouponOn;
	
	public SpriteRoot m_imgBG;
	
	public Transform m_tmBottom;
	public Transform m_tmBtnReset;
	public Transform m_tmBtnGold;
	public Transform m_tmBtnCash;
	public Transform m_tmIconLargePos;
	public Transform m_tmIconSmallPos;
	public Transform m_tmItemIconPos;

	public SpriteRoot m_imgIconOutline;
	
	public SpriteText m_textTitleBtnTicket;
	public SpriteText m_textTitleBtnCoupon;
	
	public SpriteText m_textTitleRemainCount;
	public SpriteText m_textRemainCount;
	public SpriteText m_textRequiredCount;
	public SpriteText m_textResetTip;
	public SpriteText m_textResetTip2;
	public SpriteText m_textItemName;
	public SpriteText m_textItemNameShadow;
	public SpriteText m_textItemUpgradeCount;
	
	public SpriteText m_textBtnReset;
	public SpriteText m_textBtnGold;
	public SpriteText m_textBtnCash;

	/// <summary>
	/// Applied to the title text of the tab that is not selected; the selected tab's title is
	/// white.
	/// </summary>
	private Color COLOR_TEXT_ON = new Color(0.15f, 0.37f, 0.58f);

	/// <summary>
	/// Each of these stays null until its icon load succeeds, which is why the mode switches
	/// null-check them.
	/// </summary>
	private GameObject m_objIconTicketLarge;
	private GameObject m_objIconTicketSmall;
	private GameObject m_objIconCouponLarge;
	private GameObject m_objIconCouponSmall;

	/// <summary>
	/// True means ticket mode. The starting value only matters for icons that arrive before Show
	/// picks a mode.
	/// </summary>
	private bool m_bIsTicketUI = true;

	
	/// <summary>
	/// Holds TimeAnimation.Empty until Init replaces it with the real 0.2-second fade.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;



	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		if (D.L)
			Debug.Log("OnEscape. Upgrade reset camera");

		OnClose();
	}

	/// <summary>
	/// Called by m_aniBlack with progress v. Alpha is v * 0.5, so v = 1 gives 0.5 alpha and v = 0.5
	/// gives 0.25. The overlay is resized and activated only at BeginShow and deactivated at
	/// EndHide.
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		if (ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	void OnDestroy()
	{
		// Cancels icon loads still in flight so their callbacks do not touch objects after this
		// popup is destroyed.
		ItemLoader.CancelLoadIcon(this);
	}

	void Start()
	{
	}

	private void Init()
	{
		UnityUtil.SetButtonScript(this);
		UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
		// Zeroes only y after the resize; x and z keep their prefab values.
		Vector3 vPos = m_imgBlack.transform.localPosition;
		vPos.y = 0;
		m_imgBlack.transform.localPosition = vPos;

		m_textTitleBtnTicket.LocalizedText = "#ShopResetItemV2_AdvancedReset";
		m_textTitleBtnCoupon.LocalizedText = "#ShopResetItemV2_NormalReset";

		m_textResetTip.LocalizedText = "#ShopResetItemTip";
		
		// French and German use the same smaller size and tighter spacing on both tip texts, and
		// UpdateCamera applies the change.
		if (Localization.IsFR)
		{
			m_textResetTip.characterSize = 5.5f;
			m_textResetTip.lineSpacing = 0.7f;
			m_textResetTip.UpdateCamera();
			m_textResetTip2.characterSize = 5f;
			m_textResetTip2.lineSpacing = 0.7f;
			m_textResetTip2.UpdateCamera();
		}
		else if (Localization.IsDE)
		{
			m_textResetTip.characterSize = 5.5f;
			m_textResetTip.lineSpacing = 0.7f;
			m_textResetTip.UpdateCamera();
			m_textResetTip2.characterSize = 5f;
			m_textResetTip2.lineSpacing = 0.7f;
			m_textResetTip2.UpdateCamera();
		}

		// Black outline with white fill for the "+N" upgrade label.
		m_textItemUpgradeCount.OutlineLineColor = Color.black;
		m_textItemUpgradeCount.OutlineTextColor = Color.white;

		LoadIcon();
		
		// Starts the dim background fully hidden; Update drives the fade over 0.2 seconds.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}

	private void LoadIcon()
	{
		// The ticket and coupon icons are each loaded twice, so the large and small slots get
		// separate objects.
		ItemLoader.LoadIcon(this, "Ie_9001_01", delegate(IconLoadResult result)
		{
			// A failed load leaves the field null, and the mode switches then skip that icon.
			if (result.go != null)
			{
				m_objIconTicketLarge = result.go;
				m_objIconTicketLarge.transform.parent = m_tmIconLargePos;
				m_objIconTicketLarge.transform.localPosition = Vector3.zero;
				m_objIconTicketLarge.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
				// The layer comes from the mode at arrival time, because the load can finish after
				// Show has already picked a mode.
				m_objIconTicketLarge.layer = m_bIsTicketUI ? UnityLayer.Show_NoInput : UnityLayer.Hide;
			}
		}, false);
		ItemLoader.LoadIcon(this, "Ie_9001_01", delegate(IconLoadResult result)
		{
			if (result.go != null)
			{
				m_objIconTicketSmall = result.go;
				m_objIconTicketSmall.transform.parent = m_tmIconSmallPos;
				m_objIconTicketSmall.transform.localPosition = Vector3.zero;
				m_objIconTicketSmall.transform.localScale = new Vector3(1f, 1f, 1f);
				m_objIconTicketSmall.layer = m_bIsTicketUI ? UnityLayer.Show_NoInput : UnityLayer.Hide;
			}
		}, false);

		ItemLoader.LoadIcon(this, "Ie_9002_01", delegate(IconLoadResult result)
		{
			if (result.go != null)
			{
				m_objIconCouponLarge = result.go;
				m_objIconCouponLarge.transform.parent = m_tmIconLargePos;
				m_objIconCouponLarge.transform.localPosition = Vector3.zero;
				m_objIconCouponLarge.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
				m_objIconCouponLarge.layer = m_bIsTicketUI ? UnityLayer.Hide : UnityLayer.Show_NoInput;
			}
		}, false);

		ItemLoader.LoadIcon(this, "Ie_9002_01", delegate(IconLoadResult result)
		{
			if (result.go != null)
			{
				m_objIconCouponSmall = result.go;
				m_objIconCouponSmall.transform.parent = m_tmIconSmallPos;
				m_objIconCouponSmall.transform.localPosition = Vector3.zero;
				m_objIconCouponSmall.transform.localScale = new Vector3(1f, 1f, 1f);
				m_objIconCouponSmall.layer = m_bIsTicketUI ? UnityLayer.Hide : UnityLayer.Show_NoInput;
			}
		}, false);
		
	}

	void Update()
	{
		// Advances the fade every frame; before Init runs it advances the empty animation.
		m_aniBlack.Update();
	}

	private void OnClose()
	{
		if (D.L)
			Debug.Log("OnClose");

		// The close sound plays here, so escape and the close button both sound the same before
		// Hide runs.
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	public void Show()
	{
		// Pushed under its type name; Hide removes it with Pop.
		PopupCameraManager.Push(this, GetType().ToString());

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		m_textTitleRemainCount.LocalizedText = "#ShopResetItemV2_HeldTicket";

		// Shows "+N" only for positive upgrades, so 3 gives "+3" and 0 gives an empty label.
		if (m_data.m_iUpgrade > 0)
			m_textItemUpgradeCount.Text = string.Format("+{0}", m_data.m_iUpgrade);
		else
			m_textItemUpgradeCount.Text = string.Empty;

		m_textItemName.LocalizedText = m_data.m_strName;
		m_textItemNameShadow.LocalizedText = m_data.m_strName;
		m_textItemName.Color = ShopInfo.GetGradeColor(m_data.m_iGrade);
		m_imgIconOutline.Color = ShopInfo.GetGradeColor(m_data.m_iGrade);

		m_textBtnReset.LocalizedText = "#ShopResetItemTitle";
		// "{0:#,0}" groups digits, so 12500 becomes "12,500" with the current culture's separator,
		// and 0 stays "0".
		m_textBtnGold.Text = string.Format("{0:#,0}", m_data.m_iEquipInitGold);
		m_textBtnCash.Text = string.Format("{0:#,0}", m_data.m_iEquipInitCash);

		// 상점에 열릴 때 보유하고 있는 재화 개수 파악하여 UI 분류
		int ticketCount = 0;
		int couponCount = 0;
		// This loop has no break, so if an ID appears twice the last entry wins, while the other
		// count loops take the first.
		foreach (FishingItem item in UserInfo.Data.m_listItem)
		{
			if (item.m_strItemID.Equals("Ie_9001_01"))
				ticketCount = item.m_iCount;
			else if (item.m_strItemID.Equals("Ie_9002_01"))
				couponCount = item.m_iCount;
		}

		// Ticket mode opens if any ticket is held or coupons fall short. For example, 0 tickets
		// and 3 coupons against a need of 5 gives ticket mode, while 0 tickets and 5 coupons gives
		// coupon mode. Either switch also plays the press sound.
		if (ticketCount > 0 || m_data.m_iEquipInitCount > couponCount)
			OnChangeTicketUI();
		else
			OnChangeCouponUI();

		// Fade-in, panel entry and item icon load wait one frame.
		StartCoroutine(ShowAfter());
	}

	IEnumerator ShowAfter()
	{
		// Waits one frame after Show returns before starting the fade and panel entry.
		yield return null;

		m_aniBlack.Show(true);

		m_panel.BringIn();

		// Unlike the mode icons, the item icon is not kept in a field. It sits at z = -1 under
		// m_tmItemIconPos.
		ItemLoader.LoadIcon(this, m_data.m_strIconId, delegate(IconLoadResult result)
		{
			if (result.go != null)
			{
				GameObject go = result.go;
				go.transform.parent = m_tmItemIconPos;
				go.transform.localPosition = new Vector3(0, 0, -1);
				go.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			}
		}, false);
	}

	/// <summary>
	/// Refreshes only the upgrade label, the names and the held count for the current mode. The
	/// tabs, buttons, icon layers and name color are left as they are.
	/// </summary>
	public void RefreshUI()
	{
		if (m_data.m_iUpgrade > 0)
			m_textItemUpgradeCount.Text = string.Format("+{0}", m_data.m_iUpgrade);
		else
			m_textItemUpgradeCount.Text = string.Empty;

		m_textItemName.LocalizedText = m_data.m_strName;
		m_textItemNameShadow.LocalizedText = m_data.m_strName;

		// Counts whichever item matches the current mode; the count shows 0 when the item is
		// absent.
		string reqItemId = "Ie_9002_01";
		if (m_bIsTicketUI)
			reqItemId = "Ie_9001_01";

		int reqItemCount = 0;
		foreach (FishingItem item in UserInfo.Data.m_listItem)
		{
			if (item.m_strItemID.Equals(reqItemId))
			{
				reqItemCount = item.m_iCount;
				break;
			}
		}

		m_textRemainCount.Text = string.Format("x{0}", reqItemCount);
	}

	public void Hide()
	{
		if (D.L)
			Debug.Log("Hide");

		// Pops right away so escape no longer targets this popup during the one-frame wait.
		PopupCameraManager.Pop(this);
		
		StartCoroutine(HideAfter());
	}

	IEnumerator HideAfter()
	{
		// Waits one frame after the pop before dismissing the panel.
		yield return null;

		m_panel.Dismiss();
		m_aniBlack.Show(false);

		// Runs before Destroy in the same frame, so the listener still sees the popup object
		// alive.
		m_delHide();

		// Destroying the object also triggers OnDestroy, which cancels any icon loads still
		// pending.
		Destroy(gameObject);
		yield break;
	}

	
	/// <summary>
	/// Unlike the other popups, there is no null check on the prefab, so the cast runs on whatever
	/// Resources.Load returns.
	/// </summary>
	public static PopupUpgradeResetV2Camera Instantiate()
	{
		// Loaded by path from Resources each time a popup is created.
		UnityEngine.Object prefab = Resources.Load("UI/PopupPanel/PopupUpgradeResetV2Camera");
		GameObject go = (GameObject)Instantiate(prefab);
		PopupUpgradeResetV2Camera popup = go.GetComponent<PopupUpgradeResetV2Camera>();
		// When the prefab lacks this component, the instance is destroyed and null is returned, so
		// callers must check the result.
		if (null == popup)
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupUpgradeResetV2Camera) -> GetComponent<PopupUpgradeResetV2Camera>() fail");
			Destroy(go);
			return null;
		}

		// Init needs the serialized references, so it runs here before the caller sets m_data and
		// calls Show.
		popup.Init();
		return popup;
	}

	public void OnChangeTicketUI()
	{
		m_bIsTicketUI = true;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		SetTicketBtnState(true);
		SetCouponBtnState(false);

		m_tmBtnReset.gameObject.SetActive(true);
		m_tmBtnGold.gameObject.SetActive(false);
		m_tmBtnCash.gameObject.SetActive(false);
		
		// Ticket mode always shows a requirement of one.
		m_textRequiredCount.Text = "x1";
		
		m_textResetTip2.LocalizedText = "#ShopResetItemV2_AdvancedTip";
		
		// The layer swap lights up the icons of the selected mode and dims the others. Icons still
		// loading get their layer when they arrive.
		if (m_objIconTicketLarge != null) m_objIconTicketLarge.layer = UnityLayer.Show_NoInput;		// Light layer
		if (m_objIconTicketSmall != null) m_objIconTicketSmall.layer = UnityLayer.Show_NoInput;		// Light layer
		if (m_objIconCouponLarge != null) m_objIconCouponLarge.layer = UnityLayer.Hide;		// Dark layer
		if (m_objIconCouponSmall != null) m_objIconCouponSmall.layer = UnityLayer.Hide;		// Dark layer

		// 1. 아아템 리셋티켓 보여줌
		int ticketCount = 0;
		// Takes the first matching entry, or 0 when the player holds no tickets.
		foreach (FishingItem item in UserInfo.Data.m_listItem)
		{
			if (item.m_strItemID.Equals("Ie_9001_01"))
			{
				ticketCount = item.m_iCount;
				break;
			}
		}
		m_textRemainCount.Text = string.Format("x{0}", ticketCount);
	}

	public void OnChangeCouponUI()
	{
		m_bIsTicketUI = false;
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		SetTicketBtnState(false);
		SetCouponBtnState(true);
		
		m_tmBtnReset.gameObject.SetActive(false);
		m_tmBtnGold.gameObject.SetActive(true);
		m_tmBtnCash.gameObject.SetActive(true);
		
		// Coupon mode needs m_iEquipInitCount coupons, while ticket mode always needs one.
		m_textRequiredCount.Text = string.Format("x{0}", m_data.m_iEquipInitCount);

		m_textResetTip2.LocalizedText = "#ShopResetItemV2_NormalTip";

		if (m_objIconTicketLarge != null) m_objIconTicketLarge.layer = UnityLayer.Hide;		// Dark layer
		if (m_objIconTicketSmall != null) m_objIconTicketSmall.layer = UnityLayer.Hide;		// Dark layer
		if (m_objIconCouponLarge != null) m_objIconCouponLarge.layer = UnityLayer.Show_NoInput;		// Light layer
		if (m_objIconCouponSmall != null) m_objIconCouponSmall.layer = UnityLayer.Show_NoInput;		// Light layer

		// 2. 아아템 쿠폰 보여줌
		int couponCount = 0;
		foreach (FishingItem item in UserInfo.Data.m_listItem)
		{
			if (item.m_strItemID.Equals("Ie_9002_01"))
			{
				couponCount = item.m_iCount;
				break;
			}
		}
		m_textRemainCount.Text = string.Format("x{0}", couponCount);

		// 3. 쿠폰 쓸 경로를 
		if (m_data.m_iEquipInitCash == 0 && m_data.m_iEquipInitGold > 0)
		{
			// 골드만 있음
			m_tmBtnCash.gameObject.SetActive(false);
			Vector3 vPos = m_tmBtnGold.localPosition;
			vPos.x = 0;
			m_tmBtnGold.localPosition = vPos;
		}
		else if (m_data.m_iEquipInitCash > 0 && m_data.m_iEquipInitGold == 0)
		{
			// 캐쉬만 있음
			m_tmBtnGold.gameObject.SetActive(false);
			Vector3 vPos = m_tmBtnCash.localPosition;
			vPos.x = 0;
			m_tmBtnCash.localPosition = vPos;
		}
		else
		{
			Vector3 vPos = m_tmBtnGold.localPosition;
			// Restores the side-by-side x positions (±24.84351), since an earlier call may have
			// centered one button.
			vPos.x = -24.84351f;
			m_tmBtnGold.localPosition = vPos;
			vPos = m_tmBtnCash.localPosition;
			vPos.x = 24.84351f;
			m_tmBtnCash.localPosition = vPos;
		}
	}

	public void OnBuyTicket()
	{
		if (D.L)
			Debug.Log("OnBuyTicket");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		m_delTicket();
	}

	public void OnBuyGold()
	{
		if (D.L)
			Debug.Log("OnBuyGold");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		// The coupon count is checked again at click time because holdings may have changed since
		// the popup opened.
		int couponCount = 0;
		foreach (FishingItem item in UserInfo.Data.m_listItem)
		{
			if (item.m_strItemID.Equals("Ie_9002_01"))
			{
				couponCount = item.m_iCount;
				break;
			}
		}

		// 필요한 만큼 있는지 확인
		if (couponCount >= m_data.m_iEquipInitCount)
		{
			// 코인 있으면 바로 페이백
			m_delCoupon(true);
		}
		else
		{
			// 토스트창 출력
			PopupCamera.InstantiateSimple("#ShopResetItemV2_CouponNotEnough");
		}
	}

	public void OnBuyCash()
	{
		if (D.L)
			Debug.Log("OnBuyCash");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		int couponCount = 0;
		foreach (FishingItem item in UserInfo.Data.m_listItem)
		{
			if (item.m_strItemID.Equals("Ie_9002_01"))
			{
				couponCount = item.m_iCount;
				break;
			}
		}

		// 필요한 만큼 있는지 확인
		if (couponCount >= m_data.m_iEquipInitCount)
		{
			// 코인 있으면 바로 페이백
			m_delCoupon(false);
		}
		else
		{
			// 토스트창 출력
			PopupCamera.InstantiateSimple("#ShopResetItemV2_CouponNotEnough");
		}
	}

	public void OnHelp()
	{
		// The help text follows the current mode.
		if (m_bIsTicketUI)
		{
			GParticleCamera.ShowToolTip("#ShopResetItemV2_AdvancedToolTip", m_panel.transform, TextAnchor.LowerRight);
		}
		else
		{
			GParticleCamera.ShowToolTip("#ShopResetItemV2_NormalToolTip", m_panel.transform, TextAnchor.LowerRight);
		}
	}

	/// <summary>
	/// Exactly one of the off and on objects is active, and UpdateCamera makes the new text color
	/// take effect.
	/// </summary>
	private void SetTicketBtnState(bool isOn)
	{
		m_objTitleBtnTicketOff.SetActive(!isOn);
		m_objTitleBtnTicketOn.SetActive(isOn);
		if (isOn)
			m_textTitleBtnTicket.Color = Color.white;
		else
			m_textTitleBtnTicket.Color = COLOR_TEXT_ON;
		m_textTitleBtnTicket.UpdateCamera();
	}

	/// <summary>
	/// Mirrors SetTicketBtnState for the coupon tab. The mode switches always call both with
	/// opposite values, so only one tab is ever lit.
	/// </summary>
	private void SetCouponBtnState(bool isOn)
	{
		m_objTitleBtnCouponOff.SetActive(!isOn);
		m_objTitleBtnCouponOn.SetActive(isOn);
		if (isOn)
			m_textTitleBtnCoupon.Color = Color.white;
		else
			m_textTitleBtnCoupon.Color = COLOR_TEXT_ON;
		m_textTitleBtnCoupon.UpdateCamera();
	}
}
