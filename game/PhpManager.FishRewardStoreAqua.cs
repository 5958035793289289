/*
 * Server round-trips for the fishing game: reporting a landed fish, buying from the random store,
 * selling and moving aquarium fish, setting the main aquarium, selling an item, and confirming a
 * gacha purchase. Each public entry point starts a SendAfter coroutine. That coroutine builds a
 * JSON request, waits for SendSeqAfter through a local flag, and stops on retry failure or on an
 * EndWeb2 failure. Otherwise it parses the "result" and "res" objects, runs CheckReturn and
 * ProcWaitingAfter, and writes the reply into a response and into shared state such as UserInfo.
 * The caller's callback fires inside ProcResponseAfter. Cash purchases first go through a
 * confirmation popup, and m_popupConfirm lets only one such popup be open at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using UnityEngine;

partial class PhpManager : MonoBehaviour
{
	/// <summary>
	/// Reports a landed fish along with snapshots of the player's items, aquariums, equipment,
	/// materials, fighting log and quests. It then applies the returned currencies, items, live
	/// bait, energy, mail, fever, contest, division and guild data. Unlike the other handlers here,
	/// it neither locks input nor shows the loading indicator.
	/// </summary>
	private IEnumerator SendAfter(FishingReqFishReward2 req, FishingReqFishReward2.ResFunc func)
	{
		// The touch position is captured before the first yield, so reward particles later spawn
		// where the player tapped even though the request takes several frames.
		Vector3 gp_pos = GParticleCamera.LastInputPosition;

		yield return null;

		JSONObject jreq = JSONObject.obj;

		jreq.SetField("api"                , req.ToString        ());
		jreq.SetField("level"              , req.m_iLevel          );
		jreq.SetField("fish_id"            , req.m_strFishID       );
		jreq.SetField("fish_len"           , req.m_fFishLength     );
		jreq.SetField("fish_time"          , req.m_fFightingTime   );
		jreq.SetField("fish_gold"          , req.m_iAddGold        );
		jreq.SetField("fish_exp"           , req.m_iAddExp         );
		jreq.SetField("fish_item"          , req.m_strAddItemID    );
		jreq.SetField("fish_point"         , req.m_fFishPoint      );
		jreq.SetField("map_id"             , req.m_strMapID        );
		jreq.SetField("contest_id"         , req.m_strContestID    );
		jreq.SetField("aqua_id"            , req.m_strAquariumID   );
		jreq.SetField("aqua_maxsize"       , req.m_iAquariumMaxSize);
		jreq.SetField("stamp_boss"         , req.m_bStampBoss      );
		jreq.SetField("stamp_special"      , req.m_bStampSpecial   );
		jreq.SetField("stamp_bigfish"      , req.m_bStampBigFish   );
		jreq.SetField("stamp_newrecord"    , req.m_bStampNewRecord );
		jreq.SetField("stamp_newfish"      , req.m_bStampNewFish   );
		jreq.SetField("booster_gold"       , req.m_bBoosterGold    );
		jreq.SetField("fish_grade"         , req.m_iFishGrade      );
		jreq.SetField("mission_fish"       , req.m_bMissionFish    );
		// The creation time comes from the static TargetFishInfo rather than from the request
		// object.
		jreq.SetField("fish_create_time"   , TargetFishInfo.m_nFishCreateTime);
		jreq.SetField("reward_action"      , req.m_iRewardAction   );

		jreq.SetField("facebook_share"     , req.m_bFacebookShare  );

		// SetUserPlayData fills its fields synchronously. The snapshot coroutines after it are
		// each awaited in turn, so every section is present in jreq before it is sent.
		SetUserPlayData(jreq);
		yield return StartCoroutine(SetUserItemListAfter   (jreq));
		yield return StartCoroutine(SetUserAquaListAfter   (jreq));
		yield return StartCoroutine(SetUserEquipAfter      (jreq));
		yield return StartCoroutine(SetUserMaterialListAfter(jreq));
		yield return StartCoroutine(SetLastFightingLogAfter(jreq));
		yield return StartCoroutine(SetUserQuestAfter      (jreq));

		// Flag-wait pattern: SendSeqAfter runs as its own coroutine, and its callback stores the
		// raw reply and clears snding. The loop below polls once per frame until that happens.
		string webres = null;
		bool snding = true;
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1){
			webres = webres1;
			snding = false;
		}));
		while(snding) yield return null;

		// When the retry handling reports failure, the retry coroutine takes over and func is
		// never called for this request.
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}

		string webtext;
		// If EndWeb2 rejects the reply, the callback gets a fresh response with return code 200
		// and no game state is touched.
		if (!EndWeb2(webres, out webtext))
		{
			FishingResFishReward2 res_err = req.NewRes;
			res_err.m_iReturnCode = 200;
			func(res_err);
			yield break;
		}

		JSONObject json = new JSONObject(webtext);
		JSONObject jresult = json["result"];
		JSONObject jres    = json["res"   ];

		// The code stays -1 when the result object has no "code" field.
		int    code    = -1;
		if (jresult.IsExists("code")) code = jresult["code"].safeInt;
		string message = jresult["message"].safeStr;

		// CheckReturn sees the raw code and message before any response object exists.
		CheckReturn(req, code, message);

		yield return StartCoroutine(ProcWaitingAfter(jres));

		FishingResFishReward2 res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;

		// On a failed return, the callback runs inside ProcResponseAfter and the coroutine stops
		// without applying rewards. Code -2 additionally raises a guild-withdraw event right after
		// the callback.
		if(res.IsReturnFail)
		{
			yield return StartCoroutine(ProcResponseAfter(res, jres, delegate
			{
				func(res);

				if (res.m_iReturnCode == -2)
				{
					GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.GUILD_WITHDRAW);
				}
			}));
			yield break;
		}

		res.m_iCash     = jres["cash"      ].safeInt;
		res.m_iGold     = jres["gold"      ].safeInt;
		res.m_iExp      = jres["exp"       ].safeInt;
		res.m_iAddExp   = jres["add_exp"   ].safeInt;
		res.m_bChangeLevel = jres["change_level"].safeBool;

		// The reward action is reset here and becomes 3 only when live bait was rewarded. Further
		// down, 3 routes the reward amounts to the landing popup instead of particle effects.
		res.m_iRewardAction = 0;

		// reward item
		if (jres.IsExists("item_uid"))
		{
			res.m_nItemUID    = jres["item_uid"    ].safeLong;
			res.m_strItemID   = jres["item_id"     ].safeStr;
			res.m_iItemCount  = jres["item_count"  ].safeInt;
			res.m_iItemUpgrade= jres["item_upgrade"].safeInt;
			res.m_strItemAttr = jres["item_attr"   ].safeStr;
		}

		// The aquarium fish uid is read only when the request named an aquarium, meaning a
		// non-empty ID. m_strAquariumID must be non-null here, or Length throws.
		if (req.m_strAquariumID.Length > 0)
		{
			res.m_nAquaFishUID = jres["aquafish_uid"].safeLong;
		}

		res.m_bContestTimeover = jres["contest_timeover"].safeBool;

		//common reward info
		PhpManagerProc.ProcCommonReward(jres);

		res.m_listLiveBait.Clear();
		foreach(JSONObject jitem in safeList(jres["list_live_bait_reward"]))
		{
			FishingItem item = new FishingItem();
			item.m_strItemID = jitem["id"      ].safeStr;
			item.m_iCount    = jitem["count"   ].safeInt;
			item.m_strAttr   = jitem["attr"    ].safeStr;
			item.m_iUpgrade  = jitem["upgrade" ].safeInt;
			item.m_nItemUID  = jitem["uid"     ].safeInt;

			res.m_listLiveBait.Add(item);
		}
		// For example, a reply with two live-bait entries gives a Count of 2, which switches the
		// reward action to 3.
		if(res.m_listLiveBait.Count > 0)
		{
			res.m_iRewardAction = 3;
		}

		// level up
		bool bChangeLevel = jres["change_level"].safeBool;
		// Energy is overwritten only on a level change, while the maximum energy is taken whenever
		// the server sends it.
		if (bChangeLevel)
		{
			UserInfo.Data.m_iEnergy     = jres["energy"     ].safeInt;
		}
		if (jres.IsExists("max_energy"))
		{
			int iEnergyMax = jres["max_energy"].safeInt;
			UserInfo.FullEnergy = iEnergyMax;
		}

		// mail check
		res.m_bNewMail = jres["new_mail"].safeBool;
		if (res.m_bNewMail)
		{
			UserInfo.IsMailExists = true;
		}
		// new mail check in reward item list
		foreach (JSONObject jitem in safeList(jres["reward_item_list"]))
		{
			// Entries with a non-zero uid are skipped. The loop stops at the first uid-0 entry
			// whose id is a pearl and marks a new pearl mail.
			string id  = jitem["id"].safeStr;
			long   uid = jitem["uid"].safeLong;

			// mail 만 받음
			if (uid != 0)
				continue;

			if (GameData.IsPearl(id) == false)  continue;

			res.m_bNewMailPearl = true;
			break;
		}

		// fever time
		if (jres.IsExists("fever_info"))
		{
			JSONObject fervercontest 	= jres["fever_info"];
			int iCurAmount				= fervercontest["count"].asInt();

			// The added amount must be computed before m_iCurAmount is overwritten. For example, a
			// previous count of 5 and a server count of 8 give m_iAddAmount 3.
			FeverTimeInfo.instance.m_iAddAmount		= iCurAmount - FeverTimeInfo.instance.m_iCurAmount;

			FeverTimeInfo.instance.m_iCurAmount 	= iCurAmount;
			// The server sends remaining seconds, which are turned into local clock times relative
			// to now.
			FeverTimeInfo.instance.m_FeverEndDate 	= DateTime.Now.AddSeconds(fervercontest["remain_time"].safeInt);
			FeverTimeInfo.instance.m_iFeverStatus 	= fervercontest["status"].asInt();
			FeverTimeInfo.instance.m_ResetDate 		= DateTime.Now.AddSeconds(fervercontest["reset_time"].safeInt);
			FeverTimeInfo.instance.m_iMaxAmount		= fervercontest["max_count"].asInt();
			FeverTimeInfo.instance.m_dKeepTime		= fervercontest["max_time"].asInt();
			FeverTimeInfo.instance.m_fDamagePercent = fervercontest["bonus_rate"].asFloat();
			FeverTimeInfo.instance.m_bShowDelay		= false;
			// The start is derived from the end minus the keep time. For example, an end 600
			// seconds from now with a max_time of 600 gives a start of now.
			FeverTimeInfo.instance.m_FeverStartDate = FeverTimeInfo.instance.m_FeverEndDate.AddSeconds(-FeverTimeInfo.instance.m_dKeepTime);			
		}



		// contest rank list
		foreach (JSONObject jitem in safeList(jres["contest_rank_list"]))
		{
			// Each server rank entry is appended to the response's contest list in the order
			// received.
			FishingContestV2RankData data = new FishingContestV2RankData();

			data.m_fValue      = jitem["value"].safeFloat;
			data.m_strHubID    = jitem["hub_id"].safeStr;
			data.m_iLevel      = jitem["level"].safeInt;
			data.m_strRanking  = jitem["text"].safeStr;

			res.m_listContestRankData.Add(data);
		}
		// my contest rank
		if (jres.IsExists("contest_rank_me"))
		{
			JSONObject jitem = jres["contest_rank_me"];

			// The player's own row writes into the existing m_myContestRankData object and uses
			// the local hub ID and level instead of server fields.
			FishingContestV2RankData data = res.m_myContestRankData;
			data.m_fValue      = jitem["value"].safeFloat;
			data.m_strHubID    = UserInfo.HubID;
			data.m_iLevel      = UserInfo.Data.m_iLevel;
			data.m_strRanking  = jitem["text"].safeStr;
		}
		if (jres.IsExists("division"))
		{
			UserInfo.Division.InGameRanking.JsonToData(jres["division"]);
		}

		// post level-up processing
		if (ProcRewardLevelUp(jres))
		{
			// When the level-up processing returns true, the response's new-mail flag is cleared.
			// UserInfo.IsMailExists, set earlier, is left as it was.
			res.m_bNewMail = false;
		}

		if (!res.IsReturnFail)
		{
			// The stored fighting log is cleared only for a successful result, after all response
			// fields are filled.
			TargetFishInfo.ClearLastFightingLog();
		}

		// ProcPacket runs before ProcResponseAfter, so its processing is done before the callback
		// sees the response.
		PhpManagerProc.ProcPacket(res, req);
		yield return StartCoroutine(ProcResponseAfter(res, jres, delegate
		{
			func(res);
		}));

		// guild data apply
		if (GuildInfo.Data != null)
		{
			// Guild gold and the member entry are applied after the callback has already run.
			GuildInfo.Data.m_nGold = jres["guild_gold"].safeLong;
			GuildInfo.UpdateMember(UserInfo.HubUID, jres["guild_member"]);
		}

		// reward
		int   iAddCash = jres["add_cash"].safeInt;
		int   iAddGold   = jres["add_gold"  ].safeInt;
		int   iAddExp    = jres["add_exp"   ].safeInt;
		int   iAddEnergy = jres["add_energy"].safeInt;
		long  nAddGuildGold = jres["donate_gold"].safeLong;

		// Normal rewards play particle effects at the captured touch position. Live-bait rewards
		// instead hand the amounts to the landing popup, and nothing is shown if that popup does
		// not exist.
		if (res.m_iRewardAction != 3)
		{
			GParticleCamera.PlayCash  (iAddCash  , gp_pos);
			GParticleCamera.PlayGold  (iAddGold  , gp_pos);
			GParticleCamera.PlayExp   (iAddExp   , gp_pos);
			GParticleCamera.PlayEnergy(iAddEnergy, gp_pos);
		}
		else
		{
			// make bait
			if (PopupLandingSuccessCamera.Instance != null)
			{
				PopupLandingSuccessCamera popup = PopupLandingSuccessCamera.Instance;
				popup.RewardSettingForMakeBait(iAddGold, iAddCash, iAddExp, iAddEnergy, nAddGuildGold);
			}
		}

		// The top-bar energy is refreshed on a level change or when energy was gained.
		if (res.m_bChangeLevel || iAddEnergy > 0)
		{
			GParticleCamera.RefreshTopbarEnergy();
		}
	}
	
	/// <summary>
	/// Random store purchase entry point. A cash price above zero requires confirmation first,
	/// while gold-only or free purchases are sent at once. If a confirmation popup is already open,
	/// the call is dropped and func is not called.
	/// </summary>
	public void SendRequest(string strItemID, int iGoldPrice, int iCashPrice, FishingReqRandomStoreReward.ResFunc func)
	{
        FishingReqRandomStoreReward req = new FishingReqRandomStoreReward();
		req.m_strSelectItemID	= strItemID;
		req.m_iCashPrice		= iCashPrice;
		req.m_iGoldPrice		= iGoldPrice;
		
		if (req.m_iCashPrice > 0)
		{
			if (m_popupConfirm != null)
			{
				// 이미 팝업이 떠 있다. 아직 처리하는 중
				return;
			}
			
			m_popupConfirm = PopupCamera.Instantiate();
			m_popupConfirm.m_textContents.LocalizedText = Localization.Get("#ConsumeCashDesc", req.m_iCashPrice);
			m_popupConfirm.m_textTitle.LocalizedText = "#S7_BuyCashTitle";
			m_popupConfirm.m_delegateHide = delegate (PopupCamera a) { };
			m_popupConfirm.m_delegateCommand = delegate (PopupCamera popup, bool yes)
			{
				// The popup is hidden first. A yes answer then starts the send coroutine directly,
				// and m_popupConfirm is released for either answer so a later purchase can open a
				// new popup.
				popup.Hide();
				
				if (yes)
				{
					StartCoroutine(SendAfter(req, func));
				}
				
				// Check 화면의 처리가 끝났다.
				m_popupConfirm = null;
			};
			
			m_popupConfirm.Show();
		}
		else
		{
			SendRequest(req, func);
		}
	}
	
	public void SendRequest(FishingReqRandomStoreReward req, FishingReqRandomStoreReward.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}
	
	/// <summary>
	/// Input stays locked and the loading indicator stays visible from before the first yield until
	/// the reply arrives. Both are released before the result checks, so every outcome after the
	/// send leaves input unlocked.
	/// </summary>
	private IEnumerator SendAfter(FishingReqRandomStoreReward req, FishingReqRandomStoreReward.ResFunc func)
	{
		Vector3 gp_pos = GParticleCamera.LastInputPosition;
		
		UIManager.SafeLockInput  ();
		PluginManager.Instance.ShowLoading();
		
		yield return null;
		
		JSONObject jreq = JSONObject.obj;
		
		jreq.SetField("api"                , req.ToString        ());
		jreq.SetField("user_uid"           , UserInfo.UserUID);
		jreq.SetField("select_item_id"     , req.m_strSelectItemID);
		jreq.SetField("cash_price"         , req.m_iCashPrice);
		jreq.SetField("gold_price"         , req.m_iGoldPrice);

		// Only the item list snapshot is attached to this request.
		yield return StartCoroutine(SetUserItemListAfter   (jreq));
		
		string webres = null;
		bool snding = true;
		
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
		{
			webres = webres1;
			snding = false;
		}));
		
		while(snding) yield return null;
		
		UIManager.SafeUnlockInput  ();
		PluginManager.Instance.HideLoading();
		
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}
		
		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResRandomStoreReward res_err = req.NewRes;
			res_err.m_iReturnCode	= 200;
			
			func(res_err);
			yield break;
		}
		
		JSONObject json = new JSONObject(webtext);
		JSONObject jresult = json["result"];
		JSONObject jres    = json["res"   ];
		
		int    code    = -1;
		if (jresult.IsExists("code"))    code    = jresult["code"].safeInt;
		string message = jresult["message"].safeStr;
		
		CheckReturn(req, code, message);
		
		yield return StartCoroutine(ProcWaitingAfter(jres));
		
		FishingResRandomStoreReward res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;
		if (res.IsReturnFail)
		{
			// Code -2 shows a popup offering the cash shop, and func is not called on that path.
			// Every other failure goes through ProcResponseAfter with the callback.
			if (res.IsReturn(-2))
			{
				PopupCamera popupFail = PopupCamera.Instantiate();
				popupFail.m_delegateHide = delegate (PopupCamera a) {};
				popupFail.m_delegateCommand = delegate (PopupCamera popup, bool yes)
				{
					popupFail.Hide();
					
					//상점화면으로
					if (yes)
					{
						// 캐시 부족 오류
						GameData.PoupShowInAppCashShop(null);
					}
				};
				
				popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
				popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreCash";
				popupFail.Show();
			}
			else
			{
				yield return StartCoroutine(ProcResponseAfter(res, jres, delegate
				{
					func(res);
				}));
			}			
			
			yield break;
		}

		int iAddCash      = jres["add_cash"      ].safeInt;
		int iAddGold      = jres["add_gold"      ].safeInt;
		int iAddEnergy    = jres["add_energy"    ].safeInt;
		int iAddGachaTicket     = jres["add_gacha"     ].safeInt;
		int iAddGachaGoldTicket = jres["add_gacha_gold"].safeInt;
		int iAddGachaCashTicket = jres["add_gacha_cash"].safeInt;

		int iGachaGoldPearlTicket = jres["add_gacha_pearl_normal" ].safeInt;
		int iGachaCashPearlTicket = jres["add_gacha_pearl_premium"].safeInt; 
		
		// The server's absolute totals overwrite the local user data directly rather than being
		// added to it.
		UserInfo.Data.m_iCash			= jres["cash"			].safeInt;
		UserInfo.Data.m_iGold			= jres["gold"			].safeInt;
		UserInfo.Data.m_iEnergy			= jres["energy"			].safeInt;
		UserInfo.Data.m_iGachaTicket	= jres["gacha"		].safeInt;
		UserInfo.Data.m_iGachaGoldTicket	= jres["gacha_gold"	].safeInt;
		UserInfo.Data.m_iGachaCashTicket	= jres["gacha_cash"	].safeInt;
		
		UserInfo.Data.m_iGachaGoldPearlTicket	= jres["gacha_pearl_normal"].safeInt;
		UserInfo.Data.m_iGachaCashPearlTicket	= jres["gacha_pearl_premium"].safeInt;
		UserInfo.Data.m_iPearlPoint				= jres["pearl_point"].safeInt;
		
		int iCashPrice = jres["cash_price"].safeInt;
		int iGoldPrice = jres["gold_price"].safeInt;
		int iBefore_Cash = jres["before_cash"].safeInt;
		int iBefore_Gold = jres["before_gold"].safeInt;
		
		int iEnergySecond = jres["energy_left_time"].safeInt;		//에너지 재계산 사용
		UserInfo.Instance.SetEnergyData(iEnergySecond);				//에너지 재계산 사용
		
		res.m_bNewMail = jres["new_mail"].safeBool;
		if (res.m_bNewMail)
		{
			UserInfo.IsMailExists = true;
		}
		
		// The callback fires before the spend particles play.
		yield return StartCoroutine(ProcResponseAfter(res, jres, delegate
		{
			func(res);
		}));
		
		// The prices come from the server reply and are played as negative amounts. For example, a
		// cash_price of 30 plays PlayCash(-30).
		GParticleCamera.PlayCash(-iCashPrice, gp_pos);
		GParticleCamera.PlayGold(-iGoldPrice, gp_pos);

		if (iAddEnergy > 0)
		{
			GParticleCamera.RefreshTopbarEnergy();
		}
	}

	public void SendRequest(FishingReqSellAquaFish2 req, FishingReqSellAquaFish2.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}
	
	/// <summary>
	/// Sells aquarium fish: either the given fish or, with max_fish_only set, the set the server
	/// selects. The fish the server reports as sold are moved out of the local aquariums into the
	/// response.
	/// </summary>
	private IEnumerator SendAfter(FishingReqSellAquaFish2 req, FishingReqSellAquaFish2.ResFunc func)
	{
		Vector3 gp_pos = GParticleCamera.LastInputPosition;
		
		UIManager.SafeLockInput  ();
		PluginManager.Instance.ShowLoading();

		yield return null;

		JSONObject jreq = JSONObject.obj;
		
		jreq.SetField("api"           , req.ToString      ());
		jreq.SetField("aquafish_uid"  , req.m_nAquaFishUID);
		jreq.SetField("aqua_id"       , req.m_strAquaID   );
		jreq.SetField("max_fish_only" , req.m_bSellMaxFishOnly);
		
		string webres = null;
		bool snding = true;
		
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
		{
			webres = webres1;
			snding = false;
		}));
		
		while(snding) yield return null;
		
		UIManager.SafeUnlockInput  ();
		PluginManager.Instance.HideLoading();
		
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}
		
		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResSellAquaFish2 res_err = req.NewRes;
			res_err.m_iReturnCode   = 200;
			
			func(res_err);
			yield break;
		}
		
		JSONObject json = new JSONObject(webtext);
		JSONObject jresult = json["result"];
		JSONObject jres    = json["res"   ];
		
		int    code    = -1;
		if (jresult.IsExists("code")   ) code    = jresult["code"].safeInt;
		string message = jresult["message"].safeStr;
		
		CheckReturn(req, code, message);
		
		yield return StartCoroutine(ProcWaitingAfter(jres));
		
		FishingResSellAquaFish2 res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode   = code;
		res.m_iGold         = jres["gold"        ].safeInt;
		res.m_iCash         = jres["cash"        ].safeInt;
		res.m_iAddCash      = jres["add_cash"    ].safeInt;
		res.m_iAddGold      = jres["add_gold"    ].safeInt;
		// For each sold-fish log entry that yielded gold, the gold achievement is updated with the
		// gold value currently held in UserInfo.
		foreach(JSONObject i in safeList(jres["log_list"]))
		{
			string fish_id  = i["fish_id"].safeStr;
			int    gold     = i["gold"].safeInt;
			int    cash     = i["cash"].safeInt;
			if(gold > 0)
			{
				AchievementInfo.UpdateAchievementGold(UserInfo.Data.m_iGold);
			}
			if(cash > 0)
			{
			}
		}
		
		int iAddCash    = res.m_iAddCash;
		int iAddGold    = res.m_iAddGold;
		
		if (!res.IsReturnFail)
		{
			//껍데기 정보 반영
			UserInfo.Data.m_iGold = res.m_iGold;
			// Totals are overwritten only on success, although the response fields above are
			// filled either way.
			UserInfo.Data.m_iCash = res.m_iCash;

			//알판매 목록 삭제
			foreach (JSONObject juid in safeList(jres["sellfish_list"]))
			{
				// Each sold uid is looked for across every aquarium. Any uid that matches no local
				// fish is ignored.
				long aquafish_uid = juid.safeLong;

				foreach (FishingAquarium aqua in UserInfo.Data.m_listAquarium)
				{
					bool found = false;
					foreach (FishingAquaFish aquafish in aqua.m_listAquaFish)
					{
						if (aquafish_uid != aquafish.m_nAquaFishUID) continue;
						else
						{
							found = true;
							//팔린 알 정보 이동
							aqua.m_listAquaFish.Remove(aquafish);
							res.m_listSellAquaFish.Add(aquafish);
							// Breaking right after Remove keeps the foreach from advancing over a
							// list it just changed, which would throw. The found flag then ends
							// the aquarium loop as well.
							break;
						}
					}

					if (found) break;
				}
			}
		}
		
		yield return StartCoroutine(ProcResponseAfter(res, jres, delegate
		{
			func(res);
		}));
		
		// The particles use the server's add amounts and play after the callback.
		GParticleCamera.PlayGold(iAddGold, gp_pos);
		GParticleCamera.PlayCash(iAddCash, gp_pos);
	}

	public void SendRequest(FishingReqSetMainAqua req, FishingReqSetMainAqua.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}
	
	/// <summary>
	/// Changes the main aquarium. No local state is changed here beyond the common response
	/// handling before the callback.
	/// </summary>
	private IEnumerator SendAfter(FishingReqSetMainAqua req, FishingReqSetMainAqua.ResFunc func)
	{
		UIManager.SafeLockInput  ();
		PluginManager.Instance.ShowLoading();
		
		yield return null;

		JSONObject jreq = JSONObject.obj;
		
		jreq.SetField("api"           , req.ToString        ());
		jreq.SetField("main_aqua_id"  , req.m_strMainAquaID );
		
		string webres = null;
		bool snding = true;
		
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
		{
			webres = webres1;
			snding = false;
		}));
		
		while(snding) yield return null;
		
		UIManager.SafeUnlockInput  ();
		PluginManager.Instance.HideLoading();
		
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}
		
		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResSetMainAqua res_err = req.NewRes;
			res_err.m_iReturnCode = 200;
			
			func(res_err);
			yield break;
		}
		
		JSONObject json = new JSONObject(webtext);
		JSONObject jresult = json["result"];
		JSONObject jres    = json["res"   ];
		
		int    code    = -1;
		if (jresult.IsExists("code")   ) code    = jresult["code"].safeInt;
		string message = jresult["message"].safeStr;
		
		CheckReturn(req, code, message);
		
		yield return StartCoroutine(ProcWaitingAfter(jres));
		
		FishingResSetMainAqua res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode = code;
		
		yield return StartCoroutine(ProcResponseAfter(res, jres, delegate
		{
			func(res);
		}));
	}

	public void SendRequest(FishingReqMoveAquaFish2 req, FishingReqMoveAquaFish2.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}
	
	private IEnumerator SendAfter(FishingReqMoveAquaFish2 req, FishingReqMoveAquaFish2.ResFunc func)
	{
		UIManager.SafeLockInput  ();
		PluginManager.Instance.ShowLoading();
		
		yield return null;

		JSONObject jreq = JSONObject.obj;
		
		jreq.SetField("api"           , req.ToString());
		jreq.SetField("aquafish_uid"  , req.m_nAquaFishUID);
		jreq.SetField("aqua_id"       , req.m_strAquaID);

		// Before sending, the fish's current aquarium is looked up and sent as old_aqua_id. If no
		// aquarium holds the fish, that field is omitted.
		foreach (FishingAquarium aqua in UserInfo.Data.m_listAquarium)
		{
			bool found = false;
			foreach (FishingAquaFish aquafish in aqua.m_listAquaFish)
			{
				if (aquafish.m_nAquaFishUID != req.m_nAquaFishUID) continue;
				else
				{
					found = true;
					jreq.SetField("old_aqua_id", aqua.m_strAquariumID);
					break;
				}
			}

			if (found) break;
		}

		
		string webres = null;
		bool snding = true;
		
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
		{
			webres = webres1;
			snding = false;
		}));
		
		while(snding) yield return null;
		
		UIManager.SafeUnlockInput  ();
		PluginManager.Instance.HideLoading();
		
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}
		
		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResMoveAquaFish2 res_err = req.NewRes;
			res_err.m_iReturnCode = 200;
			
			func(res_err);
			yield break;
		}
		
		JSONObject json = new JSONObject(webtext);
		JSONObject jresult = json["result"];
		JSONObject jres    = json["res"   ];
		
		int    code    = -1;
		if (jresult.IsExists("code")   ) code    = jresult["code"].safeInt;
		string message = jresult["message"].safeStr;
		
		CheckReturn(req, code, message);
		
		yield return StartCoroutine(ProcWaitingAfter(jres));
		
		FishingResMoveAquaFish2 res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode   = code;
		
		//어항 이동 성공
		if (!res.IsReturnFail)
		{
			FishingAquaFish fish = null;

			//기존 어항에서 삭제
			for (int i = 0; i < UserInfo.Data.m_listAquarium.Count; i++)
			{
				for (int j = 0; j < UserInfo.Data.m_listAquarium[i].m_listAquaFish.Count; j++)
				{
					if (req.m_nAquaFishUID != UserInfo.Data.m_listAquarium[i].m_listAquaFish[j].m_nAquaFishUID) continue;

					fish = UserInfo.Data.m_listAquarium[i].m_listAquaFish[j];

					UserInfo.Data.m_listAquarium[i].m_listAquaFish.RemoveAt(j);
					break;
				}
			}

			// If no local fish had the uid, the coroutine logs and ends, and func is not called.
			if(fish == null)
			{
				if (D.L) UnityEngine.Debug.LogError("not found fish:  " + req.m_strAquaID + ", " + req.m_nAquaFishUID);
				yield break;
			}

			//물고기 정보 업데이트.
			foreach (JSONObject item in safeList(jres["aquafish_time_list"]))
			{
				// Each entry overwrites the same fish, so with several entries the last one wins.
				// Server ages in seconds become timestamps. For example, a fish_aqua_time of 3600
				// stores the time one hour before now as yyyyMMddHHmmss.
				fish.m_nAquaFishUID  = item["aquafish_uid"].safeLong;

				int iFishAquaTime = item["fish_aqua_time"].safeInt;
				fish.m_strDate = DateTime.Now.AddSeconds(-iFishAquaTime).ToString("yyyyMMddHHmmss");

				int iFishAquaMoveTime = item["fish_move_time"].safeInt;
				fish.m_strFishMoveDate = DateTime.Now.AddSeconds(-iFishAquaMoveTime).ToString("yyyyMMddHHmmss");

				fish.m_iTotalGrowTime = item["total_grow_time"].safeInt;
				fish.m_iTotalGrowGold = item["total_grow_gold"].safeInt;
			}

			// The fish is appended to the first aquarium whose ID matches the request. If none
			// matches, it stays out of every local list.
			for (int i = 0; i < UserInfo.Data.m_listAquarium.Count; i++)
			{
				if (UserInfo.Data.m_listAquarium[i].m_strAquariumID != req.m_strAquaID) continue;
				UserInfo.Data.m_listAquarium[i].m_listAquaFish.Add(fish);
				break;
			}
		}
		
		yield return StartCoroutine(ProcResponseAfter(res, jres, delegate
		{
			func(res);
		}));
	}
	
	public void SendRequest(FishingReqSellItem req, FishingReqSellItem.ResFunc func)
	{
		StartCoroutine(SendAfter(req, func));
	}
	
	/// <summary>
	/// Sells one item for gold. The server's gold total goes into the response, ProcPacket runs
	/// before the callback, and the gold particle plays afterwards.
	/// </summary>
	private IEnumerator SendAfter(FishingReqSellItem req, FishingReqSellItem.ResFunc func)
	{
		Vector3 gp_pos = GParticleCamera.LastInputPosition;
		
		UIManager.SafeLockInput  ();
		PluginManager.Instance.ShowLoading();
		
		yield return null;
		
		JSONObject jreq = JSONObject.obj;
		
		jreq.SetField("api"                    , req.ToString       ());
		jreq.SetField("user_uid"               , UserInfo.UserUID     );
		jreq.SetField("item_uid"               , req.m_nItemUID       );
		jreq.SetField("sell_gold_price"        , req.m_iSellGoldPrice);
		
		string webres = null;
		bool snding = true;
		
		StartCoroutine(SendSeqAfter(jreq, delegate(string webres1)
		{
			webres = webres1;
			snding = false;
		}));
		
		while(snding) yield return null;
		
		UIManager.SafeUnlockInput  ();
		PluginManager.Instance.HideLoading();
		
		if (CheckRetryFail())
		{
			StartCoroutine(CheckRetryFailAfter());
			yield break;
		}
		
		string webtext;
		if (!EndWeb2(webres, out webtext))
		{
			FishingResSellItem res_err = req.NewRes;
			res_err.m_iReturnCode   = 200;
			
			func(res_err);
			yield break;
		}
		
		JSONObject json = new JSONObject(webtext);
		JSONObject jresult = json["result"];
		JSONObject jres    = json["res"   ];
		
		int    code    = -1;
		if (jresult.IsExists("code")   ) code    = jresult["code"].safeInt;
		string message = jresult["message"].safeStr;
		
		CheckReturn(req, code, message);
		
		yield return StartCoroutine(ProcWaitingAfter(jres));
		
		FishingResSellItem res = req.NewRes;
		res.SetCommonRes(jres);
		res.m_iReturnCode   = code;

		res.m_iGold = jres["gold"].safeInt;
		int iAddGold = jres["add_gold"].safeInt;

		PhpManagerProc.ProcPacket(res, req);
		yield return StartCoroutine(ProcResponseAfter(res, jres, delegate
		{
			func(res);
		}));

		GParticleCamera.PlayGold(iAddGold, gp_pos);
	}
	
	/// <summary>
	/// The confirmation text depends on iType: 1 and 2 pick their own upgrade messages, 3 also sets
	/// an event title, and any other value uses the generic cash message. delSendBefore runs just
	/// before the send on both the confirmed and the free path. delCancel is wired to both the hide
	/// delegate and a no answer. If a popup is already open, the call returns without calling any
	/// of the delegates.
	/// </summary>
	public void SendRequestGacha(FishingReqGacha req, int iType, DelegatePacketCancel delSendBefore, DelegatePacketCancel delCancel, FishingReqGacha.ResFunc func)
	{
		if (req.m_iCashPrice > 0)
		{
			if (m_popupConfirm != null)
			{
				// 이미 팝업이 떠 있다. 아직 처리하는 중
				return;
			}
			
			m_popupConfirm = PopupCamera.Instantiate();
			if (iType == 1)	//골드 핵
			{
				m_popupConfirm.m_textContents.LocalizedText = Localization.Get("#PEARLCASE_UPGRADE_GOLD", req.m_iCashPrice);
			}
			else if (iType == 2)	//블랙 핵
			{
				m_popupConfirm.m_textContents.LocalizedText = Localization.Get("#PEARLCASE_UPGRADE_BLACK", req.m_iCashPrice);
			}
			else if (iType == 3)	//이벤트 소환
			{
				m_popupConfirm.m_textTitle.LocalizedText = "#PopupTitle_Event";
				m_popupConfirm.m_textContents.LocalizedText = Localization.Get("#CashGachaEventDesc", req.m_iCashPrice);
			}
			else
			{
				m_popupConfirm.m_textContents.LocalizedText = Localization.Get("#ConsumeCashDesc", req.m_iCashPrice);
			}
			m_popupConfirm.m_delegateHide = delegate (PopupCamera a) {
				delCancel();
			};
			m_popupConfirm.m_delegateCommand = delegate (PopupCamera popup, bool yes)
			{
				popup.Hide();
				
				if (yes)
				{
					delSendBefore();
					StartCoroutine(SendAfter(req, func));
				}
				else
				{
					delCancel();
				}
				
				// Check 화면의 처리가 끝났다.
				m_popupConfirm = null;
			};
			
			m_popupConfirm.Show();
		}
		else
		{
			delSendBefore();
			StartCoroutine(SendAfter(req, func));
		}
	}
}
