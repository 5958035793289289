/*
 * Runs three server calls over JSON (device sync, battle reward and battle list fetch) plus a
 * pass-through starter for a battle try. Each call follows the same sequence: lock input and show
 * loading, build a request object, start SendSeqAfter and poll a flag until its callback delivers
 * the raw reply, unlock, then handle retry failure or a bad reply before parsing. After
 * CheckReturn and ProcWaitingAfter, the reply fills a typed result object and writes its data into
 * the shared UserInfo, GameData-driven and battle-cache state. The caller's callback is finally
 * invoked through ProcResponseAfter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal partial class PhpManager : MonoBehaviour
{
	private IEnumerator SendAfter(FishingReqSyncDevice req, FishingReqSyncDevice.ResFunc func)
	{
		// Input is locked and the loading overlay shown before the first yield, so the user cannot
		// trigger another request while this one is being built and sent.
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		yield return null;
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		jreq.SetField("user_uid", UserInfo.UserUID);
		jreq.SetField("client_uid", GetClientUID());
		string webres = null;
		// SendSeqAfter runs as its own coroutine; its callback stores the reply and clears this
		// flag, and the loop below polls once per frame until that happens.
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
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
		// On a retry failure the method exits here and func is not invoked; CheckRetryFailAfter
		// takes over.
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}
		string webtext;
		// When EndWeb2 rejects the reply, the caller still receives a fresh result object carrying
		// return code 200 instead of parsed data.
		if (!EndWeb2(webres, out webtext))
		{
			FishingResSyncDevice res_err = req.NewRes;
			res_err.m_iReturnCode = 200;
			func(res_err);
			yield break;
		}
		JSONObject json = new JSONObject(webtext);
		JSONObject jresult = json["result"];
		JSONObject jres = json["res"];
		// Stays -1 when the result block has no "code" field, and that value is what lands in
		// m_iReturnCode.
		int code = -1;
		if (jresult.IsExists("code"))
		{
			code = jresult["code"].safeInt;
		}
		string message = jresult["message"].safeStr;
		CheckReturn(req, code, message);
		yield return StartCoroutine(ProcWaitingAfter(jres));
		FishingResSyncDevice res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;
		// Each server list fully replaces its local counterpart: the local list is cleared first,
		// so an empty or absent server list leaves it empty.
		UserInfo.Data.m_listRecord.Clear();
		foreach (JSONObject jitem in safeList(jres["record_list"]))
		{
			FishingRecord item = new FishingRecord();
			item.m_strFishID = jitem["fish_id"].safeStr;
			item.m_fFishLength = jitem["fish_len"].safeFloat;
			// The server sends a remaining-time value ("left"), which GetLeftTimeDateStr turns
			// into the stored date string.
			item.m_strDate = UnityUtil.GetLeftTimeDateStr(jitem["left"].safeInt);
			UserInfo.Data.m_listRecord.Add(item);
		}
		UserInfo.Data.m_listFishbook.Clear();
		foreach (JSONObject jitem in safeList(jres["fishbook_list"]))
		{
			FishingKeyValue item = new FishingKeyValue();
			item.m_strID = jitem["id"].safeStr;
			item.m_strValue = jitem["grade"].safeStr;
			UserInfo.Data.m_listFishbook.Add(item);
		}
		UserInfo.Data.m_listAchievementComplete.Clear();
		foreach (JSONObject jitem in safeList(jres["achievement_list"]))
		{
			FishingKeyValue item = new FishingKeyValue();
			item.m_strID = jitem["id"].safeStr;
			item.m_strValue = UnityUtil.GetLeftTimeDateStr(jitem["left"].safeInt);
			UserInfo.Data.m_listAchievementComplete.Add(item);
		}
		// Event IDs that GameData recognises as maps are collected here and later re-added as
		// first-enter entries, but only if the sync succeeds.
		List<string> listMapTicket = new List<string>();
		UserInfo.Data.m_listEventComplete.Clear();
		foreach (JSONObject jitem in safeList(jres["event_list"]))
		{
			FishingKeyValue item = new FishingKeyValue();
			item.m_strID = jitem["id"].safeStr;
			item.m_strValue = UnityUtil.GetLeftTimeDateStr(jitem["left"].safeInt);
			UserInfo.Data.m_listEventComplete.Add(item);
			if (GameData.IsMap(item.m_strID))
			{
				listMapTicket.Add(item.m_strID);
			}
		}
		JSONObject jobj = jres["playdata"];
		// Play data and equipment are overwritten only when "playdata" is a JSON object; otherwise
		// the previous local values are kept.
		if (jobj.type == JSONObject.Type.OBJECT)
		{
			UserInfo.Data.m_iAskBuyRodCnt = jobj["ask_buy_rod_count"].safeInt;
			UserInfo.Data.m_iAskBuyLureCnt = jobj["ask_buy_lure_count"].safeInt;
			UserInfo.Data.m_iAskBuyLineCnt = jobj["ask_buy_line_count"].safeInt;
			UserInfo.Data.m_equipment.m_nRodUID = jobj["equip_rod_uid"].safeLong;
			UserInfo.Data.m_equipment.m_nReelUID = jobj["equip_reel_uid"].safeLong;
			UserInfo.Data.m_equipment.m_nLineUID = jobj["equip_line_uid"].safeLong;
			UserInfo.Data.m_equipment.m_nLureUID = jobj["equip_lure_uid"].safeLong;
			UserInfo.Data.m_equipment.m_nBoosterUID_1 = jobj["equip_booster1_uid"].safeLong;
			UserInfo.Data.m_equipment.m_nBoosterUID_2 = jobj["equip_booster2_uid"].safeLong;
			UserInfo.Data.m_equipment.m_nBoosterUID_3 = jobj["equip_booster3_uid"].safeLong;
			UserInfo.Data.m_equipment.m_nBoosterUID_4 = jobj["equip_booster4_uid"].safeLong;
			UserInfo.Data.m_equipment.m_nBoosterUID_5 = jobj["equip_booster5_uid"].safeLong;
			UserInfo.Data.m_equipment.m_nBoosterUID_6 = jobj["equip_booster6_uid"].safeLong;
			UserInfo.PlayData.m_fTotalPlayTime = jobj["play_time"].safeFloat;
			UserInfo.PlayData.m_iCastingCount = jobj["casting_count"].safeInt;
			UserInfo.PlayData.m_iCatchCount = jobj["catch_count"].safeInt;
			UserInfo.PlayData.m_iAchieve9CycleX100 = jobj["achieve_9cycle"].safeInt;
			UserInfo.PlayData.m_iAchieve15CycleX1000 = jobj["achieve_15cycle"].safeInt;
			// These three take the server's million-gold value, read directly from the reply.
			UserInfo.PlayData.m_iAchieve10ThousandG = jobj["achieve_million_g"].safeInt;
			UserInfo.PlayData.m_iAchieve100ThousandG = jobj["achieve_million_g"].safeInt;
			UserInfo.PlayData.m_iAchieve500ThousandG = jobj["achieve_million_g"].safeInt;
			UserInfo.PlayData.m_bAchieveSetNamedItem = jobj["achieve_setnameditem"].safeBool;
			UserInfo.PlayData.m_bAchieveSetSpecialItem = jobj["achieve_setspecialitem"].safeBool;
			UserInfo.PlayData.m_bAchieveSetLegendItem = jobj["achieve_setlegenditem"].safeBool;
			UserInfo.PlayData.m_iAchieveActivePowerSkillX1000 = jobj["achieve_powerskill"].safeInt;
			UserInfo.PlayData.m_iAchieveActiveJerkX1000 = jobj["achieve_jerk"].safeInt;
			UserInfo.PlayData.m_iAchievePutFishAquariumX1000 = jobj["achieve_putfishaquarium"].safeInt;
			UserInfo.PlayData.m_iAchieveLandingFishX10000 = jobj["achieve_landingfish"].safeInt;
			UserInfo.PlayData.m_iAchieveLandingLv4FishX5000 = jobj["achieve_landinglv4fish"].safeInt;
			UserInfo.PlayData.m_iAchieveMillionG = jobj["achieve_million_g"].safeInt;
			// Each flag is true when GetMyBestRecord returns a non-null record for that map's boss
			// ID.
			UserInfo.PlayData.m_bPutWaikikiBoss = (UserInfo.GetMyBestRecord(GameData.GetMapBossID("M_0001_01")) != null);
			UserInfo.PlayData.m_bPutHanaumaBoss = (UserInfo.GetMyBestRecord(GameData.GetMapBossID("M_0001_02")) != null);
			UserInfo.PlayData.m_bPutLahainaBoss = (UserInfo.GetMyBestRecord(GameData.GetMapBossID("M_0001_03")) != null);
			UserInfo.PlayData.m_bPutLowerLakeBoss = (UserInfo.GetMyBestRecord(GameData.GetMapBossID("M_0002_01")) != null);
			UserInfo.PlayData.m_bPutBigIslandBoss = (UserInfo.GetMyBestRecord(GameData.GetMapBossID("M_0002_02")) != null);
			UserInfo.PlayData.m_bPutCristalBayBoss = (UserInfo.GetMyBestRecord(GameData.GetMapBossID("M_0002_03")) != null);
			UserInfo.PlayData.m_bPutChallengerDeepBoss = (UserInfo.GetMyBestRecord(GameData.GetMapBossID("M_0003_01")) != null);
			UserInfo.PlayData.m_bPutPhillippineSeaBoss = (UserInfo.GetMyBestRecord(GameData.GetMapBossID("M_0003_02")) != null);
			UserInfo.PlayData.m_bPutPacificOceanBoss = (UserInfo.GetMyBestRecord(GameData.GetMapBossID("M_0003_03")) != null);
			UserInfo.PlayData.m_bPutAmazonDeltaBoss = (UserInfo.GetMyBestRecord(GameData.GetMapBossID("M_0004_01")) != null);
			UserInfo.PlayData.m_bPutAmazonRiverBoss = (UserInfo.GetMyBestRecord(GameData.GetMapBossID("M_0004_02")) != null);
			UserInfo.PlayData.m_bPutNegroBoss = (UserInfo.GetMyBestRecord(GameData.GetMapBossID("M_0004_03")) != null);
			UserInfo.Instance.SafeEquipSetting();
		}
		// These two run even when the sync failed, after the lists above have been replaced.
		FishBookInfo.Instance.Init();
		EventInfo.SyncData();
		if (!res.IsReturnFail)
		{
			FirstScene.UseSyncDevice = true;
			// Map IDs are collected first and removed in a second loop, so m_listFirstEnter is not
			// modified while it is being enumerated.
			List<string> listRemoveMapID = new List<string>();
			foreach (FishingKeyValue item in UserInfo.Data.m_listFirstEnter)
			{
				if (!GameData.IsMap(item.m_strID))
				{
					continue;
				}
				listRemoveMapID.Add(item.m_strID);
			}
			foreach (string id in listRemoveMapID)
			{
				UserInfo.Instance.RemoveFirstEnter(id);
			}
			foreach (string id in listMapTicket)
			{
				UserInfo.Instance.AppendFirstEnter(id);
			}
			if (jres.IsExists("last_quest_data"))
			{
				JSONObject jlast_quest_data = jres["last_quest_data"];
				DateTime date_server = UnityUtil.SafeDateParse(jlast_quest_data["date"].safeStr);
				DateTime date_client = UserInfo.LastLoadData;
				bool overwrite = false;
				// Server quest progress is applied only when its date is strictly later than the
				// last local load; an equal date keeps local data.
				if (date_server > date_client)
				{
					overwrite = true;
				}
				if (overwrite)
				{
					Dictionary<string, string> dic = new Dictionary<string, string>();
					foreach (JSONObject jquest in safeList(jlast_quest_data["list"]))
					{
						string id = jquest["id"].safeStr;
						string param = jquest["param"].safeStr;
						// A repeated quest ID in the server list overwrites earlier ones, so the
						// last entry wins.
						dic[id] = param;
					}
					foreach (FishingQuestParam quest in UserInfo.Data.m_listQuestParam)
					{
						// Quests missing from the server data, or whose local param is exactly
						// "c", keep their local value. Example: server {Q1:"3"}, local Q1 "1" and
						// Q2 "2" gives Q1 "3" and Q2 unchanged.
						if (!dic.ContainsKey(quest.m_strQuestID) || quest.m_strParam == "c")
						{
							continue;
						}
						quest.m_strParam = dic[quest.m_strQuestID];
					}
					foreach (FishingQuestParam quest in UserInfo.Data.m_listQuestDailyParam)
					{
						if (!dic.ContainsKey(quest.m_strQuestID) || quest.m_strParam == "c")
						{
							continue;
						}
						quest.m_strParam = dic[quest.m_strQuestID];
					}
				}
			}
			// The merged state is saved before LastLoadData is advanced to now, so a later sync
			// only overwrites quests with server data newer than this moment.
			UserInfo.SaveNow();
			UserInfo.LastLoadData = DateTime.Now;
		}
		yield return StartCoroutine(ProcResponseAfter(res, jres, delegate
		{
			func(res);
		}));
	}

	private IEnumerator SendAfter(FishingReqBattleReward req, FishingReqBattleReward.ResFunc func)
	{
		// The input position is captured before any yield, so the reward particles later start
		// where the player tapped, not wherever input is after the round trip.
		Vector3 gp_pos = GParticleCamera.LastInputPosition;
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		yield return null;
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		jreq.SetField("friend_hubuid", req.m_nFriendHubUID);
		jreq.SetField("count", req.m_iCount);
		jreq.SetField("action", req.m_strAction);
		jreq.SetField("fish_create_time", TargetFishInfo.m_nFishCreateTime);
		// These helpers are awaited one after another, each adding its own fields to the same
		// request object before it is sent.
		yield return StartCoroutine(SetUserItemListAfter(jreq));
		yield return StartCoroutine(SetUserEquipAfter(jreq));
		yield return StartCoroutine(SetLastFightingLogAfter(jreq));
		FishingItem myitem = null;
		// Rod and reel fields are sent only when the equipped UID resolves to an owned item; for
		// the line only its ID is sent.
		myitem = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nRodUID);
		if (myitem != null)
		{
			jreq.SetField("rod_id", myitem.m_strItemID);
			jreq.SetField("rod_attr", myitem.m_strAttr);
			jreq.SetField("rod_up", myitem.m_iUpgrade);
			jreq.SetField("rod_evo", myitem.m_iEvoGrade);
		}
		myitem = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nReelUID);
		if (myitem != null)
		{
			jreq.SetField("reel_id", myitem.m_strItemID);
			jreq.SetField("reel_attr", myitem.m_strAttr);
			jreq.SetField("reel_up", myitem.m_iUpgrade);
			jreq.SetField("reel_evo", myitem.m_iEvoGrade);
		}
		myitem = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nLineUID);
		if (myitem != null)
		{
			jreq.SetField("line_id", myitem.m_strItemID);
		}
		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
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
		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResBattleReward res_err = req.NewRes;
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
		FishingResBattleReward res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;
		// All reply fields are copied into the result even on failure; local state is changed only
		// inside the success block below.
		res.m_strFishID = jres["fish_id"].safeStr;
		res.m_nTargetHubUID = jres["target_hubuid"].safeLong;
		res.m_iCount = jres["count"].safeInt;
		res.m_iState = jres["state"].safeInt;
		res.m_nItemUID = jres["item_uid"].safeLong;
		res.m_strItemID = jres["item_id"].safeStr;
		res.m_iItemCount = jres["item_count"].safeInt;
		res.m_iItemUpgrade = jres["item_upgrade"].safeInt;
		res.m_strItemAttr = jres["item_attr"].safeStr;
		res.m_bNewMail = jres["new_mail"].safeBool;
		res.m_iAddGold = jres["add_gold"].safeInt;
		res.m_iAddCash = jres["add_cash"].safeInt;
		res.m_iAddEnergy = jres["add_energy"].safeInt;
		int add_gacha_ticket = jres["add_gacha"].safeInt;
		int add_gacha_gold_ticket = jres["add_gacha_gold"].safeInt;
		int add_gacha_cash_ticket = jres["add_gacha_cash"].safeInt;
		res.m_strRewardItemID = jres["reward_item_id"].safeStr;
		res.m_iRewardItemCount = jres["reward_item_count"].safeInt;
		if (!res.IsReturnFail)
		{
			TargetFishInfo.ClearLastFightingLog();
			bool found = false;
			// Only the first battle entry for this friend is updated. If none is found, nothing is
			// added, and the case is logged only when D.L is set.
			foreach (FishingBattleInfo info in UserInfo.ListFishingBattle)
			{
				if (info.hub_uid != req.m_nFriendHubUID)
				{
					continue;
				}
				found = true;
				info.target_hubuid = res.m_nTargetHubUID;
				info.fish_id = res.m_strFishID;
				info.state = res.m_iState;
				info.count = res.m_iCount;
				break;
			}
			if (!found && D.L)
			{
				Debug.LogError("Battle not found, friend_hubuid=" + req.m_nFriendHubUID);
			}
			// Balances are replaced by the server's totals, not incremented, and only for
			// currencies whose added amount is positive.
			if (res.m_iAddGold > 0)
			{
				UserInfo.Data.m_iGold = jres["gold"].safeInt;
			}
			if (res.m_iAddCash > 0)
			{
				UserInfo.Data.m_iCash = jres["cash"].safeInt;
			}
			if (res.m_iAddEnergy > 0)
			{
				UserInfo.Data.m_iEnergy = jres["energy"].safeInt;
				UserInfo.Instance.SetEnergyData(jres["energy_left_time"].safeInt);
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
			// A positive item UID means a concrete item: an existing one has its count, attributes
			// and upgrade overwritten, otherwise a new item is built from the reply and added.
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
			else if (res.m_strItemID == "Ie_0001_01" || res.m_strItemID == "Ie_0002_01" || res.m_strItemID == "Ie_0003_01")
			{
				UserInfo.Data.m_iGachaTicket = jres["gacha_ticket"].safeInt;
				UserInfo.Data.m_iGachaGoldTicket = jres["gacha_gold_ticket"].safeInt;
				UserInfo.Data.m_iGachaCashTicket = jres["gacha_cash_ticket"].safeInt;
			}
			// The mail flag can only be raised here, never cleared: once true, it stays true
			// regardless of the reply.
			if (!UserInfo.IsMailExists)
			{
				UserInfo.IsMailExists = res.m_bNewMail;
			}
		}
		yield return StartCoroutine(ProcResponseAfter(res, jres, delegate
		{
			func(res);
		}));
		// The particles play after the callback has run through ProcResponseAfter, whether or not
		// the call failed, using the parsed add amounts; an amount of zero is passed as is.
		GParticleCamera.PlayGold(res.m_iAddGold, gp_pos);
		GParticleCamera.PlayCash(res.m_iAddCash, gp_pos);
		GParticleCamera.PlayEnergy(res.m_iAddEnergy, gp_pos);
	}

	/// <summary>
	/// Returns immediately; the request runs as a coroutine on this MonoBehaviour across frames,
	/// and the result arrives through func.
	/// </summary>
	public void SendRequest(FishingReqBattleReward req, FishingReqBattleReward.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	private IEnumerator SendAfter(FishingReqBattleGet req, FishingReqBattleGet.ResFunc func)
	{
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		yield return null;
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		// Friend hub UIDs are joined with commas, for example "11,22,33"; with no friends an empty
		// string is sent.
		string friend_hubuid_script = string.Empty;
		foreach (KeyValuePair<long, FriendV4Info> kv in UserInfo.MapFriendV4)
		{
			if (friend_hubuid_script != string.Empty)
			{
				friend_hubuid_script += ",";
			}
			friend_hubuid_script += kv.Key;
		}
		jreq.SetField("friend_hubuid_script", friend_hubuid_script);
		// The comparator returns 1 when a is not later than b, so later dates sort first. For
		// dates t1 < t2, comparing (t1, t2) gives 1 and t2 ends up ahead, so the cached script
		// lists newest battles first.
		UserInfo.ListFishingBattle.Sort((FishingBattleInfo a, FishingBattleInfo b) => (a.date != b.date) ? ((a.date <= b.date) ? 1 : (-1)) : 0);
		string cache_hubuid_script = string.Empty;
		foreach (FishingBattleInfo iter in UserInfo.ListFishingBattle)
		{
			if (cache_hubuid_script != string.Empty)
			{
				cache_hubuid_script += ",";
			}
			cache_hubuid_script += iter.hub_uid;
		}
		jreq.SetField("cache_reverse_hubuid_script", cache_hubuid_script);
		// These maps hold references to the cached entries taken before the lists are cleared
		// below, so entries the server asks to reuse can be put back. A duplicated hub UID keeps
		// its last entry.
		Dictionary<long, FishingBattleInfo> cacheReqBattleGet_Info = new Dictionary<long, FishingBattleInfo>();
		foreach (FishingBattleInfo iter in UserInfo.ListFishingBattle)
		{
			cacheReqBattleGet_Info[iter.hub_uid] = iter;
		}
		Dictionary<long, FishingBattleLog> cacheReqBattleGet_Log = new Dictionary<long, FishingBattleLog>();
		foreach (FishingBattleLog iter in UserInfo.ListFishingBattleLog)
		{
			cacheReqBattleGet_Log[iter.hub_uid] = iter;
		}
		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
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
		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResBattleGet res_err = req.NewRes;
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
		FishingResBattleGet res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;
		if (!res.IsReturnFail)
		{
			// Battles and logs from the reply are kept only for hub UIDs that IsFriendInGame
			// accepts; all others are dropped.
			UserInfo.ListFishingBattle.Clear();
			foreach (JSONObject jitem in safeList(jres["battle_list"]))
			{
				long friend_hubuid = jitem["hub_uid"].safeLong;
				if (!UserInfo.IsFriendInGame(friend_hubuid))
				{
					continue;
				}
				FishingBattleInfo info = new FishingBattleInfo();
				info.hub_uid = friend_hubuid;
				info.state = jitem["state"].safeInt;
				info.target_hubuid = jitem["target_hubuid"].safeLong;
				info.fish_id = jitem["fish_id"].safeStr;
				info.count = jitem["count"].safeInt;
				info.date = UnityUtil.GetLeftTimeDate(jitem["left_time"].safeInt);
				if (jitem.IsExists("equip"))
				{
					JSONObject jequip = jitem["equip"];
					info.rod_id = jequip["rod_id"].safeStr;
					info.rod_attr = jequip["rod_attr"].safeStr;
					info.rod_up = jequip["rod_up"].safeInt;
					info.rod_evo = jequip["rod_evo"].safeInt;
					info.reel_id = jequip["reel_id"].safeStr;
					info.reel_attr = jequip["reel_attr"].safeStr;
					info.reel_up = jequip["reel_up"].safeInt;
					info.reel_evo = jequip["reel_evo"].safeInt;
					info.line_id = jequip["line_id"].safeStr;
				}
				if (jitem.IsExists("equip2"))
				{
					JSONObject jequip2 = jitem["equip2"];
					// Sockets are rebuilt as three parallel lists per part; index i across the id,
					// attribute and grade lists describes the same socket.
					info.ClearSocketList();
					foreach (JSONObject item in safeList(jequip2["rod"]))
					{
						info.listRodSocketId.Add(item["item_id"].safeStr);
						info.listRodSocketAttr.Add(item["item_attr"].safeStr);
						info.listRodSocketGrade.Add(item["item_grade"].safeInt);
					}
					foreach (JSONObject item in safeList(jequip2["reel"]))
					{
						info.listReelSocketId.Add(item["item_id"].safeStr);
						info.listReelSocketAttr.Add(item["item_attr"].safeStr);
						info.listReelSocketGrade.Add(item["item_grade"].safeInt);
					}
				}
				UserInfo.ListFishingBattle.Add(info);
			}
			UserInfo.ListFishingBattleLog.Clear();
			foreach (JSONObject item in safeList(jres["battle_log_list"]))
			{
				long friend_hubuid = item["hub_uid"].safeLong;
				if (UserInfo.IsFriendInGame(friend_hubuid))
				{
					FishingBattleLog log = new FishingBattleLog();
					log.hub_uid = item["hub_uid"].safeLong;
					log.type = item["type"].safeInt;
					log.date = UnityUtil.GetLeftTimeDate(item["left_time"].safeInt);
					log.fish_id = item["fish_id"].safeStr;
					log.count = item["count"].safeInt;
					UserInfo.ListFishingBattleLog.Add(log);
				}
			}
			// For each hub UID in reuse_list, the cached battle and log are appended after the
			// server's own entries, so the newest-first order from the sort is not kept. Removing
			// a reused entry from its map stops a repeated UID from adding it twice.
			foreach (JSONObject jitem in safeList(jres["reuse_list"]))
			{
				long friend_hubuid = jitem.safeLong;
				if (cacheReqBattleGet_Info.ContainsKey(friend_hubuid))
				{
					FishingBattleInfo info = cacheReqBattleGet_Info[friend_hubuid];
					cacheReqBattleGet_Info.Remove(friend_hubuid);
					UserInfo.ListFishingBattle.Add(info);
					if (D.L)
					{
						Debug.LogError("reuse battle: " + friend_hubuid);
					}
				}
				if (cacheReqBattleGet_Log.ContainsKey(friend_hubuid))
				{
					FishingBattleLog log = cacheReqBattleGet_Log[friend_hubuid];
					cacheReqBattleGet_Log.Remove(friend_hubuid);
					UserInfo.ListFishingBattleLog.Add(log);
					if (D.L)
					{
						Debug.LogError("reuse battle_log: " + friend_hubuid);
					}
				}
			}
		}
		yield return StartCoroutine(ProcResponseAfter(res, jres, delegate
		{
			func(res);
		}));
	}

	public void SendRequest(FishingReqBattleGet req, FishingReqBattleGet.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	/// <summary>
	/// Starts the battle-try request as a coroutine and returns immediately; its result arrives
	/// through func.
	/// </summary>
	public void SendRequest(FishingReqBattleTry req, FishingReqBattleTry.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}
}
