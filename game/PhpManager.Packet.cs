/*
 * Sends server packets that share one generic path. Each SendRequest overload starts a coroutine,
 * either with SendPacketAfter directly or through a SendAfter overload. SendPacketAfter writes the
 * packet as JSON, waits for SendSeqAfter's reply and reads the reply into the matching response
 * type. Input is locked and the loading indicator shown for the whole round trip. The reply then
 * passes through CheckReturn, ProcWaitingAfter and ProcResponseAfter in that order, and the
 * caller's callback runs inside ProcResponseAfter's completion delegate. Any gold change is played
 * as particles only after that coroutine ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

partial class PhpManager : MonoBehaviour
{
	/// <summary>
	/// Sends a packet that has no request code of its own: its fields go out as the packet writes
	/// them to JSON ("m1", "m2", ... beside "api"), and the reply's "res" is read back into a new T
	/// the same way. As in the generated packets, "m1" of the reply is its return code; a reply
	/// without it takes the code of "result".
	/// </summary>
	private IEnumerator SendPacketAfter<T>(BProtocolBase req, System.Action<T> func) where T : BProtocolBase, new()
	{
		// Read before the round trip, so the gold particles at the end use the position from the
		// moment of sending.
		Vector3 gp_pos = GParticleCamera.LastInputPosition;
		// This lock and this loading call are paired with the unlock and hide after the reply.
		// SendSeqAfter counts both and lifts them while its retry popup shows, then puts them
		// back.
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();

		yield return null;

		JSONObject jreq = JSONObject.obj;
		req.Write(jreq);
		// "api" carries the packet's ToString(), which SendSeqAfter reads back to name the request
		// in its failure log.
		jreq.SetField("api", req.ToString());

		string webres = null;
		// snding turns false only in SendSeqAfter's callback, which SendSeqAfter calls after its
		// loop on every path, so this wait always ends. If the player gave up, webres is null.
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
		{
			webres = webres1;
			snding = false;
		}));
		while (snding) yield return null;

		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();

		// When the player gave up resending, func is never called and the game goes back to the
		// first scene instead, so any cleanup a caller does in its callback does not run.
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		// A reply that EndWeb2 rejects still reaches the caller, as a fresh T read from a JSON
		// object holding only "m1" set to 200.
		if (!EndWeb2(webres, out webtext))
		{
			T res_err = new T();
			JSONObject jerr = JSONObject.obj;
			jerr.SetField("m1", 200);
			res_err.Read(jerr);
			func(res_err);
			yield break;
		}

		JSONObject json = new JSONObject(webtext);
		JSONObject jresult = json["result"];
		JSONObject jres = json["res"];

		// With no "code" in "result" the code stays -1, and that -1 becomes the response's "m1"
		// below when "res" has none of its own.
		int code = -1;
		if (jresult.IsExists("code")) code = jresult["code"].safeInt;
		string message = jresult["message"].safeStr;

		CheckReturn(req, code, message);

		// ProcWaitingAfter gets the raw "res" before the m1 fallback is added and before it is
		// read into T.
		yield return StartCoroutine(ProcWaitingAfter(jres));

		if (!jres.IsExists("m1"))
			jres.SetField("m1", code);
		T res = new T();
		res.Read(jres);
		res.SetCommonRes(jres);
		// The user's gold as the server keeps it after the packet (an evolve's price taken), applied
		// as the other answers apply theirs: the total taken, its change played on the top bars (not
		// in the first scene, whose login sets the gold).
		int iAddGold = 0;
		if (!res.IsReturnFail && !UnityScene.IsInFirst && jres.IsExists("gold"))
		{
			// Example: a server "gold" of 1200 against a local 1500 gives iAddGold -300, and the
			// local gold becomes 1200. A failed return, the first scene or a reply without "gold"
			// leaves iAddGold at 0 for PlayGold.
			iAddGold = jres["gold"].safeInt - UserInfo.Data.m_iGold;
			UserInfo.Data.m_iGold = jres["gold"].safeInt;
		}

		// func runs as ProcResponseAfter's completion delegate, so it runs only when that
		// coroutine invokes the delegate. The gold particles wait until the coroutine has ended.
		yield return StartCoroutine(ProcResponseAfter(res, jres, delegate
		{
			func(res);
		}));

		GParticleCamera.PlayGold(iAddGold, gp_pos);
	}

	/// <summary>
	/// Returns SendPacketAfter's iterator without starting it, so nothing is sent until a caller
	/// passes it to StartCoroutine. The lambda hands the typed response on to the packet's own
	/// ResFunc.
	/// </summary>
	private IEnumerator SendAfter(FishingReqBattleTry req, FishingReqBattleTry.ResFunc func)
	{
		return SendPacketAfter<FishingResBattleTry>(req, (res) => func(res));
	}

	private IEnumerator SendAfter(FishingReqDungeonTry req, FishingReqDungeonTry.ResFunc func)
	{
		return SendPacketAfter<FishingResDungeonTry>(req, (res) => func(res));
	}

	private IEnumerator SendAfter(FishingReqGuildGetInfo req, FishingReqGuildGetInfo.ResFunc func)
	{
		return SendPacketAfter<FishingResGuildGetInfo>(req, (res) => func(res));
	}

	public void SendRequest(FishingReqEventReward req, FishingReqEventReward.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	public void SendRequest(FishingReqFeverStart req, FishingReqFeverStart.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	public void SendRequest(FishingReqGuildBattleAttendMember req, FishingReqGuildBattleAttendMember.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	public void SendRequest(FishingReqGuildChangeInfo req, FishingReqGuildChangeInfo.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}

	/// <summary>
	/// Asks for the hub users of every member of the guild (their hub uids, comma separated).
	/// </summary>
	public void SendRequestGuildMemberInfo(FishingGuild guild, FishingReqUsersInfo.ResFunc func)
	{
		// Example: members with hub uids 11 and 42 give "11,42". A guild with no members sends an
		// empty string.
		List<string> listHubUID = new List<string>();
		foreach (FishingGuildMember member in guild.m_listMember)
		{
			listHubUID.Add(member.m_nHubUID.ToString());
		}
		FishingReqUsersInfo req = new FishingReqUsersInfo();
		req.m_strHubUID = string.Join(",", listHubUID.ToArray());
		StartCoroutine(SendPacketAfter<FishingResUsersInfo>(req, (res) => func(res)));
	}

	/// <summary>
	/// Returns at once; func runs in a later frame at the earliest, since SendPacketAfter yields a
	/// frame before it sends.
	/// </summary>
	public void SendRequest(FishingReqBattleFighting req, FishingReqBattleFighting.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResBattleFighting>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqChatServerInfo req, FishingReqChatServerInfo.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResChatServerInfo>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqDailyMissionReward2 req, FishingReqDailyMissionReward2.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResDailyMissionReward2>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqDailyPackage req, FishingReqDailyPackage.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResDailyPackage>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqDungeonLevelReward req, FishingReqDungeonLevelReward.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResDungeonLevelReward>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqFishRewardNamed2 req, FishingReqFishRewardNamed2.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResFishRewardNamed2>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqGetInAppPrice req, FishingReqGetInAppPrice.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResGetInAppPrice>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqGuildBattleApply req, FishingReqGuildBattleApply.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResGuildBattleApply>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqGuildBattleUpdate req, FishingReqGuildBattleUpdate.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResGuildBattleUpdate>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqGuildCreate req, FishingReqGuildCreate.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResGuildCreate>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqGuildDestroy req, FishingReqGuildDestroy.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResGuildDestroy>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqGuildJoinProcess req, FishingReqGuildJoinProcess.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResGuildJoinProcess>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqGuildJoinReq req, FishingReqGuildJoinReq.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResGuildJoinReq>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqGuildJoinReqCancel req, FishingReqGuildJoinReqCancel.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResGuildJoinReqCancel>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqGuildMemberGradeChange req, FishingReqGuildMemberGradeChange.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResGuildMemberGradeChange>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqGuildMemberRanking req, FishingReqGuildMemberRanking.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResGuildMemberRanking>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqGuildSearch2 req, FishingReqGuildSearch2.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResGuildSearch2>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqGuildUpdate req, FishingReqGuildUpdate.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResGuildUpdate>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqHubSession req, FishingReqHubSession.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResHubSession>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqItemEvolution req, FishingReqItemEvolution.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResItemEvolution>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqItemLock req, FishingReqItemLock.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResItemLock>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqJsonAction req, FishingReqJsonAction.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResJsonAction>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqLastFightingLog req, FishingReqLastFightingLog.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResLastFightingLog>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqMissionFish req, FishingReqMissionFish.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResMissionFish>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqMissionFishReward req, FishingReqMissionFishReward.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResMissionFishReward>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqUserEquipExtend req, FishingReqUserEquipExtend.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResUserEquipExtend>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqTakeMailItem req, FishingReqTakeMailItem.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResTakeMailItem>(req, (res) => func(res)));
	}

	public void SendRequest(FishingReqVisitFriendAqua req, FishingReqVisitFriendAqua.ResFunc func)
	{
		StartCoroutine(SendPacketAfter<FishingResVisitFriendAqua>(req, (res) => func(res)));
	}
}
