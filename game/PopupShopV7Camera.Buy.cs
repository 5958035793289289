/*
 * Runs the shop popup's paid actions: resetting a rod or reel's upgrade level with a coupon,
 * buying shop and guild items, and buying more of an owned stackable item. It also swaps the 3D
 * models in the shop preview. Each purchase checks coupons or balances on the device, fills a
 * request from PhpManager and sends it. On success it refreshes the list row, the detail panel
 * (m_detail) and the player info, and may open follow-up popups. BuyItemAfter is the shared step
 * after a purchase that offers to equip new gear. Each preview slot keeps a shown model plus one
 * hidden earlier model, so switching back can reuse it instead of loading again.
 */
using UnityEngine;

public partial class PopupShopV7Camera : MonoBehaviour, IPopupCamera {

	#region Reset Popup
	#region Reset Item
	/// <summary>
	/// Resets a rod or reel's upgrade level to 0, paying with the "Ie_9002_01" coupon plus gold
	/// when isGold is true, otherwise cash. The damage values before and after are worked out here,
	/// before the request, because the result popup shows them once the server has changed the
	/// item.
	/// </summary>
	void NormalReset(ShopItemData data, bool isGold) {
		int old_attr1, new_attr1;
		long use_uid = 0;
		int use_count = 0;

		//읽을수 없음 케이스 혹시 모르니 튕기지 않고 그냥 끝냄.
		if (UserInfo.Instance.IsExists("Ie_9002_01")) { //9002 일반 초기화권
			FishingItem gun = UserInfo.Instance.FindItem("Ie_9002_01");
			use_uid = gun.m_nItemUID;
			use_count = gun.m_iCount;
		} else {
			return;
		}

		int price_gold = 0;
		int price_cash = 0;

		// Both values use the item's evolution grade; only the upgrade level differs (current
		// level against 0), which gives the damage the reset will remove.
		if (GameData.IsRod(m_detail.m_data.m_strItemID) || GameData.IsReel(m_detail.m_data.m_strItemID)) {
			old_attr1 = GameData.GetEvolutionTotalDamage(data.m_strItemID, data.m_iUpgrade, data.m_iEvoGrade);
			new_attr1 = GameData.GetEvolutionTotalDamage(data.m_strItemID, 0, data.m_iEvoGrade);
		} else {
			if (D.L) Debug.LogError("unknown old_attr1, new_attr1, item_id=" + m_detail.m_data.m_strItemID);
			old_attr1 = new_attr1 = 0;
		}

		// Only one currency is charged; the other price stays 0, so the balance check below for
		// that currency always passes.
		if (isGold) {
			price_gold = data.m_iEquipInitGold;
		} else {
			price_cash = data.m_iEquipInitCash;
		}

		FishingReqBuyCashItem req = PhpManager.NewFishingReqBuyCashItem;
		req.m_nItemUID = data.m_nItemUID;
		req.m_strItemID = data.m_strItemID;
		req.m_strItemAttr = data.m_strRodOption;
		req.m_nUseItemUID = use_uid;
		req.m_iGoldPrice = price_gold;
		req.m_iCashPrice = price_cash;
		req.m_strAction = "RESET_RODOPTION_COUPON";

		// Balances are checked on the device first so a request that cannot succeed is never sent;
		// the server may still refuse it, which the -2 and -3 codes in the callback handle.
		if (UserInfo.Data.m_iCash < req.m_iCashPrice) {
			Popup_BuyFail_NotEnoughCash();
			return;
		}
		if (UserInfo.Data.m_iGold < req.m_iGoldPrice) {
			Popup_BuyFail_NotEnoughGold();
			return;
		}
		string ing = "#ShopResetItemV2_NormalReset";
		string done = null;
		PhpManager.DelegatePacketCancel del = delegate() {
		};

		// On success the item is read again from UserInfo by the UID in the response, and the
		// detail data is updated from it before the UI and reset popup refresh.
		// EquipInfo.ResetAbility then recomputes stats from the reset item.
		PhpManager.Instance.SendRequestBuyCashItem(ing, done, del, req, delegate(FishingResBuyCashItem res) {
			// A -2 return shows the not-enough-cash popup and -3 the not-enough-gold popup. Any
			// other failure shows the generic protocol error.
			if (res.IsReturnFail) {
				if (res.IsReturn(-2)) {
					Popup_BuyFail_NotEnoughCash();
				} else if (res.IsReturn(-3)) {
					Popup_BuyFail_NotEnoughGold();
				} else {
					PopupCamera.ShowProtocolErrorMsg(res);
				}
				return;
			}
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);
			FishingItem item = UserInfo.Instance.GetItem(res.m_nItemUID);
			ShowItem();
			m_detail.m_data.UpdateMyItem(item);
			m_detail.UpdateUI();
			m_popupReset.RefreshUI();
			PopupUpgradeResetV2ResultCamera popup = PopupUpgradeResetV2ResultCamera.Instantiate();
			popup.m_data = m_detail.m_data;
			popup.m_fOldVal = old_attr1;
			popup.m_fNewVal = new_attr1;
			popup.Show();
			SetMyInfo();
			UserInfo.SaveNow();
			EquipInfo.ResetAbility();
		});
	}
	/// <summary>
	/// Resets the upgrade level with the "Ie_9001_01" coupon. It uses the same request shape as
	/// NormalReset, but with the "RESET_RODOPTION" action and no price fields set on the request.
	/// </summary>
	void RetryReset(ShopItemData data) {
		int old_attr1, new_attr1;
		long use_uid = 0;
		int use_count = 0;

		if (UserInfo.Instance.IsExists("Ie_9001_01")) { //9001 돌림판 초기화권
			FishingItem gun = UserInfo.Instance.FindItem("Ie_9001_01");
			use_uid = gun.m_nItemUID;
			use_count = gun.m_iCount;
		} else {
			PopupUpgradeResetV2GoGachaCamera popup = PopupUpgradeResetV2GoGachaCamera.Instantiate();
			popup.m_delegateCommand = delegate(bool yes) {
				if (yes) {
					UnityScene.GoGacha();
				}
			};
			popup.Show();
			return;
		}

		int price_gold, price_cash;
		// Rods and reels take their data from separate tables, so each branch looks up its own
		// data object. The before and after damage uses the same formula as in NormalReset.
		if (GameData.IsRod(m_detail.m_data.m_strItemID)) {
			ItemRodData rod = GameData.GetItemRod(m_detail.m_data.m_strItemID);
			old_attr1 = GameData.GetEvolutionTotalDamage(data.m_strItemID, data.m_iUpgrade, data.m_iEvoGrade);
			new_attr1 = GameData.GetEvolutionTotalDamage(data.m_strItemID, 0, data.m_iEvoGrade);
			price_gold = GameData.GetUpgradeGoldPrice(rod, data.m_iUpgrade + 1);
			price_cash = GameData.GetUpgradeCashPrice(rod, data.m_iUpgrade + 1);
		} else if (GameData.IsReel(m_detail.m_data.m_strItemID)) {
			ItemReelData reel = GameData.GetItemReel(m_detail.m_data.m_strItemID);
			old_attr1 = GameData.GetEvolutionTotalDamage(data.m_strItemID, data.m_iUpgrade, data.m_iEvoGrade);
			new_attr1 = GameData.GetEvolutionTotalDamage(data.m_strItemID, 0, data.m_iEvoGrade);
			price_gold = GameData.GetUpgradeGoldPrice(reel, data.m_iUpgrade + 1);
			price_cash = GameData.GetUpgradeCashPrice(reel, data.m_iUpgrade + 1);
		} else {
			if (D.L) Debug.LogError("unknown old_attr1, new_attr1, item_id=" + m_detail.m_data.m_strItemID);
			old_attr1 = new_attr1 = 0;
		}

		FishingReqBuyCashItem req = PhpManager.NewFishingReqBuyCashItem;
		req.m_nItemUID = data.m_nItemUID;
		req.m_strItemID = data.m_strItemID;
		req.m_strItemAttr = data.m_strRodOption;
		req.m_nUseItemUID = use_uid;
		req.m_strAction = "RESET_RODOPTION";
		string ing = "#ShopResetItemV2_NormalReset";
		string done = null;
		PhpManager.DelegatePacketCancel del = delegate() {
		};

		PhpManager.Instance.SendRequestBuyCashItem(ing, done, del, req, delegate(FishingResBuyCashItem res) {
			// Every server failure here, including balance codes, goes to the generic protocol
			// error popup, unlike NormalReset, which names cash and gold shortfalls.
			if (res.IsReturnFail) {
				if (D.L) Debug.Log("popup option reset error: " + res.m_iReturnCode);
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			FishingItem item = UserInfo.Instance.GetItem(res.m_nItemUID);
			ShowItem();
			m_detail.m_data.UpdateMyItem(item);
			m_detail.UpdateUI();
			m_popupReset.RefreshUI();
			PopupUpgradeResetV2ResultCamera popup = PopupUpgradeResetV2ResultCamera.Instantiate();
			popup.m_data = m_detail.m_data;
			popup.m_fOldVal = old_attr1;
			popup.m_fNewVal = new_attr1;
			popup.Show();
			SetMyInfo();
			UserInfo.SaveNow();
			EquipInfo.ResetAbility();
		});
	}
	#endregion
	#endregion

	#region OnEvent
	void OnEvent(ref POINTER_INFO ptr) {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
		} else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) {
		} else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
		} else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF) {
		}

	}
	#endregion

	#region Error Popup
	/// <summary>
	/// Both buttons close the popup; only "yes" goes on to open the in-app cash shop.
	/// </summary>
	void DelegatePopupGetMoreCash(PopupCamera popup, bool yes) {
		popup.Hide();
		if (yes)
			GameData.PoupShowInAppCashShop();
	}
	void DelegatePopupGetMoreGold(PopupCamera popup, bool yes) {
		popup.Hide();
		if (yes) {
			PopupCashV2Camera o = PopupCashV2Camera.InstantiateGoldShop();
			o.m_delegateClose = delegate() {

			};
			o.Show();
		}
	}
	/// <summary>
	/// When the gold shop is enabled the player gets a yes/no popup whose "yes" opens it through
	/// DelegatePopupGetMoreGold. Otherwise only a plain message is shown.
	/// </summary>
	public void Popup_BuyFail_NotEnoughGold() {
		if (PopupCashV2Camera.EnableGoldShop) {
			PopupCamera popup = PopupCamera.Instantiate();
			popup.m_delegateHide = delegate(PopupCamera a) { };
			popup.m_delegateCommand = new PopupCamera.DelegateCommand(DelegatePopupGetMoreGold);
			popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGold";
			popup.m_buttonYes.LocalizedText = "#ButtonGetMoreGold";
			popup.Show();
			return;
		}

		PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
	}
	public void Popup_BuyFail_NotEnoughCash() {
		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_delegateHide = delegate(PopupCamera a) { };
		popup.m_delegateCommand = new PopupCamera.DelegateCommand(DelegatePopupGetMoreCash);
		popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
		popup.m_buttonYes.LocalizedText = "#ButtonGetMoreCash";
		popup.Show();
	}
	void Popup_BuyFail_NotEnoughTicket() {
		// The ticket price is the base price times the discount rate, rounded up: 100 × 0.85 gives
		// 85, and 99 × 0.85 = 84.15 becomes 85.
		int price = Mathf.CeilToInt(m_popupUpgrade.m_data.TicketPrice * m_popupUpgrade.m_data.TicketDCRate);
		var popup = PopupSimpleCurrencyCamera.Instantiate();
		popup.Init("#ShopUpgradeTicket", "#BuyWaitFail_NotEnoughUpgradeTicket", 0, 0, price);
		popup.Show();
	}

	#endregion

	#region Buy Item

	/// <summary>
	/// Buys a guild shop item with guild points. The price comes from m_detail.GuildPoint, not from
	/// data, so the detail panel must already show this item.
	/// </summary>
	void SendBuyGuildItem(ShopItemData data) {
		if (UserInfo.Data.m_iGuildPoint < m_detail.GuildPoint) {
			PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#ErrorGuild_NeedPoint", delegate {
			});
			return;
		}
		FishingReqGuildShopBuy req = PhpManager.NewFishingReqBuyGuildItem;
		req.m_strItemID = data.m_strItemID;
		req.m_iPointPrice = m_detail.GuildPoint;
		string ing = "#S7_BuyCashTitle";
		string done = null;
		PhpManager.DelegatePacketCancel del = delegate() {
		};

		PhpManager.Instance.SendRequestBuyGuildItem(ing, done, del, req, delegate(FishingResGuildShopBuy res) {
			if (res.IsReturnFail) {
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			PluginManager.LockInputTimer(0.5f);
			// The server returns the granted items as a list, and only the first is passed on. An
			// empty list still refreshes the UI through BuyItemAfter with a null item, which skips
			// the equip offers.
			if (res.m_listPickedItem.Count > 0) {
				BuyItemAfter(data, res.m_listPickedItem[0], res.m_bUpdateAction);
			} else {
				BuyItemAfter(data, null, res.m_bUpdateAction);
				if (D.L) Debug.LogError("res.m_listPickedItem.Count == 0");
			}
		});
	}

	/// <summary>
	/// Runs after a successful purchase: it refreshes the list row, detail panel and player info,
	/// then chooses a follow-up. A new rod or reel opens the rod option popup with an equip choice.
	/// A new lure or line (is_more false) offers to equip it. Everything else, including extra
	/// copies of a stack, gets a plain success message.
	/// </summary>
	void BuyItemAfter(ShopItemData data, FishingItem resItem, bool is_more) {
		long item_uid = data.m_nItemUID;
		bool is_rod = GameData.IsRod(data.m_strItemID);
		bool is_reel = GameData.IsReel(data.m_strItemID);
		bool is_lure = GameData.IsLure(data.m_strItemID);
		bool is_line = GameData.IsLine(data.m_strItemID);
		bool is_booster = GameData.IsBooster(data.m_strItemID);

		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);
		UpdateUI_Item(data.m_strItemID);
		m_detail.UpdateUI();
		SetMyInfo();

		// A null item means there is nothing to equip, so the method stops after the refresh.
		if (resItem == null) {
			return;
		}

		if (is_rod || is_reel) {
			// During the in-game tutorial, the guide arrows are removed and the tutorial moves to
			// its Buy step, with completion saved before the option popup opens.
			if(UnityScene.IsInGame && InGameInfo.IsTutorialMode){
				if(m_tmArrow2 != null)	{
					GameObject.Destroy(m_tmArrow2.gameObject); 
				}
				
				if(m_tmArrowForBuyBtn != null)	{
					GameObject.Destroy(m_tmArrowForBuyBtn.gameObject);
				}
				
				UserInfo.eCurrInGameEquipTut = UserInfo.InGameEquipTutorial.Buy;				
				m_InGameProc.m_TutorialObject.UpdateTutorialUIState(); 
			 	
				m_InGameProc.m_npcDialog.SaveInGameEquipTutorialComplete();
			}

			PopupRodOptionCamera popup = PopupRodOptionCamera.Instantiate();
			// On confirm the new item is equipped and saved, stats are recomputed and the equip
			// save is sent. The shop then switches to the MyKit box in the item's category. The
			// detail panel is rebuilt from resItem, hidden first and shown again around the data
			// swap.
			popup.m_delegateEvent = delegate(bool yes) {
				if (!yes) {
					return;
				}
				UserInfo.Instance.Equip(resItem.m_nItemUID);
				UserInfo.SaveNow();
				EquipInfo.ResetAbility();
				PhpManager.Instance.SendSimpleSReqSaveEquip();
				ShopPanel.s_box = Box.MyKit;
				ShopPanel.s_category = data.m_category;
				m_aniDetail.Show(false);
				ShowItem();
				m_detail.m_box = ShopPanel.s_box;
				m_detail.m_category = ShopPanel.s_category;
				m_detail.m_data = ShopItemData.Create(resItem.m_strItemID);
				m_detail.m_data.UpdateMyItem(resItem);
				m_aniDetail.Show(true);
				m_detail.UpdateUI();
				SetMyInfo();

				// While the tutorial is unfinished, an NPC dialog explains the item. Closing it
				// moves the equip tutorial to its Back step and restarts the tutorial dialog.
				if(UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd) {
					UserInfo.eCurrInGameEquipTut = UserInfo.InGameEquipTutorial.Desc;

					PopupNpcDialogCamera popupDialog = PopupNpcDialogCamera.Instantiate();
					popupDialog.m_delegateClose = delegate() {
	
						UserInfo.eCurrInGameEquipTut = UserInfo.InGameEquipTutorial.Back;
						m_InGameProc.m_TutorialObject.UpdateTutorialUIState();
						m_InGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
					};
					popupDialog.ShowTutorialDialog(NPC_DIALOG_MODE.InGameTutorial);

				}
			};
			popup.m_item_id = data.m_strItemID;
			popup.m_rodoption = resItem.m_strAttr;
			popup.m_iMaker = data.m_iMaker;
			

			// In the tutorial the popup is kept in m_popupRodOptionForTut and the tutorial UI is
			// updated, so the tutorial can point at this popup.
			if(UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd) {
				popup.m_uitype = PopupRodOptionCamera.UIType.ShopTutorial;
				m_popupRodOptionForTut = popup;
				Singleton<InGameProc>.Instance.m_TutorialObject.UpdateTutorialUIState();
			} else {
				popup.m_uitype = PopupRodOptionCamera.UIType.Shop;
			}

			// The popup opens at once with Show in tutorial mode; otherwise ShowRequest is used.
			if (InGameInfo.IsTutorialMode) popup.Show();
			else popup.ShowRequest();
		} else {
			if (!is_more && (is_lure || is_line)) {
				//고글(루어)는 장착하는 기능이 있어야 한다.
				PopupShopBuyCamera popupEquip = PopupShopBuyCamera.Instantiate();
				popupEquip.ItemID = data.m_strItemID;
				popupEquip.Grade = data.m_iGrade;
				popupEquip.TitleName = "#S7_Equip";
				popupEquip.ContentsText = Localization.Get("#S7_EquipItem", data.m_strName);
				popupEquip.m_buttonNormal.spriteText.Color = new Color(1, 1, 1);
				popupEquip.ButtonNormal = "#S7_Equip";
				// Every button closes the popup, but only the Normal (equip) button equips. This
				// path also updates achievements for the item, which the rod/reel path does not.
				popupEquip.m_delegateCommand = delegate(PopupShopBuyCamera.ButtonType b) {
					popupEquip.Hide();
					if (b != PopupShopBuyCamera.ButtonType.Normal) {
						return;
					}
					UserInfo.Instance.Equip(resItem.m_nItemUID);
					UserInfo.SaveNow();
					EquipInfo.ResetAbility();
					PhpManager.Instance.SendSimpleSReqSaveEquip();
					ShopPanel.s_box = Box.MyKit;
					ShopPanel.s_category = data.m_category;
					m_aniDetail.Show(false);
					ShowItem();
					m_detail.m_box = ShopPanel.s_box;
					m_detail.m_category = ShopPanel.s_category;
					m_detail.m_data = ShopItemData.Create(resItem.m_strItemID);
					m_detail.m_data.UpdateMyItem(resItem);
					m_aniDetail.Show(true);
					m_detail.UpdateUI();
					AchievementInfo.UpdateAchievementItem(resItem.m_strItemID);
					SetMyInfo();
				};
				popupEquip.ShowRequest();
				return;
			}
			PopupCamera.InstantiateSimple("#BuyWaitSuccess");
		}
	}

	/// <summary>
	/// Buys a shop item with gold or cash. delEvtAfter is called on every way out (full slots, low
	/// balance, cancel, server reply), so the caller can always undo its pending state.
	/// </summary>
	void SendBuyItem(ShopItemData data, bool is_gold, DelegateEventAfter delEvtAfter) {
		long item_uid = data.m_nItemUID;
		bool is_more = false;
		bool is_rod = GameData.IsRod(data.m_strItemID);
		bool is_reel = GameData.IsReel(data.m_strItemID);
		bool is_lure = GameData.IsLure(data.m_strItemID);
		bool is_line = GameData.IsLine(data.m_strItemID);
		bool is_booster = GameData.IsBooster(data.m_strItemID);

		// A line, lure or booster with no UID of its own is matched against owned items. If one is
		// found the purchase adds to that stack (is_more) and uses its UID. The loop does not
		// break, so with several matching entries the last one's UID is used.
		if ((is_line || is_lure || is_booster) && item_uid <= 0) {
			foreach (FishingItem myItem in UserInfo.Data.m_listItem) {
				if (myItem.m_strItemID != data.m_strItemID)
					continue;
				is_more = true;
				item_uid = myItem.m_nItemUID;
			}
		}

		// A new entry needs a free slot. With 50 slots and 50 owned items the purchase is refused,
		// but adding to an existing stack is still allowed.
		if (UserInfo.Data.m_iSlotRod <= UserInfo.Data.m_listItem.Count && !is_more) {
			delEvtAfter();
			PopupCamera.InstantiateSimple("#GachaFullSlotMsg");
			return;
		}

		FishingReqBuyCashItem req = PhpManager.NewFishingReqBuyCashItem;
		// Only the chosen currency gets a price; the other is sent as 0.
		req.m_iCashPrice = is_gold ? 0 : data.m_iCashPrice;
		req.m_iGoldPrice = is_gold ? data.m_iGoldPrice : 0;
		req.m_strAction = "BUY_ITEM";
		// The item UID goes on the request only when adding to a stack; otherwise the server
		// creates a new item.
		if (is_more) {
			req.m_nItemUID = item_uid;
		}
		req.m_strItemID = data.m_strItemID;
		req.m_iItemCount = data.m_iBuyCount;
		// New rods get a random option chosen here on the device from the item's grade, and it is
		// sent as the item attribute.
		if (is_rod) {
			ItemRodData rod = GameData.GetItemRod(data.m_strItemID);
			req.m_strItemAttr = GameData.GetRandomRodOption(data.m_iGrade);
		}

		if (UserInfo.Data.m_iCash < req.m_iCashPrice) {
			delEvtAfter();
			Popup_BuyFail_NotEnoughCash();
			return;
		}
		if (UserInfo.Data.m_iGold < req.m_iGoldPrice) {
			delEvtAfter();
			Popup_BuyFail_NotEnoughGold();
			return;
		}
		string ing = "#S7_BuyCashTitle";
		string done = null;
		PhpManager.DelegatePacketCancel del = delegate() {
			delEvtAfter();
		};

		PhpManager.Instance.SendRequestBuyCashItem(ing, done, del, req, delegate(FishingResBuyCashItem res) {
			delEvtAfter();
			if (res.IsReturnFail) {
				if (res.IsReturn(-2)) { //cash 부족
					Popup_BuyFail_NotEnoughCash();
				} else if (res.IsReturn(-3)) { //gold 부족
					Popup_BuyFail_NotEnoughGold();
				} else {
					PopupCamera.ShowProtocolErrorMsg(res, "#BuyWaitFail");
				}
				return;
			}
			PluginManager.LockInputTimer(0.5f);
			if (D.L) Debug.Log("Buy Success: " + req.m_strAction);
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);

			// For a stack purchase, the stack count is copied back into the shop data so the row
			// shows the new total.
			if (is_more) {
				FishingItem myItem = UserInfo.Instance.GetItem(item_uid);
				data.m_iHaveCount = myItem.m_iCount;
			}
			UpdateUI_Item(data.m_strItemID);
			m_detail.UpdateUI();
			SetMyInfo();
			FishingItem resItem = UserInfo.Instance.GetItem(res.m_nItemUID);
			BuyItemAfter(data, resItem, is_more);
		});
	}

	/// <summary>
	/// Buys more of an item already owned, always using data's UID, and hides popupBuy on success
	/// if one was given. delEvtAfter is called on every way out, as in SendBuyItem.
	/// </summary>
	void SendBuyItemMore(ShopItemData data, bool is_gold, PopupShopBuyCamera popupBuy, DelegateEventAfter delEvtAfter) {
		long item_uid = data.m_nItemUID;
		bool is_rod = GameData.IsRod(data.m_strItemID);
		bool is_lure = GameData.IsLure(data.m_strItemID);
		bool is_line = GameData.IsLine(data.m_strItemID);
		bool is_etc = GameData.IsEtc(data.m_strItemID);
		FishingReqBuyCashItem req = PhpManager.NewFishingReqBuyCashItem;
		req.m_iCashPrice = is_gold ? 0 : data.m_iCashPrice;
		req.m_iGoldPrice = is_gold ? data.m_iGoldPrice : 0;
		req.m_strAction = "BUY_ITEM";
		req.m_nItemUID = item_uid;
		req.m_strItemID = data.m_strItemID;
		req.m_iItemCount = data.m_iBuyCount;
		if (UserInfo.Data.m_iCash < req.m_iCashPrice) {
			delEvtAfter();
			Popup_BuyFail_NotEnoughCash();
			return;
		}
		if (UserInfo.Data.m_iGold < req.m_iGoldPrice) {
			delEvtAfter();
			Popup_BuyFail_NotEnoughGold();
			return;
		}
		string ing = "#S7_BuyCashTitle";
		string done = null;
		PhpManager.DelegatePacketCancel del = delegate() {
			delEvtAfter();
		};

		PhpManager.Instance.SendRequestBuyCashItem(ing, done, del, req, delegate(FishingResBuyCashItem res) {
			delEvtAfter();
			if (res.IsReturnFail) {
				if (res.IsReturn(-2)) { //cash 부족
					Popup_BuyFail_NotEnoughCash();
				} else if (res.IsReturn(-3)) { //gold 부족
					Popup_BuyFail_NotEnoughGold();
				} else {
					PopupCamera.ShowProtocolErrorMsg(res, "#BuyWaitFail");
				}
				return;
			}
			if (D.L) Debug.Log("BuyItemMore Success: uid=" + item_uid + ", id=" + data.m_strItemID + ", buy=" + data.m_iBuyCount + ", have=" + data.m_iHaveCount);
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);

			// The shown count is raised on the device by the amount bought, for lures, lines and
			// miscellaneous items only: owning 3 and buying 5 shows 8.
			if (is_lure) {
				data.m_iHaveCount += req.m_iItemCount;
			} else if (is_line) {
				data.m_iHaveCount += req.m_iItemCount;
			} else if (is_etc) {
				data.m_iHaveCount += req.m_iItemCount;
			}

			// The matching list row's data is found by UID and given the new count. Only the first
			// match is updated, because of the break.
			int size = m_list.Count;
			for (int i = 0; i < size; i++) {
				IUIListObject o = m_list.GetItem(i);
				PopupShopV7Item item = o.gameObject.GetComponent<PopupShopV7Item>();
				if (item == null)
					continue;
				if (data.m_nItemUID != item.m_data.m_nItemUID)
					continue;
				item.m_data.m_iHaveCount = data.m_iHaveCount;
				break;
			}
			FishingItem resItem = UserInfo.Instance.GetItem(res.m_nItemUID);
			m_detail.m_data.UpdateMyItem(resItem);
			UpdateUI_Item(data.m_nItemUID);
			m_detail.UpdateUI();
			SetMyInfo();
			if(popupBuy != null) popupBuy.Hide();
		});
	}
	#endregion

	#region Set Model
	/// <summary>
	/// Sets the preview models to the last equipped rod, reel, lure and line IDs from EquipInfo.
	/// </summary>
	void SetLastEquipModel() {
		SetModelRod(EquipInfo.m_strLastRodID);
		SetModelReel(EquipInfo.m_strLastReelID);
		SetModelLure(EquipInfo.m_strLastLureID);
		SetModelLine(EquipInfo.m_strLastLineID);
	}

	/// <summary>
	/// Each preview slot has a shown model and a hidden earlier model ("Temp"). Asking again for
	/// the shown model does nothing. Asking for the hidden one brings it back, and anything else is
	/// loaded asynchronously.
	/// </summary>
	void SetModelReel(string reelid) {

		ItemReelData vData = GameData.GetItemReel(reelid);

		if(vData == null) {
			if (D.L) Debug.LogError(">>>>>>>>> Not Found ReelItem! reelid = "+reelid); 
			return;
		}

		// Reel models are matched by model name, not item ID, so reels that share a model reuse
		// the same object.
		string id = vData.m_strReelModel;
		GameObject goold = null;
		if (m_goShopModelReel != null) {
			if (m_goShopModelReel.name == id) {
				return;
			}
			goold = m_goShopModelReel;
		}
		bool isNew = true;
		// The old hidden model is reused or destroyed before being replaced below, so the slot
		// never holds two cached objects.
		if (m_goShopModelReelTemp != null) {
			if (m_goShopModelReelTemp.name == id) {
				m_goShopModelReel = m_goShopModelReelTemp;
				UnityUtil.SetLayerRecursively(m_goShopModelReel, UnityLayer.ShopModel);
				isNew = false;
			} else {
				Destroy(m_goShopModelReelTemp);
			}
		}
		if (isNew) {
			// The load finishes later, so the shown reel is replaced only in the callback; until
			// then the old one stays but on the Hide layer. A failed load leaves the field
			// pointing at the hidden old model.
			ItemLoader.LoadItem(this, id, delegate(ItemLoadResult result) {
				if (result.go) {
					m_goShopModelReel = result.go;
					m_goShopModelReel.name = id;
					m_goShopModelReel.transform.parent = m_tmShopModelReel;
					SetModelReelGoodPosition();
					UnityUtil.SetLayerRecursively(m_goShopModelReel, UnityLayer.ShopModel);
				}
			}, ItemLoader.ModelType.Reel);
		}
		// The model that was shown moves to the Hide layer and becomes the cached earlier model,
		// ready if the player switches back.
		if (goold != null) {
			UnityUtil.SetLayerRecursively(goold, UnityLayer.Hide);
			m_goShopModelReelTemp = goold;
		}
	}

	/// <summary>
	/// Works like SetModelReel, but rod models are matched by item ID, because the loaded object is
	/// renamed to the ID rather than the model name.
	/// </summary>
	void SetModelRod(string id) {
		GameObject goold = null;
		if (m_goShopModelRod != null) {
			if (m_goShopModelRod.name == id) {
				return;
			}
			goold = m_goShopModelRod;
		}
		bool isNew = true;
		ItemRodData vData = GameData.GetItemRod(id);
		if (m_goShopModelRodTemp != null) {
			if (m_goShopModelRodTemp.name == id) {
				m_goShopModelRod = m_goShopModelRodTemp;
				UnityUtil.SetLayerRecursively(m_goShopModelRod, UnityLayer.ShopModel);
				isNew = false;
			} else {
				Destroy(m_goShopModelRodTemp);
			}
		}
		if (isNew) {
			// vData is used without a null check, so the ID must be in the rod table.
			ItemLoader.LoadItem(this, vData.m_strModel, delegate(ItemLoadResult result) {
				if (result.go) {
					m_goShopModelRod = result.go;
					m_goShopModelRod.name = id;
					m_goShopModelRod.transform.parent = m_tmShopModelRod;
					SetModelRodGoodPosition();
					UnityUtil.SetLayerRecursively(m_goShopModelRod, UnityLayer.ShopModel);
				}
			}, ItemLoader.ModelType.Rod);
		}
		if (goold != null) {
			UnityUtil.SetLayerRecursively(goold, UnityLayer.Hide);
			m_goShopModelRodTemp = goold;
		}
	}




	/// <summary>
	/// The lure model comes from CreateModelLureIcon. Its callback may run at once when the cached
	/// model is reused; otherwise it runs after the icon loads.
	/// </summary>
	void SetModelLure(string id) {
		GameObject goold = null;
		if (m_goShopModelLure != null) {
			if (m_goShopModelLure.name == id) {
				return;
			}
			goold = m_goShopModelLure;
		}

		// 新しいモデルデータを作成
		CreateModelLureIcon(id, delegate(GameObject go) {
			m_goShopModelLure = go;
			m_goShopModelLure.transform.parent = m_tmShopModelLure;
			SetModelLureGoodPosition();
			UnityUtil.SetLayerRecursively(m_goShopModelLure, UnityLayer.ShopModel);
		});

		// 古いモデルを非表示に
		if (goold != null) {
			UnityUtil.SetLayerRecursively(goold, UnityLayer.Hide);
			m_goShopModelLureTemp = goold;
		}
	}

	/// <summary>
	/// Works like SetModelLure for the line slot, through CreateModelLineIcon.
	/// </summary>
	void SetModelLine(string id) {
		GameObject goold = null;
		if (m_goShopModelLine != null) {
			if (m_goShopModelLine.name == id) {
				return;
			}
			goold = m_goShopModelLine;
		}

		// 新しいモデルデータを作成
		CreateModelLineIcon(id, delegate(GameObject go) {
			m_goShopModelLine = go;
			m_goShopModelLine.transform.parent = m_tmShopModelLine;
			SetModelLineGoodPosition();
			UnityUtil.SetLayerRecursively(m_goShopModelLine, UnityLayer.ShopModel);
		});

		// 古いモデルを非表示に
		if (goold != null) {
			UnityUtil.SetLayerRecursively(goold, UnityLayer.Hide);
			m_goShopModelLineTemp = goold;
		}
	}





	/// <summary>
	/// Returns a reel object right away instead of through a callback. It reuses the cached model
	/// when its name matches the reel's model name, and otherwise destroys the cache and builds a
	/// new reel.
	/// </summary>
	GameObject CreateModelReel(string id) {
		ItemReelData vData = GameData.GetItemReel(id);
		id = vData.m_strReelModel;
		GameObject o;
		if (m_goShopModelReelTemp != null) {
			if (m_goShopModelReelTemp.name == id) {
				// 以前のモデルを再利用
				o = m_goShopModelReelTemp;
				// The cache field is cleared so the returned object cannot later be destroyed or
				// reused as the cached model.
				m_goShopModelReelTemp = null;
				return o;
			} else {
				Destroy(m_goShopModelReelTemp);
				m_goShopModelReelTemp = null;
			}
		}
		o = GameData.CreateReel(vData);
		return o;
	}
	/// <summary>
	/// Same as CreateModelReel for rods, but matched by item ID, and the rod data is only looked up
	/// when a new object must be built.
	/// </summary>
	GameObject CreateModelRod(string id) {
		GameObject o;
		if (m_goShopModelRodTemp != null) {
			if (m_goShopModelRodTemp.name == id) {
				// 以前のモデルを再利用
				o = m_goShopModelRodTemp;
				m_goShopModelRodTemp = null;
				return o;
			} else {
				Destroy(m_goShopModelRodTemp);
				m_goShopModelRodTemp = null;
			}
		}
		ItemRodData vData = GameData.GetItemRod(id);
		o = GameData.CreateRod(vData);
		return o;
	}

	/// <summary>
	/// Gives the lure icon object to func, either the cached one or a newly loaded icon named by ID
	/// and resized.
	/// </summary>
	void CreateModelLureIcon(string id, DelegateCreateModelComplete func) {
		if (m_goShopModelLureTemp != null) {
			if (m_goShopModelLureTemp.name == id) {
				// 以前のモデルを再利用
				GameObject tmp = m_goShopModelLureTemp;
				m_goShopModelLureTemp = null;
				func(tmp);
				return;
			} else {
				Destroy(m_goShopModelLureTemp);
				m_goShopModelLureTemp = null;
			}
		}
		ItemLoader.LoadIcon(this, id, delegate(IconLoadResult result) {
			// A failed load still calls func with an empty unnamed object, so callers always get
			// an object to place. Because it is unnamed, a later request for the same ID will not
			// match it and loads again.
			if (result.go == null) {
				func(new GameObject());
			} else {
				result.go.name = id;		
				UnityUtil.ResizeIcon (result.go, 20);
				func(result.go);
			}
		}, true);
	}

	#endregion

}
