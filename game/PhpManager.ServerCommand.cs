/*
 * Fills m_dicProcServerCommand with one handler per server-pushed command name, each taking that
 * command's JSONObject and applying it to shared static client state in GuildInfo, UserInfo,
 * DynamicFontLoader and OtherUserCache, or to on-screen effects through GParticleCamera and
 * popups. Handlers that edit a list usually look up a record by an id, update the first match in
 * place and, for several commands, append a new record built from the same JSON when there is no
 * match. A handler only exists once InitProcServerCommand has run. The file also holds the
 * dungeon-try overload of SendRequest, which runs its exchange as a coroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

partial class PhpManager : MonoBehaviour
{
    /// <summary>
    /// Each assignment below overwrites any earlier entry under the same key, so running this again
    /// replaces handlers rather than duplicating them.
    /// </summary>
    void InitProcServerCommand()
    {

        // A member push is either a removal, an in-place update or an add. The removal case also
        // splits on whether the removed member is the local user.
        m_dicProcServerCommand["guild_member_mod"] = delegate(JSONObject jcommand)
        {
            // Without loaded guild data there is no member list to edit, so the push is dropped.
            if (GuildInfo.Data == null)
                return;

            long hub_uid = jcommand["hub_uid"].safeLong;

            // Only a command that carries "grade" can be a removal; a command without it falls
            // through to the update-or-add path even if safeInt would read zero.
            if (jcommand.IsExists("grade"))
            {
                int grade = jcommand["grade"].safeInt;
                if (grade == 0) // 제명
                {
                    if (hub_uid == UserInfo.HubUID)
                    {
                        if (D.L)
                            Debug.LogError("cmd: guild_member_mod, remove guild");

                        // 나갔다
                        FishingReqGuildUpdate req = new FishingReqGuildUpdate();
                        // For the local user the member list is not edited here; a fresh guild
                        // update is requested, and SendLeaveGuild runs only if
                        // GuildInfo.IsJoined() is false once that response has arrived.
                        PhpManager.Instance.SendRequest(req, delegate(FishingResGuildUpdate res)
                        {
                            if (GuildInfo.IsJoined() == false)
                            {
                                FishingMessenger.Instance.SendLeaveGuild();
                            }
                        });
                    }
                    else
                    {
                        foreach (FishingGuildMember fg2 in GuildInfo.Data.m_listMember)
                        {
                            if (fg2.m_nHubUID != hub_uid)
                                continue;

                            // The loop is left right after Remove so enumeration never continues
                            // over the changed list, and only the first member with this hub_uid
                            // is removed.
                            GuildInfo.Data.m_listMember.Remove(fg2);
                            break;          // foreach
                        }

                        // The leave time is recorded only the first time, so a repeated removal
                        // push for the same hub_uid keeps the earliest timestamp.
                        if (GuildInfo.DicOutMember.ContainsKey(hub_uid) == false)
                        {
                            GuildInfo.DicOutMember[hub_uid] = DateTime.Now;
                        }
                    }
                    
                    return;
                }
            }

            // The first member whose hub_uid matches is overwritten from the JSON and the handler
            // returns. For example, if hub_uid 42 is already listed with grade 1, a push for
            // hub_uid 42 with grade 2 changes it in place and adds nothing.
            foreach (FishingGuildMember fg in GuildInfo.Data.m_listMember)
            {
                if (fg.m_nHubUID != hub_uid)
                    continue;

                GuildInfo.JSONtoGuildMember(fg, jcommand);
                if (D.L)
                    Debug.LogError("cmd: guild_member_mod, change member, hub_uid=" + fg.m_nHubUID + ", grade=" + fg.m_iGrade);

                return;
            }

            // No member matched, so the push is treated as a join: a new member built from the
            // same JSON is appended.
            FishingGuildMember fgm = new FishingGuildMember();
            GuildInfo.JSONtoGuildMember(fgm, jcommand);
            GuildInfo.Data.m_listMember.Add(fgm);

            if (D.L)
                Debug.LogError("cmd: guild_member_mod, add member, hub_uid=" + fgm.m_nHubUID + ", grade=" + fgm.m_iGrade);
        };
        
        // Replaces the guild data from the "guild_data" field; unlike the other guild handlers it
        // needs no existing GuildInfo.Data.
        m_dicProcServerCommand["guild_update"] = delegate(JSONObject jcommand)
        {
            GuildInfo.SetData(jcommand["guild_data"]);
        };

        // Single-buff upsert keyed by buff_id. RefreshBuffNew runs on both the update path and the
        // append path, after the list has changed.
        m_dicProcServerCommand["guild_buff_1_mod"] = delegate(JSONObject jcommand)
        {
            if (GuildInfo.Data == null)
                return;

            FishingGuild fg = GuildInfo.Data;

            JSONObject buff_data = jcommand["buff_data"];
            int buff_id = buff_data["buff_id"].safeInt;
            // Only the first buff with a matching id is updated before returning; an unmatched id
            // falls through to the append below.
            foreach (FishingGuildBuff fgb in fg.m_listBuff)
            { 
                if (buff_id != fgb.m_iBuffID)
                    continue;

                GuildInfo.JSONtoGuildBuff(fgb, buff_data);
                GuildInfo.RefreshBuffNew();
                return;
            }

            // new
            FishingGuildBuff nfgb = new FishingGuildBuff();
            GuildInfo.JSONtoGuildBuff(nfgb, buff_data);
            fg.m_listBuff.Add(nfgb);
            GuildInfo.RefreshBuffNew();
        };

        // Batch buff change: every deletion is applied before any modification, and RefreshBuffNew
        // runs once at the end. Entries in mod_buff_list whose buff_id is not already listed are
        // ignored rather than added, unlike guild_buff_1_mod.
        m_dicProcServerCommand["guild_buff_mod"] = delegate(JSONObject jcommand)
        {
            if (GuildInfo.Data == null)
                return;

            FishingGuild fg = GuildInfo.Data;

            // del
            foreach (JSONObject jdel_buff_id in jcommand["del_buff_list"].list)
            {
                int buff_id = jdel_buff_id.safeInt;
                // The break after Remove ends the inner loop before it can advance over the
                // changed list, so each entry in del_buff_list removes at most one buff with that
                // id.
                foreach (FishingGuildBuff fgb in fg.m_listBuff)
                {
                    if (fgb.m_iBuffID != buff_id)
                        continue;

                    fg.m_listBuff.Remove(fgb);

                    if (D.L)
                        Debug.LogError("delete guild buff: " + buff_id);

                    break;
                }
            }

            // mod
            foreach (JSONObject jbuff_data in jcommand["mod_buff_list"].list) 
            {
                int buff_id = jbuff_data["buff_id"].safeInt;
                // A modification only rewrites the first buff with a matching id.
                foreach (FishingGuildBuff fgb in fg.m_listBuff)
                { 
                    if (buff_id != fgb.m_iBuffID)
                        continue;

                    GuildInfo.JSONtoGuildBuff(fgb, jbuff_data);
                    if (D.L)
                        Debug.LogError("modify guild buff: " + buff_id);

                    break;
                }
            }

            GuildInfo.RefreshBuffNew();
        };

        // Both command names share the same delegate instance, so changing the "guild_buff_mod"
        // handler later through this key does not change this alias.
        m_dicProcServerCommand["guild_buff_list_mod"] = m_dicProcServerCommand["guild_buff_mod"];

        // 길드 인벤토리 로그 추가, 길드 창 갱신
        m_dicProcServerCommand["guild_notice"] = delegate(JSONObject jcommand)
        {
            int type = jcommand["type"].safeInt;

            // Only types 1 to 19 are accepted before the cast, because casting an int to the enum
            // does not check it. For example, type 0 or 20 is logged and dropped.
            if (type <= 0 || type >= 20)
            {
                if (D.L)
                    Debug.LogError("guild_notice: type range over, type=" + type + ", " + jcommand);

                return;
            }

            GuildInfo.eGUILD_NEW_TYPE GNT = (GuildInfo.eGUILD_NEW_TYPE)type;
            long hub_uid = jcommand["hub_uid"].safeLong;

            // The sender's hub_uid and the whole command go to AddGuildNewEvent; when it returns
            // false the notice is only logged.
            if (GuildInfo.AddGuildNewEvent(GNT, hub_uid, jcommand) == false)
            {
                if (D.L)
                    Debug.LogError("guild_notice: AddGuildNewEvent fail, type=" + GNT + ", " + jcommand);

                return;
            }

            if (D.L)
                Debug.Log("guild_notice: type=" + GNT + ", " + jcommand);
        };

        // The id prefix selects the list: "Aq_" edits UserInfo.Data.m_listAquarium and calls
        // UserInfo.SaveNow after each change, while "Gq_" edits m_listAquariumGuild without
        // saving.
        m_dicProcServerCommand["aqua_mod"] = delegate(JSONObject jcommand)
        {
            string aqua_head_id = jcommand["id"].safeStr;
            int up = jcommand["up"].safeInt;
            bool clear = jcommand["clear"].safeBool;

            // IndexOf returning 0 means the id starts with the prefix.
            if (aqua_head_id.IndexOf("Aq_") == 0)
            {
                bool bFind = false;
                foreach (FishingAquarium fa in UserInfo.Data.m_listAquarium)
                {
                    if (fa.m_strAquariumID != aqua_head_id)
                        continue;

                    bFind = true;
                    // An existing aquarium's upgrade changes only when "up" is present, but a
                    // newly appended one always takes the value read from "up", present or not.
                    if (jcommand.IsExists("up"))
                    { 
                        fa.m_nAquariumUpgrade = up;
                        UserInfo.SaveNow();
                    }

                    break;
                }

                if (bFind == false)
                {   // push
                    FishingAquarium fa = new FishingAquarium();
                    fa.m_strAquariumID = aqua_head_id;
                    fa.m_nAquariumUpgrade = up;
                    UserInfo.Data.m_listAquarium.Add(fa);
                    UserInfo.SaveNow();
                }
            }
            else if (aqua_head_id.IndexOf("Gq_") == 0)
            {
                bool bFind = false;
                foreach (FishingAquarium fa in UserInfo.Data.m_listAquariumGuild)
                {
                    if (fa.m_strAquariumID != aqua_head_id)
                        continue;

                    bFind = true;
                    if (jcommand.IsExists("up"))
                    {
                        fa.m_nAquariumUpgrade = up;
                    }

                    break;
                }

                if (bFind == false)
                {  
                    FishingAquarium fa = new FishingAquarium();
                    fa.m_strAquariumID = aqua_head_id;
                    fa.m_nAquariumUpgrade = up;
                    UserInfo.Data.m_listAquariumGuild.Add(fa);
                }
            }
            else if (D.L)
            {
                Debug.LogError("unknown aqua_head_id=" + aqua_head_id);
            }

            // The clear step runs after the upsert and searches both lists, so an aquarium added
            // by this same push is cleared too, and it runs even when the prefix matched neither
            // branch.
            if (clear)
            {
                foreach (FishingAquarium fa in UserInfo.Data.m_listAquarium)
                {
                    if (fa.m_strAquariumID != aqua_head_id)
                        continue;

                    // Only the fish list of the first matching aquarium in each list is emptied,
                    // and nothing is saved here.
                    fa.m_listAquaFish.Clear();

                    break;
                }

                foreach (FishingAquarium fa in UserInfo.Data.m_listAquariumGuild)
                {
                    if (fa.m_strAquariumID != aqua_head_id)
                        continue;

                    fa.m_listAquaFish.Clear();

                    break;
                }
            }
        };

        m_dicProcServerCommand["landing_btn_mod"] = delegate(JSONObject jcommand)
        {
            // The button list is kept only while the popup instance exists; if there is none, the
            // data is dropped.
            if (PopupLandingSuccessCamera.Instance != null)
                PopupLandingSuccessCamera.Instance.m_jsonGray = jcommand["btn_list"];
        };

        m_dicProcServerCommand["ui"] = delegate(JSONObject jcommand)
        {
            // Only the "popup_msg" shape shows anything; other shape values are ignored.
            string shape = jcommand["shape"].safeStr;
            if (shape == "popup_msg")
            {
                string msg = jcommand["msg"].safeStr;
                PopupCamera.InstantiateSimple(msg);
            }
            else if (shape == "popup_msg_time")
            {
            }
        };

        m_dicProcServerCommand["chat_msg"] = delegate(JSONObject jcommand)
        {
            int type = jcommand["type"].safeInt;
            // The message is localized as a key before the type check, and any type other than 1
            // or 2 results in no chat insert.
            string msg = Localization.Get(jcommand["msg"].safeStr);

            if (type == 1)  // user
            {
                FishingChat.InsertUserNoticeForced(msg);
            }
            else if (type == 2) // guild
            {
                FishingChat.InsertGuildNoticeForced(msg);
            }
        };

        // 화폐 정보 변경 
        m_dicProcServerCommand["currency_change"] = delegate(JSONObject jcommand)
        {
            // "cur" is the new total, not a change; the id selects which UserInfo field it
            // replaces.
            string id = jcommand["id"].safeStr;
            int cur = jcommand["cur"].safeInt;

            if (id == "Ie_9998_01")
            {
                // The old value is captured before the overwrite so the effect receives the
                // change. For example, gold 1000 with cur 1250 plays PlayGold(250); spending gives
                // a negative amount.
                int diff = UserInfo.Data.m_iGold;
                UserInfo.Data.m_iGold = cur;
                GParticleCamera.PlayGold(cur - diff, GParticleCamera.LastInputPosition);
            }
            else if (id == "Ie_9999_01")
            {
                int diff = UserInfo.Data.m_iCash;
                UserInfo.Data.m_iCash = cur;
                GParticleCamera.PlayCash(cur - diff, GParticleCamera.LastInputPosition);
            }
            else if (id == "Ie_9004_01")
            {
                int diff = UserInfo.Data.m_iGuildPoint;
                UserInfo.Data.m_iGuildPoint = cur;
                GParticleCamera.PlayGuildGold(cur - diff, GParticleCamera.LastInputPosition);
            }
            else if (id == "Ie_0001_01")
            {
                // The ticket counts are replaced without playing any effect.
                UserInfo.Data.m_iGachaTicket = cur;
            }
            else if (id == "Ie_0002_01")
            {
                UserInfo.Data.m_iGachaGoldTicket = cur;
            }
            else if (id == "Ie_0003_01")
            {
                UserInfo.Data.m_iGachaCashTicket = cur;
            }
            else if (id == "Ie_0004_01")
            {
                UserInfo.Data.m_iGachaGoldPearlTicket = cur;
            }
            else if (id == "Ie_0005_01")
            {
                UserInfo.Data.m_iGachaCashPearlTicket = cur;
            }
            else if (D.L)
            {
                Debug.LogError("unknown currency_id=" + id);
            }
        };

        // 기력 정보 변경
        m_dicProcServerCommand["energy_change"] = delegate(JSONObject jcommand)
        {
            // The energy value is captured before the overwrite so the effect gets the change. For
            // example, 30 energy with cur 35 plays PlayEnergy(5). SetEnergyData takes "ts" before
            // RefreshEnergy runs.
            int before_energy = UserInfo.Data.m_iEnergy;
            int energy = jcommand["cur"].safeInt;

            int ts = jcommand["ts"].safeInt;
            UserInfo.Data.m_iEnergy = energy;
            UserInfo.Instance.SetEnergyData(ts);
            UserInfo.Instance.RefreshEnergy();        // 현재 기력 갱신
            GParticleCamera.PlayEnergy(energy - before_energy, GParticleCamera.LastInputPosition);
        };

        // 툴팁
        m_dicProcServerCommand["tooltip"] = delegate(JSONObject jcommand)
        {
            string msg = jcommand["msg"].safeStr;
            PopupTooltipCamera.Show(msg);
        };

        // flow text
        m_dicProcServerCommand["flowtext"] = delegate(JSONObject jcommand)
        {
            // The display time has a floor of 2 seconds: a life of 0.5 becomes 2, while 5 stays 5.
            float life = Mathf.Max(2f, jcommand["life"].safeFloat);
            string msg = jcommand["msg"].safeStr;

            GParticleCamera.Instance.AddFlowText(msg, life, false);
        };

        // 메인 타이틀 동적 폰트 로드
        m_dicProcServerCommand["preload_maintitle"] = delegate(JSONObject jcommand)
        {
            // GetField lets a push without "data" set the preload to null instead of keeping
            // the old value.
            DynamicFontLoader.JsonPreloadMainTitle = jcommand.GetField("data");
        };

        // 월드맵 동적 폰트 로드
        m_dicProcServerCommand["preload_worldmap"] = delegate(JSONObject jcommand)
        {
            DynamicFontLoader.JsonPreloadWorldMap = jcommand.GetField("data");
        };

        // 인게임 동적 폰트 로드
        m_dicProcServerCommand["preload_ingame"] = delegate(JSONObject jcommand)
        {
            DynamicFontLoader.JsonPreloadInGame = jcommand.GetField("data");
        };

        //
        // 먹이 사용 패킷
        //
        m_dicProcServerCommand["aqua_clear"] = delegate(JSONObject jcommand)
        {
            // Clears the fish of the matching aquarium in both the personal and guild lists. Only
            // the personal list is saved, and an error is logged only when neither list has the
            // id.
            string aqua_head_id = jcommand["id"].safeStr;

            bool bFind = false;
            foreach (FishingAquarium fa in UserInfo.Data.m_listAquarium)
            {
                if (fa.m_strAquariumID != aqua_head_id)
                    continue;

                bFind = true;
                fa.m_listAquaFish.Clear();
                UserInfo.SaveNow();
                break;
            }

            foreach (FishingAquarium fa in UserInfo.Data.m_listAquariumGuild)
            {
                if (fa.m_strAquariumID != aqua_head_id)
                    continue;

                bFind = true;
                fa.m_listAquaFish.Clear();
                break;
            }

            if (bFind == false && D.L)
            {
                Debug.LogError("unknown aqua_head_id=" + aqua_head_id);
            }
        };

        //
        // 유저 스팸차단
        //
        m_dicProcServerCommand["block_chat"] = delegate(JSONObject jcommand)
        {
            bool bBlock = jcommand["block"].safeBool;
            if (bBlock == true)
            {
                DateTime ignoreBlockChat = DateTime.Now.AddSeconds(jcommand["time"].safeInt);
            }
            else
            { 
                
            }
        };

        //
        // 허브 유저 차단.
        //
        m_dicProcServerCommand["ignore_chat"] = delegate(JSONObject jcommand)
        {
            long hub_uid = jcommand["hub_uid"].safeLong;
            DateTime ignoreBlockChat = DateTime.Now.AddSeconds(jcommand["time"].safeInt);
        };

        //
        // 길드 쪽지 하루 쓰기 가능 횟수 설정
        //
        m_dicProcServerCommand["guild_max_board_write"] = delegate(JSONObject jcommand)
        {
            // The server count is stored as given, with no range check.
            int cnt = jcommand["count"].safeInt;
            GuildInfo.MaxBoardWriteCount = cnt;
        };

        //
        // hubloader 유저 정보 불러오기
        //
        m_dicProcServerCommand["hub_req"] = delegate(JSONObject jcommand)
        {
            string uid_list = jcommand["uid_list"].safeStr;
            // "uid_list" is a comma-separated list of ids; any entry that parses to 0 is skipped.
            // For example, "12,0,34" requests [12, 34].
            string[] split = uid_list.Split(',');

            List<long> UIDToRequest = new List<long>();
            foreach (String str in split)
            {
                long hub_uid = UnityUtil.SafeLongParser(str);
                if (hub_uid == 0)
                    continue;

                UIDToRequest.Add(hub_uid);
            }

            Hub2Manager.Instance.Request_users(UIDToRequest, delegate(bool bSuccess, Dictionary<long, Hub2UserInfo> mapHub2User) 
            {
            });
        };

        //
        // mod_firstenter - 튜토리얼 기록
        // 
        m_dicProcServerCommand["mod_firstenter"] = delegate(JSONObject jcommand)
        {
            string key = jcommand["id"].safeStr;
            string value = jcommand["val"].safeStr;
            // The "del" flag decides between removal and append; "val" is ignored when deleting.
            bool is_delete = jcommand["del"].safeBool;

            if (is_delete == true)
            {
                UserInfo.Instance.RemoveFirstEnter(key);
            }
            else
            {
                UserInfo.Instance.AppendFirstEnter(key, value);
            }
        };

        //
        // 오른쪽 상단 메시지 - 폰트 로딩 복구용 
        //
        m_dicProcServerCommand["notice_ttf"] = delegate(JSONObject jcommand)
        {
            // The list is created on the first notice, and whole commands are queued in arrival
            // order.
            if (m_listNototiceTTF == null)
                m_listNototiceTTF = new List<JSONObject>();

            m_listNototiceTTF.Add(jcommand);
        };

        m_dicProcServerCommand["chat_hide"] = delegate(JSONObject jcommand)
        {
            // The word is lowercased before the null check and stored lowercased. If the server
            // word map has not been created yet, the word is dropped.
            string word = jcommand["word"].safeStr.ToLower();
            if (UserInfo.MapChatwordFromServer == null) 
                return;

            UserInfo.MapChatwordFromServer[word] = 0;
        };

        //
        // Xigncode 콜백 메시지
        //
        m_dicProcServerCommand["xigncode_callback"] = delegate(JSONObject jcommand)
        {
            string msg = jcommand["msg"].safeStr;
            // The message string is handed to the plugin without inspection.
            PluginManager.Instance.Xigncode_onCallback(msg);
        };
        
        //
        // '친구 정보'의 UserUID, HubUID 가 변경됨에 따른 캐시 리프레시 함수
        //
        m_dicProcServerCommand["remove_other_user_cache"] = delegate(JSONObject jcommand)
        {
            long hubUID = jcommand["hub_uid"].safeLong;
            long userUID = jcommand["user_uid"].safeLong;

            // The cache entry for the hub uid is always deleted; the user uid entry is deleted
            // only when the command carries a nonzero user_uid.
            OtherUserCache.DeleteByHubUID(hubUID);
            if (userUID != 0)
            {
                OtherUserCache.DeleteByUserUID(userUID);
            }
        };

        //
        // 기력 보내기 관련 서버 정보
        // .
        m_dicProcServerCommand["friend_energy_update"] = delegate(JSONObject jcommand)
        {
            // The remaining reset time from the server is turned into an absolute date by
            // GetLeftTimeDate, and "left_count" replaces the day's send count.
            UserInfo.DateResetDayEnergySendCount = UnityUtil.GetLeftTimeDate(jcommand["left_reset_time"].safeInt);
            UserInfo.DayEnergySendCount = jcommand["left_count"].safeInt;

            if (D.L)
                Debug.LogError("friend_energy_update, reset_date=" + UserInfo.DateResetDayEnergySendCount.ToString("yyyy/MM/dd HH:mm:ss") + ", count=" + UserInfo.DayEnergySendCount);
        };

        //
        // 친구 정보 변경
        //
        m_dicProcServerCommand["friend_update"] = delegate(JSONObject jcommand)
        {
            long hub_uid = jcommand["hub_uid"].safeLong;
            // Pushes for friends not in MapFriendV4 are ignored. For a known friend, each field
            // changes only when its key is present, so a partial push leaves the other fields as
            // they were.
            if (UserInfo.MapFriendV4.ContainsKey(hub_uid))
            {
                FriendV4Info fi = UserInfo.MapFriendV4[hub_uid];

                if (jcommand.IsExists("left_login"))
                    fi.date_login = UnityUtil.GetLeftTimeDate(jcommand["left_login"].safeInt);

                if (jcommand.IsExists("left_rent"))
                    fi.date_rent = UnityUtil.GetLeftTimeDate(jcommand["left_rent"].safeInt);

                if (jcommand.IsExists("left_send"))
                    fi.date_send = UnityUtil.GetLeftTimeDate(jcommand["left_send"].safeInt);


                if (jcommand.IsExists("level"))
                    fi.level = jcommand["level"].safeInt;

                if (jcommand.IsExists("tier"))
                    fi.tier = jcommand["tier"].safeInt;

                if (jcommand.IsExists("user_uid"))
                    fi.user_uid = jcommand["user_uid"].safeLong;

                if (jcommand.IsExists("guild_name"))
                    fi.guild_name = jcommand["guild_name"].safeStr;

                if (jcommand.IsExists("hub_id"))
                    fi.hub_id = jcommand["hub_id"].safeStr;
            }
        };

        // 주간 임무 갱신
        m_dicProcServerCommand["new_weekly_mission"] = delegate(JSONObject jcommand)
        {
            // Nothing is recorded while the weekly event is disabled. The new mark is redrawn
            // immediately only in the main title scene; elsewhere only the flag is set.
            if (WeeklyMissionEventInfo.Instance.Enable == false)
                return;

            UserInfo.Instance.IsNewWeeklyMission = true;
            if (UnityScene.IsInMainTitle == true)
            {
                MainTitleScene.Instance.UpdateNewMark();
            }
        };

        // 주간 임무 진행 수 갱신
        m_dicProcServerCommand["weekly_mission_change"] = delegate(JSONObject jcommand)
        {
            if (WeeklyMissionEventInfo.Instance.Enable == false)
                return;

            int type = jcommand["type"].safeInt;
            int max = jcommand["max"].safeInt;
            int val = jcommand["val"].safeInt;

            // Types 1 and 25 never show the completion effect, even when they reach their maximum.
            bool skip = (type == 1 || type == 25);  // 한라산과 소매치기는 너무 많아서 알림 생략

            // The effect fires only when max is positive and val equals it exactly. For example,
            // max 10 with val 10 shows it, val 11 does not, and max 0 never does.
            if (skip == false && max > 0 && max == val)   // 성공 시, 이펙트 출력
            {
                // The localization key pads the type to two digits, so type 7 looks up
                // "#WeeklyMissionTypedone_07".
                string message = string.Format("{0}", Localization.Get(string.Format("#WeeklyMissionTypedone_{0:00}", type)));
                GParticleCamera.Instance.AddFlowTextSmall(message, 1.5f);
                WeeklyMissionEventInfo.Instance.NewReward = true;
            }
        };

        // 길드 로그 추가
        m_dicProcServerCommand["add_guild_log"] = delegate(JSONObject jcommand)
        {
            if (GuildInfo.Data == null)
                return;

            // Every log field comes from the nested "data" object.
            JSONObject data = jcommand["data"];

            FishingGuildLogInfo fgli = new FishingGuildLogInfo();
            fgli.m_nUserUID = data["user_uid"].safeLong;
            fgli.m_nGuildUID = data["guild_uid"].safeLong;
            fgli.m_nHubUID = data["hub_uid"].safeLong;
            fgli.m_iActionID = data["action_id"].safeInt;
            fgli.m_iOption1 = data["opt1"].safeInt;
            fgli.m_iOption2 = data["opt2"].safeInt;
            fgli.m_strOption3 = data["opt3"].safeStr;
            fgli.m_iLeftTime = data["left_time"].safeInt;

            // New logs go to index 0 so the lists stay newest first. Each log enters the full list
            // and exactly one of the two split lists: storage when action_id is 4, normal
            // otherwise.
            GuildInfo.Data.m_listGuildLogInfoAll.Insert(0, fgli);

            if (fgli.m_iActionID == 4)
                GuildInfo.Data.m_listGuildLogInfoStorage.Insert(0, fgli);
            else               
                GuildInfo.Data.m_listGuildLogInfoNormal.Insert(0, fgli);
        };

        // 도감에 물고기를 등록하라
        m_dicProcServerCommand["fish_record"] = delegate(JSONObject jcommand)
        {
            FishingRecord fr = new FishingRecord();
            fr.m_strFishID = jcommand["fish_id"].safeStr;
            fr.m_fFishLength = jcommand["fish_len"].safeFloat;
            // The record date is a string computed from the remaining-time value "left".
            fr.m_strDate = UnityUtil.GetLeftTimeDateStr(jcommand["left"].safeInt);

            UserInfo.Instance.AppendFish(fr);
        };

        // 이벤트 혹은 튜토리얼 데이터를 추가하라
        m_dicProcServerCommand["add_event"] = delegate(JSONObject jcommand)
        {
            // The single-letter keys are read as type, key and value; "e" routes to AppendEvent,
            // "f" routes to AppendFirstEnter, and anything else is only logged.
            string event_type = jcommand["t"].safeStr;
            string key = jcommand["k"].safeStr;
            string value = jcommand["v"].safeStr;

            if (event_type == "e")		// event
            {
                if (D.L)
                    Debug.LogError("add_event, AppendEvent, " + key + ", " + value);

                UserInfo.Instance.AppendEvent(key, value);
            }
            else if (event_type == "f")	// firstenter
            {
                if (D.L)
                    Debug.LogError("add_event, AppendFirstEnter, " + key + ", " + value);

                UserInfo.Instance.AppendFirstEnter(key, value);
            }
            else
            {
                if (D.L)
                    Debug.LogError("add_event, unknown type=" + event_type);
            }
        };

        // 유저 정보를 저장하라
        m_dicProcServerCommand["save_now"] = delegate(JSONObject jcommand)
        {
            // Saves the user data immediately, without reading any field of the command.
            UserInfo.SaveNow();
        };
    }

    public void SendRequest(FishingReqDungeonTry req, FishingReqDungeonTry.ResFunc func)
    {
        // SendAfter runs as a coroutine on this MonoBehaviour, so the call returns at once and
        // func is invoked later. Unity only starts the coroutine while this component's GameObject
        // is active.
        StartCoroutine(SendAfter(req, func));
    }
}
