/*
 * Runs one server call per request type over the same JSON round trip: most of them lock input,
 * build a request object, start SendSeqAfter and poll a flag until its callback delivers the raw
 * reply, then unlock input. The reply is checked with CheckRetryFail and EndWeb2, then split into
 * "result" (code and message) and "res" (payload). Cached state in UserInfo or GachaInfo is
 * updated only when the response is not a return failure, and the caller's callback fires from
 * inside ProcResponseAfter. Server notice popups are shown one at a time from the shared
 * m_listNototiceTTF queue, and server commands are routed by their "cmd" string through
 * m_dicProcServerCommand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal partial class PhpManager : MonoBehaviour
{
	/* PHP 송신/수신 작업 */
	private IEnumerator SendAfter(FishingReqTakeMailItem2 req, FishingReqTakeMailItem2.ResFunc func)
	{
		// The position is read before any yield, so the particles at the end start where the
		// player tapped, even though they play only after the reply has been handled.
		Vector3 gp_pos = GParticleCamera.LastInputPosition;
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		
		yield return null;
		
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		jreq.SetField("user_uid", UserInfo.UserUID);
		jreq.SetField("take_mail_uids", req.m_strTakeMailUIDS);
		jreq.SetField("reply_energy_mail_uids", req.m_strReplyEnergyMailUIDS);
		jreq.SetField("recv_all_energy", req.m_bEnergyAll);
		
		yield return StartCoroutine(SetUserItemListAfter(jreq));
		yield return StartCoroutine(SetUserMaterialListAfter(jreq));
		
		// 웹통신
		string webres = null;
		// SendSeqAfter is started without being awaited; its callback stores the reply and clears
		// this flag, and the loop below yields one frame at a time until that happens.
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq,(webres1)=>{webres=webres1; snding=false;}));
		while (snding) {
			yield return null;
		}
		
		// Input is unlocked and the loading view hidden before any failure branch, so every exit
		// path below leaves the UI usable.
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();

		// 치명적 실패 조건 : 접속 타임 오버, 네트워크 문제 등 재시도
		if (CheckRetryFail()) {
			// On this path func is never called, so the caller gets no response object at all.
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		// 웹검증
		string webtext;
		// When EndWeb2 rejects the reply, the caller still gets a response, built fresh with
		// return code 200 and no payload data.
		if (!EndWeb2(webres,out webtext))
		{
			FishingResTakeMailItem2 res_err = req.NewRes;
			res_err.m_iReturnCode = 200;
			func(res_err);
			
			yield break;
		}
		
		// 응답 결과 설정
		JSONObject json = new JSONObject(webtext);
		
		JSONObject jresult = json["result"];
		JSONObject jres = json["res"];
		// The code stays -1 when the result has no "code" field.
		int code = -1;
		if (jresult.IsExists("code")) {
			code = jresult["code"].safeInt;
		}
		string message = jresult["message"].safeStr;
		
		CheckReturn(req, code, message);
		
		
		yield return StartCoroutine(ProcWaitingAfter(jres));
		
		
		
		FishingResTakeMailItem2 res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;
		
		// The reward amounts are read before the success check, so the particle effects at the end
		// use them even when the call failed.
		int iAddGold = jres["add_gold"].safeInt;
		int iAddCash = jres["add_cash"].safeInt;
		int iAddGuildPoint = jres["add_guild_point"].safeInt;
		
		res.m_bFullSlotMailReceived = jres["reward_mail"].safeBool;
		res.m_nFullSlotMailUID = jres["reward_mail_uid"].safeLong;
		
		// Local mail and friend state is touched only when the call succeeded and reward_mail is
		// false.
		if (!res.IsReturnFail && res.m_bFullSlotMailReceived == false)
		{
			PhpManagerProc.ProcCommonReward(jres);
			
			
			// 우편삭제
			foreach (JSONObject jitem in safeList(jres["remove_mail_list"]))
			{
				// Each uid is removed from both the item mail list and the energy mail list, so
				// the caller does not need to know which list held it.
				long uid = jitem.safeLong;
				
				foreach (FishingMail mail in UserInfo.MailItem)
				{
					if (mail.m_nMailUID != uid) {continue;}
					
					// The break right after Remove stops the loop before the enumerator moves over
					// the changed collection; only the first mail with a matching uid is removed.
					UserInfo.MailItem.Remove(mail);
					break;
				}
				
				foreach (FishingMail mail in UserInfo.MailEnergy)
				{
					if (mail.m_nMailUID != uid) {continue;}
					
					UserInfo.MailEnergy.Remove(mail);
					break;
				}
			}
			
			
			// 에너지 우편 즉시 반환하기 처리 (mail_uid 를 삭제하고 유저의 친구보낸날 값 갱신)
			foreach (JSONObject jitem in safeList(jres["reply_mail_list"]))
			{
				// Each reply entry carries both the mail to drop and the hub uid of the friend
				// whose send date is refreshed.
				long reply_mail_uid = jitem["mail_uid"].safeLong;
				long friend_hub_uid = jitem["hub_uid"].safeLong;
				
				foreach (FishingMail mail in UserInfo.MailItem)
				{
					if (mail.m_nMailUID != reply_mail_uid) {continue;}
					
					UserInfo.MailItem.Remove(mail);
					break;
				}
				
				foreach (FishingMail mail in UserInfo.MailEnergy)
				{
					if (mail.m_nMailUID != reply_mail_uid) {continue;}
					
					UserInfo.MailEnergy.Remove(mail);
					break;
				}
				
				// Friends missing from MapFriendV4 are skipped; the send date uses local device
				// time, not server time.
				if (UserInfo.MapFriendV4.ContainsKey(friend_hub_uid) == true) {
					UserInfo.MapFriendV4[friend_hub_uid].date_send = System.DateTime.Now;
				}
			}
			
			
			// 우편개수 갱신
			if (UserInfo.IsMailExists == false) {
				// This can only turn the flag from false to true, since it is assigned only while
				// it is false.
				UserInfo.IsMailExists = jres["reward_mail"].safeBool;
			}
		}
		
		
		// func runs inside ProcResponseAfter's callback, so the particles below start only after
		// that coroutine has finished.
		yield return StartCoroutine(ProcResponseAfter(res, jres, () => {
			func(res);
		} ));
		
		// 파티클
		GParticleCamera.PlayGold(iAddGold, gp_pos);
		GParticleCamera.PlayCash(iAddCash, gp_pos);
		GParticleCamera.PlayGuildPoint(iAddGuildPoint, gp_pos);
	}
	
	
	// 악세사리 레벨업
	public void SendRequest(FishingReqUpgradeAccLevel req, FishingReqUpgradeAccLevel.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}
	
	/* PHP 송신/수신 작업 */
	private IEnumerator SendAfter(FishingReqUpgradeAccLevel req, FishingReqUpgradeAccLevel.ResFunc func)
	{
		Vector3 gp_pos = GParticleCamera.LastInputPosition;
		UIManager.SafeLockInput();
		
		yield return null;

		// json 데이터 설정
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		jreq.SetField("user_uid", UserInfo.UserUID);
		// The server receives the target level, but the level stored locally comes from the reply,
		// not from this request.
		jreq.SetField("level_status", req.m_iNextLevel);
		
		// 재료아이템 설정
		List<string> listMaterialID = new List<string>();
		listMaterialID.Add(req.m_strItemID1);
		listMaterialID.Add(req.m_strItemID2);
		listMaterialID.Add(req.m_strItemID3);
		listMaterialID.Add(req.m_strItemID4);
		
		List<int> listMaterialCnt = new List<int>();
		listMaterialCnt.Add(req.m_iItemCount1);
		listMaterialCnt.Add(req.m_iItemCount2);
		listMaterialCnt.Add(req.m_iItemCount3);
		listMaterialCnt.Add(req.m_iItemCount4);
		
		// 아이템 목록을 설정한다
		JSONObject jlist = JSONObject.arr;
		// Slots with a null or empty ID are skipped, and counts stay paired by index; with IDs
		// only in slots 1 and 3, the list holds two entries using m_iItemCount1 and m_iItemCount3.
		for (int i = 0; i < listMaterialID.Count; i += 1)
		{
			string strMaterialID = listMaterialID[i];
			if (strMaterialID == null || strMaterialID.Length == 0) {
				continue;
			}
			
			JSONObject jmaterial = JSONObject.obj;
			jmaterial.SetField("id", strMaterialID);
			jmaterial.SetField("count", listMaterialCnt[i]);
			jlist.Add(jmaterial);
		}
		jreq.SetField("item_material_list", jlist);
		
		// The timestamp is local time formatted as yyyyMMddHHmmss, for example 20240102030405 for
		// 03:04:05 on the second of January.
		string date	= System.DateTime.Now.ToString("yyyyMMddHHmmss");
		int seq		= m_seq;
		jreq.SetField("date", date);
		jreq.SetField("seq", seq);
		jreq.SetField("sid", Hub2Manager.Instance.did);
		jreq.SetField("language", PluginInfo.GetLanguage());
		
		// 웹통신
		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq,(webres1)=>{webres=webres1; snding=false;}));
		while (snding) {
			yield return null;
		}
		
		UIManager.SafeUnlockInput();

		// 치명적 실패 조건 : 접속 타임 오버, 네트워크 문제 등 재시도
		if (CheckRetryFail()) {
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}
		
		// 웹검증
		string webtext;
		if (!EndWeb2(webres,out webtext)) {
			FishingResUpgradeAccLevel res_err = req.NewRes;
			res_err.m_iReturnCode = 200;
			func(res_err);
			yield break;
		}
		
		
		// 응답 결과 설정
		JSONObject json = new JSONObject(webtext);
		
		JSONObject jresult = json["result"];
		JSONObject jres = json["res"];
		int code = -1;
		if (jresult.IsExists("code")) {
			code = jresult["code"].safeInt;
		}
		string message = jresult["message"].safeStr;
		
		CheckReturn(req, code, message);
		
		
		yield return StartCoroutine(ProcWaitingAfter(jres));
		
		
		
		FishingResUpgradeAccLevel res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;
		
		if (!res.IsReturnFail)
		{
			// The accessory level is taken from the reply's level_status field.
			UserInfo.AccessoryLevel.m_iLevel = jres["level_status"].safeInt;
		}
		
		yield return StartCoroutine(ProcResponseAfter(res, jres, () => {
			func(res);
		} ));
	}
	
	
	// 가챠 확률 URL 보기
	public void SendRequest(FishingReqGachaProbabilityUrl req, FishingReqGachaProbabilityUrl.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}
	
	/* PHP 송신/수신 작업 */
	private IEnumerator SendAfter(FishingReqGachaProbabilityUrl req, FishingReqGachaProbabilityUrl.ResFunc func)
	{
		UIManager.SafeLockInput();
		
		yield return null;

		// json 데이터 설정
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		jreq.SetField("user_uid", UserInfo.UserUID);
		jreq.SetField("gacha_id", req.m_strGachaID);
		
		// 웹통신
		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq,(webres1)=>{webres=webres1; snding=false;}));
		while (snding) {
			yield return null;
		}
		
		UIManager.SafeUnlockInput();

		// 치명적 실패 조건 : 접속 타임 오버, 네트워크 문제 등 재시도
		if (CheckRetryFail()) {
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}
		
		// 웹검증
		string webtext;
		if (!EndWeb2(webres,out webtext)) {
			FishingResGachaProbabilityUrl res_err = req.NewRes;
			res_err.m_iReturnCode = 200;
			func(res_err);
			yield break;
		}
		
		
		// 응답 결과 설정
		JSONObject json = new JSONObject(webtext);
		
		JSONObject jresult = json["result"];
		JSONObject jres = json["res"];
		int code = -1;
		if (jresult.IsExists("code")) {
			code = jresult["code"].safeInt;
		}
		string message = jresult["message"].safeStr;
		
		CheckReturn(req, code, message);
		
		
		yield return StartCoroutine(ProcWaitingAfter(jres));
		
		
		
		FishingResGachaProbabilityUrl res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;
		
		if (!res.IsReturnFail)
		{
			// The URL is cached on GachaInfo rather than on the response, so readers fetch it from
			// there after the callback runs.
			GachaInfo.m_strProbabilityURL = jres["url"].safeStr;
		}
		
		yield return StartCoroutine(ProcResponseAfter(res, jres, () => {
			func(res);
		} ));
	}
	
	
	// 아이템 분해
	public void SendRequest(FishingReqItemDisassemble2 req, FishingReqItemDisassemble2.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}
	
	/* PHP 송신/수신 작업 */
	private IEnumerator SendAfter(FishingReqItemDisassemble2 req, FishingReqItemDisassemble2.ResFunc func)
	{
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		
		yield return null;

		// json 데이터 설정
		string date = System.DateTime.Now.ToString("yyyyMMddHHmmss");
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		jreq.SetField("user_uid", UserInfo.UserUID);
		jreq.SetField("item_uid", req.m_nItemUID);
		jreq.SetField("item_id", req.m_strItemID);
		
		yield return StartCoroutine(SetUserItemListAfter(jreq));
		yield return StartCoroutine(SetUserMaterialListAfter(jreq));
		
		// 웹통신
		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq,(webres1)=>{webres=webres1; snding=false;}));
		while (snding) {
			yield return null;
		}
		
		UIManager.SafeUnlockInput();
		PluginManager.Instance.HideLoading();
		
		// 치명적 실패 조건 : 접속 타임 오버, 네트워크 문제 등 재시도
		if (CheckRetryFail()) {
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}
		
		// 웹검증
		string webtext;
		if (!EndWeb2(webres,out webtext)) {
			FishingResItemDisassemble2 res_err = req.NewRes;
			res_err.m_iReturnCode = 200;
			func(res_err);
			yield break;
		}
		
		
		// 응답 결과 설정
		JSONObject json = new JSONObject(webtext);
		
		JSONObject jresult = json["result"];
		JSONObject jres = json["res"];
		int code = -1;
		if (jresult.IsExists("code")) {
			code = jresult["code"].safeInt;
		}
		string message = jresult["message"].safeStr;
		
		CheckReturn(req, code, message);
		
		
		
		
		FishingResItemDisassemble2 res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;
		// Cash, gold and new_mail are copied into the response before the failure check, so the
		// caller sees them whatever the code.
		res.m_iCash = jres["cash"].safeInt;
		res.m_iGold = jres["gold"].safeInt;
		res.m_bNewMail = jres["new_mail"].safeBool;
		
		if (!res.IsReturnFail)
		{
			// Each picked item becomes a new FishingItem in the response's reward list; the user's
			// inventory itself is not changed in this loop.
			foreach (JSONObject jitem in safeList(jres["pick_item_list"]))
			{
				FishingItem item = new FishingItem();
				item.m_strItemID = jitem["item_id"].safeStr;
				item.m_iCount = jitem["item_count"].safeInt;
				item.m_strAttr = jitem["item_attr"].safeStr;
				item.m_iUpgrade = jitem["item_upgrade"].safeInt;
				
				res.m_listRewardItem.Add(item);
			}
			
			// 우편개수 갱신
			if (UserInfo.IsMailExists == false) {
				UserInfo.IsMailExists = jres["new_mail"].safeBool;
			}
		}
		
		// 아이템 처리
		PhpManagerProc.ProcPacket(res, req);
		
		yield return StartCoroutine(ProcResponseAfter(res, jres, () => {
			func(res);
		} ));
	}
	
	
	// 친구초대 (우정여신) 목록 갱신
	public void SendRequest(FishingReqInvitation3Update req, FishingReqInvitation3Update.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}
	
	/* PHP 송신/수신 작업 */
	private IEnumerator SendAfter(FishingReqInvitation3Update req, FishingReqInvitation3Update.ResFunc func)
	{
		// json 데이터 설정
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		// This request, like the invitation send below, neither locks input nor adds user_uid.
		jreq.SetField("facebook_app_scoped_id", req.m_strFacebookAppScopedID);
		
		// 목록 설정
		JSONObject jlist = JSONObject.arr;
		foreach (FriendFacebookReceivedInvite item in req.m_listReceivedInvite)
		{
			JSONObject jitem = JSONObject.obj;
			jitem.SetField("app_scoped_id", item.m_strAppScopedID);
			jitem.SetField("date_gmt", item.m_strDateGMT);
			jlist.Add(jitem);
		}
		jreq.SetField("received_invite_list", jlist);
		
		// 웹통신
		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq,(webres1)=>{webres=webres1; snding=false;}));
		while (snding) {
			yield return null;
		}
		
		// 치명적 실패 조건 : 접속 타임 오버, 네트워크 문제 등 재시도
		if (CheckRetryFail()) {
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}
		
		// 웹검증
		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResInvitation3Update res_err = req.NewRes;
			res_err.m_iReturnCode = 200;
			func(res_err);
			yield break;
		}
		
		
		// 응답 결과 설정
		JSONObject json = new JSONObject(webtext);
		
		JSONObject jresult = json["result"];
		JSONObject jres = json["res"];
		int code = -1;
		if (jresult.IsExists("code")) {
			code = jresult["code"].safeInt;
		}
		string message = jresult["message"].safeStr;
		
		CheckReturn(req, code, message);
		
		
		yield return StartCoroutine(ProcWaitingAfter(jres));
		
		
		FishingResInvitation3Update res = req.NewRes;
		
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;
		
		// 목록 설정
		UserInfo.MapInvitation3HubUID.Clear();
		
		// The local invitation map was cleared just above before the return code is checked, so a
		// failed reply with no invitation_list leaves it empty.
		foreach (JSONObject jitem in safeList(jres["invitation_list"]))
		{
			long uid = jitem.safeLong;
			
			// A zero uid is logged and dropped, so it never enters the map.
			if (uid == 0) {
				if (D.L) {Debug.LogError("invitation_list found uid=0");}
				continue;
			}
			
			// The map works as a set: the value is always 1, and a repeated uid just overwrites
			// its own entry.
			UserInfo.MapInvitation3HubUID[uid] = 1;
		}
		
		if (!res.IsReturnFail)
		{
			// 초대횟수 초기화 날짜 갱신
			UserInfo.DateInvitationReset = UnityUtil.GetLeftTimeDate(jres["left_next_reset_time"].safeInt);
		}
		
		yield return StartCoroutine(ProcResponseAfter(res, jres, () => {
			func(res);
		} ));
	}
	
	
	// 개별친구초대 (우정여신)
	public void SendRequest(FishingReqInvitation3Send req, FishingReqInvitation3Send.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}
	
	/* PHP 송신/수신 작업 */
	private IEnumerator SendAfter(FishingReqInvitation3Send req, FishingReqInvitation3Send.ResFunc func)
	{
		// json 데이터 설정
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		jreq.SetField("friend_hub_uid", req.m_nFriendHubUID);
		
		// 웹통신
		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq,(webres1)=>{webres=webres1; snding=false;}));
		while (snding) {
			yield return null;
		}
		
		// 치명적 실패 조건 : 접속 타임 오버, 네트워크 문제 등 재시도
		if (CheckRetryFail()) {
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}
		
		// 웹검증
		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResInvitation3Send res_err = req.NewRes;
			res_err.m_iReturnCode = 200;
			func(res_err);
			yield break;
		}
		
		
		// 응답 결과 설정
		JSONObject json = new JSONObject(webtext);
		
		JSONObject jresult = json["result"];
		JSONObject jres = json["res"];
		int code = -1;
		if (jresult.IsExists("code")) {
			code = jresult["code"].safeInt;
		}
		string message = jresult["message"].safeStr;
		
		CheckReturn(req, code, message);
		
		
		yield return StartCoroutine(ProcWaitingAfter(jres));
		
		
		FishingResInvitation3Send res = req.NewRes;
		
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;
		
		// 목록 설정
		if (!res.IsReturnFail)
		{
			// On success the invited friend is added to the local map at once, without a full list
			// refresh.
			UserInfo.MapInvitation3HubUID[req.m_nFriendHubUID] = 1;
		}
		
		yield return StartCoroutine(ProcResponseAfter(res, jres, () => {
			func(res);
		} ));
	}
	
	
	// 지연된 TTF 요청 처리
	private void ProcServerCommandNoticeTTF(float delay)
	{
		// A null list means no notices are queued; an emptied list is set back to null, so later
		// calls return at the first check.
		if (m_listNototiceTTF == null) {
			return;
		}
		
		if (m_listNototiceTTF.Count < 1) {
			m_listNototiceTTF = null;
			return;
		}
		
		// Notices are taken from the front, so they show in the order they were queued.
		JSONObject jcommand = m_listNototiceTTF[0];
		m_listNototiceTTF.RemoveAt(0);
		
		StartCoroutine(ShowServerCommandNoticeTTF(delay, jcommand));
	}
	
	private IEnumerator ShowServerCommandNoticeTTF(float delay, JSONObject jcommand)
	{
		// A "delay" field in the command overrides the delay passed in by the caller.
		if (jcommand.IsExists("delay")) {
			delay = jcommand["delay"].safeFloat;
		}
		
		// realtimeSinceStartup is not scaled by Time.timeScale, so the wait still runs out when
		// game time is paused or slowed.
		float begin = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - begin < delay) {
			yield return null;
		}
		
		string title = jcommand["title"].safeStr;
		string msg = jcommand["msg"].safeStr;
		string btn = jcommand["btn"].safeStr;
		// An empty btn field falls back to the "#Error_Done" label.
		if (btn == string.Empty) {btn = "#Error_Done";}
		// Closing the popup shows the next queued notice with no delay, so notices appear one
		// after another and never overlap.
		PopupTTFCamera.Show(title, msg, btn, (a) => {
			ProcServerCommandNoticeTTF(0);
		});
	}
	
	
	// 서버 커맨드 처리
	public static void ProcServerCommand(JSONObject jcommand)
	{
		// The check is on the instance field itself, so a command that arrives when no PhpManager
		// exists is logged and dropped.
		if (instance == null) {
			if (D.L) {Debug.LogError("PhpManager ProcServerCommand fail, no instance json=" + jcommand.ToString());}
			return;
		}
		
		// The handler table is filled the first time a command comes in, or again whenever it is
		// empty.
		if (Instance.m_dicProcServerCommand.Count <= 0) {
			Instance.InitProcServerCommand();
		}
		
		string cmd = jcommand["cmd"].safeStr;
		
		// Commands whose cmd has no registered handler are only logged; nothing else happens to
		// them.
		if (Instance.m_dicProcServerCommand.ContainsKey(cmd) == true) {
			DelegateServerCommand func = Instance.m_dicProcServerCommand[cmd];
			func(jcommand);
			if (D.L) {Debug.Log("PhpManager ProcServerCommand ok, json=" + jcommand.ToString());}
		} else {
			if (D.L) {Debug.LogError("PhpManager ProcServerCommand fail, not found cmd=" + cmd + ", " + jcommand.ToString());}
		}
	}
}
