/*
 * Builds and sends two guild golden-fishing requests as coroutines. The try request reports
 * equipment, rod and reel socket items, boosters, the rental friend pearl and the inventory. The
 * reward request reports fight time, item, material and fighting-log data. Each body is a
 * JSONObject filled step by step, handed to SendSeqAfter, and polled frame by frame until its
 * callback delivers the text. After the retry and EndWeb2 checks, the JSON is parsed, any server
 * waiting delay is honoured, and shared static game state is updated. That state includes fever
 * time, target fish stamps, energy and teamwork data. The response object then reaches the
 * caller's ResFunc through ProcResponseAfter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal partial class PhpManager : MonoBehaviour
{
    /// <summary>
    /// Coroutine behind the try request. It clears UserInfo.LastDungeonFishRes and yields one frame
    /// before any field is read, so the body reflects game state as of the next frame.
    /// </summary>
    private System.Collections.IEnumerator SendAfter(FishingReqGuildGoldenTry req, FishingReqGuildGoldenTry.ResFunc func)
    {
        UserInfo.LastDungeonFishRes = null;
        yield return null;
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("user_uid", UserInfo.UserUID);
        // teamwork_uid is added only when a current teamwork time slot exists; otherwise the key
        // is absent rather than sent as zero.
        if (GuildInfo.Teamwork.CurrentTimeData != null)
        {
            jreq.SetField("teamwork_uid", GuildInfo.Teamwork.CurrentTimeData.m_nUID);
        }
        jreq.SetField("equip_rod_uid", req.m_equipment.m_nRodUID);
        jreq.SetField("equip_reel_uid", req.m_equipment.m_nReelUID);
        jreq.SetField("equip_line_uid", req.m_equipment.m_nLineUID);
        jreq.SetField("equip_lure_uid", req.m_equipment.m_nLureUID);
        // Both casting flags are copied from static CastingGageData at this point, so they must
        // already be set when the coroutine resumes after its first frame.
        jreq.SetField("casting_mission", CastingGageData.bIncreaseGreat);
        jreq.SetField("casting_mission_perfect", CastingGageData.bIncreasePerfect);
        if (UserInfo.SelectedFriendMainPearl != null)
        {
            jreq.SetField("rental_friend_uid", UserInfo.SelectedFriendMainPearl.m_nUserUID);

            // The friend is looked up again by user uid to get the hub uid. When the friend is not
            // found, the hub uid field is left out, as in the catch request.
            FriendV4Info fInfo = UserInfo.FindFriendInGameByUserUID(UserInfo.SelectedFriendMainPearl.m_nUserUID);
            if (fInfo != null)
            {
                jreq.SetField("rental_friend_hub_uid", fInfo.hub_uid);
            }
        }
        else
        {
            // With no friend pearl selected, both rental fields are still sent, explicitly as 0.
            jreq.SetField("rental_friend_uid", 0);
            jreq.SetField("rental_friend_hub_uid", 0);
        }

        // If the rod uid is not found in the inventory, an empty array is still attached under
        // equip_rod_socket_item_data.
        FishingItem fishingRodItem = UserInfo.Instance.GetItem(req.m_equipment.m_nRodUID);
        JSONObject jlist_item = JSONObject.arr;
        if (fishingRodItem != null)
        {
            using (List<EquipSocketItemInfo>.Enumerator enumerator = fishingRodItem.m_listSocketItemInfo.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    EquipSocketItemInfo info = enumerator.Current;
                    // Only socket entries whose target uid equals the equipped rod uid are sent,
                    // even though the list belongs to that rod item.
                    if (info.m_nTargetItemUID == req.m_equipment.m_nRodUID)
                    {
                        JSONObject jitem = JSONObject.obj;
                        jitem.SetField("target_item_uid", info.m_nTargetItemUID);
                        jitem.SetField("socket_item_uid", info.m_nSocketItemUID);
                        jitem.SetField("attribute", info.m_strAttr);
                        jitem.SetField("count", info.m_iCount);
                        jitem.SetField("grade", info.m_iGrade);
                        jitem.SetField("exp", info.m_iExp);
                        jlist_item.Add(jitem);
                    }
                }
            }
        }
        jreq.SetField("equip_rod_socket_item_data", jlist_item);

        FishingItem fishingReelItem = UserInfo.Instance.GetItem(req.m_equipment.m_nReelUID);
        // A fresh array is created because the rod list is already attached to jreq, and adding to
        // the same object would alter it.
        jlist_item = JSONObject.arr;
        if (fishingReelItem != null)
        {
            using (List<EquipSocketItemInfo>.Enumerator enumerator = fishingReelItem.m_listSocketItemInfo.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    EquipSocketItemInfo info = enumerator.Current;
                    if (info.m_nTargetItemUID == req.m_equipment.m_nReelUID)
                    {
                        JSONObject jitem = JSONObject.obj;
                        jitem.SetField("target_item_uid", info.m_nTargetItemUID);
                        jitem.SetField("socket_item_uid", info.m_nSocketItemUID);
                        jitem.SetField("attribute", info.m_strAttr);
                        jitem.SetField("count", info.m_iCount);
                        jitem.SetField("grade", info.m_iGrade);
                        jitem.SetField("exp", info.m_iExp);
                        jlist_item.Add(jitem);
                    }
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
        jreq.SetField("consume_energy", req.m_iConsumeEnergy);
        jreq.SetField("night", req.m_bNight);
        jreq.SetField("difficulty", req.m_iDifficulty);

        // Full inventory snapshot as uid, id and count. Items with a uid of 0 or below are
        // skipped, so an entry with uid 0 is never sent.
        jlist_item = JSONObject.arr;
        using (List<FishingItem>.Enumerator enumerator = UserInfo.Data.m_listItem.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                FishingItem item = enumerator.Current;
                if (item.m_nItemUID <= 0)
                {
                    continue;
                }
                JSONObject jitem = JSONObject.obj;
                jitem.SetField("uid", item.m_nItemUID);
                jitem.SetField("id", item.m_strItemID);
                jitem.SetField("count", item.m_iCount);
                jlist_item.Add(jitem);
            }
        }
        jreq.SetField("item_list", jlist_item);

        // These helpers add their fields to jreq one after another, and each finishes before the
        // next starts and before the request is sent.
        yield return base.StartCoroutine(SetUserEquipAfter(jreq));
        yield return base.StartCoroutine(SetUserEquip2After(jreq));
        yield return base.StartCoroutine(SetGuildBuffListAfter(jreq));

        string webres = null;
        bool snding = true;
        // SendSeqAfter runs as its own coroutine. Its callback stores the text and clears snding,
        // and the loop below yields once per frame until that happens.
        base.StartCoroutine(SendSeqAfter(jreq, delegate (string webres1) {
            webres = webres1;
            snding = false;
        }));
        while (snding)
        {
            yield return null;
        }
        // When retries have failed, only the failure handler runs, and func is never called for
        // this request.
        if (CheckRetryFail())
        {
            base.StartCoroutine(CheckRetryFailAfter());
        }
        else
        {
            string webtext;
            if (!this.EndWeb2(webres, out webtext))
            {
                // A failure reported by EndWeb2 reaches func as a fresh response with return code
                // 200 and no parsed fields.
                FishingResGuildGoldenTry res_err = req.NewRes;
                res_err.m_iReturnCode = 200;
                func(res_err);
            }
            else
            {
                JSONObject json = new JSONObject(webtext);
                JSONObject jresult = json["result"];
                JSONObject jres = json["res"];
                // code stays -1 when the result has no code field, and CheckReturn still receives
                // that value with the message.
                int code = -1;
                if (jresult.IsExists("code"))
                {
                    code = jresult["code"].safeInt;
                }
                string message = jresult["message"].safeStr;
                this.CheckReturn(req, code, message);
                float waiting_delay = jres["waiting_delay"].safeFloat;
                // A positive waiting_delay is in seconds on the real-time clock, which ignores
                // time scaling. For example, 1.5 keeps this coroutine yielding every frame until
                // 1.5 seconds have passed since the check started.
                if (waiting_delay > 0f)
                {
                    float now = Time.realtimeSinceStartup;
                    while (Time.realtimeSinceStartup - now < waiting_delay)
                    {
                        yield return null;
                    }
                }
                // res is filled from jres whatever the return code. Success or failure is only
                // consulted later through IsReturnFail.
                FishingResGuildGoldenTry res = req.NewRes;
                res.SetCommonRes(jres);
                res.m_iReturnCode = code;
                res.m_strFishID = jres["fish_id"].safeStr;
                res.m_fFishLength = jres["fish_len"].safeFloat;
                res.m_fHP = jres["fish_hp"].safeFloat;
                res.m_iFishGrade = jres["fish_grade"].safeInt;
                res.m_iRewardPoint = jres["point"].safeInt;
                res.m_iRewardGold = jres["fish_gold"].safeInt;
                res.m_iRewardGoldBefore = jres["booster_before_gold"].safeInt;
                res.m_iRewardExp = jres["fish_exp"].safeInt;
                res.m_iRewardExpBefore = jres["booster_before_exp"].safeInt;
                res.m_iRewardPxp = jres["fish_pxp"].safeInt;
                res.m_iRewardPxpBefore = jres["booster_before_pxp"].safeInt;
                res.m_iRewardCash = jres["fish_cash"].safeInt;
                res.m_fFishFleeDist = jres["fish_flee_dist"].safeFloat;
                foreach (JSONObject item in safeList(jres["list_equip_item"]))
                {
                    FishingItem fitem = new FishingItem();
                    fitem.m_nItemUID = item["uid"].safeLong;
                    fitem.m_iCount = item["count"].safeInt;
                    res.m_listEquipItem.Add(fitem);
                }
                // A drop is kept only when its item id belongs to at least one of the seven
                // categories tested below; any other id is skipped without notice.
                foreach (JSONObject item in safeList(jres["drop_items"]))
                {
                    string str_itemId = item["item_id"].safeStr;
                    bool is_rod = GameData.IsRod(str_itemId);
                    bool is_reel = GameData.IsReel(str_itemId);
                    bool is_line = GameData.IsLine(str_itemId);
                    bool is_lure = GameData.IsLure(str_itemId);
                    bool is_etc = GameData.IsEtc(str_itemId);
                    bool is_pearl = GameData.IsPearl(str_itemId);
                    bool is_material = GameData.IsMaterial(str_itemId);
                    if (!is_rod && !is_reel && !is_line && !is_lure && !is_etc && !is_pearl && !is_material)
                    {
                        continue;
                    }
                    FishingItem fitem = new FishingItem();
                    fitem.m_nItemUID = item["uid"].safeLong;
                    fitem.m_strItemID = str_itemId;
                    fitem.m_iUpgrade = item["item_upgrade"].safeInt;
                    fitem.m_iCount = item["item_count"].safeInt;
                    fitem.m_strAttr = item["item_attr"].safeStr;
                    res.m_listDropItems.Add(fitem);
                }
                // m_iAddAmount is reset on every parsed response, while the other fever fields
                // change only when fever_info is present.
                FeverTimeInfo.instance.m_iAddAmount = 0;
                if (jres.IsExists("fever_info"))
                {
                    JSONObject fervercontest = jres["fever_info"];
                    FeverTimeInfo.instance.m_iCurAmount = fervercontest["count"].asInt();
                    // remain_time and reset_time are seconds counted from now and are turned into
                    // local dates.
                    FeverTimeInfo.instance.m_FeverEndDate = DateTime.Now.AddSeconds(fervercontest["remain_time"].safeInt);
                    FeverTimeInfo.instance.m_iFeverStatus = fervercontest["status"].asInt();
                    FeverTimeInfo.instance.m_ResetDate = DateTime.Now.AddSeconds(fervercontest["reset_time"].safeInt);
                    FeverTimeInfo.instance.m_iMaxAmount = fervercontest["max_count"].asInt();
                    FeverTimeInfo.instance.m_dKeepTime = fervercontest["max_time"].asInt();
                    FeverTimeInfo.instance.m_fDamagePercent = fervercontest["bonus_rate"].asFloat();
                    // The start date is derived as end minus max_time. With 300 seconds remaining
                    // and a max_time of 600, the start lies 300 seconds in the past.
                    FeverTimeInfo.instance.m_FeverStartDate = FeverTimeInfo.instance.m_FeverEndDate.AddSeconds((double)(-FeverTimeInfo.instance.m_dKeepTime));
                }
                // m_bShowDelay is set after every parsed response, with or without fever_info.
                FeverTimeInfo.instance.m_bShowDelay = true;
        
                // The rental cooldown is applied only when the response carries a
                // rental_friend_pearl object and its user_uid matches an in-game friend;
                // left_rental is turned into a date by GetLeftTimeDate.
                if (jres["rental_friend_pearl"].type == JSONObject.Type.OBJECT)
                {
                    JSONObject jitem = jres["rental_friend_pearl"];

                    long user_uid = jitem["user_uid"].safeLong;

                    FriendV4Info fInfo = UserInfo.FindFriendInGameByUserUID(user_uid);
                    if(fInfo != null)
                    {
                        fInfo.date_rent = UnityUtil.GetLeftTimeDate(jres["left_rental"].safeInt);

                        //대여한 펄 플래그 설정
                        if (UserInfo.SelectedFriendMainPearl != null)
                        {
                            // The flag goes on the currently selected pearl, not on any object
                            // looked up through the response's user_uid.
                            UserInfo.SelectedFriendMainPearl.m_bUsed = true;
                        }
                    }
                }

                TargetFishInfo.m_bStampSecret = jres["stamp_secret"].safeBool;
                TargetFishInfo.m_bStampBoss = jres["stamp_boss"].safeBool;
                TargetFishInfo.m_bStampHidden = jres["stamp_hidden"].safeBool;
                TargetFishInfo.m_bStampWild = jres["stamp_wild"].safeBool;
                TargetFishInfo.m_bStampNewrecord = jres["stamp_record"].safeBool;
                TargetFishInfo.m_bStampSpecial = jres["stamp_special"].safeBool;
                TargetFishInfo.m_bStampNewfish = jres["stamp_new"].safeBool;
                TargetFishInfo.m_bStampBig = jres["stamp_big"].safeBool;
                // Each hit flag mirrors the stamp just read, and the guild battle hit is cleared
                // for every response of this request.
                TargetFishInfo.m_bBossHit = TargetFishInfo.m_bStampBoss;
                TargetFishInfo.m_bBigHit = TargetFishInfo.m_bStampBig;
                TargetFishInfo.m_bNewHit = TargetFishInfo.m_bStampNewfish;
                TargetFishInfo.m_bNewRecordHit = TargetFishInfo.m_bStampNewrecord;
                TargetFishInfo.m_bSpecialHit = TargetFishInfo.m_bStampSpecial;
                TargetFishInfo.m_bHiddenHit = TargetFishInfo.m_bStampHidden;
                TargetFishInfo.m_bGuildBattleHit = false;
                // On success, energy, the fish creation time and a freshly cleared last fighting
                // log are stored and saved.
                if (!res.IsReturnFail)
                {
                    int iEnergy = jres["energy"].safeInt;
                    int iEnergySecond = jres["energy_left_time"].safeInt;
                    UserInfo.Data.m_iEnergy = iEnergy;
                    UserInfo.Instance.SetEnergyData(iEnergySecond);
                    GParticleCamera.RefreshTopbarEnergy();
                    TargetFishInfo.m_nFishCreateTime = jres["fish_create_time"].safeLong;
                    TargetFishInfo.ClearLastFightingLog();
                    TargetFishInfo.m_LastFightingLog.m_iTypeCode = 1;
                    TargetFishInfo.m_LastFightingLog.m_strMapID = req.m_strMapID;
                    TargetFishInfo.m_LastFightingLog.m_strFishID = res.m_strFishID;
                    // The fish length is stored as an integer scaled by 100000, so a length of 0.5
                    // becomes 50000.
                    TargetFishInfo.m_LastFightingLog.m_iFishLen = (int) (res.m_fFishLength * 100000f);
                    TargetFishInfo.m_LastFightingLog.m_iFishExp = res.m_iRewardExp;
                    TargetFishInfo.m_LastFightingLog.m_iFishGold = res.m_iRewardGold;
                    TargetFishInfo.m_LastFightingLog.m_strServerDate = jres["date"].safeStr;
                    TargetFishInfo.SaveLastFightingLog(false);
                }
                else
                {
                    // On failure with is_finish set, the teamwork refresh popup is shown and the
                    // coroutine ends here. ProcPacket is skipped and func is never called.
                    bool isFinish = jres["is_finish"].safeBool;
                    if (isFinish)
                    {
                        GuildInfo.Teamwork.ShowRefreshPopup(delegate {
                        });
                        yield break;
                    }
                }
        
                // ProcPacket runs before ProcResponseAfter, and func receives res only from inside
                // ProcResponseAfter's callback.
                PhpManagerProc.ProcPacket(res, req);
                yield return base.StartCoroutine(this.ProcResponseAfter<FishingResGuildGoldenTry>(res, jres, delegate {
                    func(res);
                }));
            }
        }
    }
    
    /// <summary>
    /// Starts the reward coroutine and returns at once; the result arrives later through func.
    /// </summary>
    public void SendRequest(FishingReqGuildGoldenReward req, FishingReqGuildGoldenReward.ResFunc func)
    {
        base.StartCoroutine(SendAfter(req, func));
    }
    
    private System.Collections.IEnumerator SendAfter(FishingReqGuildGoldenReward req, FishingReqGuildGoldenReward.ResFunc func)
    {
        // The last input position is captured before the one-frame wait. The gold, cash and exp
        // effects at the end start from this position.
        Vector3 gp_pos = GParticleCamera.LastInputPosition;
        yield return null;
        string msg = string.Empty;
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("fish_time", TargetFishInfo.m_fRunTime);
        // Item, material and fighting-log data are added by coroutines in sequence, then play data
        // is added synchronously before sending.
        yield return base.StartCoroutine(SetUserItemListAfter(jreq));
        yield return base.StartCoroutine(SetUserMaterialListAfter(jreq));
        yield return base.StartCoroutine(SetLastFightingLogAfter(jreq));
        SetUserPlayData(jreq);
        string webres = null;
        bool snding = true;
        base.StartCoroutine(SendSeqAfter(jreq, delegate (string webres1) {
            webres = webres1;
            snding = false;
        }));
        while (snding)
        {
            yield return null;
        }
        if (CheckRetryFail())
        {
            base.StartCoroutine(CheckRetryFailAfter());
        }
        else
        {
            string webtext;
            if (!this.EndWeb2(webres, out webtext))
            {
                FishingResGuildGoldenReward res_err = req.NewRes;
                res_err.m_iReturnCode = 200;
                func(res_err);
            }
            else
            {
                JSONObject json = new JSONObject(webtext);
                JSONObject jresult = json["result"];
                JSONObject jres = json["res"];
                int code = -1;
                if (jresult.IsExists("code"))
                {
                    code = jresult["code"].safeInt;
                }
                string message = jresult["message"].safeStr;
                this.CheckReturn(req, code, message);
                float waiting_delay = jres["waiting_delay"].safeFloat;
                if (waiting_delay > 0f)
                {
                    float now = Time.realtimeSinceStartup;
                    while (Time.realtimeSinceStartup - now < waiting_delay)
                    {
                        yield return null;
                    }
                }
                FishingResGuildGoldenReward res = req.NewRes;
                res.SetCommonRes(jres);
                res.m_iReturnCode = code;
                // add_cash and add_gold are read before ProcCommonReward runs and are used later
                // only to size the particle effects.
                int iAddCash = jres["add_cash"].safeInt;
                int iAddGold = jres["add_gold"].safeInt;
                PhpManagerProc.ProcCommonReward(jres);
                res.m_bNewMail = jres["new_mail"].safeBool;
                // A true new_mail sets the global mail flag. That flag is not undone when the
                // level-up step below clears res.m_bNewMail.
                if (res.m_bNewMail)
                {
                    UserInfo.IsMailExists = true;
                }
                // When ProcRewardLevelUp returns true, the new-mail flag on res is turned off.
                if (ProcRewardLevelUp(jres))
                {
                    res.m_bNewMail = false;
                }
                List<JSONObject> reward_mail = jres["reward_mail"].list;
                // Each mailed reward adds a line with its colour-tagged localized name. A positive
                // count also appears as x count, so a count of 3 shows the name with x3, while a
                // count of 0 shows the name alone.
                if (reward_mail.Count > 0)
                {
                    // The blank-line separator is added only when msg already has text.
                    if (msg.Length > 0)
                    {
                        msg = msg + "\n\n";
                    }
                    msg += Localization.Get("#EVENT_REWARD_TO_MAIL");
                    foreach (JSONObject jitem in reward_mail)
                    {
                        if (D.L)
                        {
                            Debug.LogError("reward_mail=" + jitem.ToString());
                        }
                        string item_id = jitem["item_id"].safeStr;
                        int item_count = jitem["item_count"].safeInt;
                        int item_upgrade = jitem["item_upgrade"].safeInt;
                        string color_tag = ShopColorV2.ItemNameColorTag(item_id, item_upgrade);
                        string item_name = Localization.Get(item_id);
                        msg += "\n";
                        if (item_count > 0)
                        {
                            msg = msg + Localization.Get("[#ffffff][{0} [#ffffff]x{1}]", new object[] { color_tag + item_name, item_count });
                        }
                        else
                        {
                            msg = msg + Localization.Get("[#ffffff][{0}[#ffffff]]", new object[] { color_tag + item_name });
                        }
                    }
                }
                // Entries with a nonzero uid are skipped. The first remaining entry whose id is a
                // pearl sets m_bNewMailPearl and ends the loop.
                foreach (JSONObject jitem in safeList(jres["reward_item_list"]))
                {
                    string id = jitem["id"].safeStr;
                    long uid = jitem["uid"].safeLong;
                    if (uid != 0L)
                    {
                        continue;
                    }
                    if (GameData.IsPearl(id))
                    {
                        res.m_bNewMailPearl = true;
                        break;
                    }
                }
                int iAddExp = jres["add_exp"].safeInt;
                int iAddEnergy = jres["add_energy"].safeInt;
                bool bChangeLevel = jres["change_level"].safeBool;
                // Fever fields are handled as in the try request, including the reset of
                // m_iAddAmount on every response.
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
                    FeverTimeInfo.instance.m_FeverStartDate = FeverTimeInfo.instance.m_FeverEndDate.AddSeconds((double)(-FeverTimeInfo.instance.m_dKeepTime));
                }
                FeverTimeInfo.instance.m_bShowDelay = true;
                // Teamwork data is reloaded from jres only when the response does not mark the run
                // finished.
                res.m_isFinish = jres["is_finish"].safeBool;
                if (!res.m_isFinish)
                {
                    GuildInfo.Teamwork.JsonToData(jres);
                }
                // Energy is updated only on success.
                if (!res.IsReturnFail)
                {
                    int iEnergy = jres["energy"].safeInt;
                    int iEnergySecond = jres["energy_left_time"].safeInt;
                    UserInfo.Data.m_iEnergy = iEnergy;
                    UserInfo.Instance.SetEnergyData(iEnergySecond);
                    // max_energy is optional, and FullEnergy keeps its earlier value when the key
                    // is absent.
                    if (jres.IsExists("max_energy"))
                    {
                        int iEnergyMax = jres["max_energy"].safeInt;
                        UserInfo.FullEnergy = iEnergyMax;
                    }
                    GParticleCamera.RefreshTopbarEnergy();
                }
                // The effects play whatever the return code, using the amounts read earlier and
                // the position captured at the start.
                GParticleCamera.PlayGold(iAddGold, gp_pos);
                GParticleCamera.PlayCash(iAddCash, gp_pos);
                GParticleCamera.PlayExp(iAddExp, gp_pos);
                // func is called only through ProcResponseAfter's callback, after it has handled
                // res and jres.
                yield return base.StartCoroutine(this.ProcResponseAfter<FishingResGuildGoldenReward>(res, jres, delegate {
                    func(res);
                }));
            }
        }
    }

    /// <summary>
    /// Plain holder with one success url and two failed attempts, each attempt carrying its url,
    /// error text and delay.
    /// </summary>
    public class WebConnectionCheckResult
    {
        // Methods
        public WebConnectionCheckResult()
        {
        }

        // Fields
        public string success_url;
        public string fail_url_1;
        public string fail_err_1;
        public float delay_1;
        public string fail_url_2;
        public string fail_err_2;
        public float delay_2;
    }

    private delegate void DelegateCheckUrl(string err, float delay);

    public delegate void DelegateDecBin(byte[] bin);

    public delegate void DelegatePacketCancel();

    private delegate void DelegateResponseSimple(JSONObject jres);

    private delegate void DelegateSendSeqAfter(string text);

    private delegate void DelegateServerCommand(JSONObject jcommand);

    public delegate void PhpDelegateBin(byte[] bin);

    private delegate void PhpDelegateText(string text);
}
