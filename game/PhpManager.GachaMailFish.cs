/*
 * Sends gacha draw, mail-list and fishing requests to the server as JSON coroutines, then turns
 * the reply's "result" and "res" objects into a response for the caller. Both SendAfter coroutines
 * run in the same order: lock input and show loading, build a request carrying api and user_uid,
 * start SendSeqAfter and poll a flag until its callback fires, unlock, then bail out on retry
 * failure or a failed EndWeb2. Otherwise they run CheckReturn and ProcWaitingAfter, fill the
 * response, copy balances, items or mail into UserInfo only on success, and deliver through
 * ProcResponseAfter. RequestFishAfter gathers blocked-app installs, quest target fish, casting,
 * night and contest state before handing a FishingReqFish to its SendRequest overload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal partial class PhpManager : MonoBehaviour
{
    private IEnumerator SendAfter(FishingReqGacha req, FishingReqGacha.ResFunc func)
    {
        // Captured before the first yield, so the gold and cash particles played at the end appear
        // at the last input position from when the draw began, not from whenever the reply
        // arrives.
        var gp_pos = GParticleCamera.LastInputPosition;

        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();
        yield return null;

        var jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("user_uid", UserInfo.UserUID);

        jreq.SetField("gacha_id", req.m_strGachaID);
        jreq.SetField("gold_price", req.m_iGoldPrice);
        jreq.SetField("cash_price", req.m_iCashPrice);
        jreq.SetField("gacha_ticket_price", req.m_iGachaTicketPrice);
        jreq.SetField("gacha_gold_ticket_price", req.m_iGachaGoldTicketPrice);
        jreq.SetField("gacha_cash_ticket_price", req.m_iGachaCashTicketPrice);
        // The pearl "normal" ticket field takes the pearl gold price member, and the "premium"
        // field takes the pearl cash price member.
        jreq.SetField("gacha_pearl_normal_ticket", req.m_iGachaPearlGoldTicketPrice);
        jreq.SetField("gacha_pearl_premium_ticket", req.m_iGachaPearlCashTicketPrice);

        jreq.SetField("item_id", req.m_strItemID);
        jreq.SetField("item_attr", req.m_strItemAttr);
        jreq.SetField("item_count", req.m_iItemCount);
        jreq.SetField("item_upgrade", req.m_iItemUpgrade);

        // Each helper runs to completion before the next one starts, so the item list and then the
        // material list are on the request before it is sent.
        yield return StartCoroutine(SetUserItemListAfter(jreq));
        yield return StartCoroutine(SetUserMaterialListAfter(jreq));

        string webres = null;
        // The closure writes webres and clears snding, and the loop below polls that flag once per
        // frame until SendSeqAfter reports back.
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq,
            delegate (string webres1)
            {
                webres = webres1;
                snding = false;
            }));
        while (snding)
            yield return null;

        // Unlocking happens before any result check, so the retry path and the error path both
        // leave input unlocked and loading hidden.
        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();

        // On a retry failure func is not called at all, and control passes to CheckRetryFailAfter.
        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        // When EndWeb2 fails, the caller gets a fresh response with return code 200 and no other
        // fields filled, and UserInfo is left unchanged.
        if (EndWeb2(webres, out webtext) == false)
        {
            var res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }

        var json = new JSONObject(webtext);
        var jresult = json["result"];
        var jres = json["res"];

        // A result object without "code" leaves the code at -1.
        var code = -1;
        if (jresult.IsExists("code"))
            code = jresult["code"].safeInt;
        var message = jresult["message"].safeStr;

        CheckReturn(req, code, message);

        yield return StartCoroutine(ProcWaitingAfter(jres));

        var res = req.NewRes;

        res.SetCommonRes(jres);

        res.m_iReturnCode = code;
        res.m_iGold = jres["gold"].safeInt;
        res.m_iCash = jres["cash"].safeInt;
        res.m_iGachaTicket = jres["gacha_ticket"].safeInt;
        res.m_iGachaGoldTicket = jres["gacha_gold_ticket"].safeInt;
        res.m_iGachaCashTicket = jres["gacha_cash_ticket"].safeInt;

        res.m_nItemUID = jres["item_uid"].safeLong;
        res.m_strItemID = jres["item_id"].safeStr;
        res.m_iItemUpgrade = jres["item_upgrade"].safeInt;
        res.m_iItemCount = jres["item_count"].safeInt;
        res.m_strItemAttr = jres["item_attr"].safeStr;
        res.m_strAction = jres["action"].safeStr;
        res.m_iAddItemCount = jres["add_count"].safeInt;
        // Added amounts and prices stay in locals rather than on res, because they are only used
        // for the particle effects after delivery.
        int iAddGold = jres["add_gold"].safeInt;
        int iAddCash = jres["add_cash"].safeInt;
        int iGoldPrice = jres["gold_price"].safeInt;
        int iCashPrice = jres["cash_price"].safeInt;
        foreach (var jitem in safeList(jres["pick_item_list"]))
        {
            var item = new FishingItem();
            item.m_strItemID = jitem["id"].safeStr;
            item.m_iCount = jitem["count"].safeInt;
            item.m_strAttr = jitem["attr"].safeStr;
            item.m_iUpgrade = jitem["upgrade"].safeInt;
            res.m_listItem.Add(item);
        }

        // Local balances are overwritten with the server's absolute values only when the call did
        // not fail. The two pearl ticket counts come straight from jres, because res has no fields
        // for them.
        if (res.IsReturnFail == false)
        {
            UserInfo.Data.m_iCash = res.m_iCash;
            UserInfo.Data.m_iGold = res.m_iGold;
            UserInfo.Data.m_iGachaTicket = res.m_iGachaTicket;
            UserInfo.Data.m_iGachaGoldTicket = res.m_iGachaGoldTicket;
            UserInfo.Data.m_iGachaCashTicket = res.m_iGachaCashTicket;
            UserInfo.Data.m_iGachaGoldPearlTicket = jres["gacha_pearl_normal_ticket"].safeInt;
            UserInfo.Data.m_iGachaCashPearlTicket = jres["gacha_pearl_premium_ticket"].safeInt;
            // An item UID of 0 means there is no single item to store. For a known UID, the count
            // is replaced with the server's count rather than added to it.
            if (res.m_nItemUID != 0)
            {
                var item = UserInfo.Instance.GetItem(res.m_nItemUID);
                if (item == null)
                {
                    item = new FishingItem();
                    item.m_nItemUID = res.m_nItemUID;
                    item.m_strItemID = res.m_strItemID;
                    item.m_strAttr = res.m_strItemAttr;
                    item.m_iCount = res.m_iItemCount;
                    item.m_iUpgrade = res.m_iItemUpgrade;
                    UserInfo.Instance.AddItem(item);
                }
                else
                {
                    item.m_iCount = res.m_iItemCount;
                }
            }

            // This only ever turns the flag on, so a reward_mail of false never clears mail that
            // is already flagged.
            if (UserInfo.IsMailExists == false)
            {
                UserInfo.IsMailExists = jres["reward_mail"].safeBool;
            }
        }

        // func runs inside ProcResponseAfter's callback, so the caller sees the response only when
        // that step invokes it.
        yield return StartCoroutine(ProcResponseAfter(res, jres, delegate ()
        {
            func(res);
        }));

        // Plays the net change, for example add_gold 500 with gold_price 300 gives PlayGold(200),
        // and add_gold 0 with gold_price 300 gives PlayGold(-300). This runs after
        // ProcResponseAfter has finished.
        GParticleCamera.PlayGold(iAddGold - iGoldPrice, gp_pos);
        GParticleCamera.PlayCash(iAddCash - iCashPrice, gp_pos);

        if (D.L)
            Debug.LogError("gacha res: " + res.m_nItemUID + ", " + res.m_strItemID + ", " + res.m_iItemCount);
    }

    /// <summary>
    /// The response is stored in LastResGetMail2 before being forwarded. This includes the code-200
    /// response built when EndWeb2 fails.
    /// </summary>
    public static void SendReqGetMail2(FishingReqGetMail2.ResFunc func)
    {
        var req = new FishingReqGetMail2();

        PhpManager.Instance.SendRequest(req,
            delegate (FishingResGetMail2 res)
            {
                PhpManager.LastResGetMail2 = res;
                func(res);
            });
    }

    public void SendRequest(FishingReqGetMail2 req, FishingReqGetMail2.ResFunc func)
    {
        // Overload resolution on the request type selects the FishingReqGetMail2 coroutine.
        StartCoroutine(SendAfter(req, func));
    }

    private IEnumerator SendAfter(FishingReqGetMail2 req, FishingReqGetMail2.ResFunc func)
    {
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();
        yield return null;

        // Unlike the gacha request, only api and user_uid are sent.
        var jreq = JSONObject.obj;

        jreq.SetField("api", req.ToString());
        jreq.SetField("user_uid", UserInfo.UserUID);

        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq,
            delegate (string webres1)
            {
                webres = webres1;
                snding = false;
            }));
        while (snding)
            yield return null;

        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        if (EndWeb2(webres, out webtext) == false)
        {
            var res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }

        var json = new JSONObject(webtext);
        var jresult = json["result"];
        var jres = json["res"];

        var code = -1;
        if (jresult.IsExists("code"))
            code = jresult["code"].safeInt;
        var message = jresult["message"].safeStr;

        CheckReturn(req, code, message);

        yield return StartCoroutine(ProcWaitingAfter(jres));

        var res = req.NewRes;

        res.SetCommonRes(jres);

        res.m_iReturnCode = code;

        // The new_mail flag is read before the lists and applied only if the call succeeds.
        var bNewMail = jres["new_mail"].safeBool;

        // 메일
        foreach (var item in safeList(jres["mail_list"]))
        {
            var item_id = item["item_id"].safeStr;
            // Entries whose item_id GameData does not support are dropped from the response. They
            // are logged only when D.L is set.
            if (GameData.IsSupportItem(item_id) == false)
            {
                if (D.L)
                    Debug.LogError("not support item_id=" + item_id);
                continue;
            }

            var f = new FishingMail();
            f.m_nMailUID = item["mail_uid"].safeLong;
            f.m_strName = item["name"].safeStr;
            f.m_strContents = item["contents"].safeStr;
            f.m_strItemID = item_id;
            f.m_strItemAttr = item["item_attr"].safeStr;
            f.m_iItemCount = item["item_count"].safeInt;
            // The date string is built from left_time by UnityUtil, not taken from the server as a
            // date.
            f.m_strDate = UnityUtil.GetLeftTimeDateStr(item["left_time"].safeInt);
            f.m_iCreateType = item["create_type"].safeInt;
            f.m_nFromHubUID = item["from_hub_uid"].safeLong;
            f.m_strDetail = item["detail"].safeStr;
            f.m_iItemUpgrade = item["item_upgrade"].safeInt;

            res.m_listMailItem.Add(f);
        }

        // 에너지
        foreach (var item in safeList(jres["energy_list"]))
        {
            // Energy entries get the same support check and field mapping as mail entries, but go
            // into m_listMailEnergy.
            var item_id = item["item_id"].safeStr;
            if (GameData.IsSupportItem(item_id) == false)
            {
                if (D.L)
                    Debug.LogError("not support item_id=" + item_id);
                continue;
            }

            FishingMail f = new FishingMail();
            f.m_nMailUID = item["mail_uid"].safeLong;
            f.m_strName = item["name"].safeStr;
            f.m_strContents = item["contents"].safeStr;
            f.m_strItemID = item_id;
            f.m_strItemAttr = item["item_attr"].safeStr;
            f.m_iItemCount = item["item_count"].safeInt;
            f.m_strDate = UnityUtil.GetLeftTimeDateStr(item["left_time"].safeInt);
            f.m_iCreateType = item["create_type"].safeInt;
            f.m_nFromHubUID = item["from_hub_uid"].safeLong;
            f.m_strDetail = item["detail"].safeStr;
            f.m_iItemUpgrade = item["item_upgrade"].safeInt;
            res.m_listMailEnergy.Add(f);
        }

        if (res.IsReturnFail == false)
        {
            // Both caches are cleared and refilled only on success, so a failed call keeps the
            // previous mail. IsMailExists is then overwritten with new_mail and, unlike in the
            // gacha flow, can become false here.
            UserInfo.MailItem.Clear();
            UserInfo.MailEnergy.Clear();

            foreach (FishingMail i in res.m_listMailItem)
                UserInfo.MailItem.Add(i);

            foreach (FishingMail i in res.m_listMailEnergy)
                UserInfo.MailEnergy.Add(i);

            UserInfo.IsMailExists = bNewMail;
        }

        yield return StartCoroutine(ProcResponseAfter(res, jres, delegate ()
        {
            func(res);
        }));
    }

    public void RequestFish(FishingReqFish.ResFunc func)
    {
        StartCoroutine(RequestFishAfter(func));
    }

    private IEnumerator RequestFishAfter(FishingReqFish.ResFunc func)
    {
        if (D.L)
            Debug.Log("RequestFishAfter");
        
        // Cleared before the waits below.
        UserInfo.LastFishRes = null;

        // 파밍 차단 App
        foreach (var appID in UserInfo.ListBlockAppID)
        {
            // Apps already recorded are not checked again, and each check yields a frame first.
            // Only installed apps get an entry (value 0), so apps not found are checked again on
            // every fishing request.
            if (UserInfo.MapInstalledBlockApp.ContainsKey(appID))
                continue;

            yield return null;

            if (PluginInfo.CheckInstallationByBundleID(appID))
                UserInfo.MapInstalledBlockApp[appID] = 0;
        }

        // 3초의 딜레이를 준다 (설치 확인 타이밍을 맞추기 위한 딜레이)
        float wait_begin = Time.realtimeSinceStartup;
        // realtimeSinceStartup is used, so the three seconds are real time and are not scaled by
        // Time.timeScale.
        while (Time.realtimeSinceStartup - wait_begin < 3f)
            yield return null;

        var list = new List<QuestDataAndParam>();

        // 일일 미션
        QuestDataAndParam q = QuestInfo.Instance.GetDoingQuest(MapInfo.currentMap.m_strID);
        // The in-progress quest for the current map comes first in the list, followed by
        // incomplete daily quests.
        if (q != null && !q.IsComplete)
            list.Add(q);

        foreach (QuestDataAndParam qc in QuestInfo.Instance.GetDaily())
        {
            if (qc == null || qc.IsComplete)
                continue;

            list.Add(qc);
        }

        // Reset before the scan, so with no fish-target quest the ID stays empty.
        TargetFishInfo.m_strQuestDistFishID = string.Empty;
        // 수행 대상이 물고기인지 체크
        foreach (QuestDataAndParam qc in list)
        {
            // Only the first quest whose perform target is a fish is used, because the loop breaks
            // after handling it.
            if (GameData.IsFish(qc.m_data.m_strPerformTarget) == false)
                continue;

            FishData dataFish = GameData.GetFish(qc.m_data.m_strPerformTarget);


            if (TargetFishInfo.m_strQuestDistFishID == qc.m_data.m_strPerformTarget)
            {
                TargetFishInfo.m_strQuestDistFishID = dataFish.m_strID;
                TargetFishInfo.m_fQuestDistAddBonus = dataFish.m_fQuestDistDefaultBonus;
            }
            else
            {
                TargetFishInfo.m_strQuestDistFishID = dataFish.m_strID;
                // The add bonus is added to the existing m_fQuestDistAddBonus, which this method
                // never resets, so it builds up across requests.
                TargetFishInfo.m_fQuestDistAddBonus += dataFish.m_fQuestDistAddBonus;
            }
            break;
        }

        var CurrentContest = ContestInfo.GetCurrentContestData(MapInfo.currentMap.m_strID);

        var req = new FishingReqFish();
        req.m_strMapID = MapInfo.currentMap.m_strID;
        req.m_iLevel = UserInfo.Data.m_iLevel;
        req.m_equipment.Set(UserInfo.Data.m_equipment);

        // Casting mission flags are sent only when the casting succeeded. Otherwise the request
        // keeps its defaults.
        if (CastingGageData.bSuccess)
        {
            req.m_bCastingMission = CastingGageData.bIncreaseGreat;
            req.m_bCastingMissionPerfect = CastingGageData.bIncreasePerfect;
        }

        try
        {
            // Any exception from this lookup is logged when D.L is set and treated as daytime, so
            // the request is still sent.
            req.m_bNight = Singleton<InGameProc>.Instance.m_DayNightCycle.IsNightTime();
        }
        catch (Exception e)
        {
            if (D.L)
                Debug.LogError("IsDay: e=" + e.Message);
            req.m_bNight = false;
        }

        var cur_contest = ContestInfo.GetCurrentContestData(MapInfo.currentMap.m_strID);
        // Contest fields are set only when the current map has a contest.
        if (cur_contest != null)
        {
            req.m_strContestID = cur_contest.m_strID;
            req.m_strContestFishID = cur_contest.m_strFishID;
            req.m_strContestRuleID = cur_contest.m_strRuleID;
        }

        PhpManager.Instance.SendRequest(req, func);
    }

    public void SendRequest(FishingReqFish req, FishingReqFish.ResFunc func)
    {
        // Starts the FishingReqFish coroutine that sends the request and calls func with its
        // response.
        StartCoroutine(SendAfter(req, func));
    }
}
