/*
 * Sends friend, pearl, contest-ranking and equipment requests to the server as JSON and turns each
 * reply into a typed response object for a caller-supplied callback. Each public SendRequest
 * overload starts a SendAfter coroutine. That coroutine builds a JSON object whose "api" field is
 * req.ToString(), runs SendSeqAfter as a second coroutine, and polls every frame until that
 * coroutine's callback hands back the raw reply. It then takes one of three paths: CheckRetryFail
 * hands off to CheckRetryFailAfter and ends without calling the callback; an EndWeb2 failure
 * yields a response with return code 200; otherwise result.code and result.message go to
 * CheckReturn, the response is filled from "res", and ProcResponseAfter invokes the callback.
 * Several handlers also rewrite shared UserInfo state (gold, friend maps, the friend main-pearl
 * list) before the callback runs.
 */
using System.Collections;
using UnityEngine;

partial class PhpManager : MonoBehaviour
{
    /// <summary>
    /// Sells one socket item by its uid and, on success, updates local gold and removes the item
    /// from the user's pearl list before reporting back through func.
    /// </summary>
    IEnumerator SendAfter(FishingReqSellSocketItem req, FishingReqSellSocketItem.ResFunc func)
    {
        // Read at the start, before the lock and the wait, so the gold effect at the end plays
        // from the input that started the sale rather than from wherever the last input is when
        // the reply arrives.
        Vector3 gp_pos = GParticleCamera.LastInputPosition;

        // Input stays locked and the loading indicator stays visible for the whole round trip;
        // both are released before any result branch, so the retry-fail and error exits below do
        // not leave input locked.
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();

        // One frame passes after the lock and loading indicator are set, before the request is
        // built and sent.
        yield return null;

        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("user_uid", UserInfo.UserUID);
        jreq.SetField("socket_item_uid", req.m_nSocketItemUID);

        // webres and snding are captured by the callback below; that callback is the only place
        // snding becomes false, so the polling loop waits exactly until SendSeqAfter reports back.
        string webres = null;
        bool snding = true;
        // SendSeqAfter runs as its own coroutine, and this method checks its completion each frame
        // instead of yielding on it.
        StartCoroutine(SendSeqAfter(jreq, delegate (string webres1)
        {
            webres = webres1;
            snding = false;
        }));
        
        while (snding)
        {
            yield return null;
        }

        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();

        // On a retry failure the retry handling is started and this coroutine ends, so func is
        // never called for this request.
        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        // When EndWeb2 rejects the reply, a fresh response with return code 200 goes straight to
        // func, skipping CheckReturn and ProcResponseAfter.
        if (!EndWeb2(webres, out webtext))
        {
            FishingResSellSocketItem res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
        }
        else
        {
            JSONObject json = new JSONObject(webtext);
            JSONObject jresult = json["result"];
            JSONObject jres = json["res"];
        
            // Defaults to -1 when "result" has no "code" key, and that -1 becomes the response's
            // m_iReturnCode.
            int code = -1;
            if (jresult.IsExists("code"))
            {
                code = jresult["code"].safeInt;
            }
            string message = jresult["message"].safeStr;
            // CheckReturn sees the code and message before the response object exists, so it works
            // only from these raw values.
            CheckReturn(req, code, message);
            
            FishingResSellSocketItem res = req.NewRes;
            res.SetCommonRes(jres);
            res.m_iReturnCode = code;
            res.m_iAddGold = jres["add_gold"].safeInt;
            res.m_iGold = jres["gold"].safeInt;
            
            // Local state is touched only when the server did not report failure. Gold is replaced
            // with the server's total only when add_gold is positive: with add_gold 0, m_iGold is
            // still filled on the response but UserInfo gold stays unchanged. The sold item is
            // removed locally in every success case.
            if (!res.IsReturnFail)
            {
                if (res.m_iAddGold > 0)
                {
                    UserInfo.Data.m_iGold = jres["gold"].safeInt;
                }
        
                UserInfo.RemoveUserPearlItem(req.m_nSocketItemUID);
            }
            
            // func runs inside the ProcResponseAfter callback, and this coroutine waits for that
            // coroutine to finish before moving on.
            yield return StartCoroutine(ProcResponseAfter(res, jres, delegate ()
            {
                func(res);
            }));
            
            // Runs after the callback path completes, whether or not the return code was a
            // failure, using the add_gold amount read from the reply and the position captured at
            // the start.
            GParticleCamera.PlayGold(res.m_iAddGold, gp_pos);
        }
    }


    /// <summary>
    /// Returns at once; the request and callback run in a coroutine owned by this MonoBehaviour, so
    /// disabling or destroying it stops a pending request.
    /// </summary>
    public void SendRequest(FishingReqFriendV4GetList req, FishingReqFriendV4GetList.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    /// <summary>
    /// Fetches the friend list for the given hub uids and refreshes the daily energy-send counters
    /// when the reply carries them; unlike the sell request, it shows no loading indicator and does
    /// not lock input.
    /// </summary>
    IEnumerator SendAfter(FishingReqFriendV4GetList req, FishingReqFriendV4GetList.ResFunc func)
    {
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        
        // Each FishingLong is unwrapped to its raw m_long value so the server receives a plain
        // JSON array of numbers.
        JSONObject jlist_hub_uid = JSONObject.arr;
        foreach (FishingLong uid in req.m_listHubUID)
        {
            jlist_hub_uid.Add(JSONObject.MakeValue(uid.m_long));
        }
        jreq.SetField("list_hub_uid", jlist_hub_uid);
        
        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate (string webres1)
        {
            webres = webres1;
            snding = false;
        }));

        while (snding)
        {
            yield return null;
        }

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        if (!EndWeb2(webres, out webtext))
        {
            FishingResFriendV4GetList res_err = req.NewRes;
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
            CheckReturn(req, code, message);
        
            FishingResFriendV4GetList res = req.NewRes;
            res.SetCommonRes(jres);
            res.m_iReturnCode = code;


            res.m_bNeedSync = jres["need_sync"].safeBool;
            // Cleared before filling so the response's list holds only the friends from this
            // reply.
            res.m_listFriend.Clear();
            foreach (JSONObject jitem in safeList(jres["friend_list"]))
            {
                // Each reply entry becomes a new FishingFriendV4Server; the left_* fields carry
                // remaining-time values as integers, not dates.
                FishingFriendV4Server friend = new FishingFriendV4Server();
                friend.m_nHubUID = jitem["hub_uid"].safeLong;
                friend.m_nUserUID = jitem["user_uid"].safeLong;
                friend.m_iLevel = jitem["level"].safeInt;

                friend.m_iLeftTimeLastLogin = jitem["left_login"].safeInt;
                friend.m_iLeftTimeLastEnergySend = jitem["left_send"].safeInt;
                friend.m_iLeftTimeLastRentalPearl = jitem["left_rental"].safeInt;

                friend.m_iState = jitem["state"].safeInt;
                friend.m_iPoint = jitem["point"].safeInt;
                friend.m_strGuildName = jitem["guild_name"].safeStr;
                friend.m_strHubID = jitem["hub_id"].safeStr;

                friend.m_iTier = jitem["tier"].safeInt;

                // The friend's main pearl is copied field by field into the m_mainPearl object the
                // friend already holds; no new pearl object is created here.
                JSONObject jpearl = jitem["main_pearl"];
                friend.m_mainPearl.m_nSocketItemUID = jpearl["uid"].safeLong;
                friend.m_mainPearl.m_strItemID = jpearl["id"].safeStr;
                friend.m_mainPearl.m_strAttr = jpearl["attr"].safeStr;
                friend.m_mainPearl.m_iGrade = jpearl["grade"].safeInt;


                res.m_listFriend.Add(friend);
            }





            // Both counters are updated only when day_energy_send_count is present. The reset date
            // is then derived from left_reset_day_energy_send_count through
            // UnityUtil.GetLeftTimeDate, even if that key is absent.
            if (jres.IsExists("day_energy_send_count"))
            {
                UserInfo.DayEnergySendCount = jres["day_energy_send_count"].safeInt;
                UserInfo.DateResetDayEnergySendCount = UnityUtil.GetLeftTimeDate(jres["left_reset_day_energy_send_count"].safeInt);
            }

            yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
            {
                func(res);
            }));
        }
    }

    public void SendRequest(FishingReqFriendV4Sync req, FishingReqFriendV4Sync.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    /// <summary>
    /// Sends the list of friend hub uids to sync and returns only the common response fields and
    /// the return code; it parses no extra payload and changes no local state.
    /// </summary>
    IEnumerator SendAfter(FishingReqFriendV4Sync req, FishingReqFriendV4Sync.ResFunc func)
    {
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());

        JSONObject jarr = JSONObject.arr;
        // Sent under the key "friend_uid_list" although the values are hub uids taken from
        // m_listFriendHubUID.
        foreach (FishingLong hub_uid in req.m_listFriendHubUID)
        {
            jarr.Add(JSONObject.MakeValue(hub_uid.m_long));
        }
        jreq.SetField("friend_uid_list", jarr);
        
        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate (string webres1)
        {
            webres = webres1;
            snding = false;
        }));

        while (snding)
        {
            yield return null;
        }

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        if (!EndWeb2(webres, out webtext))
        {
            FishingResFriendV4Sync res_err = req.NewRes;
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
            CheckReturn(req, code, message);

            FishingResFriendV4Sync res = req.NewRes;
            res.SetCommonRes(jres);
            res.m_iReturnCode = code;

            yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
            {
                func(res);
            }));
        }
    }

    public void SendRequest(FishingReqFriendV4Send req, FishingReqFriendV4Send.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    /// <summary>
    /// Sends an item (id and count) to a list of friends and updates the local daily energy-send
    /// count from the reply.
    /// </summary>
    IEnumerator SendAfter(FishingReqFriendV4Send req, FishingReqFriendV4Send.ResFunc func)
    {
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());

        // The array is created before the item fields are set but only attached after it is
        // filled, so the order of the SetField calls does not affect its contents.
        JSONObject jarr = JSONObject.arr;
        jreq.SetField("item_id", req.m_strItemID);
        jreq.SetField("item_count", req.m_iItemCount);

        foreach (FishingLong hub_uid in req.m_listSendFriendHubUID)
        {
            jarr.Add(JSONObject.MakeValue(hub_uid.m_long));
        }
        jreq.SetField("friend_uid_list", jarr);
        
        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate (string webres1)
        {
            webres = webres1;
            snding = false;
        }));

        while (snding)
        {
            yield return null;
        }

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        if (!EndWeb2(webres, out webtext))
        {
            FishingResFriendV4Send res_err = req.NewRes;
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
            CheckReturn(req, code, message);

            // ProcWaitingAfter runs on the raw "res" object after CheckReturn and before the
            // response is built, so its work is done before SetCommonRes reads the same data.
            yield return StartCoroutine(ProcWaitingAfter(jres));

            FishingResFriendV4Send res = req.NewRes;
            res.SetCommonRes(jres);
            res.m_iReturnCode = code;

            // Only the count is refreshed here; the reset date that the friend-list request also
            // sets is left as it was.
            if (jres.IsExists("day_energy_send_count"))
            {
                UserInfo.DayEnergySendCount = jres["day_energy_send_count"].safeInt;
            }

            yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
            {
                func(res);
            }));
        }
    }

    public void SendRequest(FishingReqFriendV4Del req, FishingReqFriendV4Del.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    /// <summary>
    /// Deletes a friend or cancels a friend request, then reconciles the three local friend maps
    /// according to whether the server says the pair is already friends.
    /// </summary>
    IEnumerator SendAfter(FishingReqFriendV4Del req, FishingReqFriendV4Del.ResFunc func)
    {
        // Waits one frame before building the request; no input lock or loading indicator is used
        // here.
        yield return null;

        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("user_uid", UserInfo.UserUID);
        jreq.SetField("friend_uid", req.m_nFriendHubUID);
        jreq.SetField("cancel_request", req.m_bCancelRequest);

        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate (string webres1)
        {
            webres = webres1;
            snding = false;
        }));

        while (snding)
        {
            yield return null;
        }

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        if (!EndWeb2(webres, out webtext))
        {
            FishingResFriendV4Del res_err = req.NewRes;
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
            CheckReturn(req, code, message);

            yield return StartCoroutine(ProcWaitingAfter(jres));

            FishingResFriendV4Del res = req.NewRes;
            res.SetCommonRes(jres);
            res.m_iReturnCode = code;


            res.m_bAlreadyFriend = jres["already_friend"].safeBool;
            res.m_iLeftTimeSend = jres["left_send"].safeInt;

            // Local maps change only on success. If already_friend is set, the entry moves from
            // the request map to the friend map with its send date taken from left_send. Otherwise
            // the hub uid is removed from the friend, request and response maps alike.
            if (!res.IsReturnFail)
            {
                if (res.m_bAlreadyFriend)
                {
                    // When the entry is missing from the request map, only an error is logged; the
                    // friend map is not touched in that case.
                    if (UserInfo.MapFriendV4Req.ContainsKey(req.m_nFriendHubUID))
                    {
                        FriendV4Info friend = UserInfo.MapFriendV4Req[req.m_nFriendHubUID];
                        friend.date_send = UnityUtil.GetLeftTimeDate(res.m_iLeftTimeSend);
                        // Writing the entry back through the indexer keeps the new date_send
                        // whether FriendV4Info is a reference or a value type, and this happens
                        // before the request-map entry is removed.
                        UserInfo.MapFriendV4[req.m_nFriendHubUID] = friend;
                        UserInfo.MapFriendV4Req.Remove(req.m_nFriendHubUID);
                    }
                    else
                    {
                        if (D.L) Debug.LogError("not found friendv4req=" + req.m_nFriendHubUID);
                    }
                }
                else
                {
                    UserInfo.MapFriendV4.Remove(req.m_nFriendHubUID);
                    UserInfo.MapFriendV4Req.Remove(req.m_nFriendHubUID);
                    UserInfo.MapFriendV4Res.Remove(req.m_nFriendHubUID);
                }
            }

            yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
            {
                func(res);
            }));
        }
    }

    public void SendRequest(FishingReqFriendV4Req req, FishingReqFriendV4Req.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    /// <summary>
    /// Sends a friend request to one hub uid; input is locked and the loading indicator shown only
    /// while waiting for the reply, and the response carries just the common fields and return
    /// code.
    /// </summary>
    IEnumerator SendAfter(FishingReqFriendV4Req req, FishingReqFriendV4Req.ResFunc func)
    {
        // Uses UIManager.instance.LockInput/UnlockInput directly rather than the SafeLockInput
        // pair used for the sell request; both are released before the retry check.
        UIManager.instance.LockInput();
        PluginManager.Instance.ShowLoading();

        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("friend_uid", req.m_nFriendHubUID);

        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate (string webres1)
        {
            webres = webres1;
            snding = false;
        }));

        while (snding)
        {
            yield return null;
        }

        UIManager.instance.UnlockInput();
        PluginManager.Instance.HideLoading();

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        if (!EndWeb2(webres, out webtext))
        {
            FishingResFriendV4Req res_err = req.NewRes;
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
            CheckReturn(req, code, message);

            yield return StartCoroutine(ProcWaitingAfter(jres));

            FishingResFriendV4Req res = req.NewRes;
            res.SetCommonRes(jres);
            res.m_iReturnCode = code;

            yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
            {
                func(res);
            }));
        }
    }

    public void SendRequest(FishingReqFriendV4Accept req, FishingReqFriendV4Accept.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    /// <summary>
    /// Accepts a friend request and returns the new friend's timers, points, guild name and main
    /// pearl in the response. No local friend map is changed here, so recording the new friend is
    /// up to the callback.
    /// </summary>
    IEnumerator SendAfter(FishingReqFriendV4Accept req, FishingReqFriendV4Accept.ResFunc func)
    {
        UIManager.instance.LockInput();
        PluginManager.Instance.ShowLoading();

        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("friend_uid", req.m_nFriendHubUID);

        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate (string webres1)
        {
            webres = webres1;
            snding = false;
        }));

        while (snding)
        {
            yield return null;
        }

        UIManager.instance.UnlockInput();
        PluginManager.Instance.HideLoading();

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        if (!EndWeb2(webres, out webtext))
        {
            FishingResFriendV4Accept res_err = req.NewRes;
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
            CheckReturn(req, code, message);

            yield return StartCoroutine(ProcWaitingAfter(jres));

            FishingResFriendV4Accept res = req.NewRes;
            res.SetCommonRes(jres);
            res.m_iReturnCode = code;

            // left_send and left_rental are remaining-time integers; they are stored as-is and not
            // converted to dates the way the delete handler does.
            res.m_iLeftTimeSend = jres["left_send"].safeInt;
            res.m_iLeftTimeLastRentalPearl = jres["left_rental"].safeInt;

            res.m_iPoint = jres["point"].safeInt;
            res.m_strGuildName = jres["guild_name"].safeStr;

            // The main pearl fields are written into the response's existing m_mainPearl object.
            JSONObject jpearl = jres["main_pearl"];
            res.m_mainPearl.m_nSocketItemUID = jpearl["uid"].safeLong;
            res.m_mainPearl.m_strItemID = jpearl["id"].safeStr;
            res.m_mainPearl.m_strAttr = jpearl["attr"].safeStr;
            res.m_mainPearl.m_iGrade = jpearl["grade"].safeInt;

            yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
            {
                func(res);
            }));
        }
    }

    public void SendRequest(FishingReqGetContestLiveRanking req, FishingReqGetContestLiveRanking.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    /// <summary>
    /// Fetches the live ranking for one contest id: the listed ranks plus, when present, the
    /// caller's own rank.
    /// </summary>
    IEnumerator SendAfter(FishingReqGetContestLiveRanking req, FishingReqGetContestLiveRanking.ResFunc func)
    {
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("contest_id", req.m_strContestID);

        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate (string webres1)
        {
            webres = webres1;
            snding = false;
        }));

        while (snding)
        {
            yield return null;
        }

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        if (!EndWeb2(webres, out webtext))
        {
            FishingResGetContestLiveRanking res_err = req.NewRes;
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
            CheckReturn(req, code, message);

            yield return StartCoroutine(ProcWaitingAfter(jres));

            FishingResGetContestLiveRanking res = req.NewRes;
            res.SetCommonRes(jres);
            res.m_iReturnCode = code;

            // Entries are appended to m_listContestRankData in reply order; m_strRanking takes the
            // server's display "text" rather than a number computed here.
            foreach (JSONObject jitem in safeList(jres["contest_rank_list"]))
            {
                FishingContestV2RankData data = new FishingContestV2RankData();
                data.m_fValue = jitem["value"].safeFloat;
                data.m_strHubID = jitem["hub_id"].safeStr;
                data.m_iLevel = jitem["level"].safeInt;
                data.m_strRanking = jitem["text"].safeStr;
                res.m_listContestRankData.Add(data);
            }

            // The caller's own entry is filled only when contest_rank_me exists; otherwise
            // m_myContestRankData keeps whatever NewRes gave it. Hub id and level come from local
            // UserInfo, not from the reply.
            if (jres.IsExists("contest_rank_me"))
            {
                JSONObject jitem = jres["contest_rank_me"];
                FishingContestV2RankData data = res.m_myContestRankData;
                data.m_fValue = jitem["value"].safeFloat;
                data.m_strHubID = UserInfo.HubID;
                data.m_iLevel = UserInfo.Data.m_iLevel;
                data.m_strRanking = jitem["text"].safeStr;
            }

            yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
            {
                func(res);
            }));
        }
    }



    public void SendRequest(FishingReqGetFriendMainPearl req, FishingReqGetFriendMainPearl.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    /// <summary>
    /// Fetches the main pearls of the given friends plus the NPC rental friend, rebuilds
    /// UserInfo.ListFriendMainPearl from the reply and local friends, and reselects the user's
    /// chosen rental pearl.
    /// </summary>
    IEnumerator SendAfter(FishingReqGetFriendMainPearl req, FishingReqGetFriendMainPearl.ResFunc func)
    {
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());

        JSONObject jsonList = JSONObject.arr;
        // Each FishingUID contributes its raw m_nUID to the array sent as "friend_list".
        foreach(FishingUID uid in req.m_friendList)
        {
            jsonList.Add(JSONObject.MakeValue(uid.m_nUID));
        }

        // The NPC rental friend's user uid is appended only when that info exists; otherwise only
        // the listed friends are queried and an error is logged.
        if (UserInfo.NpcFriendV4PearlRent != null)
        {
            jsonList.Add(JSONObject.MakeValue(UserInfo.NpcFriendV4PearlRent.user_uid));
        }
        else
        {
            if (D.L) Debug.LogError("No Camilla friend info.");
        }

        jreq.SetField("user_uid", UserInfo.UserUID);
        jreq.SetField("friend_list", jsonList);

        // A 14-digit local timestamp, year first down to seconds, is sent with the current m_seq
        // value and the hub device id; m_seq is read here, not changed.
        string date = System.DateTime.Now.ToString("yyyyMMddHHmmss");
        int seq = m_seq;
        jreq.SetField("date", date);
        jreq.SetField("seq", seq);
        jreq.SetField("sid", Hub2Manager.Instance.did);

        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate (string webres1)
        {
            webres = webres1;
            snding = false;
        }));

        while (snding)
        {
            yield return null;
        }

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        if (!EndWeb2(webres, out webtext))
        {
            FishingResGetFriendMainPearl res_err = req.NewRes;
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
            CheckReturn(req, code, message);

            yield return StartCoroutine(ProcWaitingAfter(jres));

            FishingResGetFriendMainPearl res = req.NewRes;
            res.SetCommonRes(jres);
            res.m_iReturnCode = code;

            // Both pearl lists are rebuilt only on success; on failure they keep their previous
            // contents and the selection is left untouched.
            if (!res.IsReturnFail)
            {
                // From here on, reply entries go only into UserInfo.ListFriendMainPearl, while
                // res.m_listFriendMainPearl receives only the zero-user-uid friends added in the
                // second loop.
                res.m_listFriendMainPearl.Clear();
                UserInfo.ListFriendMainPearl.Clear();

                foreach (JSONObject jitem in safeList(jres["friend_main_pearl"]))
                {
                    FriendMainPearlData data = new FriendMainPearlData();
                    data.m_nUserUID = jitem["user_uid"].safeLong;
                    data.m_nSocketItemUID = jitem["socket_item_uid"].safeLong;

                    // A reply entry whose user uid matches no in-game friend is skipped entirely,
                    // so it appears in neither list.
                    FriendV4Info fInfo = UserInfo.FindFriendInGameByUserUID(data.m_nUserUID);
                    if(fInfo == null)
                    {
                        if (D.L) Debug.LogError("NotFound user uid = " + data.m_nUserUID);
                        continue;
                    }

                    data.m_nHubUID = fInfo.hub_uid;

                    // m_bUsed is true while the rent date has not passed. Example: date_rent at
                    // 10:00 with now 09:30 gives true; at 10:01 it gives false, and the entry
                    // counts as available again.
                    if (System.DateTime.Now > fInfo.date_rent)
                    {
                        if (D.L) Debug.Log(fInfo.display_name + ":" + System.DateTime.Now + " !! " + fInfo.date_rent);
                        data.m_bUsed = false;
                    }
                    else
                    {
                        data.m_bUsed = true;
                    }

                    // Socket data is filled only for a nonzero socket item uid. The target uid and
                    // exp are forced to 0, since this entry describes a friend's pearl rather than
                    // an item the user owns.
                    if (data.m_nSocketItemUID != 0)
                    {
                        JSONObject jsocketData = jitem["socket_item_data"];
                        data.m_socketData.m_nSocketItemUID = jsocketData["socket_item_uid"].safeLong;
                        data.m_socketData.m_nTargetItemUID = 0;

                        data.m_socketData.m_strItemID = jsocketData["item_id"].safeStr;

                        data.m_socketData.m_strAttr = jsocketData["attribute"].safeStr;
                        data.m_socketData.m_iCount = jsocketData["count"].safeInt;
                        data.m_socketData.m_iGrade = jsocketData["grade"].safeInt;
                        data.m_socketData.m_iExp = 0;
                        // m_iOrder comes from the first matching substring in the item id, checked
                        // in this order; an id matching none of the three keeps its existing
                        // m_iOrder.
                        if(data.m_socketData.m_strItemID.Contains("Je_1001"))
                        {
                            data.m_socketData.m_iOrder = 1;
                        }
                        else if(data.m_socketData.m_strItemID.Contains("Je_2001"))
                        {
                            data.m_socketData.m_iOrder = 2;
                        }
                        else if(data.m_socketData.m_strItemID.Contains("Je_3001"))
                        {
                            data.m_socketData.m_iOrder = 3;
                        }
                    }

                    UserInfo.ListFriendMainPearl.Add(data);
                }

                // Friends in MapFriendV4 with user_uid 0 get an entry with no socket item, keyed
                // by hub uid, with the same rent-date rule for m_bUsed; these go into both lists.
                foreach (FriendV4Info fInfo in UserInfo.MapFriendV4.Values)
                {
                    if (fInfo.user_uid == 0)
                    {
                        FriendMainPearlData data = new FriendMainPearlData();
                        data.m_nUserUID = fInfo.user_uid;
                        data.m_nSocketItemUID = 0;
                        data.m_nHubUID = fInfo.hub_uid;

                        if (System.DateTime.Now > fInfo.date_rent)
                        {
                            if (D.L) Debug.Log(fInfo.display_name + ":" + System.DateTime.Now + " !! " + fInfo.date_rent);
                            data.m_bUsed = false;
                        }
                        else
                        {
                            data.m_bUsed = true;
                        }

                        res.m_listFriendMainPearl.Add(data);
                        UserInfo.ListFriendMainPearl.Add(data);
                    }
                }

                // Sorted with the rental popup's comparer after both loops, so reply entries and
                // zero-user-uid entries are ordered together.
                UserInfo.ListFriendMainPearl.Sort(PopupPearlRentItemList.DelegateSortFriendMainPearl);

                // A nonzero saved user uid triggers reselection: the scan skips entries in use or
                // without a socket item and keeps the last remaining match for that user. With no
                // match, SelectedFriendMainPearl becomes null.
                if (UserInfo.PearlSortOption.SelectedFriendMainPearl_UserUID != 0)
                {
                    FriendMainPearlData rentData = null;

                    for (int i = 0; i < UserInfo.ListFriendMainPearl.Count; ++i)
                    {
                        FriendMainPearlData data = UserInfo.ListFriendMainPearl[i];
                        if (data.m_bUsed) continue;
                        if (data.m_nSocketItemUID == 0) continue;
                        if (data.m_nUserUID == UserInfo.PearlSortOption.SelectedFriendMainPearl_UserUID)
                        {
                            rentData = data;
                            if (D.L) Debug.Log("Set rentData data.m_nUserUID = " + data.m_nUserUID);
                        }
                    }

                    UserInfo.SelectedFriendMainPearl = rentData;
                }
            }
            

            yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
            {
                func(res);
            }));
        }
    }



    public void SendRequest(FishingReqUserEquip req, FishingReqUserEquip.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    /// <summary>
    /// Fetches one friend's equipment: rod, reel and line identifiers plus the pearls socketed into
    /// the rod and the reel.
    /// </summary>
    IEnumerator SendAfter(FishingReqUserEquip req, FishingReqUserEquip.ResFunc func)
    {
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());

        jreq.SetField("user_uid", UserInfo.UserUID);
        jreq.SetField("friend_uid", req.m_nFriendUserUID);

        // Sends the same timestamp, seq and device-id trio as the main-pearl request, plus the
        // stored m_signature and a fixed pmv value.
        string date = System.DateTime.Now.ToString("yyyyMMddHHmmss");
        int seq = m_seq;
        jreq.SetField("date", date);
        jreq.SetField("seq", seq);
        jreq.SetField("sid", Hub2Manager.Instance.did);
        jreq.SetField("signature", m_signature);
        jreq.SetField("pmv", 20140715);

        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq, delegate (string webres1)
        {
            webres = webres1;
            snding = false;
        }));

        while (snding)
        {
            yield return null;
        }

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        if (!EndWeb2(webres, out webtext))
        {
            FishingResUserEquip res_err = req.NewRes;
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
            CheckReturn(req, code, message);

            yield return StartCoroutine(ProcWaitingAfter(jres));

            FishingResUserEquip res = req.NewRes;
            res.SetCommonRes(jres);
            res.m_iReturnCode = code;

            // The line carries only a uid and an id, while rod and reel also carry attribute and
            // upgrade values.
            res.m_nRodUID = jres["rod_uid"].safeLong;
            res.m_strRodID = jres["rod_id"].safeStr;
            res.m_strRodAttr = jres["rod_attribute"].safeStr;
            res.m_iRodUpgrade = jres["rod_upgrade"].safeInt;
            res.m_nReelUID = jres["reel_uid"].safeLong;
            res.m_strReelID = jres["reel_id"].safeStr;
            res.m_strReelAttr = jres["reel_attribute"].safeStr;
            res.m_iReelUpgrade = jres["reel_upgrade"].safeInt;
            res.m_nLineUID = jres["line_uid"].safeLong;
            res.m_strLineID = jres["line_id"].safeStr;



            // Rod and reel pearls go through identical loops that differ only in the source key
            // and target list. Entries whose item_id GameData.IsJewellery rejects are dropped
            // before any field is read.
            foreach (JSONObject jitem in safeList(jres["list_pearl_rod"]))
            {
                string item_id = jitem["item_id"].safeStr;
                if (GameData.IsJewellery(item_id) == false)
                    continue;

                EquipSocketItemInfo equipSocketItem = new EquipSocketItemInfo();
                equipSocketItem.m_nTargetItemUID = jitem["target_item_uid"].safeLong;
                equipSocketItem.m_nSocketItemUID = jitem["socket_item_uid"].safeLong;

                equipSocketItem.m_strItemID = item_id;
                equipSocketItem.m_strAttr = jitem["attribute"].safeStr;
                equipSocketItem.m_iCount = jitem["count"].safeInt;
                equipSocketItem.m_iGrade = jitem["grade"].safeInt;
                equipSocketItem.m_iExp = jitem["exp"].safeInt;

                res.m_listRodSocketInfo.Add(equipSocketItem);
            }
            foreach (JSONObject jitem in safeList(jres["list_pearl_reel"]))
            {
                string item_id = jitem["item_id"].safeStr;
                if (GameData.IsJewellery(item_id) == false)
                    continue;

                EquipSocketItemInfo equipSocketItem = new EquipSocketItemInfo();
                equipSocketItem.m_nTargetItemUID = jitem["target_item_uid"].safeLong;
                equipSocketItem.m_nSocketItemUID = jitem["socket_item_uid"].safeLong;

                equipSocketItem.m_strItemID = item_id;
                equipSocketItem.m_strAttr = jitem["attribute"].safeStr;
                equipSocketItem.m_iCount = jitem["count"].safeInt;
                equipSocketItem.m_iGrade = jitem["grade"].safeInt;
                equipSocketItem.m_iExp = jitem["exp"].safeInt;

                res.m_listReelSocketInfo.Add(equipSocketItem);
            }

            yield return StartCoroutine(ProcResponseAfter(res, jres, delegate()
            {
                func(res);
            }));
        }
    }

    /// <summary>
    /// Like the other SendRequest overloads, this returns at once and leaves the request and
    /// callback to a coroutine owned by this MonoBehaviour.
    /// </summary>
    public void SendRequest(FishingReqSetMainPearl req, FishingReqSetMainPearl.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
}
