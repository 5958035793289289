/*
 * Lists the player's aquariums and then the ones on sale, and handles entering one, choosing the
 * main one, adding slots and buying. Show loads the prefab on first use, keeps it in the static
 * Instance and rebuilds the rows on each opening. Each row is an AquaV2ListItem whose callbacks
 * point back here; the purchase handlers open a PopupAquaCamera and pass its choice to Buy, whose
 * success rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Popup listing the player's aquariums (UI/PopupPanel/PopupAquaListCamera), then the ones for sale.
/// Entering one shows it in the aquarium scene; tapping one's picture makes it the main aquarium; its
/// add-slot button buys the next upgrade's slots, a sale row's buy button buys it; closing the popup
/// calls m_delegateHide, which pops it.
/// </summary>
public class PopupAquaListCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateHide(PopupAquaListCamera popup);

	/// <summary>
	/// Set in Awake and cleared in OnDestroy only while it still points to this object, so one
	/// popup is reused across openings.
	/// </summary>
	public static PopupAquaListCamera Instance;

	public DelegateHide m_delegateHide;

	public UIScrollList m_scrollAqua;
	public GameObject m_prefabAquaItem;
	public UIButton m_btnClose;

	/// <summary>
	/// The rows of the last rebuild, owned ones first, kept so the next rebuild can destroy them
	/// and a main-aquarium change can refresh them.
	/// </summary>
	private List<AquaV2ListItem> m_listItem = new List<AquaV2ListItem>();

	public static void Show()
	{
		if (Instance == null)
		{
			Object res = Resources.Load("UI/PopupPanel/PopupAquaListCamera");
			if (res == null)
			{
				DebugUtil.LogError("Resources.Load(PopupAquaListCamera) fail");
				return;
			}
			Instance = (Object.Instantiate(res) as GameObject).GetComponent<PopupAquaListCamera>();
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		PopupCameraManager.Push(Instance, Instance.GetType().ToString());
		Instance.gameObject.SetActive(true);
		// Rebuilt on every opening, so aquariums bought or changed elsewhere show.
		Instance.UpdateAquaListUI();
	}

	private void Awake()
	{
		Instance = this;
		if (m_btnClose != null)
			m_btnClose.AddInputDelegate(delegate (ref POINTER_INFO ptr)
			{
				// Only a tap closes; other pointer events on the button are ignored.
				if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
					OnEscape();
			});
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// Rebuilds the list from the player's aquariums.
	/// </summary>
	public void UpdateAquaListUI()
	{
		// Old rows are destroyed before the scroll list is cleared, so each rebuild starts empty.
		foreach (AquaV2ListItem item in m_listItem)
			Destroy(item.gameObject);
		m_listItem.Clear();
		if (m_scrollAqua != null)
			m_scrollAqua.ClearList(false);

		BCryptList<FishingAquarium> listAqua = UserInfo.Data.m_listAquarium;
		for (int i = 0; i < listAqua.Count; ++i)
		{
			AquariumData data = GameData.GetAquariumByIdAndUpgrade(listAqua[i]);
			// An entry with no matching aquarium data gets no row, but i still advances, so the
			// index given to Init is the entry's position in m_listAquarium.
			if (data == null)
				continue;

			GameObject objItem = Instantiate(m_prefabAquaItem);
			AquaV2ListItem item = objItem.GetComponent<AquaV2ListItem>();
			item.Init(i, data);
			item.m_delEnterAqua = OnEnterAqua;
			item.m_delMainAqua = OnMainAqua;
			item.m_delAddSlot = OnAddSlot;
			m_listItem.Add(item);
			if (m_scrollAqua != null)
				m_scrollAqua.AddItem(objItem);
		}

		// the aquariums not kept yet (each base row once), for sale
		foreach (AquariumData data in GameData.ListAquarium)
		{
			// Only base rows are offered (an upgrade row's ID differs from its base ID); guild
			// aquariums and any aquarium whose base ID matches an owned aquarium's ID are skipped.
			if (data.m_strID != data.m_strBaseID || GameData.IsAquaGuild(data.m_strID) || IsMyAqua(data.m_strBaseID))
				continue;

			GameObject objItem = Instantiate(m_prefabAquaItem);
			AquaV2ListItem item = objItem.GetComponent<AquaV2ListItem>();
			// Sale rows continue the numbering after the owned rows: with three owned rows the
			// first sale row gets 3.
			item.Init(m_listItem.Count, data);
			item.SetUIType(AquaV2ListItemType.Shop);
			item.m_delBuyAqua = OnBuyAqua;
			m_listItem.Add(item);
			if (m_scrollAqua != null)
				m_scrollAqua.AddItem(objItem);
		}
	}

	private bool IsMyAqua(string strAquaId)
	{
		foreach (FishingAquarium aqua in UserInfo.Data.m_listAquarium)
		{
			if (aqua.m_strAquariumID == strAquaId)
				return true;
		}
		return false;
	}

	private void OnEnterAqua(AquaV2ListItem item)
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		// The scene change gets an empty completion callback; the popup hides and pops itself
		// right away, without calling m_delegateHide.
		Singleton<iQuariumProc>.Instance.ChangeAquarium(item.m_strAquaId, delegate ()
		{
		});
		gameObject.SetActive(false);
		PopupCameraManager.Pop(this);
	}

	// The row's aquarium becomes the main one (as the old list row did, MyAquaListInfo.OnTapPicture).
	private void OnMainAqua(AquaV2ListItem item)
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		FishingReqSetMainAqua req = new FishingReqSetMainAqua();
		req.m_strMainAquaID = item.Data.m_strBaseID;
		PhpManager.Instance.SendRequest(req, delegate (FishingResSetMainAqua res)
		{
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			// Only a successful reply stores and saves the new main aquarium; every row then
			// updates so the main mark follows.
			UserInfo.Data.m_strMainAquaID = item.m_strAquaId;
			UserInfo.Save();
			foreach (AquaV2ListItem it in m_listItem)
				it.UpdateUI();
		});
	}

	// The row's aquarium gets the next upgrade's slots, for gold or cash (as the old list row did,
	// MyAquaListInfo.OnAddSlot).
	private void OnAddSlot(AquaV2ListItem item)
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		// The upgrade above the row's current slot count; null means none is offered and nothing
		// happens.
		AquariumData upgrade = GameData.GetAquaUpgradeData(item.m_strAquaId, item.m_iMaxSlotCnt);
		if (upgrade == null)
			return;
		PopupAquaCamera popup = PopupAquaCamera.Instantiate();
		popup.Init(upgrade);
		popup.m_textAquaName1.LocalizedText = Localization.Get(item.m_strAquaId);
		popup.m_textAquaName2.LocalizedText = string.Format("{0} [#FFFFFF]({1}/{2})", Localization.Get("#PauseV2Aquarium"), item.m_iFishCount, item.m_iMaxSlotCnt);
		popup.m_textAquaGold.Text = string.Format("{0:n0}", upgrade.m_iGoldPrice);
		popup.m_textAquaCash.Text = string.Format("{0:n0}", upgrade.m_iCashPrice);
		// The slots gained are the upgrade's size minus the current count: going from 10 slots to
		// 15 shows 5.
		popup.m_textBuySlotDesc1.LocalizedText = Localization.Get("#BuyAquaSlot", upgrade.m_iMaxSize - item.m_iMaxSlotCnt);
		popup.m_textBuySlotDesc2.LocalizedText = Localization.Get("#BuyAquaSlotDESC", upgrade.m_iMaxSize);
		popup.m_delegateHide = delegate (PopupAquaCamera p) { };
		popup.m_delegateCommand2 = delegate (PopupAquaCamera p, bool isGold, bool isCash)
		{
			p.Hide();
			// Neither currency chosen means cancel: the confirm popup hides and no request is
			// sent.
			if (!isGold && !isCash)
				return;
			FishingReqBuyCashItem req = new FishingReqBuyCashItem();
			req.m_strAquaID = upgrade.m_strBaseID;
			req.m_iAquaSize = upgrade.m_iMaxSize;
			req.m_iAquaUpgrade = GameData.GetAquaUpgradeNum(upgrade);
			// Only the chosen currency's price is sent; the other is 0, which Buy's balance check
			// always passes.
			req.m_iGoldPrice = isGold ? upgrade.m_iGoldPrice : 0;
			req.m_iCashPrice = isCash ? upgrade.m_iCashPrice : 0;
			req.m_strAction = "BUY_AQUASLOT";
			Buy(req, "#AddAquaSlot");
		};
		popup.Show(PopupAquaUIType.BuySlot);
	}

	// A sale row's aquarium is bought for its gold (as the old shop row did, BuyAquaListInfo.OnTapButton).
	private void OnBuyAqua(AquaV2ListItem item)
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		AquariumData data = item.Data;
		PopupAquaCamera popup = PopupAquaCamera.Instantiate();
		popup.Init(data);
		popup.m_textAquaName1.LocalizedText = Localization.Get(data.m_strBaseID);
		popup.m_textAquaName2.LocalizedText = Localization.Get("#PauseV2Aquarium");
		popup.m_textAquaGold.Text = string.Format("{0:n0}", data.m_iGoldPrice);
		popup.m_textAquaCash.Text = string.Format("{0:n0}", data.m_iCashPrice);
		popup.m_textBuyAquaDesc.LocalizedText = Localization.Get("#BuyAquaNewDESC");
		popup.m_delegateHide = delegate (PopupAquaCamera p) { };
		popup.m_delegateCommand = delegate (PopupAquaCamera p, bool bBuy)
		{
			p.Hide();
			if (!bBuy)
				return;
			FishingReqBuyCashItem req = new FishingReqBuyCashItem();
			req.m_strAquaID = data.m_strBaseID;
			req.m_iAquaSize = data.m_iMaxSize;
			// The request carries the gold price and one item; no cash price is set here.
			req.m_iItemCount = 1;
			req.m_iGoldPrice = data.m_iGoldPrice;
			req.m_strAction = "BUY_AQUA";
			Buy(req, "#BuyAquaNew");
		};
		popup.Show(PopupAquaUIType.BuyAqua);
	}

	// Too little gold or cash shows its message; a bought aquarium or slot shows in the list.
	private void Buy(FishingReqBuyCashItem req, string strWaitMsgId)
	{
		// Checked against the locally held balances before sending; gold is checked first, so a
		// player short of both sees only the gold message.
		if (UserInfo.Data.m_iGold < req.m_iGoldPrice)
		{
			PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
			return;
		}
		if (UserInfo.Data.m_iCash < req.m_iCashPrice)
		{
			PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughCash");
			return;
		}
		PhpManager.Instance.SendRequestBuyCashItem(strWaitMsgId, null, delegate { }, req, delegate (FishingResBuyCashItem res)
		{
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res, "#BuyWaitFail");
				return;
			}
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSell);
			// A successful purchase saves the user data and rebuilds both row groups, so a bought
			// aquarium moves from the sale rows to the owned rows.
			UserInfo.Save();
			UpdateAquaListUI();
		});
	}

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		// Deactivates before the hide delegate runs; this method does not call
		// PopupCameraManager.Pop itself.
		gameObject.SetActive(false);
		if (m_delegateHide != null)
			m_delegateHide(this);
	}
}
