/*
 * Sends a set of game-server API calls over a shared web pipeline: division fish lists, division
 * rewards and reward claims, the SNS URL, language change, pearl favorite toggling, the comeback
 * event, weekly missions and their rewards, and guild teamwork. Every request type has its own
 * SendAfter coroutine, and each follows the same path. It builds a JSON object whose "api" field
 * is req.ToString(), hands it to SendSeqAfter, and polls a local flag each frame until the reply
 * arrives. The reply then goes through CheckRetryFail, EndWeb2, CheckReturn, ProcWaitingAfter and
 * finally ProcResponseAfter, which calls the caller's func. Along the way, successful replies
 * update shared state in UserInfo, GuildInfo and WeeklyMissionEventInfo, and the public
 * SendRequest overloads only start the matching coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

partial class PhpManager : MonoBehaviour { 
//-------------------------------------------------------------------
	//어장 물고기 리스트
	//-------------------------------------------------------------------
	IEnumerator SendAfter(FishingReqDivisionFishList req, bool bSave, FishingReqDivisionFishList.ResFunc func)
	{
		// Waiting one frame first means none of the request building runs inside the caller's
		// frame; SendRequest returns at once and the work starts on the next frame.
		yield return null;
		
		// The "api" field comes from req.ToString(), so the request object's string form picks the
		// server endpoint; the other fields are that endpoint's parameters.
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		jreq.SetField("division_uid", req.m_nDivisionUID);
		jreq.SetField("target_user_uid", req.m_nUserUID);

		// These two locals are captured by the lambda below. SendSeqAfter runs as its own
		// coroutine, and the callback stores the raw reply and clears snding, which ends the
		// polling loop.
		string webres = null;
		bool snding = true;
		StartCoroutine( SendSeqAfter(jreq, (string webres1) => {
			webres = webres1;
			snding = false;
		}));

		// Polls once per frame until SendSeqAfter's callback has fired; if it never fires, this
		// coroutine never continues and func is never called.
		while(snding){
			yield return null;
		}

		// When CheckRetryFail reports true, the retry handling runs in a separate coroutine and
		// this one stops, so func is not called on this path.
		if(CheckRetryFail()){
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		// When EndWeb2 returns false, the reply is not parsed at all. The caller gets a fresh
		// NewRes with m_iReturnCode forced to 200, straight away, without ProcWaitingAfter or
		// ProcResponseAfter.
		if (!EndWeb2(webres, out webtext))
		{
			FishingResDivisionFishList res = req.NewRes;
			res.m_iReturnCode = 200;
			func(res);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];


			// The code stays -1 if "result" has no "code" key, and that -1 is what later lands in
			// res.m_iReturnCode.
			int code = -1;
			if(jresult.IsExists("code")){
				code = jresult["code"].safeInt;
			}
			string message = jresult["message"].safeStr;
			// CheckReturn sees the code and message before any response object exists, so it works
			// from the request alone.
			CheckReturn(req, code, message);

			//웨이팅 목록 생성
			yield return StartCoroutine(ProcWaitingAfter(jres));

			// The response is built only after ProcWaitingAfter has finished. SetCommonRes fills
			// the shared fields, and then the server code is copied in, which IsReturnFail is read
			// from below.
			FishingResDivisionFishList res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;
			
			
			// Fish are parsed only on success and when "fish_list" is present. The cached
			// UserInfo.Division.FishDataList is overwritten, with bSave passed through, only when
			// the target user is the logged-in user (CompareTo returns 0), yet res.m_listFish is
			// filled for any target user.
			if(!res.IsReturnFail && jres.IsExists("fish_list")){
				//내것일때만 저장
				if(UserInfo.UserUID.CompareTo(req.m_nUserUID) == 0){
					UserInfo.Division.FishDataList.JsonToData(jres["fish_list"], bSave);
				}

				// Each entry becomes a FishingDivisionFishData built from five keys. The same JSON
				// is parsed twice: once into the user cache above and once here into the response
				// list.
				foreach(JSONObject jitem in safeList(jres["fish_list"]))
				{ 
					FishingDivisionFishData fishData = new FishingDivisionFishData();
					fishData.m_strFishID = jitem["fish_id"].safeStr;
					fishData.m_fFishLen = jitem["fish_len"].safeFloat;
					fishData.m_nPoint = jitem["point"].safeInt;
					fishData.m_nRare = jitem["rare"].safeInt;
					fishData.m_iFishType = jitem["type"].safeInt;
					
					res.m_listFish.Add(fishData);
				}
			}

			// func is not called directly; it is handed to ProcResponseAfter as a callback, and
			// this coroutine waits until ProcResponseAfter completes.
			yield return StartCoroutine(ProcResponseAfter(res, jres, ()=>{
				func(res);
			}));
		}
	}
	

//-------------------------------------------------------------------
	//인게임 리스트
//-------------------------------------------------------------------
	IEnumerator SendAfter(FishingReqDivisionFishList2 req, bool bSave, FishingReqDivisionFishList2.ResFunc func)
	{
		// The in-game variant asks for two users' lists at once: target 1 is the player and target
		// 2 the opponent.
		yield return null;

		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		jreq.SetField("division_uid", req.m_nDivisionUID);
		jreq.SetField("target_user_uid_1", req.m_nMyUserUID);
		jreq.SetField("target_user_uid_2", req.m_nOpponentUserUID);
		// The server's "is_in_game" flag is sent from m_bIgnoreOpponent; the same flag later
		// decides whether ranking data and full opponent details are read.
		jreq.SetField("is_in_game", req.m_bIgnoreOpponent);

		string webres = null;
		bool snding = true;
		StartCoroutine( SendSeqAfter(jreq, (string webres1) => {
			webres = webres1;
			snding = false;
		}));

		while(snding){
			yield return null;
		}

		if(CheckRetryFail()){
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResDivisionFishList2 res = req.NewRes;
			res.m_iReturnCode = 200;
			func(res);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];


			int code = -1;
			if(jresult.IsExists("code")){
				code = jresult["code"].safeInt;
			}
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);

			//웨이팅 목록 생성
			yield return StartCoroutine(ProcWaitingAfter(jres));

			FishingResDivisionFishList2 res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;
			
			
			// Nothing below runs on a failed return code. On success, fish_list_1 and fish_list_2
			// are handled independently, and either may be missing.
			if(!res.IsReturnFail){
				if(jres.IsExists("fish_list_1")){
					//리턴값이 있어야지

					JSONObject fishList1 = jres["fish_list_1"];
					
					// Unlike the single-list request, fish_list_1's "list" is written to
					// UserInfo.Division.FishDataList with no check of whose list it is, and each
					// entry is also copied into res.m_listFish.
					if(fishList1.IsExists("list")){
						UserInfo.Division.FishDataList.JsonToData(fishList1["list"], bSave);

						//내 어장 정보 저장
						foreach(JSONObject jitem in safeList(fishList1["list"]))
						{ 
							FishingDivisionFishData fishData = new FishingDivisionFishData();
							fishData.m_strFishID = jitem["fish_id"].safeStr;
							fishData.m_fFishLen = jitem["fish_len"].safeFloat;
							fishData.m_nPoint = jitem["point"].safeInt;
							fishData.m_nRare = jitem["rare"].safeInt;
							fishData.m_iFishType = jitem["type"].safeInt;
							
							res.m_listFish.Add(fishData);
						}//end of foreach()
					}
					

					// 랭킹 정보 업데이트
					if(req.m_bIgnoreOpponent)
					{
						// InGameRanking is refreshed from "division" first. Comparing m_myPrevData
						// with m_myData then queues the NewRankByFishList animation only when both
						// snapshots exist and their ranks differ, for example previous rank 7 and
						// new rank 5.
						if(jres.IsExists("division")){
							UserInfo.Division.InGameRanking.JsonToData(jres["division"]);
							
							UserDivisionData.InGameRankingInfo igRanking = UserInfo.Division.InGameRanking;
							// Both snapshots are checked for null before comparing ranks, and the
							// rank is read from m_myData only when a current entry exists.
							bool bNotNull = (igRanking.m_myPrevData != null && igRanking.m_myData != null);
							if(bNotNull && igRanking.m_myPrevData.m_iRank != igRanking.m_myData.m_iRank) {
								UserInfo.Division.AddAnimation(DivisionAniType.NewRankByFishList);
							}
							if(igRanking.m_myData != null) {
								res.m_nMyRank = igRanking.m_myData.m_iRank;
							}
						}
						// The order matters here. A "rank" inside fish_list_1 overrides the rank
						// taken from division data, so division rank 5 with fish_list_1 rank 3
						// leaves m_nMyRank at 3.
						if(fishList1.IsExists("rank")){
							res.m_nMyRank = fishList1["rank"].safeInt;
						}
					}
				}



				// 상대의 랭킹 정보 얻기
				if( jres.IsExists("fish_list_2") ) 
				{
					JSONObject fishList2 = jres["fish_list_2"];
					// user_uid is read whenever fish_list_2 exists, even when it has no "list" and
					// whatever m_bIgnoreOpponent is.
					res.m_nUserUID = fishList2["user_uid"].safeLong;
					
					if(fishList2.IsExists("list")){
						
						// The opponent's fish go through JsonToOpponentData, not JsonToData, so
						// they do not overwrite the player's own cached list.
						UserInfo.Division.FishDataList.JsonToOpponentData(fishList2["list"]);
					}

					
					FishingDivisionRankData opponentData = new FishingDivisionRankData();
					if(req.m_bIgnoreOpponent)
					{
						// Each opponent field keeps its default (0 or an empty string) when its
						// key is missing, so a reply with only "rank" still yields a complete
						// record.
						long hub_uid = 0;
						string hub_id = string.Empty;
						int level = 0;
						int tier = 0;
						int rank = 0;
						if(fishList2.IsExists("hub_uid")){
							hub_uid = fishList2["hub_uid"].safeLong;
						}
						if(fishList2.IsExists("hub_id")){
							hub_id = fishList2["hub_id"].safeStr;
						}
						if(fishList2.IsExists("level")){
							level = fishList2["level"].safeInt;
						}
						if(fishList2.IsExists("tier")){
							tier = fishList2["tier"].safeInt;
						}
						if(fishList2.IsExists("rank")){
							rank = fishList2["rank"].safeInt;
						}
						
						opponentData.m_nHubUID = hub_uid;
						opponentData.m_strHubID = hub_id;
						opponentData.m_iLevel = level;
						opponentData.m_iTier = tier;
						opponentData.m_iRank = rank;
					}
					else {
						// When m_bIgnoreOpponent is false, only the rank is set, to -1000, and the
						// hub, level and tier fields keep their defaults.
						opponentData.m_iRank = -1000; //except map data
					}
					
					// The opponent record is stored through m_opponentRankData_Set in both
					// branches, as long as fish_list_2 was present.
					res.m_opponentRankData_Set(opponentData);
				}
			}

			yield return StartCoroutine(ProcResponseAfter(res, jres, ()=>{
				func(res);
			}));
		}
	}
		
	/// <summary>
	/// Returns as soon as the coroutine is started; the result arrives later through func, after at
	/// least one frame.
	/// </summary>
	public void SendRequest(FishingReqDivisionFishList2 req, bool bSave, FishingReqDivisionFishList2.ResFunc func)
	{	
		StartCoroutine( 
			SendAfter(req, bSave, func));
	}	
//-------------------------------------------------------------------
	//낚시왕 보상 리스트
//-------------------------------------------------------------------		
	IEnumerator SendAfter(FishingReqDivisionRewardList req, FishingReqDivisionRewardList.ResFunc func)
	{
		// The reward list request carries nothing beyond the api name.
		yield return null;

		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());

		string webres = null;
		bool snding = true;
		StartCoroutine( SendSeqAfter(jreq, (string webres1) => {
			webres = webres1;
			snding = false;
		}));

		while(snding){
			yield return null;
		}

		if(CheckRetryFail()){
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResDivisionRewardList res = req.NewRes;
			res.m_iReturnCode = 200;
			func(res);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];


			int code = -1;
			if(jresult.IsExists("code")){
				code = jresult["code"].safeInt;
			}
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);

			//웨이팅 목록 생성
			yield return StartCoroutine(ProcWaitingAfter(jres));

			FishingResDivisionRewardList res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;

			
			if(!res.IsReturnFail){
				// SetRewardList receives the whole "res" object, not a sub-key, and only on
				// success, so a failed reply leaves the previous reward list in place.
				UserInfo.Division.SetRewardList(jres);
			}

			yield return StartCoroutine(ProcResponseAfter(res, jres, ()=>{
				func(res);
			}));
		}
	}
		
	public void SendRequest(FishingReqDivisionRewardList req, FishingReqDivisionRewardList.ResFunc func)
	{	
		StartCoroutine( 
			SendAfter(req, func));
	}
	

//-------------------------------------------------------------------
	//낚시왕 보상 받기
//-------------------------------------------------------------------		
	IEnumerator SendAfter(FishingReqDivisionRewardTake req, FishingReqDivisionRewardTake.ResFunc func)
	{
		// The last input position is read before the first yield, so the reward particles later
		// start from where the player was pointing when the request began, not from any later
		// input.
		Vector3 gp_pos = GParticleCamera.LastInputPosition;
		yield return null;

		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		jreq.SetField("division_uid", req.m_nDivisionUID);
		jreq.SetField("reward_type", req.m_iRewardType);
		// The user item list is added to the request and completes before sending starts, because
		// this is a yield return on a nested coroutine.
		yield return StartCoroutine(SetUserItemListAfter(jreq));

		string webres = null;
		bool snding = true;
		StartCoroutine( SendSeqAfter(jreq, (string webres1) => {
			webres = webres1;
			snding = false;
		}));

		while(snding){
			yield return null;
		}

		if(CheckRetryFail()){
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResDivisionRewardTake res = req.NewRes;
			res.m_iReturnCode = 200;
			func(res);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];


			int code = -1;
			if(jresult.IsExists("code")){
				code = jresult["code"].safeInt;
			}
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);

			//웨이팅 목록 생성
			yield return StartCoroutine(ProcWaitingAfter(jres));

			FishingResDivisionRewardTake res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;

			// The cash, gold and energy amounts are read before the success check but are used
			// only on success, in the particle step after the callback.
			int iAddCash = jres["add_cash"].safeInt;
			int iAddGold = jres["add_gold"].safeInt;
			int iAddEnergy = jres["add_energy"].safeInt;

			if(!res.IsReturnFail){
				// ProcCommonReward applies the reward data from the reply; the new-mail flag is
				// read separately, and it only ever raises UserInfo.IsMailExists to true and never
				// clears it.
				PhpManagerProc.ProcCommonReward(jres);

				res.m_bNewMail = jres["new_mail"].safeBool;
				if(res.m_bNewMail){
					UserInfo.IsMailExists = true;
				}
			}

			yield return StartCoroutine(ProcResponseAfter(res, jres, ()=>{
				func(res);
			}));

			// The particles and the energy refresh run after ProcResponseAfter and func have
			// finished, so the caller's handling comes before these visual effects. The energy top
			// bar is refreshed only when some energy was granted (iAddEnergy > 0).
			if(!res.IsReturnFail){
				GParticleCamera.PlayCash(iAddCash, gp_pos);
				GParticleCamera.PlayGold(iAddGold, gp_pos);
				if(iAddEnergy > 0) {
					GParticleCamera.RefreshTopbarEnergy();
				}
			}
		}
	}
		
	public void SendRequest(FishingReqDivisionRewardTake req, FishingReqDivisionRewardTake.ResFunc func)
	{	
		StartCoroutine( 
			SendAfter(req, func));
	}

//-------------------------------------------------------------------
	//SNS URL
//-------------------------------------------------------------------		
	IEnumerator SendAfter(FishingReqGetSNSUrl req, FishingReqGetSNSUrl.ResFunc func)
	{
		yield return null;

		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		// The language code and social type are sent as given; the reply's "url" is copied into
		// m_strURL only on success and when it is present, so otherwise m_strURL keeps whatever
		// NewRes gave it.
		jreq.SetField("lang_code", req.m_iLangCode);
		jreq.SetField("social_type", req.m_iSocialType);

		string webres = null;
		bool snding = true;
		StartCoroutine( SendSeqAfter(jreq, (string webres1) => {
			webres = webres1;
			snding = false;
		}));

		while(snding){
			yield return null;
		}

		if(CheckRetryFail()){
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResGetSNSUrl res = req.NewRes;
			res.m_iReturnCode = 200;
			func(res);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];


			int code = -1;
			if(jresult.IsExists("code")){
				code = jresult["code"].safeInt;
			}
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);

			//웨이팅 목록 생성
			yield return StartCoroutine(ProcWaitingAfter(jres));

			FishingResGetSNSUrl res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;

			if(!res.IsReturnFail){
			
				if(jres.IsExists("url")){
					res.m_strURL = jres["url"].safeStr;
				}
			}

			yield return StartCoroutine(ProcResponseAfter(res, jres, ()=>{
				func(res);
			}));
		}
	}
		
	public void SendRequest(FishingReqGetSNSUrl req, FishingReqGetSNSUrl.ResFunc func)
	{	
		StartCoroutine( 
			SendAfter(req, func));
	}		
	

//-------------------------------------------------------------------
	//언어 변경
//-------------------------------------------------------------------		
	IEnumerator SendAfter(FishingReqChangeLanguage req, FishingReqChangeLanguage.ResFunc func)
	{
		yield return null;

		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());

		string webres = null;
		bool snding = true;
		StartCoroutine( SendSeqAfter(jreq, (string webres1) => {
			webres = webres1;
			snding = false;
		}));

		while(snding){
			yield return null;
		}

		if(CheckRetryFail()){
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResChangeLanguage res = req.NewRes;
			res.m_iReturnCode = 200;
			func(res);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];


			int code = -1;
			if(jresult.IsExists("code")){
				code = jresult["code"].safeInt;
			}
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);

			//웨이팅 목록 생성
			yield return StartCoroutine(ProcWaitingAfter(jres));

			FishingResChangeLanguage res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;

			// Shortcut data is parsed from the whole "res" object, and only when the reply is a
			// success and holds the "social_network_shoutcut_list" key; otherwise the existing
			// shortcut data is left as it is.
			if(!res.IsReturnFail && jres.IsExists("social_network_shoutcut_list")){
				UserInfo.SocialNetworkShortcutData.Parse(jres);
			}

			yield return StartCoroutine(ProcResponseAfter(res, jres, ()=>{
				func(res);
			}));
		}
	}
		
	public void SendRequest(FishingReqChangeLanguage req, FishingReqChangeLanguage.ResFunc func)
	{	
		StartCoroutine( 
			SendAfter(req, func));
	}	
    #region[진주펄_고정]
	IEnumerator SendAfter(FishingReqPearlFavorite req, FishingReqPearlFavorite.ResFunc func)
	{
		yield return null;
		
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
        jreq.SetField("socket_item_uid", req.m_nSocketUID);        
		// The favorite flag is sent as the integer 1 or 0, not as a JSON boolean.
		jreq.SetField("state", req.m_bFavorite ? 1 : 0);
		
		string webres = null;
		bool snding = true;
		StartCoroutine( SendSeqAfter(jreq, (string webres1) => {
			webres = webres1;
			snding = false;
		}));

		while(snding){
			yield return null;
		}

		if(CheckRetryFail()){
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}
		
		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResPearlFavorite res = req.NewRes;
			res.m_iReturnCode = 200;
			func(res);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];
			int code = -1;
			if(jresult.IsExists("code")){
				code = jresult["code"].safeInt;
			}
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);
			//웨이팅 목록 생성
			yield return StartCoroutine(ProcWaitingAfter(jres));
			FishingResPearlFavorite res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;
			if(!res.IsReturnFail){
				// The response and the local cache take the "state" echoed by the server, not
				// req.m_bFavorite. The pearl is looked up by the same socket UID that was sent,
				// and if no cached pearl matches, only the response carries the new value.
				res.m_bFavorite = jres["state"].safeBool;

				//저장된 데이터 수정
				EquipSocketItemInfo pearl = UserInfo.GetUserPearlItem(req.m_nSocketUID);
				if(pearl != null) {
					pearl.m_bFavorite = res.m_bFavorite;
				}
			}
			yield return StartCoroutine(ProcResponseAfter(res, jres, ()=>{
				func(res);
			}));
		}
	}
	public void SendRequest(FishingReqPearlFavorite req, FishingReqPearlFavorite.ResFunc func)
	{	
		StartCoroutine( SendAfter(req, func));
	}
    #endregion
//-------------------------------------------------------------------
	//복귀 유저 이벤트 보상받기
	// - request
	//   api
	//   target_day (7 or 14 or 30)
	// 
	// - responce
	//   target_day (7 or 14 or 30)
	//-------------------------------------------------------------------
	IEnumerator SendAfter(FishingReqComeBackEvent req, FishingReqComeBackEvent.ResFunc func)
	{
		yield return null;

		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		jreq.SetField("target_day", req.m_iTargetDay);

		string webres = null;
		bool snding = true;
		StartCoroutine( SendSeqAfter(jreq, (string webres1) => {
			webres = webres1;
			snding = false;
		}));

		while(snding){
			yield return null;
		}

		if(CheckRetryFail()){
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResComeBackEvent res = req.NewRes;
			res.m_iReturnCode = 200;
			func(res);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];


			int code = -1;
			if(jresult.IsExists("code")){
				code = jresult["code"].safeInt;
			}
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);

			//웨이팅 목록 생성
			yield return StartCoroutine(ProcWaitingAfter(jres));

			// Apart from the common fields set by SetCommonRes, nothing specific to this endpoint
			// is read from the reply; the caller gets only the return code and the common data.
			FishingResComeBackEvent res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;

			yield return StartCoroutine(ProcResponseAfter(res, jres, ()=>{
				func(res);
			}));
		}
	}

	public void SendRequest(FishingReqComeBackEvent req, FishingReqComeBackEvent.ResFunc func)
	{	
		StartCoroutine( 
			SendAfter(req, func));
	}	

	

//-------------------------------------------------------------------
	//주간 미션 정보
	// - request
	//   api
	// 
	// - responce
	//		guild_point
	//		bounty_point
	//		week
	//		mission
	//			N
	//				uid
	//				id
	//				cur_value
	//				prev_value	주간미션 판단 기준 값(초기값 또는 보상받았을 때의 값) - 초기값은 0
	//				is_done 		미션갱신 여부(0/1) - 줄때는 Y/N
	//
	//-------------------------------------------------------------------
	IEnumerator SendAfter(FishingReqWeeklyMission req, FishingReqWeeklyMission.ResFunc func)
	{
		yield return null;

		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());

		string webres = null;
		bool snding = true;
		StartCoroutine( SendSeqAfter(jreq, (string webres1) => {
			webres = webres1;
			snding = false;
		}));

		while(snding){
			yield return null;
		}

		if(CheckRetryFail()){
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResWeeklyMission res = req.NewRes;
			res.m_iReturnCode = 200;
			func(res);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];


			int code = -1;
			if(jresult.IsExists("code")){
				code = jresult["code"].safeInt;
			}
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);

			//웨이팅 목록 생성
			yield return StartCoroutine(ProcWaitingAfter(jres));

			FishingResWeeklyMission res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;
			if(!res.IsReturnFail){
                // The reply is logged only when D.L is true. ParsingJson then receives the whole
                // "res" object, and only on success.
                if(D.L) Debug.Log(string.Format("FishingReqWeeklyMission : {0}", jres.ToString()));
				WeeklyMissionEventInfo.Instance.ParsingJson(jres);
			}

			yield return StartCoroutine(ProcResponseAfter(res, jres, ()=>{
				func(res);
			}));
		}
	}

	public void SendRequest(FishingReqWeeklyMission req, FishingReqWeeklyMission.ResFunc func)
	{	
		StartCoroutine( 
			SendAfter(req, func));
	}




//-------------------------------------------------------------------
	//주간 미션목표 달성후 보상받기
	// - request
	//   api
	//   mission_index	int	Y	목표달성한 미션 인덱스
	// 
	// - responce
	//
	//-------------------------------------------------------------------
	IEnumerator SendAfter(FishingReqWeeklyMissionReward req, FishingReqWeeklyMissionReward.ResFunc func)
	{
		yield return null;

		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
		jreq.SetField("mission_index", req.m_iMissionIndex);
		// The item list and then the material list are added to the request one after the other,
		// each finishing before the request is sent.
		yield return StartCoroutine(SetUserItemListAfter(jreq));
		yield return StartCoroutine(SetUserMaterialListAfter(jreq));

		string webres = null;
		bool snding = true;
		StartCoroutine( SendSeqAfter(jreq, (string webres1) => {
			webres = webres1;
			snding = false;
		}));

		while(snding){
			yield return null;
		}

		if(CheckRetryFail()){
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResWeeklyMissionReward res = req.NewRes;
			res.m_iReturnCode = 200;
			func(res);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];


			int code = -1;
			if(jresult.IsExists("code")){
				code = jresult["code"].safeInt;
			}
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);

			//웨이팅 목록 생성
			yield return StartCoroutine(ProcWaitingAfter(jres));

			FishingResWeeklyMissionReward res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;
			if(!res.IsReturnFail){
                if(D.L) Debug.Log(string.Format("FishingReqWeeklyMissionReward : {0}", jres.ToString()));
				// The energy, gold, cash, ticket and point values are assigned as server totals,
				// not added as deltas. m_iEnergy is set before SetEnergyData(iEnergySecond) runs,
				// so that call sees the new energy, which the timer rule in the comment below
				// depends on.
				int iEnergy = jres["energy"].safeInt;
				int iEnergySecond = jres["energy_left_time"].safeInt;
				UserInfo.Data.m_iEnergy = iEnergy;
				// 현재 에너지가 최대치 이상이면, 타이머를 체크하지 않도록 지정
				UserInfo.Instance.SetEnergyData(iEnergySecond);
				UserInfo.Data.m_iGold = jres["gold"].safeInt;
				UserInfo.Data.m_iCash = jres["cash"].safeInt;
				UserInfo.Data.m_iGachaTicket    = jres["gacha"].safeInt;
	            UserInfo.Data.m_iGachaGoldTicket = jres["gacha_gold"].safeInt;
	            UserInfo.Data.m_iGachaCashTicket = jres["gacha_cash"].safeInt;
	            UserInfo.Data.m_iGachaGoldPearlTicket = jres["gacha_pearl_normal"].safeInt;
	            UserInfo.Data.m_iGachaCashPearlTicket = jres["gacha_pearl_premium"].safeInt;
	            UserInfo.Data.m_iPearlPoint = jres["pearl_point"].safeInt;
				// Pearl flour goes through UserInfo.SetPearlFlour instead of a direct field
				// assignment like the values around it.
				UserInfo.SetPearlFlour(jres["pearl_flour"].safeInt);
				UserInfo.Data.m_iGuildPoint = jres["guild_point"].safeInt;
				// The weekly mission state is re-parsed from this same reply after the currency
				// fields are set, so the mission data and the totals come from one server
				// response.
				WeeklyMissionEventInfo.Instance.ParsingJson(jres);
			}

			yield return StartCoroutine(ProcResponseAfter(res, jres, ()=>{
				func(res);
			}));
		}
	}

	public void SendRequest(FishingReqWeeklyMissionReward req, FishingReqWeeklyMissionReward.ResFunc func)
	{	
		StartCoroutine( 
			SendAfter(req, func));
	}



	//-------------------------------------------------------------------
	//협력공격 업데이트
	// request
	//   api 
	// responce
	// 		first : 협력의 리스트가 0부터 누적
	//		uid			int	Y	유저 고유번호
	//		nickname	string	Y	유저 닉네임
	//		fail_cnt : 협력공격이 실패할 경우 패널티값
	//		guild_team_work_buff :	협력보너스
	//
	//-------------------------------------------------------------------
	IEnumerator SendAfter(FishingReqGuildTeamworkUpdate req, FishingReqGuildTeamworkUpdate.ResFunc func)
	{
		yield return null;

		JSONObject jreq = JSONObject.obj;
		jreq.SetField("api", req.ToString());
			
		string webres = null;
		bool snding = true;
		StartCoroutine( SendSeqAfter(jreq, (string webres1) => {
			webres = webres1;
			snding = false;
		}));

		while(snding){
			yield return null;
		}

		if(CheckRetryFail()){
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResGuildTeamworkUpdate res = req.NewRes;
			res.m_iReturnCode = 200;
			func(res);
		}
		else
		{
			JSONObject json = new JSONObject(webtext);
			JSONObject jresult = json["result"];
			JSONObject jres = json["res"];


			int code = -1;
			if(jresult.IsExists("code")){
				code = jresult["code"].safeInt;
			}
			string message = jresult["message"].safeStr;
			CheckReturn(req, code, message);

			//웨이팅 목록 생성
			yield return StartCoroutine(ProcWaitingAfter(jres));

			FishingResGuildTeamworkUpdate res = req.NewRes;
			res.SetCommonRes(jres);
			res.m_iReturnCode = code;
			if(!res.IsReturnFail){
				// The teamwork list is cleared before JsonToData, so entries missing from the new
				// reply do not survive from an earlier update; on failure the old list stays.
				GuildInfo.Teamwork.Clear();
				GuildInfo.Teamwork.JsonToData(jres);
			}

			yield return StartCoroutine(ProcResponseAfter(res, jres, ()=>{
				func(res);
			}));
		}
	}

	public void SendRequest(FishingReqGuildTeamworkUpdate req, FishingReqGuildTeamworkUpdate.ResFunc func)
	{	
		StartCoroutine( 
			SendAfter(req, func));
	}






	//-------------------------------------------------------------------
	//황금스킬 사용하기
	//-------------------------------------------------------------------
	public void SendRequest(FishingReqGuildGoldenTry req, FishingReqGuildGoldenTry.ResFunc func)
	{	
		// Like the other SendRequest overloads, this one only starts the SendAfter coroutine for
		// FishingReqGuildGoldenTry and returns at once; the outcome reaches func later.
		StartCoroutine( 
			SendAfter(req, func));
	}
}
