/*
 * Sends the division apply, division update, guild-battle league search and division rank list
 * requests. Each runs as a coroutine that builds a JSON body with an "api" field, waits frame by
 * frame for SendSeqAfter to deliver the raw reply, and turns it into a typed response. Every
 * SendAfter keeps the same order: retry check, EndWeb2, reading the result code and message,
 * CheckReturn, ProcWaitingAfter, filling the response, then ProcResponseAfter, which receives a
 * closure that calls the caller's callback. The update and rank list paths also wait for
 * Hub2Manager to fetch user records for the ranked hub UIDs before that last step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal partial class PhpManager : MonoBehaviour
{
    /// <summary>
    /// Public entry point that returns at once; the coroutine delivers the result through func
    /// later.
    /// </summary>
    public void SendRequest(FishingReqDivisionApply req, FishingReqDivisionApply.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    private IEnumerator SendAfter(FishingReqDivisionApply req, FishingReqDivisionApply.ResFunc func)
    {
        Vector3 gp_pos = GParticleCamera.LastInputPosition;

        // Input stays locked and the loading indicator shown until the reply arrives. Both are
        // released before the retry check, so every path after the send leaves them released.
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();
        // Yields one frame so the loading indicator can appear before the request is built and
        // sent.
        yield return null;

        // req
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("division_uid" , req.m_nDivisionUID);
        jreq.SetField("apply", req.m_bApply);
        jreq.SetField("auto_apply", req.m_bAutoApply);
        
        // res
        string webres = null;
        // SendSeqAfter runs as its own coroutine. Its callback stores the raw reply and clears
        // snding, and the loop below polls once per frame until that happens.
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq
                                    , (webres1) => { webres = webres1; snding = false; }
        , null));
        while (snding) yield return null;
        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();
        // When the retry check trips, CheckRetryFailAfter takes over and func is not called for
        // this request.
        if (CheckRetryFail()) {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }
        string webtext;
        // If EndWeb2 returns false, the caller still gets a response built from req.NewRes with
        // return code 200, and nothing else in the reply is read.
        if (!EndWeb2(webres, out webtext))
        {
            FishingResDivisionApply res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }
        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];
        // Stays -1 when the result object has no code key, so a missing code reaches CheckReturn
        // and the response as -1.
        int code = -1;
        if (jresult.IsExists("code"))
            code = jresult["code"].safeInt;
        string message = jresult["message"].safeStr;
        CheckReturn(req, code, message);
        // Awaited before the response is built, so whatever ProcWaitingAfter does with jres is
        // finished first.
        yield return StartCoroutine(ProcWaitingAfter(jres));
        
        FishingResDivisionApply res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        // Both flags are read without checking the return code, so they are filled even for a
        // failed return.
        res.m_bApply = jres["apply"].safeBool;
        res.m_bAutoApply = jres["is_apply_auto"].safeBool;

        // The callback is not called directly: ProcResponseAfter receives it as a closure, and
        // this coroutine ends when ProcResponseAfter does.
        yield return StartCoroutine( ProcResponseAfter(res, jres,
                                                       () => {
            func( res );
        }
                                                       ));
    }

    public void SendRequest(FishingReqDivisionUpdate req, FishingReqDivisionUpdate.ResFunc func)
    {
        StartCoroutine( SendAfter(req, func) );
    }
    
    private IEnumerator SendAfter(FishingReqDivisionUpdate req, FishingReqDivisionUpdate.ResFunc func)
    {
        Vector3 gp_pos = GParticleCamera.LastInputPosition;

        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();
        yield return null;
        
        // req
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        
        // res
        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq
            , (webres1) => { webres = webres1; snding = false; }
            , null));
        while (snding) yield return null;
        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();
        if (CheckRetryFail()) {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }
        string webtext;
        if (!EndWeb2(webres, out webtext))
        {
            FishingResDivisionUpdate res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }
        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];
        int code = -1;
        if (jresult.IsExists("code"))
            code = jresult["code"].safeInt;
        string message = jresult["message"].safeStr;
        CheckReturn(req, code, message);
        yield return StartCoroutine(ProcWaitingAfter(jres));
        
        FishingResDivisionUpdate res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        // Division data in UserInfo is replaced from the reply only when the return did not fail.
        if (!res.IsReturnFail)
        {
            UserInfo.Division.JsonToData(jres);
        }

        // This block runs whether or not the return failed, and uses whatever ranking list
        // UserInfo.Division holds at this point.
        if (UserInfo.Division.TotalRanking.m_listRanking != null)
        {
            List<long> uids = new List<long>();
            foreach (var ranker in UserInfo.Division.TotalRanking.m_listRanking)
            {
                // Rankers without ranking data are skipped, so uids can be shorter than the list
                // and can be empty.
                if (ranker.m_rankingData == null)
                    continue;
                uids.Add(ranker.m_rankingData.m_nHubUID);
            }

            // Waits until Hub2Manager calls back; the success flag and the users are not inspected
            // here, only that the call has finished.
            bool wait = true;
            Hub2Manager.Instance.Request_users( uids,
                (success, users) =>
                {
                    wait = false;
                }
            );
            while (wait) yield return null;
        }

        yield return StartCoroutine( ProcResponseAfter(res, jres,
                                                       () => {
            func( res );
        }
                                                       ));
    }

    public void SendRequest(FishingReqSearchGuildBattleLeague req, FishingReqSearchGuildBattleLeague.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
    
    private IEnumerator SendAfter(FishingReqSearchGuildBattleLeague req, FishingReqSearchGuildBattleLeague.ResFunc func)
    {
        // Unlike the two division calls above, this request neither locks input nor shows the
        // loading indicator.
        yield return null;
        
        // req
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("league" , req.m_iLeague);
        
        // res
        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq
                                    , (webres1) => { webres = webres1; snding = false; }
        , null));
        while (snding) yield return null;
        if (CheckRetryFail()) {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }
        string webtext;
        if (!EndWeb2(webres, out webtext))
        {
            FishingResSearchGuildBattleLeague res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }
        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];
        int code = -1;
        if (jresult.IsExists("code"))
            code = jresult["code"].safeInt;
        string message = jresult["message"].safeStr;
        CheckReturn(req, code, message);
        yield return StartCoroutine(ProcWaitingAfter(jres));
        
        FishingResSearchGuildBattleLeague res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        // League top ranks are stored on GuildInfo.Battle only on success. Otherwise the callback
        // gets only the common fields and the code.
        if (!res.IsReturnFail)
        {
            GuildInfo.Battle.SetLeagueTopRankList(jres);            
        }
        
        yield return StartCoroutine( ProcResponseAfter(res, jres,
                                                       () => {
            func( res );
        }
                                                       ));
    }

    public void SendRequest(FishingReqDivisionRankList req, FishingReqDivisionRankList.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    private IEnumerator SendAfter(FishingReqDivisionRankList req, FishingReqDivisionRankList.ResFunc func)
    {
        yield return null;

        // req
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());

        // res
        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq
            , (webres1) => { webres = webres1; snding = false; }
            , null));
        while (snding) yield return null;
        if (CheckRetryFail()) {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }
        string webtext;
        if (!EndWeb2(webres, out webtext))
        {
            FishingResDivisionRankList res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }
        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];
        int code = -1;
        if (jresult.IsExists("code"))
            code = jresult["code"].safeInt;
        string message = jresult["message"].safeStr;
        CheckReturn(req, code, message);
        yield return StartCoroutine(ProcWaitingAfter(jres));

        // From here the division id, end time, rank list and own rank are all read regardless of
        // the return code.
        FishingResDivisionRankList res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;

        // 周期
        res.m_nDivisionUID = jres["division_uid"].safeLong;
        res.m_iEndTime = jres["end_time"].safeInt;

        FishingDivisionRankData rankData;

        // ランキング一覧
        if (jres.IsExists("rank_list"))
        {
            List<long> uids = new List<long>();

            // Each entry is converted once and used twice: it is appended to m_listRank in
            // rank_list order, and its hub UID is collected for the user lookup below.
            foreach (JSONObject juser in safeList(jres["rank_list"]))
            {
                rankData = CreateRankDataFromJson(juser);
                res.m_listRank.Add(rankData);
                uids.Add(rankData.m_nHubUID);
            }
            bool wait = true;
            Hub2Manager.Instance.Request_users( uids,
                (success, users) => { wait = false; });
            while (wait) yield return null;
        }
        
        // 自分のランキング
        JSONObject jmyrank = jres["my_rank"];
        // my_rank is read even when the key is absent; CreateRankDataFromJson gets whatever the
        // indexer returns, and the result is applied to m_myRank through Set.
        rankData = CreateRankDataFromJson(jmyrank);
        res.m_myRank.Set(rankData);
        
        yield return StartCoroutine( ProcResponseAfter(res, jres,
            () => {
                func( res );
            }
        ));

    }
    
    /// <summary>
    /// Maps one ranking JSON entry to a new FishingDivisionRankData, reading hub id, hub UID,
    /// level, rank, user UID, tier, point and tier point through the safe accessors. It is shared
    /// by the rank list entries and the player's own rank.
    /// </summary>
    private FishingDivisionRankData CreateRankDataFromJson(JSONObject juser)
    {
        FishingDivisionRankData rankData = new FishingDivisionRankData()
        {
            m_strHubID = juser["hub_id"].safeStr,
            m_nHubUID = juser["hub_uid"].safeLong,
            m_iLevel = juser["level"].safeInt,
            m_iRank = juser["rank"].safeInt,
			m_nUserUID = juser["user_uid"].safeLong,
			m_iTier = juser["tier"].safeInt,
			m_iPoint = juser["point"].safeInt,
            m_iTierPoint = juser["tier_point"].safeInt,
        };
        return rankData;
    }
    
    /// <summary>
    /// This overload also takes bSave and passes it, together with req and func, to the
    /// three-argument SendAfter.
    /// </summary>
    public void SendRequest(FishingReqDivisionFishList req, bool bSave, FishingReqDivisionFishList.ResFunc func)
    {
        StartCoroutine(SendAfter(req, bSave, func));
    }
}
