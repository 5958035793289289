/*
 * Routes every action raised by the shop's item detail panel to its handler: close, equip, buy,
 * buy more, rod and reel upgrade, sell, repair, rod option reset, disassemble, evolution and lock.
 * Most branches build a popup, attach delegates for its buttons, and send a request through
 * PhpManager only after the user confirms. The server's reply then drives the refresh of the
 * detail panel (m_detail), the item list (ShowItem) and the player summary (SetMyInfo). State
 * shared across calls lives in fields such as m_popupUpgrade, m_bSpecialUpgradeTab, m_popupReset
 * and the two overlay animations m_aniDetail and m_aniBlackUpgrade. Several branches call OnEvent
 * again from a popup's close callback, so one event can run its handler twice or trigger the close
 * handler.
 */
using UnityEngine;

public partial class PopupShopV7Camera : MonoBehaviour, IPopupCamera
{
    /// <summary>
    /// data is the item shown in the detail panel. Exactly one branch runs per call, and any event
    /// not matched below is ignored. The `is` and `==` comparisons against ShopEvent constants
    /// behave the same here.
    /// </summary>
    public void OnEvent(ShopEvent evt, ShopItemData data)
    {
        if (evt is ShopEvent.DetailClose)
        {
            // During the in-game equip tutorial, closing the detail panel also advances or rewinds
            // the tutorial step. Outside that tutorial, a close only plays the sound and hides the
            // panel.
            if (UnityScene.IsInGame && UserInfo.eCurrInGameTutorial is UserInfo.InGameTutorialV2.InGameEquip)
            {
                if (D.L) Debug.Log("ShopEvent.DetailClose: " + UserInfo.eCurrInGameEquipTut);
                switch (UserInfo.eCurrInGameEquipTut)
                {
                    // Closing the panel at the Detail step moves the tutorial on to Select, shows
                    // both guide arrows and reopens the NPC tutorial dialog.
                    case UserInfo.InGameEquipTutorial.Detail:
                        UserInfo.eCurrInGameEquipTut = UserInfo.InGameEquipTutorial.Select;
                        m_tmArrow1.gameObject.SetActive(true);
                        m_tmArrow2.gameObject.SetActive(true);
                        m_InGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
                        break;
                    // Closing at the Buy step returns the tutorial to Detail, and the tutorial
                    // object redraws its guide UI to match.
                    case UserInfo.InGameEquipTutorial.Buy:
                        UserInfo.eCurrInGameEquipTut = UserInfo.InGameEquipTutorial.Detail;
                        Singleton<InGameProc>.Instance.m_TutorialObject.UpdateTutorialUIState();
                        break;
                    // At the Back step the close is swallowed. The early return skips the sound
                    // and the hide below, so the panel stays open.
                    case UserInfo.InGameEquipTutorial.Back:
                        if (D.L) Debug.Log("ShopEvent.DetailClose: " + UserInfo.eCurrInGameEquipTut);
                        return;
                }
            }

            // Reached by an ordinary close and by the Detail and Buy tutorial steps, which all end
            // with the panel hidden.
            SoundManager.Instance.PlayXButtonSound();
            m_aniDetail.Show(false);
        }
        else if (evt is ShopEvent.DetailEquip)
        {
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
            AchievementInfo.UpdateAchievementItem(data.m_strItemID);
            // Equip returns an array of item UIDs, and each one is redrawn in the list so that
            // items whose equip state changed show it.
            long[] arrEquip = UserInfo.Instance.Equip(data.m_nItemUID);

            foreach (var uid in arrEquip)
                UpdateUI_Item(uid);

            // The sub-equip quest marker is cleared before the detail panel redraws, so the redraw
            // no longer shows it.
            m_detail.SetSubEquipQuestItem(null);
            m_detail.UpdateUI();

            SetMyInfo();
            // Local state is saved first. Abilities are then recomputed from the new equipment,
            // and the server is told about the equip last.
            UserInfo.SaveNow();

            EquipInfo.ResetAbility();

            PhpManager.Instance.SendSimpleSReqSaveEquip();
        }
        else if (evt == ShopEvent.DetailBuyCash || evt == ShopEvent.DetailBuyGold)
        {
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
            // The flag passed to SendBuyItem is true only for the DetailBuyGold button and false
            // for DetailBuyCash. The completion callback does nothing.
            var isLuxury = evt == ShopEvent.DetailBuyGold;
            SendBuyItem(data, isLuxury, () => { });
        }
        else if (evt == ShopEvent.DetailGoShopUnlock)
        {
            OnShopUpgrade();
        }
        else if (evt == ShopEvent.DetailBuyPoint)
        {
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
            // Purchases paid with guild points go through their own request path,
            // SendBuyGuildItem.
            SendBuyGuildItem(data);
        }
        else if (evt == ShopEvent.DetailBuyMore)
        {
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
            var bIsCash = data.m_iCashPrice != 0;
            var bIsGold = data.m_iGoldPrice != 0;
            var nItemUID = data.m_nItemUID;

            var popupBuy = PopupShopBuyCamera.Instantiate();
            popupBuy.TitleName = "#BuyMoreButton";

            popupBuy.ItemID = data.m_strItemID;
            popupBuy.Grade = data.m_iGrade;
            // The count label shows the bundle size. For example, an m_iBuyCount of 10 shows
            // "x10".
            popupBuy.m_textCount.Text = $"x{data.m_iBuyCount}";
            popupBuy.ContentsText =
                Localization.Get("#S7_BuyItemQuestion", data.m_strName,
                    ShopInfo.GetGradeColorStrOnBright(data.m_iGrade));

            if (bIsGold) popupBuy.GoldPrice = data.m_iGoldPrice;
            if (bIsCash) popupBuy.CashPrice = data.m_iCashPrice;

            popupBuy.m_delegateHide = _ => { };
            // Close hides the popup. BuyCash and BuyGold call SendBuyItemMore with false and true
            // respectively, passing the popup along, and any other button type is ignored.
            popupBuy.m_delegateCommand = button_type =>
            {
                if (button_type == PopupShopBuyCamera.ButtonType.Close)
                {
                    popupBuy.Hide();
                }
                else if (button_type is PopupShopBuyCamera.ButtonType.BuyCash)
                {
                    SendBuyItemMore(data, false, popupBuy, () => { });
                }
                else if (button_type == PopupShopBuyCamera.ButtonType.BuyGold)
                {
                    SendBuyItemMore(data, true, popupBuy, () => { });
                }
            };
            popupBuy.ShowRequest();
        }
        else if (evt is ShopEvent.DetailUpgrade)
        {
            // Upgrading is only possible once the in-game tutorial has ended. Before that the
            // event is dropped without sound or feedback.
            if (UserInfo.eCurrInGameTutorial is not UserInfo.InGameTutorialV2.InGameTutorialEnd)
                return;
            var type = m_detail.m_data.m_strItemID;

            // The item kind is taken from m_detail.m_data, while names, levels and UID come from
            // data, so the two must describe the same item.
            if (GameData.IsRod(type))
            {
                SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

                // GetFirstEnter returns null while the help key has not been recorded yet. This is
                // how the upgrade help shows only on the first upgrade.
                var bExp = UserInfo.GetFirstEnter("special_upgrade_experience") is null;
                // The key is recorded before the dialog opens, and the dialog's close callback
                // calls OnEvent again with the same arguments. The second pass finds the key and
                // goes on to open the upgrade popup. Unlike the reel branch, this branch does not
                // set IsShowHelpUpgrade.
                if (bExp && !UserInfo.IsShowHelpUpgrade)
                {
                    UserInfo.Instance.AppendFirstEnter("special_upgrade_experience");
                    var ust = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left,
                        NpcType.Camilla, 0.75f);
                    var popup = PopupNpcDialogCamera.Instantiate();
                    popup.ShowCustomDialog("#Experience_UpgradeV2", ust);
                    popup.m_delegateClose = () => { OnEvent(evt, data); };
                    return;
                }

                ItemRodData item = GameData.GetItemRod(m_detail.m_data.m_strItemID);
                // The damage values before and after the upgrade are the totals at the current
                // level and at level + 1 for the same evolution grade. The popup shows them as old
                // and new values.
                var iDamageBefore = GameData.GetEvolutionTotalDamage(data.m_strItemID, data.m_iUpgrade,
                    data.m_iEvoGrade);
                var iDamageAfter = GameData.GetEvolutionTotalDamage(data.m_strItemID, data.m_iUpgrade + 1,
                    data.m_iEvoGrade);
                // All three prices are for reaching the next level, m_iUpgrade + 1, not for the
                // current level.
                var gold_price = GameData.GetUpgradeGoldPrice(item, data.m_iUpgrade + 1);
                var cash_price = GameData.GetUpgradeCashPrice(item, data.m_iUpgrade + 1);
                var ticket_price = GameData.GetUpgradeTicketCount(item, data.m_iUpgrade + 1);

                // When no gold, cash or ticket price is defined for the next level, the upgrade
                // popup is not opened at all.
                if (gold_price == 0 && cash_price == 0 && ticket_price == 0)
                    return;

                // The event discount is looked up by the current upgrade level, so InstanceList
                // needs an entry for each level from which an upgrade can start.
                EquipUpgradeEventInfo evInfo = EquipUpgradeEventInfo.InstanceList[data.m_iUpgrade];
                // The rate is a multiplier on the price. For example, a DiscountPercent of 20
                // gives (100 - 20) / 100 = 0.8, and 0 gives 1.0, meaning no discount.
                var fDCRate = (100 - evInfo.DiscountPercent) / 100f;
                var fTicketDCRate = (100 - evInfo.DiscountTicketPercent) / 100f;

                // The popup is kept in a field so that the delegates below and later upgrade
                // results can reach it. Each new upgrade event replaces it.
                m_popupUpgrade = PopupUpgradeV3Camera.Instantiate();
                m_popupUpgrade.m_data.IconPath = GameData.GetIconPath(item);
                m_popupUpgrade.m_data.ItemID = data.m_strItemID;
                m_popupUpgrade.m_data.ItemNameBefore =
                    GameData.LocalizationRodFullName(data.m_strItemID, data.m_iUpgrade, data.m_strRodOption, data.m_iEvoGrade);
                m_popupUpgrade.m_data.ItemNameAfter =
                    GameData.LocalizationRodFullName(data.m_strItemID, data.m_iUpgrade + 1, data.m_strRodOption, data.m_iEvoGrade);
                m_popupUpgrade.m_data.ItemDiffName = Localization.Get("#S7_MyInfo_RodDamage");
                m_popupUpgrade.m_data.ItemDiffOldVal = iDamageBefore;
                m_popupUpgrade.m_data.ItemDiffNewVal = iDamageAfter;
                m_popupUpgrade.m_data.DCRate = fDCRate;
                m_popupUpgrade.m_data.TicketDCRate = fTicketDCRate;
                m_popupUpgrade.m_data.GoldPrice = gold_price;
                m_popupUpgrade.m_data.CashPrice = cash_price;
                m_popupUpgrade.m_data.TicketPrice = ticket_price;
                m_popupUpgrade.m_data.ItemGrade = data.m_iGrade;
                m_popupUpgrade.m_data.ItemUpgradeCount = data.m_iUpgrade;
                m_popupUpgrade.m_data.RodOption = data.m_strRodOption;
                m_popupUpgrade.m_data.m_iMaker = data.m_iMaker;
                // Init restores the tab the player last used. The m_delHide handler below reads
                // the tab state back, so the next upgrade popup opens on the same tab.
                m_popupUpgrade.Init(m_bSpecialUpgradeTab);
                m_popupUpgrade.Show();
                m_popupUpgrade.m_delHide = () =>
                {
                    m_bSpecialUpgradeTab = m_popupUpgrade.GetSpecialUIState();
                    // Closing the popup also blocks input for 1 second.
                    PluginManager.LockInputTimer(1f);
                };

                // The handler receives the price type the player picked and, for ticket upgrades,
                // the UID of the ticket item to spend.
                m_popupUpgrade.m_delegateCommand = (ePriceType, nTicketUID) =>
                {
                    var bGold = ePriceType is PopupUpgradeV3Camera.UpgradePriceType.GOLD;
                    var bCash = ePriceType is PopupUpgradeV3Camera.UpgradePriceType.CASH;
                    // TICKET_AND_GOLD charges both tickets and gold, which is why the gold price
                    // below applies to bGold and to bTicket.
                    var bTicket = ePriceType is PopupUpgradeV3Camera.UpgradePriceType.TICKET_AND_GOLD;
                    var req = PhpManager.NewFishingReqBuyCashItem;
                    req.m_nItemUID = data.m_nItemUID;
                    req.m_iItemUpgrade = data.m_iUpgrade + 1;
                    // Discounted prices are rounded up. For example, 1000 × 0.8 = 800 stays 800,
                    // while 1001 × 0.8 = 800.8 becomes 801. Currencies the chosen type does not
                    // use are sent as 0.
                    req.m_iGoldPrice = (bGold || bTicket) ? Mathf.CeilToInt(gold_price * fDCRate) : 0;
                    req.m_iCashPrice = bCash ? Mathf.CeilToInt(cash_price * fDCRate) : 0;
                    req.m_iTicketPrice = bTicket ? Mathf.CeilToInt(ticket_price * fTicketDCRate) : 0;
                    if (bTicket)
                    {
                        req.m_nTicketUID = nTicketUID;
                        req.m_strAction = "UPGRADE_ITEM_TICKET";
                        // Ticket and cash upgrades send the option produced by UpgradeRodOption,
                        // while a gold upgrade sends the current option unchanged.
                        req.m_strItemAttr = GameData.UpgradeRodOption(data.m_strRodOption);
                    }
                    else
                    {
                        req.m_strItemAttr = bGold ? data.m_strRodOption : GameData.UpgradeRodOption(data.m_strRodOption);
                        req.m_strAction = "UPGRADE_ITEM";
                    }

                    // Cash and gold are checked on the client before any request is sent. On a
                    // shortfall the buy button is re-enabled so the player can choose again.
                    // Tickets are not checked here, and a shortage is reported by the server
                    // through its return code.
                    if (UserInfo.Data.m_iCash < req.m_iCashPrice)
                    {
                        Popup_BuyFail_NotEnoughCash();
                        m_popupUpgrade.ResetBuyBtnState();
                        return;
                    }

                    if (UserInfo.Data.m_iGold < req.m_iGoldPrice)
                    {
                        Popup_BuyFail_NotEnoughGold();
                        m_popupUpgrade.ResetBuyBtnState();
                        return;
                    }

                    // If the request is cancelled, only the buy button state is restored and the
                    // popup stays open.
                    PhpManager.Instance.SendRequestBuyCashItem(
                        "#ShopUpgradeLuxury", msg_custom: null,
                        new PhpManager.DelegatePacketCancel(() =>
                        {
                            m_popupUpgrade.ResetBuyBtnState();
                        }),

                        req, (FishingResBuyCashItem res) =>
                        {
                            // Each failure re-enables the buy button. The three known shortage
                            // codes get their own popup, and any other code shows the generic
                            // protocol error.
                            if (res.IsReturnFail)
                            {
                                m_popupUpgrade.ResetBuyBtnState();

                                if (res.IsReturn(FishingResBuyCashItem.ReturnCode_Fail_NotEnoughTicket))
                                    Popup_BuyFail_NotEnoughTicket();
                                else if (res.IsReturn(FishingResBuyCashItem.ReturnCode_Fail_NotEnoughCash))
                                    Popup_BuyFail_NotEnoughCash();
                                else if (res.IsReturn(FishingResBuyCashItem.ReturnCode_Fail_NotEnoughGold))
                                    Popup_BuyFail_NotEnoughGold();
                                else
                                    PopupCamera.ShowProtocolErrorMsg(res, "#BuyWaitFail");
                                return;
                            }

                            // These two checks only write debug logs. Their outcome changes
                            // nothing else.
                            if (req.m_iGoldPrice == 0)
                            {
                                if (D.L) Debug.Log("CheckLuxuryRodUpgrede");
                            }
                            else if (req.m_iCashPrice == 0)
                            {
                                if (D.L) Debug.Log("CheckNormalRodUpgrede");
                            }

                            if (D.L) Debug.Log("Upgrade Success");

                            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);
                            // The black overlay stays up while the result animation plays and is
                            // hidden in that animation's completion callback.
                            m_aniBlackUpgrade.Show(true);
                            // When the server reports a failed upgrade, the "after" name, damage,
                            // level and option are rewritten from the server's values before the
                            // fail animation plays. The popup therefore shows the level the item
                            // actually ended at, not the level that was attempted.
                            if (res.m_bItemUpgradeFail)
                            {
                                m_popupUpgrade.m_data.ItemNameAfter =
                                    GameData.LocalizationRodFullName(data.m_strItemID, res.m_iItemUpgrade, data.m_strRodOption, data.m_iEvoGrade);
                                var iEvolutionTotalDamageAfter =
                                    GameData.GetEvolutionTotalDamage(data.m_strItemID, res.m_iItemUpgrade, data.m_iEvoGrade);
                                m_popupUpgrade.m_data.ItemUpgradeCount = res.m_iItemUpgrade;
                                m_popupUpgrade.m_data.ItemDiffNewVal = iEvolutionTotalDamageAfter;
                                m_popupUpgrade.m_data.RodOption = res.m_strItemAttr;

                                m_popupUpgrade.UpgradeFailPlay(() =>
                                {
                                    // The item is re-read from UserInfo after the animation so
                                    // that the detail panel reflects the server's result.
                                    var item = UserInfo.Instance.GetItem(res.m_nItemUID);

                                    ShowItem();
                                    m_detail.SetSubUpgradeQuestItem(null);
                                    m_detail.m_data.UpdateMyItem(item);
                                    m_detail.UpdateUI();
                                    m_aniBlackUpgrade.Show(false);
                                });
                            }
                            else
                            {
                                m_popupUpgrade.Play(() =>
                                {
                                    var item = UserInfo.Instance.GetItem(res.m_nItemUID);
                                    ShowItem();
                                    m_detail.SetSubUpgradeQuestItem(null);
                                    m_detail.m_data.UpdateMyItem(item);
                                    m_detail.UpdateUI();
                                    m_aniBlackUpgrade.Show(false);
                                });
                            }

                            // Abilities are recomputed right away, without waiting for the
                            // animation. Quest progress is only counted while the tutorial-end
                            // state holds.
                            EquipInfo.ResetAbility();

                            if (UserInfo.eCurrInGameTutorial is UserInfo.InGameTutorialV2.InGameTutorialEnd)
                                QuestInfo.UpdateQuestItemUpgrade(data.m_strItemID);
                        });
                };
            }
            else if (GameData.IsReel(data.m_strItemID))
            {
                // Follows the same flow as the rod branch, except that the help flag is also set,
                // the item definition comes from data, no quest marker is cleared, and quest
                // progress depends on InGameInfo.IsTutorialMode.
                SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

                var bExp = UserInfo.GetFirstEnter("special_upgrade_experience") is null;
                if (bExp && !UserInfo.IsShowHelpUpgrade)
                {
                    UserInfo.Instance.AppendFirstEnter("special_upgrade_experience");
                    // Setting IsShowHelpUpgrade along with the first-enter key means either one
                    // alone is enough to skip the help dialog next time.
                    UserInfo.IsShowHelpUpgrade = true;
                    var ust = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left,
                        NpcType.Camilla, 0.75f);
                    var popup = PopupNpcDialogCamera.Instantiate();
                    popup.ShowCustomDialog("#Experience_UpgradeV2", ust);
                    popup.m_delegateClose = () => { OnEvent(evt, data); };
                    return;
                }

                // Reel names are also built with LocalizationRodFullName, using the same item ID,
                // level, option and evolution grade arguments as for rods.
                ItemReelData item = GameData.GetItemReel(data.m_strItemID);
                var iDamageBefore = GameData.GetEvolutionTotalDamage(data.m_strItemID, data.m_iUpgrade, data.m_iEvoGrade);
                var iDamageAfter = GameData.GetEvolutionTotalDamage(data.m_strItemID, data.m_iUpgrade + 1, data.m_iEvoGrade);
                var gold_price = GameData.GetUpgradeGoldPrice(item, data.m_iUpgrade + 1);
                var cash_price = GameData.GetUpgradeCashPrice(item, data.m_iUpgrade + 1);
                var ticket_price = GameData.GetUpgradeTicketCount(item, data.m_iUpgrade + 1);

                if (gold_price == 0 && cash_price == 0 && ticket_price == 0)
                    return;

                EquipUpgradeEventInfo evInfo = EquipUpgradeEventInfo.InstanceList[data.m_iUpgrade];
                var fDCRate = (100 - evInfo.DiscountPercent) / 100f;
                var fTicketDCRate = (100 - evInfo.DiscountTicketPercent) / 100f;

                // Logs the prices before any discount, only when D.L is set.
                if (D.L) Debug.LogError($"[original] gold_price : {gold_price}, cash_price : {cash_price}");

                m_popupUpgrade = PopupUpgradeV3Camera.Instantiate();
                m_popupUpgrade.m_data.IconPath = GameData.GetIconPath(item);
                m_popupUpgrade.m_data.ItemID = data.m_strItemID;
                m_popupUpgrade.m_data.ItemNameBefore =
                    GameData.LocalizationRodFullName(data.m_strItemID, data.m_iUpgrade, data.m_strRodOption, data.m_iEvoGrade);
                m_popupUpgrade.m_data.ItemNameAfter =
                    GameData.LocalizationRodFullName(data.m_strItemID, data.m_iUpgrade + 1, data.m_strRodOption, data.m_iEvoGrade);
                m_popupUpgrade.m_data.ItemDiffName = Localization.Get("#S7_MyInfo_RodDamage");
                m_popupUpgrade.m_data.ItemDiffOldVal = iDamageBefore;
                m_popupUpgrade.m_data.ItemDiffNewVal = iDamageAfter;
                m_popupUpgrade.m_data.DCRate = fDCRate;
                m_popupUpgrade.m_data.TicketDCRate = fTicketDCRate;
                m_popupUpgrade.m_data.GoldPrice = gold_price;
                m_popupUpgrade.m_data.CashPrice = cash_price;
                m_popupUpgrade.m_data.TicketPrice = ticket_price;
                m_popupUpgrade.m_data.ItemGrade = data.m_iGrade;
                m_popupUpgrade.m_data.ItemUpgradeCount = data.m_iUpgrade;
                m_popupUpgrade.m_data.RodOption = data.m_strRodOption;
                m_popupUpgrade.m_data.m_iMaker = data.m_iMaker;
                m_popupUpgrade.Init(m_bSpecialUpgradeTab);
                m_popupUpgrade.Show();
                m_popupUpgrade.m_delHide = () =>
                {
                    m_bSpecialUpgradeTab = m_popupUpgrade.GetSpecialUIState();
                    PluginManager.LockInputTimer(1f);
                };
                m_popupUpgrade.m_delegateCommand = (ePriceType, nTicketUID) =>
                {
                    var bGold = ePriceType is PopupUpgradeV3Camera.UpgradePriceType.GOLD;
                    var bCash = ePriceType is PopupUpgradeV3Camera.UpgradePriceType.CASH;
                    var bTicket = ePriceType is PopupUpgradeV3Camera.UpgradePriceType.TICKET_AND_GOLD;
                    var req = PhpManager.NewFishingReqBuyCashItem;
                    req.m_nItemUID = data.m_nItemUID;
                    req.m_iItemUpgrade = data.m_iUpgrade + 1;
                    // The same discount and round-up rule as for rods applies. For example, a
                    // ticket_price of 3 with a ticket rate of 0.5 gives 1.5, which is charged as 2
                    // tickets.
                    req.m_iGoldPrice = (bGold || bTicket) ? Mathf.CeilToInt(gold_price * fDCRate) : 0;
                    req.m_iCashPrice = bCash ? Mathf.CeilToInt(cash_price * fDCRate) : 0;
                    req.m_iTicketPrice = bTicket ? Mathf.CeilToInt(ticket_price * fTicketDCRate) : 0;
                    if (bTicket)
                    {
                        req.m_nTicketUID = nTicketUID;
                        req.m_strAction = "UPGRADE_ITEM_TICKET";
                        req.m_strItemAttr = GameData.UpgradeRodOption(data.m_strRodOption);
                    }
                    else
                    {
                        req.m_strItemAttr = bGold ? data.m_strRodOption : GameData.UpgradeRodOption(data.m_strRodOption);
                        req.m_strAction = "UPGRADE_ITEM";
                    }

                    // The local cash check runs before the gold check, so a player short of both
                    // sees only the cash popup.
                    if (UserInfo.Data.m_iCash < req.m_iCashPrice)
                    {
                        Popup_BuyFail_NotEnoughCash();
                        m_popupUpgrade.ResetBuyBtnState();
                        return;
                    }

                    if (UserInfo.Data.m_iGold < req.m_iGoldPrice)
                    {
                        Popup_BuyFail_NotEnoughGold();
                        m_popupUpgrade.ResetBuyBtnState();
                        return;
                    }

                    PhpManager.Instance.SendRequestBuyCashItem("#ShopUpgradeLuxury", msg_custom: null,
                        new PhpManager.DelegatePacketCancel(() =>
                        {
                            m_popupUpgrade.ResetBuyBtnState();
                        }),

                        req, (FishingResBuyCashItem res) =>
                        {
                            if (res.IsReturnFail)
                            {
                                m_popupUpgrade.ResetBuyBtnState();

                                if (res.IsReturn(FishingResBuyCashItem.ReturnCode_Fail_NotEnoughTicket))
                                    Popup_BuyFail_NotEnoughTicket();
                                else if (res.IsReturn(FishingResBuyCashItem.ReturnCode_Fail_NotEnoughCash))
                                    Popup_BuyFail_NotEnoughCash();
                                else if (res.IsReturn(FishingResBuyCashItem.ReturnCode_Fail_NotEnoughGold))
                                    Popup_BuyFail_NotEnoughGold();
                                else
                                    PopupCamera.ShowProtocolErrorMsg(res, "#BuyWaitFail");
                                return;
                            }

                            if (req.m_iGoldPrice == 0)
                            {
                                if (D.L) Debug.Log("CheckLuxuryReelUpgrede");
                            }
                            else if (req.m_iCashPrice == 0)
                            {
                                if (D.L) Debug.Log("CheckNormalReelUpgrede");
                            }

                            if (D.L) Debug.Log("Upgrade Success");

                            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);
                            m_aniBlackUpgrade.Show(true);

                            // On a failed upgrade the popup data is rewritten from the response
                            // before UpgradeFailPlay, exactly as in the rod branch.
                            if (res.m_bItemUpgradeFail)
                            {
                                m_popupUpgrade.m_data.ItemNameAfter =
                                    GameData.LocalizationRodFullName(data.m_strItemID, res.m_iItemUpgrade, data.m_strRodOption, data.m_iEvoGrade);
                                var iEvolutionTotalDamageAfter =
                                    GameData.GetEvolutionTotalDamage(data.m_strItemID, res.m_iItemUpgrade, data.m_iEvoGrade);
                                m_popupUpgrade.m_data.ItemUpgradeCount = res.m_iItemUpgrade;
                                m_popupUpgrade.m_data.ItemDiffNewVal = iEvolutionTotalDamageAfter;
                                m_popupUpgrade.m_data.RodOption = res.m_strItemAttr;

                                m_popupUpgrade.UpgradeFailPlay(() =>
                                {
                                    var item = UserInfo.Instance.GetItem(res.m_nItemUID);

                                    ShowItem();
                                    m_detail.m_data.UpdateMyItem(item);
                                    m_detail.UpdateUI();
                                    m_aniBlackUpgrade.Show(false);
                                });
                            }
                            else
                            {
                                m_popupUpgrade.Play(() =>
                                {
                                    var item = UserInfo.Instance.GetItem(res.m_nItemUID);
                                    ShowItem();
                                    m_detail.m_data.UpdateMyItem(item);
                                    m_detail.UpdateUI();
                                    m_aniBlackUpgrade.Show(false);
                                });
                            }

                            // Quest progress for reel upgrades is skipped while in tutorial mode.
                            if (InGameInfo.IsTutorialMode == false)
                                QuestInfo.UpdateQuestItemUpgrade(data.m_strItemID);
                        });
                };
            }
            else
            {
                // Items that are neither rods nor reels can't be upgraded. The attempt is only
                // logged and no popup opens.
                if (D.L) Debug.LogError(string.Empty + evt + ": can not upgrade, " + data.m_strItemID);
            }
        }
        else if (evt is ShopEvent.DetailSell)
        {
            string text = string.Empty;
            // The name is wrapped in its grade colour and followed by a white colour tag, so the
            // text after it is drawn white again.
            var itemName = ShopInfo.GetGradeColorStr(data.m_iGrade) + data.m_strName + "[#ffffff]";
            // Rods and reels use a message with the name and sell price, while lures and lines
            // also include the owned count. For an unknown type the text stays empty, but the sell
            // popup still opens.
            if (GameData.IsRod(data.m_strItemID))
            {
                text = Localization.Get("#S7_Sell_Rod", itemName, data.m_iSellGoldPrice);
            }
            else if (GameData.IsReel(data.m_strItemID))
            {
                text = Localization.Get("#S7_Sell_Rod", itemName, data.m_iSellGoldPrice);
            }
            else if (GameData.IsLure(data.m_strItemID))
            {
                text = Localization.Get("#S7_Sell_Count", itemName, data.m_iSellGoldPrice, data.m_iHaveCount);
            }
            else if (GameData.IsLine(data.m_strItemID))
            {
                text = Localization.Get("#S7_Sell_Count", itemName, data.m_iSellGoldPrice, data.m_iHaveCount);
            }
            else
            {
                if (D.L) Debug.LogError("ShopEvent.DetailSell fail: unknown type, itemid=" + data.m_strItemID);
            }

            var popup = PopupShopBuyCamera.Instantiate();
            popup.ItemID = data.m_strItemID;
            popup.Grade = data.m_iGrade;
            popup.TitleName = "#S7_Sell";
            popup.ContentsText = text;
            popup.GoldPrice = data.m_iSellGoldPrice;
            popup.m_delegateHide = _ =>
            {
            };
            // The popup's gold button acts as the sell confirmation, and any other button just
            // hides the popup.
            popup.m_delegateCommand = delegate (PopupShopBuyCamera.ButtonType b)
            {
                if (b is PopupShopBuyCamera.ButtonType.BuyGold)
                {
                    var req = new FishingReqSellItem();
                    req.m_nItemUID = data.m_nItemUID;
                    req.m_iSellGoldPrice = data.m_iSellGoldPrice;

                    // The server sells the item given by its UID at the price shown. The popup is
                    // hidden as soon as the reply arrives, whether or not the sale succeeded.
                    PhpManager.Instance.SendRequest(req, (FishingResSellItem res) =>
                    {
                        popup.Hide();

                        if (res.IsReturnFail)
                        {
                            PopupCamera.ShowProtocolErrorMsg(res);
                            return;
                        }

                        // On success the detail panel closes because the item is gone, and the
                        // list is redrawn.
                        m_aniDetail.Show(false);
                        ShowItem();
                        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSell);
                    });
                }
                else
                {
                    popup.Hide();
                }
            };
            popup.Show();
        }
        else if (evt == ShopEvent.DetailRepair)
        {
            var popup = PopupShopBuyCamera.Instantiate();
            popup.ItemID = data.m_strItemID;
            popup.Grade = data.m_iGrade;
            popup.TitleName = "#S7_Repair";
            // The body shows the coloured item name, then on a second line the question in grey
            // with the total repair price.
            popup.ContentsText =
                $"{ShopInfo.GetGradeColorStr(data.m_iGrade)}{data.m_strName}\n[#C8C8C8]{Localization.Get("#Repair_Question", data.m_iTotalRepairGoldPrice)}";
            popup.GoldPrice = data.m_iTotalRepairGoldPrice;
            popup.m_delegateHide = _ =>
            {
            };
            popup.m_delegateCommand = delegate (PopupShopBuyCamera.ButtonType b)
            {
                if (b is PopupShopBuyCamera.ButtonType.BuyGold)
                {
                    SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

                    var req = PhpManager.NewFishingReqBuyCashItem;
                    req.m_nItemUID = data.m_nItemUID;
                    // Repair reuses the cash-item purchase request: item count carries the maximum
                    // duration, and the action is REPAIR_ROD.
                    req.m_iItemCount = data.m_iMaxDuration;
                    req.m_iGoldPrice = data.m_iTotalRepairGoldPrice;
                    req.m_strAction = "REPAIR_ROD";

                    if (UserInfo.Data.m_iCash < req.m_iCashPrice)
                    {
                        Popup_BuyFail_NotEnoughCash();
                        return;
                    }

                    // The gold check blocks the request when the player can't pay the total repair
                    // price, and the popup stays open.
                    if (UserInfo.Data.m_iGold < req.m_iGoldPrice)
                    {
                        Popup_BuyFail_NotEnoughGold();
                        return;
                    }

                    PhpManager.Instance.SendRequestBuyCashItem(
                        "#S7_Repair", msg_custom: null, new PhpManager.DelegatePacketCancel(() => { }),
                        req, (FishingResBuyCashItem res) =>
                        {
                            popup.Hide();
                            if (res.IsReturnFail)
                            {
                                if (res.IsReturn(FishingResBuyCashItem.ReturnCode_Fail_NotEnoughCash))
                                    Popup_BuyFail_NotEnoughCash();
                                else if (res.IsReturn(FishingResBuyCashItem.ReturnCode_Fail_NotEnoughGold))
                                    Popup_BuyFail_NotEnoughGold();
                                else
                                    PopupCamera.ShowProtocolErrorMsg(res);
                                return;
                            }

                            // On success the duration is set to its maximum in the local data
                            // instead of being read back from the server, then the panels redraw.
                            data.m_iDuration = data.m_iMaxDuration;
                            m_detail.UpdateUI();
                            SetMyInfo();
                            ShowItem();
                            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSell);
                        });
                }
                else
                {
                    popup.Hide();
                }
            };
            popup.Show();
        }
        else if (evt == ShopEvent.DetailResetRodOption)
        {
            var bHasAdvTicket = false;
            var ticketUid = 0L;
            var ticketCount = 0;

            // The ticket lookup happens once, when the reset popup opens. The bHasAdvTicket
            // captured here decides what the ticket button does later.
            if (UserInfo.Instance.IsExists("Ie_9001_01"))
            {
                FishingItem ticket = UserInfo.Instance.FindItem("Ie_9001_01");
                ticketUid = ticket.m_nItemUID;
                ticketCount = ticket.m_iCount;
                bHasAdvTicket = true;
            }

            m_popupReset = PopupUpgradeResetV2Camera.Instantiate();
            // The reset popup gets the same data object that the detail panel shows.
            m_popupReset.m_data = m_detail.m_data;
            m_popupReset.Show();
            // Without a ticket, the ticket button offers a trip to the gacha screen. With one, it
            // asks for confirmation and calls RetryReset(data) only on yes.
            m_popupReset.m_delTicket = () =>
            {
                if (bHasAdvTicket == false)
                {
                    var popup = PopupUpgradeResetV2GoGachaCamera.Instantiate();
                    popup.m_delegateCommand = yes =>
                    {
                        if (yes)
                            UnityScene.GoGacha();
                    };
                    popup.Show();
                }
                else
                {
                    var popup = PopupCamera.InstantiateSimpleTitle(
                        "#IngameWarning", "#ShopResetItemAsk", null);
                    popup.m_delegateCommand = delegate (PopupCamera p, bool yes)
                    {
                        p.Hide();
                        if (yes)
                        {
                            RetryReset(data);
                        }
                    };
                    // The No button is moved to the Show_Input layer, and the Yes button is shown
                    // in red with the reset title as its label.
                    UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Show_Input);
                    popup.SetYesButtonRed();
                    popup.m_buttonYes.LocalizedText = "#ShopResetItemTitle";
                }
            };
            // The coupon path passes the isGold flag straight to NormalReset. No confirmation is
            // asked here.
            m_popupReset.m_delCoupon = isGold =>
            {
                if (D.L) Debug.Log("Coupon Reset. isGold=" + isGold);

                NormalReset(data, isGold);
            };
        }
        else if (evt == ShopEvent.DetailDisAssemble)
        {
            // All socket slots are in use when the owned socket item count reaches m_iSlotSocket.
            // For example, a limit of 20 with 20 items blocks disassembly.
            if (UserInfo.Data.m_iSlotSocket <= UserInfo.ListSocketItems.Count)
            {
                var popup = PopupCamera.Instantiate();
                popup.m_textContents.LocalizedText = "#PearlFullSlotMsg";
                popup.m_buttonYes.LocalizedText = "#PearlFullSlotOK";
                popup.m_delegateCommand = delegate (PopupCamera p, bool yes)
                {
                    p.Hide();

                    if (yes)
                    {
                        // The pearl bag flag is set before OnPearlBag(null) so that the pearl bag
                        // opens in the state that flag selects.
                        PearlTutInfo.Instance.m_bOpenPearlBag = true;
                        OnPearlBag(null);
                    }
                };
                popup.Show();
                return;
            }
            else
            {
                var popup = PopupCamera.Instantiate();
                popup.m_textTitle.LocalizedText = "#EquipDisAssemble";
                popup.m_textContents.LocalizedText = "#EquipDisAssemble_Info3";
                popup.SetTooltipString("#EquipDisAssemble_Help");

                popup.m_delegateHide = _ =>
                {
                };
                popup.m_delegateCommand = delegate (PopupCamera p, bool yes)
                {
                    if (yes)
                    {
                        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
                        popup.Hide();
                        // After confirmation the popup is hidden before the request is sent. The
                        // request identifies the item by both UID and item ID.
                        var req = new FishingReqItemDisassemble2();
                        req.m_nItemUID = data.m_nItemUID;
                        req.m_strItemID = data.m_strItemID;
                        PhpManager.Instance.SendRequest(req, (FishingResItemDisassemble2 res) =>
                        {
                            if (res.IsReturnFail)
                            {
                                // A failed disassembly shows an error, and dismissing it calls
                                // AccessViolation.
                                PopupCamera.ShowProtocolErrorMsg(res, "#ErrorMsg",
                                    new PopupDelegateAction(() =>
                                    {
                                        UserInfo.Instance.AccessViolation();
                                    }));
                                return;
                            }

                            m_aniBlackUpgrade.Show(true);

                            // The result popup's hide callback and its animation completion both
                            // send DetailClose back through OnEvent and refresh the list. This
                            // closes the detail panel for the disassembled item and runs the
                            // close-branch tutorial handling.
                            var popup_result = PopupEquipResolveCamera.Instantiate();
                            popup_result.disassembleItemInfo.ItemID = data.m_strItemID;
                            popup_result.m_delHide = () =>
                            {
                                OnEvent(ShopEvent.DetailClose, data);
                                ShowItem();
                            };
                            // The rewards from the response are handed to the result popup before
                            // Play, so the animation can list them.
                            popup_result.SetItemListData(res.m_listRewardItem.ToArray());
                            popup_result.Play(() =>
                            {
                                OnEvent(ShopEvent.DetailClose, data);
                                ShowItem();
                                popup_result.ShowItemListInfo();
                                m_aniBlackUpgrade.Show(false);
                            });
                        });
                    }
                    else
                    {
                        popup.Hide();
                    }
                };
                popup.Show();
            }
        }
        else if (evt is ShopEvent.DetailEvolution)
        {
            // delc opens the evolution popup. It runs directly when the evolution tutorial is
            // complete, and otherwise as the close callback of the tutorial dialog.
            var ust = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Camilla, 0.8f);
            PopupNpcDialogCamera.DelegateClose delc = () =>
            {
                var popup = PopupItemEvolutionCamera.Instantiate();
                popup.Init(data);
                popup.m_delEvolution = bSuccess =>
                {
                    if (bSuccess)
                    {
                        // When the evolved item is equipped, it is equipped again so that the
                        // neighbouring items, the summary, the save and the abilities all pick up
                        // its new stats.
                        if (UserInfo.Instance.IsEquip(data.m_nItemUID))
                        {
                            AchievementInfo.UpdateAchievementItem(data.m_strItemID);
                            long[] arrEquip = UserInfo.Instance.Equip(data.m_nItemUID);

                            foreach (var uid in arrEquip)
                                UpdateUI_Item(uid);

                            UpdateUI_Item(data.m_nItemUID);

                            m_detail.SetSubEquipQuestItem(null);
                            SetMyInfo();
                            UserInfo.SaveNow();

                            EquipInfo.ResetAbility();
                        }

                        m_detail.UpdateUI();
                        // The preview model is rebuilt for rods and reels, and other item kinds
                        // keep the current model.
                        if (GameData.IsRod(data.m_strItemID))
                            SetModelRod(data.m_strItemID);
                        else if (GameData.IsReel(data.m_strItemID))
                            SetModelReel(data.m_strItemID);
                    }

                    // The list is redrawn after every evolution result, whether or not it
                    // succeeded.
                    ShowItem();
                };
                popup.Show();
            };

            if (PopupItemEvolutionCamera.IsCompleteTutorial() == false)
            {
                var dial = PopupNpcDialogCamera.Instantiate();
                dial.ShowCustomDialog("#Evolution__TutorDesc", ust);
                dial.m_delegateClose = delc;
            }
            else
            {
                delc();
            }
        }
        else if (evt is ShopEvent.DetailLock)
        {
            var ust = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Camilla, 0.8f);
            PopupNpcDialogCamera.DelegateClose delc = () =>
            {
                PopupCamera popup = PopupCamera.Instantiate();
                // The texts depend on the item's current lock state: a locked item gets the unlock
                // prompt and an unlocked item gets the lock prompt.
                if (data.m_bLock)
                {
                    popup.m_textTitle.LocalizedText = "#Lock_UnlockPopupTitle";
                    popup.m_textContents.LocalizedText = Localization.Get("#Lock2_UnlockPopupDesc", ShopInfo.GetGradeColorStr(data.m_iGrade) + data.m_strName + "[#ffffff]");
                }
                else
                {
                    popup.m_textTitle.LocalizedText = "#Lock_RunPopupTitle";
                    popup.m_textContents.LocalizedText = Localization.Get("#Lock2_RunPopupDesc", ShopInfo.GetGradeColorStr(data.m_iGrade) + data.m_strName + "[#ffffff]");
                }

                popup.m_buttonYes.LocalizedText = "#ButtonOK";

                popup.m_delegateCommand = delegate (PopupCamera p, bool yes)
                {
                    popup.Hide();
                    if (yes)
                    {
                        var req = new FishingReqItemLock();
                        req.m_nItemUID = data.m_nItemUID;
                        req.m_strItemID = data.m_strItemID;
                        // The request asks for the opposite of the current lock state.
                        req.m_bLock = !data.m_bLock;
                        // Input stays locked while the request is in flight and is unlocked on
                        // both the failure path and the success path.
                        UIManager.SafeLockInput();
                        PhpManager.Instance.SendRequest(req, (FishingResItemLock res) =>
                        {
                            if (res.IsReturnFail)
                            {
                                PopupCamera.ShowProtocolErrorMsg(res);
                                UIManager.SafeUnlockInput();
                                return;
                            }

                            var item = UserInfo.Instance.GetItem(res.m_nItemUID);
                            // The effect and sound are chosen from the item's state as re-read
                            // after the server reply, not from the requested value.
                            if (item.m_bLock)
                            {
                                m_detail.m_ptcLockEffect.Play();
                                SoundManager.Instance.PlayUISound(UI_SOUND.ResultMark);
                            }
                            else
                            {
                                foreach (var ptc in m_detail.m_ptcUnlockEffect)
                                    ptc.Play();

                                SoundManager.Instance.PlayUISound(UI_SOUND.UsePearlPointEffect);
                            }

                            m_detail.m_data.UpdateMyItem(item);
                            m_detail.UpdateUI();
                            ShowItem();
                            UIManager.SafeUnlockInput();
                        });
                    }
                };
                popup.Show();
            };

            // On first use, the lock tutorial dialog is shown instead of the lock popup. Closing
            // it sends the EV_TUT_LOCK reward request, records that event ID as seen once the
            // reply arrives, and redraws the detail panel.
            if (PopupItemEvolutionCamera.IsCompleteMatTutorial() == false)
            {
                var dial = PopupNpcDialogCamera.Instantiate();
                dial.ShowCustomDialog("#Lock2_TutorDesc", ust);
                dial.m_delegateClose = () =>
                {
                    var req = new FishingReqEventReward();
                    req.m_strEventID = "EV_TUT_LOCK";
                    req.m_bDoNotSessionClear = true;
                    PhpManager.Instance.SendRequest(req, (FishingResEventReward res) =>
                    {
                        UserInfo.Instance.AppendFirstEnter(req.m_strEventID);
                        m_detail.UpdateUI();
                    });
                };
            }
            else
            {
                delc();
            }
        }
    }
}
