/*
 * Sends one catch-fish request to the server and applies its reply. The request JSON is built from
 * the request object, equipped rod and reel socket items, the inventory, quest, contest and
 * booster values. Four helper coroutines then receive the same JSON one after another before it is
 * sent. The reply is parsed into a fresh result object and copied into shared static state
 * (TargetFishInfo, FeverTimeInfo, RandomShopInfo, UserInfo) before the caller's callback runs. A
 * second coroutine waits on a WWW until it finishes or a timeout passes, then runs a delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

internal partial class PhpManager : MonoBehaviour
{
    /// <summary>
    /// The callback gets one of two things. If EndWeb2 fails, it gets a bare response with code
    /// 200. Otherwise it gets the parsed result, but only once ProcResponseAfter finishes. On the
    /// CheckRetryFail path it is not invoked here at all.
    /// </summary>
    private IEnumerator SendAfter(FishingReqFish req, FishingReqFish.ResFunc func)
    {
        // Waiting one frame means StartCoroutine returns to the caller before any request or user
        // data is read.
        yield return null;
        // Cleared before sending and set again only from the reply's can_retry field. Every early
        // exit below therefore leaves it false.
        TargetFishInfo.m_bServerCanRetry = false;
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("user_uid", UserInfo.UserUID);
        jreq.SetField("casting_count", UserInfo.PlayData.m_iCastingCount);
        jreq.SetField("casting_mission", req.m_bCastingMission);
        jreq.SetField("casting_mission_perfect", req.m_bCastingMissionPerfect);
        jreq.SetField("socket_exp", req.m_iSocketExp);
        jreq.SetField("socket_gold", req.m_iSocketGold);
        jreq.SetField("socket_big", req.m_iSocketBig);
        jreq.SetField("socket_rare", req.m_iSocketRare);
        jreq.SetField("equip_rod_uid", req.m_equipment.m_nRodUID);
        jreq.SetField("equip_reel_uid", req.m_equipment.m_nReelUID);
        jreq.SetField("equip_line_uid", req.m_equipment.m_nLineUID);
        jreq.SetField("equip_lure_uid", req.m_equipment.m_nLureUID);
        // With no selected friend, both rental fields are sent as 0. With a selected friend
        // missing from the in-game friend list, only rental_friend_uid is sent and the hub UID key
        // is left out.
        if (UserInfo.SelectedFriendMainPearl != null)
        {
            jreq.SetField("rental_friend_uid", UserInfo.SelectedFriendMainPearl.m_nUserUID);
            FriendV4Info fInfo = UserInfo.FindFriendInGameByUserUID(UserInfo.SelectedFriendMainPearl.m_nUserUID);
            if (fInfo == null)
            {
                if (D.L)
                    Debug.LogError("NotFound friend. UserUID = " + UserInfo.SelectedFriendMainPearl.m_nUserUID);
            }
            else
                jreq.SetField("rental_friend_hub_uid", fInfo.hub_uid);
        }
        else
        {
            jreq.SetField("rental_friend_uid", 0);
            jreq.SetField("rental_friend_hub_uid", 0);
        }
        // Only socket entries whose target UID equals the equipped rod UID are copied. If the rod
        // item is not found, an empty array is still sent under the key.
        FishingItem fishingRodItem = UserInfo.Instance.GetItem(req.m_equipment.m_nRodUID);
        JSONObject jlist_item = JSONObject.arr;
        if (fishingRodItem != null)
        {
            foreach (EquipSocketItemInfo socketitem in fishingRodItem.m_listSocketItemInfo)
            {
                if (socketitem.m_nTargetItemUID == req.m_equipment.m_nRodUID)
                {
                    JSONObject jitem = JSONObject.obj;
                    jitem.SetField("target_item_uid", socketitem.m_nTargetItemUID);
                    jitem.SetField("socket_item_uid", socketitem.m_nSocketItemUID);
                    jitem.SetField("attribute", socketitem.m_strAttr);
                    jitem.SetField("count", socketitem.m_iCount);
                    jitem.SetField("grade", socketitem.m_iGrade);
                    jitem.SetField("exp", socketitem.m_iExp);
                    jlist_item.Add(jitem);
                }
            }
        }
        jreq.SetField("equip_rod_socket_item_data", jlist_item);

        // Same filtering as the rod block, keyed on the reel UID. The array is re-created so rod
        // entries do not carry over.
        FishingItem fishingReelItem = UserInfo.Instance.GetItem(req.m_equipment.m_nReelUID);
        jlist_item = JSONObject.arr;
        if (fishingReelItem != null)
        {
            foreach (EquipSocketItemInfo socketitem in fishingReelItem.m_listSocketItemInfo)
            {
                if (socketitem.m_nTargetItemUID == req.m_equipment.m_nReelUID)
                {
                    JSONObject jitem = JSONObject.obj;
                    jitem.SetField("target_item_uid", socketitem.m_nTargetItemUID);
                    jitem.SetField("socket_item_uid", socketitem.m_nSocketItemUID);
                    jitem.SetField("attribute", socketitem.m_strAttr);
                    jitem.SetField("count", socketitem.m_iCount);
                    jitem.SetField("grade", socketitem.m_iGrade);
                    jitem.SetField("exp", socketitem.m_iExp);
                    jlist_item.Add(jitem);
                }
            }
        }
        jreq.SetField("equip_reel_socket_item_data", jlist_item);
        jreq.SetField("equip_booster_uid_1", req.m_equipment.m_nBoosterUID_1);
        jreq.SetField("equip_booster_uid_2", req.m_equipment.m_nBoosterUID_2);
        jreq.SetField("equip_booster_uid_3", req.m_equipment.m_nBoosterUID_3);
        jreq.SetField("equip_booster_uid_4", req.m_equipment.m_nBoosterUID_4);
        jreq.SetField("equip_booster_uid_5", req.m_equipment.m_nBoosterUID_5);
        jreq.SetField("equip_booster_uid_6", req.m_equipment.m_nBoosterUID_6);
        jreq.SetField("map_id", req.m_strMapID);
        jreq.SetField("level", req.m_iLevel);
        // lure_id comes from the currently equipped lure data, separately from equip_lure_uid
        // taken from the request's equipment.
        ItemBaitData lure = EquipInfo.currentLure;
        jreq.SetField("lure_id", lure.m_strID);

        jreq.SetField("quest_fish_id", TargetFishInfo.m_strQuestDistFishID);
        // The stored bonus is divided by 100 before sending, so a stored 15 goes out as 0.15.
        jreq.SetField("quest_fish_bonus", TargetFishInfo.m_fQuestDistAddBonus / 100f);

        jreq.SetField("night", req.m_bNight);
        jreq.SetField("contest_id", req.m_strContestID);
        jreq.SetField("contest_rule_id", req.m_strContestRuleID);
        jreq.SetField("contest_fish_id", req.m_strContestFishID);

        jreq.SetField("booster_exp", EquipInfo.currentAbility.BoosterExp);
        jreq.SetField("booster_gold", EquipInfo.currentAbility.BoosterGold);
        jreq.SetField("booster_rare", EquipInfo.currentAbility.BoosterRare);
        jreq.SetField("booster_big", EquipInfo.currentAbility.BoosterBig);

        jreq.SetField("rod_exp", EquipInfo.currentAbility.CommonOptionExp);
        jreq.SetField("rod_gold", EquipInfo.currentAbility.CommonOptionGold);
        jreq.SetField("rod_rare", EquipInfo.currentAbility.CommonOptionRare);
        jreq.SetField("rod_big", EquipInfo.currentAbility.CommonOptionBig);

        // A full inventory snapshot is sent, with uid, id and count per item. Entries with a UID
        // of zero or below are skipped.
        jlist_item = JSONObject.arr;
        foreach (FishingItem item in UserInfo.Data.m_listItem)
        {
            if (item.m_nItemUID <= 0)
                continue;
            JSONObject jitem = JSONObject.obj;
            jitem.SetField("uid", item.m_nItemUID);
            jitem.SetField("id", item.m_strItemID);
            jitem.SetField("count", item.m_iCount);
            jlist_item.Add(jitem);
        }
        jreq.SetField("item_list", jlist_item);

        int temp = 0;
        // The key is added only when the lookup returns null. Otherwise it is absent rather than
        // false. The out value is not used.
        if (UserInfo.Instance.GetAquaGuildForLandingFish(out temp) == null)
        {
            jreq.SetField("is_full_guild_aqua", true);
        }

        // Each helper runs to completion before the next starts, and all of them finish before the
        // request is sent, so anything they add to jreq is included.
        yield return StartCoroutine(SetUserEquipAfter(jreq));
        yield return StartCoroutine(SetUserQuestAfter(jreq));
        yield return StartCoroutine(SetUserEquip2After(jreq));
        yield return StartCoroutine(SetGuildBuffListAfter(jreq));

        string webres = null;
        bool snding = true;
        // The send callback stores the raw response and clears snding. The loop below polls once
        // per frame until that happens.
        StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
        {
            webres = webres1;
            snding = false;
        })
        );
        while (snding)
        {
            yield return null;
        }

        // A retry failure is handed to CheckRetryFailAfter and this coroutine ends without
        // building a result or calling func.
        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        // On failure, no reply fields are read and no shared state is changed. The caller only
        // sees return code 200.
        if (!this.EndWeb2(webres, out webtext))
        {
            FishingResFish res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }

        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];
        // The code stays -1 when the result object has no code key. The message is read either
        // way.
        int code = -1;
        if (jresult.IsExists("code"))
            code = jresult["code"].safeInt;
        string message = jresult["message"].safeStr;

        CheckReturn(req, code, message);
        // CheckReturn and ProcWaitingAfter both run before the result object is created, and the
        // latter is awaited.
        yield return StartCoroutine(this.ProcWaitingAfter(jres));

        FishingResFish res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        res.m_strFishID = jres["fish_id"].safeStr;
        res.m_fFishLength = jres["fish_len"].safeFloat;
        res.m_fFishLengthForHP = jres["fish_len_for_hp"].safeFloat;
        res.m_iFishGrade = jres["fish_grade"].safeInt;
        res.m_iRewardPoint = jres["fish_point"].safeInt;
        res.m_iRewardGold = jres["fish_gold"].safeInt;
        res.m_iRewardGoldBefore = jres["booster_before_gold"].safeInt;
        res.m_iRewardExp = jres["fish_exp"].safeInt;
        res.m_iRewardExpBefore = jres["booster_before_exp"].safeInt;
        res.m_iRewardPxp = jres["fish_pxp"].safeInt;
        res.m_iRewardPxpBefore = jres["booster_before_pxp"].safeInt;
        res.m_iRewardGuildPt = jres["fish_giuld_point"].safeInt;
        res.m_iRewardGuildPtBefore = jres["before_fish_guild_point"].safeInt;
        res.m_iRewardCash = jres["fish_cash"].safeInt;
        res.m_strRewardItemID = jres["fish_item_id"].safeStr;
        res.m_bNight = jres["night"].safeBool;
        res.m_bIsLiveBait = jres["is_live_bait"].safeBool;
        res.m_bContestTimeover = jres["contest_timeover"].safeBool;
        res.m_bGuildBattle = jres["is_guildbattle"].safeBool;
        res.m_bGuildBattleFish = jres["is_guildbattle_fish"].safeBool;
        res.m_iDivisionState = jres["division_state"].safeInt;
        // This is read from every parsed reply, whether or not the return code signals failure.
        TargetFishInfo.m_bServerCanRetry = jres["can_retry"].safeBool;
        // A reward item ID is kept only if it is a rod, reel, line, lure or etc item. Any other
        // non-empty ID, a pearl for example, is replaced with an empty string.
        if (res.m_strRewardItemID != null && res.m_strRewardItemID.Length > 0)
        {
            if (!GameData.IsRod(res.m_strRewardItemID) && !GameData.IsReel(res.m_strRewardItemID) && !GameData.IsLine(res.m_strRewardItemID) && !GameData.IsLure(res.m_strRewardItemID) && !GameData.IsEtc(res.m_strRewardItemID))
                res.m_strRewardItemID = string.Empty;
        }

        foreach (JSONObject item in safeList(jres["list_equip_item"]))
        {
            FishingItem fitem = new FishingItem();
            fitem.m_nItemUID = item["uid"].safeLong;
            fitem.m_iCount = item["count"].safeInt;
            res.m_listEquipItem.Add(fitem);
        }
        foreach (JSONObject item in safeList(jres["drop_items"]))
        {
            string str_itemId = item["item_id"].safeStr;
            // This filter is wider than the reward-item check above because it also accepts pearls
            // and materials. Drop entries of any other kind are dropped silently.
            if (GameData.IsRod(str_itemId) || GameData.IsReel(str_itemId) || GameData.IsLine(str_itemId) || GameData.IsLure(str_itemId) || GameData.IsEtc(str_itemId) || GameData.IsPearl(str_itemId) || GameData.IsMaterial(str_itemId))
            {
                FishingItem fitem = new FishingItem();
                fitem.m_nItemUID = item["uid"].safeLong;
                fitem.m_strItemID = str_itemId;
                fitem.m_iUpgrade = item["item_upgrade"].safeInt;
                fitem.m_iCount = item["item_count"].safeInt;
                fitem.m_strAttr = item["item_attr"].safeStr;
                res.m_listDropItems.Add(fitem);
            }
        }
        res.m_fMyOldFishLength = jres["myold_fish_len"].safeFloat;
        int iMyOldFishLeftTime = jres["myold_fish_left_time"].safeInt;
        // Both values must be positive. Only the first record with the caught fish's ID is
        // overwritten and saved at once. If no record matches, nothing is saved.
        if (res.m_fMyOldFishLength > 0 && iMyOldFishLeftTime > 0)
        {
            string strMyOldFishDate = UnityUtil.GetLeftTimeDateStr(iMyOldFishLeftTime);
            foreach (FishingRecord record in UserInfo.Data.m_listRecord)
            {
                if (record.m_strFishID == res.m_strFishID)
                {
                    record.m_fFishLength = res.m_fMyOldFishLength;
                    record.m_strDate = strMyOldFishDate;
                    UserInfo.Save();
                    break;
                }
            }
        }

        res.m_iFightingPlay = jres["fish_fighting_play"].safeInt;
        res.m_fFishMaxHp = jres["fish_max_hp"].safeFloat;
        res.m_fFishCurHp = jres["fish_cur_hp"].safeFloat;
        res.m_fFishFleeDist = jres["fish_flee_dist"].safeFloat;

        foreach (JSONObject item in safeList(jres["fish_reward_list"]))
        {
            FishingItem data = new FishingItem();
            data.m_strItemID = item["id"].safeStr;
            data.m_iUpgrade = item["upgrade"].safeInt;
            data.m_iCount = item["count"].safeInt;
            data.m_strAttr = item["attr"].safeStr;
            res.m_listRewardItem.Add(data);
        }
        res.m_iPlayCount = jres["play_count"].safeInt;

        // The fish creation date string is built from the seconds-left value in first_time_left. A
        // missing key reads as 0.
        res.m_strFishCreateDate = UnityUtil.GetLeftTimeDateStr(jres["first_time_left"].safeInt);
        // The added amount is reset on every reply. The other fever fields are overwritten only
        // when fever_info is present and otherwise keep their earlier values.
        FeverTimeInfo.instance.m_iAddAmount = 0;
        if (jres.IsExists("fever_info"))
        {
            JSONObject fervercontest = jres["fever_info"];
            FeverTimeInfo.instance.m_iCurAmount = fervercontest["count"].asInt();
            FeverTimeInfo.instance.m_FeverEndDate = DateTime.Now.AddSeconds(fervercontest["remain_time"].safeInt);
            FeverTimeInfo.instance.m_iFeverStatus = fervercontest["status"].asInt();
            FeverTimeInfo.instance.m_ResetDate = DateTime.Now.AddSeconds(fervercontest["reset_time"].safeInt);
            FeverTimeInfo.instance.m_iMaxAmount = fervercontest["max_count"].asInt();
            FeverTimeInfo.instance.m_dKeepTime = fervercontest["max_time"].asInt();
            FeverTimeInfo.instance.m_fDamagePercent = fervercontest["bonus_rate"].asFloat();
            // The start time is derived by going back the keep time from the end. For example,
            // remain_time 600 and max_time 1800 put the start 1200 seconds before now.
            FeverTimeInfo.instance.m_FeverStartDate = FeverTimeInfo.instance.m_FeverEndDate.AddSeconds(-FeverTimeInfo.instance.m_dKeepTime);
        }
        FeverTimeInfo.instance.m_bShowDelay = true;

        // The rental is treated as consumed only when the reply carries an object under this key.
        // The selected pearl is marked used even if the friend lookup fails.
        if (jres["rental_friend_pearl"].type == JSONObject.Type.OBJECT)
        {
            JSONObject jitem = jres["rental_friend_pearl"];
            long user_uid = jitem["user_uid"].safeLong;
            FriendV4Info fInfo = UserInfo.FindFriendInGameByUserUID(user_uid);
            if (fInfo != null)
                fInfo.date_rent = UnityUtil.GetLeftTimeDate(jres["left_rental"].safeInt);

            if (UserInfo.SelectedFriendMainPearl != null)
                UserInfo.SelectedFriendMainPearl.m_bUsed = true;
        }
        // Everything in this block applies only to non-failing replies. On failure, the fighting
        // log, shop list, energy and hit flags keep their previous values.
        if (!res.IsReturnFail)
        {
            TargetFishInfo.ClearLastFightingLog();
            TargetFishInfo.m_LastFightingLog.m_iTypeCode = 1;
            TargetFishInfo.m_LastFightingLog.m_strMapID = req.m_strMapID;
            TargetFishInfo.m_LastFightingLog.m_strFishID = res.m_strFishID;
            // The length is stored as a scaled integer, truncated. For example, 0.123456 becomes
            // 12345.
            TargetFishInfo.m_LastFightingLog.m_iFishLen = (int)(res.m_fFishLength * 100000f);
            TargetFishInfo.m_LastFightingLog.m_iFishExp = res.m_iRewardExp;
            TargetFishInfo.m_LastFightingLog.m_iFishGold = res.m_iRewardGold;
            TargetFishInfo.m_LastFightingLog.m_strServerDate = jres["date"].safeStr;
            TargetFishInfo.SaveLastFightingLog(false);

            // The shop list is cleared on every successful catch, so a reply without random_store
            // leaves it empty.
            RandomShopInfo.InstanceList.Clear();
            if (jres.IsExists("random_store"))
            {
                foreach (JSONObject item in safeList(jres["random_store"]))
                {
                    RandomShopInfo iteminfo = new RandomShopInfo();
                    iteminfo.ItemID = item["id"].safeStr;
                    iteminfo.IconName = item["icon"].safeStr;
                    iteminfo.Count = item["count"].safeInt;
                    iteminfo.Cash = item["cash"].safeInt;
                    iteminfo.Gold = item["gold"].safeInt;
                    // New shop entries always start as not bought.
                    iteminfo.isBuy = false;
                    RandomShopInfo.InstanceList.Add(iteminfo);
                }
            }

            // Energy count and refill timer are replaced with the server's values.
            int iEnergy = jres["energy"].safeInt;
            int iEnergySecond = jres["energy_left_time"].safeInt;
            UserInfo.Data.m_iEnergy = iEnergy;
            UserInfo.Instance.SetEnergyData(iEnergySecond);
            TargetFishInfo.m_bStampSecret = jres["stamp_secret"].safeBool;
            TargetFishInfo.m_bStampBoss = jres["stamp_boss"].safeBool;
            TargetFishInfo.m_bStampHidden = jres["stamp_hidden"].safeBool;
            TargetFishInfo.m_bStampWild = jres["stamp_wild"].safeBool;
            TargetFishInfo.m_bStampNewrecord = jres["stamp_record"].safeBool;
            TargetFishInfo.m_bStampSpecial = jres["stamp_special"].safeBool;
            TargetFishInfo.m_bStampNewfish = jres["stamp_new"].safeBool;
            TargetFishInfo.m_bStampBig = jres["stamp_big"].safeBool;
            // The hit flags copy the stamp flags just read. The guild battle hit instead comes
            // from the result's is_guildbattle_fish value.
            TargetFishInfo.m_bBossHit = TargetFishInfo.m_bStampBoss;
            TargetFishInfo.m_bBigHit = TargetFishInfo.m_bStampBig;
            TargetFishInfo.m_bNewHit = TargetFishInfo.m_bStampNewfish;
            TargetFishInfo.m_bNewRecordHit = TargetFishInfo.m_bStampNewrecord;
            TargetFishInfo.m_bSpecialHit = TargetFishInfo.m_bStampSpecial;
            TargetFishInfo.m_bHiddenHit = TargetFishInfo.m_bStampHidden;
            TargetFishInfo.m_bGuildBattleHit = res.m_bGuildBattleFish;
            TargetFishInfo.m_nFishCreateTime = jres["fish_create_time"].safeLong;
            // The contest fish flag is reset after every successful catch.
            UserInfo.ContestFish = false;
        }

        // ProcPacket runs first. func is then called from inside the completion delegate passed to
        // ProcResponseAfter, so it fires only after that coroutine reaches it.
        PhpManagerProc.ProcPacket(res, req);
        yield return StartCoroutine(this.ProcResponseAfter(res, jres, () =>
        {
            func(res);
        }));
    }

    /// <summary>
    /// Polls the WWW once per frame. On timeout it logs and stops waiting without touching web,
    /// then calls func. func runs the same way whether the request finished or timed out.
    /// </summary>
    private IEnumerator SendSeqPopupRetryAfter(string api, WWW web, float timeout, PopupDelegateAction func)
    {
        // Unscaled real time is used, so the timeout is measured regardless of Time.timeScale.
        float elapse_begin = Time.realtimeSinceStartup;
        while (!web.isDone)
        {
            yield return null;
            float elapse_web = Time.realtimeSinceStartup - elapse_begin;
            // The check happens after each frame's yield. With a timeout of 10, the loop exits on
            // the first frame where at least 10 seconds have passed, unless isDone became true
            // first.
            if (elapse_web < timeout)
                continue;
            if (D.L)
                Debug.LogError(string.Concat("SendSeqPopupRetryAfter fail : timeover=", elapse_web, ", api=", api, ", err=", web.error));
            break;
        }
        func();
    }
}
