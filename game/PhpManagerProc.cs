/*
 * Applies server responses to the client's local player state. Each ProcPacket overload takes a
 * response and the request that produced it. It returns at once when the response reports failure,
 * and otherwise writes server totals into UserInfo.Data or the UserInfo inventory; a few values,
 * such as added energy and fish details, come from the request instead. Some handlers also reset
 * equipment abilities, update quests or contest ranking, or save. ExportItemType maps an item id
 * prefix to a purchase label, and ProcCommonReward applies reward totals from a raw JSON reply.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PhpManagerProc {
	private static FishData m_lastTryFishData = null;
	private static int m_iTryCount = 0;
	private static Dictionary<string,int> m_dicValues;

	#region /// 상점 구매
	/// <summary>
	/// Cash and gold are overwritten with the server's totals before the action string picks the
	/// further change, so every action, including unknown ones, still refreshes both balances.
	/// </summary>
	public static void ProcPacket(FishingResBuyCashItem res,FishingReqBuyCashItem req){
		if(res.IsReturnFail)return;

		UserInfo.Data.m_iCash = res.m_iCash;
		UserInfo.Data.m_iGold = res.m_iGold;

		if(res.m_strAction == "BUY_ITEM"){
			// A known UID only gets its count replaced by the server's total; an unknown UID
			// becomes a new inventory entry starting at upgrade 0.
			FishingItem item = UserInfo.Instance.GetItem(res.m_nItemUID);
			if(item == null){
				item = new FishingItem();
				
				item.m_nItemUID = res.m_nItemUID;
				item.m_strItemID = res.m_strItemID;
				item.m_iCount = res.m_iItemCount;
				item.m_strAttr = res.m_strItemAttr;
				item.m_iUpgrade = 0;
				
				UserInfo.Instance.AddItem(item);
			}else {
				item.m_iCount = res.m_iItemCount;
			}
		}else if(res.m_strAction == "BUY_ENERGY"){
			// Energy is added from the request's amount rather than set from a server total, so
			// the result depends on the current local value.
			UserInfo.Data.m_iEnergy += req.m_iAddEnergy;
			
			if(D.L)Debug.Log("ADD ENERGY: " + req.m_iAddEnergy + ", item_id=" + res.m_strItemID);
		}else if(res.m_strAction == "BUY_TICKET"){
			UserInfo.Instance.AppendEvent(req.m_strItemID,UnityUtil.GetLeftTimeDateStr(0));
		}else if(res.m_strAction == "BUY_AQUA"){
			// A bought aquarium starts at upgrade 1 and goes into the guild list or the regular
			// list, as GameData.IsAquaGuild decides for its id.
			FishingAquarium aqua = new FishingAquarium();
			aqua.m_strAquariumID = res.m_strAquaID;
			aqua.m_nAquariumUpgrade = 1;
			
			if(GameData.IsAquaGuild(res.m_strAquaID)){
				UserInfo.Data.m_listAquariumGuild.Add(aqua);
			}else{
				UserInfo.Data.m_listAquarium.Add(aqua);
			}
		}else if(res.m_strAction == "BUY_AQUASLOT"){
			// Both the regular and the guild list are searched and the upgrade level comes from
			// the request; the flag only decides whether a failure is logged.
			bool bSuccessFound = false;
			
			foreach(FishingAquarium aqua1 in UserInfo.Data.m_listAquarium){
				if(aqua1.m_strAquariumID != res.m_strAquaID)continue;
				
				bSuccessFound = true;
				aqua1.m_nAquariumUpgrade = req.m_iAquaUpgrade;
				break;
			}
			
			foreach(FishingAquarium aqua2 in UserInfo.Data.m_listAquariumGuild){
				if(aqua2.m_strAquariumID != res.m_strAquaID)continue;
				
				bSuccessFound = true;
				aqua2.m_nAquariumUpgrade = req.m_iAquaUpgrade;
				break;
			}
			
			if(!bSuccessFound && D.L)Debug.LogError("ACTION_BUY_AQUASLOT fail: aqua_id=" + res.m_strAquaID);
		}else if(res.m_strAction == "REFRESH_DAILYQUEST"){
			if(D.L)Debug.Log("ACTION_REFRESH_DAILYQUEST");
		}else if(res.m_strAction == "UPGRADE_ITEM"){
			// The upgraded item's attributes come from the response, and equipment abilities are
			// recalculated only when that item is the equipped rod or reel.
			FishingItem item = UserInfo.Instance.GetItem(res.m_nItemUID);
			item.m_iUpgrade = res.m_iItemUpgrade;
			item.m_strAttr = res.m_strItemAttr;
			
			//	구매 : 제련
			if(res.m_nItemUID == UserInfo.Data.m_equipment.m_nRodUID ||
				res.m_nItemUID == UserInfo.Data.m_equipment.m_nReelUID){
				EquipInfo.ResetAbility();
			}
		}else if(res.m_strAction == "UPGRADE_ITEM_TICKET"){
			FishingItem item = UserInfo.Instance.GetItem(res.m_nItemUID);
			item.m_iUpgrade = res.m_iItemUpgrade;
			item.m_strAttr = res.m_strItemAttr;
			
			//	구매 : 제련
			if(res.m_nItemUID == UserInfo.Data.m_equipment.m_nRodUID ||
				res.m_nItemUID == UserInfo.Data.m_equipment.m_nReelUID){
				EquipInfo.ResetAbility();
			}
		}else if(res.m_strAction == "BUY_INVENSLOT"){
			if(D.L)Debug.Log("ACTION_BUY_INVENSLOT: " + res.m_iSlotSize);
			
			// The rod slot count is replaced by the server's slot size, not increased locally.
			UserInfo.Data.m_iSlotRod = res.m_iSlotSize;
			
			if(D.L)Debug.Log("UserInfo.Data.m_iSlotRod = " + UserInfo.Data.m_iSlotRod);
		}else if(res.m_strAction == "REPAIR_ROD"){
			if(D.L)Debug.Log("ACTION_REPAIR_ROD");
			
			// A missing UID is skipped without a log; otherwise the count is replaced by the
			// server's value.
			FishingItem item = UserInfo.Instance.GetItem(res.m_nItemUID);
			
			if(item != null){
				item.m_iCount = res.m_iItemCount;
				
				if(D.L)Debug.Log("Repair Rod: uid=" + item.m_nItemUID + 
					", id=" + item.m_strItemID +
					", count=" + item.m_iCount);
			}
		}else if(res.m_strAction == "AQUATOUCH"){
		}else if(res.m_strAction == "RETRY"){
			if(D.L)Debug.Log("ACTION_RETRY");
		}else if(res.m_strAction == "BUY_PACKAGE"){
		}else if(res.m_strAction == "RESET_RODOPTION"){
			if(D.L)Debug.Log("ACTION_RESET_RODOPTION");

			//	아이템 갯수 깎기
			if(res.m_iUseItemCount > 0){
				FishingItem useItem = UserInfo.Instance.GetItem(req.m_nUseItemUID);
				useItem.m_iCount = res.m_iUseItemCount;
			}else{
				UserInfo.Instance.RemoveItem(req.m_nUseItemUID);
			}
			
			//	해당 아이템 속성 값 변경해주기.
			FishingItem item = UserInfo.Instance.GetItem(req.m_nItemUID);
			if(item != null){
				item.m_strAttr  = res.m_strItemAttr;
				item.m_iUpgrade = res.m_iItemUpgrade;
			}
			
			//	해당 아이템이 장비한 아이템이면 능력치 리셋
			if(res.m_nItemUID == UserInfo.Data.m_equipment.m_nRodUID ||
				res.m_nItemUID == UserInfo.Data.m_equipment.m_nReelUID){
				EquipInfo.ResetAbility();
			}
		}else if(res.m_strAction == "RESET_RODOPTION_COUPON"){
			// Same steps as RESET_RODOPTION: consume the used item, update the target's
			// attributes, then reset abilities if it is equipped.
			if(D.L)Debug.Log("ACTION_RESET_RODOPTION_COUPON");
		
			//	아이템 갯수 깎기
			if(res.m_iUseItemCount > 0){
				FishingItem useItem = UserInfo.Instance.GetItem(req.m_nUseItemUID);
				useItem.m_iCount = res.m_iUseItemCount;
			}else{
				UserInfo.Instance.RemoveItem(req.m_nUseItemUID);
			}
			
			//	해당 아이템 속성 값 변경해주기.
			FishingItem item = UserInfo.Instance.GetItem(req.m_nItemUID);
			if(item != null){
				item.m_strAttr  = res.m_strItemAttr;
				item.m_iUpgrade = res.m_iItemUpgrade;
			}
			
			//	해당 아이템이 장비한 아이템이면 능력치 리셋
			if(res.m_nItemUID == UserInfo.Data.m_equipment.m_nRodUID ||
				res.m_nItemUID == UserInfo.Data.m_equipment.m_nReelUID){
				EquipInfo.ResetAbility();
			}
		}else if(res.m_strAction == "SOCKET_CLEAR"){
		}else if(res.m_strAction == "SOCKET_UPGRADE"){
		}else{
			if(D.L)Debug.LogError("unknown action: " + res.m_strAction + ", item_id=" + res.m_strItemID);
		}
		
		// Quest progress, the save and the quest-complete check run only after the in-game
		// tutorial has ended, so purchases during the tutorial are never saved by this handler.
		if(UserInfo.eCurrInGameTutorial ==  UserInfo.InGameTutorialV2.InGameTutorialEnd){
			QuestInfo.UpdateQuestBuyItem(res.m_strItemID);
			
			UserInfo.SaveNow();
			QuestInfo.CheckQuestCompleteAndShow(0f);
		}
	}
	#endregion
	
	#region /// 로그인
	/// <summary>
	/// Login replaces the player's currencies, experience and main aquarium with the server's
	/// values and derives the level from experience through GameData.GetLevelByExp.
	/// </summary>
	public static void ProcPacket(FishingResLogin res,FishingReqLogin req){
		if(res.IsReturnFail)return;

		FirstScene.LoginSuccess = true;

		// The login time is taken from the local clock, not from the server.
		UserInfo.LastLoginDate = DateTime.Now;

		UserInfo.UserUID = res.m_nUserUID;
		UserInfo.Data.m_iCash = res.m_iCash;
		UserInfo.Data.m_iGold = res.m_iGold;
		UserInfo.Data.m_iExp = res.m_iExp;
		UserInfo.Data.m_iGachaTicket = res.m_iGachaTicket;
		UserInfo.Data.m_iGachaGoldTicket = res.m_iGachaGoldTicket;
		UserInfo.Data.m_iGachaCashTicket = res.m_iGachaCashTicket;

		UserInfo.Data.m_strMainAquaID = res.m_strMainAquaID;

		UserInfo.Data.m_iLevel = GameData.GetLevelByExp(res.m_iExp);

		//	인벤토리 정보 가져오기.
		int iRodCount = 0;
		// The inventory is cleared and rebuilt from the response, so items absent from the reply
		// disappear locally.
		UserInfo.Data.m_listItem.Clear();
		foreach(FishingItem item in res.m_listItem){
			//	받아온 아이템 개수 세기.
			if(GameData.IsRod(item.m_strItemID)){
				ItemRodData data = GameData.GetItemRod(item.m_strItemID);
				
				// Each rod or reel gets one slot entry per socket its item data defines, filled by
				// position from the server's socket list and padded with UID 0; e.g. 3 sockets
				// with 1 socket entry give [uid, 0, 0].
				for(int i = 0; i < data.m_iSocket; i ++){
					FishingUID socketUid = new FishingUID();
					//	서버에서 소켓 정보를 내려주는 경우에만 소켓 정보 입력
					if(i < item.m_listSocketItemInfo.Count){
						socketUid.m_nUID = item.m_listSocketItemInfo[i].m_nSocketItemUID;
					}else{
						socketUid.m_nUID = 0;
					}
					item.m_listSocketSlotInfo.Add(socketUid);
				}
			}else if(GameData.IsReel(item.m_strItemID)){
				ItemReelData data = GameData.GetItemReel(item.m_strItemID);
				
				for(int i = 0; i < data.m_iSocket; i ++){
					FishingUID socketUid = new FishingUID();
					//	서버에서 소켓 정보를 내려주는 경우에만 소켓 정보 입력
					if(i < item.m_listSocketItemInfo.Count){
						socketUid.m_nUID = item.m_listSocketItemInfo[i].m_nSocketItemUID;
					}else{
						socketUid.m_nUID = 0;
					}
					item.m_listSocketSlotInfo.Add(socketUid);
				}
			}
			
			UserInfo.Data.m_listItem.Add(item);
		}

		//	장비하고 있는 미끼가 하나도 없으면 첫번째 미끼를 장비한다.
		UserInfo.Instance.SafeEquipSetting();

	}
	#endregion
	
	#region /// 물고기 보상
	/// <summary>
	/// Cash, gold and experience are overwritten first; then the reward item id either sets a
	/// ticket counter or cash directly to the item count, or, for any other id with a nonzero UID,
	/// adds or updates an inventory entry.
	/// </summary>
	public static void ProcPacket(FishingResFishReward2 res,FishingReqFishReward2 req){
		if(res.IsReturnFail)return;

		UserInfo.Data.m_iCash = res.m_iCash;
		UserInfo.Data.m_iGold = res.m_iGold;
		UserInfo.Data.m_iExp = res.m_iExp;

		if(res.m_strItemID == "Ie_0001_01"){
			UserInfo.Data.m_iGachaTicket = res.m_iItemCount;
		}else if(res.m_strItemID == "Ie_0002_01"){
			UserInfo.Data.m_iGachaGoldTicket = res.m_iItemCount;
		}else if(res.m_strItemID == "Ie_0003_01"){
			UserInfo.Data.m_iGachaCashTicket =  res.m_iItemCount;
		}else if(res.m_strItemID == "Ie_9999_01"){
			// This id overwrites the cash total assigned from the response just above with the
			// item count.
			UserInfo.Data.m_iCash =  res.m_iItemCount;

		}else if(res.m_nItemUID != 0){
			FishingItem item = UserInfo.Instance.GetItem(res.m_nItemUID);
			
			if(item == null){
				item = new FishingItem();
				item.m_nItemUID = res.m_nItemUID;
				item.m_strItemID = res.m_strItemID;
				item.m_iCount = res.m_iItemCount;
				item.m_iUpgrade = res.m_iItemUpgrade;
				item.m_strAttr = res.m_strItemAttr;

				UserInfo.Instance.AddItem(item);
			}else{
				item.m_iCount = res.m_iItemCount;
			}
		}
		
		//	낚시기록 보낸다.
		FishingRecord record = new FishingRecord();
		// The record's fish id and length come from the request; the date comes from
		// UnityUtil.GetDate8Now.
		record.m_strFishID = req.m_strFishID;
		record.m_fFishLength = req.m_fFishLength;
		record.m_strDate = UnityUtil.GetDate8Now();
		UserInfo.Instance.AppendFish(record);
		
		//실제 물고기 UID는 서버에서 생성해준다.
		if(res.m_nAquaFishUID != 0){
			FishingAquaFish aquaFish = new FishingAquaFish();
			
			aquaFish.m_nAquaFishUID 	= res.m_nAquaFishUID;
			aquaFish.m_strFishID 		= req.m_strFishID;
			aquaFish.m_iFishGold 		= req.m_iAddGold;
			aquaFish.m_strMapID			= req.m_strMapID;
			aquaFish.m_strAquariumID 	= req.m_strAquariumID;
			aquaFish.m_fFishLength 		= req.m_fFishLength;
			aquaFish.m_strDate 			= System.DateTime.Now.ToString("yyyyMMddHHmmss");

			aquaFish.m_bStampBoss 		= req.m_bStampBoss;
			aquaFish.m_bStampSpecial 	= req.m_bStampSpecial;
			aquaFish.m_bStampBigFish 	= req.m_bStampBigFish;
			aquaFish.m_bStampNewRecord 	= req.m_bStampNewRecord;
			aquaFish.m_bStampNewFish 	= req.m_bStampNewFish;
			aquaFish.m_bBoosterGold		= req.m_bBoosterGold;
			aquaFish.m_iFishGrade		= req.m_iFishGrade;

			aquaFish.m_strFishMoveDate = aquaFish.m_strDate;

			aquaFish.m_iTotalGrowGold = 0;
			aquaFish.m_iTotalGrowTime = 0;

			// Set only when an aquarium with the request's id took the fish; otherwise the fish is
			// only logged and not kept locally.
			bool bSearchNotFetchAqua = false;

			// The aquarium id's prefix picks the list: "Aq_" searches the regular aquariums and
			// "Gq_" the guild aquariums; any other prefix only logs.
			if(aquaFish.m_strAquariumID.IndexOf("Aq_") == 0){
				foreach(FishingAquarium aqua in UserInfo.Data.m_listAquarium){
					if(aqua.m_strAquariumID != aquaFish.m_strAquariumID)continue;
					
					bSearchNotFetchAqua = true;
					
					aqua.m_listAquaFish.Add(aquaFish);
					break;
				}
			}else if(aquaFish.m_strAquariumID.IndexOf("Gq_") == 0){
				foreach(FishingAquarium aqua in UserInfo.Data.m_listAquariumGuild){
					if(aqua.m_strAquariumID != aquaFish.m_strAquariumID)continue;
					
					bSearchNotFetchAqua = true;
					
					aqua.m_listAquaFish.Add(aquaFish);
					break;
				}
			}else {
				if(D.L)Debug.LogError("not found aqua_head, aqua_id=" + req.m_strAquariumID);
			}

			if(!bSearchNotFetchAqua){
				if(D.L)Debug.LogError("not found aquarium, aqua_id=" + req.m_strAquariumID);
			}
		}

		// A contest catch's answer carries the contest's live ranking, which the fishing's ranking panel
		// reads from ContestInfo when it is ready again.
		if(InGameInfo.IsContestMode){
			ContestInfo.m_res.m_listContestRankData.Set(res.m_listContestRankData);
			ContestInfo.m_res.m_myContestRankData_Set(res.m_myContestRankData);
			ContestInfo.m_lastResTime = System.DateTime.Now;
		}
		
		// Unlike the purchase handler, this save runs on every successful reward, whatever the
		// tutorial state.
		UserInfo.SaveNow();
	}
	#endregion
	
	#region /// 상자분해
	public static void ProcPacket(FishingResItemDisassemble2 res,FishingReqItemDisassemble2 req){
		if(res.IsReturnFail)return;

		// The box is removed by the request's UID; nothing from the response is applied.
		UserInfo.Instance.RemoveItem(req.m_nItemUID);
	}
	#endregion
	
	#region /// 아이템 판매
	public static void ProcPacket(FishingResSellItem res, FishingReqSellItem req){
		if(res.IsReturnFail)return;

		// Gold is overwritten with the server's total and the sold item is removed by the
		// request's UID.
		UserInfo.Data.m_iGold = res.m_iGold;
		
		UserInfo.Instance.RemoveItem(req.m_nItemUID);
		
		//	낚시대에 부착된 부품을 판매할 경우
		foreach(EquipSocketItemInfo info in res.m_listSocketItemInfo){
			//	UserInfo에 판매된 부품이 있는지 확인하고 변경처리하기
			foreach(EquipSocketItemInfo socket_item in UserInfo.ListSocketItems){
				//	UID를 매칭시킨다.
				if(info.m_nSocketItemUID == socket_item.m_nSocketItemUID){
					socket_item.m_nTargetItemUID = info.m_nTargetItemUID;
					socket_item.m_strAttr = info.m_strAttr;
					socket_item.m_iCount = info.m_iCount;
					socket_item.m_iGrade = info.m_iGrade;
					socket_item.m_iExp = info.m_iExp;
				}
			}
		}
	}
	#endregion	

	#region /// 아이템 깎기
	/// <summary>
	/// The fishing, dungeon and guild golden attempts all apply the same step: each equipped item's
	/// count is replaced with the server's count through SetItemCount.
	/// </summary>
	public static void ProcPacket(FishingResFish res,FishingReqFish req){
		if(res.IsReturnFail)return;
		
		//	장착아이템 갱신.
		foreach(FishingItem item in res.m_listEquipItem){
			UserInfo.Instance.SetItemCount(item.m_nItemUID,item.m_iCount);
		}
	}
	
	public static void ProcPacket(FishingResDungeonTry res,FishingReqDungeonTry req){
		if(res.IsReturnFail)return;
		
		//	장착아이템 갱신.
		foreach(FishingItem item in res.m_listEquipItem){
			UserInfo.Instance.SetItemCount(item.m_nItemUID,item.m_iCount);
		}
	}
	
	public static void ProcPacket(FishingResGuildGoldenTry res,FishingReqGuildGoldenTry req){
		if(res.IsReturnFail)return;
		
		//	장착아이템 갱신.
		foreach(FishingItem item in res.m_listEquipItem){
			UserInfo.Instance.SetItemCount(item.m_nItemUID,item.m_iCount);
		}
	}
	#endregion

	/// <summary>
	/// The first two characters of the id, taken with UnityUtil.SafeSubstring, choose the label;
	/// e.g. an id starting with "Ro" gives "Rod_Buy", while "Ie" and any unlisted prefix give an
	/// empty string.
	/// </summary>
	public static string ExportItemType(string strItemId){
		string strResult;

		string strType = UnityUtil.SafeSubstring(strItemId,0,2);

		switch(strType){
		case "Ro":
			strResult = "Rod_Buy";
			break;
		case "Li":
			strResult = "Line_Buy";
			break;
		case "Ba":
			strResult = "Lure_Buy";
			break;
		case "Ie":
			strResult = ""; 
			break;
		case "bs":
			strResult = "Booster_Buy";
			break;
		case "30":
			strResult = "Energy_Buy";
			break;
		case "Aq":
			strResult = "Aquarium_Buy";
			break;
		default:
			strResult = "";
			break;
		}

		return strResult;
	}

	#region //	Common gift
	/// <summary>
	/// Each reward field is applied only when its add_ delta is nonzero and, except for pearl
	/// flour, its total key exists, and then the total is assigned instead of adding the delta;
	/// e.g. add_gold 50 with gold 1050 sets gold to 1050.
	/// </summary>
	static public void ProcCommonReward(JSONObject jres){
		int iAddCash = jres["add_cash"].safeInt;
		if(iAddCash != 0 && jres.IsExists("cash"))		UserInfo.Data.m_iCash = jres["cash"].safeInt;
		
		int iAddGold = jres["add_gold"].safeInt;
		if(iAddGold != 0 && jres.IsExists("gold"))		UserInfo.Data.m_iGold = jres["gold"].safeInt;
		
		int iAddExp = jres["add_exp"].safeInt;
		if(iAddExp != 0 && jres.IsExists("exp"))		UserInfo.Data.m_iExp = jres["exp"].safeInt;
		
		int iAddGacha = jres["add_gacha"].safeInt;
		if(iAddGacha != 0 && jres.IsExists("gacha"))	UserInfo.Data.m_iGachaTicket = jres["gacha"].safeInt;
		
		int iAddGachaGold = jres["add_gacha_gold"].safeInt;
		if(iAddGachaGold != 0 && jres.IsExists("gacha_gold"))	UserInfo.Data.m_iGachaGoldTicket = jres["gacha_gold"].safeInt;
		
		int iAddGachaCash = jres["add_gacha_cash"].safeInt;
		if(iAddGachaCash != 0 && jres.IsExists("gacha_cash"))	UserInfo.Data.m_iGachaCashTicket = jres["gacha_cash"].safeInt;
		
		int iAddGachaPearlNormal = jres["add_gacha_pearl_normal"].safeInt;
		if(iAddGachaPearlNormal != 0 && jres.IsExists("gacha_pearl_normal"))	UserInfo.Data.m_iGachaGoldPearlTicket = jres["gacha_pearl_normal"].safeInt;
		
		int iAddGachaPearlPremimum = jres["add_gacha_pearl_premium"].safeInt;
		if(iAddGachaPearlPremimum != 0 && jres.IsExists("gacha_pearl_premium"))	UserInfo.Data.m_iGachaCashPearlTicket = jres["gacha_pearl_premium"].safeInt;
		
		int iAddEnergy = jres["add_energy"].safeInt;
		// Energy needs the delta plus both the total and the left-time keys; the total and timer
		// are stored before RefreshEnergy runs.
		if(iAddEnergy != 0 && jres.IsExists("energy") && jres.IsExists("energy_left_time")){
			int iAddEnergyPoint = jres["energy"].safeInt;
			int iEnergyLeftTime = jres["energy_left_time"].safeInt;
			
			UserInfo.Data.m_iEnergy = iAddEnergyPoint;
			UserInfo.Instance.SetEnergyData(iEnergyLeftTime);
			UserInfo.Instance.RefreshEnergy();
		}
		
		int iAddPearlFlour = jres["add_pearl_flour"].safeInt;
		if(iAddPearlFlour != 0)	UserInfo.SetPearlFlour(jres["pearl_flour"].safeInt);
	}
	#endregion
}
