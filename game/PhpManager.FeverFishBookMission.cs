/*
 * Sends the fever, fish book, daily mission and socket-equip server calls and applies their
 * replies to the client state. Public SendRequest overloads start private SendAfter coroutines,
 * and every SendAfter follows the same order: lock input (some also show a loading indicator),
 * build a JSON request holding the API name and any extra fields, send it through SendSeqAfter,
 * poll each frame until its callback fires, then unlock. A retry failure ends the coroutine
 * without calling back, and a reply that EndWeb2 rejects sends a freshly created response to the
 * callback. Otherwise the "res" block, and for most calls the "result" block, is parsed into the
 * typed response and into shared singletons such as UserInfo, FeverTimeInfo, FishBookInfo and
 * DailyMissionEventInfo. The caller's callback runs inside ProcResponseAfter only after that
 * shared state has been updated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

partial class PhpManager : MonoBehaviour
{
	/// <summary>
	/// Requests the fever start and, when the reply carries a fever_info block, copies its counts
	/// and timings into the FeverTimeInfo singleton before the callback runs.
	/// </summary>
	private IEnumerator SendAfter(FishingReqFeverStart req, FishingReqFeverStart.ResFunc func)
	{
		// Input is locked before the first yield, so no tap can land while the request is being
		// built and sent.
		UIManager.SafeLockInput();
		yield return null;

		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());

		string webres = null;
		bool snding = true;
		// SendSeqAfter runs as its own coroutine. The lambda stores the reply text and clears
		// snding, and the loop below polls once per frame until that happens, so webres is never
		// read before it is set.
		StartCoroutine(SendSeqAfter(jreq, (string webres1) =>
		{
			webres = webres1;
			snding = false;
		}));
		while (snding) yield return null;
		// Input is unlocked before the retry and error checks, so every exit after the wait leaves
		// input unlocked.
		UIManager.SafeUnlockInput();

		// On a retry failure the coroutine ends after starting CheckRetryFailAfter, and func is
		// never called, so callers cannot count on always getting a response.
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		// When EndWeb2 rejects the reply, the callback still receives a freshly created response
		// with nothing parsed into it.
		if (!EndWeb2(webres, out webtext))
		{
			FishingResFeverStart res_err = req.NewRes;
			func(res_err);
			yield break;
		}

		JSONObject json = new JSONObject(webtext);
		JSONObject jres = json["res"];

		JSONObject fervercontest = jres["fever_info"];

		if (D.L)
			Debug.LogError("Fever");

		// The response is created and its common fields set even when fever_info is absent, in
		// which case FeverTimeInfo keeps its old values.
		FishingResFeverStart res = req.NewRes;
		res.SetCommonRes(jres);

		if (fervercontest != null)
		{
			FeverTimeInfo.instance.m_iCurAmount = fervercontest["count"].asInt();
			// remain_time and reset_time are seconds from now and are turned into absolute local
			// times here. For example, remain_time 120 read at 10:00:00 gives an end time of
			// 10:02:00.
			FeverTimeInfo.instance.m_FeverEndDate = System.DateTime.Now.AddSeconds(fervercontest["remain_time"].safeInt);
			FeverTimeInfo.instance.m_iFeverStatus = fervercontest["status"].asInt();

			FeverTimeInfo.instance.m_ResetDate = System.DateTime.Now.AddSeconds(fervercontest["reset_time"].safeInt);
			FeverTimeInfo.instance.m_iMaxAmount = fervercontest["max_count"].asInt();
			FeverTimeInfo.instance.m_dKeepTime = fervercontest["max_time"].asInt();
			FeverTimeInfo.instance.m_fDamagePercent = fervercontest["bonus_rate"].asFloat();
			// The start time is worked backwards from the end, so m_dKeepTime must be set before
			// this line. With the end at 10:02:00 and max_time 300, the start becomes 09:57:00.
			FeverTimeInfo.instance.m_FeverStartDate = FeverTimeInfo.instance.m_FeverEndDate.AddSeconds(-FeverTimeInfo.instance.m_dKeepTime);
		}
		// ProcResponseAfter wraps the callback, so func sees FeverTimeInfo already updated.
		yield return StartCoroutine(ProcResponseAfter<FishingResFeverStart>(res, jres, delegate ()
		{
			func(res);
		}));


	}

	/// <summary>
	/// Follows the same flow as the fever start call, but also sends the current map ID when a map
	/// is set, plus the play mode cast to an integer.
	/// </summary>
	private IEnumerator SendAfter(FishingReqFeverSync req, FishingReqFeverSync.ResFunc func)
	{
		UIManager.SafeLockInput();
		yield return null;

		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		// With no current map, the map_id field is left out of the request.
		if (MapInfo.currentMap != null)
		{
			jreq.SetField("map_id", MapInfo.currentMap.m_strID);
		}
		jreq.SetField("play_mode", (int)InGameInfo.ePlayMode);

	
		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, (string webres1) =>
		{
			webres = webres1;
			snding = false;
		}));
		while (snding) yield return null;
		UIManager.SafeUnlockInput();

		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResFeverSync res_err = req.NewRes;
			func(res_err);
			yield break;
		}

		JSONObject json = new JSONObject(webtext);
		JSONObject jres = json["res"];
		
		JSONObject fervercontest = jres["fever_info"];

		FishingResFeverSync res = req.NewRes;
		res.SetCommonRes(jres);

		// Uses the same fever_info field mapping as the fever start handler, so any change to one
		// mapping has to be made in both.
		if (fervercontest != null)
		{
			FeverTimeInfo.instance.m_iCurAmount = fervercontest["count"].asInt();
			FeverTimeInfo.instance.m_FeverEndDate = System.DateTime.Now.AddSeconds(fervercontest["remain_time"].safeInt);
			FeverTimeInfo.instance.m_iFeverStatus = fervercontest["status"].asInt();

			FeverTimeInfo.instance.m_ResetDate = System.DateTime.Now.AddSeconds(fervercontest["reset_time"].safeInt);
			FeverTimeInfo.instance.m_iMaxAmount = fervercontest["max_count"].asInt();
			FeverTimeInfo.instance.m_dKeepTime = fervercontest["max_time"].asInt();
			FeverTimeInfo.instance.m_fDamagePercent = fervercontest["bonus_rate"].asFloat();
			FeverTimeInfo.instance.m_FeverStartDate = FeverTimeInfo.instance.m_FeverEndDate.AddSeconds(-FeverTimeInfo.instance.m_dKeepTime);
		}
		yield return StartCoroutine(ProcResponseAfter<FishingResFeverSync>(res, jres, delegate ()
		{
			func(res);
		}));
	}

	/// <summary>
	/// Returns at once. The result arrives later through func, or never on a retry failure.
	/// </summary>
	public void SendRequest(FishingReqFeverSync req, FishingReqFeverSync.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	/// <summary>
	/// Claims a fish book reward of a given grade, sending the player's items and equipment with
	/// it, then applies the gained currency, items and new grade to UserInfo.
	/// </summary>
	private IEnumerator SendAfter(FishingReqFishBookReward req, FishingReqFishBookReward.ResFunc func)
	{
		// The last input position is captured before the request, so the gold and cash effects at
		// the end play where the player tapped, not wherever input lands during the wait.
		Vector3 gp_pos = GParticleCamera.LastInputPosition;
		UIManager.SafeLockInput();
		// The loading indicator is shown alongside the lock and hidden right after the unlock, so
		// the two stay in step on every path past the wait.
		PluginManager.Instance.ShowLoading();
		yield return null;

		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());

		jreq.SetField("user_uid", UserInfo.UserUID);
		jreq.SetField("fishbook_id", req.m_strFishbookID);
		jreq.SetField("grade", req.m_iRewardGrade);

		// Both helpers add their data to jreq and are awaited in turn before the equipment fields
		// below are added.
		yield return StartCoroutine(SetUserItemListAfter(jreq));
		yield return StartCoroutine(SetUserEquipAfter(jreq));

        // Rod, Reel, Line
        FishingItem myitem = null;
        // Each slot is looked up by its equipped UID. An empty slot or an unknown UID yields null,
        // and that slot's fields are left out of the request; for the line, only its ID is sent.
        myitem = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nRodUID);
        if (myitem != null)
        {
            jreq.SetField("rod_id", myitem.m_strItemID);
            jreq.SetField("rod_attr", myitem.m_strAttr);
            jreq.SetField("rod_up", myitem.m_iUpgrade);
        }
        myitem = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nReelUID);
        if (myitem != null)
        {
            jreq.SetField("reel_id", myitem.m_strItemID);
            jreq.SetField("reel_attr", myitem.m_strAttr);
            jreq.SetField("reel_up", myitem.m_iUpgrade);
        }
        myitem = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nLineUID);
        if (myitem != null)
        {
            jreq.SetField("line_id", myitem.m_strItemID);
            // no attribute
        }
        string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, (string webres1) =>
		{
			webres = webres1;
			snding = false;
		}));
		while (snding) yield return null;
		UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();

		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResFishBookReward res_err = req.NewRes;
			// Unlike the fever and sync handlers, this error response is given a return code of
			// 200 before the callback.
			res_err.m_iReturnCode = 200;
			func(res_err);
			yield break;
		}

		JSONObject json = new JSONObject(webtext);
		JSONObject jresult = json["result"];
		JSONObject jres = json["res"];

		// code stays -1 when the result block has no code key.
		int code = -1;
		if (jresult.IsExists("code"))
		{
			code = jresult["code"].safeInt;
		}
		string message = jresult["message"].safeStr;

		// CheckReturn receives the code and message before any state changes; ProcWaitingAfter on
		// the res block is then awaited before the response is built.
		CheckReturn(req, code, message);

		yield return StartCoroutine(ProcWaitingAfter(jres));
		FishingResFishBookReward res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;

		res.m_nItemUID = jres["item_uid"].safeLong;
		res.m_strItemID = jres["item_id"].safeStr;
		res.m_iItemCount = jres["item_count"].safeInt;
		res.m_iItemUpgrade = jres["item_upgrade"].safeInt;
		res.m_strItemAttr = jres["item_attr"].safeStr;
		res.m_bNewMail = jres["new_mail"].safeBool;

		res.m_iAddGold = jres["add_gold"].safeInt;
		res.m_iAddCash = jres["add_cash"].safeInt;
		int add_gacha_ticket = jres["add_gacha"].safeInt;
		int add_gacha_gold_ticket = jres["add_gacha_gold"].safeInt;
		int add_gacha_cash_ticket = jres["add_gacha_cash"].safeInt;

		res.m_strRewardItemID = jres["reward_item_id"].safeStr;
		res.m_iRewardItemCount = jres["reward_item_count"].safeInt;

		// All local changes below are skipped when the return code marks a failure, but the
		// callback still runs with the parsed response.
		if (!res.IsReturnFail)
		{
			// Each balance is replaced by the server's total only when its add amount is positive.
			// For example, add_gold 50 with gold 1250 sets m_iGold to 1250, while add_gold 0
			// leaves the local gold unchanged.
			if (res.m_iAddGold > 0)
			{
				UserInfo.Data.m_iGold = jres["gold"].safeInt;
			}
			if (res.m_iAddCash > 0)
			{
				UserInfo.Data.m_iCash = jres["cash"].safeInt;
			}
			if (add_gacha_ticket > 0)
			{
				UserInfo.Data.m_iGachaTicket = jres["gacha"].safeInt;
			}
			if (add_gacha_gold_ticket > 0)
			{
				UserInfo.Data.m_iGachaGoldTicket = jres["gacha_gold"].safeInt;
			}
			if (add_gacha_cash_ticket > 0)
			{
				UserInfo.Data.m_iGachaCashTicket = jres["gacha_cash"].safeInt;
			}

			// A positive item UID either updates the owned stack in place or adds a new
			// FishingItem with the returned ID, count, attribute and upgrade.
			if (res.m_nItemUID > 0)
			{
				FishingItem item = UserInfo.Instance.GetItem(res.m_nItemUID);
				if (item != null)
				{
					item.m_iCount = res.m_iItemCount;
					item.m_strAttr = res.m_strItemAttr;
					item.m_iUpgrade = res.m_iItemUpgrade;
				}
				else
				{
					item = new FishingItem();
					item.m_nItemUID = res.m_nItemUID;
					item.m_strItemID = res.m_strItemID;
					item.m_iCount = res.m_iItemCount;
					item.m_strAttr = res.m_strItemAttr;
					item.m_iUpgrade = res.m_iItemUpgrade;
					UserInfo.Instance.AddItem(item);
				}
			}
			else if (res.m_strItemID == "Ie_0001_01" ||
				res.m_strItemID == "Ie_0002_01" ||
				res.m_strItemID == "Ie_0003_01")
			{
				// When no item UID comes back but the item ID is one of the three listed IDs, all
				// three ticket totals are refreshed from the gacha_ticket keys. These keys differ
				// from the gacha keys read above.
				UserInfo.Data.m_iGachaTicket = jres["gacha_ticket"].safeInt;
				UserInfo.Data.m_iGachaGoldTicket = jres["gacha_gold_ticket"].safeInt;
				UserInfo.Data.m_iGachaCashTicket = jres["gacha_cash_ticket"].safeInt;
			}

			// 피쉬북 보상 검증 성공 후 서버에 보상 등급을 저장한다.
			bool bFound = false;
			// Records the claimed grade for this fish book. The first entry whose key matches the
			// ID, ignoring case, gets the grade as a string, and the loop stops there.
			foreach (FishingKeyValue kv in UserInfo.Data.m_listFishbook)
			{
				if(string.Compare(req.m_strFishbookID, kv.Key, true) == 0)
				{
					kv.m_strValue = req.m_iRewardGrade.ToString();
					bFound = true;
					break;
				}
			}

			// With no match, a new entry is appended, so a first claim for an ID adds it to the
			// list.
			if(bFound == false)
			{
				FishingKeyValue f = new FishingKeyValue();
				f.m_strID = req.m_strFishbookID;
				f.m_strValue = req.m_iRewardGrade.ToString();
				UserInfo.Data.m_listFishbook.Add(f);
			}

            // FishBookInfo is refreshed and user data saved only after the list holds the new
            // grade, so the save includes it.
            FishBookInfo.Instance.SetFishBookDataInfo (); 

			UserInfo.SaveNow();
			// IsMailExists is only raised here, never cleared: once true it stays true whatever
			// m_bNewMail says.
			if (!UserInfo.IsMailExists)
				UserInfo.IsMailExists = res.m_bNewMail;
			if (res.m_bNewMail)
			{
				string strNewMailKeyword = string.Empty;
				strNewMailKeyword = "#Error_NewMail_FishBook";
				// A popup with the fish book keyword opens when the reply reports new mail.
				PopupCamera.InstantiateSendItemByMailKeyword(strNewMailKeyword);
			}
		}

		yield return StartCoroutine(ProcResponseAfter<FishingResFishBookReward>(res, jres, delegate()
		{
			func(res);
		}));
		// The effects play after the callback for whatever add amounts were parsed, including on a
		// failed return.
		GParticleCamera.PlayGold(res.m_iAddGold, gp_pos);
		GParticleCamera.PlayCash(res.m_iAddCash, gp_pos);
	}

	public void SendRequest(FishingReqFishBookReward req, FishingReqFishBookReward.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	/// <summary>
	/// Fetches the full fish book grade list and replaces the local list with it.
	/// </summary>
	private IEnumerator SendAfter(FishingReqFishBookSync req, FishingReqFishBookSync.ResFunc func)
	{
		UIManager.SafeLockInput();
		yield return null;

		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());

		jreq.SetField("user_uid", UserInfo.UserUID);
		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, (string webres1) =>
		{
			webres = webres1;
			snding = false;
		}));
		while (snding) yield return null;
		UIManager.SafeUnlockInput();

		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResFishBookSync res_err = req.NewRes;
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

		FishingResFishBookSync res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;

		if (D.L)
			Debug.LogError(jres["fishbook_list"].ToString());

		// The local list is cleared and rebuilt whatever the return code, so any entry not in
		// fishbook_list is dropped.
		UserInfo.Data.m_listFishbook.Clear();
		foreach (JSONObject obj in safeList(jres["fishbook_list"]))
		{
			FishingKeyValue f = new FishingKeyValue();
			f.m_strID = obj["id"].safeStr;
			// Grades are stored as strings, the same form the reward handler writes.
			f.m_strValue = obj["grade"].safeStr;

			UserInfo.Data.m_listFishbook.Add(f);
		}

		// Init runs after the list is rebuilt, so it reads the new entries.
		FishBookInfo.Instance.Init();

		yield return StartCoroutine(ProcResponseAfter<FishingResFishBookSync>(res, jres, delegate()
		{
			func(res);
		}));
	}

	public void SendRequest(FishingReqFishBookSync req, FishingReqFishBookSync.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}



	/// <summary>
	/// Fetches the daily mission state: success count, day, level, seven progress values and seven
	/// reward flags, plus two countdowns that become absolute dates on DailyMissionEventInfo.
	/// </summary>
	private IEnumerator SendAfter(FishingReqDailyMission req, FishingReqDailyMission.ResFunc func)
	{
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		yield return null;

		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		jreq.SetField("user_uid", UserInfo.UserUID);

		yield return StartCoroutine(SetUserItemListAfter(jreq));
		yield return StartCoroutine(SetUserEquipAfter(jreq));

		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, (string webres1) =>
		{
			webres = webres1;
			snding = false;
		}));
		while (snding) yield return null;
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();

		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResDailyMission res_err = req.NewRes;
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

		// res is built only after ProcWaitingAfter has finished with the res block.
		yield return StartCoroutine(ProcWaitingAfter(jres));
		FishingResDailyMission res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;

		// This block is read without a return-code check, so the singleton below is also updated
		// on failed returns.
		JSONObject jitem = jres["daily_mission_info"];
		res.m_iSuccessCnt = jitem["success_cnt"].safeInt;
		res.m_strDataVersion = jitem["data_version"].safeStr;
		res.m_iEventDay = jitem["day"].safeInt;
		res.m_iEnterLevel = jitem["level"].safeInt;
		res.m_iProgress1 = jitem["value_1"].safeInt;
		res.m_iProgress2 = jitem["value_2"].safeInt;
		res.m_iProgress3 = jitem["value_3"].safeInt;
		res.m_iProgress4 = jitem["value_4"].safeInt;
		res.m_iProgress5 = jitem["value_5"].safeInt;
		res.m_iProgress6 = jitem["value_6"].safeInt;
		res.m_iProgress7 = jitem["value_7"].safeInt;
		res.m_bReward1 = jitem["reward_1"].safeBool;
		res.m_bReward2 = jitem["reward_2"].safeBool;
		res.m_bReward3 = jitem["reward_3"].safeBool;
		res.m_bReward4 = jitem["reward_4"].safeBool;
		res.m_bReward5 = jitem["reward_5"].safeBool;
		res.m_bReward6 = jitem["reward_6"].safeBool;
		res.m_bReward7 = jitem["reward_7"].safeBool;
		res.m_iLeftEndEventDay = jitem["remain_end"].safeInt;
		res.m_iLeftResetTime = jitem["remain_next_day"].safeInt;

		// remain_end and remain_next_day are seconds from now. For example, remain_next_day 3600
		// read at 23:00:00 puts the reset at midnight.
		DailyMissionEventInfo.Instance.m_dtEndEventDate = System.DateTime.Now.AddSeconds(res.m_iLeftEndEventDay);
		DailyMissionEventInfo.Instance.m_dtResetDate = System.DateTime.Now.AddSeconds(res.m_iLeftResetTime);
		DailyMissionEventInfo.Instance.m_iEnterLevel = res.m_iEnterLevel;

		yield return StartCoroutine(ProcResponseAfter<FishingResDailyMission>(res, jres, delegate()
		{
			func(res);
		}));
	}

	public void SendRequest(FishingReqDailyMission req, FishingReqDailyMission.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}


	/// <summary>
	/// Claims the daily mission reward for a given day and success count, then applies reward
	/// flags, balances and items.
	/// </summary>
	private IEnumerator SendAfter(FishingReqDailyMissionReward req, FishingReqDailyMissionReward.ResFunc func)
	{
		Vector3 gp_pos = GParticleCamera.LastInputPosition;
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		yield return null;

		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());

		jreq.SetField("user_uid", UserInfo.UserUID);

		yield return StartCoroutine(SetUserItemListAfter(jreq));
		yield return StartCoroutine(SetUserEquipAfter(jreq));

        // day and success_cnt are added after the item and equipment helpers have finished.
        jreq.SetField("day", req.m_iEventDay);
		jreq.SetField("success_cnt", req.m_iSuccessCnt);

		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, (string webres1) =>
		{
			webres = webres1;
			snding = false;
		}));
		while (snding) yield return null;
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();

		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResDailyMissionReward res_err = req.NewRes;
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

		yield return StartCoroutine(ProcWaitingAfter(jres));
		FishingResDailyMissionReward res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;

		res.m_nItemUID = jres["item_uid"].safeLong;
		res.m_strItemID = jres["item_id"].safeStr;
		res.m_iItemCount = jres["item_count"].safeInt;
		res.m_iItemUpgrade = jres["item_upgrade"].safeInt;
		res.m_strItemAttr = jres["item_attr"].safeStr;
		res.m_bNewMail = jres["new_mail"].safeBool;

		res.m_iAddGold = jres["add_gold"].safeInt;
		res.m_iAddCash = jres["add_cash"].safeInt;
		int add_gacha_ticket = jres["add_gacha"].safeInt;
		int add_gacha_gold_ticket = jres["add_gacha_gold"].safeInt;
		int add_gacha_cash_ticket = jres["add_gacha_cash"].safeInt;

		res.m_strRewardItemID = jres["reward_item_id"].safeStr;
		res.m_iRewardItemCount = jres["reward_item_count"].safeInt;

		// The reward reply carries the mission block too, but only the count, day, progress and
		// reward flags are read; the dates on DailyMissionEventInfo are left as they are.
		JSONObject jitem = jres["daily_mission_info"];
		res.m_iSuccessCnt = jitem["success_cnt"].safeInt;
		res.m_iEventDay = jitem["day"].safeInt;
		res.m_iProgress1 = jitem["value_1"].safeInt;
		res.m_iProgress2 = jitem["value_2"].safeInt;
		res.m_iProgress3 = jitem["value_3"].safeInt;
		res.m_iProgress4 = jitem["value_4"].safeInt;
		res.m_iProgress5 = jitem["value_5"].safeInt;
		res.m_iProgress6 = jitem["value_6"].safeInt;
		res.m_iProgress7 = jitem["value_7"].safeInt;
		res.m_bReward1 = jitem["reward_1"].safeBool;
		res.m_bReward2 = jitem["reward_2"].safeBool;
		res.m_bReward3 = jitem["reward_3"].safeBool;
		res.m_bReward4 = jitem["reward_4"].safeBool;
		res.m_bReward5 = jitem["reward_5"].safeBool;
		res.m_bReward6 = jitem["reward_6"].safeBool;
		res.m_bReward7 = jitem["reward_7"].safeBool;

		// Indexes 0 to 6 take reward_1 to reward_7. This runs before the failure check, so the
		// flags apply even on a failed return.
		DailyMissionEventInfo.Instance.UpdateRewardState(0, res.m_bReward1);
		DailyMissionEventInfo.Instance.UpdateRewardState(1, res.m_bReward2);
		DailyMissionEventInfo.Instance.UpdateRewardState(2, res.m_bReward3);
		DailyMissionEventInfo.Instance.UpdateRewardState(3, res.m_bReward4);
		DailyMissionEventInfo.Instance.UpdateRewardState(4, res.m_bReward5);
		DailyMissionEventInfo.Instance.UpdateRewardState(5, res.m_bReward6);
		DailyMissionEventInfo.Instance.UpdateRewardState(6, res.m_bReward7);

		if (!res.IsReturnFail)
		{
			if (res.m_iAddGold > 0)
			{
				UserInfo.Data.m_iGold = jres["gold"].safeInt;
			}
			if (res.m_iAddCash > 0)
			{
				UserInfo.Data.m_iCash = jres["cash"].safeInt;
			}
			// These totals come from the gacha_ticket keys, while the fish book handler reads the
			// gacha keys for the same gates.
			if (add_gacha_ticket > 0)
			{
				UserInfo.Data.m_iGachaTicket = jres["gacha_ticket"].safeInt;
			}
			if (add_gacha_gold_ticket > 0)
			{
				UserInfo.Data.m_iGachaGoldTicket = jres["gacha_gold_ticket"].safeInt;
			}
			if (add_gacha_cash_ticket > 0)
			{
				UserInfo.Data.m_iGachaCashTicket = jres["gacha_cash_ticket"].safeInt;
			}

			if (!UserInfo.IsMailExists)
				UserInfo.IsMailExists = res.m_bNewMail;
			// The mail popup is shown unless the reward item ID counts as cash and the item ID
			// counts as gold.
			if (res.m_bNewMail)
			{
				if (!GameData.IsCash(res.m_strRewardItemID) || !GameData.IsGold(res.m_strItemID))
				{
					string strNewMailKeyword = string.Empty;
					strNewMailKeyword = "#Error_NewMail_DailyMissionEvent";
					PopupCamera.InstantiateSendItemByMailKeyword(strNewMailKeyword);
				}
			}

			// The inventory is only updated when the reward did not go to mail.
			if (!res.m_bNewMail)
			{
				if (res.m_nItemUID > 0)
				{
					FishingItem item = UserInfo.Instance.GetItem(res.m_nItemUID);
					if (item != null)
					{
						item.m_iCount = res.m_iItemCount;
						item.m_strAttr = res.m_strItemAttr;
						item.m_iUpgrade = res.m_iItemUpgrade;
					}
					else
					{
						item = new FishingItem();
						item.m_nItemUID = res.m_nItemUID;
						item.m_strItemID = res.m_strItemID;
						item.m_iCount = res.m_iItemCount;
						item.m_strAttr = res.m_strItemAttr;
						item.m_iUpgrade = res.m_iItemUpgrade;
						UserInfo.Instance.AddItem(item);
					}
				}
				else if (res.m_strItemID == "Ie_0001_01" ||
						res.m_strItemID == "Ie_0002_01" ||
						res.m_strItemID == "Ie_0003_01")
				{
					UserInfo.Data.m_iGachaTicket = jres["gacha_ticket"].safeInt;
					UserInfo.Data.m_iGachaGoldTicket = jres["gacha_gold_ticket"].safeInt;
					UserInfo.Data.m_iGachaCashTicket = jres["gacha_cash_ticket"].safeInt;
				}
			}
		}

		yield return StartCoroutine(ProcResponseAfter<FishingResDailyMissionReward>(res, jres, delegate()
		{
			func(res);
		}));
		// As in the fish book handler, the effects use the position captured before the request.
		GParticleCamera.PlayGold(res.m_iAddGold, gp_pos);
		GParticleCamera.PlayCash(res.m_iAddCash, gp_pos);
	}

	public void SendRequest(FishingReqDailyMissionReward req, FishingReqDailyMissionReward.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}


	/// <summary>
	/// Equips a socket item onto a target item, then rebuilds the target's socket list and the
	/// chosen slot from the reply.
	/// </summary>
	private IEnumerator SendAfter(FishingReqSocketEquip req, FishingReqSocketEquip.ResFunc func)
	{
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		yield return null;

		//현재 날짜/시간을 구하여 보낸다.
		string date = System.DateTime.Now.ToString("yyyyMMddHHmmss");

		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		// The request is stamped with the device's local time as a 14-digit string, from year down
		// to seconds.
		jreq.SetField("date", date);
		jreq.SetField("socket_item_uid", req.m_nSocketItemID);
		jreq.SetField("target_item_uid", req.m_nTargetItemID);
		jreq.SetField("target_item_id", req.m_strSocketItemID);

		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, (string webres1) =>
		{
			webres = webres1;
			snding = false;
		}));
		while (snding) yield return null;
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();

		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			// The error path matches the reward handlers: return code 200 and an immediate
			// callback.
			FishingResSocketEquip res_err = req.NewRes;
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

		// This handler builds the response without awaiting ProcWaitingAfter first.
		FishingResSocketEquip res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;

		if (!res.IsReturnFail)
		{
			if(D.L)
				Debug.Log("FishingReSSocketEquip Success.");

			long nSocketItemUID = 0;

			// nSocketItemUID stays 0 when the reply has no updated_socket block, and that 0 is
			// what the chosen slot receives below.
			if (jres.IsExists("updated_socket"))
			{
				JSONObject jitem = null;
				jitem = jres["updated_socket"];
				nSocketItemUID = jitem["socket_item_uid"].safeLong;

				// An unknown UID only logs, and the socket data from the reply is not applied.
				EquipSocketItemInfo info = UserInfo.GetUserPearlItem(nSocketItemUID);
				if (info == null)
				{
					if (D.L)
						Debug.LogError("( SOCKET_EQUIP ) Invalid upgraded socket UID. uid=" + nSocketItemUID);
				}
				else
				{
					info.m_nTargetItemUID	=	jitem["target_item_uid"].safeLong;
					info.m_strItemID 			=	jitem["item_id"].safeStr;
					info.m_strAttr			=	jitem["attribute"].safeStr;
					info.m_iCount			=	jitem["count"].safeInt;
					info.m_iGrade			=	jitem["grade"].safeInt;
					info.m_iExp 				=	jitem["exp"].safeInt;
				}
			}

			// res.m_nTargetItemID is overwritten with the server's target UID, and that UID
			// selects the local item.
			var jitem2 = jres["socket_equip_info"];
			res.m_nTargetItemID = jitem2["target_item_uid"].safeLong;

			FishingItem item = UserInfo.Instance.GetItem(res.m_nTargetItemID);
			// Every pearl item pointing at the target is cleared first, then each UID in
			// equip_item_list is reattached. UIDs not known locally are skipped, so the rebuilt
			// list can be shorter than the server's.
			UserInfo.ClearEquipUserPearlItem(res.m_nTargetItemID);
			item.m_listSocketItemInfo.Clear();
			foreach (JSONObject uid in safeList(jitem2["equip_item_list"]))
			{
				EquipSocketItemInfo equipitemInfo = UserInfo.GetUserPearlItem(uid.safeLong);
				if (equipitemInfo == null)
					continue;
				equipitemInfo.m_nTargetItemUID = res.m_nTargetItemID;
				item.m_listSocketItemInfo.Add(equipitemInfo);
			}
			// m_iSlotIndex must be a valid index into the target's slot list.
			item.m_listSocketSlotInfo[req.m_iSlotIndex].m_nUID = nSocketItemUID;
			// Abilities are recomputed after the sockets change, so stats reflect the new setup.
			EquipInfo.ResetAbility();
		}

		yield return StartCoroutine(ProcResponseAfter<FishingResSocketEquip>(res, jres, delegate()
		{
			func(res);
		}));
	}

	/// <summary>
	/// Returns at once, like the other overloads; the result arrives through func.
	/// </summary>
	public void SendRequest(FishingReqSocketEquip req, FishingReqSocketEquip.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	/// <summary>
	/// Starts the sell-socket-item coroutine in the same fire-and-forget way as the other
	/// overloads.
	/// </summary>
	public void SendRequest(FishingReqSellSocketItem req, FishingReqSellSocketItem.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}
}
