/*
 * Drives one row of a shop or inventory list: it lays out the row's button, name, icon, grade, tag
 * and price widgets from a ShopItemData, depending on which box (Shop, GuildShop or MyKit)
 * ShopPanel.s_box says is showing. Init stores the data, sizes the button, picks a buy type from
 * the prices and places the widgets. UpdateUI then turns on refreshing and redraws the text, icon,
 * tag, grade, price and quest mark. Several methods share the layout fields m_tmTag, m_tmItemPos
 * and m_vBtnSize, so Init's call order matters. Each frame, Update refreshes the countdown for
 * limited guild items.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupShopV7Item : MonoBehaviour
{
	/// <summary>
	/// Scale given to most loaded item icons. Line and booster icons use the smaller scale below.
	/// </summary>
	private static Vector3 scaleIcon = new Vector3(0.6f, 0.6f, 1f);

	private static Vector3 scaleLineBoosterIcon = new Vector3(0.5f, 0.5f, 1f);

	/// <summary>
	/// Icon path of the last icon load that SetIcon started. A matching path lets a redraw reuse
	/// the current icon instead of loading it again.
	/// </summary>
	private string m_strIcon = string.Empty;

	/// <summary>
	/// Button width and height stored by SetButtonSize. InitPosition places the tag from these
	/// values, so the size must be set first.
	/// </summary>
	private Vector2 m_vBtnSize = Vector2.zero;

	/// <summary>
	/// Set by InitBuyType. Every price helper checks it to decide whether its currency widget is
	/// shown.
	/// </summary>
	private BuyType m_eBuyType = BuyType.None;

	public enum Tap
	{
		None,
		New,
		Hot,
		Event,
		Sale
	}

	/// <summary>
	/// Currency the row is bought with. None means no price branch in InitBuyType matched.
	/// </summary>
	private enum BuyType
	{
		None = -1,
		Cash,
		Gold,
		GoldAndCash,
		GuildPoint,
		Gacha
	}

	public UIButton m_button;

	public SpriteRoot m_imgCash;

	public SpriteRoot m_iconCash;

	public SpriteText m_textDefaultCash;

	public SpriteRoot m_imgPriceBG;

	public Transform m_tmPriceBG;

	public Transform m_tmLockIcon;

	public Transform m_tmGuildLockIcon;

	public SpriteText m_textPrice;

	public SpriteRoot m_imgTimerBG;

	public GameObject m_objCoolTime;

	public SpriteText m_textTimer;

	public GameObject m_objGold;

	public GameObject m_objGacha;

	public GameObject m_objPoint;

	public SpriteRoot m_imgIcon;

	public SpriteRoot m_imgIconOutline;

	public SpriteText m_textCount;

	public SpriteRoot m_imgName;

	public SpriteText m_textRemainCnt;

	public SpriteText m_textItemName;

	public SpriteRoot m_imgTab;

	public SpriteText m_textTab;

	private Transform m_tmItemPos;

	private Transform m_tmTag;

	private SpriteRoot m_imgLockIcon;

	public GameObject m_objItem;

	public GameObject m_objAddSlot;

	public SpriteText m_textAddSlot;

	public GameObject m_goIconCover;

	public GameObject m_goItemCover;

	public GameObject m_goLimitInfo;

	public SpriteText m_textLevelLimit;

	public CommonGradeManager m_gradeManager;

	public GameObject m_goImgMatLock;

	[HideInInspector]
	public Tap m_tap;

	[HideInInspector]
	public ItemGrade m_grade;

	/// <summary>
	/// Position of this row in the list. For an empty slot, SetIcon adds it to the owned item count
	/// to show the slot number.
	/// </summary>
	private int m_iIdx;

	public ShopItemData m_data;

	private string m_strSubEquipQuestItem;

	private string m_strSubUpgradeQuestItem;

	private GameObject m_goIcon;

	private GameObject m_objQuestMark;

	/// <summary>
	/// Set only in the GoldAndCash layout branch of InitPosition.
	/// </summary>
	private bool m_start;

	/// <summary>
	/// Stays false until UpdateUI runs, and ForceUpdateUI does nothing while it is false. So the
	/// ForceUpdateUI call inside Init draws nothing until UpdateUI has been called at least once.
	/// </summary>
	private bool m_update;

	private Vector3 m_vGachaIconPos;

	/// <summary>
	/// Colour channels are given as 0–255 and turned into Unity's 0–1 range by C. For example, 255
	/// becomes 1.0 and 30 becomes about 0.118.
	/// </summary>
	public static Color colorLight = new Color(C(255), C(246), C(221));

	public static Color colorDark = new Color(C(30), C(10), C(20));

	public static Color colorWood = new Color(C(116), C(67), C(26));

	private void Start()
	{
	}

	private void Update()
	{
		// Runs every frame. It returns at once outside the guild shop, so only guild rows pay for
		// the timer update.
		UpdateLimitedItemTimer();
	}

	public void OnClick()
	{
		// Clicks are ignored while the detail panel is open. Otherwise the press sound plays and
		// the camera handles the selection.
		if (PopupShopV7Camera.Instance.m_detail.gameObject.activeSelf)
		{
			if (D.L)
			{
				Debug.LogError("PopupShopV7Item OnClick: not active, " + m_data.m_strItemID);
			}
		}
		else
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
			PopupShopV7Camera.Instance.OnClick(this);
		}
	}

	/// <summary>
	/// Turns on redrawing and then redraws. The quest mark is refreshed last, against the quests
	/// passed in.
	/// </summary>
	public void UpdateUI(Dictionary<string, QuestDataAndParam>.ValueCollection listDoingQuest)
	{
		m_update = true;
		ForceUpdateUI();
		UpdateQuestMark(listDoingQuest);
	}

	public void Init(int idx, float fBtnWidth, ShopItemData data)
	{
		// The lock icon's sprite is looked up once and tinted grey, then reused when the row is
		// initialised again with new data.
		if (m_imgLockIcon == null)
		{
			m_imgLockIcon = m_tmLockIcon.gameObject.GetComponent<SpriteRoot>();
			m_imgLockIcon.Color = Color.grey;
		}
		m_iIdx = idx;
		m_strIcon = string.Empty;
		m_data = data;
		// A row without data is hidden and left uninitialised. The rest of the method would read
		// m_data.
		if (m_data == null)
		{
			if (D.L)
			{
				Debug.LogError("m_data == null. this.gameObject hide");
			}
			base.gameObject.SetActive(false);
			return;
		}
		m_objCoolTime.SetActive(false);
		// Must run before the next line: it assigns m_tmTag and m_tmItemPos, which InitPosition
		// also reads.
		SetDefaultItemUI();
		m_tmTag.gameObject.SetActive(true);
		m_textCount.OutlineLineColor = Color.black;
		m_textCount.OutlineTextColor = Color.white;
		UnityUtil.SetResize3x3(this);
		// Makes this component the target of the button's callback.
		m_button.scriptWithMethodToInvoke = this;
		// Order matters here. SetButtonSize records m_vBtnSize, InitBuyType sets m_eBuyType, and
		// InitPosition reads both.
		SetButtonSize(fBtnWidth);
		InitBuyType();
		InitPosition();
		ForceUpdateUI();
	}

	/// <summary>
	/// Picks the currency from the prices. In the guild shop, only a positive point price counts.
	/// In the shop, a gacha link wins, then both prices (cash and gold), then cash alone, then gold
	/// alone. In any other box, or when no case matches, m_eBuyType keeps its earlier value.
	/// </summary>
	private void InitBuyType()
	{
		m_imgCash.gameObject.SetActive(false);
		m_tmPriceBG.gameObject.SetActive(true);
		if (ShopPanel.s_box == Box.GuildShop)
		{
			if (m_data.m_iPointPrice > 0)
			{
				m_eBuyType = BuyType.GuildPoint;
			}
		}
		else if (ShopPanel.s_box == Box.Shop)
		{
			if (m_data.m_bConnectGacha)
			{
				m_eBuyType = BuyType.Gacha;
			}
			else if (m_data.m_iCashPrice > 0 && m_data.m_iGoldPrice > 0)
			{
				m_eBuyType = BuyType.GoldAndCash;
				// Only the combined price shows the cash widget from the start. For the cash-only
				// case, SetCashUI turns it on later.
				m_imgCash.gameObject.SetActive(true);
			}
			else if (m_data.m_iCashPrice > 0)
			{
				m_eBuyType = BuyType.Cash;
			}
			else if (m_data.m_iGoldPrice > 0)
			{
				m_eBuyType = BuyType.Gold;
			}
			else if (D.L)
			{
				Debug.LogWarning("Unknown buy type!");
			}
		}
	}

	/// <summary>
	/// Places the price widgets for the chosen buy type, then puts the tag at the button's top-left
	/// corner and the icon just to its right. For a 200×40 button with a 40-wide icon, the tag goes
	/// to (-100.1, 20.31) and the icon's x to -100.1 + 20 + 3 = -77.1.
	/// </summary>
	private void InitPosition()
	{
		if (m_eBuyType == BuyType.Gacha)
		{
			float gachaOffset = m_textPrice.TotalWidth + 9f;
			m_vGachaIconPos = m_objGacha.transform.localPosition;
			m_vGachaIconPos.x -= gachaOffset;
		}
		else if (m_eBuyType == BuyType.GoldAndCash)
		{
			Vector3 cashPos = m_imgCash.transform.localPosition;
			// In the combined layout, the cash box sits left of the price background, with a 3.5
			// gap from where the name image is anchored.
			cashPos.x = m_imgName.transform.localPosition.x - m_imgPriceBG.width - 3.5f;
			m_imgCash.transform.localPosition = cashPos;
			m_imgCash.SetWidth(m_imgPriceBG.width - 10f);
			Vector3 cashIconPos = m_iconCash.transform.localPosition;
			cashIconPos.x = -26f;
			m_iconCash.transform.localPosition = cashIconPos;
			m_start = true;
		}
		else if (m_eBuyType == BuyType.Cash && m_iconCash != null)
		{
			Vector3 cashIconPos = m_iconCash.transform.localPosition;
			cashIconPos.x = -34f;
			m_iconCash.transform.localPosition = cashIconPos;
		}
		Vector3 pos = m_tmTag.localPosition;
		pos.x = m_vBtnSize.x / -2f - 0.1f;
		pos.y = m_vBtnSize.y / 2f + 0.31f;
		m_tmTag.localPosition = pos;
		if (ShopPanel.s_box == Box.MyKit)
		{
			m_button.Color = ShopInfo.colorBagBG;
		}
		else if (ShopPanel.s_box == Box.Shop)
		{
			m_button.Color = ShopInfo.colorShopBG;
		}
		else if (ShopPanel.s_box == Box.GuildShop)
		{
			m_button.Color = ShopInfo.colorGuildShopBG;
		}
		pos = m_tmItemPos.localPosition;
		pos.x = m_tmTag.localPosition.x + m_imgIcon.width * 0.5f + 3f;
		m_tmItemPos.localPosition = pos;
	}

	private void SetLevelLimitedItemUI()
	{
		m_objItem.SetActive(true);
		m_tmItemPos = m_imgIcon.transform;
		m_tmTag = m_imgTab.transform;
	}

	private void SetDefaultItemUI()
	{
		m_objItem.SetActive(true);
		m_tmItemPos = m_imgIcon.transform;
		m_tmTag = m_imgTab.transform;
	}

	/// <summary>
	/// Sizes the button and cover to the given width and lines the other widgets up against it. For
	/// a 200-wide button and a 40-wide icon, the name image is anchored at x = 97 and is 145.6
	/// wide, with text up to 139.6. The timer background goes to x = 97 − 145.6 + 3.2 = −45.4.
	/// </summary>
	private void SetButtonSize(float fWidth)
	{
		m_vBtnSize.x = fWidth;
		m_button.SetWidth(fWidth);
		SpriteRoot coverSprite = m_goItemCover.GetComponent<SpriteRoot>();
		coverSprite.SetWidth(fWidth);
		// The height is read back from the button rather than set, so m_vBtnSize.y follows
		// whatever height the button already has.
		m_vBtnSize.y = m_button.height;
		m_button.gameObject.SetActive(true);
		Vector3 pos = m_imgName.transform.localPosition;
		pos.x = m_button.width * 0.5f - 3f;
		m_imgName.transform.localPosition = pos;
		float nameWidth = (m_button.width - m_imgIcon.width) * 0.91f;
		m_imgName.SetWidth(nameWidth);
		m_textItemName.SetMaxWidth(nameWidth - 6f);
		pos = m_imgTimerBG.transform.localPosition;
		pos.x = m_imgName.transform.localPosition.x - nameWidth + 3.2f;
		m_imgTimerBG.transform.localPosition = pos;
		pos = m_tmPriceBG.localPosition;
		pos.x = m_imgName.transform.localPosition.x;
		m_tmPriceBG.localPosition = pos;
		pos = m_imgCash.transform.localPosition;
		pos.x = m_imgName.transform.localPosition.x;
		m_imgCash.transform.localPosition = pos;
	}

	/// <summary>
	/// Shows a quest mark on the icon when an active "item" quest targets this item. Names are
	/// compared without regard to case. Quests with the "buying" condition match only in the shop.
	/// Other conditions match only outside the shop, and also match when a stored sub-equip or
	/// sub-upgrade id equals this item. Items above the player's level never show the mark.
	/// </summary>
	private void UpdateQuestMark(Dictionary<string, QuestDataAndParam>.ValueCollection listDoingQuest)
	{
		if (UserInfo.Data.m_iLevel < m_data.m_iOpenLevel)
		{
			GameObjectUtil.SmartActive(m_objQuestMark, false);
			return;
		}
		bool hasQuest = false;
		string strItemID = m_data.m_strItemID;
		foreach (QuestDataAndParam item in listDoingQuest)
		{
			if (item.m_data.m_strCategory != "item")
			{
				continue;
			}
			if (item.m_data.m_strPerformCondition == "buying")
			{
				if (string.Compare(strItemID, item.m_data.m_strPerformTarget, true) == 0 && ShopPanel.s_box == Box.Shop)
				{
					hasQuest = true;
					break;
				}
			}
			else if ((string.Compare(strItemID, item.m_data.m_strPerformTarget, true) == 0 || string.Compare(m_strSubEquipQuestItem, strItemID, true) == 0 || string.Compare(m_strSubUpgradeQuestItem, strItemID, true) == 0) && ShopPanel.s_box != Box.Shop)
			{
				hasQuest = true;
				break;
			}
		}
		if (!hasQuest)
		{
			if (m_objQuestMark != null)
			{
				m_objQuestMark.SetActive(false);
			}
			return;
		}
		// The mark object is created the first time it is needed, then only shown or hidden. This
		// avoids loading it again on each refresh.
		if (m_objQuestMark == null)
		{
			float y = m_imgIcon.height * 0.482f;
			m_objQuestMark = UnityUtil.LoadQuestMark(m_imgIcon.transform, new Vector3(8.5f, y, -2f));
		}
		else
		{
			m_objQuestMark.SetActive(true);
		}
	}

	public void SetSubEquipQuestItemId(string strSubEquipQuestItem)
	{
		m_strSubEquipQuestItem = strSubEquipQuestItem;
	}

	public void SetSubUpgradeQuestItemId(string strSubUpgradeQuestItem)
	{
		m_strSubUpgradeQuestItem = strSubUpgradeQuestItem;
	}

	/// <summary>
	/// Rods and reels never show a count. Other consumables show it as "x" and the number, for
	/// example 0 gives "x0" and 12 gives "x12". Non-consumables hide it.
	/// </summary>
	private void SetCountText(int count)
	{
		switch (m_data.m_category)
		{
		case Category.Rod:
		case Category.Reel:
			UnityUtil.SetLayerRecursively(m_textCount, UnityLayer.Hide);
			break;
		default:
			if (m_data.m_bConsumable)
			{
				m_textCount.gameObject.layer = UnityLayer.Show_NoInput;
				m_textCount.Text = $"x{count:#0}";
			}
			else
			{
				UnityUtil.SetLayerRecursively(m_textCount, UnityLayer.Hide);
			}
			break;
		}
	}

	/// <summary>
	/// Full redraw of the row. In the shop and guild shop the count is the number bought. In MyKit
	/// it is the number owned, and the add-slot, icon and material-lock visibility follow the slot
	/// kind and lock flag. The tag, grade, icon, timer and price are then redrawn, followed by the
	/// name layout for the box.
	/// </summary>
	private void ForceUpdateUI()
	{
		if (!m_update)
		{
			return;
		}
		if (ShopPanel.s_box == Box.Shop || ShopPanel.s_box == Box.GuildShop)
		{
			SetCountText(m_data.m_iBuyCount);
			if ((bool)m_objAddSlot)
			{
				m_objAddSlot.SetActive(false);
			}
			m_imgName.gameObject.SetActive(true);
			m_goImgMatLock.layer = UnityLayer.Hide;
		}
		else if (ShopPanel.s_box == Box.MyKit)
		{
			SetCountText(m_data.m_iHaveCount);
			if ((bool)m_objAddSlot)
			{
				if (m_data.m_slot == ShopSlot.Add)
				{
					m_objAddSlot.SetActive(true);
					m_imgIcon.gameObject.SetActive(false);
					m_imgName.gameObject.SetActive(false);
					UnityUtil.SetLayerRecursively(m_imgTab, UnityLayer.Hide);
					m_textAddSlot.LocalizedText = "#S7_BuyBag";
				}
				else
				{
					m_objAddSlot.SetActive(false);
					m_imgIcon.gameObject.SetActive(true);
					m_imgName.gameObject.SetActive(true);
				}
			}
			if (m_data.m_category == Category.Rod || m_data.m_category == Category.Reel)
			{
				if (m_data.m_bLock)
				{
					m_goImgMatLock.layer = UnityLayer.Show_NoInput;
				}
				else
				{
					m_goImgMatLock.layer = UnityLayer.Hide;
				}
			}
			else
			{
				m_goImgMatLock.layer = UnityLayer.Hide;
			}
		}
		if (m_data != null)
		{
			// SetTag runs before UpdatePriceUI. A live-event tag set inside UpdatePriceUI
			// therefore replaces the tag chosen here.
			SetTag();
			SetGrade();
			SetIcon();
			SetLimitedItemTimer();
			UpdatePriceUI(false);
		}
		m_textItemName.LocalizedText = m_data.m_strName;
		m_textItemName.SetAlignment(SpriteText.Alignment_Type.Left);
		Vector3 pos;
		if (ShopPanel.s_box == Box.Shop || ShopPanel.s_box == Box.GuildShop)
		{
			pos = m_imgName.transform.localPosition;
			pos.y = 5.45887f;
			m_imgName.transform.localPosition = pos;
			pos = m_textItemName.transform.localPosition;
			// Same name-width formula as SetButtonSize. The text starts 3 units right of the name
			// image's left edge.
			float nameWidth = (m_button.width - m_imgIcon.width) * 0.91f;
			pos.x = 0f - nameWidth + 3f;
			m_textItemName.SetAnchor(SpriteText.Anchor_Pos.Middle_Left);
			m_imgName.SetHeight(10f);
			m_textItemName.SetAlignment(SpriteText.Alignment_Type.Left);
			m_textItemName.transform.localPosition = pos;
			m_textDefaultCash.Text = $"{m_data.m_iCashPrice:n0}";
		}
		else if (ShopPanel.s_box == Box.MyKit)
		{
			pos = m_imgName.transform.localPosition;
			pos.y = 0f;
			m_imgName.transform.localPosition = pos;
			m_imgName.SetHeight(17f);
			// Empty inventory slots show a centred placeholder name instead of the item name.
			if (m_data.m_slot == ShopSlot.Empty)
			{
				m_textItemName.LocalizedText = "[#777777]" + Localization.Get("#AquaEmptySlot");
				m_textItemName.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
				m_textItemName.SetAlignment(SpriteText.Alignment_Type.Center);
				pos = m_textItemName.transform.localPosition;
				pos.x = (0f - m_imgName.width) / 2f;
				m_textItemName.transform.localPosition = pos;
			}
			else
			{
				m_textItemName.SetAnchor(SpriteText.Anchor_Pos.Middle_Left);
				m_textItemName.SetAlignment(SpriteText.Alignment_Type.Left);
				pos = m_textItemName.transform.localPosition;
				float nameWidth = (m_button.width - m_imgIcon.width) * 0.91f;
				pos.x = 0f - nameWidth + 3f;
				m_textItemName.transform.localPosition = pos;
			}
		}
	}

	public void ResetOriginalPrice()
	{
		UpdatePriceUI(false);
	}

	/// <summary>
	/// Puts the lock icon to the right of the given currency icon: the icon's x plus the lock's
	/// width plus a 2.5 gap.
	/// </summary>
	private void SetLockIconPos(GameObject objAttachIcon)
	{
		Transform attachTransform = objAttachIcon.transform;
		Vector3 pos = m_tmLockIcon.localPosition;
		pos.x = attachTransform.localPosition.x + m_imgLockIcon.width + 2.5f;
		m_tmLockIcon.localPosition = pos;
	}

	/// <summary>
	/// Used only for gold prices. Outside the shop it only sets the background width. If the item's
	/// level is above the player's, the price text becomes the required level in grey with the lock
	/// icon. Otherwise it shows the gold price with group separators.
	/// </summary>
	private void SetGoldUI()
	{
		if (m_eBuyType == BuyType.Gold || m_eBuyType == BuyType.GoldAndCash)
		{
			m_imgPriceBG.SetWidth(38f);
			if (ShopPanel.s_box != Box.Shop)
			{
				return;
			}
			m_tmPriceBG.gameObject.SetActive(true);
			UnityUtil.SetLayerRecursively(m_objGold, UnityLayer.Show_NoInput);
			if (m_data.m_iLevel > UserInfo.Data.m_iLevel)
			{
				UnityUtil.SetLayerRecursively(m_tmLockIcon, UnityLayer.Show_NoInput);
				SetLockIconPos(m_objGold);
				m_textPrice.Color = Color.grey;
				m_textPrice.TextSP = $"Lv {m_data.m_iLevel:##}";
			}
			else
			{
				UnityUtil.SetLayerRecursively(m_tmLockIcon, UnityLayer.Hide);
				m_textPrice.Color = ShopInfo.colorGold_OnDarkBG;
				m_textPrice.TextSP = $"{m_data.m_iGoldPrice:n0}";
			}
		}
		else
		{
			m_tmPriceBG.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the point price, or the discounted point price when asked, only for guild-point items
	/// in the guild shop. The lock state is then applied on top.
	/// </summary>
	private void SetGuildPointUI(bool bDiscount)
	{
		if (m_eBuyType != BuyType.GuildPoint)
		{
			return;
		}
		if (ShopPanel.s_box != Box.GuildShop)
		{
			return;
		}
		m_tmPriceBG.gameObject.SetActive(true);
		m_imgPriceBG.SetWidth(38f);
		int price = m_data.m_iPointPrice;
		if (bDiscount)
		{
			price = m_data.m_iPointDiscountPrice;
		}
		UnityUtil.SetLayerRecursively(m_objPoint, UnityLayer.Show_NoInput);
		m_textPrice.Color = ShopInfo.colorGuildPoint;
		m_textPrice.TextSP = Localization.GetRealCurrency(price);
		SetGuildItemLock();
	}

	/// <summary>
	/// The lock state has three cases. If the player is not in a guild, the price is hidden and the
	/// join requirement is shown. If the player is in a guild whose unlock level is below the item
	/// level, a grey, wrapping lock message is shown with a background sized to the text plus the
	/// icons. Otherwise the lock icon is hidden.
	/// </summary>
	private void SetGuildItemLock()
	{
		bool joined = GuildInfo.IsJoined();
		if (!joined || m_data.m_iLevel > GuildInfo.Data.m_iUnlockLevel)
		{
			if (joined)
			{
				m_tmPriceBG.gameObject.SetActive(true);
				UnityUtil.SetLayerRecursively(m_tmLockIcon, UnityLayer.Show_NoInput);
				SetLockIconPos(m_objPoint);
				float pointWidth = m_objPoint.GetComponent<SpriteRoot>().width;
				float usedWidth = m_imgLockIcon.width + pointWidth + 2.5f;
				m_textPrice.maxWidth = m_imgName.width - usedWidth;
				m_textPrice.multiline = true;
				m_textPrice.Color = Color.grey;
				m_textPrice.LocalizedText = Localization.Get("#GuildShopItemLock", m_data.m_iLevel);
				float bgWidth = m_textPrice.TotalWidth + m_imgLockIcon.width + pointWidth + 2.5f;
				m_imgPriceBG.SetWidth(bgWidth);
			}
			else
			{
				m_tmPriceBG.gameObject.SetActive(false);
				SetUserLvLimitUI(bGuild: true);
			}
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_tmLockIcon, UnityLayer.Hide);
		}
		// Runs in every case: the point icon is moved to the background's left edge, and the lock
		// icon is placed after it.
		Transform pointTransform = m_objPoint.transform;
		TransformUtil.LocalPositionX(pointTransform, 0f - m_imgPriceBG.width);
		SetLockIconPos(m_objPoint);
	}

	/// <summary>
	/// In the guild shop, the timer background shows only for limited items the player can
	/// currently reach. Outside the guild shop, it is always hidden.
	/// </summary>
	private void SetLimitedItemTimer()
	{
		if (ShopPanel.s_box != Box.GuildShop)
		{
			m_imgTimerBG.gameObject.SetActive(false);
			return;
		}
		bool joined = GuildInfo.IsJoined();
		if (joined && m_data.m_iLevel <= GuildInfo.Data.m_iUnlockLevel)
		{
			m_imgTimerBG.gameObject.SetActive(m_data.m_bLimitedBuyItem);
		}
		else
		{
			m_imgTimerBG.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shop only. Cash or combined prices show the cash box. When discounted, the second discount
	/// price is used if it is positive, else the first: with 0 and 900 it shows "900", with 800 and
	/// 900 it shows "800".
	/// </summary>
	private void SetCashUI(bool bDiscount)
	{
		if (ShopPanel.s_box != Box.Shop)
		{
			return;
		}
		if (m_eBuyType == BuyType.Cash || m_eBuyType == BuyType.GoldAndCash)
		{
			m_imgCash.SetWidth(28f);
			m_imgCash.gameObject.SetActive(true);
			UnityUtil.SetLayerRecursively(m_imgCash, UnityLayer.Show_NoInput);
			if (bDiscount)
			{
				int discountPrice = ((m_data.m_iCashDiscountPrice2 <= 0) ? m_data.m_iCashDiscountPrice1 : m_data.m_iCashDiscountPrice2);
				m_textDefaultCash.Text = $"{discountPrice:n0}";
			}
			else
			{
				m_textDefaultCash.Text = $"{m_data.m_iCashPrice:n0}";
			}
			// Cash alone takes the price background's place and width. The combined layout keeps
			// cash to the left of the gold price.
			if (m_eBuyType == BuyType.Cash)
			{
				m_imgPriceBG.SetWidth(38f);
				Vector3 cashPos = m_imgCash.transform.localPosition;
				cashPos.x = m_tmPriceBG.localPosition.x;
				m_imgCash.transform.localPosition = cashPos;
				m_imgCash.SetWidth(m_imgPriceBG.width);
				if (m_iconCash != null)
				{
					Vector3 iconPos = m_iconCash.transform.localPosition;
					iconPos.x = 0f - m_imgCash.width + 2.2f;
					m_iconCash.transform.localPosition = iconPos;
				}
			}
			else
			{
				Vector3 cashPos = m_imgCash.transform.localPosition;
				cashPos.x = m_imgName.transform.localPosition.x - m_imgPriceBG.width - 3.5f;
				m_imgCash.transform.localPosition = cashPos;
			}
		}
		else
		{
			m_imgCash.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Gacha rows show the gacha id text instead of a price and hide the gold, cash and lock
	/// widgets. Both the icon's x position and the background width are set to the text width plus
	/// 10.45.
	/// </summary>
	private void SetGachaUI()
	{
		if (m_eBuyType == BuyType.Gacha)
		{
			if (!m_data.m_bConnectGacha)
			{
				return;
			}
			m_tmPriceBG.gameObject.SetActive(true);
			UnityUtil.SetLayerRecursively(m_objGold, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_imgCash, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_tmLockIcon, UnityLayer.Hide);
			m_textPrice.Color = Color.white;
			UnityUtil.SetLayerRecursively(m_objGacha, UnityLayer.Show_NoInput);
			m_textPrice.LocalizedText = m_data.m_strGachaID;
			float gachaWidth = m_textPrice.TotalWidth + 10.45f;
			TransformUtil.LocalPositionX(m_objGacha.transform, 0f - gachaWidth);
			m_imgPriceBG.SetWidth(gachaWidth);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_tmLockIcon, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_objGacha, UnityLayer.Hide);
		}
	}

	/// <summary>
	/// Replaces the price with a restriction message, clamped to the name image's width. In the
	/// guild variant the message is centred, with a lock icon at its left. In the level variant it
	/// is right-aligned, shows the required open level, covers the icon and item, and hides the
	/// cash and price widgets.
	/// </summary>
	private void SetUserLvLimitUI(bool bGuild)
	{
		m_goLimitInfo.SetActive(true);
		SpriteRoot limitBG = m_goLimitInfo.GetComponent<SpriteRoot>();
		SpriteRoot guildLockIcon = m_tmGuildLockIcon.gameObject.GetComponent<SpriteRoot>();
		guildLockIcon.Color = Color.grey;
		m_textLevelLimit.multiline = false;
		float offsetX = 0f;
		Vector3 pos;
		if (bGuild)
		{
			limitBG.Anchor = SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER;
			m_tmGuildLockIcon.gameObject.SetActive(true);
			m_textLevelLimit.Color = Color.grey;
			m_textLevelLimit.Anchor = SpriteText.Anchor_Pos.Middle_Right;
			m_textLevelLimit.LocalizedText = "#RequireGuildJoin";
			float limitWidth = m_textLevelLimit.TotalWidth + 6f;
			limitWidth += guildLockIcon.width;
			// For example, text 60 wide plus 6 plus a 12-wide icon gives 78, unless the name image
			// is narrower.
			limitWidth = Mathf.Min(m_imgName.width, limitWidth);
			limitBG.SetWidth(limitWidth);
			float iconSpace = guildLockIcon.width * 0.5f + 2f;
			pos = Vector3.zero;
			pos.x = (0f - limitWidth) * 0.5f + iconSpace;
			pos.z = -0.1f;
			m_tmGuildLockIcon.localPosition = pos;
			offsetX = (0f - limitWidth) * 0.5f;
			pos = m_textLevelLimit.transform.localPosition;
			pos.x = (limitWidth - iconSpace) * 0.5f;
			m_textLevelLimit.transform.localPosition = pos;
			m_textLevelLimit.maxWidth = limitWidth - iconSpace - 6f;
		}
		else
		{
			limitBG.Anchor = SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT;
			m_tmGuildLockIcon.gameObject.SetActive(false);
			m_goIconCover.SetActive(true);
			m_goItemCover.SetActive(true);
			m_textLevelLimit.Color = Color.white;
			m_textLevelLimit.Anchor = SpriteText.Anchor_Pos.Middle_Right;
			m_textLevelLimit.LocalizedText = Localization.Get("#LevelLimit_AvailableAt", m_data.m_iOpenLevel);
			offsetX = 0f;
			float limitWidth = m_textLevelLimit.TotalWidth + 6f;
			limitWidth = Mathf.Min(m_imgName.width, limitWidth);
			limitBG.SetWidth(limitWidth);
			pos = m_textLevelLimit.transform.localPosition;
			pos.x = -3f;
			m_textLevelLimit.transform.localPosition = pos;
			m_textLevelLimit.maxWidth = m_imgName.width - 6f;
			m_imgCash.gameObject.SetActive(false);
			m_tmPriceBG.gameObject.SetActive(false);
		}
		pos = m_goLimitInfo.transform.localPosition;
		pos.x = m_imgName.transform.localPosition.x + offsetX;
		m_goLimitInfo.transform.localPosition = pos;
		// Wrapping is turned off while the text is measured, then turned back on so long messages
		// wrap within maxWidth.
		m_textLevelLimit.multiline = true;
		m_textLevelLimit.UpdateCamera();
	}

	/// <summary>
	/// Counts down to the limited item's reset time. Hours are not wrapped at 24, so 26h 5m 3s
	/// shows as "26:05:03". When the time has passed, the item's data is moved to its next period
	/// rather than showing a negative time.
	/// </summary>
	private void UpdateLimitedItemTimer()
	{
		if (ShopPanel.s_box != Box.GuildShop)
		{
			return;
		}
		if (m_data.m_bLimitedBuyItem)
		{
			LimitedItemData data = LimitedItemInfo.GetData(m_data.m_strItemID);
			// The cooldown overlay shows while the item can't be bought.
			m_objCoolTime.SetActive(!data.m_bBuyEnable);
			System.DateTime dateRemain = data.m_dateRemain;
			System.DateTime now = System.DateTime.Now;
			System.TimeSpan timeSpan = dateRemain - now;
			if (timeSpan.TotalSeconds > 0.0)
			{
				string text = $"{(int)timeSpan.TotalHours:00}:{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
				m_textTimer.Text = text;
			}
			else
			{
				data.ResetToNextDateInfo();
			}
		}
	}

	/// <summary>
	/// If the player's level is below the item's open level outside MyKit, only the level message
	/// is shown. Otherwise every currency icon is hidden first, and each Set…UI helper then turns
	/// on only the one matching m_eBuyType. SetGachaUI runs after the gold and cash helpers so its
	/// hiding of those widgets wins.
	/// </summary>
	private void UpdatePriceUI(bool bDiscount)
	{
		if (ShopPanel.s_box != Box.MyKit && UserInfo.Data.m_iLevel < m_data.m_iOpenLevel)
		{
			SetUserLvLimitUI(bGuild: false);
			return;
		}
		m_goIconCover.SetActive(false);
		m_goItemCover.SetActive(false);
		m_goLimitInfo.SetActive(false);
		UnityUtil.SetLayerRecursively(m_objGold, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_objPoint, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_objGacha, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_tmLockIcon, UnityLayer.Hide);
		if (ShopPanel.s_box == Box.MyKit)
		{
			m_tmPriceBG.gameObject.SetActive(false);
		}
		else
		{
			SetGoldUI();
			SetCashUI(bDiscount);
			SetGachaUI();
			SetGuildPointUI(bDiscount);
		}
		// A non-empty live-event string overrides the tag with a red two-line label.
		if (m_data.m_strLiveEvent.Length > 0)
		{
			m_textTab.characterSize = 3.7f;
			UnityUtil.SetLayerRecursively(m_imgTab, UnityLayer.Show_NoInput);
			m_textTab.LocalizedText = m_data.m_strLiveEvent;
			m_imgTab.Color = ShopInfo.colorTagRed;
			m_textTab.ResizeByLineCount(2);
		}
	}

	private bool IsLimitedItem()
	{
		return LimitedItemInfo.IsShopItem(m_data.m_strItemID, ShopPanel.s_box);
	}

	public bool IsEquiped()
	{
		return UserInfo.Instance.IsEquip(m_data.m_nItemUID);
	}

	/// <summary>
	/// Picks the corner tag from the slot kind and the box. Only MyKit shows a tag for normal
	/// slots: "equipped" takes precedence over "new". Shop and guild rows hide it.
	/// </summary>
	private void SetTag()
	{
		m_textTab.characterSize = 3.7f;
		m_textTab.maxWidth = 10f;
		if (m_data.m_slot == ShopSlot.Add || m_data.m_slot == ShopSlot.Max || m_data.m_slot == ShopSlot.Empty)
		{
			UnityUtil.SetLayerRecursively(m_imgTab, UnityLayer.Hide);
		}
		else if (m_data.m_slot == ShopSlot.Normal)
		{
			m_textTab.transform.localScale = Vector3.one;
			if (ShopPanel.s_box == Box.MyKit)
			{
				bool equiped = IsEquiped();
				if (equiped)
				{
					UnityUtil.SetLayerRecursively(m_imgTab, UnityLayer.Show_NoInput);
					m_textTab.LocalizedText = "#S7_Equiped";
					m_imgTab.Color = ShopInfo.colorTagBlue;
				}
				else if (m_data.m_bNew)
				{
					UnityUtil.SetLayerRecursively(m_imgTab, UnityLayer.Show_NoInput);
					m_textTab.LocalizedText = "NEW";
					m_imgTab.Color = ShopInfo.colorTagRed;
				}
				else
				{
					UnityUtil.SetLayerRecursively(m_imgTab, UnityLayer.Hide);
				}
			}
			else if (ShopPanel.s_box == Box.Shop)
			{
				UnityUtil.SetLayerRecursively(m_imgTab, UnityLayer.Hide);
			}
			else if (ShopPanel.s_box == Box.GuildShop)
			{
				UnityUtil.SetLayerRecursively(m_imgTab, UnityLayer.Hide);
			}
			else
			{
				UnityUtil.SetLayerRecursively(m_imgTab, UnityLayer.Hide);
				if (D.L)
				{
					Debug.LogError("unknown box: " + ShopPanel.s_box);
				}
			}
			m_textTab.ResizeByLineCount(1);
		}
		else if (D.L)
		{
			Debug.LogError("unknown slot: " + m_data.m_slot);
		}
	}

	/// <summary>
	/// Maps a 0–255 channel to 0–1, for example 128 → about 0.502.
	/// </summary>
	private static float C(int i)
	{
		return i / 255f;
	}

	/// <summary>
	/// Reads a 1-based index and falls back to the first element when it is out of range. For a
	/// 3-element list, i = 2 gives list[1], while i = 4 or i = 0 gives list[0].
	/// </summary>
	private static T SafeSelect<T>(T[] list, int i)
	{
		i--;
		if (list.Length <= i || 0 > i)
		{
			return list[0];
		}
		return list[i];
	}

	/// <summary>
	/// Empty slots hide the outline. Add and Max slots show it in the grade-1 colour. In these
	/// three cases the star display is turned off. Normal slots colour the name and outline by
	/// grade and show stars.
	/// </summary>
	private void SetGrade()
	{
		if (m_data.m_slot == ShopSlot.Empty || m_data.m_slot == ShopSlot.Add || m_data.m_slot == ShopSlot.Max)
		{
			if (m_data.m_slot == ShopSlot.Empty)
			{
				UnityUtil.SetLayerRecursively(m_imgIconOutline.transform, UnityLayer.Hide);
			}
			else
			{
				UnityUtil.SetLayerRecursively(m_imgIconOutline.transform, UnityLayer.Show_NoInput);
			}
			m_imgIconOutline.Color = ShopInfo.GetGradeOutlineColor(1);
			if (m_gradeManager != null)
			{
				m_gradeManager.SetActive(false);
			}
		}
		else if (m_data.m_slot == ShopSlot.Normal)
		{
			m_textItemName.Color = ShopInfo.GetGradeColor(m_data.m_iGrade);
			m_imgIconOutline.gameObject.layer = UnityLayer.Show_NoInput;
			m_imgIconOutline.Color = ShopInfo.GetGradeOutlineColor(m_data.m_iGrade);
			SetStarGrade();
		}
		else if (D.L)
		{
			Debug.LogError("unknown slot: " + m_data.m_slot);
		}
	}

	private void SetStarGrade()
	{
		int grade = m_data.m_iGrade;
		// Etc and material items are given grade 0 for the star display.
		if (GameData.IsEtc(m_data.m_strItemID) || GameData.IsMaterial(m_data.m_strItemID))
		{
			grade = 0;
		}
		m_gradeManager.SetActive(true);
		m_gradeManager.SetGrade(m_data.m_strItemID, grade);
	}

	/// <summary>
	/// Reuses the current icon when the data's icon path matches the last one loaded. Otherwise it
	/// destroys the old icon and rescans the list item's children. Empty slots show a slot counter
	/// instead: with 5 owned items, index 2 and 10 rod slots it reads "(7/10)". Normal slots start
	/// an async icon load.
	/// </summary>
	private void SetIcon()
	{
		if (m_strIcon.Length > 0 && m_strIcon == m_data.m_strIconPath)
		{
			m_imgIcon.gameObject.SetActive(true);
			if (m_goIcon != null)
			{
				m_goIcon.layer = UnityLayer.Show_NoInput;
			}
			return;
		}
		if (m_goIcon != null)
		{
			UnityUtil.DestroyIcon(m_goIcon);
			UnityUtil.ScanChildrenOfUIListItem(base.gameObject);
			m_goIcon = null;
		}
		if (m_textRemainCnt != null)
		{
			m_textRemainCnt.Text = string.Empty;
		}
		if (m_data.m_slot == ShopSlot.Empty)
		{
			if (m_textRemainCnt != null)
			{
				m_textRemainCnt.TextSP = StringUtil.Format("{0}({1}/{2})", "[#777777]", UserInfo.Data.m_listItem.Count + m_iIdx, UserInfo.Data.m_iSlotRod);
			}
		}
		else if (m_data.m_slot != ShopSlot.Add && m_data.m_slot != ShopSlot.Max)
		{
			if (m_data.m_slot == ShopSlot.Normal)
			{
				// The path is recorded before the load finishes, so a redraw during the load
				// counts as a match and does not start a second load.
				m_strIcon = m_data.m_strIconPath;
				if (m_goIcon == null || m_goIcon.name != m_data.m_strIconId)
				{
					ItemLoader.LoadIcon(this, m_data.m_strItemID, delegate(IconLoadResult result)
					{
						// Runs when the load completes. The icon is parented under the item
						// position and pulled slightly forward in z. Line and booster icons use
						// the smaller scale. A maker badge is attached and the children are
						// rescanned.
						m_goIcon = result.go;
						if (m_goIcon != null)
						{
							m_goIcon.transform.parent = m_tmItemPos;
							m_goIcon.transform.localPosition = new Vector3(0f, 0f, -0.5f);
							if (GameData.IsLine(m_data.m_strItemID) || GameData.IsBooster(m_data.m_strItemID))
							{
								m_goIcon.transform.localScale = scaleLineBoosterIcon;
							}
							else
							{
								m_goIcon.transform.localScale = scaleIcon;
							}
							m_goIcon.layer = UnityLayer.Show_NoInput;
							GameData.AttachMakerIcon(m_goIcon.transform, m_data.m_iMaker);
							UnityUtil.ScanChildrenOfUIListItem(m_goIcon);
						}
					}, true);
				}
			}
			else if (D.L)
			{
				Debug.LogError("unknown slot: " + m_data.m_slot);
			}
		}
	}

	private void OnGoGacha()
	{
		UnityScene.GoGacha();
	}

	private void OnDestroy()
	{
		// Cancels any icon load requested with this component as owner, so its callback doesn't
		// run after the row is gone.
		ItemLoader.CancelLoadIcon(this);
	}
}
