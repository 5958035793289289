/*
 * Drives one row of an aquarium list that works in two modes: browsing the player's aquariums, or
 * picking a target aquarium when moving fish. Init fills the row from GameData. After that, Update
 * rebuilds layers, sprite frames and button states from the stored flags every frame, so the
 * setters only need to change fields. Taps either raise the public delegates to the owning list,
 * send a set-main-aquarium request, or open a slot-upgrade popup. Choosing gold or cash there
 * sends a purchase request, and a successful response raises the slot capacity and fires
 * m_delSuccessAddSlot.
 */
using System;
using UnityEngine;

public class MyAquaListInfo : MonoBehaviour
{
	/// <summary>
	/// ChangeUIType picks button labels from this mode, and SetUIType picks which layout helper
	/// runs each frame.
	/// </summary>
	public enum AquaListUIType
	{
		MyAquaList,
		MoveFish
	}

	public delegate void DelegateDefault(MyAquaListInfo p);

	public delegate void DelegateEnter(MyAquaListInfo p);

	public delegate void DelegateMoveFish(MyAquaListInfo p);

	public delegate void DelegateSuccessAddSlot(MyAquaListInfo p);

	/// <summary>
	/// OnAquaShop always passes false here.
	/// </summary>
	public delegate void DelegateGoShop(bool isCash);

	private enum ButtonColor
	{
		Blue,
		Green,
		Gray
	}

	/// <summary>
	/// Selects which currency's shortage popup and shop to open.
	/// </summary>
	private enum NotEnoughMoney
	{
		Cash,
		Gold
	}

	public GameObject m_goDefaultCheck;

	public PackedSprite m_spriteBackground;

	public PackedSprite m_spriteBtnColor;

	public PackedSprite m_spriteAquaImg;

	public GameObject m_goCurrentAqua;

	public UIButton m_btnAction;

	public UIButton m_btnAddSlot;

	public UIButton m_btnAquaPicture;

	public UIButton m_btnAquaShop;

	public SpriteText m_textAquaName;

	public SpriteText m_textBtnName;

	public SpriteText m_textDefault;

	public SpriteText m_textSlot;

	public SpriteText m_textBuyAqua;

	/// <summary>
	/// A negative value makes Init return early and stops SetUIType from choosing an aquarium
	/// frame.
	/// </summary>
	public int m_iIndex;

	/// <summary>
	/// 1-based ordinal of the aquarium's distinct id in GameData.ListAquarium, used as the sprite
	/// frame and as the popup image number.
	/// </summary>
	public int m_iAquaIndex;

	public int m_iUpgradeCnt;

	public int m_iCurrFishCnt;

	/// <summary>
	/// Fish capacity of this aquarium: derived in Init, then replaced by the upgrade's max size
	/// after a purchase.
	/// </summary>
	public int m_iMaxSlotCnt;

	public string m_strAquaId;

	public bool m_bCurrentAqua;

	private bool m_bDefaultAqua;

	private bool m_bActive;

	/// <summary>
	/// Set by SetCurrFishCnt; in MoveFish mode it blocks moving fish into this aquarium.
	/// </summary>
	private bool m_bFullSlotCnt;

	private AquaListUIType m_UIType;

	private AquariumData m_data;

	/// <summary>
	/// Upgrade record chosen by OnAddSlot; the purchase command and response handlers read it, so
	/// OnAddSlot must run before them.
	/// </summary>
	private AquariumData m_aqdUpgrade;

	private GameObject m_DefaultCheck;

	private GameObject m_Background;

	private GameObject m_BtnAquaShop;

	private GameObject m_BtnAddSlot;

	public DelegateDefault m_delSetDefault;

	public DelegateEnter m_delEnterAqua;

	public DelegateMoveFish m_delMoveFish;

	public DelegateSuccessAddSlot m_delSuccessAddSlot;

	public DelegateGoShop m_delGoAquaShop;

	/// <summary>
	/// Static, so the no-op cancel handlers are created lazily once and shared by every row.
	/// </summary>
	private static PhpManager.DelegatePacketCancel m_delegateCancelBuyGold;

	private static PhpManager.DelegatePacketCancel m_delegateCancelBuyCash;

	/// <summary>
	/// Caches the GameObjects that SetUIType toggles every frame. m_DefaultCheck is the parent of
	/// m_goDefaultCheck: the parent is hidden as a whole in MoveFish mode, while the child mark
	/// follows the default flag.
	/// </summary>
	private void Start()
	{
		m_btnAction.controlNotCareCamera = this;
		m_btnAddSlot.controlNotCareCamera = this;
		m_btnAquaPicture.controlNotCareCamera = this;
		m_btnAquaShop.controlNotCareCamera = this;
		m_Background = m_spriteBackground.gameObject;
		m_BtnAquaShop = m_btnAquaShop.gameObject;
		m_DefaultCheck = m_goDefaultCheck.transform.parent.gameObject;
		m_BtnAddSlot = m_btnAddSlot.gameObject;
	}

	/// <summary>
	/// A negative index stores only m_iIndex and returns, leaving the other fields unchanged.
	/// </summary>
	public void Init(int index, string strAquaId, int iLevel, AquaListUIType aquaListUIType)
	{
		m_iIndex = index;
		if (index < 0)
		{
			return;
		}
		if (D.L)
		{
			Debug.Log("Aqua id : " + strAquaId);
		}
		if (D.L)
		{
			Debug.Log("Upgrade cnt : " + iLevel);
		}
		int iOrdinal = 1;
		string strPrevBaseID = null;
		// Computes a 1-based ordinal of distinct ids: iOrdinal advances only when the id differs from
		// the previous row, so consecutive rows sharing an id (upgrade levels) count once. If
		// strAquaId is never found, m_iAquaIndex keeps its old value.
		foreach (AquariumData item in GameData.ListAquarium)
		{
			if (item.m_strBaseID.CompareTo(strAquaId) == 0)
			{
				m_iAquaIndex = iOrdinal;
				break;
			}
			if (strPrevBaseID == null || strPrevBaseID.CompareTo(item.m_strBaseID) != 0)
			{
				iOrdinal++;
			}
			strPrevBaseID = item.m_strBaseID;
		}
		m_iUpgradeCnt = iLevel;
		m_strAquaId = strAquaId;
		m_data = GameData.GetAquarium(m_strAquaId);
		// Each upgrade level past the first adds two slots. For example, base size 10 at level 3
		// gives 10 + (3 - 1) * 2 = 14, and level 1 gives the base size.
		m_iMaxSlotCnt = m_data.m_iMaxSize + (m_iUpgradeCnt - 1) * 2;
		m_UIType = aquaListUIType;
		Localization.SetSpriteText(m_textAquaName, m_strAquaId);
		Localization.SetSpriteText(m_textDefault, "#AquaMainView");
	}

	/// <summary>
	/// Only MyAquaList re-enables the action button and sets the buy text; MoveFish changes the
	/// button label only.
	/// </summary>
	public void ChangeUIType(AquaListUIType type)
	{
		m_UIType = type;
		switch (m_UIType)
		{
		case AquaListUIType.MyAquaList:
			m_btnAction.controlIsEnabled = true;
			Localization.SetSpriteText(m_textBtnName, "#AquaEnter");
			Localization.SetSpriteText(m_textBuyAqua, "#BuyAquaNew");
			break;
		case AquaListUIType.MoveFish:
			Localization.SetSpriteText(m_textBtnName, "#AquaMoveTo");
			break;
		}
	}

	/// <summary>
	/// A count at or above capacity shows MAX and marks the row full. For example, 5 fish of 14
	/// shows "(5/14)", and 14 of 14 shows "(MAX)". The bracketed colour tags are part of the format
	/// string.
	/// </summary>
	public void SetCurrFishCnt(int iCurrFishCnt)
	{
		m_iCurrFishCnt = iCurrFishCnt;
		string strQuantity = Localization.Get("#AquaListFishQuantity");
		string textKey;
		if (m_iCurrFishCnt >= m_iMaxSlotCnt)
		{
			m_bFullSlotCnt = true;
			textKey = string.Format("[#82E6FF]{0} [#FFF2DE](MAX)", strQuantity);
		}
		else
		{
			m_bFullSlotCnt = false;
			textKey = string.Format("[#82E6FF]{0} [#FFF2DE]({1}/{2})", strQuantity, m_iCurrFishCnt, m_iMaxSlotCnt);
		}
		Localization.SetSpriteText(m_textSlot, textKey);
	}

	/// <summary>
	/// Applies the layer right away; SetUIType reapplies the same choice every frame from
	/// m_bCurrentAqua.
	/// </summary>
	public void SetCurrentAqua(bool isCurrent)
	{
		m_bCurrentAqua = isCurrent;
		if (m_bCurrentAqua)
		{
			UnityUtil.SetLayerRecursively(m_goCurrentAqua, UnityLayer.Show_NoInput);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_goCurrentAqua, UnityLayer.Hide);
		}
	}

	public void SetActive(bool active)
	{
		m_bActive = active;
	}

	/// <summary>
	/// Reapplies the labels for the current mode after the flag changes.
	/// </summary>
	public void SetDefaultAqua(bool defaultAqua)
	{
		m_bDefaultAqua = defaultAqua;
		ChangeUIType(m_UIType);
	}

	/// <summary>
	/// Runs after SetUIType in Update. SetUIType enables the picture button in MyAquaList mode, and
	/// this method can then disable it, so swapping the two calls would undo that.
	/// </summary>
	private void ShowDefaultCheck()
	{
		if (m_UIType == AquaListUIType.MoveFish)
		{
			UnityUtil.SetLayerRecursively(m_DefaultCheck, UnityLayer.Hide);
		}
		else if (m_goDefaultCheck != null)
		{
			// The check mark shows and the picture tap is blocked only when the row is both active
			// and the default, so the current main aquarium cannot be re-chosen.
			bool bDefaultActive = m_bActive && m_bDefaultAqua;
			if (bDefaultActive)
			{
				m_btnAquaPicture.controlIsEnabled = false;
			}
			else
			{
				m_btnAquaPicture.controlIsEnabled = true;
			}
			if (bDefaultActive)
			{
				UnityUtil.SetLayerRecursively(m_goDefaultCheck, UnityLayer.Show_NoInput);
			}
			else
			{
				UnityUtil.SetLayerRecursively(m_goDefaultCheck, UnityLayer.Hide);
			}
		}
	}

	/// <summary>
	/// An active row enables the action button and freezes its colour sprite on frame 0. An
	/// inactive row hides its background and shows the shop button with input.
	/// </summary>
	private void SetMyAquaListUI()
	{
		UnityUtil.SetLayerRecursively(m_DefaultCheck, UnityLayer.Show_NoInput);
		if (m_bActive)
		{
			m_btnAction.controlIsEnabled = true;
			m_spriteBtnColor.PlayAnim(0);
			m_spriteBtnColor.PauseAnim();
			UnityUtil.SetLayerRecursively(m_BtnAquaShop, UnityLayer.Hide);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_Background, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_BtnAquaShop, UnityLayer.Show_Input);
		}
	}

	/// <summary>
	/// Deactivates the shop button object instead of changing its layer, then freezes the colour
	/// sprite on frame 2 for the current aquarium or frame 1 for any other.
	/// </summary>
	private void SetMoveFishUI()
	{
		m_BtnAquaShop.SetActive(false);
		if (m_bCurrentAqua)
		{
			m_spriteBtnColor.PlayAnim(2);
		}
		else
		{
			m_spriteBtnColor.PlayAnim(1);
		}
		m_spriteBtnColor.PauseAnim();
	}

	/// <summary>
	/// Called every frame, so any flag change shows up on the next Update without further calls.
	/// </summary>
	private void SetUIType()
	{
		// Only rows with a non-negative index pick an aquarium frame; a negative index keeps
		// whatever frame the sprite already shows.
		if (m_iIndex >= 0)
		{
			m_spriteAquaImg.PlayAnim(m_iAquaIndex);
			m_spriteAquaImg.PauseAnim();
		}
		// An empty id hides the add-slot button. Otherwise the button stays visible only while an
		// upgrade record exists for the current capacity.
		if (m_strAquaId == string.Empty)
		{
			m_BtnAddSlot.active = false;
		}
		else
		{
			AquariumData aquaUpgradeData = GameData.GetAquaUpgradeData(m_strAquaId, m_iMaxSlotCnt);
			m_BtnAddSlot.active = (aquaUpgradeData != null);
		}
		if (m_bCurrentAqua)
		{
			UnityUtil.SetLayerRecursively(m_goCurrentAqua, UnityLayer.Show_NoInput);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_goCurrentAqua, UnityLayer.Hide);
		}
		switch (m_UIType)
		{
		case AquaListUIType.MyAquaList:
			m_btnAquaPicture.controlIsEnabled = true;
			SetMyAquaListUI();
			break;
		case AquaListUIType.MoveFish:
			m_btnAquaPicture.controlIsEnabled = false;
			SetMoveFishUI();
			break;
		}
	}

	/// <summary>
	/// Order matters: ShowDefaultCheck must follow SetUIType so its picture-button choice wins.
	/// </summary>
	private void Update()
	{
		SetUIType();
		ShowDefaultCheck();
	}

	private void OnAquaShop()
	{
		if (D.L)
		{
			Debug.Log("OnAquaShop");
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if (m_delGoAquaShop != null)
		{
			m_delGoAquaShop(false);
		}
	}

	/// <summary>
	/// Ignored in MoveFish mode. The request carries the base id from GameData, but on success the
	/// row's own id is stored as the main aquarium and saved.
	/// </summary>
	private void OnTapPicture()
	{
		if (m_UIType == AquaListUIType.MoveFish)
		{
			return;
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if (D.L)
		{
			Debug.Log("OnTapPicture");
		}
		FishingReqSetMainAqua fishingReqSetMainAqua = new FishingReqSetMainAqua();
		fishingReqSetMainAqua.m_strMainAquaID = GameData.GetAquarium(m_strAquaId).m_strBaseID;
		if (D.L)
		{
			Debug.Log("req.m_strMainAquaID : " + fishingReqSetMainAqua.m_strMainAquaID);
		}
		PhpManager.Instance.SendRequest(fishingReqSetMainAqua, delegate(FishingResSetMainAqua res)
		{
			if (res.IsReturnFail)
			{
				if (D.L)
				{
					Debug.LogError("Send packet error!, id=" + fishingReqSetMainAqua.m_strMainAquaID);
				}
				PopupCamera.ShowProtocolErrorMsg(res);
			}
			else
			{
				UserInfo.Data.m_strMainAquaID = m_strAquaId;
				UserInfo.Save();
				if (D.L)
				{
					Debug.Log("m_strMainAquaID : " + m_strAquaId);
				}
			}
		});
		// Fires right after sending, without waiting for the response, so the list updates even if
		// the request later fails.
		if (m_delSetDefault != null)
		{
			m_delSetDefault(this);
		}
	}

	/// <summary>
	/// In MoveFish mode the full check comes before the current-aquarium check. Only a row that is
	/// neither full nor current raises m_delMoveFish.
	/// </summary>
	private void OnTapButton()
	{
		if (D.L)
		{
			Debug.Log("OnTapButton");
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		switch (m_UIType)
		{
		case AquaListUIType.MyAquaList:
			m_delEnterAqua(this);
			break;
		case AquaListUIType.MoveFish:
			if (m_bFullSlotCnt)
			{
				SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
				ShowPopup("#AquaFullSlotMsg", "#QuestDone_OK");
			}
			else if (m_bCurrentAqua)
			{
				ShowPopup("#AquaCurrentMsg", "#QuestDone_OK");
			}
			else
			{
				m_delMoveFish(this);
			}
			break;
		}
	}

	/// <summary>
	/// Public entry into the same upgrade flow as the add-slot button.
	/// </summary>
	public void ShowPopupAddSlot()
	{
		OnAddSlot();
	}

	/// <summary>
	/// The upgrade record is looked up by id and current capacity; no record means capacity cannot
	/// grow, and the method returns without a popup.
	/// </summary>
	private void OnAddSlot()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		AquariumData aquaUpgradeData = GameData.GetAquaUpgradeData(m_strAquaId, m_iMaxSlotCnt);
		if (aquaUpgradeData == null)
		{
			if (D.L)
			{
				Debug.Log("Full slot");
			}
			return;
		}
		m_aqdUpgrade = aquaUpgradeData;
		if (D.L)
		{
			Debug.Log("OnAddSlot");
		}
		// Slots gained by the upgrade. For example, an upgrade max size of 16 against a capacity
		// of 14 gives 2 added slots and a new total of 16.
		int iAddSlot = m_aqdUpgrade.m_iMaxSize - m_iMaxSlotCnt;
		int iMaxSize = m_aqdUpgrade.m_iMaxSize;
		string strAquarium = Localization.Get("#PauseV2Aquarium");
		// Second name line shows current occupancy, such as "(5/14)".
		string strAquaName = string.Format("{0} [#FFFFFF]({1}/{2})", strAquarium, m_iCurrFishCnt, m_iMaxSlotCnt);
		PopupAquaCamera popupAquaCamera = PopupAquaCamera.Instantiate();
		popupAquaCamera.Init(m_aqdUpgrade);
		popupAquaCamera.m_delegateHide = DelegateAquaHide;
		popupAquaCamera.m_delegateCommand2 = DelegateAquaCommand2;
		popupAquaCamera.m_iAquaImgNum = m_iAquaIndex;
		popupAquaCamera.m_textAquaName1.LocalizedText = Localization.Get(m_strAquaId);
		popupAquaCamera.m_textAquaName2.LocalizedText = strAquaName;
		popupAquaCamera.m_textAquaGold.Text = string.Format("{0:n0}", m_aqdUpgrade.m_iGoldPrice);
		popupAquaCamera.m_textAquaCash.Text = string.Format("{0:n0}", m_aqdUpgrade.m_iCashPrice);
		popupAquaCamera.m_textBuySlotDesc1.LocalizedText = Localization.Get("#BuyAquaSlot", iAddSlot);
		popupAquaCamera.m_textBuySlotDesc2.LocalizedText = Localization.Get("#BuyAquaSlotDESC", iMaxSize);
		popupAquaCamera.Show(PopupAquaUIType.BuySlot);
	}

	private void DelegateClose()
	{
	}

	/// <summary>
	/// Single-button notice; DelegateCommand only hides it.
	/// </summary>
	private void ShowPopup(string resKey, string resButton)
	{
		PopupCamera popupCamera = PopupCamera.Instantiate();
		popupCamera.m_delegateHide = DelegateHide;
		popupCamera.m_delegateCommand = DelegateCommand;
		Localization.SetSpriteText(popupCamera.m_textContents, resKey);
		Localization.SetSpriteText(popupCamera.m_buttonYes, resButton);
		popupCamera.Show();
	}

	/// <summary>
	/// Cash opens the in-app cash shop; gold opens the gold shop popup.
	/// </summary>
	private void ShowPopupMoneyShop(NotEnoughMoney type)
	{
		if (type == NotEnoughMoney.Cash)
		{
			GameData.PoupShowInAppCashShop(DelegateClose);
			return;
		}
		PopupCashV2Camera popupCashV2Camera = PopupCashV2Camera.InstantiateGoldShop();
		popupCashV2Camera.m_delegateClose = DelegateClose;
		popupCashV2Camera.Show();
	}

	/// <summary>
	/// The popup's command handler opens the matching shop only on yes.
	/// </summary>
	private void ShowPopupNotEnoughMoney(NotEnoughMoney type)
	{
		PopupCamera popupCamera = PopupCamera.Instantiate();
		popupCamera.m_delegateHide = DelegateHide;
		if (type == NotEnoughMoney.Cash)
		{
			popupCamera.m_delegateCommand = DelegateCommandBuyCash;
			Localization.SetSpriteText(popupCamera.m_textContents, "#BuyWaitFail_NotEnoughCash");
			Localization.SetSpriteText(popupCamera.m_buttonYes, "#ButtonGetMoreCash");
		}
		else
		{
			popupCamera.m_delegateCommand = DelegateCommandBuyGold;
			Localization.SetSpriteText(popupCamera.m_textContents, "#BuyWaitFail_NotEnoughGold");
			Localization.SetSpriteText(popupCamera.m_buttonYes, "#ButtonGetMoreGold");
		}
		popupCamera.Show();
	}

	private void DelegateHide(PopupCamera popup)
	{
	}

	private void DelegateCommand(PopupCamera popup, bool isYes)
	{
		popup.Hide();
	}

	private void DelegateCommandBuyCash(PopupCamera popup, bool isYes)
	{
		popup.Hide();
		if (isYes)
		{
			ShowPopupMoneyShop(NotEnoughMoney.Cash);
		}
	}

	private void DelegateCommandBuyGold(PopupCamera popup, bool isYes)
	{
		popup.Hide();
		if (isYes)
		{
			ShowPopupMoneyShop(NotEnoughMoney.Gold);
		}
	}

	private void DelegateCommandHide(PopupCamera popup, bool isYes)
	{
		popup.Hide();
	}

	private void DelegateAquaHide(PopupAquaCamera popop)
	{
	}

	/// <summary>
	/// The gold path is checked first, so if both flags are set only gold is bought. A local
	/// balance shortfall shows the shortage popup and returns, leaving the purchase popup open. A
	/// sent request or neither flag hides the popup.
	/// </summary>
	private void DelegateAquaCommand2(PopupAquaCamera popup, bool isGold, bool isCash)
	{
		int price = m_aqdUpgrade.m_iGoldPrice;
		int priceCash = m_aqdUpgrade.m_iCashPrice;
		if (isGold || isCash)
		{
			if (isGold)
			{
				if (D.L)
				{
					Debug.Log("current my gold : " + UserInfo.Data.m_iGold);
				}
				if (D.L)
				{
					Debug.Log("next aqua slot gold price : " + price);
				}
				if (UserInfo.Data.m_iGold < price)
				{
					ShowPopupNotEnoughMoney(NotEnoughMoney.Gold);
					return;
				}
				FishingReqBuyCashItem fishingReqBuyCashItem = new FishingReqBuyCashItem();
				fishingReqBuyCashItem.m_strAquaID = m_aqdUpgrade.m_strBaseID;
				fishingReqBuyCashItem.m_iAquaSize = m_aqdUpgrade.m_iMaxSize;
				fishingReqBuyCashItem.m_iAquaUpgrade = GameData.GetAquaUpgradeNum(m_aqdUpgrade);
				// The gold request zeroes the cash price and carries the gold price; the cash
				// request sets only the cash price.
				fishingReqBuyCashItem.m_iCashPrice = 0;
				fishingReqBuyCashItem.m_iGoldPrice = price;
				fishingReqBuyCashItem.m_strAction = "BUY_AQUASLOT";
				string title = "#AddAquaSlot";
				string content = null;
				// Created once and kept in the static field for every later gold purchase.
				if (m_delegateCancelBuyGold == null)
				{
					m_delegateCancelBuyGold = delegate
					{
					};
				}
				PhpManager.DelegatePacketCancel delegatePacketCancel = m_delegateCancelBuyGold;
				PhpManager.Instance.SendRequestBuyCashItem(title, content, delegatePacketCancel, fishingReqBuyCashItem, Delegate_ResBuyGoldItem);
			}
			else if (isCash)
			{
				if (UserInfo.Data.m_iCash < priceCash)
				{
					ShowPopupNotEnoughMoney(NotEnoughMoney.Cash);
					return;
				}
				FishingReqBuyCashItem fishingReqBuyCashItem2 = new FishingReqBuyCashItem();
				fishingReqBuyCashItem2.m_strAquaID = m_aqdUpgrade.m_strBaseID;
				fishingReqBuyCashItem2.m_iAquaSize = m_aqdUpgrade.m_iMaxSize;
				fishingReqBuyCashItem2.m_iAquaUpgrade = GameData.GetAquaUpgradeNum(m_aqdUpgrade);
				fishingReqBuyCashItem2.m_iCashPrice = m_aqdUpgrade.m_iCashPrice;
				fishingReqBuyCashItem2.m_strAction = "BUY_AQUASLOT";
				string title = "#AddAquaSlot";
				string content = null;
				if (m_delegateCancelBuyCash == null)
				{
					m_delegateCancelBuyCash = delegate
					{
					};
				}
				PhpManager.DelegatePacketCancel delegatePacketCancel = m_delegateCancelBuyCash;
				PhpManager.Instance.SendRequestBuyCashItem(title, content, delegatePacketCancel, fishingReqBuyCashItem2, Delegate_ResBuyCashItem);
			}
			popup.Hide();
		}
		else
		{
			popup.Hide();
		}
	}

	/// <summary>
	/// Returns true only when the response is not a failure. Code -2 opens the cash shop. Code -3
	/// opens the gold shop when a PopupCashV2Camera instance exists, and otherwise shows a simple
	/// notice. Any other failure shows the generic protocol error.
	/// </summary>
	private bool CheckError(FishingResBuyCashItem res)
	{
		if (res.IsReturnFail)
		{
			if (res.IsReturn(-2))
			{
				if (D.L)
				{
					Debug.LogError("ReturnCode_Fail_NotEnoughCash");
				}
				ShowPopupMoneyShop(NotEnoughMoney.Cash);
			}
			else if (res.IsReturn(-3))
			{
				if (D.L)
				{
					Debug.LogError("ReturnCode_Fail_NotEnoughGold");
				}
				if (PopupCashV2Camera.Instance != null)
				{
					ShowPopupMoneyShop(NotEnoughMoney.Gold);
				}
				else
				{
					PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
				}
			}
			else
			{
				PopupCamera.ShowProtocolErrorMsg(res, "#BuyWaitFail");
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// On success, capacity becomes the upgrade's max size and the level goes up. SetCurrFishCnt
	/// then recomputes the label and the full flag before the list is notified.
	/// </summary>
	private void Delegate_ResBuyGoldItem(FishingResBuyCashItem res)
	{
		if (!CheckError(res))
		{
			return;
		}
		m_iMaxSlotCnt = m_aqdUpgrade.m_iMaxSize;
		m_iUpgradeCnt++;
		UserInfo.Save();
		SetCurrFishCnt(m_iCurrFishCnt);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSell);
		if (m_delSuccessAddSlot != null)
		{
			m_delSuccessAddSlot(this);
		}
	}

	/// <summary>
	/// Same success steps as the gold handler, with an extra log of the new capacity.
	/// </summary>
	private void Delegate_ResBuyCashItem(FishingResBuyCashItem res)
	{
		if (!CheckError(res))
		{
			return;
		}
		m_iMaxSlotCnt = m_aqdUpgrade.m_iMaxSize;
		if (D.L)
		{
			Debug.LogWarning("max slot : " + m_iMaxSlotCnt);
		}
		m_iUpgradeCnt++;
		UserInfo.Save();
		SetCurrFishCnt(m_iCurrFishCnt);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSell);
		if (m_delSuccessAddSlot != null)
		{
			m_delSuccessAddSlot(this);
		}
	}
}
