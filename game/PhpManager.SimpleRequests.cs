/*
 * Sends simple JSON API requests to the game server and turns the replies into response objects or
 * shared client state. Each public SendSimple overload only starts a coroutine and returns at
 * once; the coroutine builds a JSONObject carrying "api" and "app_version", then waits on
 * SendSimpleRequestAfter, which hands back the parsed reply through a callback. A null reply
 * counts as failure and most requests then call the caller's ResFunc with false and an empty
 * response from req.NewRes. On success the reply is copied into req.NewRes and passed back with
 * true. Several requests also write directly into static state such as UserInfo, so those values
 * change before the caller's callback runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal partial class PhpManager : MonoBehaviour
{
	/// <summary>
	/// Startup request. It sends app and device details plus any stored connection-check result,
	/// then loads server settings. Most of the results go into static fields (UserInfo, ImageUrl,
	/// DUID, OtherUserCache) rather than only into the response, so other code sees them as soon as
	/// this coroutine passes those lines.
	/// </summary>
	System.Collections.IEnumerator SendSReqFirstDataAfter(SReqFirstData req, SReqFirstData.ResFunc func)
	{
		string api = "first_data";

		// リクエストデータ作成
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", api);

		jreq.SetField ("app_version", CommonInfo.REQUIRED_APP_VERSION_STR);
		jreq.SetField ("dsp_version", CommonInfo.REQUIRED_DSP_VERSION_STR);
		jreq.SetField ("device", SystemInfo.deviceModel);
        jreq.SetField("device_country", PluginInfo.GetCountry());   // 端末地域
		jreq.SetField ("did", Hub2Manager.Instance.did);
		// Random.Range with int arguments excludes the upper bound, so the suffix is 1 to 9999998.
		// The value sent therefore differs on each call, and the "duid" the server sends back
		// later replaces DUID.
		string duid = SystemInfo.deviceUniqueIdentifier + "_" + Random.Range (1, 9999999);
		jreq.SetField ("duid", duid);

		// The connection-check block is added only when an earlier check has stored a result.
		// Without one, the request carries no "conn_check_result" field at all.
		if (m_web_conn_check_result != null)
		{
			var r = m_web_conn_check_result;
			JSONObject jconn = JSONObject.obj;
			if (r.fail_err_1 != null) {
				jconn.SetField ("fail_url_1", GetDomainOnly (r.fail_url_1));
				jconn.SetField ("fail_err_1", r.fail_err_1);
			}
			jconn.SetField ("delay_1", r.delay_1);
			if (r.fail_url_2 != null) {
				jconn.SetField ("fail_url_2", GetDomainOnly (r.fail_url_2));
				jconn.SetField ("fail_err_2", r.fail_err_2);
			}
			jconn.SetField ("delay_1", r.delay_1);
			jreq.SetField ("conn_check_result", jconn);
		}

		// jres stays null unless the callback runs. Yielding the inner coroutine waits until it
		// has finished, so the null check below sees its final outcome.
		JSONObject jres = null;
		yield return StartCoroutine (SendSimpleRequestAfter (
			jreq, (JSONObject jres2) => {
			jres = jres2;
		}));
		// 失敗
		if (jres == null) {
			// A failed call still gets a new, unfilled response object, so callers never receive
			// null alongside false.
			func (false, req.NewRes);
			yield break;
		}

		// レスポンスデータ解析
		SResFirstData res = req.NewRes;
		res.SetRes (jres);
		res.m_bNotSupportVersion = jres["version_not_support"].safeBool;
		res.m_bNotSupportDevice = jres ["not_support"].safeBool;
		res.m_bMaintenance = jres ["is_maintenance"].safeBool;
		// Each "left_*" integer is turned into a date through UnityUtil.GetLeftTimeDate, and the
		// same helper is used for every "left" time in this class.
		res.m_dateMaintenanceBegin = UnityUtil.GetLeftTimeDate (jres ["left_maintenance_begin"].safeInt);
		res.m_dateMaintenanceEnd = UnityUtil.GetLeftTimeDate (jres ["left_maintenance_end"].safeInt);
		res.m_bTestMercury = jres ["test_mercury"].safeBool;
		res.m_bNeedAppUpdate = jres ["need_app_update"].safeBool;
		res.m_strStoreURL = jres ["store_url"].safeStr;
		res.m_strPatchVersion = jres ["patch_version"].safeStr;
		res.m_strPatchURL = jres ["patch_url"].safeStr;
		res.m_strNuURL = jres ["nu_patch_url"].safeStr;
		res.m_strNuFontVersion = jres ["nu_font_v"].safeStr;
		res.m_strNuDataVersion = jres ["nu_data_v"].safeStr;
		res.m_strBinPath_Nu = jres ["bin_path_nu"].safeStr;
		res.m_strBinPath_Font = jres ["bin_path_font"].safeStr;
		res.m_strAquaDecoURL = jres ["aqua_deco_url"].safeStr;
		res.m_strDynamicFontName = jres ["dynamic_font_name"].safeStr;
		res.m_fDynamicFontOffsetY = jres ["dynamic_font_offset_y"].safeFloat;
		res.m_fDynamicFontScale = jres ["dynamic_font_scale"].safeFloat;
		// A scale of zero or less is replaced by 1. For example, a reply of 0 becomes 1, while
		// 1.25 is kept unchanged.
		if (res.m_fDynamicFontScale <= 0f) {
			res.m_fDynamicFontScale = 1f;
		}
		ImageUrl = jres ["img_url"].safeStr;
		UserInfo.IsRecvChatFilter = jres ["recv_chat_filter"].safeBool;

		// Keys guarded by IsExists leave the earlier value in place when the server leaves them
		// out. The unguarded fields below are overwritten on every call.
		if (jres.IsExists("terms_cancel_url")) {
			TermsCancelUrl = jres ["terms_cancel_url"].safeStr;
		}
		if (jres.IsExists ("max_friendv4")) {
			UserInfo.MaxFriendV4 = jres ["max_friendv4"].safeInt;
		}
		// When the value is zero or less, it falls back to 10 friends. The live interval below
		// falls back to 60 in the same way, so a reply of 0 or -5 gives 60.
		UserInfo.MaxHubReceivedFriend = jres ["max_hub_recv_friend"].safeInt;
		if (UserInfo.MaxHubReceivedFriend <= 0) {
			UserInfo.MaxHubReceivedFriend = 10;
		}
		UserInfo.BattleFightingLiveInterval = jres ["live_interval"].safeInt;
		if (UserInfo.BattleFightingLiveInterval <= 0) {
			UserInfo.BattleFightingLiveInterval = 60;
		}
		UserInfo.UseTestMercury = res.m_bTestMercury;

		res.m_strNpcMaterialName = jres ["npc_material_name"].safeStr;

		// The map is cleared before it is refilled, so entries from an earlier first_data call do
		// not carry over. If the list repeats a key, the last "v" for that key wins.
		UserInfo.MapReplaceInfo.Clear ();
		foreach (var jitem in jres["replace_list"].list) {
			string k = jitem ["k"].safeStr;
			string v = jitem ["v"].safeStr;
			UserInfo.MapReplaceInfo [k] = v;
		}

		// The dictionary is used as a set of words: each word is a key and 0 is a placeholder
		// value, so duplicate words collapse into one entry.
		UserInfo.MapChatwordFromServer.Clear ();
		foreach (var jitem in jres["chatword_list"].list) {
			string v = jitem.safeStr;
			UserInfo.MapChatwordFromServer [v] = 0;
		}

        DUID = jres ["duid"].safeStr;
        // The reply field is base64, and it is decoded to bytes before being stored in the static
        // table.
        DYNAMIC_ENC_TABLE = PhpManagerUtil.Base64ToByte (jres ["dynamic_table_base64"].safeStr);

        // This is reset first so that a reply without the key clears a language set by an earlier
        // call instead of keeping it.
        UserInfo.ExtraProhibitChatwordLanguage = LANGUAGE_OPTION.null_language;
        if (jres.IsExists("extra_prohibit_chatward_language")) {
            UserInfo.ExtraProhibitChatwordLanguage = (LANGUAGE_OPTION)jres ["extra_prohibit_chatward_language"].safeInt;
        }

        // 他ユーザーデータキャッシュ
        if (jres.IsExists("other_user_cache_time")) {
            OtherUserCache.CACHE_TIME = jres ["other_user_cache_time"].safeInt;
        }

        // サーバー時間補正
        UserInfo.ServerTime_LastReceivedTimestamp = jres ["server_ts"].safeInt;
        UserInfo.ServerTime_LastReceivedTimeSinceStartup = Time.realtimeSinceStartup;

		// 成功
		func(true, res);
	}

	/// <summary>
	/// Returns immediately, and func runs later when the coroutine has finished. The other
	/// SendSimple overloads in this class follow the same pattern.
	/// </summary>
	public void SendSimple(SReqRandomUser req, SReqRandomUser.ResFunc func)
	{
		StartCoroutine (SendSReqRandomUserAfter (req, func));
	}
	System.Collections.IEnumerator SendSReqRandomUserAfter(SReqRandomUser req, SReqRandomUser.ResFunc func)
	{
		string api = "random_user";

		// リクエストデータ作成
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", api);

		jreq.SetField ("app_version", CommonInfo.REQUIRED_APP_VERSION_STR);
		jreq.SetField ("hub_uid", UserInfo.HubUID);
		jreq.SetField ("level", UserInfo.Data.m_iLevel);
		jreq.SetField ("lang_code", (int)OptionInfo.eLanguage);

		// The caller's hub uids are sent as a JSON array, and an empty list still sends an empty
		// array.
		JSONObject jlist = JSONObject.arr;
		foreach (var uid in req.game_friend_hub_list) {
			jlist.Add (JSONObject.MakeValue(uid));
		}
		jreq.SetField ("game_friend_list", jlist);

		JSONObject jres = null;
		yield return StartCoroutine (SendSimpleRequestAfter (
			jreq, (JSONObject jres2) => {
			jres = jres2;
			}));

		// 失敗
		if (jres == null) {
			func (false, req.NewRes);
			yield break;
		}

		// レスポンスデータ解析
		SResRandomUser res = req.NewRes;
		res.SetRes (jres);

		// Each entry becomes a new FriendV4Info and is appended in the order the server gave.
		foreach(var jitem in safeList(jres["list_random_user"])) {
			FriendV4Info item = new FriendV4Info ();
			item.hub_uid = jitem ["hub_uid"].safeLong;
			item.level = jitem ["level"].safeInt;
			item.date_login = UnityUtil.GetLeftTimeDate(jitem ["last_login"].safeInt);
			item.guild_name = jitem ["guild_name"].safeStr;
			item.tier = jitem ["tier"].safeInt;
			res.m_listRandomUserInfo.Add (item);
		}

		// 成功
		func(true, res);
	}

	public void SendSimple(SReqUserLoginInfo req, SReqUserLoginInfo.ResFunc func)
	{
		StartCoroutine (SendSReqUserLoginInfoAfter (req, func));
	}
	System.Collections.IEnumerator SendSReqUserLoginInfoAfter(SReqUserLoginInfo req, SReqUserLoginInfo.ResFunc func)
	{
		string api = "logininfo_list";

		// リクエストデータ作成
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", api);
		jreq.SetField("app_version", CommonInfo.REQUIRED_APP_VERSION_STR);

		JSONObject jarr = JSONObject.arr;
		foreach (long hubuid in req.m_listHubUID) {
			jarr.Add (JSONObject.MakeValue(hubuid));
		}
		jreq.SetField ("hubuid_list", jarr);

		JSONObject jres = null;
		yield return StartCoroutine (SendSimpleRequestAfter (
			jreq, (JSONObject jres2) => {
				jres = jres2;
			}));

		// 失敗
		if (jres == null) {
			func (false, req.NewRes);
			yield break;
		}

		// レスポンスデータ解析
		SResUserLoginInfo res = req.NewRes;
		res.SetRes (jres);

		foreach(var jitem in safeList(jres["list_logininfo"])) {
			FriendV4Info friend = new FriendV4Info ();
			friend.hub_uid = jitem ["hub_uid"].safeLong;
			friend.user_uid = jitem ["user_uid"].safeLong;
			friend.date_login = UnityUtil.GetLeftTimeDate(jitem ["last_login"].safeInt);
			friend.guild_name = jitem ["guild_name"].safeStr;
			friend.tier = jitem ["tier"].safeInt;
			// Results are keyed by hub_uid, so if the reply repeats a uid, only the last entry for
			// it is kept.
			res.m_mapLoginInfo [friend.hub_uid] = friend;
		}

		// 成功
		func(true, res);
	}

    public void SendSimple(SReqTopFishRecord req, SReqTopFishRecord.ResFunc func)
	{
        StartCoroutine(SendSReqTopFishRecordAfter(req, func));
    }

    System.Collections.IEnumerator SendSReqTopFishRecordAfter(SReqTopFishRecord req, SReqTopFishRecord.ResFunc func)
	{
        string api = "top_fish_record";

		// リクエストデータ作成
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", api);
		jreq.SetField("app_version", CommonInfo.REQUIRED_APP_VERSION_STR);
        jreq.SetField("hub_uid", UserInfo.HubUID);
        jreq.SetField("fish_id", req.m_strFishID);

        // The player's locally stored best length for this fish is sent along, and the reply below
        // reports whether it counts as a record.
        float fMyBestRecord = UserInfo.Instance.GetMyBestFish(req.m_strFishID);
        jreq.SetField("my_best_record", fMyBestRecord);

		JSONObject jres = null;
		yield return StartCoroutine (SendSimpleRequestAfter (
			jreq, (JSONObject jres2) => {
				jres = jres2;
			}));

		// 失敗
		if (jres == null) {
			func (false, req.NewRes);
			yield break;
		}

		// レスポンスデータ解析
        SResTopFishRecord res = req.NewRes;
		res.SetRes (jres);
		res.m_nWorldBestHubUID = jres ["worldbest_hub_uid"].safeLong;
		res.m_fWorldBestFishLength = jres ["worldbest_fish_len"].safeFloat;
		res.m_dateWorldBest = UnityUtil.GetLeftTimeDate(jres ["worldbest_fish_left_time"].safeInt);
		res.m_fMyBestFishLength = jres ["mybest_fish_len"].safeFloat;
		res.m_dateMyBest = UnityUtil.GetLeftTimeDate(jres ["mybest_fish_left_time"].safeInt);

        // アピールで使用した魚が最高記録更新を伝えてきた
        bool is_record = jres["is_record"].safeBool;
        // When the server reports a record, it is added to the local fish records. The length and
        // date come from the "my best" values just parsed.
        if (is_record)
        {
            FishingRecord record = new FishingRecord();
            record.m_strFishID = jres ["fish_id"].safeStr;
            record.m_fFishLength = res.m_fMyBestFishLength;
            record.m_strDate = UnityUtil.SafeDateStr(res.m_dateMyBest);

            UserInfo.Instance.AppendFish(record);
        }

		// 成功
		func(true, res);
	}

    public void SendSimple(SReqPointRanking req, SReqPointRanking.ResFunc func)
    {
        StartCoroutine (SendSReqPointRankingAfter (req, func));
    }
    System.Collections.IEnumerator SendSReqPointRankingAfter(SReqPointRanking req, SReqPointRanking.ResFunc func)
    {
        string api = "point_ranking";

        // リクエストデータ作成
        JSONObject jreq = JSONObject.obj;
        jreq.SetField("api", api);
        jreq.SetField("app_version", CommonInfo.REQUIRED_APP_VERSION_STR);
        jreq.SetField("hub_uid", req.hub_uid);
        jreq.SetField("user_uid", req.user_uid);

        JSONObject jlist_friend = JSONObject.arr;
        // The friend list sent is the key set of UserInfo.MapFriendV4, so it reflects whatever
        // friends are cached at call time.
        foreach (var kv in UserInfo.MapFriendV4) {
            jlist_friend.Add (JSONObject.MakeValue(kv.Key));
        }
        jreq.SetField ("friend_list", jlist_friend);

        JSONObject jres = null;
        yield return StartCoroutine (SendSimpleRequestAfter (
            jreq, (JSONObject jres2) => {
                jres = jres2;
            }));

        // 失敗
        if (jres == null) {
            func (false, req.NewRes);
            yield break;
        }

        // レスポンスデータ解析
        SResPointRanking res = req.NewRes;
        res.SetRes (jres);

        res.m_iLeftResetTime = jres ["left_reset_time"].safeInt;

        foreach (var item in safeList(jres["list_point_rank"])) {
            SResPointRanking.WorldPointRankingData i = res.NewWorldPointRankingData ();
            i.m_nHubUID = item["hub_uid"].safeLong;
            i.m_iLevel = item ["level"].safeInt;
            i.m_nPoint = item ["point"].safeLong;
            i.m_strGuildName = item ["guild_name"].safeStr;
            i.m_iTier = item ["tier"].safeInt;
            res.m_listPointRankWorld.Add (i);
        }

        res.m_iPointRankWorldMe = jres ["my_rank"].safeInt;

        // The player's own row uses the server's point total with level, tier and hub uid taken
        // from local data. It goes into the friend list so the player is ranked among friends.
        var me = res.m_dataPointRankMe;
        me.m_nPoint = jres["my_point"].safeLong;
        me.m_nHubUID = UserInfo.HubUID;
        me.m_iLevel = UserInfo.Data.m_iLevel;
        me.m_iTier = UserInfo.Tier;
        res.m_listPointRankFriend.Add (me);

        foreach (var item in safeList(jres["list_point_rank_friend"])) {
            long friend_uid = item ["hub_uid"].safeLong;
            // Server rows for uids missing from the local friend map are skipped. For kept rows
            // only the point value comes from the server; level, guild and tier come from the
            // cached friend info.
            if (!UserInfo.MapFriendV4.ContainsKey (friend_uid)) {
                continue;
            }
            var friend = UserInfo.MapFriendV4 [friend_uid];

            SResPointRanking.WorldPointRankingData i = res.NewWorldPointRankingData ();
            i.m_nHubUID = friend_uid;
            i.m_iLevel = friend.level;
            i.m_nPoint = item ["point"].safeLong;
            i.m_strGuildName = friend.guild_name;
            i.m_iTier = friend.tier;
            res.m_listPointRankFriend.Add (i);
        }
        // The list is sorted as an array and then copied back into the same list object, so
        // references held by the response remain valid.
        var arr = res.m_listPointRankFriend.ToArray ();

        // 降順に並び替える
        SortWorldPointRank (arr);

        // 差し替え
        res.m_listPointRankFriend.Clear ();
        foreach(var i in arr) {
            res.m_listPointRankFriend.Add (i);
        }

        // 成功
        func(true, res);
    }
    /// <summary>
    /// Caps a log string at 40960 characters, and null becomes the text "null". A 50000-character
    /// log keeps its first 40960 characters, while a 100-character log is returned as is.
    /// </summary>
    public static string MakeShortLog(string log)
    {
        if (log == null)
            return "null";

        int LOG_MAX_LENGTH = 1024 * 40;
        if (log.Length > LOG_MAX_LENGTH)
        {
            return log.Substring(0, LOG_MAX_LENGTH);
        }
        else
        {
            return log;
        }
    }

    /// <summary>
    /// Exchange sort into descending point order, which takes O(n²) comparisons. Because the test
    /// is &lt;=, equal points also swap, so ties do not keep their input order. For points [5,8,8],
    /// i=0 gives [8,5,8], and i=1 then gives [8,8,5].
    /// </summary>
    private static void SortWorldPointRank(SResPointRanking.WorldPointRankingData[] arr) {
        for (int i = 0; i < arr.Length; ++i) {
            for (int j = i + 1; j < arr.Length; ++j) {
                if (arr [i].m_nPoint <= arr [j].m_nPoint) {
                    var tmp = arr [j];
                    arr [j] = arr [i];
                    arr [i] = tmp;
                }
            }
        }
    }

	public void SendSimple(SReqGuildChatHistory req, SReqGuildChatHistory.ResFunc func)
	{
		StartCoroutine (SendSReqGuildChatHistoryAfter (req, func));
	}
	System.Collections.IEnumerator SendSReqGuildChatHistoryAfter(SReqGuildChatHistory req, SReqGuildChatHistory.ResFunc func)
	{
		string api = "chat_history";

		// リクエストデータ作成
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", api);
		jreq.SetField("app_version", CommonInfo.REQUIRED_APP_VERSION_STR);
		jreq.SetField("hub_uid", UserInfo.HubUID);
		jreq.SetField("login_key", req.login_key);
		jreq.SetField ("guild_uid", req.guild_uid);

		JSONObject jres = null;
		yield return StartCoroutine (SendSimpleRequestAfter (
			jreq, (JSONObject jres2) => {
				jres = jres2;
			}
		));

		// 失敗
		if (jres == null) {
			func (false, req.NewRes);
			yield break;
		}

		// レスポンスデータ解析
		SResGuildChatHistory res = req.NewRes;
		res.SetRes (jres);

		// Each history entry is read as a plain string and appended in server order.
		foreach (var jitem in safeList(jres["history_list"])) {
			string s = jitem.safeStr;
			res.m_listHistory.Add (s);
		}

		// 成功
		func(true, res);
	}

	public void SendSimple(SReqSavePearlRentOption req, SReqSavePearlRentOption.ResFunc func)
	{
		StartCoroutine (SendSReqSavePearlRentOptionAfter (req, func));
	}
	System.Collections.IEnumerator SendSReqSavePearlRentOptionAfter(SReqSavePearlRentOption req, SReqSavePearlRentOption.ResFunc func)
	{
		// When the option matches the last saved one, the network call is skipped and success is
		// reported at once with an empty response.
		if (LastPearlSortOptionData.IsSame (req.pearl_sort_option)) {
			if (D.L) Debug.LogError ("LastPearlSortOptionData is same, skip save");
			SResSavePearlRentOption res_ok = req.NewRes;
			func (true, res_ok);
			yield break;
		}
		string api = "save_pearl_rent_option";

		// リクエストデータ作成
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", api);
		jreq.SetField ("app_version", CommonInfo.REQUIRED_APP_VERSION_STR);
		jreq.SetField ("id", UserInfo.UserUID);
		jreq.SetField ("pearl_rent_sort", req.pearl_sort_option.EncodeJson ());

		JSONObject jres = null;
		yield return StartCoroutine (SendSimpleRequestAfter (
			jreq, (JSONObject jres2) => {
			jres = jres2;
		}
		));

		// 失敗
		if (jres == null) {
			func (false, req.NewRes);
			yield break;
		}

		// レスポンスデータ解析
		SResSavePearlRentOption res = req.NewRes;

		// The last-saved option is recorded only after a successful reply, so a failed save is
		// attempted again on the next call.
		LastPearlSortOptionData.Set (req.pearl_sort_option);

		// 成功
		func(true, res);
	}
	/// <summary>
	/// Sends the current equipment uids without a callback, and the coroutine ignores the outcome
	/// either way.
	/// </summary>
	public void SendSimpleSReqSaveEquip()
	{
		StartCoroutine (SendSReqSaveEquipAfter());
	}
	private System.Collections.IEnumerator SendSReqSaveEquipAfter()
	{
		string api = "equip_change";

		// リクエストデータ作成
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", api);
		jreq.SetField("app_version", CommonInfo.REQUIRED_APP_VERSION_STR);
		jreq.SetField ("hub_uid", UserInfo.HubUID);
		jreq.SetField ("equip_rod_uid", UserInfo.Data.m_equipment.m_nRodUID);
		jreq.SetField ("equip_reel_uid", UserInfo.Data.m_equipment.m_nReelUID);
		jreq.SetField ("equip_line_uid", UserInfo.Data.m_equipment.m_nLineUID);
		jreq.SetField ("equip_lure_uid", UserInfo.Data.m_equipment.m_nLureUID);
		jreq.SetField ("equip_booster1_uid", UserInfo.Data.m_equipment.m_nBoosterUID_1);
		jreq.SetField ("equip_booster2_uid", UserInfo.Data.m_equipment.m_nBoosterUID_2);
		jreq.SetField ("equip_booster3_uid", UserInfo.Data.m_equipment.m_nBoosterUID_3);
        jreq.SetField("equip_booster4_uid", UserInfo.Data.m_equipment.m_nBoosterUID_4);
        jreq.SetField("equip_booster5_uid", UserInfo.Data.m_equipment.m_nBoosterUID_5);
        jreq.SetField("equip_booster6_uid", UserInfo.Data.m_equipment.m_nBoosterUID_6);

		JSONObject jres = null;
		yield return StartCoroutine (SendSimpleRequestAfter (
			jreq, (JSONObject jres2) => {
			jres = jres2;
			}
		));

		// 失敗
		if (jres == null) {
			yield break;
		}

		// 成功
		yield break;
	}

	public void SendSimple(SReqContestRanking req, SReqContestRanking.ResFunc func)
	{
		StartCoroutine(SendSReqContestRankingAfter(req, func));
	}

	System.Collections.IEnumerator SendSReqContestRankingAfter(SReqContestRanking req, SReqContestRanking.ResFunc func)
	{
		string api = "contest_ranking";

		// リクエストデータ作成
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", api);
		jreq.SetField("app_version", CommonInfo.REQUIRED_APP_VERSION_STR);
		jreq.SetField("hub_uid", UserInfo.HubUID);
		jreq.SetField("rule_id", req.rule_id);
		jreq.SetField("contest_id", req.contest_id);

		JSONObject jres = null;
		yield return StartCoroutine (SendSimpleRequestAfter (
			jreq, (JSONObject jres2) => {
			jres = jres2;
			}));

		// 失敗
		if (jres == null) {
			func (false, req.NewRes);
			yield break;
		}

		// レスポンスデータ解析
		SResContestRanking res = req.NewRes;
		res.SetRes (jres);
		// The player's own contest row mixes server rank, value and rank text with local hub id,
		// guild name and tier.
		res.m_bNotYet = jres ["not_yet"].safeBool;
		res.m_dataContestRankMe.m_iRank = jres ["contest_myrank"].safeInt;
		res.m_dataContestRankMe.m_fValue = jres ["contest_myvalue"].safeFloat;
		res.m_dataContestRankMe.m_strRanking = jres ["contest_myrank_text"].safeStr;
		res.m_dataContestRankMe.m_strHubID = UserInfo.HubID;
		res.m_dataContestRankMe.m_strGuildName = GuildInfo.SafeGetMyGuildName ();
		res.m_dataContestRankMe.m_iTier = UserInfo.Tier;

		// Rows are appended in server order and are not re-sorted here, unlike the point ranking.
		foreach(var item in safeList(jres["list_contest_rank"])) {
			SResContestRanking.ContestRankingData i = res.NewContestRankingData ();
			i.m_nHubUID = item ["hub_uid"].safeLong;
			i.m_iLevel = item ["level"].safeInt;
			i.m_iRank = item ["rank"].safeInt;
			i.m_fValue = item ["value"].safeFloat;
			i.m_strRanking = item ["rank_text"].safeStr;
			i.m_strHubID = item ["hub_id"].safeStr;
			i.m_strGuildName = item ["guild_name"].safeStr;
			i.m_iTier = item ["tier"].safeInt;
			res.m_listContestRank.Add (i);
		}

		// 成功
		func(true, res);
	}

	public void SendSimple(SReqNamedFishRewardList req, SReqNamedFishRewardList.ResFunc func)
	{
		StartCoroutine(SendSimpleAfter(req, func));
	}

	System.Collections.IEnumerator SendSimpleAfter(SReqNamedFishRewardList req, SReqNamedFishRewardList.ResFunc func)
	{
		const string api = "named_fish_reward_list_2";

		// リクエストデータ作成
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", api);
		jreq.SetField ("app_version", CommonInfo.REQUIRED_APP_VERSION_STR);
		jreq.SetField ("data", UserInfo.DataVersion);
		jreq.SetField ("fish_id", req.fish_id);

		JSONObject jres = null;
		yield return StartCoroutine (SendSimpleRequestAfter (
			jreq, (JSONObject jres2) => {
			jres = jres2;
			}));
		// 失敗
		if (jres == null) {
			func (false, req.NewRes);
			yield break;
		}

		// レスポンスデータ解析
		SResNamedFishRewardList res = req.NewRes;
		res.SetRes (jres);
		// Each reward holds an item id and a min and max count, and the entries are appended in
		// server order.
		foreach (var jitem in safeList(jres["reward_list"])) {
			NamedRewardItem i = new NamedRewardItem ();
			i.m_strID = jitem["id"].safeStr;
			i.m_iCountMin = jitem["min"].safeInt;
			i.m_iCountMax = jitem["max"].safeInt;
			res.m_listNamedReward.Add (i);
		}

		// 成功
		func(true, res);
	}

	public void SendSimple(SReqFindHubID req, SReqFindHubID.ResFunc func)
	{
		StartCoroutine(SendSReqFindHubIDAfter(req, func));
	}

	System.Collections.IEnumerator SendSReqFindHubIDAfter(SReqFindHubID req, SReqFindHubID.ResFunc func)
	{
		string api = "find_hub_id";
		// リクエストデータ作成
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", api);
		jreq.SetField ("app_version", CommonInfo.REQUIRED_APP_VERSION_STR);
		jreq.SetField ("find_hub_id", req.m_strFindHubID);

		JSONObject jres = null;
		yield return StartCoroutine (SendSimpleRequestAfter (
			jreq, (JSONObject jres2) => {
			jres = jres2;
			}));
		// 失敗
		if (jres == null) {
			func (false, req.NewRes);
			yield break;
		}
		// レスポンスデータ解析
		SResFindHubID res = req.NewRes;
		res.SetRes (jres);
		res.m_iCode = jres ["found_code"].safeInt;
		res.m_nFoundHubUID = jres ["found_hub_uid"].safeLong;
		// "friendv4_info" is read whether or not a user was found, so the result fields take
		// whatever the reply holds.
		var jitem = jres ["friendv4_info"];
		FriendV4Info friend = res.m_data;
		friend.hub_uid = jitem ["hub_uid"].safeLong;
		friend.hub_id = jitem ["hub_id"].safeStr;
		friend.user_uid = jitem ["user_uid"].safeLong;
		friend.level = jitem ["level"].safeInt;
		friend.date_login = UnityUtil.GetLeftTimeDate(jitem ["left_login"].safeInt);
		friend.date_send = UnityUtil.GetLeftTimeDate(jitem ["left_send"].safeInt);
		friend.guild_name = jitem ["guild_name"].safeStr;
		friend.tier = jitem ["tier"].safeInt;

		// A positive found uid triggers a second lookup through Hub2Manager for country and
		// picture, and func is then called from that lookup's callback. If the uid is absent from
		// the returned users, m_iCode becomes -1 but func still receives true.
		if (res.m_nFoundHubUID > 0) {
			var uids = new List<long> ();
			uids.Add (res.m_nFoundHubUID);
			Hub2Manager.Instance.Request_users (
				uids,
				(bool success, Dictionary<long, Hub2UserInfo> users) => {
				if(users.ContainsKey(res.m_nFoundHubUID)) {
					var info = users [res.m_nFoundHubUID];
					FriendV4Info f = res.m_data;
					f.country = info.country;
					f.picture = info.picture;
				}else{
					res.m_iCode = -1;
				}
				// 成功
				func(true, res);
			}
			);
		} else {
			// 成功
			func(true, res);
		}
	}
		
	public void SendSimple(SReqFightingFail req)
	{
		StartCoroutine (SendSReqFightingFailAfter (req));
	}

	/// <summary>
	/// Reports a failed fight with no callback to the caller, and the reply is ignored.
	/// </summary>
	private System.Collections.IEnumerator SendSReqFightingFailAfter(SReqFightingFail req)
	{
		string api = "fighting_fail";

		// リクエストデータ作成
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", api);
		jreq.SetField ("app_version", CommonInfo.REQUIRED_APP_VERSION_STR);
		jreq.SetField ("user_uid", UserInfo.UserUID);
		jreq.SetField ("hub_uid", UserInfo.HubUID);
		jreq.SetField ("hub_id", UserInfo.HubID);
		jreq.SetField ("country", Hub2Manager.Instance.country);
		jreq.SetField ("data_version", UserInfo.DataVersion);
		jreq.SetField ("fish_id", req.fish_id);
		// The length is sent as a string with four decimals, so 12.3456789 becomes "12.3457".
		jreq.SetField ("fish_len", string.Format("{0:0.0000}",req.fish_len));
		jreq.SetField ("map_id", req.map_id);
		jreq.SetField ("contest_id", req.contest_id);
		jreq.SetField ("fighting_time", (int)req.fighting_time);
		jreq.SetField ("retry_count", req.retry_count);
		jreq.SetField ("reason", req.reason);
		jreq.SetField ("level", UserInfo.Data.m_iLevel);
		jreq.SetField ("rod_id", UserInfo.Data.m_equipment.m_strLastRodID);
		jreq.SetField ("reel_id", UserInfo.Data.m_equipment.m_strLastReelID);
		jreq.SetField ("lure_id", UserInfo.Data.m_equipment.m_strLastLureID);
		jreq.SetField ("line_id", UserInfo.Data.m_equipment.m_strLastLineID);
		jreq.SetField ("platform", "A");

		// Waits for SetLastFightingLogAfter, which receives this same jreq, before "user_status"
		// is added and the request is sent.
		yield return StartCoroutine (SetLastFightingLogAfter (jreq));
		JSONObject jstatus = JSONObject.obj;
		jstatus.SetField ("critical_chance", TargetFishInfo.m_statusUser.m_fCriticalChance);
		jstatus.SetField ("critical_damage", TargetFishInfo.m_statusUser.m_fCriticalDamage);
		jstatus.SetField ("hit_rate", TargetFishInfo.m_statusUser.m_fHitRate);
		jstatus.SetField ("stamina", TargetFishInfo.m_statusUser.m_fStamina);
		jreq.SetField ("user_status", jstatus);

		JSONObject jres = null;
		yield return StartCoroutine (SendSimpleRequestAfter (
			jreq, (JSONObject jres2) => {
			jres = jres2;
			}));
		
		// 失敗
		if (jres == null) {
			yield break;
		}

		// 成功
		yield break;
	}

	public void SendSimple(SReqDownloadLog req, SReqDownloadLog.ResFunc func)
	{
		StartCoroutine (SendSReqDownloadLogAfter (req, func));
	}

	private System.Collections.IEnumerator SendSReqDownloadLogAfter(SReqDownloadLog req, SReqDownloadLog.ResFunc func)
	{
		string api = "download_log";

		// リクエストデータ作成
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", api);
		jreq.SetField ("app_version", CommonInfo.REQUIRED_APP_VERSION_STR);
		jreq.SetField ("id1", Hub2Manager.Instance.did);
		jreq.SetField ("id2", UserInfo.HubUID);
		jreq.SetField ("gindex", "2414");

		// Each log record becomes its own object with url, size, end_date, delay and wifi, and
		// they are sent together as one array.
		JSONObject jlog_list = JSONObject.arr;
		foreach (var log in req.log_list) {
			JSONObject jlog = JSONObject.obj;
			jlog.SetField ("url", log.url);
			jlog.SetField ("size", log.size);
			jlog.SetField ("end_date", log.end_date);
			jlog.SetField ("delay", log.delay);
			jlog.SetField ("wifi", log.wifi);
			jlog_list.Add (jlog);
		}
		jreq.SetField("log_list", jlog_list);

		JSONObject jres = null;
		yield return StartCoroutine (SendSimpleRequestAfter (
			jreq, (JSONObject jres2) => {
			jres = jres2;
			}));
		// 失敗
		if (jres == null) {
			func (false, req.NewRes);
			yield break;
		}

		// レスポンスデータ解析
		SResDownloadLog res = req.NewRes;

		// 成功
		func(true, res);
	}

	public void SendSimple(SReqCheckLive req, SReqCheckLive.ResFunc func)
	{
		StartCoroutine (SendSReqCheckLiveAfter (req, func));
	}

	/// <summary>
	/// Checks whether the session is still valid. func runs first with need_check, and the
	/// "is_live" handling below runs after it.
	/// </summary>
	private System.Collections.IEnumerator SendSReqCheckLiveAfter(SReqCheckLive req, SReqCheckLive.ResFunc func)
	{
		string api = "check_live";

		// リクエストデータ作成
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", api);
		jreq.SetField ("app_version", CommonInfo.REQUIRED_APP_VERSION_STR);
		jreq.SetField ("id1", Hub2Manager.Instance.did);
		jreq.SetField ("id2", UserInfo.HubUID);
		jreq.SetField ("id3", UserInfo.UserUID);
		jreq.SetField ("wh", req.where);

		JSONObject jres = null;
		yield return StartCoroutine (SendSimpleRequestAfter (
					jreq, (JSONObject jres2) => {
			jres = jres2;
		}));
		// 失敗
		if (jres == null) {
			func (false, req.NewRes);
			yield break;
		}
		// レスポンスデータ解析
		SResCheckLive res = req.NewRes;
		res.SetRes (jres);
		res.need_check = jres["need_check"].safeBool;

		// 成功
		func(true, res);

		// 無効な場合
		bool is_live = jres["is_live"].safeBool;
		// When the session is not live, the server's message is shown in a high-priority popup.
		// Closing the popup calls ResFailAndGoFirst, and this happens after the caller has already
		// received its success callback.
		if (!is_live) {
			string msg = jres ["error_msg"].safeStr;
			PopupCamera.ShowHighPriority(msg, () => {
				Instance.ResFailAndGoFirst();
			});
			yield break;
		}
	}

	/// <summary>
	/// Like the other overloads, this only starts the coroutine and returns; func is called when
	/// the request finishes.
	/// </summary>
	public void SendSimple(SReqContestRewardList req, SReqContestRewardList.ResFunc func)
	{
		StartCoroutine(SendSReqContestRewardListAfter(req, func));
	}

}
