/*
 * Sends guild requests to the server and applies the replies to shared client state. Each public
 * SendRequest returns at once and starts a SendAfter coroutine, which builds a JSON request whose
 * "api" key comes from req.ToString(), then waits frame by frame for SendSeqAfter to return the
 * raw reply. The reply then goes through CheckRetryFail, EndWeb2 and CheckReturn before req.NewRes
 * builds the typed response. On success, the coroutine writes into GuildInfo and UserInfo first,
 * so state is already updated when ProcResponseAfter finally calls the caller's func. Some
 * handlers also play GParticleCamera effects at the input position captured before the request was
 * sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal partial class PhpManager
{
	/// <summary>
	/// Sends every editable guild setting from req in one request; on a non-failing return code,
	/// guild_data replaces the local guild through GuildInfo.SetData before func runs, so the
	/// callback already sees the new settings.
	/// </summary>
	private IEnumerator SendAfter(FishingReqGuildChangeInfo req, FishingReqGuildChangeInfo.ResFunc func)
	{
		JSONObject jreq = JSONObject.obj;

		jreq.SetField("api", req.ToString());
		jreq.SetField("info", req.m_strInfo);
		jreq.SetField("icon", req.m_strIcon);
		jreq.SetField("lang", req.m_iLanguageCode);
		jreq.SetField("rule", req.m_iRule);
		jreq.SetField("zone", req.m_iZone);
		jreq.SetField("is_private", req.m_bPrivate);
		jreq.SetField("join_free", req.m_iJoinFree);

		// webres and snding are captured by the callback closure, and the loop below yields one
		// frame at a time until the callback clears snding, so the rest of the coroutine only runs
		// after SendSeqAfter has handed over the reply string.
		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
		{
			webres = webres1;
			snding = false;
		}));
		while (snding)
			yield return null;

		// 리트라이
		if (CheckRetryFail())
		{
			// This path ends the coroutine without calling func, so the caller never receives a
			// response object for this request.
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		// When EndWeb2 returns false, nothing is parsed, CheckReturn and ProcResponseAfter are
		// skipped, and func gets a bare response from req.NewRes carrying return code 200.
		if (EndWeb2(webres, out webtext) == false)
		{
			FishingResGuildChangeInfo res_err = req.NewRes;	// 에러여도 리플렉션 가능
			res_err.m_iReturnCode = 200;
			// 에러 루틴
			func(res_err);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];

			// A reply without result.code keeps -1 here, and that -1 is what ends up in
			// res.m_iReturnCode.
			int code = -1;
			if (jresult.IsExists("code"))
				code = jresult["code"].safeInt;
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);
			FishingResGuildChangeInfo res = req.NewRes;
			// SetCommonRes fills the shared fields from res first; m_iReturnCode is assigned
			// afterwards, so the parsed code wins over anything SetCommonRes set.
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;

			JSONObject jguild = jres["guild_data"];
			if(res.IsReturnFail == false)
			{
				GuildInfo.SetData(jguild);
			}

			// func is wrapped in the delegate that ProcResponseAfter calls, and this coroutine
			// waits for that step to finish, so common reply handling always precedes the caller's
			// callback.
			yield return StartCoroutine(ProcResponseAfter(res, jres, delegate {
				func(res);
			}));
		}
	}

	/// <summary>
	/// Returns before the server replies; the result arrives through func on a later frame.
	/// </summary>
	public void SendRequest(FishingReqGuildInvite req, FishingReqGuildInvite.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	/// <summary>
	/// Invites the user identified by m_nTargetHubUID and refreshes the invited-user list from the
	/// reply.
	/// </summary>
	private IEnumerator SendAfter(FishingReqGuildInvite req, FishingReqGuildInvite.ResFunc func)
	{
		JSONObject jreq = JSONObject.obj;

		jreq.SetField("api", req.ToString());
		jreq.SetField("target_hub_uid", req.m_nTargetHubUID);

		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
		{
			webres = webres1;
			snding = false;
		}));
		while (snding)
			yield return null;

		// 리트라이
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (EndWeb2(webres, out webtext) == false)
		{
			FishingResGuildInvite res_err = req.NewRes;	// 에러여도 리플렉션 가능
			res_err.m_iReturnCode = 200;
			// 에러 루틴
			func(res_err);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];

			int code = -1;
			if (jresult.IsExists("code"))
				code = jresult["code"].safeInt;
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);
			FishingResGuildInvite res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;

			// The invited list is applied whatever the return code is, unlike most guild state in
			// this class, which is only touched on success.
			JSONObject jinvite = jres["invited_user_list"];
			GuildInfo.SetInvitedUsers(jinvite);

			// On a failed invite whose reply still carries member_list, the whole res object is
			// passed to JSONtoGuild to refresh the loaded guild; a null GuildInfo.Data skips this.
			if (res.IsReturnFail == true && jres.IsExists("member_list") == true && GuildInfo.Data != null)
			{
				GuildInfo.JSONtoGuild(GuildInfo.Data, jres);
			}

			yield return StartCoroutine(ProcResponseAfter(res, jres, delegate {
				func(res);
			}));
		}
	}

	public void SendRequest(FishingReqGuildInviteDelete req, FishingReqGuildInviteDelete.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	/// <summary>
	/// Sends only the invite uid; no local state is changed here, and the reply goes straight
	/// through ProcResponseAfter to func.
	/// </summary>
	private IEnumerator SendAfter(FishingReqGuildInviteDelete req, FishingReqGuildInviteDelete.ResFunc func)
	{
		JSONObject jreq = JSONObject.obj;

		jreq.SetField("api", req.ToString());
		jreq.SetField("guild_invite_uid", req.m_nGuildInviteUID);

		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
		{
			webres = webres1;
			snding = false;
		}));
		while (snding)
			yield return null;

		// 리트라이
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (EndWeb2(webres, out webtext) == false)
		{
			FishingResGuildInviteDelete res_err = req.NewRes;	// 에러여도 리플렉션 가능
			res_err.m_iReturnCode = 200;
			// 에러 루틴
			func(res_err);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];

			int code = -1;
			if (jresult.IsExists("code"))
				code = jresult["code"].safeInt;
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);
			FishingResGuildInviteDelete res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;

			yield return StartCoroutine(ProcResponseAfter(res, jres, delegate {
				func(res);
			}));
		}
	}

	public void SendRequest(FishingReqGuildSellAquaFish req, FishingReqGuildSellAquaFish.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	/// <summary>
	/// Captures the input position before any yield, so the gold and point effects start where the
	/// user tapped when the request was made, not where they touch while waiting.
	/// </summary>
	private IEnumerator SendAfter(FishingReqGuildSellAquaFish req, FishingReqGuildSellAquaFish.ResFunc func)
	{
		// Preview 1.0
		Vector3 gp_pos = GParticleCamera.LastInputPosition;

		JSONObject jreq = JSONObject.obj;

		jreq.SetField("api", req.ToString());
		// Reads GuildInfo.Data directly, so a guild must already be loaded before this request is
		// sent.
		jreq.SetField("guild_uid", GuildInfo.Data.m_nGuildUID);
		jreq.SetField("aqua_id", req.m_strAquaID);
		jreq.SetField("aquafish_uid", req.m_nAquaFishUID);
		jreq.SetField("max_fish_only", true);

		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
		{
			webres = webres1;
			snding = false;
		}));
		while (snding)
			yield return null;

		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (EndWeb2(webres, out webtext) == false)
		{
			FishingResGuildSellAquaFish res_err = req.NewRes;	// 에러여도 리플렉션 가능
			res_err.m_iReturnCode = 200;
			// 에러 루틴
			func(res_err);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];

			int code = -1;
			if (jresult.IsExists("code"))
				code = jresult["code"].safeInt;
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);
			FishingResGuildSellAquaFish res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;

			if (res.IsReturnFail == false)
			{
				// Copies the server's totals and increments onto res for the callback; the same
				// values are written into GuildInfo and UserInfo further down.
				res.m_nGuildGold = jres["guild_gold"].safeLong;
				res.m_iAddGuildGold = jres["donate_gold"].safeInt;
				res.m_iGuildPoint = jres["guild_point"].safeInt;
				res.m_iAddGuildPoint = jres["add_guild_point"].safeInt;

				// For each sold uid, the guild aquariums are scanned and the first fish with that
				// uid is moved from its aquarium into res.m_listSellAquaFish; uids with no match
				// are skipped.
				foreach (JSONObject juid in safeList(jres["sellfish_list"]))
				{
					long aquafish_uid = juid.safeLong;
					foreach (FishingAquarium aqua in UserInfo.Data.m_listAquariumGuild)
					{
						bool found = false;
						foreach (FishingAquaFish aquafish in aqua.m_listAquaFish)
						{
							if (aquafish_uid == aquafish.m_nAquaFishUID)
							{
								found = true;
								// The break right after Remove ends the enumeration of
								// m_listAquaFish before its next MoveNext, which would otherwise
								// throw because the list was modified.
								aqua.m_listAquaFish.Remove(aquafish);
								res.m_listSellAquaFish.Add(aquafish);
								break;
							}
						}
						// Stops scanning the remaining aquariums once the uid is matched, so each
						// listed uid removes at most one fish.
						if (found)
							break;
					}
				}

				// 길드정보도 갱신해주자
				if(GuildInfo.Data != null)
				{
					GuildInfo.Data.m_nGold = jres["guild_gold"].safeLong;
					GuildInfo.Data.m_nExp = jres["guild_exp"].safeLong;

					// Refreshes only the current user's member entry, keyed by UserInfo.HubUID,
					// from guild_member.
					GuildInfo.UpdateMember(UserInfo.HubUID, jres["guild_member"]);
				}

				// Preview 1.0
				UserInfo.Data.m_iGuildPoint = jres["guild_point"].safeInt;
				long nAddGuildGold = jres["donate_gold"].safeLong;
				int iAddGuildPoint = jres["add_guild_point"].safeInt;
				// Here the effects play before func is called, whereas the shop, unlock and buff
				// handlers play theirs after the callback.
				GParticleCamera.PlayGuildGold(nAddGuildGold, gp_pos);
				GParticleCamera.PlayGuildPoint(iAddGuildPoint, gp_pos);
			}

			yield return StartCoroutine(ProcResponseAfter(res, jres, delegate {
				func(res);
			}));
		}
	}

	public void SendRequest(FishingReqGuildLog req, FishingReqGuildLog.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	/// <summary>
	/// Fetches the guild log, resolves a display name for each entry's hub uid through Hub2Manager,
	/// and rebuilds the guild's three log lists.
	/// </summary>
	private IEnumerator SendAfter(FishingReqGuildLog req, FishingReqGuildLog.ResFunc func)
	{
		JSONObject jreq = JSONObject.obj;

		jreq.SetField("api", req.ToString());
		jreq.SetField("guild_uid", req.m_nGuildUID);

		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
		{
			webres = webres1;
			snding = false;
		}));
		while (snding)
			yield return null;

		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (EndWeb2(webres, out webtext) == false)
		{
			FishingResGuildLog res_err = req.NewRes;	// 에러여도 리플렉션 가능
			res_err.m_iReturnCode = 200;
			// 에러 루틴
			func(res_err);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];

			int code = -1;
			if (jresult.IsExists("code"))
				code = jresult["code"].safeInt;
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);
			FishingResGuildLog res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;

			if (res.IsReturnFail == false)
			{
				List<long> listHubUID = new List<long>();

				foreach (JSONObject jitem in jres["guild_log"].list)
				{
					FishingGuildLogInfo loginfo = new FishingGuildLogInfo();

					loginfo.m_nUserUID = jitem["user_uid"].safeLong;
					loginfo.m_nGuildUID = jitem["guild_uid"].safeLong;
					loginfo.m_nHubUID = jitem["hub_uid"].safeLong;
					loginfo.m_iActionID = jitem["action_id"].safeInt;
					loginfo.m_iOption1 = jitem["opt1"].safeInt;
					loginfo.m_iOption2 = jitem["opt2"].safeInt;
					loginfo.m_strOption3 = jitem["opt3"].safeStr;

					loginfo.m_iLeftTime = jitem["left_time"].safeInt;

					res.m_listGuildLogInfo.Add(loginfo);

					// One hub uid is collected per log entry, repeats included, for the batch name
					// lookup below.
					listHubUID.Add(loginfo.m_nHubUID);
				}

				// The callback sets idok whether or not the lookup succeeded, so the coroutine
				// always continues and names are read afterwards with GetHub2DisplayName.
				bool idok = false;
				Hub2Manager.Instance.Request_users(listHubUID, delegate(bool a, Dictionary<long, Hub2UserInfo> b) { idok = true; });
				while (!idok)
					yield return null;

				// 길드정보도 갱신해주자
				if (GuildInfo.Data != null)
				{
					// All three lists are cleared before refilling, so each fetch replaces the
					// previous log instead of appending to it.
					GuildInfo.Data.m_listGuildLogInfoAll.Clear();
					GuildInfo.Data.m_listGuildLogInfoNormal.Clear();
					GuildInfo.Data.m_listGuildLogInfoStorage.Clear();

					foreach (FishingGuildLogInfo loginfo in res.m_listGuildLogInfo)
					{
						// m_strHubID is filled only inside this branch; when GuildInfo.Data is
						// null, entries in res keep no display name.
						loginfo.m_strHubID = Hub2Manager.Instance.GetHub2DisplayName(loginfo.m_nHubUID);

						GuildInfo.Data.m_listGuildLogInfoAll.Add(loginfo);

						// Every entry goes to the All list, and action id 4 decides between the
						// other two: for ids 1, 4, 4 that gives All 3, Storage 2 and Normal 1.
						if (loginfo.m_iActionID == 4)
							GuildInfo.Data.m_listGuildLogInfoStorage.Add(loginfo);
						else
							GuildInfo.Data.m_listGuildLogInfoNormal.Add(loginfo);
					}

				}
			}
			yield return StartCoroutine(ProcResponseAfter(res, jres, delegate {
				func(res);
			}));
		}
	}

	/// <summary>
	/// Forwards to the five-argument overload below, which starts the same SendAfter coroutine as
	/// the two-argument SendRequest.
	/// </summary>
	public void SendRequestBuyGuildItem(string title, string msg_custom, PhpManager.DelegatePacketCancel delCancel, FishingReqGuildShopBuy req, FishingReqGuildShopBuy.ResFunc func)
	{
		SendRequest(req, func, delCancel, msg_custom, title);
	}

	void SendRequest(FishingReqGuildShopBuy req, FishingReqGuildShopBuy.ResFunc func, PhpManager.DelegatePacketCancel delCancel, string msg_custom, string title)
	{
		StartCoroutine(SendAfter(req, func));
	}

	public void SendRequest(FishingReqGuildShopBuy req, FishingReqGuildShopBuy.ResFunc func)
	{
        StartCoroutine(SendAfter(req, func));
	}

	/// <summary>
	/// Locks input and shows the loading indicator for the whole network wait, then one frame is
	/// yielded before the request is built.
	/// </summary>
	private IEnumerator SendAfter(FishingReqGuildShopBuy req, FishingReqGuildShopBuy.ResFunc func)
	{
		// Preview 1.0
		Vector3 gp_pos = GParticleCamera.LastInputPosition;
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		yield return null;

		JSONObject jreq = JSONObject.obj;

		jreq.SetField("api", req.ToString());
		jreq.SetField("user_uid", UserInfo.UserUID);
		jreq.SetField("buy_item_id", req.m_strItemID);
		jreq.SetField("buy_guild_point", req.m_iPointPrice);

		// 인벤토리 목록
		StartCoroutine(SetUserItemListAfter(jreq));

		// 재료 목록
		StartCoroutine(SetUserMaterialListAfter(jreq));

		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
		{
			webres = webres1;
			snding = false;
		}));
		while (snding)
			yield return null;

		// Unlocks before the retry check, so the early yield break below also leaves input
		// unlocked and the loading indicator hidden.
		UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();

        // 리트라이
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (EndWeb2(webres, out webtext) == false)
		{
			FishingResGuildShopBuy res_err = req.NewRes;	// 에러여도 리플렉션 가능
			res_err.m_iReturnCode = 200;
			// 에러 루틴
			func(res_err);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];

			int code = -1;
			if (jresult.IsExists("code"))
				code = jresult["code"].safeInt;
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);

			// Preview 1.0
			yield return StartCoroutine(ProcWaitingAfter(jres));

			// The response object is built only after ProcWaitingAfter(jres) has completed.
			FishingResGuildShopBuy res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;
			// This item id is reused below as the keyword for the new-mail popup.
			res.m_strItemID = jres["item_id"].safeStr;

			// Preview 1.0
			int iAddEnergy = 0;
			// The add amounts stay 0 unless the purchase succeeds, and they are read only by the
			// effects after func.
			int iAddCash = 0;
			int iAddGold = 0;
			int iAddPoint = 0;

			if (res.IsReturnFail == false)
			{
				// Currency and ticket counts are replaced with the server's absolute values, not
				// adjusted by deltas.
				UserInfo.Data.m_iCash = jres["cash"].safeInt;
				UserInfo.Data.m_iGold = jres["gold"].safeInt;
				UserInfo.Data.m_iGachaTicket = jres["gacha"].safeInt;
				UserInfo.Data.m_iGachaGoldTicket = jres["gacha_gold"].safeInt;
				UserInfo.Data.m_iGachaCashTicket = jres["gacha_cash"].safeInt;
				UserInfo.Data.m_iGachaGoldPearlTicket = jres["gacha_pearl_normal"].safeInt;
				UserInfo.Data.m_iGachaCashPearlTicket = jres["gacha_pearl_premium"].safeInt;
				UserInfo.Data.m_iPearlPoint = jres["pearl_point"].safeInt;
				UserInfo.SetPearlFlour(jres["pearl_flour"].safeInt);

				// 구매 후 길드포인트
				UserInfo.Data.m_iGuildPoint = jres["guild_point"].safeInt;

				// 구매 전 길드포인트
				res.m_iBeforeGuildPoint = jres["before_guild_point"].safeInt;

				// Preview 1.0
				iAddEnergy = jres["add_energy"].safeInt;
				iAddCash = jres["add_cash"].safeInt;
				iAddGold = jres["add_gold"].safeInt;
				iAddPoint = jres["add_guild_point"].safeInt;

				int iEnergy = jres["energy"].safeInt;
				int iEnergySecond = jres["energy_left_time"].safeInt;
				UserInfo.Data.m_iEnergy = iEnergy;
				// SetEnergyData receives the seconds left from energy_left_time, and the top bar
				// is refreshed right after, once m_iEnergy is already set.
				UserInfo.Instance.SetEnergyData(iEnergySecond);
				GParticleCamera.RefreshTopbarEnergy();

				foreach (JSONObject jcycle in safeList(jres["cycle_item_list"]))
				{
					LimitedItemInfo.SetData(jcycle);
				}

				foreach (JSONObject jitem in safeList(jres["picked_item_list"]))
				{
					FishingItem item = new FishingItem();

					item.m_nItemUID = jitem["uid"].safeLong;
					item.m_strItemID = jitem["id"].safeStr;
					item.m_iCount = jitem["count"].safeInt;
					item.m_strAttr = jitem["attr"].safeStr;
					item.m_iUpgrade = jitem["upgrade"].safeInt;
					res.m_listPickedItem.Add(item);

					string strAction = jitem["action"].safeStr;
					// Each picked item overwrites m_bUpdateAction, so it reflects only the last
					// item: actions "update" then "insert" leave it false.
					if (string.Compare(strAction, "update") == 0)
						res.m_bUpdateAction = true;
					else
						res.m_bUpdateAction = false;

					// Merges each picked item into the inventory: an unknown uid is added as a new
					// item with upgrade 0, and a known uid only has its count replaced with the
					// server's count.
					FishingItem fitem = UserInfo.Instance.GetItem(item.m_nItemUID);
					if (fitem == null)
					{
						fitem = new FishingItem();

						fitem.m_nItemUID = item.m_nItemUID;
						fitem.m_strItemID = item.m_strItemID;
						fitem.m_iCount = item.m_iCount;
						fitem.m_strAttr = item.m_strAttr;
						fitem.m_iUpgrade = 0;

						if (D.L) Debug.LogError("Append item : " + res.m_strItemID);
						UserInfo.Instance.AddItem(fitem);
					}
					else
					{
						fitem.m_iCount = item.m_iCount;
					}

				}

				// 우편함 새로운 아이템 확인
				bool bNewMail = jres["new_mail"].safeBool;
				// The mail flag is raised only when new_mail is true and the user had none, while
				// the keyword popup is shown on every purchase that reports new mail.
				if (bNewMail)
				{
					if (UserInfo.IsMailExists == false)
					{
						UserInfo.IsMailExists = bNewMail;
					}
					string strNewMailTag = res.m_strItemID;
					PopupCamera.InstantiateSendItemByMailKeyword(strNewMailTag);
				}
			}

			yield return StartCoroutine(ProcResponseAfter(res, jres, delegate {
				func(res);
			}));

			// Preview 1.0
			if (res.IsReturnFail == false)
			{
				// The guild point effect plays twice, first the negative price and then the gain:
				// a price of 300 with add_guild_point 50 plays -300 and then +50.
				GParticleCamera.PlayEnergy(iAddEnergy, gp_pos);
				GParticleCamera.PlayGold(iAddGold, gp_pos);
				GParticleCamera.PlayCash(iAddCash, gp_pos);
				GParticleCamera.PlayGuildPoint(-req.m_iPointPrice, gp_pos);
				GParticleCamera.PlayGuildPoint(iAddPoint, gp_pos);
			}
		}
	}

	public void SendRequest(FishingReqGuildUnlockLevel req, FishingReqGuildUnlockLevel.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	/// <summary>
	/// Same lock, send, unlock and retry order as the shop purchase, followed by replacing the
	/// guild from guild_data on success.
	/// </summary>
	private IEnumerator SendAfter(FishingReqGuildUnlockLevel req, FishingReqGuildUnlockLevel.ResFunc func)
	{
		Vector3 gp_pos = GParticleCamera.LastInputPosition;

		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		yield return null;

		JSONObject jreq = JSONObject.obj;

		jreq.SetField("api", req.ToString());
		jreq.SetField("user_uid", UserInfo.UserUID);
		jreq.SetField("unlock_level", req.m_iUnlockLevel);
		jreq.SetField("unlock_price", req.m_iUnlockPrice);

		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
		{
			webres = webres1;
			snding = false;
		}));
		while (snding)
			yield return null;

		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();

		// 리트라이
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (EndWeb2(webres, out webtext) == false)
		{
			FishingResGuildUnlockLevel res_err = req.NewRes;	// 에러여도 리플렉션 가능
			res_err.m_iReturnCode = 200;
			// 에러 루틴
			func(res_err);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];

			int code = -1;
			if (jresult.IsExists("code"))
				code = jresult["code"].safeInt;
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);

			yield return StartCoroutine(ProcWaitingAfter(jres));

			FishingResGuildUnlockLevel res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;

			if (res.IsReturnFail == false)
			{
				// JSONtoGuild overwrites the current GuildInfo.Data from guild_data before the
				// guild uid is synced below.
				JSONObject jguild = jres["guild_data"];
				// 길드해제 정보 갱신
				GuildInfo.JSONtoGuild(GuildInfo.Data, jguild);

				if (GuildInfo.Data != null)
				{
					// GuildInfo.GuildUID mirrors the loaded guild and falls back to 0L when
					// GuildInfo.Data is null.
					GuildInfo.GuildUID = GuildInfo.Data.m_nGuildUID;
				}
				else
				{
					GuildInfo.GuildUID = 0L;
				}

				// Buff state is refreshed only after the guild data has been replaced, so it reads
				// the unlocked level.
				GuildInfo.RefreshBuffNew();

			}
			yield return StartCoroutine(ProcResponseAfter(res, jres, delegate {
				func(res);
			}));

			// Preview 1.0
			if (res.IsReturnFail == false)
			{
				// Plays the spent unlock price as a negative guild gold effect after func: a price
				// of 500 plays -500.
				GParticleCamera.PlayGuildGold(-req.m_iUnlockPrice, gp_pos);
			}
		}
	}

	public void SendRequest(FishingReqGuildBuffBuy req, FishingReqGuildBuffBuy.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	/// <summary>
	/// Buys a guild buff, paying with cash when a cash price is set and with guild gold otherwise.
	/// </summary>
	private IEnumerator SendAfter(FishingReqGuildBuffBuy req, FishingReqGuildBuffBuy.ResFunc func)
	{
		// Preview 1.0
		Vector3 gp_pos = GParticleCamera.LastInputPosition;

		JSONObject jreq = JSONObject.obj;

		jreq.SetField("api", req.ToString());
		jreq.SetField("buy_buff_id", req.m_iBuffID);

		// A positive m_iPriceCash selects the first currency id with the cash price; otherwise,
		// for example cash price 0 and guild gold price 200, the second id is sent with count 200.
		if (req.m_iPriceCash > 0)
		{
			jreq.SetField("buy_currency_id", "Ie_9999_01");
			jreq.SetField("buy_currency_count", req.m_iPriceCash);
		}
		else
		{
			jreq.SetField("buy_currency_id", "GC_GOLD_01");
			jreq.SetField("buy_currency_count", req.m_iPriceGuildGold);
		}

		// 길드 버프 목록
		yield return StartCoroutine(SetGuildBuffListAfter(jreq));

		// The guild buff list is added to jreq and awaited above, so it is already in the request
		// when sending starts.
		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
		{
			webres = webres1;
			snding = false;
		}));
		while (snding)
			yield return null;

		// 리트라이
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (EndWeb2(webres, out webtext) == false)
		{
			FishingResGuildBuffBuy res_err = req.NewRes;	// 에러여도 리플렉션 가능
			res_err.m_iReturnCode = 200;
			// 에러 루틴
			func(res_err);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];

			int code = -1;
			if (jresult.IsExists("code"))
				code = jresult["code"].safeInt;
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);

			FishingResGuildBuffBuy res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;

			if (res.IsReturnFail == false)
			{
				// Only cash is taken from the reply here; the guild's gold arrives inside
				// guild_data below.
				UserInfo.Data.m_iCash = jres["cash"].safeInt;

				// 새로 구매한 버프 업데이트
				if (jres.IsExists("new_buff"))
				{
					// The newly bought buff is parsed into a fresh FishingGuildBuff and handed to
					// GuildBuffChecker.SetOldBuff.
					JSONObject jNewBuff = jres["new_buff"];
					FishingGuildBuff buff = new FishingGuildBuff();
					GuildInfo.JSONtoGuildBuff(buff, jNewBuff);

					GuildBuffChecker.SetOldBuff(buff);
				}

				JSONObject jguild = jres["guild_data"];
				// 구매 길드 정보 갱신
				GuildInfo.JSONtoGuild(GuildInfo.Data, jguild);
				// Keeps GuildUID in step with the guild data just replaced, using 0L when no guild
				// is loaded.
				if (GuildInfo.Data != null)
				{
					GuildInfo.GuildUID = GuildInfo.Data.m_nGuildUID;
				}
				else
				{
					GuildInfo.GuildUID = 0L;
				}
			}

			yield return StartCoroutine(ProcResponseAfter(res, jres, delegate {
				func(res);
			}));

			if (res.IsReturnFail == false)
			{
				// Preview 1.0
				int iCashPrev = jres["cash_prev"].safeInt;
				long nGuildGoldPrev = jres["guild_gold_prev"].safeLong;
				// The effect amounts are the differences between the values now stored after the
				// reply and the server's previous values: cash_prev 100 with current cash 70 plays
				// -30.
				int iAddCash = UserInfo.Data.m_iCash - iCashPrev;
				long nAddGuildGold = GuildInfo.Data.m_nGold - nGuildGoldPrev;
				GParticleCamera.PlayGuildGold(nAddGuildGold, gp_pos);
				GParticleCamera.PlayCash(iAddCash, gp_pos);
			}
		}
	}

	public void SendRequest(FishingReqGuildMemberOut req, FishingReqGuildMemberOut.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	/// <summary>
	/// Removes a member and, on success, records the removal time locally in DicOutMember.
	/// </summary>
	private IEnumerator SendAfter(FishingReqGuildMemberOut req, FishingReqGuildMemberOut.ResFunc func)
	{
		JSONObject jreq = JSONObject.obj;

		jreq.SetField("api", req.ToString());
		jreq.SetField("member_hub_uid", req.m_nMemberHubUID);

		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
		{
			webres = webres1;
			snding = false;
		}));
		while (snding)
			yield return null;

		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (EndWeb2(webres, out webtext) == false)
		{
			FishingResGuildMemberOut res_err = req.NewRes;	// 에러여도 리플렉션 가능
			res_err.m_iReturnCode = 200;
			// 에러 루틴
			func(res_err);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];

			int code = -1;
			if (jresult.IsExists("code"))
				code = jresult["code"].safeInt;
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);
			FishingResGuildMemberOut res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;

			if (res.IsReturnFail == false)
			{
				long member_hub_uid = req.m_nMemberHubUID;

				// Only the first removal time per hub uid is stored; a repeated removal of the
				// same member keeps the earlier DateTime.Now entry.
				if (GuildInfo.DicOutMember.ContainsKey(member_hub_uid) == false)
					GuildInfo.DicOutMember[member_hub_uid] = DateTime.Now;
			}

			yield return StartCoroutine(ProcResponseAfter(res, jres, delegate {
				func(res);
			}));
		}
	}

	public void SendRequest(FishingReqGuildLevelUp req, FishingReqGuildLevelUp.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	/// <summary>
	/// Sends the level and level-up exp, then on success replaces the guild from guild_data, syncs
	/// GuildUID and refreshes buffs, as unlock does but without input lock or effects.
	/// </summary>
	private IEnumerator SendAfter(FishingReqGuildLevelUp req, FishingReqGuildLevelUp.ResFunc func)
	{
		JSONObject jreq = JSONObject.obj;

		jreq.SetField("api", req.ToString());
		jreq.SetField("guild_level", req.m_guildLevel);
		jreq.SetField("level_up_exp", req.m_LevelUpExp);

		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
		{
			webres = webres1;
			snding = false;
		}));
		while (snding)
			yield return null;

		// 리트라이
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (EndWeb2(webres, out webtext) == false)
		{
			FishingResGuildLevelUp res_err = req.NewRes;	// 에러여도 리플렉션 가능
			res_err.m_iReturnCode = 200;
			// 에러 루틴
			func(res_err);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];

			int code = -1;
			if (jresult.IsExists("code"))
				code = jresult["code"].safeInt;
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);

			FishingResGuildLevelUp res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;

			if (res.IsReturnFail == false)
			{
				JSONObject jguild = jres["guild_data"];
				GuildInfo.JSONtoGuild(GuildInfo.Data, jguild);
				if (GuildInfo.Data != null)
				{
					GuildInfo.GuildUID = GuildInfo.Data.m_nGuildUID;
				}
				else
				{
					GuildInfo.GuildUID = 0L;
				}

				// RefreshBuffNew runs after JSONtoGuild so buff state is derived from the
				// leveled-up guild.
				GuildInfo.RefreshBuffNew();
			}

			yield return StartCoroutine(ProcResponseAfter(res, jres, delegate {
				func(res);
			}));
		}
	}

	/// <summary>
	/// Starts the SendAfter overload for FishingReqGuildGetInfo and returns before the reply
	/// arrives.
	/// </summary>
	public void SendRequest(FishingReqGuildGetInfo req, FishingReqGuildGetInfo.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}
}
