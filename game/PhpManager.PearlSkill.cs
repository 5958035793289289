/*
 * Sends pearl, skill-practice, stat-upgrade and inventory-sync requests to the server and applies
 * the replies to local player state. Each public SendRequest starts a matching SendAfter
 * coroutine. SendAfter builds a JSON body tagged with "api", hands it to SendSeqAfter, and polls a
 * flag every frame until the raw reply arrives. It then goes through the retry-fail check, the
 * EndWeb2 network check, parsing of "result" and "res", CheckReturn and ProcWaitingAfter before it
 * fills the response from req.NewRes. On success it writes the returned values into UserInfo or
 * SkillInfo, and ProcResponseAfter finally decides when the caller's func runs.
 */
using UnityEngine;
using System.Collections;

#region : Pearl
partial class PhpManager
{
    /// <summary>
    /// Sends the chosen main socket item uid and stores the uid the server echoes back, in both the
    /// response and UserInfo.m_nMainSocketItemUID. The local cache therefore follows the server's
    /// value rather than the requested one.
    /// </summary>
    private IEnumerator SendAfter(FishingReqSetMainPearl req, FishingReqSetMainPearl.ResFunc func)
    {
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("user_uid", UserInfo.UserUID);
        jreq.SetField("main_socket_item_uid", req.m_nMainSocketItemUID);
        // Fourteen-digit local timestamp running from year to second with no separators.
        string date = System.DateTime.Now.ToString("yyyyMMddHHmmss");
        // The current m_seq is read into a local and sent unchanged; nothing in this method
        // advances it.
        int seq = m_seq;
        jreq.SetField("date", date);
        jreq.SetField("seq", seq);
        jreq.SetField("sid", Hub2Manager.Instance.did);

        // The anonymous delegate captures webres and snding, so the wait loop below sees the reply
        // as soon as SendSeqAfter invokes the delegate.
        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate(string webres1) { webres = webres1; snding = false; })); // response data
        // Yields one frame per pass and ends only after the delegate has cleared snding.
        while (snding == true) { yield return null; }

        // When retries are exhausted, the failure handling runs in its own coroutine and this
        // method exits without calling func.
        if (CheckRetryFail() == true)
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        // If EndWeb2 reports a network failure, func receives a fresh response with m_iReturnCode
        // set to 200. That path skips CheckReturn, ProcWaitingAfter and ProcResponseAfter.
        bool isNetworkOK = EndWeb2(webres, out webtext);
        if (isNetworkOK == false)
        {
            FishingResSetMainPearl res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }

        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];
        // Defaults to -1 when "result" has no "code" field, and that -1 then becomes the
        // response's m_iReturnCode.
        int code = -1;
        if (jresult.IsExists("code")) code = jresult["code"].safeInt;
        string message = jresult["message"].safeStr;
        CheckReturn(req, code, message);
        // ProcWaitingAfter is awaited completely before the response object is created and filled.
        yield return StartCoroutine(ProcWaitingAfter(jres));
        FishingResSetMainPearl res = req.NewRes;
        res.SetCommonRes(jres);
        // Assigned after SetCommonRes, so the code parsed from "result" is the value func sees.
        res.m_iReturnCode = code;
        res.m_nMainSocketItemUID = jres["main_socket_item_uid"].safeLong;

        // This method has no IsReturnFail check, so the cache is overwritten on every reply that
        // parses.
        UserInfo.m_nMainSocketItemUID = res.m_nMainSocketItemUID;

        // func is wrapped in a delegate, so it runs only when ProcResponseAfter invokes that
        // delegate, after its own processing.
        yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
        {
            func(res);
        }));
    }

    /// <summary>
    /// Returns at once; the result reaches func later from the coroutine.
    /// </summary>
    public void SendRequest(FishingReqUsePearlPoint req, FishingReqUsePearlPoint.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
    /// <summary>
    /// Sends a socket item uid with an amount of experience to add. No user uid, date or seq is
    /// added here, unlike the main-pearl request.
    /// </summary>
    private IEnumerator SendAfter(FishingReqUsePearlPoint req, FishingReqUsePearlPoint.ResFunc func)
    {
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("socket_item_uid", req.m_nSocketItemUID);
        jreq.SetField("add_exp", req.m_iAddExp);

        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate(string webres1) { webres = webres1; snding = false; })); // response data
        while (snding == true) { yield return null; }

        if (CheckRetryFail() == true)
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        bool isNetworkOK = EndWeb2(webres, out webtext);
        if (isNetworkOK == false)
        {
            FishingResUsePearlPoint res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }

        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];
        int code = -1;
        if (jresult.IsExists("code")) code = jresult["code"].safeInt;
        string message = jresult["message"].safeStr;
        CheckReturn(req, code, message);
        yield return StartCoroutine(ProcWaitingAfter(jres));
        FishingResUsePearlPoint res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        // The cached pearl is updated only when the reply carries update_socket_item and UserInfo
        // already holds a pearl with that uid. Otherwise res gets at most the uid.
        if (jres.IsExists("update_socket_item") == true)
        {
            JSONObject jsocketData = jres["update_socket_item"];
            res.m_nSocketItemUID = jsocketData["socket_item_uid"].safeLong;
            EquipSocketItemInfo socketItem = UserInfo.GetUserPearlItem(res.m_nSocketItemUID);
            if (socketItem != null)
            {
                // The cached EquipSocketItemInfo is mutated in place, and the same instance is
                // handed to res, so any other holder of it sees the new grade, exp and count.
                socketItem.m_nTargetItemUID = jsocketData["target_item_uid"].safeLong;
                socketItem.m_strItemID = jsocketData["item_id"].safeStr;
                socketItem.m_strAttr = jsocketData["attribute"].safeStr;
                socketItem.m_iCount = jsocketData["count"].safeInt;
                socketItem.m_iGrade = jsocketData["grade"].safeInt;
                socketItem.m_iExp = jsocketData["exp"].safeInt;

                res.m_socketData_Set(socketItem);
            }
        }

        // Pearl point totals are written to UserInfo and res whatever the return code, because
        // this block has no IsReturnFail check.
        UserInfo.Data.m_iPearlPoint = jres["pearl_point"].safeInt;
        res.m_iPearlPoint = jres["pearl_point"].safeInt;
        res.m_iAddPearlPoint = jres["add_pearl_point"].safeInt;

        yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
        {
            func(res);
        }));
    }
}
#endregion 진주

#region : 스킬 수련
partial class PhpManager
{
    public void SendRequest(FishingReqSkillPractice req, FishingReqSkillPractice.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
    /// <summary>
    /// Requests the full skill-practice state: the player's per-skill records and the design table
    /// of reward tiers.
    /// </summary>
    private IEnumerator SendAfter(FishingReqSkillPractice req, FishingReqSkillPractice.ResFunc func)
    {
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());

        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate(string webres1) { webres = webres1; snding = false; })); // response data
        while (snding == true) { yield return null; }

        if (CheckRetryFail() == true)
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        bool isNetworkOK = EndWeb2(webres, out webtext);
        if (isNetworkOK == false)
        {
            FishingResSkillPractice res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }

        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];
        int code = -1;
        if (jresult.IsExists("code")) code = jresult["code"].safeInt;
        string message = jresult["message"].safeStr;
        CheckReturn(req, code, message);
        yield return StartCoroutine(ProcWaitingAfter(jres));
        FishingResSkillPractice res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;

        // SkillInfo is cleared before both loops refill it, so records missing from this reply do
        // not survive from an earlier call.
        if (res.IsReturnFail == false)
        {
            // 스킬수련 기록 초기화 시킴
            SkillInfo.Clear();
            // Each record is added to the response list and also stored in SkillInfo under its
            // m_iSkillType.
            foreach (JSONObject jRecordData in safeList(jres["skill_practice_list"]))
            {
                SkillPracticeRecordData data = new SkillPracticeRecordData();
                data.m_nUserUID = jRecordData["user_uid"].safeLong;
                data.m_iSkillType = jRecordData["skill_type"].safeInt;
                data.m_fRecord = jRecordData["record"].safeFloat;
                data.m_iRewardGold = jRecordData["reward_gold"].safeInt;
                data.m_iRewardSilver = jRecordData["reward_silver"].safeInt;
                data.m_iRewardBronze = jRecordData["reward_bronze"].safeInt;

                res.m_listSkillPractice.Add(data);
                SkillInfo.SetRecordData(data.m_iSkillType, data);
            }

            // 기획표 데이터
            foreach (JSONObject jTableData in safeList(jres["design_table"]))
            {
                SkillPracticeDesignTableData data = new SkillPracticeDesignTableData();
                data.m_strBronzeNPC = jTableData["bronze_npc"].safeStr;
                data.m_iBronzeRewardCount = jTableData["bronze_reward_count"].safeInt;
                data.m_strBronzeRewardItemID = jTableData["bronze_reward_item"].safeStr;
                data.m_fBronzeValue = jTableData["bronze_value"].safeFloat;

                data.m_strSilverNPC = jTableData["silver_npc"].safeStr;
                data.m_iSilverRewardCount = jTableData["silver_reward_count"].safeInt;
                data.m_strSilverRewardItemID = jTableData["silver_reward_item"].safeStr;
                data.m_fSilverValue = jTableData["silver_value"].safeFloat;

                data.m_strGoldNPC = jTableData["gold_npc"].safeStr;
                data.m_iGoldRewardCount = jTableData["gold_reward_count"].safeInt;
                data.m_strGoldRewardItemID = jTableData["gold_reward_item"].safeStr;
                data.m_fGoldValue = jTableData["gold_value"].safeFloat;

                data.m_iSkillType = jTableData["skill_type"].safeInt;
                data.m_iValueType = jTableData["value_type"].safeInt;

                res.m_listSkillDesignTable.Add(data);
                // Table rows are also keyed by m_iSkillType, which is how the update request later
                // finds the value type for a record.
                SkillInfo.SetTableData(data.m_iSkillType, data);
            }
        }

        yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
        {
            func(res);
        }));
    }

    public void SendRequest(FishingReqSkillPracticeReward req, FishingReqSkillPracticeReward.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
    /// <summary>
    /// Claims a practice reward for one skill type and reward type.
    /// </summary>
    private IEnumerator SendAfter(FishingReqSkillPracticeReward req, FishingReqSkillPracticeReward.ResFunc func)
    {
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("skill_type", req.m_iSkillType);
        jreq.SetField("reward_type", req.m_strRewardType);
        // SetUserItemListAfter is awaited before sending, so whatever it adds to jreq goes out
        // with the request.
        yield return StartCoroutine(SetUserItemListAfter(jreq));

        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate(string webres1) { webres = webres1; snding = false; })); // response data
        while (snding == true) { yield return null; }

        if (CheckRetryFail() == true)
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        bool isNetworkOK = EndWeb2(webres, out webtext);
        if (isNetworkOK == false)
        {
            FishingResSkillPracticeReward res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }

        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];
        int code = -1;
        if (jresult.IsExists("code")) code = jresult["code"].safeInt;
        string message = jresult["message"].safeStr;
        CheckReturn(req, code, message);
        yield return StartCoroutine(ProcWaitingAfter(jres));
        FishingResSkillPracticeReward res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;

        if (res.IsReturnFail == false)
        {
            // Common reward processing runs on the reply before the mail flag and the record are
            // read.
            PhpManagerProc.ProcCommonReward(jres);
            res.m_bNewMail = jres["new_mail"].safeBool; ;
            // The mail flag is only ever raised here; a false new_mail leaves
            // UserInfo.IsMailExists as it was.
            if (res.m_bNewMail == true) UserInfo.IsMailExists = true;

            if (jres.IsExists("skill_practice"))
            {
                JSONObject jRecordData = jres["skill_practice"];
                
                // Fetches the existing record object from SkillInfo for the returned skill type
                // and overwrites its fields in place. res is given that same shared instance.
                SkillPracticeRecordData data = SkillInfo.GetRecordData(jRecordData["skill_type"].safeInt);
                data.m_nUserUID = jRecordData["user_uid"].safeLong;
                data.m_iSkillType = jRecordData["skill_type"].safeInt;
                data.m_fRecord = jRecordData["record"].safeFloat;
                data.m_iRewardGold = jRecordData["reward_gold"].safeInt;
                data.m_iRewardSilver = jRecordData["reward_silver"].safeInt;
                data.m_iRewardBronze = jRecordData["reward_bronze"].safeInt;

                res.m_updatedRecordData_Set(data);
            }

            // Reward items are copied into res only; this loop does not add them to the inventory.
            foreach (JSONObject jitem in safeList(jres["reward_item_list"]))
            {
                FishingItem fitem = new FishingItem();
                fitem.m_strItemID = jitem["id"].safeStr;
                fitem.m_iCount = jitem["count"].safeInt;

                res.m_listRewardItem.Add(fitem);
            }
        }

        yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
        {
            func(res);
        }));
    }

    public void SendRequest(FishingReqSkillPracticeUpdate req, FishingReqSkillPracticeUpdate.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
    /// <summary>
    /// Submits a new practice record and works out whether it beats the previous best.
    /// </summary>
    private IEnumerator SendAfter(FishingReqSkillPracticeUpdate req, FishingReqSkillPracticeUpdate.ResFunc func)
    {
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("skill_type", req.m_iSkillType);
        jreq.SetField("record", req.m_fRecord);

        // 기존 데이터
        SkillInfo.m_fPrevBestRecord = SkillInfo.GetRecordData(req.m_iSkillType).m_fRecord;

        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate(string webres1) { webres = webres1; snding = false; })); // response data
        while (snding == true) { yield return null; }

        if (CheckRetryFail() == true)
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        bool isNetworkOK = EndWeb2(webres, out webtext);
        if (isNetworkOK == false)
        {
            FishingResSkillPracticeUpdate res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }

        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];
        int code = -1;
        if (jresult.IsExists("code")) code = jresult["code"].safeInt;
        string message = jresult["message"].safeStr;
        CheckReturn(req, code, message);
        yield return StartCoroutine(ProcWaitingAfter(jres));
        FishingResSkillPracticeUpdate res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        if (res.IsReturnFail == false)
        {
            if (jres.IsExists("skill_practice"))
            {
                JSONObject jRecordData = jres["skill_practice"];
                SkillPracticeRecordData data = SkillInfo.GetRecordData(jRecordData["skill_type"].safeInt);
                data.m_nUserUID = jRecordData["user_uid"].safeLong;
                data.m_iSkillType = jRecordData["skill_type"].safeInt;
                data.m_fRecord = jRecordData["record"].safeFloat;
                data.m_iRewardGold = jRecordData["reward_gold"].safeInt;
                data.m_iRewardSilver = jRecordData["reward_silver"].safeInt;
                data.m_iRewardBronze = jRecordData["reward_bronze"].safeInt;

                res.m_updatedRecordData_Set(data);

                // updated_reward_type is used only when its JSON type is NUMBER, and it is then
                // stored as a string through safeStr. Any other type leaves an empty message.
                if (jRecordData["updated_reward_type"].type == JSONObject.Type.NUMBER)
                {
                    SkillInfo.m_strShowWinMessage = jRecordData["updated_reward_type"].safeStr;
                }
                else
                {
                    SkillInfo.m_strShowWinMessage = string.Empty;
                }

                // 신기록여부
                SkillPracticeDesignTableData tableData = SkillInfo.GetTableData(data.m_iSkillType);
                // Compares the saved previous best with the record the client submitted, not the
                // one the server returned, and passes the table row's m_iValueType to decide which
                // counts as better.
                if (PopupSkillRecordCamera.IsOverRecord(tableData.m_iValueType, SkillInfo.m_fPrevBestRecord, req.m_fRecord) == true)
                {
                    SkillInfo.m_bIsNewRecord = true;
                }
                else
                {
                    SkillInfo.m_bIsNewRecord = false;
                }
            }
            else
            {
                // Both flags are reset when no record comes back, so a message or new-record flag
                // from an earlier call cannot carry over.
                SkillInfo.m_strShowWinMessage = string.Empty;
                SkillInfo.m_bIsNewRecord = false;
            }

            res.m_bIsRecordOverwrite = jres["is_record_overwrite"].safeBool;
        }

        yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
        {
            func(res);
        }));
    }
}
#endregion 스킬 수련

#region : 진주분해
partial class PhpManager
{
    public void SendRequest(FishingReqPearlDisassemble req, FishingReqPearlDisassemble.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
    /// <summary>
    /// Disassembles one pearl, sending its uid, its item id and the user item list.
    /// </summary>
    private IEnumerator SendAfter(FishingReqPearlDisassemble req, FishingReqPearlDisassemble.ResFunc func)
    {
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("pearl_uid", req.m_nPearlUID);
        jreq.SetField("item_id", req.m_strItemID);
        yield return StartCoroutine(SetUserItemListAfter(jreq));

        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate(string webres1) { webres = webres1; snding = false; })); // response data
        while (snding == true) { yield return null; }

        if (CheckRetryFail() == true)
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        bool isNetworkOK = EndWeb2(webres, out webtext);
        if (isNetworkOK == false)
        {
            FishingResPearlDisassemble res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }

        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];
        int code = -1;
        if (jresult.IsExists("code")) code = jresult["code"].safeInt;
        string message = jresult["message"].safeStr;
        CheckReturn(req, code, message);
        yield return StartCoroutine(ProcWaitingAfter(jres));
        FishingResPearlDisassemble res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;

        if (res.IsReturnFail == false)
        {
            // 보상
            PhpManagerProc.ProcCommonReward(jres);

            // Only the amount gained goes into res; the total flour comes separately from
            // pearl_flour.
            res.m_iAddPearlFlour = jres["add_pearl_flour"].safeInt;

            UserInfo.SetPearlFlour(jres["pearl_flour"].safeInt);

            // The pearl is removed by the uid that was requested, not by any uid in the reply.
            UserInfo.RemoveUserPearlItem(req.m_nPearlUID);
        }

        yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
        {
            func(res);
        }));
    }
}
#endregion 진주분해

#region : 낚시줄수련

partial class PhpManager
{
    public void SendRequest(FishingReqUpgradeUserStatus req, FishingReqUpgradeUserStatus.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
    /// <summary>
    /// Buys the next grade of a player stat for pearl flour and gold while input is locked.
    /// </summary>
    private IEnumerator SendAfter(FishingReqUpgradeUserStatus req, FishingReqUpgradeUserStatus.ResFunc func)
    {
        // The last input position is read before input is locked, so the gold effect later plays
        // where the player last tapped.
        Vector3 gp_pos = GParticleCamera.LastInputPosition;

        // input off
        UIManager.SafeLockInput();
        // One frame passes after locking input before the request is built.
        yield return null;

        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("user_uid", UserInfo.UserUID);
        jreq.SetField("stat_type", req.m_iStatType);
        jreq.SetField("next_grade", req.m_iNextGrade);
        jreq.SetField("pearl_flour_price", req.m_iPearlFlourPrice);
        jreq.SetField("gold_price", req.m_iGoldPrice);
        string date = System.DateTime.Now.ToString("yyyyMMddHHmmss");
        int seq = m_seq;
        jreq.SetField("date", date);
        jreq.SetField("seq", seq);
        jreq.SetField("sid", Hub2Manager.Instance.did);
        // Besides the date, seq and sid fields, this request also sends the client language.
        jreq.SetField("language", PluginInfo.GetLanguage());


        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate(string webres1) { webres = webres1; snding = false; })); // response data
        while (snding == true) { yield return null; }

        // input on
        UIManager.SafeUnlockInput();

        if (CheckRetryFail() == true)
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        bool isNetworkOK = EndWeb2(webres, out webtext);
        if (isNetworkOK == false)
        {
            FishingResUpgradeUserStatus res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }

        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];
        int code = -1;
        if (jresult.IsExists("code")) code = jresult["code"].safeInt;
        string message = jresult["message"].safeStr;
        CheckReturn(req, code, message);
        yield return StartCoroutine(ProcWaitingAfter(jres));
        FishingResUpgradeUserStatus res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        if (res.IsReturnFail == false)
        {
            // Gold
            UserInfo.Data.m_iGold = jres["gold"].safeInt;

            // Status
            if (jres.IsExists("user_status_grade"))
            {
                JSONObject juser_status_grade = jres["user_status_grade"];

                UserInfo.AccessoryLevel.m_iLevel = juser_status_grade["status_level"].safeInt;
                UserInfo.AccessoryLevel.m_iCriticalChanceLevel = juser_status_grade["critical_chance"].safeInt;
                UserInfo.AccessoryLevel.m_iCriticalDamageLevel = juser_status_grade["critical_damage"].safeInt;
                UserInfo.AccessoryLevel.m_iHitRateLevel = juser_status_grade["hit_rate"].safeInt;
                UserInfo.AccessoryLevel.m_iStaminaLevel = juser_status_grade["stamina"].safeInt;
            }

            UserInfo.SetPearlFlour(jres["pearl_flour"].safeInt);

            // Visual only: with a gold price of 500 this plays -500 at the saved tap position. The
            // balance itself already came from the server above.
            GParticleCamera.PlayGold(-req.m_iGoldPrice, gp_pos);
        }

        yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
        {
            func(res);
        }));
    }
}

#endregion 낚시줄수련

#region : 인벤토리 동기화. 작업내용 전송

partial class PhpManager
{
    public void SendRequest(FishingReqSyncInventory req, FishingReqSyncInventory.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
    /// <summary>
    /// Pulls pending server-side changes to currency and inventory, then shows a popup listing any
    /// event rewards.
    /// </summary>
    private IEnumerator SendAfter(FishingReqSyncInventory req, FishingReqSyncInventory.ResFunc func)
    {
        Vector3 gp_pos = GParticleCamera.LastInputPosition;

        // input off
        UIManager.SafeLockInput();
        yield return null;

        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        

        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate(string webres1) { webres = webres1; snding = false; })); // response data
        while (snding == true) { yield return null; }

        // input on
        UIManager.SafeUnlockInput();

        if (CheckRetryFail() == true)
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        bool isNetworkOK = EndWeb2(webres, out webtext);
        if (isNetworkOK == false)
        {
            FishingResSyncInventory res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }

        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];
        int code = -1;
        if (jresult.IsExists("code")) code = jresult["code"].safeInt;
        string message = jresult["message"].safeStr;
        CheckReturn(req, code, message);
        yield return StartCoroutine(ProcWaitingAfter(jres));
        FishingResSyncInventory res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        if (res.IsReturnFail == false)
        {
            // Currency totals are replaced only when change_currency is true, and energy only when
            // energy_left_time is also present.
            if (jres["change_currency"].safeBool == true)
            {
                // Gold
                UserInfo.Data.m_iCash = jres["cash"].safeInt;
                UserInfo.Data.m_iGold = jres["gold"].safeInt;
                UserInfo.Data.m_iGachaTicket = jres["gacha"].safeInt;
                UserInfo.Data.m_iGachaGoldTicket = jres["gacha_gold"].safeInt;
                UserInfo.Data.m_iGachaCashTicket = jres["gacha_cash"].safeInt;
                UserInfo.Data.m_iGachaGoldPearlTicket = jres["gacha_pearl_normal"].safeInt;
                UserInfo.Data.m_iGachaCashPearlTicket = jres["gacha_pearl_premium"].safeInt;
                UserInfo.Data.m_iPearlPoint = jres["pearl_point"].safeInt;
                UserInfo.SetPearlFlour(jres["pearl_flour"].safeInt);

                if (jres.IsExists("energy_left_time"))
                {
                    UserInfo.Data.m_iEnergy = jres["energy"].safeInt;
                    UserInfo.Instance.SetEnergyData(jres["energy_left_time"].safeInt);
                }
            }

            // Items with uid 0 are logged (when D.L is set) and skipped. A known uid updates the
            // cached item in place, and an unknown uid creates a new FishingItem and adds it.
            foreach (JSONObject jitem in safeList(jres["change_item_list"]))
            {
                long uid = jitem["uid"].safeLong;
                if (uid == 0)
                {
                    if (D.L) Debug.LogError("uid is 0, " + jitem.ToString());
                }
                else
                {
                    string id = jitem["id"].safeStr;
	                int count = jitem["count"].safeInt;
	                string attr = jitem["attr"].safeStr;
	                int upgrade = jitem["upgrade"].safeInt;

	                FishingItem item = UserInfo.Instance.GetItem(uid);
	                if (item == null)
	                {
	                    item = new FishingItem();
	                    item.m_nItemUID = uid;
	                    item.m_strItemID = id;
	                    item.m_iCount = count;
                        item.m_strAttr = attr;
                        item.m_iUpgrade = upgrade;
	                    UserInfo.Instance.AddItem(item);
	                }
	                else
	                {
	                    item.m_strItemID = id;
	                    item.m_iCount = count;
                        item.m_strAttr = attr;
                        item.m_iUpgrade = upgrade;
	                }
                }
            }

            foreach (JSONObject jitem in safeList(jres["delete_item_list"]))
            {
                // Entries in delete_item_list are bare uids, not objects.
                long uid = jitem.safeLong;
                UserInfo.Instance.RemoveItem(uid);
            }

            // msg collects an inventory-reward section and then a mail-reward section. With two
            // bag rewards and one mail reward it holds the bag header and two lines, then a blank
            // line, the mail header and one line.
            string msg = string.Empty;
            var reward_inventory = jres["reward_inventory"].list;
            if (reward_inventory.Count > 0)
            {
                msg += Localization.Get("#EVENT_REWARD_TO_BAG");
                foreach (JSONObject jitem in reward_inventory)
                {
                    var item_id = jitem["item_id"].safeStr;
                    var item_count = jitem["item_count"].safeInt;
                    var item_upgrade = jitem["item_upgrade"].safeInt;
                    // The tag from ShopColorV2 is placed before the localized name so the name
                    // gets that colour.
                    string color_tag = ShopColorV2.ItemNameColorTag(item_id, item_upgrade);
                    string item_name = Localization.Get(item_id);

                    msg += "\n";
                    // Items with a positive count are shown as "name xN"; a count of 0 or less
                    // shows the name alone.
                    if (item_count > 0)
                    {
                        msg += Localization.Get("[#ffffff][{0} [#ffffff]x{1}]", color_tag+item_name, item_count);
                    }
                    else
                    {
                        msg += Localization.Get("[#ffffff][{0}[#ffffff]]", color_tag+item_name);
                    }
                }
            }

// [#] 이벤트 보상 - 우편
            var reward_mail = jres["reward_mail"].list;
            if (reward_mail.Count > 0)
            {
                // The blank-line separator is added only when the inventory section has already
                // written something.
                if (msg.Length > 0) msg += "\n\n";
                msg += Localization.Get("#EVENT_REWARD_TO_MAIL");
                foreach (JSONObject jitem in reward_mail)
                {
                    if (D.L) Debug.LogError("reward_mail=" + jitem.ToString());
                    var item_id = jitem["item_id"].safeStr;
                    var item_count = jitem["item_count"].safeInt;
                    var item_upgrade = jitem["item_upgrade"].safeInt;
                    string color_tag = ShopColorV2.ItemNameColorTag(item_id, item_upgrade);
                    string item_name = Localization.Get(item_id);

                    msg += "\n";
                    if (item_count > 0)
                    {
                        msg += Localization.Get("[#ffffff][{0} [#ffffff]x{1}]", color_tag + item_name, item_count);
                    }
                    else
                    {
                        msg += Localization.Get("[#ffffff][{0}[#ffffff]]", color_tag + item_name);
                    }
                }
            }

            // The popup appears only when some reward was listed. Server-supplied title and button
            // keys replace the defaults when present.
            if (msg.Length > 0)
            {
                string title = "MAIL_EVENT_REWARD";
                if (jres.IsExists("popup_title_name"))
                {
                    title = jres["popup_title_name"].safeStr;
                }
                string button = "#Error_Done";
                if (jres.IsExists("popup_button_name"))
                {
                    button = jres["popup_button_name"].safeStr;
                }
                PopupCamera popup = PopupCamera.Instantiate();
                popup.m_textTitle.LocalizedText = title;
                popup.m_textContents.LocalizedText = msg;
                popup.m_buttonYes.LocalizedText = button;
                // Hiding needs no follow-up, and either button answer simply hides the popup.
                popup.m_delegateHide = delegate (PopupCamera a) { };
                popup.m_delegateCommand = delegate (PopupCamera a, bool b)
                {
                    popup.Hide();
                };

                // The No button and the head are moved to the upper camera layer before Show is
                // called.
                UnityUtil.SetLayerRecursively(popup.m_buttonNo, (int)QuariTo.Layer.Layer_14_CameraUpper);
                UnityUtil.SetLayerRecursively(popup.m_tmHead, (int)QuariTo.Layer.Layer_14_CameraUpper);
                popup.Show();
            }
        }

        yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
        {
            func(res);
        }));
    }
}

#endregion 인벤토리 동기화. 작업내용 전송

#region : 우편에서 아이템 받기
partial class PhpManager
{
    /// <summary>
    /// Starts the SendAfter overload for FishingReqTakeMailItem2 as a coroutine; the reply reaches
    /// func later.
    /// </summary>
    public void SendRequest(FishingReqTakeMailItem2 req, FishingReqTakeMailItem2.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
}
#endregion 우편에서 아이템 받기
