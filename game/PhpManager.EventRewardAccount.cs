/*
 * Runs several game-server requests as coroutines on this MonoBehaviour, each in the same way:
 * show loading (and usually lock input), build a JSON object tagged with an "api" field, start
 * SendSeqAfter and poll a local flag until its callback delivers the raw reply, then parse
 * "result" and "res". A retry failure hands off to CheckRetryFailAfter without calling the
 * caller's callback. A failed EndWeb2 calls it at once with return code 200. Otherwise CheckReturn
 * and ProcWaitingAfter run before the typed response is filled, and ProcResponseAfter calls the
 * callback. The event-reward path also writes server totals, items and completion lists into
 * UserInfo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
internal partial class PhpManager : MonoBehaviour
{
    private IEnumerator SendAfter(FishingReqEventReward req, FishingReqEventReward.ResFunc func)
	{
		// Captured before any yield so the reward particles start where the player last touched,
		// not at some later input.
		Vector3 gp_pos = GParticleCamera.LastInputPosition;
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		// Waits one frame after the lock and loading overlay are requested, before the request is
		// built.
		yield return null;
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		jreq.SetField("event_id", req.m_strEventID);
		jreq.SetField("cash_price", req.m_iCashPrice);
		jreq.SetField("do_not_session_clear", req.m_bDoNotSessionClear);
		// Quest types 11, 12 and 13 map to daily_quest_no 1, 2 and 3 (type 12 sends 2); any other
		// quest type sends no daily_quest_no field.
		if (GameData.IsQuest(req.m_strEventID))
		{
			QuestData daily_quest = GameData.GetQuest(req.m_strEventID);
			if (daily_quest.m_iType == 11)
			{
				jreq.SetField("daily_quest_no", 1);
			}
			else if (daily_quest.m_iType == 12)
			{
				jreq.SetField("daily_quest_no", 2);
			}
			else if (daily_quest.m_iType == 13)
			{
				jreq.SetField("daily_quest_no", 3);
			}
		}
		// Runs to completion first, so anything SetUserItemListAfter puts into jreq goes out with
		// the request.
		yield return StartCoroutine(SetUserItemListAfter(jreq));
		string webres = null;
		bool snding = true;
		// The callback stores the reply and clears snding; the loop below polls once per frame and
		// never ends if the callback never runs.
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
		// Checked before parsing; on this path func is never called.
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}
		// A transport failure reports code 200 to the caller and skips CheckReturn,
		// ProcWaitingAfter and ProcResponseAfter.
		if (!EndWeb2(webres, out string webtext))
		{
			FishingResEventReward res_err = req.NewRes;
			res_err.m_iReturnCode = 200;
			func(res_err);
			yield break;
		}
		JSONObject json = new JSONObject(webtext);
		JSONObject jresult = json["result"];
		JSONObject jres = json["res"];
		// Stays -1 when the result carries no "code" field.
		int code = -1;
		if (jresult.IsExists("code"))
		{
			code = jresult["code"].safeInt;
		}
		string message = jresult["message"].safeStr;
		CheckReturn(req, code, message);
		yield return StartCoroutine(ProcWaitingAfter(jres));
		FishingResEventReward res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;
		res.m_bNewMail = jres["new_mail"].safeBool;
		res.m_bChangeUser = jres["change_user"].safeBool;
		// These are absolute totals, applied to UserInfo only when the server sets change_user.
		int iExp = jres["exp"].safeInt;
		int iGold = jres["gold"].safeInt;
		int iCash = jres["cash"].safeInt;
		int iGachaTicket = jres["gacha_ticket"].safeInt;
		int iGachaGoldTicket = jres["gacha_gold_ticket"].safeInt;
		int iGachaCashTicket = jres["gacha_cash_ticket"].safeInt;
		int iPearlFlour = jres["pearl_flour"].safeInt;
		// The add amounts are kept in locals as well, because the particles below play them
		// whether or not the request failed.
		int iAddGold = (res.m_iAddGold = jres["add_gold"].safeInt);
		int iAddCash = (res.m_iAddCash = jres["add_cash"].safeInt);
		int iAddExp = (res.m_iAddExp = jres["add_exp"].safeInt);
		res.m_iAddGachaTicket = jres["add_gacha_ticket"].safeInt;
		res.m_iAddGachaGoldTicket = jres["add_gacha_gold_ticket"].safeInt;
		res.m_iAddGachaCashTicket = jres["add_gacha_cash_ticket"].safeInt;
		res.m_iAddPearlFlour = jres["add_pearl_flour"].safeInt;
		if (!res.IsReturnFail)
		{
			if (res.m_bChangeUser)
			{
				UserInfo.Data.m_iExp = iExp;
				UserInfo.Data.m_iGold = iGold;
				UserInfo.Data.m_iCash = iCash;
				UserInfo.Data.m_iGachaTicket = iGachaTicket;
				UserInfo.Data.m_iGachaGoldTicket = iGachaGoldTicket;
				UserInfo.Data.m_iGachaCashTicket = iGachaCashTicket;
				UserInfo.SetPearlFlour(iPearlFlour);
			}
			if (res.m_bNewMail)
			{
				UserInfo.IsMailExists = true;
			}
			// When this returns true, m_bNewMail is cleared, so the mail popup further down is
			// skipped; IsMailExists has already been set and stays true.
			if (ProcRewardLevelUp(jres))
			{
				res.m_bNewMail = false;
			}
			// Only an OBJECT value counts as a new item; if update_item is also present, its item
			// overwrites m_NewItem.
			JSONObject jitem = jres["new_item"];
			if (jitem.type == JSONObject.Type.OBJECT)
			{
				FishingItem item = new FishingItem();
				item.m_nItemUID = jitem["uid"].safeLong;
				item.m_strItemID = jitem["id"].safeStr;
				item.m_iCount = jitem["count"].safeInt;
				item.m_strAttr = jitem["attr"].safeStr;
				item.m_iUpgrade = jitem["upgrade"].safeInt;
				UserInfo.Instance.AddItem(item);
				res.m_NewItem.Set(item);
			}
			jitem = jres["update_item"];
			if (jitem.type == JSONObject.Type.OBJECT)
			{
				long nItemUID = jitem["uid"].safeLong;
				int iCount = jitem["count"].safeInt;
				FishingItem updatedItem = UserInfo.Instance.GetItem(nItemUID);
				// An unknown uid is only logged, and only when D.L is set; the response then
				// carries no updated item.
				if (updatedItem == null)
				{
					if (D.L)
					{
						Debug.LogError("item is not exists, uid=" + nItemUID);
					}
				}
				else
				{
					updatedItem.m_iCount = iCount;
					res.m_NewItem.Set(updatedItem);
				}
			}
			bool insert_event = jres["insert_event"].safeBool;
			bool insert_achievement = jres["insert_achievement"].safeBool;
			bool insert_fishbook = jres["insert_fishbook"].safeBool;
			bool change_quest = jres["change_quest"].safeBool;
			string change_quest_map_id = jres["change_quest_map_id"].safeStr;
			string change_quest_next_id = jres["change_quest_next_id"].safeStr;
			if (insert_event)
			{
				FishingKeyValue eventComplete = new FishingKeyValue();
				eventComplete.m_strID = req.m_strEventID;
				eventComplete.m_strValue = UnityUtil.GetLeftTimeDateStr(0);
				UserInfo.Data.m_listEventComplete.Add(eventComplete);
				// The achievement entry below is not saved here; it relies on the SaveNow at the
				// end, which runs on this success path.
				UserInfo.Save();
			}
			if (insert_achievement)
			{
				FishingKeyValue achievementComplete = new FishingKeyValue();
				achievementComplete.m_strID = req.m_strEventID;
				UserInfo.Data.m_listAchievementComplete.Add(achievementComplete);
			}
			if (insert_fishbook)
			{
				FishingKeyValue fishbookEntry = new FishingKeyValue();
				fishbookEntry.m_strID = req.m_strEventID;
				UserInfo.Data.m_listFishbook.Add(fishbookEntry);
				UserInfo.Save();
			}
			// change_quest only compares the client's quest data with the server's ids and logs
			// mismatches; no local quest state changes.
			if (change_quest)
			{
				QuestData data = GameData.GetQuest(req.m_strEventID);
				if (data.m_strMap != change_quest_map_id && D.L)
				{
					Debug.LogError("quest: map_id is not same: client=" + data.m_strMap + ", server=" + change_quest_map_id);
				}
				if (data.m_strNextQuestID != change_quest_next_id && D.L)
				{
					Debug.LogError("quest: next_id is not same: client=" + data.m_strNextQuestID + ", server=" + change_quest_next_id);
				}
			}
			if (res.m_bNewMail)
			{
				string strNewMailKeyword = string.Empty;
				// Keyword priority is the tutorial event ID first, then fishbook, achievement,
				// quest; with none of them the generic mail popup is shown.
				if (req.m_strEventID == "EV_TUT_C_A")
				{
					strNewMailKeyword = "#Error_NewMail_Tutorial";
				}
				else if (insert_fishbook)
				{
					strNewMailKeyword = "#Error_NewMail_FishBook";
				}
				else if (insert_achievement)
				{
					strNewMailKeyword = "#Error_NewMail_Achievement";
				}
				else if (change_quest)
				{
					strNewMailKeyword = "#Error_NewMail_Quest";
				}
				if (strNewMailKeyword != string.Empty)
				{
					PopupCamera.InstantiateSendItemByMailKeyword(strNewMailKeyword);
				}
				else
				{
					PopupCamera.InstantiateSendItemByMail();
				}
			}
		}
		else if (res.m_iReturnCode == -4)
		{
			// Per the log below, this code means the event was already complete, so it is recorded
			// locally once, skipping duplicates by event ID.
			bool found = false;
			foreach (FishingKeyValue entry in UserInfo.Data.m_listEventComplete)
			{
				if (entry.m_strID != req.m_strEventID)
				{
					continue;
				}
				found = true;
				break;
			}
			if (!found)
			{
				FishingKeyValue eventComplete = new FishingKeyValue();
				eventComplete.m_strID = req.m_strEventID;
				eventComplete.m_strValue = UnityUtil.GetLeftTimeDateStr(0);
				UserInfo.Data.m_listEventComplete.Add(eventComplete);
				if (D.L)
				{
					Debug.Log("ReqEventReward: already complete, id=" + req.m_strEventID);
				}
				UserInfo.Save();
			}
		}
		// Read even when the request failed, so energy can change on either path.
		bool bChangeLevel = jres["change_level"].safeBool;
		if (bChangeLevel)
		{
			UserInfo.Data.m_iEnergy = jres["energy"].safeInt;
			if (jres.IsExists("max_energy"))
			{
				int iEnergyMax = jres["max_energy"].safeInt;
				UserInfo.FullEnergy = iEnergyMax;
			}
		}
		GParticleCamera.PlayGold(iAddGold, gp_pos);
		GParticleCamera.PlayCash(iAddCash, gp_pos);
		GParticleCamera.PlayExp(iAddExp, gp_pos);
		// The caller's func runs inside ProcResponseAfter, so it sees UserInfo already updated
		// above.
		yield return StartCoroutine(ProcResponseAfter(res, jres, delegate
		{
			func(res);
		}));
		if (bChangeLevel)
		{
			// Refreshed only after the callback has run.
			GParticleCamera.RefreshTopbarEnergy();
		}
		if (!res.IsReturnFail)
		{
			// Only successful responses trigger an immediate save.
			UserInfo.SaveNow();
		}
	}

	/// <summary>
	/// Runs the GTP send as a coroutine on this component and returns at once; the result arrives
	/// through func.
	/// </summary>
	public void SendRequest(FishingReqGTP req, FishingReqGTP.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	private IEnumerator SendAfter(FishingReqGTP req, FishingReqGTP.ResFunc func)
	{
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		yield return null;
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		jreq.SetField("candidate_hub_uid", req.m_nCandidateHubUID);
		jreq.SetField("overwrite", req.m_bOverwrite);
		jreq.SetField("useold", req.m_bUseOld);
		jreq.SetField("hub_did", Hub2Manager.Instance.did);
		// game_index and hub_testaccount are fixed values; only the hub UID, overwrite and useold
		// flags, and the GTP JSON come from the request.
		jreq.SetField("game_index", "2414");
		jreq.SetField("hub_testaccount", false);
		jreq.SetField("hive_gtp", req.m_jsonHiveGTP);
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
		// As with event rewards, a transport failure reports code 200 and skips response
		// processing.
		if (!EndWeb2(webres, out string webtext))
		{
			FishingResGTP res_err = req.NewRes;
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
		FishingResGTP res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;
		// The candidate values are read under the "cadidate_" keys, so the server reply must use
		// that exact spelling.
		res.m_iCandidateGold = jres["cadidate_gold"].safeInt;
		res.m_iCandidateCash = jres["cadidate_cash"].safeInt;
		res.m_iCandidateLevel = jres["cadidate_level"].safeInt;
		yield return StartCoroutine(ProcResponseAfter(res, jres, delegate
		{
			func(res);
		}));
	}

	/// <summary>
	/// Runs the game-reset send as a coroutine; the callback is the only way the caller learns the
	/// outcome.
	/// </summary>
	public void SendRequest(FishingReqGameReset req, FishingReqGameReset.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	private IEnumerator SendAfter(FishingReqGameReset req, FishingReqGameReset.ResFunc func)
	{
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		yield return null;
		JSONObject jreq = JSONObject.obj;
		// The reset request carries nothing but its api name.
		jreq.SetField("api", req.ToString());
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
		// A transport failure reports code 200 without CheckReturn or response processing.
		if (!EndWeb2(webres, out string webtext))
		{
			FishingResGameReset res_err = req.NewRes;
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
		FishingResGameReset res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;
		yield return StartCoroutine(ProcResponseAfter(res, jres, delegate
		{
			func(res);
		}));
	}

	/// <summary>
	/// Runs the check send as a coroutine; the callback delivers the result.
	/// </summary>
	public void SendRequest(FishingReqCheck req, FishingReqCheck.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	private IEnumerator SendAfter(FishingReqCheck req, FishingReqCheck.ResFunc func)
	{
		// Unlike the other requests here, this one shows loading but never locks input, so the
		// player can still interact while it is in flight.
		PluginManager.Instance.ShowLoading();
		yield return null;
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		jreq.SetField("action", req.m_strAction);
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
		PluginManager.Instance.HideLoading();
		// A retry failure leaves the caller's func uncalled, the same as in the other requests.
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}
		if (!EndWeb2(webres, out string webtext))
		{
			FishingResCheck res_err = req.NewRes;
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
		FishingResCheck res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;
		yield return StartCoroutine(ProcResponseAfter(res, jres, delegate
		{
			func(res);
		}));
	}

	/// <summary>
	/// Starts the SyncLive send coroutine on this component and returns immediately.
	/// </summary>
	public void SendRequest(FishingReqSyncLive req, FishingReqSyncLive.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

}
