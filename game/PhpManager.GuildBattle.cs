using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
#if UNITY_ANDROID
using UnityEngine.Purchasing;
#elif UNITY_IPHONE || UNITY_TIZEN
using Prime31;
using com.alvedex.fishingmaster;
#endif

internal partial class PhpManager : MonoBehaviour
{
    private IEnumerator SendAfter(FishingReqGuildBattleAttendMember req, FishingReqGuildBattleAttendMember.ResFunc func)
    {
        Vector3 gp_pos = GParticleCamera.LastInputPosition;
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();
        yield return null;
        JSONObject jreq = JSONObject.obj;

        //protocol
        jreq.SetField("api", req.ToString());

        //send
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

        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        //parse
        string webtext;
        if (EndWeb2(webres, out webtext) == false)
        {
            FishingResGuildBattleAttendMember res_err = req.NewRes;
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

        //check
        CheckReturn(req, code, message);

        //waiting
        yield return StartCoroutine(ProcWaitingAfter(jres));

        FishingResGuildBattleAttendMember res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;

        if (res.IsReturnFail == false)
        {
            GuildBattleData.AttendanceMember.JsonToData(jres);
        }

        // % 수신처리 : 공통
        yield return StartCoroutine(ProcResponseAfter(res, jres, () =>
        {
            func(res);
        }));
    }

    private IEnumerator SendAfter(FishingReqGuildBattleHistory req, FishingReqGuildBattleHistory.ResFunc func)
    {
        Vector3 gp_pos = GParticleCamera.LastInputPosition;
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();
        yield return null;
        JSONObject jreq = JSONObject.obj;

        //protocol
        jreq.SetField("api", req.ToString());

        //send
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

        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        //parse
        string webtext;
        if (EndWeb2(webres, out webtext) == false)
        {
            FishingResGuildBattleHistory res_err = req.NewRes;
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

        //check
        CheckReturn(req, code, message);

        //waiting
        yield return StartCoroutine(ProcWaitingAfter(jres));

        FishingResGuildBattleHistory res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;

        if (res.IsReturnFail == false)
        {
            GuildBattleData.BattleHistory.JsonToData(jres);
        }

        // % 수신처리 : 공통
        yield return StartCoroutine(ProcResponseAfter(res, jres, () =>
        {
            func(res);
        }));
    }
    public void SendRequest(FishingReqGuildBattleHistory req, FishingReqGuildBattleHistory.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    private IEnumerator SendAfter(FishingReqGuildBattleMapRecord req, FishingReqGuildBattleMapRecord.ResFunc func)
    {
        Vector3 gp_pos = GParticleCamera.LastInputPosition;
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();
        yield return null;
        JSONObject jreq = JSONObject.obj;

        //protocol
        jreq.SetField("api", req.ToString());

        jreq.SetField("guildbattle_uid", req.m_nBattleUID);
        jreq.SetField("map_id_list", req.m_strMapIDS);

        jreq.SetField("map_id_list", req.m_strMapIDS);

        //send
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

        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        //parse
        string webtext;
        if (EndWeb2(webres, out webtext) == false)
        {
            FishingResGuildBattleMapRecord res_err = req.NewRes;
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

        //check
        CheckReturn(req, code, message);

        //waiting
        yield return StartCoroutine(ProcWaitingAfter(jres));

        FishingResGuildBattleMapRecord res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;

        if (res.IsReturnFail == false)
        {
            GuildBattleData.WorldMapDetailRecord.JsonToData(jres);

            if(GuildBattleData.DicWorldMapDetail != null)
            {
                var listHubUID = new List<long>();

                foreach (var kv in GuildBattleData.DicWorldMapDetail)
                {
                    foreach(var ranker in kv.Value.m_listRanker)
                    {
                        listHubUID.Add(ranker.m_nHubUID);
                    }
                }

                bool wait = true;

                Hub2Manager.Instance.Request_users(listHubUID, delegate (bool a, Dictionary<long, Hub2UserInfo> b)
                {
                    wait = false;
                });

                while (wait)
                {
                    yield return null;
                }
            }
        }

        // % 수신처리 : 공통
        yield return StartCoroutine(ProcResponseAfter(res, jres, () =>
        {
            func(res);
        }));
    }
    public void SendRequest(FishingReqGuildBattleMapRecord req, FishingReqGuildBattleMapRecord.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    private IEnumerator SendAfter(FishingReqGuildBattleRewardList2 req, FishingReqGuildBattleRewardList2.ResFunc func)
    {
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();
        yield return null;
        JSONObject jreq = JSONObject.obj;

        //protocol
        jreq.SetField("api", req.ToString());
        jreq.SetField("guildbattle_uid", req.m_nBattleUID);
        jreq.SetField("league", req.m_iLeague);

        //send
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

        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        //parse
        string webtext;
        if (EndWeb2(webres, out webtext) == false)
        {
            FishingResGuildBattleRewardList2 res_err = req.NewRes;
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

        //check
        CheckReturn(req, code, message);

        //waiting
        yield return StartCoroutine(ProcWaitingAfter(jres));

        FishingResGuildBattleRewardList2 res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;

        if (res.IsReturnFail == false)
        {
            GuildInfo.Battle.SetRewardList(jres);
        }

        // % 수신처리 : 공통
        yield return StartCoroutine(ProcResponseAfter(res, jres, () =>
        {
            func(res);
        }));
    }
    public void SendRequest(FishingReqGuildBattleRewardList2 req, FishingReqGuildBattleRewardList2.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    private IEnumerator SendAfter(FishingReqGuildBoardRegist req, FishingReqGuildBoardRegist.ResFunc func)
    {
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();
        yield return null;
        JSONObject jreq = JSONObject.obj;

        //protocol
        jreq.SetField("api", req.ToString());

        jreq.SetField("contents", req.m_strContents);

        //send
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

        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        //parse
        string webtext;
        if (EndWeb2(webres, out webtext) == false)
        {
            if (D.L)
            {
                Debug.LogError("" + "" + webtext);
            }

            FishingResGuildBoardRegist res_err = req.NewRes;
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

        //check
        CheckReturn(req, code, message);

        FishingResGuildBoardRegist res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;

        if (res.IsReturnFail == false)
        {
            foreach (JSONObject jrecommend in jres["guild_board"].list)
            {
                FishingGuildBoardData guildboarddata = new FishingGuildBoardData();

                GuildInfo.JSONtoGuildBoardData(guildboarddata, jrecommend);

                res.m_listGuildBoard.Add(guildboarddata);
            }

            List<long> list = new List<long>();

            foreach (var boarddata in GuildInfo.ListGuildBoard)
            {
                list.Add(boarddata.m_nHubUID);
            }

            bool wait = true;

            Hub2Manager.Instance.Request_users(list, delegate (bool success, Dictionary<long, Hub2UserInfo> users)
            {
                wait = false;

                if (D.L)
                {
                    Debug.LogError("guild member: " + success + ", " + users.Count);
                }
            });

            while (wait)
            {
                yield return null;
            }
        }

        // % 수신처리 : 공통
        yield return StartCoroutine(ProcResponseAfter(res, jres, () =>
        {
            func(res);
        }));
    }
    public void SendRequest(FishingReqGuildBoardRegist req, FishingReqGuildBoardRegist.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    private IEnumerator SendAfter(FishingReqGuildBoardModify req, FishingReqGuildBoardModify.ResFunc func)
    {
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();
        yield return null;
        JSONObject jreq = JSONObject.obj;

        //protocol
        jreq.SetField("api", req.ToString());

        jreq.SetField("rid", req.m_iIndex);
        jreq.SetField("type", req.m_iType);
        jreq.SetField("contents", req.m_strContents);

        //send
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

        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        //parse
        string webtext;
        if (EndWeb2(webres, out webtext) == false)
        {
            FishingResGuildBoardModify res_err = req.NewRes;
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

        //check
        CheckReturn(req, code, message);

        FishingResGuildBoardModify res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;

        if (res.IsReturnFail == false)
        {
            foreach (JSONObject jrecommend in jres["guild_board"].list)
            {
                FishingGuildBoardData guildboarddata = new FishingGuildBoardData();

                GuildInfo.JSONtoGuildBoardData(guildboarddata, jrecommend);

                res.m_listGuildBoard.Add(guildboarddata);
            }

            List<long> list = new List<long>();

            foreach (var boarddata in GuildInfo.ListGuildBoard)
            {
                list.Add(boarddata.m_nHubUID);
            }

            bool wait = true;

            Hub2Manager.Instance.Request_users(list, delegate (bool success, Dictionary<long, Hub2UserInfo> users)
            {
                wait = false;

                if (D.L)
                {
                    Debug.LogError("guild member: " + success + ", " + users.Count);
                }
            });

            while (wait)
            {
                yield return null;
            }
        }

        // % 수신처리 : 공통
        yield return StartCoroutine(ProcResponseAfter(res, jres, () =>
        {
            func(res);
        }));
    }
    public void SendRequest(FishingReqGuildBoardModify req, FishingReqGuildBoardModify.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    private IEnumerator SendAfter(FishingReqGuildBattleRankList req, FishingReqGuildBattleRankList.ResFunc func)
    {
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();
        yield return null;
        JSONObject jreq = JSONObject.obj;

        //protocol
        jreq.SetField("api", req.ToString());
        jreq.SetField("guildbattle_uid", req.m_nBattleUID);
        jreq.SetField("league", req.m_iLeague);

        //send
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

        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        //parse
        string webtext;
        if (EndWeb2(webres, out webtext) == false)
        {
            FishingResGuildBattleRankList res_err = req.NewRes;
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

        //check
        CheckReturn(req, code, message);

        //waiting
        yield return StartCoroutine(ProcWaitingAfter(jres));

        FishingResGuildBattleRankList res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;

        if (res.IsReturnFail == false)
        {
            GuildInfo.Battle.SetRankList(jres);
        }

        // % 수신처리 : 공통
        yield return StartCoroutine(ProcResponseAfter(res, jres, () =>
        {
            func(res);
        }));
    }
    public void SendRequest(FishingReqGuildBattleRankList req, FishingReqGuildBattleRankList.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    private int GetModeForLandingSuccess()
    {
        int mode = -1;

        if (InGameInfo.IsDefaultMode)
        {
            mode = 0;
        }
        else if (InGameInfo.IsNamedMode)
        {
            mode = 1;
        }
        else if (InGameInfo.IsDungeonMode)
        {
            mode = 2;
        }
        else if (InGameInfo.IsContestMode)
        {
            mode = 3;
        }
        else if (InGameInfo.IsBattleMode)
        {
            mode = 4;
        }
        else
        {
            mode = -1;
        }

        return mode;
    }

    public void SendRequest(FishingReqFishLandingSuccess req, FishingReqFishLandingSuccess.ResFunc func)
    {
        //이전데이터 초기화.
        UserInfo.LastLandingSuccess = null;
        if (PopupLandingSuccessCamera.Instance != null)
        {
            PopupLandingSuccessCamera.Instance.m_bReceiveLandingSuccess = false;
        }

        StartCoroutine(SendAfter(req, func));
    }

    private IEnumerator SendAfter(FishingReqFishLandingSuccess req, FishingReqFishLandingSuccess.ResFunc func)
    {
        UIManager.SafeLockInput();
        yield return null;
        JSONObject jreq = JSONObject.obj;

        //protocol
        jreq.SetField("api", req.ToString());

        //game_mode
        jreq.SetField("game_mode", GetModeForLandingSuccess());

        int iCurrentGotFishGrade = GameData.GetFishGrade(TargetFishInfo.currentFish.m_strID, TargetFishInfo.m_fFishLength);
        if(iCurrentGotFishGrade >= MapInfo.Condition_MapOpenByFishBook)
        {
            string strDummy = string.Empty;
            bool bNeedReqTicket = MapInfo.CheckObtainableTicket(MapInfo.currentMap.m_strID, TargetFishInfo.currentFish.m_strID, out strDummy);
            if(bNeedReqTicket)
            {
                jreq.SetField("fishbook_all_a", true);
            }
        }

        //로컬에 저장된 friendV4의 데이터에서 레벨이 가장 높은 순서로 컨테이너에 담는다.
        var level_order_list = new List<FriendV4Info>();
        foreach (var kv in UserInfo.MapFriendV4)
        {
            level_order_list.Add(kv.Value);
        }
        level_order_list.Sort(FriendV4Info.HighLevelOrder);
        //내림차순으로 정렬된 컨테이너에서 필요한 건수만큼만 패킷으로 전송한다.
        var jlist_friend = JSONObject.arr;
        int add_friend_count = 0;
        foreach (var i in level_order_list)
        {
            jlist_friend.Add(JSONObject.MakeValue(i.hub_uid));
            ++add_friend_count;
            if (add_friend_count > UserInfo.MaxRecordFriendV4)
            {
                break;
            }
        }
        jreq.SetField("friend_list", jlist_friend);

        //send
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

        UIManager.SafeUnlockInput();

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        //parse
        string webtext;
        if (EndWeb2(webres, out webtext) == false)
        {
            FishingResFishLandingSuccess res_err = req.NewRes;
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

        //waiting
        yield return StartCoroutine(ProcWaitingAfter(jres));

        FishingResFishLandingSuccess res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;

        if (res.IsReturnFail == false)
        {
            res.m_bRankChangeFriend = jres["rank_change_friend"].safeBool;
            res.m_bRankChangeWorld = jres["rank_change_world"].safeBool;
            res.m_bRankChangeGuildBattle = jres["rank_change_guildbattle"].safeBool;
            res.m_bRankChange = res.m_bRankChangeFriend || res.m_bRankChangeWorld || res.m_bRankChangeGuildBattle;

            if(jres.IsExists("reward_map_ticket"))
            {
                MapInfo.Instance.AddTicketByFishBook( jres["reward_map_ticket"].safeStr );
            }

            if (jres.IsExists("map_record_list"))
            {
                GuildBattleData.WorldMapDetailRecord.JsonToData(jres);
            }

            List<long> list_hubuser = new List<long>();
            foreach (JSONObject jitem in safeList(jres["list_worldbest"]))
            {
                FishingLandingRankData rank = new FishingLandingRankData();
                rank.m_nHubUID = jitem["hub_uid"].safeLong;
                rank.m_fFishLength = jitem["fish_len"].safeFloat;
                rank.m_strDate = UnityUtil.GetLeftTimeDateStr(jitem["left_time"].safeInt);
                rank.m_strGuildName = jitem["guild_name"].safeStr;
                rank.m_iTier = jitem["tier"].safeInt;

                res.m_listWorldBest.Add(rank);
                list_hubuser.Add(rank.m_nHubUID);
            }
            foreach (JSONObject jitem in safeList(jres["list_friendbest"]))
            {
                FishingLandingRankData rank = new FishingLandingRankData();
                rank.m_nHubUID = jitem["hub_uid"].safeLong;
                rank.m_fFishLength = jitem["fish_len"].safeFloat;
                rank.m_strDate = UnityUtil.GetLeftTimeDateStr(jitem["left_time"].safeInt);
                rank.m_strGuildName = jitem["guild_name"].safeStr;
                rank.m_iTier = jitem["tier"].safeInt;

                res.m_listFriendBest.Add(rank);
                list_hubuser.Add(rank.m_nHubUID);
            }

            foreach (JSONObject jitem in safeList(jres["list_guildbattlebest"]))
            {
                FishingLandingRankData rank = new FishingLandingRankData();
                rank.m_nHubUID = jitem["hub_uid"].safeLong;
                rank.m_fFishLength = jitem["fish_len"].safeFloat;
                rank.m_strDate = UnityUtil.GetLeftTimeDateStr(jitem["left_time"].safeInt);
                rank.m_strGuildName = jitem["guild_name"].safeStr;
                rank.m_iTier = jitem["tier"].safeInt;

                res.m_listGuildBattleBest.Add(rank);
                list_hubuser.Add(rank.m_nHubUID);
            }

            if (jres.IsExists("guildbattle_total_point"))
            {
                GuildInfo.Battle.JsonToTotalPointData(jres["guildbattle_total_point"]);
            }

            if (jres.IsExists("division"))
            {
                UserInfo.Division.InGameRanking.JsonToData(jres["division"]);
            }

            //Landing 통신이 완료 되었으면 팝업에 통신되었음을 알린다.
            if (PopupLandingSuccessCamera.Instance != null)
            {
                PopupLandingSuccessCamera popup = PopupLandingSuccessCamera.Instance;
                popup.m_bReceiveLandingSuccess = true;

                if (jres.IsExists("is_guildbattle"))
                {
                    popup.m_bIsGuildBattle = jres["is_guildbattle"].safeBool;
                }
                if (jres.IsExists("is_guildbattle_fish"))
                {
                    popup.m_bIsGuildBattleFish = jres["is_guildbattle_fish"].safeBool;
                }

                popup.m_bRankChange = res.m_bRankChange;
                popup.m_bRankChangeFriend = res.m_bRankChangeFriend;
                popup.m_bRankChangeWorld = res.m_bRankChangeWorld;
                popup.m_bRankChangeGuildBattle = res.m_bRankChangeGuildBattle;

                FishingLandingRankData[] ranker;

                ranker = res.m_listWorldBest.ToArray();
                popup.m_rankdataWorld1.Set(ranker.Length > 0 ? ranker[0] : null);
                popup.m_rankdataWorld2.Set(ranker.Length > 1 ? ranker[1] : null);
                popup.m_rankdataWorld3.Set(ranker.Length > 2 ? ranker[2] : null);

                ranker = res.m_listFriendBest.ToArray();
                popup.m_rankdataFriend1.Set(ranker.Length > 0 ? ranker[0] : null);
                popup.m_rankdataFriend2.Set(ranker.Length > 1 ? ranker[1] : null);
                popup.m_rankdataFriend3.Set(ranker.Length > 2 ? ranker[2] : null);

                ranker = res.m_listGuildBattleBest.ToArray();
                popup.m_rankdataGuildBattle1.Set(ranker.Length > 0 ? ranker[0] : null);
                popup.m_rankdataGuildBattle2.Set(ranker.Length > 1 ? ranker[1] : null);
                popup.m_rankdataGuildBattle3.Set(ranker.Length > 2 ? ranker[2] : null);

                Hub2Manager.Instance.Request_users(list_hubuser, delegate (bool success, Dictionary<long, Hub2UserInfo> users)
                {
                    if (null == PopupLandingSuccessCamera.Instance)
                    {
                        return;
                    }

                    PopupLandingSuccessCamera.Instance.RequestImage();
                });
            }
        }

        // % 수신처리 : 공통
        yield return StartCoroutine(ProcResponseAfter(res, jres, () =>
        {
            func(res);
        }));
    }

    public void SendRequestGuildBuyIcon(string title, string msg_custom, DelegatePacketCancel delCancel,
        FishingReqGuildBuyIcon req, FishingReqGuildBuyIcon.ResFunc func)
    {
        SendRequest(req, func, delCancel, msg_custom, title);
    }

    private void SendRequest(FishingReqGuildBuyIcon req, FishingReqGuildBuyIcon.ResFunc func,
        DelegatePacketCancel delCancel, string msg_custom, string title)
    {
        StartCoroutine(SendAfter(req, func));
    }
    public void SendRequest(FishingReqGuildBuyIcon req, FishingReqGuildBuyIcon.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
    private IEnumerator SendAfter(FishingReqGuildBuyIcon req, FishingReqGuildBuyIcon.ResFunc func)
    {
        Vector3 gp_pos = GParticleCamera.LastInputPosition;
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();
        yield return null;
        JSONObject jreq = JSONObject.obj;

        //protocol
        jreq.SetField("api", req.ToString());

        jreq.SetField("achieve_id", req.m_strAchieveID);

        JSONObject jlist;

        jlist = JSONObject.arr;
        foreach (var item in req.m_listBuyPartID)
        {
            jlist.Add(JSONObject.MakeValue(item.m_str));
        }
        jreq.SetField("buy_part_id_list", jlist);

        jlist = JSONObject.arr;
        foreach (var item in req.m_listCurrency)
        {
            JSONObject item_currecy = JSONObject.obj;

            item_currecy.SetField("id", item.m_strItemID);

            if (item.m_strItemID == "GC_GOLD_01")
            {
                item_currecy.SetField("count", item.m_nItemUID);
            }
            else
            {
                item_currecy.SetField("count", item.m_iCount);
            }

            jlist.Add(item_currecy);
        }
        jreq.SetField("currency", jlist);

        //send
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

        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();

        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        //parse
        string webtext;
        if (EndWeb2(webres, out webtext) == false)
        {
            FishingResGuildBuyIcon res_err = req.NewRes;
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

        //check
        CheckReturn(req, code, message);

        //waiting
        yield return StartCoroutine(ProcWaitingAfter(jres));

        FishingResGuildBuyIcon res = req.NewRes;
        res.SetCommonRes(jres);
        res.m_iReturnCode = code;

        if (res.IsReturnFail == false)
        {
            UserInfo.Data.m_iCash = jres["cash"].safeInt;

            if (GuildInfo.Data != null)
            {
                if (jres.IsExists("guild_gold"))
                {
                    GuildInfo.Data.m_nGold = jres["guild_gold"].safeLong;
                }
            }

            GuildInfo.Achievement.JsonToData(jres["achieve"]);
        }

        // % 수신처리 : 공통
        yield return StartCoroutine(ProcResponseAfter(res, jres, () =>
        {
            func(res);
        }));

        if (res.IsReturnFail == false)
        {
            int cash_prev = jres["cash_prev"].safeInt;
            long guild_gold_prev = jres["guild_gold_prev"].safeLong;

            int cash_add = UserInfo.Data.m_iCash - cash_prev;
            long guild_gold_add = GuildInfo.Data.m_nGold - guild_gold_prev;

            GParticleCamera.PlayGuildGold(guild_gold_add, gp_pos);
            GParticleCamera.PlayCash(cash_add, gp_pos);
        }
    }

    public void SendRequest(FishingReqGuildBattleRewardTake req, FishingReqGuildBattleRewardTake.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
}
