/*
 * Builds JSON requests for the game server, sends them through coroutines, and turns the replies
 * into response objects and static client state. The simple calls (contest rewards, logs) all
 * follow one shape. They fill a JSONObject with an api name and fields and wait on
 * SendSimpleRequestAfter. On a null reply they report false with a fresh response; otherwise they
 * report true with a filled one. The login path instead waits on SendSeqAfter with input locked
 * and a loading indicator shown, then checks for retry and transport failure. It parses one large
 * reply into the response and many static stores before ProcResponseAfter finally calls the
 * caller's callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

internal partial class PhpManager : MonoBehaviour
{
    /// <summary>
    /// 대회 보상 목록
    /// </summary>
    /// <param name="req"></param>
    /// <param name="func"></param>
    /// <returns></returns>
    IEnumerator SendSReqContestRewardListAfter(SReqContestRewardList req, SReqContestRewardList.ResFunc func)
    {
        // The "api" field tells the server which call this is; the reply is read below by the same
        // field names the server returns.
        string api = "contest_reward_list";
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", api);
        jreq.SetField("app_version", "2.4.1");
        jreq.SetField("hub_uid", UserInfo.HubUID);
        jreq.SetField("contest_id", req.contest_id);

        // jres stays null unless the callback below hands back a reply, so null after the wait is
        // the only failure signal this coroutine checks.
        JSONObject jres = null;
        // yield return makes this coroutine wait until SendSimpleRequestAfter finishes, so jres is
        // settled by the time the null check runs.
        yield return StartCoroutine(SendSimpleRequestAfter(jreq,
            delegate(JSONObject jres2) {
                jres = jres2;
            }));

        if (jres == null) {   // 에러 처리
            // On failure the caller still gets a response object, but a fresh unfilled one from
            // req.NewRes, together with false.
            func(false, req.NewRes);
            yield break;
        }

        // SetRes copies the common reply fields first; the reward entries are then appended to
        // m_listContestReward in the order the server sent them.
        SResContestRewardList res = req.NewRes;
        res.SetRes(jres);
        // safeList lets a missing or empty reward_list simply produce no iterations, giving a
        // successful response with an empty reward list.
        foreach (JSONObject reward in safeList(jres["reward_list"])) {
            FishingContestReward r = new FishingContestReward();
            r.m_strID = reward["id"].safeStr;
            r.m_strItemID = reward["item_id"].safeStr;
            r.m_iItemCount = reward["item_count"].safeInt;
            r.m_iCash = reward["cash"].safeInt;
            r.m_iGold = reward["gold"].safeInt;
            // The "text" field is stored as the ranking label, not as a number, so ranking ranges
            // are kept exactly as the server words them.
            r.m_strRanking = reward["text"].safeStr;

            res.m_listContestReward.Add(r);
        }

        // Called only after every reward has been added, so the callback sees the complete list.
        func(true, res);
    }

    /// <summary>
    /// Reports a failed download for a DownloadCheck, measuring the time since begin.
    /// Fire-and-forget: the callback passed on is empty, so the result is ignored.
    /// </summary>
    public static void SendLogDonwloadFail(DownloadCheck web, DateTime begin) {
        TimeSpan term = DateTime.Now - begin;
        // The cast truncates toward zero, so a failure after 3.9 seconds is logged as delay=3.
        int sec = (int)term.TotalSeconds;

        SReqSendLog req = new SReqSendLog();
        req.category = SReqSendLog.CATETORY.DOWNLOAD_FAIL;
        // Produces one comma-separated line such as "url=X,delay=3,error=Y", taking url and error
        // straight from the download object.
        req.message = "url=" + web.url + ",delay=" + sec + ",error=" + web.error;

        PhpManager.Instance.SendSReqSendLog(req, delegate(bool success, SResSendLog res) {
        });
    }

    /// <summary>
    /// Same report as the DownloadCheck overload, but for a WWW object; the message format is
    /// identical, so both land in the same log category.
    /// </summary>
    public static void SendLogDonwloadFail(WWW web, DateTime begin)
    {
        TimeSpan term = DateTime.Now - begin;
        int sec = (int)term.TotalSeconds;

        SReqSendLog req = new SReqSendLog();
        req.category = SReqSendLog.CATETORY.DOWNLOAD_FAIL;
        req.message = "url=" + web.url + ",delay=" + sec + ",error=" + web.error;

        PhpManager.Instance.SendSReqSendLog(req, delegate(bool success, SResSendLog res) {
        });
    }
    
    /// <summary>
    /// Sends an arbitrary log line in the given category without waiting for or reacting to the
    /// server's answer.
    /// </summary>
    public static void SendLog(SReqSendLog.CATETORY category, string msg)
    {
        SReqSendLog req = new SReqSendLog();
        req.category = category;
        req.message = msg;

        PhpManager.Instance.SendSReqSendLog(req, delegate(bool success, SResSendLog res) {
        });    
    }

    /// <summary>
    /// Like the two-argument SendLog, but runs func once the request finishes. It runs whether the
    /// send succeeded or failed, because the success flag is ignored.
    /// </summary>
    public static void SendLog(SReqSendLog.CATETORY category, string msg, PopupDelegateAction func)
    {
        SReqSendLog req = new SReqSendLog();
        req.category = category;
        req.message = msg;

        PhpManager.Instance.SendSReqSendLog(req, delegate(bool success, SResSendLog res) {
            func();
        });
    }

    /// <summary>
    /// Private entry that all the static log helpers reach through PhpManager.Instance, so logging
    /// only works while that instance exists to run coroutines.
    /// </summary>
    private void SendSReqSendLog(SReqSendLog req, SReqSendLog.ResFunc func)
    {
        StartCoroutine(SendSReqSendLogAfter(req, func));
    }

    /// <summary>
    /// Attaches device model, operating system and Hub2Manager's did to every log, so the server
    /// can group entries by device without the caller supplying them.
    /// </summary>
    IEnumerator SendSReqSendLogAfter(SReqSendLog req, SReqSendLog.ResFunc func)
    {       
        string api = "send_log";
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", api);
        jreq.SetField("app_version", "2.4.1");
        jreq.SetField("device", SystemInfo.deviceModel);
        jreq.SetField("os", SystemInfo.operatingSystem);
        jreq.SetField("did", Hub2Manager.Instance.did);
        // The category enum is sent by its ToString name, so renaming an enum member changes what
        // the server receives.
        jreq.SetField("category", req.category.ToString());
        jreq.SetField("message", req.message);

        JSONObject jres = null;
        yield return StartCoroutine(SendSimpleRequestAfter(jreq,
            delegate(JSONObject jres2) {
                jres = jres2;
            }));

        if (jres == null) {   // 에러 처리
            // A null reply gives the callback false and an empty response, the same convention as
            // the contest reward request.
            func(false, req.NewRes);
            yield break;
        }

        SResSendLog res = req.NewRes;
        res.SetRes(jres);

        func(true, res);
    }

    /// <summary>
    /// Starts the login coroutine and returns at once; the result arrives only through func, and
    /// only if the request is not diverted to the retry path.
    /// </summary>
    public void SendRequest(FishingReqLogin req, FishingReqLogin.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }

    IEnumerator SendAfter(FishingReqLogin req, FishingReqLogin.ResFunc func)
    {
        // Input stays locked and the loading indicator stays visible until the send finishes.
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();
        // Yields one frame so the lock and loading display take effect before the request is
        // built.
        yield return null;

        JSONObject jreq = JSONObject.obj;
        // The api name comes from req.ToString(), unlike the other calls here, which use literal
        // strings.
        jreq.SetField("api", req.ToString());
        jreq.SetField("app_id", "com.galrarex.acefishing.normal.freefull.google.global.android.common");
        // In the editor the device name is fixed to "devpc" rather than the real device model.
        jreq.SetField("device_name", Application.isEditor ? "devpc" : SystemInfo.deviceModel);
        jreq.SetField("client_uid", GetClientUID());
        jreq.SetField("first_login", UserInfo.FirstLogin);
        // DUID is sent with every login attempt and is cleared later in this method once a login
        // reply is not a failure.
        jreq.SetField("gateway4_duid", DUID);

        string webres = null;
        // SendSeqAfter is started without yield return, so this flag, cleared in its callback, is
        // what the loop below polls each frame until the reply arrives.
        bool snding = true;
        StartCoroutine(SendSeqAfter(jreq,
            delegate(string webres1) {
                webres = webres1;
                snding = false;
            }));

        while (snding) {
            yield return null;
        }

        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();
        
        // When CheckRetryFail is true the retry coroutine takes over and func is never called from
        // here, so a caller waiting on func gets no answer on this path.
        if (CheckRetryFail())
        {
            StartCoroutine(CheckRetryFailAfter());
            yield break;
        }

        string webtext;
        // If EndWeb2 rejects the raw reply, the caller gets a response whose return code is forced
        // to 200, and no other field is filled.
        if (!EndWeb2(webres, out webtext))
        {
            FishingResLogin res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func(res_err);
            
            yield break;
        }

        JSONObject json = new JSONObject(webtext);
        JSONObject jresult = json["result"];
        JSONObject jres = json["res"];

        // Stays at -1 when the result object has no "code" key, so a missing code is stored in
        // m_iReturnCode as -1.
        int code = -1;
        if (jresult.IsExists("code")){
            code = jresult["code"].safeInt;
        }
        string message = jresult["message"].safeStr;

        // Checks the code and message before any data is read; the parsing below still runs
        // whatever it decides.
        CheckReturn(req, code, message);

        // Any waiting step for this reply finishes before res is built, so the state written below
        // comes after it.
        yield return StartCoroutine(ProcWaitingAfter(jres));

        // ############## res ##############
        // GetData to res
        FishingResLogin res = req.NewRes;
        // Common reply fields go in first; the login-specific fields set below overwrite nothing
        // shared with them.
        res.SetCommonRes(jres);

        res.m_iReturnCode = code;
        res.m_nUserUID = jres["user_uid"].safeLong;

        res.m_iCash = jres["cash"].safeInt;
        res.m_iGold = jres["gold"].safeInt;
        res.m_iExp = jres["exp"].safeInt;

        res.m_iGachaTicket = jres["gacha_ticket"].safeInt;
        res.m_iGachaGoldTicket = jres["gacha_gold_ticket"].safeInt;
        res.m_iGachaCashTicket = jres["gacha_cash_ticket"].safeInt;

        res.m_strMainAquaID = jres["main_aqua_id"].safeStr;
        res.m_bNeedSyncDevice = jres["need_syncdevice"].safeBool;
        res.m_bNeedSyncFriend = jres["need_syncfriend"].safeBool;

        // Slot sizes and pearl tickets are written directly into UserInfo.Data rather than res, so
        // they change even when the login reports failure.
        UserInfo.Data.m_iSlotRod = jres["slot_size"].safeInt;
        UserInfo.Data.m_iSlotSocket = jres["socket_slot_size"].safeInt;
        UserInfo.Data.m_iSlotSocketMax = jres["socket_slot_size_max"].safeInt;

        UserInfo.Data.m_iGachaGoldPearlTicket = jres["gacha_pearl_normal_ticket"].safeInt;
        UserInfo.Data.m_iGachaCashPearlTicket = jres["gacha_pearl_premium_ticket"].safeInt;

        // Everything in this block (dates, energy, events, tier) is applied only for a non-failing
        // reply; the rest of the parsing below runs in either case.
        if (res.IsReturnFail == false)
        {
            UserInfo.LastLoginDate = DateTime.Now;
            UserInfo.LastDailyQuestDate = UnityUtil.GetLeftTimeDate(jres["dailyquest_reset_left_time"].safeInt);
            UserInfo.LastDailyQuestServerDate = jres["dailyquest_reset_date14"].safeStr;

            int iEnergy = jres["energy"].safeInt;
            int iEnergySecond = jres["energy_left_time"].safeInt;
            UserInfo.Data.m_iEnergy = iEnergy;
            // The maximum energy is changed only when the server sends it; otherwise the previous
            // UserInfo.FullEnergy is kept.
            if (jres.IsExists("max_energy"))
            {
                int iEnergyMax = jres["max_energy"].safeInt;
                UserInfo.FullEnergy = iEnergyMax;
            }
            UserInfo.Instance.SetEnergyData(iEnergySecond);

            UserInfo.IsMailExists = jres["new_mail"].safeBool;

            // 친구 초대 이벤트 정보
            JSONObject jobj = jres["friend_invitation_info"];
            // The invitation event is built only when the reply holds an object here; for any
            // other type FriendInvitationInfo.Instance keeps its earlier value.
            if (jobj.type == JSONObject.Type.OBJECT) {
                FriendInvitationInfo info = new FriendInvitationInfo();
                info.Item1_InvitationCount = jobj["item1_invitation_count"].safeInt;
                info.Item1_ItemID = jobj["item1_item_id"].safeStr;
                info.Item1_ItemCount = jobj["item1_item_count"].safeInt;
                info.Item2_InvitationCount = jobj["item2_invitation_count"].safeInt;
                info.Item2_ItemID = jobj["item2_item_id"].safeStr;
                info.Item2_ItemCount = jobj["item2_item_count"].safeInt;
                info.Item3_InvitationCount = jobj["item3_invitation_count"].safeInt;
                info.Item3_ItemID = jobj["item3_item_id"].safeStr;
                info.Item3_ItemCount = jobj["item3_item_count"].safeInt;
                info.EndDate = UnityUtil.GetLeftTimeDate(jobj["left_time"].safeInt);
                info.MaxSend = jobj["max_send"].safeInt;

                FriendInvitationInfo.Instance = info;

                //친구 초대 마일스톤 보상 갯수 통일
                info.MaxSend = Math.Max(info.MaxSend, info.Item1_InvitationCount);
                info.MaxSend = Math.Max(info.MaxSend, info.Item2_InvitationCount);
                info.MaxSend = Math.Max(info.MaxSend, info.Item3_InvitationCount);
            }

            //강화 추가 확률 이벤트 정보
            JSONObject jupgrade = jres["equip_upgrade_event_info"];
            JSONObject jticketupgrade = jres["equip_ticket_upgrade_event_info"];
            // Always rebuilt with exactly ten entries for grades 1 to 10, read from keys "1" to
            // "10"; a missing key yields the safeInt default for that grade.
            EquipUpgradeEventInfo.InstanceList = new List<EquipUpgradeEventInfo>();
            for (int i = 1; i < 11; i++) {
                EquipUpgradeEventInfo data = new EquipUpgradeEventInfo();
                data.GradeID = i;
                data.DiscountPercent = jupgrade[i.ToString()].safeInt;
                data.DiscountTicketPercent = jticketupgrade[i.ToString()].safeInt;
                EquipUpgradeEventInfo.InstanceList.Add(data);
            }

            MissionFishEventInfo.Enable = jres["mission_fish_event_info"].safeBool;

            PackageSpecialData.Add(jres);
            DUID = null;

            UserInfo.Tier = jres["tier"].safeInt;

            // 레벨업 이벤트
            UserInfo.ListLevelUpEventInfo.Clear();
            // The level-up event list is cleared just above and refilled from this reply; each
            // event gathers its own rewards through JsonToRewardData.
            foreach (JSONObject jevent in safeList(jres["levelup_event_list"])) {
                LevelUpEventData data = new LevelUpEventData();
                data.m_iLevel = jevent["level"].safeInt;
                data.m_iNextLevel = jevent["next_level"].safeInt;
                data.m_bState = jevent["state"].safeBool;
                data.m_dateEnd = UnityUtil.GetLeftTimeDate(jevent["left_time"].safeInt);
                foreach (JSONObject jitem in safeList(jevent["reward_list"]))
                    data.JsonToRewardData(jitem);
                UserInfo.ListLevelUpEventInfo.Add(data);
            }

            // 컴백 이벤트
            bool isComebackUser = jres["is_comeback_user"].safeBool;
            // Comeback data is created only for a comeback user; if the event key is missing, the
            // error is only logged when D.L is true.
            if(isComebackUser) {
                if(jres.IsExists("comeback_event")) {
                    ComebackEventInfo.CreateInfo(jres["comeback_event"]);
                } else {
                    if(D.L) {
                        Debug.LogError("Notfound key(comeback_user)");
                    }
                }
            }
        }
        // 소켓 정보
        UserInfo.ListSocketItems.Clear();
        // The socket item list is cleared and refilled first, before the equipment loop below
        // looks up equipped sockets with UserInfo.GetUserPearlItem. Entries whose ID fails
        // GameData.IsJewellery are skipped.
        foreach (JSONObject jitem in safeList(jres["socket_item_data"]))
        {
            string item_id = jitem["item_id"].safeStr;
            if (!GameData.IsJewellery(item_id)) {
                continue;
            }

            EquipSocketItemInfo info = new EquipSocketItemInfo()
            {
                m_nTargetItemUID = jitem["target_item_uid"].safeLong,
                m_nSocketItemUID = jitem["socket_item_uid"].safeLong,
                m_strItemID = item_id,
                m_strAttr = jitem["attribute"].safeStr,
                m_iCount = jitem["count"].safeInt,
                m_iGrade = jitem["grade"].safeInt,
                m_iExp = jitem["exp"].safeInt,
                m_bFavorite = jitem["favorite"].safeBool
            };

            UserInfo.AddSocketItem(info, false);
        }

        // 반값특가 초기화
        InappCashBonusInfo.InstanceList.Clear();

        if (jres.IsExists("limited_inapp_package"))
        {
            JSONObject jitem = jres["limited_inapp_package"];
            if (jitem.IsExists("bonus_package"))
            {
                JSONObject jitem2 = jitem["bonus_package"];

                InappCashBonusInfo.LeftTime = jitem2["left_time"].safeLong;
                InappCashBonusInfo.MaxCount = jitem2["limit_count"].safeInt;
                InappCashBonusInfo.CurrnetCount = jitem2["left_count"].safeInt;

                foreach (JSONObject jitem3 in safeList(jitem2["inapp_list"]))
                {
                    InappCashBonusInfo info = new InappCashBonusInfo();
                    info.ItemID = jitem3["product_id"].safeInt;
                    info.Order = jitem3["order"].safeInt;
                    info.EventName = jitem3["event"].safeStr;
                    info.PriceEN = jitem3["price_en"].safeStr;
                    info.PriceKO = jitem3["price_ko"].safeStr;
                    info.PriceJP = jitem3["price_jp"].safeStr;

                    info.ItemList.Clear();
                    foreach (JSONObject jitem4 in safeList(jitem3["item_list"]))
                    {
                        InappCashBonusItemInfo iteminfo = new InappCashBonusItemInfo();
                        iteminfo.ItemID = jitem4["id"].safeStr;
                        iteminfo.IconName = jitem4["icon"].safeStr;
                        iteminfo.Count = jitem4["count"].safeInt;
                        info.ItemList.Add(iteminfo);
                    }
                    InappCashBonusInfo.InstanceList.Add(info);
                }

                // Sorting is needed only when there are two or more offers.
                if (InappCashBonusInfo.InstanceList.Count > 1)
                {
                    InappCashBonusInfo.Sort();
                }
            }
        }
        
        if (jres.IsExists("main_pearl"))
            UserInfo.m_nMainSocketItemUID = jres["main_pearl"]["socket_item_uid"].safeLong;

        if (jres.IsExists("hive_main_url"))
            HiveMainUrl = jres["hive_main_url"].safeStr;

        UserInfo.m_iPearlPointMax = jres["pearl_point_max"].safeInt;


        // 낚시장비(로드,릴,줄,루어) 정보
        foreach (JSONObject item in safeList(jres["item_list"]))
        {
            string item_id = item["item_id"].safeStr;
            // Only rods, reels, lines, lures and etc items pass; any other ID, including pearls,
            // is left out of res.m_listItem.
            if( GameData.IsRod(item_id) == false &&
                GameData.IsReel(item_id) == false &&
                GameData.IsLine(item_id) == false &&
                GameData.IsLure(item_id) == false &&
                GameData.IsEtc(item_id) == false) {    // 펄은 로그인으로 받아오지 않는다.
                continue;
            }

            FishingItem f = new FishingItem();
            f.m_nItemUID = item["item_uid"].safeLong;
            f.m_strItemID = item_id;
            f.m_strAttr = item["item_attr"].safeStr;
            f.m_iCount = item["item_count"].safeInt;
            f.m_iUpgrade = item["item_upgrade"].safeInt;

            f.m_listSocketItemInfo.Clear();

            // The equipped pearls recorded for this item are cleared only when the reply lists its
            // sockets, so an item without the key keeps its earlier pairing.
            if (item.IsExists("equip_socket_list"))
            {
                UserInfo.ClearEquipUserPearlItem(f.m_nItemUID);
            }

            // 장착하고 있는 소켓
            foreach (JSONObject uid in safeList(item["equip_socket_list"]))
            {
                long socketUID = uid.safeLong;
                EquipSocketItemInfo equipitemInfo = UserInfo.GetUserPearlItem(socketUID);
                // Socket UIDs that match no known pearl are skipped rather than added as empty
                // entries.
                if (equipitemInfo == null) continue;

                // Points the pearl back at this item, so the pearl and its host item refer to each
                // other after login.
                equipitemInfo.m_nTargetItemUID = f.m_nItemUID;
                f.m_listSocketItemInfo.Add(equipitemInfo);
            }

            res.m_listItem.Add(f);
        }

        // 재료 아이템 정보
        UserInfo.Data.m_listMaterialItem.Clear();
        // The material list is cleared before this check, so a reply without the key leaves it
        // empty, and the maximum material slot count is kept unchanged.
        if (jres.IsExists("material_item_list"))
        {
            JSONObject jmaterial_list = jres["material_item_list"];
            JSONObject jmaterial_slot_size_max = jres["material_slot_size_max"];
            foreach (JSONObject jmaterial in safeList(jmaterial_list))
            {
                FishingItem material = new FishingItem();
                material.m_nItemUID = jmaterial["item_uid"].safeLong;
                material.m_strItemID = jmaterial["item_id"].safeStr;
                material.m_strAttr = jmaterial["item_attr"].safeStr;
                material.m_iCount = jmaterial["item_count"].safeInt;
                material.m_iUpgrade = jmaterial["item_upgrade"].safeInt;

                UserInfo.Data.m_listMaterialItem.Add(material);
            }

            UserInfo.Data.m_iSlotMaterialMax = jmaterial_slot_size_max.safeInt;
        }

        UserInfo.ListContest.Clear();
        foreach (JSONObject contest in safeList(jres["contest_list"]))
        {
            FishingContest c = new FishingContest();
            c.m_strID = contest["id"].safeStr;
            c.m_iTimeBegin = contest["time_begin"].safeInt;
            c.m_iTimeEnd = contest["time_end"].safeInt;
            // The begin and end times are negated before GetLeftTimeDateStr, unlike the dungeon
            // and store times below, which are passed as sent.
            c.m_strDateBegin = UnityUtil.GetLeftTimeDateStr(-contest["time_begin"].safeInt);
            c.m_strDateEnd = UnityUtil.GetLeftTimeDateStr(-contest["time_end"].safeInt);
            c.m_strMapID = contest["map_id"].safeStr;
            c.m_strFishID = contest["fish_id"].safeStr;
            c.m_strRuleID = contest["rule_id"].safeStr;
            c.m_iCostGold = contest["cost_gold"].safeInt;
            c.m_iCostCash = contest["cost_cash"].safeInt;

            c.m_iLevelMin = contest["level_min"].safeInt;
            c.m_iLevelMax = contest["level_max"].safeInt;
            c.m_strCash = contest["text_cash"].safeStr;
            c.m_strGold = contest["text_gold"].safeStr;
            c.m_strEventName = contest["event"].safeStr;

            UserInfo.ListContest.Add(c);
        }

        // Runs after the contest list is rebuilt, so it sees this reply's contests.
        ContestInfo.Init();

        DungeonServerInfo.ListTimeInfo.Clear();
        foreach (JSONObject dungeon in safeList(jres["dungeon_enter_time_list"]))
        {
            FishingDungeonTimeInfo d = new FishingDungeonTimeInfo();
            d.m_strDateBegin = UnityUtil.GetLeftTimeDateStr(dungeon["left_begin_time"].safeInt);
            d.m_strDateEnd = UnityUtil.GetLeftTimeDateStr(dungeon["left_end_time"].safeInt);
            d.m_strEventName = dungeon["event"].safeStr;

            DungeonServerInfo.ListTimeInfo.Add(d);
        }

        DungeonServerInfo.DicState.Clear();
        foreach (JSONObject state in safeList(jres["dungeon_user_state"]))
        {
            string strMapId = state["map_id"].safeStr;
            FishingDungeonState d = new FishingDungeonState();
            d.m_strMapID = strMapId;
            d.m_bGotFish1 = state["fish_state_1"].safeBool;
            d.m_bGotFish2 = state["fish_state_2"].safeBool;
            d.m_bGotFish3 = state["fish_state_3"].safeBool;
            d.m_iLevel = state["level"].safeInt;

            // 오픈상태 확인
            bool isOpen = state["is_open"].safeBool;
            d.m_bOpen = isOpen;
            // The first time a map is open it is recorded and saved at once; a closed map has its
            // record removed, so reopening it later records it again.
            if (isOpen) {
                // 처음 들어가는 맵이면 로깅 기록
                string strMapKey = UserInfo.GetFirstEnter(strMapId);
                if (strMapKey == null) {
                    UserInfo.Instance.AppendFirstEnter(strMapId, strMapId);
                    UserInfo.Save();
                }
            } else {
                UserInfo.Instance.RemoveFirstEnter(strMapId);
            }

            // When a map ID appears twice, the first entry is kept; the later one is dropped and
            // logged only when D.L is true.
            if (DungeonServerInfo.DicState.ContainsKey(strMapId)) {
                if(D.L) {
                    Debug.LogError("Duplication data. mapid = " + strMapId);
                }
            } else {
                DungeonServerInfo.DicState.Add(strMapId, d);
            }
        }

        DungeonServerInfo.UpdateRewardState(jres);

        // Called after dungeon states and reward state are refilled, since it runs on the data
        // loaded just above.
        DungeonInfo.SetDataAfterLogin();

        LiveServiceInfo.ListMapLock.Clear();
        foreach (JSONObject jitem in safeList(jres["maplock_list"]))
        {
            string map_id = jitem.safeStr;

            LiveServiceInfo.ListMapLock.Add(map_id);
        }


        //데일리 스토어
        DailyStoreData.m_dicDailyStoreInfos.Clear();
        DailyStoreData.m_bInspection = jres["inspection"].safeBool;

        foreach (JSONObject jinfo in safeList(jres["dailystore_list"])) {
            DailyStoreInfo info = new DailyStoreInfo();
            info.m_strID = jinfo["product_id"].safeStr;
            info.m_iLimitBuyCount = jinfo["limit_count"].safeInt;
            info.m_iCurBuyCount = jinfo["now_count"].safeInt;
            info.m_strPrice_EN = jinfo["price_en"].safeStr;
            info.m_strPrice_KO = jinfo["price_ko"].safeStr;
            info.m_strPrice_JP = jinfo["price_jp"].safeStr;

            int iBeginLeftTime = jinfo["begin_left_time"].safeInt;
            int iEndLeftTime = jinfo["end_left_time"].safeInt;
            info.m_dateBegin = UnityUtil.GetLeftTimeDate(iBeginLeftTime);
            info.m_dateEnd = UnityUtil.GetLeftTimeDate(iEndLeftTime);

            // Whole days between begin and end left times. For example, 259200 and 86400 give
            // (259200-86400)/86400 = 2; a difference of 100000 truncates to 1. The day count is
            // unchanged when the difference is not positive.
            if (iBeginLeftTime - iEndLeftTime > 0)
            {
                info.m_iEventDay = (iBeginLeftTime - iEndLeftTime) / 86400; // 하루 = 86400 초
            }

            info.m_listItemInfo.Clear();
            foreach (JSONObject jitem in safeList(jinfo["item_list"]))
            {
                DailyStoreItemInfo item = new DailyStoreItemInfo();

                item.m_strItemID = jitem["id"].safeStr;
                item.m_iNumber = jitem["count"].safeInt;
                item.m_strIconName = jitem["icon"].safeStr;
                item.m_iPos = jitem["pos"].safeInt;

                item.m_eType = DAILYSTORE_ITEMTYPE.NONE;
                // Matches any ID containing the first seven characters of "Ie_9999_01". Such an
                // entry sets the store's cash amount instead of being an item; if several match,
                // the last one wins.
                if (item.m_strItemID.Contains("Ie_9999_01".Substring(0, 7)))
                {
                    info.m_iCash = item.m_iNumber;
                    continue;   // 캐시는 아이템으로 치지 않는다.
                }

                if (item.m_strItemID == "Ie_9998_01") {
                    item.m_eType = DAILYSTORE_ITEMTYPE.GOLD;
                } else if (item.m_strItemID == "Ie_9996_01") {
                    item.m_eType = DAILYSTORE_ITEMTYPE.ENERGE;
                } else if (item.m_strItemID == "Ie_0003_01") {
                    item.m_eType = DAILYSTORE_ITEMTYPE.GOLDKEY;
                } else if (item.m_strItemID == "Ie_0002_01") {
                    item.m_eType = DAILYSTORE_ITEMTYPE.SILVERKEY;
                }

                // An item with position 0 is classified but not listed, so it never reaches
                // m_listItemInfo.
                if (item.m_iPos == 0)
                    continue;

                info.m_listItemInfo.Add(item);
            }

            DailyStoreData.Add(info);
        }


        //기간 한정 스토어
        HolidayStoreData.m_dicDailyStoreInfos.Clear();

        foreach (JSONObject jinfo in safeList(jres["holiday_list"])) {
            DailyStoreInfo info = new DailyStoreInfo();
            info.m_strID = jinfo["product_id"].safeStr;
            info.m_iLimitBuyCount = jinfo["limit_count"].safeInt;
            info.m_iCurBuyCount = jinfo["now_count"].safeInt;
            info.m_strPrice_EN = jinfo["price_en"].safeStr;
            info.m_strPrice_KO = jinfo["price_ko"].safeStr;
            info.m_strPrice_JP = jinfo["price_jp"].safeStr;
            // Parsing mirrors the daily store except for the percent field here and the cash icon
            // kept at the cash item below.
            info.m_iPercent = jinfo["percent"].safeInt;

            int iBeginLeftTime = jinfo["begin_left_time"].safeInt;
            int iEndLeftTime = jinfo["end_left_time"].safeInt;
            info.m_dateBegin = UnityUtil.GetLeftTimeDate(iBeginLeftTime);
            info.m_dateEnd = UnityUtil.GetLeftTimeDate(iEndLeftTime);

            if (iBeginLeftTime - iEndLeftTime > 0)
            {
                info.m_iEventDay = (iBeginLeftTime - iEndLeftTime) / 86400; // 하루 = 86400 초
            }

            info.m_listItemInfo.Clear();
            foreach (JSONObject jitem in safeList(jinfo["item_list"]))
            {
                DailyStoreItemInfo item = new DailyStoreItemInfo();

                item.m_strItemID = jitem["id"].safeStr;
                item.m_iNumber = jitem["count"].safeInt;
                item.m_strIconName = jitem["icon"].safeStr;
                item.m_iPos = jitem["pos"].safeInt;

                item.m_eType = DAILYSTORE_ITEMTYPE.NONE;
                if (item.m_strItemID.Contains("Ie_9999_01".Substring(0, 7)))
                {
                    info.m_iCash = item.m_iNumber;
                    info.m_strIcon = item.m_strIconName;
                    continue;   // 캐시는 아이템으로 치지 않는다.
                }

                if (item.m_strItemID == "Ie_9998_01") {
                    item.m_eType = DAILYSTORE_ITEMTYPE.GOLD;
                } else if (item.m_strItemID == "Ie_9996_01") {
                    item.m_eType = DAILYSTORE_ITEMTYPE.ENERGE;
                } else if (item.m_strItemID == "Ie_0003_01") {
                    item.m_eType = DAILYSTORE_ITEMTYPE.GOLDKEY;
                } else if (item.m_strItemID == "Ie_0002_01") {
                    item.m_eType = DAILYSTORE_ITEMTYPE.SILVERKEY;
                }

                if (item.m_iPos == 0)
                    continue;

                info.m_listItemInfo.Add(item);
            }

            HolidayStoreData.Add(info);
        }

        // 비정기 상점
        LowPriceStoreData.Parse(jres, false);

        DailyMissionEventInfo.Instance.Reset();
        DailyMissionEventInfo.Instance.m_bEnable = jres["daily_mission_event"].safeBool;

        // The server sends an "off" flag, so the event is enabled when that flag is false or
        // missing.
        WeeklyMissionEventInfo.Instance.Enable = (jres["weekly_mission_event_off"].safeBool == false);

        //Notic//
        NoticeEventInfo.Instance.Reset();
        
        foreach (JSONObject jitem in safeList(jres["list_event_notice_new"]))
        {
            if (D.L)
                Debug.Log("list_event_notice");
            NoticeEventItem NoticeITem = new NoticeEventItem();
            
            NoticeITem.str_EventIndex = jitem["index"].safeStr;
            
            // Each notice keeps its overall window plus per-round windows from hour_catch; Init
            // runs only after all rounds are added.
            NoticeITem.m_BeginTimeZone = UnityUtil.GetLeftTimeDate(jitem["time_begin"].safeInt);
            NoticeITem.m_EndTimeZone = UnityUtil.GetLeftTimeDate(jitem["time_end"].safeInt);
            
            NoticeITem.b_isHour = jitem["is_hour"].safeBool;

            foreach (JSONObject arrayItem in safeList(jitem["hour_catch"])) // 회차 정보
            {
                int hour_begin = arrayItem["time_left_begin"].safeInt;
                int hour_end = arrayItem["time_left_end"].safeInt;
                NoticeTime noticeTimeItem = new NoticeTime();

                noticeTimeItem.m_BeginTimeEvent = UnityUtil.GetLeftTimeDate(hour_begin);
                noticeTimeItem.m_EndTimeEvent = UnityUtil.GetLeftTimeDate(hour_end);
                NoticeITem.m_listNoticeEventTime.Add(noticeTimeItem);
            }
            NoticeITem.Init();
            NoticeEventInfo.Instance.m_listNoticeEventItem.Add(NoticeITem);
        }
        
        //펄........
        
        UserInfo.Data.m_iPearlPoint = jres["pearl_point"].safeInt;
        UserInfo.m_iTotalRecvPearlPoint = jres["total_recv_pearl_point"].safeInt;
        UserInfo.m_iPearlPointMax = jres["pearl_point_max"].safeInt;
        UserInfo.m_iPrePearlPoint = jres["before_pearl_point"].safeInt;
        // Pearl point values are refreshed and the receive store is reset before the per-friend
        // receive list is reloaded.
        ReceivePearlPointSingleton.Instance.Reset();
        
        // Asset 수령 정보
        if (jres.IsExists("recv_pearl_point_list")) {
            foreach (JSONObject jitem in safeList(jres["recv_pearl_point_list"])) {
                DateTime hour_lastReceiveTime = UnityUtil.GetLeftTimeDate(jitem["last_left_time"].safeInt); // 마지막 수령 일시
                long pt_friend_Uid = jitem["rental_hub_uid"].safeLong; // 임대처 유저의 UID
                int pt_receive = jitem["sum_point"].safeInt;  // 수령 포인트(누적)

                ReceivePearlPointInfo pearlPtItem = new ReceivePearlPointInfo();

                pearlPtItem.m_lastReceiveTime = hour_lastReceiveTime; // 마지막으로 수령한 시각
                pearlPtItem.m_friendUid = pt_friend_Uid;
                pearlPtItem.m_receivePt = pt_receive;
                
                //Key가 존재하면 사전업데이트, 없으면 사전추가.
                if (!ReceivePearlPointSingleton.m_dicReceivePearlPointInfo.ContainsKey(pt_friend_Uid)) {
                    ReceivePearlPointSingleton.m_dicReceivePearlPointInfo.Add(pt_friend_Uid, pearlPtItem); // <UID,수령 설정건>
                } else {
                    ReceivePearlPointSingleton.m_dicReceivePearlPointInfo[pt_friend_Uid] = pearlPtItem;
                }

                // Set true as soon as any receive record exists; this block never sets it back to
                // false.
                ReceivePearlPointSingleton.IsReceiveFriend = true; // 일단 설정해두고...
            }
        }
        //END/////////////////////////////

        //스킬상향
        JSONObject juser_status_grade = jres["user_status_grade"];
        // Replaced by a new object on every login, so status levels absent from the reply take the
        // safeInt default rather than keeping old values.
        UserInfo.AccessoryLevel = new Season2StatusUserLevel()
        {
            m_iLevel = juser_status_grade["status_level"].safeInt,
            m_iCriticalChanceLevel = juser_status_grade["critical_chance"].safeInt,
            m_iCriticalDamageLevel = juser_status_grade["critical_damage"].safeInt,
            m_iHitRateLevel = juser_status_grade["hit_rate"].safeInt,
            m_iStaminaLevel = juser_status_grade["stamina"].safeInt,
        };

        UserInfo.SetPearlFlour(jres["pearl_flour"].safeInt);
        UserInfo.CurInvitation3CompleteCount = jres["invitation3_info"]["count"].safeInt;
        UserInfo.MaxInvitation3CompleteCount = jres["invitation3_info"]["max_count"].safeInt;

        // The last fight log is loaded only after a non-failing login.
        if (res.IsReturnFail == false)
        {
            //마지막 기억해뒀던낚시 불러오기
            TargetFishInfo.LoadLastFightingLog();
        }
        
        //패킷 처리(필요시 업데이트)
        PhpManagerProc.ProcPacket(res, req);

        // 모든 처리 종료 후, Res에 응답한다.
        yield return StartCoroutine(ProcResponseAfter(res, jres,
            delegate() {
            // func runs only inside ProcResponseAfter's callback, after all static state above has
            // been updated.
            func(res);
        }));
    }

    /// <summary>
    /// Starts the coroutine overload for purchase requests and returns immediately; the result
    /// comes back only through func.
    /// </summary>
    public void SendRequest(FishingReqPurchaseEnd3 req, FishingReqPurchaseEnd3.ResFunc func)
    {
        StartCoroutine(SendAfter(req, func));
    }
}
