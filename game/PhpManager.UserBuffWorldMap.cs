/*
 * Sends the user buff purchase, user buff refresh, event key exchange, world map entry and user
 * search requests through the shared PhpManager coroutine flow. Each SendAfter yields a frame,
 * builds a JSON body and waits for SendSeqAfter. It then runs the retry check, EndWeb2,
 * CheckReturn and ProcWaitingAfter before filling a typed response and handing func to
 * ProcResponseAfter. Success-only steps write into shared state: UserInfo cash and division data,
 * MapInfo tickets, GuildInfo battle and league data, and the level-up reward flag. The buff
 * purchase also plays a cash effect after ProcResponseAfter, and world map entry can wait on
 * Hub2Manager for ranker user records.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal partial class PhpManager : MonoBehaviour
{
    public void SendRequest(FishingReqUserBuffBuy req, FishingReqUserBuffBuy.ResFunc func)
    {
        StartCoroutine( SendAfter(req, func) );
    }

    private IEnumerator SendAfter(FishingReqUserBuffBuy req, FishingReqUserBuffBuy.ResFunc func)
    {
        // Captured before the first yield, so the cash effect at the end plays at the input
        // position from the time of the request.
        Vector3 gp_pos = GParticleCamera.LastInputPosition;

        yield return null;

        // req
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        // The price goes with the buff id as a currency item id and count taken from
        // req.m_currency.
        jreq.SetField("buy_buff_id", req.m_iBuffID);
        jreq.SetField("buy_currency_id", req.m_currency.m_strItemID);
        jreq.SetField("buy_currency_count", req.m_currency.m_iCount);

        // res
        string webres = null;
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq
            , (webres1) => { webres = webres1; snding = false; }
            , null));
        while (snding) yield return null;
        // When the retry check trips, func is not called; CheckRetryFailAfter handles the request
        // instead.
        if (CheckRetryFail()) {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }
        string webtext;
        if (!EndWeb2(webres, out webtext))
        {
            // EndWeb2 returning false ends the request with a fresh response carrying return code
            // 200.
            FishingResUserBuffBuy res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            yield break;
        }
        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];
        // A missing code key leaves -1, which goes to CheckReturn and into the response.
        int code = -1;
        if (jresult.IsExists("code"))
            code = jresult["code"].safeInt;
        string message = jresult["message"].safeStr;
        CheckReturn(req, code, message);
        yield return StartCoroutine(ProcWaitingAfter(jres));

        FishingResUserBuffBuy res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        if (!res.IsReturnFail)
        {
        }

        yield return StartCoroutine( ProcResponseAfter(res, jres,
            () => {
                func( res );
            }
        ));

        // Local cash is overwritten with the server value, and the effect shows the change from
        // cash_prev. For example, cash 120 with cash_prev 150 sets m_iCash to 120 and passes -30
        // to PlayCash.
        if (!res.IsReturnFail)
        {
            int iCash = jres["cash"].safeInt;
            int iCashPrev = jres["cash_prev"].safeInt;
            UserInfo.Data.m_iCash = iCash;
            int iAddCash = UserInfo.Data.m_iCash - iCashPrev;
            GParticleCamera.PlayCash(iAddCash, gp_pos);
        }
    }

    /// <summary>
    /// Refreshes the user buffs through the Instance singleton without waiting; the empty callback
    /// ignores the response.
    /// </summary>
    public static void SendUserBuff()
    {
        Instance.SendRequest(new FishingReqUserBuff(), (res) =>
        {
        });
    }

    public void SendRequest(FishingReqUserBuff req, FishingReqUserBuff.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
    
    private IEnumerator SendAfter(FishingReqUserBuff req, FishingReqUserBuff.ResFunc func)
    {
        Vector3 gp_pos = GParticleCamera.LastInputPosition;
        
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
            FishingResUserBuff res_err = req.NewRes;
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
        
        FishingResUserBuff res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        if (!res.IsReturnFail)
        {
        }
        
        yield return StartCoroutine( ProcResponseAfter(res, jres,
                                                       () => {
            func( res );
        }
                                                       ));
    }
    
    public void SendRequest(FishingReqEventKeyExchange req, FishingReqEventKeyExchange.ResFunc func)
    {
        StartCoroutine( SendAfter(req, func) );
    }
    
    private IEnumerator SendAfter(FishingReqEventKeyExchange req, FishingReqEventKeyExchange.ResFunc func)
    {
        Vector3 gp_pos = GParticleCamera.LastInputPosition;
        
        yield return null;
        
        // req
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        // The old event id goes under event_id and the new one under new_event_id, together with
        // the action string.
        jreq.SetField("event_id", req.m_strOldEventID);
        jreq.SetField("new_event_id", req.m_strNewEventID);
        jreq.SetField("action", req.m_strAction);
        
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
            FishingResEventKeyExchange res_err = req.NewRes;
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
        
        FishingResEventKeyExchange res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        // On success both ids are taken from the reply rather than the request, so the callback
        // sees the values the server returned.
        if (!res.IsReturnFail)
        {
            res.m_strOldEventID = jres["event_id"].safeStr;
            res.m_strNewEventID = jres["new_event_id"].safeStr;
        }
        
        yield return StartCoroutine( ProcResponseAfter(res, jres,
                                                       () => {
            func( res );
        }
                                                       ));
    }

    public void SendRequest(FishingReqWorldMapEnter req, FishingReqWorldMapEnter.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
    
    private IEnumerator SendAfter(FishingReqWorldMapEnter req, FishingReqWorldMapEnter.ResFunc func)
    {
        Vector3 gp_pos = GParticleCamera.LastInputPosition;
        
        yield return null;
        
        // req
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        // The fishbook map id is added only when the request asks for a new map by fishbook;
        // otherwise the key is absent from the body.
        if (req.m_bReqNewMapByFishBook)
        {
            jreq.SetField("fishbook_all_a_my_last_map_id", req.m_strGradeALastMapId);
        }
        jreq.SetField("use_level_up_reward_data", req.m_bReqLevelUpReward);
        jreq.SetField("use_guildbattle_update" , req.m_bReqGuildBattleUpdate);
        // When guild battle updates are requested, SetGuildBattleUpdateFlag adds further fields to
        // the body using the result flag and true.
        if(req.m_bReqGuildBattleUpdate) SetGuildBattleUpdateFlag(jreq, req.m_bReqGuildBattleResult, true);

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
            FishingResWorldMapEnter res_err = req.NewRes;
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
        
        FishingResWorldMapEnter res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        if (!res.IsReturnFail)
        {
            // A map ticket is added through MapInfo only when the reply contains
            // reward_map_ticket.
            if (jres.IsExists("reward_map_ticket"))
            {
                MapInfo.Instance.AddTicketByFishBook(jres["reward_map_ticket"].safeStr);
            }
            res.m_bExistLevelUpData    = jres["exists_level_up_reward_data"].safeBool;
            res.m_bExistGuildBattleData = jres["exists_guildbattle_update"].safeBool;
            // Level-up data is processed only when the server reports that it exists: the
            // completion flag is stored on UserInfo, and ProcRewardLevelUp reads jres.
            if (res.m_bExistLevelUpData)
            {
                UserInfo.CompleteLevelUpReward = jres["complete_level_up_reward"].safeBool;
                ProcRewardLevelUp(jres);
            }
            if (res.m_bExistGuildBattleData)
            {
                // Guild battle data is loaded first, so the static DicWorldMapDetail read next
                // reflects this reply.
                GuildInfo.Battle.JsonToData(jres);
                
                if (GuildBattleData.DicWorldMapDetail != null)
                {
                    List<long> listHubUID = new List<long>();
                    // Collects the hub UID of every ranker in every map record, duplicates
                    // included, then waits for Hub2Manager to call back; the success flag and
                    // returned users are ignored here.
                    foreach (KeyValuePair<string, GuildBattleData.MapRecord> kv in GuildBattleData.DicWorldMapDetail)
                    {
                        foreach (GuildBattleData.MapRecord.Ranker ranker in kv.Value.m_listRanker)
                        {
                            listHubUID.Add(ranker.m_nHubUID);
                        }
                    }
                    
                    bool wait = true;
                    Hub2Manager.Instance.Request_users(listHubUID, (success, dicUserInfo) =>
                                                       {
                        wait = false;
                    });
                    while (wait) yield return null;
                }
            }
            
            // Division data is refreshed only when the reply holds division_base; a reply without
            // it leaves UserInfo.Division unchanged.
            bool bExistDivisionData = jres.IsExists("division_base");
            if (bExistDivisionData)
            {
                UserInfo.Division.JsonToData(jres);
            }
        }
        
        yield return StartCoroutine( ProcResponseAfter(res, jres,
                                                       () => {
            func( res );
        }
                                                       ));
    }

    public void SendRequest(FishingReqSearchUser req, FishingReqSearchUser.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
    
    private IEnumerator SendAfter(FishingReqSearchUser req, FishingReqSearchUser.ResFunc func)
    {
        Vector3 gp_pos = GParticleCamera.LastInputPosition;
        
        yield return null;
        
        // req
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", req.ToString());
        jreq.SetField("search_id", req.m_strSearchID);
        jreq.SetField("search_lang_code", req.m_iLangCode);
        jreq.SetField("target_level", req.m_iLevel);
        // The league number goes under use_search_guildbattle_league; a non-zero value also makes
        // the success path store league top ranks.
        jreq.SetField("use_search_guildbattle_league", req.m_iLeague);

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
            FishingResSearchUser res_err = req.NewRes;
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
        
        FishingResSearchUser res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;
        if (!res.IsReturnFail)
        {
            if (jres.IsExists("user_lists"))
            {
                foreach (JSONObject juser in safeList(jres["user_lists"]))
                {
                    FishingHubUser user = new FishingHubUser();
                    user.m_strHubID = juser["hub_id"].safeStr;
                    user.m_nHubUID = juser["hub_uid"].safeLong;
                    user.m_nUserUID = juser["user_uid"].safeLong;
                    user.m_iLevel = juser["level"].safeInt;
                    // last_login_date is read as an int and turned into display text by
                    // UnityUtil.GetLeftTimeDateStr before it is stored.
                    user.m_strLastLogin = UnityUtil.GetLeftTimeDateStr( juser["last_login_date"].safeInt );
                    user.m_iTier = juser["tier"].safeInt;
                    
                    res.m_listUser.Add( user );
                }
            }
            
            // With league 0 only the user list is filled; any other value also stores the league
            // top rank list from the same reply on GuildInfo.Battle.
            if (req.m_iLeague != 0)
            {
                GuildInfo.Battle.SetLeagueTopRankList( jres );
            }
        }
        
        yield return StartCoroutine( ProcResponseAfter(res, jres,
                                                       () => {
            func( res );
        }
                                                       ));
    }
}
