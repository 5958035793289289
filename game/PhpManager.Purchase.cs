/*
 * Sends in-app purchase completions and cash-priced item actions to the server as JSON, then
 * applies the reply to local user state and plays currency particle effects. Each request
 * coroutine locks input, builds a JSON request, appends the user's item and material lists, and
 * polls each frame until the SendSeqAfter callback delivers the raw reply. Replies then go through
 * CheckRetryFail, EndWeb2, CheckReturn and ProcWaitingAfter in that order. Local user and shop
 * data is overwritten only when the reply does not report failure, and the caller's callback runs
 * inside ProcResponseAfter. Cash-item requests may first pass a confirmation popup kept in
 * m_popupConfirm, and a second request is dropped while that popup is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/* 서버와 php 통신 */
internal partial class PhpManager : MonoBehaviour
{
    /// <summary>
    /// Reports a finished in-app purchase to the server and applies the reply. On success it
    /// updates cash, gold, gacha tickets, pearl flour, energy, the limited bonus package list and
    /// low-price store data. It then runs ProcResponseAfter, which invokes func, may end the
    /// EV_PACK1 event, and plays particles for the added currency.
    /// </summary>
    IEnumerator SendAfter(FishingReqPurchaseEnd3 req, FishingReqPurchaseEnd3.ResFunc func)
    {
        // The tap position is captured before input is locked and the network wait begins, so the
        // particles at the end spawn where the player tapped, not where input is at reply time.
        Vector3 gp_pos = GParticleCamera.LastInputPosition;

        UIManager.SafeLockInput();

        // Waits one frame after locking input so the lock is in place before the request is built.
        yield return null;

        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("item_id", req.m_strItemID);
        jreq.SetField("price", req.m_strPrice);
        jreq.SetField("title", req.m_strTitle);
        jreq.SetField("product_id", req.m_strProductID);
        // The receipt, signature, billing data and transaction ID are converted with
        // StringToBase64 before being added. The other purchase fields are sent as plain strings.
        jreq.SetField("google_receipt", PhpManagerUtil.StringToBase64(req.m_strGoogleReceipt));
        jreq.SetField("google_signature", PhpManagerUtil.StringToBase64(req.m_strGoogleSignature));
        jreq.SetField("lebi_billing", PhpManagerUtil.StringToBase64(req.m_strLeviBilling));
        jreq.SetField("transaction_id", PhpManagerUtil.StringToBase64(req.m_strTransactionID));
        jreq.SetField("market_id", req.m_strMarketID);
        // These are fixed values sent with every purchase request; the platform code is always "A"
        // here.
        jreq.SetField("game_index", "2414");
        jreq.SetField("app_id", "YOUR_APP_ID");
        jreq.SetField("platform", "A"); // A Android / I IoS
        jreq.SetField("device_name", SystemInfo.deviceModel);
        jreq.SetField("os_version", SystemInfo.operatingSystem);
        jreq.SetField("use_test", false);

        // first_buy_cash is true only when EV_PACK1 has an end time and the current local time is
        // before it. For example, an hour before the end time it is true; with no end time found,
        // or after it, it stays false.
        bool first_buy_cash = false;
        System.DateTime endDate;
        if (EventInfo.GetEventEndDateTime("EV_PACK1", out endDate))
        {
            if (System.DateTime.Now < endDate)
            {
                first_buy_cash = true;
            }
        }
        jreq.SetField("first_buy_cash", first_buy_cash);    // 처음인가?

        // The user's item list and material list are written into jreq before sending. Each is
        // awaited, so both are present when SendSeqAfter starts.
        yield return StartCoroutine(SetUserItemListAfter(jreq));
        yield return StartCoroutine(SetUserMaterialListAfter(jreq));

        string webres = null;
        bool snding = true;
        // SendSeqAfter runs as its own coroutine. Its callback stores the raw reply and clears
        // snding, and the loop below yields one frame at a time until that happens.
        StartCoroutine(SendSeqAfter(jreq, (string webres1) =>
        {
            webres = webres1;

            snding = false;
        }) );
        while (snding)
            yield return null;

        // Input is unlocked before any reply handling, so the retry-failure, error and success
        // paths all leave input unlocked.
        UIManager.SafeUnlockInput();

        // On a retry failure, CheckRetryFailAfter takes over and this coroutine ends without
        // calling func.
        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;

        // When EndWeb2 rejects the reply, func still gets a fresh response object whose only set
        // value is return code 200. Nothing from the reply is parsed.
        if (EndWeb2(webres, out webtext) == false)
        {
            FishingResPurchaseEnd3 res_err = (FishingResPurchaseEnd3)req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }

        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];

        // code stays -1 when the result object has no "code" key. The message is read either way
        // and both are passed to CheckReturn.
        int code = -1;
        if (jresult.IsExists("code"))
        {
            code = jresult["code"].safeInt;
        }
        string message = jresult["message"].safeStr;

        CheckReturn(req, code, message);

        // ProcWaitingAfter is awaited before the response object is built, so its work on jres
        // finishes first.
        yield return StartCoroutine(ProcWaitingAfter(jres));

        FishingResPurchaseEnd3 res = (FishingResPurchaseEnd3)req.NewRes;

        // Common fields are filled by SetCommonRes first, then the purchase-specific ones are set
        // from the same res object.
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        res.m_iCash = jres["cash"].safeInt;
        res.m_iGold = jres["gold"].safeInt;
        res.m_strPurchaseItemID = jres["item_id"].safeStr;
        res.m_iAddCash = jres["add_cash"].safeInt;
        res.m_iAddGold = jres["add_gold"].safeInt;
        res.m_iDailyStoreLeftCount = jres["left_buy_count"].safeInt;
        res.m_strTransactionID = jres["transaction_id"].safeStr;
        
        // Gacha ticket counts are read for every reply but written to UserInfo only in the success
        // branch below.
        int iGachaTicket = jres["gacha"].safeInt;
        int iGachaGoldTicket = jres["gacha_gold"].safeInt;
        int iGachaCashTicket = jres["gacha_cash"].safeInt;

        if (res.IsReturnFail == false)
        {
            bool bNewMail = jres["reward_mail"].safeBool;
            // The mail flag is only raised here, never cleared. If mail is already known to exist,
            // a reply with reward_mail false leaves it set.
            if (UserInfo.IsMailExists == false)
            {
                UserInfo.IsMailExists = bNewMail;
            }
            if (bNewMail != false)
            {
                PopupCamera.InstantiateSendItemByMail();
            } // 메일 touch icon performance

            PackageSpecialData.Reflash(jres);

            // Cash, gold, gacha and pearl values are replaced with the server's totals, not
            // adjusted by the added amounts, and UserInfo.Save is called after them. The energy,
            // bonus package and low-price store updates further down come after that Save call.
            UserInfo.Data.m_iCash = res.m_iCash;
            UserInfo.Data.m_iGold = res.m_iGold;

            UserInfo.Data.m_iGachaTicket = iGachaTicket;
            UserInfo.Data.m_iGachaGoldTicket = iGachaGoldTicket;
            UserInfo.Data.m_iGachaCashTicket = iGachaCashTicket;

            UserInfo.Data.m_iGachaGoldPearlTicket = jres["gacha_pearl_normal"].safeInt;
            UserInfo.Data.m_iGachaCashPearlTicket = jres["gacha_pearl_premium"].safeInt;

            // Pearl flour is set only when the key is present, so a reply without it leaves the
            // stored value untouched.
            if (jres.IsExists("pearl_flour"))
                UserInfo.SetPearlFlour(jres["pearl_flour"].safeInt);

            UserInfo.Save();
            // The gold achievement gets the new total gold, and only when this purchase added a
            // positive amount.
            if (res.m_iAddGold > 0)
            {
                AchievementInfo.UpdateAchievementGold(UserInfo.Data.m_iGold);
            }

            // Energy is updated only when both the amount and the seconds-left value are present.
            // SetEnergyData gets the seconds, then RefreshEnergy runs.
            if (jres.IsExists("energy") && jres.IsExists("energy_left_time"))
            {
                int iEnergy = jres["energy"].safeInt;
                int iEnergySecond = jres["energy_left_time"].safeInt;

                UserInfo.Data.m_iEnergy = iEnergy;
                UserInfo.Instance.SetEnergyData(iEnergySecond);
                UserInfo.Instance.RefreshEnergy();
            }

            // The bonus package list is emptied on every successful reply, even when
            // limited_inapp_package is absent, so entries from an earlier reply do not survive.
            InappCashBonusInfo.InstanceList.Clear();
            if (jres.IsExists("limited_inapp_package"))
            {
                JSONObject jitem = jres["limited_inapp_package"];
                if (jitem.IsExists("bonus_package"))
                {
                    JSONObject jbonus_package = jitem["bonus_package"];
                    
                    InappCashBonusInfo.LeftTime = jbonus_package["left_time"].safeLong;
                    InappCashBonusInfo.MaxCount = jbonus_package["limit_count"].safeInt;
                    InappCashBonusInfo.CurrnetCount = jbonus_package["left_count"].safeInt;

                    // Each inapp_list entry becomes one InappCashBonusInfo with its own item list,
                    // rebuilt from item_list in reply order.
                    foreach (JSONObject jitem2 in safeList(jbonus_package["inapp_list"]))
                    {
                        InappCashBonusInfo info = new InappCashBonusInfo();
                        info.ItemID = jitem2["product_id"].safeInt;
                        info.Order = jitem2["order"].safeInt;
                        info.EventName = jitem2["event"].safeStr;
                        info.PriceEN = jitem2["price_en"].safeStr;
                        info.PriceKO = jitem2["price_ko"].safeStr;
                        info.PriceJP = jitem2["price_jp"].safeStr;
                        info.ItemList.Clear();
                        foreach (JSONObject jitem3 in safeList(jitem2["item_list"]))
                        {
                            InappCashBonusItemInfo iteminfo = new InappCashBonusItemInfo();
                            iteminfo.ItemID = jitem3["id"].safeStr;
                            iteminfo.IconName = jitem3["icon"].safeStr;
                            iteminfo.Count = jitem3["count"].safeInt;
                            info.ItemList.Add(iteminfo);
                        }
                        InappCashBonusInfo.InstanceList.Add(info);
                    }
                    // Sort runs only with two or more entries; a list with zero or one entry is
                    // left in reply order.
                    if (1 < InappCashBonusInfo.InstanceList.Count)
                        InappCashBonusInfo.Sort();
                }
            }

            LowPriceStoreData.Parse(jres, bUpdate:true);
        }
        

        // func runs inside the ProcResponseAfter callback. The event end and particle effects
        // below wait until that coroutine completes.
        yield return StartCoroutine(this.ProcResponseAfter<FishingResPurchaseEnd3>(res, jres, () =>
        {
            func(res);
        }));

        // After a purchase that added cash, EV_PACK1 is ended if it is still running. The time
        // check is the same one used to set first_buy_cash, re-evaluated after the reply.
        if (res.m_iAddCash > 0)
        {
            if (EventInfo.GetEventEndDateTime("EV_PACK1", out endDate))
            {
                if (System.DateTime.Now < endDate)
                {
                    EventInfo.EndEvent("EV_PACK1");
                }
            }
        }

        GParticleCamera.PlayCash(res.m_iAddCash, gp_pos);
        GParticleCamera.PlayGold(res.m_iAddGold, gp_pos);
        // Energy particles play only when add_energy is positive. Cash and gold particles are
        // played unconditionally with the added amounts.
        int addEnergy = jres["add_energy"].safeInt;
        if (0 < addEnergy)
        {
            GParticleCamera.PlayEnergy(addEnergy, gp_pos);
        }
    }

    /// <summary>
    /// A null title sends at once with no confirmation popup. delCancel is called only when the
    /// player answers no in the popup.
    /// </summary>
    public void SendRequestBuyCashItem(string title, // title == null 이면 인앱캐쉬 구매시 무조건 구매
        string msg_custom, DelegatePacketCancel delCancel, 
        FishingReqBuyCashItem req, FishingReqBuyCashItem.ResFunc func)
    {
        // 인앱캐쉬 구매 확인창이 있는 경우에 세부적 제어를 할 수 있도록 delCancel 콜백 메소드 추가
        SendRequest(req, func, delCancel, msg_custom, title);
    }

    private void SendRequest(FishingReqBuyCashItem req, FishingReqBuyCashItem.ResFunc func, DelegatePacketCancel delCancel, string msg_custom, string title)
    {
        // The purchase is sent directly when the cash price is zero or negative, or when title is
        // null. Otherwise a confirmation popup is shown. For example, a price of 50 with a
        // non-null title shows the "#ConsumeCashDesc" text localized with 50.
        if (req.m_iCashPrice <= 0 || title == null) // title == null 무조건 구매
        {
            StartCoroutine(SendAfter(req, func));
        }
        else
        {
            // Only one confirmation popup can be pending. While m_popupConfirm is set, this call
            // returns without sending and without calling func or delCancel.
            if (m_popupConfirm != null)
                return;
            string msg = string.Empty;
            // A custom message key replaces the default price text entirely.
            if (msg_custom != null)
            {
                msg = Localization.Get(msg_custom);
            }
            else
            {
                msg = Localization.Get("#ConsumeCashDesc", req.m_iCashPrice);
            }

            m_popupConfirm = PopupCamera.Instantiate();
            m_popupConfirm.m_textContents.LocalizedText = msg;

            m_popupConfirm.m_textTitle.LocalizedText = (title != null) ? title : string.Empty;

            m_popupConfirm.m_delegateHide = (PopupCamera a) =>    { };// 아무것도 동작 안함, 창 닫힘
            // The popup is hidden before acting on the answer. m_popupConfirm is cleared
            // afterwards so the next request can open a new popup.
            m_popupConfirm.m_delegateCommand = (PopupCamera popup, bool yes) =>
            {
                popup.Hide();

                if (yes == true)
                {
                    StartCoroutine(SendAfter(req, func));
                }
                else
                {
                    if (delCancel != null)
                        delCancel();
                }
                m_popupConfirm = null;
            };
            m_popupConfirm.Show();
        }
    }

    // --SendRequest 와 같은 패턴. 단, 캐쉬 체크, 차감을 하지 않음.
    public void SendReqBuyCashItem_SkipCheckCash(FishingReqBuyCashItem req, FishingReqBuyCashItem.ResFunc func)
    {
        // Goes straight to SendAfter, bypassing the price and title checks and the confirmation
        // popup in SendRequest.
        StartCoroutine(SendAfter(req, func));
    }

    /// <summary>
    /// Sends one cash, gold or ticket-priced action and applies the reply. What changes locally
    /// depends on the action string: socket upgrade, clear and swap, ticket-based item upgrade,
    /// socket slot purchase, and retry. It shows the loading indicator alongside the input lock and
    /// ends by playing particles for prices spent and amounts gained.
    /// </summary>
    IEnumerator SendAfter(FishingReqBuyCashItem req, FishingReqBuyCashItem.ResFunc func)
    {
        Vector3 gp_pos = GParticleCamera.LastInputPosition;

        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();

        yield return null;

        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("item_id", req.m_strItemID);
        jreq.SetField("cash_price", req.m_iCashPrice);
        jreq.SetField("gold_price", req.m_iGoldPrice);
        jreq.SetField("ticket_price", req.m_iTicketPrice);
        jreq.SetField("action", req.m_strAction);
        jreq.SetField("item_uid", req.m_nItemUID);
        jreq.SetField("item_attr", req.m_strItemAttr);
        jreq.SetField("item_count", req.m_iItemCount);
        jreq.SetField("item_upgrade", req.m_iItemUpgrade);
        // item_max_count is always sent as 0.
        jreq.SetField("item_max_count", 0); // 백엔드에서 처리하자.
        jreq.SetField("aqua_id", req.m_strAquaID);
        jreq.SetField("aqua_size", req.m_iAquaSize);
        jreq.SetField("aqua_upgrade", req.m_iAquaUpgrade);
        jreq.SetField("add_energy", req.m_iAddEnergy);
        jreq.SetField("aquatouch_user_uid", req.m_nAquaTouchUserUID);
        jreq.SetField("equip_item_uid", req.m_nEquipItemUID);
        // The socket slot size comes from UserInfo, which a BUY_SOCKET_INVENSLOT reply updates
        // further down.
        jreq.SetField("socket_slot_size", UserInfo.Data.m_iSlotSocket);

        // For UPGRADE_ITEM_TICKET the ticket's UID goes into use_item_uid; every other action
        // sends m_nUseItemUID under that key.
        if (req.m_strAction == "UPGRADE_ITEM_TICKET")
        {
            jreq.SetField("use_item_uid", req.m_nTicketUID);
        }
        else
        {
            jreq.SetField("use_item_uid", req.m_nUseItemUID);
        }
        jreq.SetField("old_gold_price", req.m_iOriginalGoldPrice);
        jreq.SetField("old_cash_price", req.m_iOriginalCashPrice);

        // upgrade_material is added only when at least one material socket item is listed, with
        // one child object appended per entry.
        if (0 < req.m_listMaterialSocketItemInfo.Count)
        {
            JSONObject jlist = JSONObject.arr;
            foreach (EquipSocketItemInfo socketiteminfo in req.m_listMaterialSocketItemInfo)
            {
                JSONObject jchild = JSONObject.obj;
                jchild.l = socketiteminfo.m_nSocketItemUID;
                jlist.Add(jchild);
            }
            jreq.SetField("upgrade_material", jlist);
        }
        
        jreq.SetField("contest_fish_cancel", req.m_bContestFishCancel);           // 타임어택 포기


        yield return StartCoroutine(SetUserItemListAfter(jreq));
        yield return StartCoroutine(SetUserMaterialListAfter(jreq));
        // Only RETRY requests carry the battle-mode flag and the equipment data added by
        // SetUserEquip2After.
        if (req.m_strAction == "RETRY")
        {
            jreq.SetField("is_battle_mode", InGameInfo.IsBattleMode);
            yield return StartCoroutine(SetUserEquip2After(jreq));
        }

        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, (string webres1) =>
        {
            webres = webres1;
            snding = false;
        }) );

        while (snding) yield return null;

        UIManager.SafeUnlockInput();
        // The loading indicator is hidden together with the input unlock, before the retry, error
        // and success paths split.
        PluginManager.Instance.HideLoading();

        if (CheckRetryFail())  { StartCoroutine(CheckRetryFailAfter()); yield break; }

        string webtext;

        // Same failure handling as the purchase request: func receives a new response with return
        // code 200 and nothing parsed.
        if (EndWeb2(webres, out webtext) == false)
        {
            FishingResBuyCashItem res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }

        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];

        int code = -1;
        if (jresult.IsExists("code"))
        {
            code = jresult["code"].safeInt;
        }
        string message = jresult["message"].safeStr;

        CheckReturn(req, code, message);

        yield return StartCoroutine(ProcWaitingAfter(jres));

        FishingResBuyCashItem res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        res.m_strItemID = jres["item_id"].safeStr;
        res.m_strAquaID = jres["aqua_id"].safeStr;
        res.m_iAquaSize = jres["aqua_size"].safeInt;
        res.m_iCash = jres["cash"].safeInt;
        res.m_iGold = jres["gold"].safeInt;
        res.m_strItemID = jres["item_id"].safeStr;
        res.m_nItemUID = jres["item_uid"].safeLong;
        res.m_strItemAttr = jres["item_attr"].safeStr;
        res.m_iItemCount = jres["item_count"].safeInt;
        res.m_iItemUpgrade = jres["item_upgrade"].safeInt;
        res.m_iBoosterLeft = jres["booster_left"].safeInt;
        res.m_strAction = jres["action"].safeStr;
        res.m_iUseItemCount = jres["use_item_count"].safeInt;
        res.m_bItemUpgradeFail = jres["item_upgrade_fail"].safeBool;
        res.m_iSlotSize = jres["slot_size"].safeInt;
        
        res.m_nSocketItemUID = jres["socket_item_uid"].safeLong;
        res.m_strSocketItemID = jres["socket_item_id"].safeStr;
        res.m_iSocketItemGrade = jres["socket_item_grade"].safeInt;
        res.m_iSocketItemExp = jres["socket_item_exp"].safeInt;
        res.m_strSocketItemAttr = jres["socket_item_attr"].safeStr;
        res.m_strOldSocketItemAttr = jres["socket_old_item_attr"].safeStr;
        res.m_nTargetItemUID = jres["socket_item_uid"].safeLong;
        res.m_strTargetItemID = jres["socket_item_id"].safeStr;

        // Prices and added amounts are kept in locals for the particle effects at the end. Those
        // effects run after ProcResponseAfter for any parsed reply, whether it reports failure or
        // not.
        int iGoldPrice = jres["gold_price"].safeInt;
        int iCashPrice = jres["cash_price"].safeInt;
        int iAddEnergy = jres["add_energy"].safeInt;
        int iAddGold = jres["add_gold"].safeInt;
        int iAddCash = jres["add_cash"].safeInt;
        res.m_bNewMail = jres["reward_mail"].safeBool;

        if (res.IsReturnFail == false)
        {

            JSONObject jitem2 = null;
            // Gold and cash are replaced with the server totals before any action-specific
            // handling.
            UserInfo.Data.m_iGold = res.m_iGold;
            UserInfo.Data.m_iCash = res.m_iCash;
            // The branch is chosen by the action field in the reply, not the request. The mail
            // keyword switch and the RETRY reset below use req.m_strAction instead.
            if (jres["action"].safeStr == "SOCKET_UPGRADE")
            {
                // The upgraded pearl takes its new item ID, grade, exp and attribute from the
                // top-level socket fields of the reply. Every UID in upgrade_material is then
                // removed from the user's pearls. When the upgraded pearl is not found, the error
                // is logged and the materials are left in place.
                EquipSocketItemInfo upgradedPearl = UserInfo.GetUserPearlItem(res.m_nSocketItemUID);
                if (upgradedPearl == null)
                {
                    if (D.L) Debug.LogError("Invalid upgraded socket UID. uid=" + res.m_nSocketItemUID);
                }
                else
                {
                    upgradedPearl.m_strItemID = res.m_strSocketItemID;
                    upgradedPearl.m_iGrade = res.m_iSocketItemGrade;
                    upgradedPearl.m_iExp = res.m_iSocketItemExp;
                    upgradedPearl.m_strAttr = res.m_strSocketItemAttr;

                    // 강화에 사용된 진주 처리
                    if (jres.IsExists("upgrade_material"))
                    {
                        foreach (JSONObject jsonUID in safeList(jres["upgrade_material"]))
                        {
                            long uid = jsonUID.safeLong;
                            UserInfo.RemoveUserPearlItem(uid);
                        }
                    }
                }
                // Ability values are reset whether or not the upgraded pearl was found.
                EquipInfo.ResetAbility();
            }
            else if (jres["action"].safeStr == "SOCKET_CLEAR")
            {
                // updated_socket refreshes the stored pearl named by its socket_item_uid,
                // including its target item, item ID, attribute, count, grade and exp.
                if (jres.IsExists("updated_socket"))
                {
                    jitem2 = jres["updated_socket"];
                    long nSocketItemUID = jitem2["socket_item_uid"].safeLong;
                    EquipSocketItemInfo info = UserInfo.GetUserPearlItem(nSocketItemUID);
                    if (info == null)
                    {
                        if (D.L) Debug.LogError("( SOCKET_CLEAR ) Invalid upgraded socket UID. uid=" + nSocketItemUID);
                    }
                    else
                    {
                        info.m_nTargetItemUID = jitem2["target_item_uid"].safeLong;
                        info.m_strItemID = jitem2["item_id"].safeStr;
                        info.m_strAttr = jitem2["attribute"].safeStr;
                        info.m_iCount = jitem2["count"].safeInt;
                        info.m_iGrade = jitem2["grade"].safeInt;
                        info.m_iExp = jitem2["exp"].safeInt;
                    }
                }
                // socket_equip_info rebuilds the target item's socket list from equip_item_list.
                // ClearEquipUserPearlItem runs first, before the item lookup. UIDs not found among
                // the user's pearls are skipped.
                if (jres.IsExists("socket_equip_info"))
                {
                    jitem2 = jres["socket_equip_info"];
                    long nTargetItemUID = jitem2["target_item_uid"].safeLong;
                    FishingItem fishingitem = UserInfo.Instance.GetItem(nTargetItemUID);
                    UserInfo.ClearEquipUserPearlItem(nTargetItemUID);
                    if (fishingitem == null)
                    {
                        if (D.L) Debug.LogError("( SOCKET_CLEAR ) Invalid upgraded fishingitem UID. uid=" + nTargetItemUID);
                    }
                    else
                    {
                        fishingitem.m_listSocketItemInfo.Clear();
                        foreach (JSONObject jsonUID in safeList(jitem2["equip_item_list"]))
                        {
                            long uid = jsonUID.safeLong;
                            EquipSocketItemInfo socketiteminfo = UserInfo.GetUserPearlItem(uid);
                            if (socketiteminfo == null)
                            {
                                continue;
                            }
                            socketiteminfo.m_nTargetItemUID = nTargetItemUID;
                            fishingitem.m_listSocketItemInfo.Add(socketiteminfo);
                        }
                        // Only the first slot whose UID equals the reply's top-level
                        // socket_item_uid is emptied by setting it to 0. For example, slots [11,
                        // 22, 22] with UID 22 become [11, 0, 22].
                        for (int i = 0; i < fishingitem.m_listSocketSlotInfo.Count; i++)
                        {
                            if (fishingitem.m_listSocketSlotInfo[i].m_nUID == res.m_nSocketItemUID)
                            {
                                fishingitem.m_listSocketSlotInfo[i].m_nUID = 0L;
                                break;
                            }
                        }
                    }
                }
                EquipInfo.ResetAbility();
            }
            else if (jres["action"].safeStr == "SOCKET_SWAP")
            {
                // 모든 정보를 갱신하고
                if (jres.IsExists("clear_socket"))
                {
                    // clear_socket refreshes the pearl being taken out, updating target item,
                    // attribute, count, grade and exp. Unlike equip_socket below, its item ID is
                    // not changed.
                    JSONObject jitem = jres["clear_socket"];
                    EquipSocketItemInfo equipSocketItem = UserInfo.GetUserPearlItem(jitem["socket_item_uid"].safeLong);
                    if (equipSocketItem == null)
                    {
                        if (D.L) Debug.LogError("( SOCKET_SWAP ) Invalid upgraded socket UID. uid=" + jitem["socket_item_uid"].safeLong);
                    }
                    else
                    {
                        equipSocketItem.m_nTargetItemUID = jitem["target_item_uid"].safeLong;
                        equipSocketItem.m_strAttr = jitem["attribute"].safeStr;
                        equipSocketItem.m_iCount = jitem["count"].safeInt;
                        equipSocketItem.m_iGrade = jitem["grade"].safeInt;
                        equipSocketItem.m_iExp = jitem["exp"].safeInt;
                    }
                }
                // The pearl being put in is updated only when it exists among the user's pearls; a
                // missing one is skipped without logging.
                if ((jitem2 = jres["equip_socket"]) != null)
                {
                    long nSocketItemUID = jitem2["socket_item_uid"].safeLong;
                    EquipSocketItemInfo info = UserInfo.GetUserPearlItem(nSocketItemUID);
                    if (info != null)
                    {
                        info.m_nTargetItemUID = jitem2["target_item_uid"].safeLong;
                        info.m_strItemID = jitem2["item_id"].safeStr;
                        info.m_strAttr = jitem2["attribute"].safeStr;
                        info.m_iCount = jitem2["count"].safeInt;
                        info.m_iGrade = jitem2["grade"].safeInt;
                        info.m_iExp = jitem2["exp"].safeInt;
                    }
                }
                
                // 덮어씌운다.
                if (jres.IsExists("socket_equip_info"))
                {
                    jitem2 = jres["socket_equip_info"];
                    long nTargetItemUID = jitem2["target_item_uid"].safeLong;
                    FishingItem fishingitem = UserInfo.Instance.GetItem(nTargetItemUID);
                    UserInfo.ClearEquipUserPearlItem(nTargetItemUID);
                    if (fishingitem == null)
                    {
                        if (D.L) Debug.LogError("( SOCKET_SWAP ) Invalid upgraded fishingitem UID. uid=" + nTargetItemUID);
                    }
                    else
                    {
                        fishingitem.m_listSocketItemInfo.Clear();
                        foreach (JSONObject jsonUID in safeList(jitem2["equip_item_list"]))
                        {
                            long uid = jsonUID.safeLong;
                            EquipSocketItemInfo socketiteminfo = UserInfo.GetUserPearlItem(uid);
                            if (socketiteminfo == null)
                            {
                                continue;
                            }
                            socketiteminfo.m_nTargetItemUID = nTargetItemUID;
                            fishingitem.m_listSocketItemInfo.Add(socketiteminfo);
                        }

                        long nClear_Socket_itemUID = jres["clear_socket_item_uid"].safeLong;

                        // Only the first slot holding clear_socket_item_uid takes
                        // equip_socket_item_uid instead. For example, slots [11, 22, 0] with clear
                        // 22 and equip 33 become [11, 33, 0].
                        for (int i = 0; i < fishingitem.m_listSocketSlotInfo.Count; i++)
                        {
                            if (fishingitem.m_listSocketSlotInfo[i].m_nUID == nClear_Socket_itemUID)
                            {
                                fishingitem.m_listSocketSlotInfo[i].m_nUID = jres["equip_socket_item_uid"].safeLong;
                                break;
                            }
                        }
                    }
                }
                EquipInfo.ResetAbility();
            }
            else if (jres["action"].safeStr == "UPGRADE_ITEM_TICKET")
            {
                // Only the first item with this hard-coded ID is changed. Its count is set to
                // use_item_count, and it is removed from the list when that is 0 or less. The
                // break right after ends the enumeration, so the removal does not disturb the
                // loop.
                foreach (FishingItem item in UserInfo.Data.m_listItem)
                {
                    if (item.m_strItemID.Equals("Ie_9003_01"))
                    {
                        item.m_iCount = res.m_iUseItemCount;
                        if (item.m_iCount <= 0)
                        {
                            UserInfo.Data.m_listItem.Remove(item);
                        }
                        break;
                    }
                }
            }
            else if (jres["action"].safeStr == "BUY_SOCKET_INVENSLOT")
            {
                // The new socket slot size is stored, and later requests send it as
                // socket_slot_size.
                UserInfo.Data.m_iSlotSocket = jres["socket_slot_size"].safeInt;
            }

            // As in the purchase reply, this only sets the mail flag and never clears it.
            if (UserInfo.IsMailExists == false)
            {
                UserInfo.IsMailExists = jres["reward_mail"].safeBool;
            }

            if (res.m_bNewMail != false)
            {
                // REFRESH_DAILYQUEST replaces the tag with a fixed localization key and shows the
                // keyword mail popup. Every other action shows the generic mail popup, and the
                // item-ID tag is not used.
                string strNewMailTag = res.m_strItemID;
                bool bUseKeyword = true;
                switch (req.m_strAction)
                {
                    case "REFRESH_DAILYQUEST": 
                        strNewMailTag = "#Error_NewMail_ResetDailyQuest"; 
                        break;
                    default:
                        bUseKeyword = false;
                        break;
                }

                if (bUseKeyword == true)
                {
                    PopupCamera.InstantiateSendItemByMailKeyword(strNewMailTag);
                }
                else
                {
                    PopupCamera.InstantiateSendItemByMail();
                }
            } // 메일 touch icon performance

            bool contest_time_over = jres["contest_time_over"].safeBool;

            // The contest time-over state is passed on only when a landing success popup instance
            // exists; otherwise the flag is ignored.
            if (contest_time_over && PopupLandingSuccessCamera.Instance != null)
            {
                PopupLandingSuccessCamera.Instance.SetContestTimeOver();
            }
        }

        // 초기화처리
        if (res.IsReturnFail == false && req.m_strAction == "RETRY")
        {
            TargetFishInfo.m_FightingPlayTime = 0;
            TargetFishInfo.m_LastFightingPlayLog.Clear();
        }

        // ProcPacket runs before ProcResponseAfter, so its work is done before func is called.
        PhpManagerProc.ProcPacket(res, req);

        yield return StartCoroutine(this.ProcResponseAfter<FishingResBuyCashItem>(res, jres, () =>
        {
            func(res);
        }));
        
        // Gold particles are skipped when the request sets m_bDontPlayGold. Prices are played as
        // negative amounts, so a gold price of 300 with no added gold plays PlayGold(-300) and
        // then PlayGold(0).
        if (req.m_bDontPlayGold == false)
        {
            GParticleCamera.PlayGold(-iGoldPrice, gp_pos);
            GParticleCamera.PlayGold(iAddGold, gp_pos);
        }
        GParticleCamera.PlayCash(-iCashPrice, gp_pos);
        GParticleCamera.PlayEnergy(iAddEnergy, gp_pos);
        GParticleCamera.PlayCash(iAddCash, gp_pos);
    }

    /// <summary>
    /// Only the empty string is skipped; any other string value is set.
    /// </summary>
    private void SetButNoZero(JSONObject jobj, string k, string v)
    {
        if (v != string.Empty) jobj.SetField(k, v);
    }

    /// <summary>
    /// An int of 0 is not written, so the key is missing from the request rather than sent as 0.
    /// </summary>
    private void SetButNoZero(JSONObject jobj, string k, int v)
    {
        if (v != 0) jobj.SetField(k, v);
    }

    private void SetButNoZero(JSONObject jobj, string k, float v)
    {
        // Non-zero floats are written as strings with at least one and at most four decimals. For
        // example, 2f gives "2.0", 1.5f gives "1.5", and 0.123456f gives "0.1235".
        if (v != 0f) jobj.SetField(k, string.Format("{0:0.0###}", v));
    }

    /// <summary>
    /// Starts the SendAfter coroutine overload for this request type directly, with no confirmation
    /// step.
    /// </summary>
    public void SendRequest(FishingReqFishReward2 req, FishingReqFishReward2.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

}
