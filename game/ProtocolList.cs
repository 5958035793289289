/// <summary>
/// Registers the game's message types through one static Init method. Init calls
/// BProtocolMaker.Register&lt;T&gt;() once per type with no arguments, so the generic type is all
/// that is passed. Most types come in adjacent pairs, a FishingReq type followed by its matching
/// FishingRes type, grouped by feature under section comments. Three entries break that pattern: a
/// response with no request, a request with no response, and a guild log info type that is neither.
/// Init keeps no state of its own, and each call of it repeats the whole sequence of Register
/// calls.
/// </summary>
public class ProtocolList
{
	/// <summary>
	/// The constructor does nothing. Init is static, so no instance is needed to run it.
	/// </summary>
	public ProtocolList() {}
	/// <summary>
	/// Registers exactly the types listed, in the order written. A new message type is not
	/// registered by Init unless a Register line for it is added here.
	/// </summary>
	public static void Init()
	{
		// 공통
		BProtocolMaker.Register<FishingReqFish>();
		BProtocolMaker.Register<FishingResFish>();
		
		// FishingResFishReward is registered alone, with no FishingReqFishReward beside it.
		BProtocolMaker.Register<FishingResFishReward>();
		
		// FishingReqFriendAccept here and FishingReqAcceptFriend a few lines down are two
		// different types, and both pairs are registered.
		BProtocolMaker.Register<FishingReqFriendAccept>();
		BProtocolMaker.Register<FishingResFriendAccept>();
		// Only the 2-suffixed sell and move aquarium fish types appear in this list, and no
		// unsuffixed versions of those names are registered.
		BProtocolMaker.Register<FishingReqSellAquaFish2>();
		BProtocolMaker.Register<FishingResSellAquaFish2>();
		BProtocolMaker.Register<FishingReqGetAquaFishes>();
		BProtocolMaker.Register<FishingResGetAquaFishes>();
		BProtocolMaker.Register<FishingReqDelFriend>();
		BProtocolMaker.Register<FishingResDelFriend>();
		BProtocolMaker.Register<FishingReqBuyCashItem>();
		BProtocolMaker.Register<FishingResBuyCashItem>();
		BProtocolMaker.Register<FishingReqLogin>();
		BProtocolMaker.Register<FishingResLogin>();
		BProtocolMaker.Register<FishingReqAcceptFriend>();
		BProtocolMaker.Register<FishingResAcceptFriend>();
		BProtocolMaker.Register<FishingReqVisitFriendAqua>();
		BProtocolMaker.Register<FishingResVisitFriendAqua>();
		BProtocolMaker.Register<FishingReqUpdateWorldRecord>();
		BProtocolMaker.Register<FishingResUpdateWorldRecord>();
		BProtocolMaker.Register<FishingReqPurchaseInfo>();
		BProtocolMaker.Register<FishingResPurchaseInfo>();
		
		BProtocolMaker.Register<FishingReqSetMainAqua>();
		BProtocolMaker.Register<FishingResSetMainAqua>();
		BProtocolMaker.Register<FishingReqMoveAquaFish2>();
		BProtocolMaker.Register<FishingResMoveAquaFish2>();
		
		BProtocolMaker.Register<FishingReqSellItem>();
		BProtocolMaker.Register<FishingResSellItem>();
		// The gacha request pair is registered here. The gacha probability URL pair further down
		// is a separate pair of types.
		BProtocolMaker.Register<FishingReqGacha>();
		BProtocolMaker.Register<FishingResGacha>();
		
		BProtocolMaker.Register<FishingReqHubSession>();
		BProtocolMaker.Register<FishingResHubSession>();
		
		BProtocolMaker.Register<FishingReqEventReward>();
		BProtocolMaker.Register<FishingResEventReward>();
		
		BProtocolMaker.Register<FishingReqGTP>();
		BProtocolMaker.Register<FishingResGTP>();
		
		// Game reset and check each register as an ordinary request and response pair.
		BProtocolMaker.Register<FishingReqGameReset>();
		BProtocolMaker.Register<FishingResGameReset>();
		
		BProtocolMaker.Register<FishingReqCheck>();
		BProtocolMaker.Register<FishingResCheck>();
		
		//23 EnergySystem
		BProtocolMaker.Register<FishingReqSendEnergy>();
		// Energy has only this one send pair in the list.
		BProtocolMaker.Register<FishingResSendEnergy>();
		
		// 25 디바이스 싱크
		BProtocolMaker.Register<FishingReqSyncDevice>();
		// Device sync is one pair, and live sync below is another pair of distinct types.
		BProtocolMaker.Register<FishingResSyncDevice>();
		
		// 26 라이브 싱크
		BProtocolMaker.Register<FishingReqSyncLive>();
		BProtocolMaker.Register<FishingResSyncLive>();
		
		// 27 대전
		BProtocolMaker.Register<FishingReqBattleGet>();
		// Section comments only group lines for readers. Register receives the type alone, so
		// moving a line to another section changes nothing passed to it, though it does change the
		// call order.
		BProtocolMaker.Register<FishingResBattleGet>();
		BProtocolMaker.Register<FishingReqBattleTry>();
		BProtocolMaker.Register<FishingResBattleTry>();
		BProtocolMaker.Register<FishingReqBattleReward>();
		BProtocolMaker.Register<FishingResBattleReward>();
		//28 미션
		BProtocolMaker.Register<FishingReqMissionFish>();
		BProtocolMaker.Register<FishingResMissionFish>();
		BProtocolMaker.Register<FishingReqMissionFishReward>();
		BProtocolMaker.Register<FishingResMissionFishReward>();
		
		// This friend sync pair sits between the mission and battle blocks only by position.
		BProtocolMaker.Register<FishingReqSyncFriend>();
		BProtocolMaker.Register<FishingResSyncFriend>();
		//대전 기능 개선
		BProtocolMaker.Register<FishingReqBattleFighting>();
		BProtocolMaker.Register<FishingResBattleFighting>();
		
		// The named and god reward pairs are separate types from FishingResFishReward at the top
		// and from the 2-suffixed reward pairs registered later.
		BProtocolMaker.Register<FishingReqFishRewardNamed>();
		BProtocolMaker.Register<FishingResFishRewardNamed>();
		
		BProtocolMaker.Register<FishingReqFishRewardGod>();
		BProtocolMaker.Register<FishingResFishRewardGod>();
		
		BProtocolMaker.Register<FishingReqDailyPackage>();
		BProtocolMaker.Register<FishingResDailyPackage>();

		// Fever start and fever sync are two separate pairs.
		BProtocolMaker.Register<FishingReqFeverStart>();
		BProtocolMaker.Register<FishingResFeverStart>();		

		BProtocolMaker.Register<FishingReqFeverSync>();
		BProtocolMaker.Register<FishingResFeverSync>();
		
		BProtocolMaker.Register<FishingReqFishBookReward>();
		BProtocolMaker.Register<FishingResFishBookReward>();
		
		BProtocolMaker.Register<FishingReqFishBookSync>();
		BProtocolMaker.Register<FishingResFishBookSync>();
		
		BProtocolMaker.Register<FishingReqDailyMission>();
		BProtocolMaker.Register<FishingResDailyMission>();
		
		BProtocolMaker.Register<FishingReqDailyMissionReward>();
		BProtocolMaker.Register<FishingResDailyMissionReward>();
		
		// Socket equip, item disassemble and socket item sale follow as three independent pairs.
		BProtocolMaker.Register<FishingReqSocketEquip>();
		BProtocolMaker.Register<FishingResSocketEquip>();
		
		BProtocolMaker.Register<FishingReqItemDisassemble>();
		BProtocolMaker.Register<FishingResItemDisassemble>();
		
		BProtocolMaker.Register<FishingReqSellSocketItem>();
		BProtocolMaker.Register<FishingResSellSocketItem>();
		
		// FishingReqFishReward2 and FishingReqFishRewardNamed2 are distinct types from the
		// unsuffixed reward names, which stay registered as well.
		BProtocolMaker.Register<FishingReqFishReward2>();
		BProtocolMaker.Register<FishingResFishReward2>();
		
		BProtocolMaker.Register<FishingReqFishRewardNamed2>();
		BProtocolMaker.Register<FishingResFishRewardNamed2>();
		
		// 친구 기능 개선
		BProtocolMaker.Register<FishingReqFriendV4GetList>();
		// The FriendV4 block registers six pairs: get list, sync, send, delete, request and
		// accept. It does not replace the earlier friend types, which remain registered.
		BProtocolMaker.Register<FishingResFriendV4GetList>();
		
		BProtocolMaker.Register<FishingReqFriendV4Sync>();
		BProtocolMaker.Register<FishingResFriendV4Sync>();

		BProtocolMaker.Register<FishingReqFriendV4Send>();
		BProtocolMaker.Register<FishingResFriendV4Send>();

		BProtocolMaker.Register<FishingReqFriendV4Del>();
		BProtocolMaker.Register<FishingResFriendV4Del>();

		BProtocolMaker.Register<FishingReqFriendV4Req>();
		BProtocolMaker.Register<FishingResFriendV4Req>();

		BProtocolMaker.Register<FishingReqFriendV4Accept>();
		BProtocolMaker.Register<FishingResFriendV4Accept>();

		BProtocolMaker.Register<FishingReqGetContestLiveRanking>();
		BProtocolMaker.Register<FishingResGetContestLiveRanking>();
		
		// Pearl-related pairs: friend main pearl, set main pearl and pearl point use. The pearl
		// disassemble pair is registered further down.
		BProtocolMaker.Register<FishingReqGetFriendMainPearl>();
		BProtocolMaker.Register<FishingResGetFriendMainPearl>();
		
		BProtocolMaker.Register<FishingReqUserEquip>();
		BProtocolMaker.Register<FishingResUserEquip>();

		BProtocolMaker.Register<FishingReqSetMainPearl>();
		BProtocolMaker.Register<FishingResSetMainPearl>();

		BProtocolMaker.Register<FishingReqUsePearlPoint>();
		BProtocolMaker.Register<FishingResUsePearlPoint>();

		BProtocolMaker.Register<FishingReqSkillPractice>();
		BProtocolMaker.Register<FishingResSkillPractice>();

		BProtocolMaker.Register<FishingReqSkillPracticeReward>();
		BProtocolMaker.Register<FishingResSkillPracticeReward>();

		BProtocolMaker.Register<FishingReqSkillPracticeUpdate>();
		BProtocolMaker.Register<FishingResSkillPracticeUpdate>();
		
		BProtocolMaker.Register<FishingReqRandomStoreReward>();
		BProtocolMaker.Register<FishingResRandomStoreReward>();
		
		//2.8 Pearl
		BProtocolMaker.Register<FishingReqPurchaseEnd3>();
		// FishingReqPurchaseEnd3 is the only purchase end type in the list, and
		// FishingReqPurchaseInfo near the top is a different type.
		BProtocolMaker.Register<FishingResPurchaseEnd3>();
		
		BProtocolMaker.Register<FishingReqPearlDisassemble>();
		BProtocolMaker.Register<FishingResPearlDisassemble>();

		// 캐릭 정보 개선
		BProtocolMaker.Register<FishingReqUpgradeUserStatus>();
		BProtocolMaker.Register<FishingResUpgradeUserStatus>();

		// The mail list and mail item take pairs both use 2-suffixed names, and the inventory sync
		// pair sits between them.
		BProtocolMaker.Register<FishingReqGetMail2>();
		BProtocolMaker.Register<FishingResGetMail2>();

		BProtocolMaker.Register<FishingReqSyncInventory>();
		BProtocolMaker.Register<FishingResSyncInventory>();

		BProtocolMaker.Register<FishingReqTakeMailItem2>();
		BProtocolMaker.Register<FishingResTakeMailItem2>();

		BProtocolMaker.Register<FishingReqUpgradeAccLevel>();
		BProtocolMaker.Register<FishingResUpgradeAccLevel>();
		
		BProtocolMaker.Register<FishingReqGachaProbabilityUrl>();
		BProtocolMaker.Register<FishingResGachaProbabilityUrl>();

		// FishingReqItemDisassemble2 is registered in addition to FishingReqItemDisassemble from
		// the earlier block.
		BProtocolMaker.Register<FishingReqItemDisassemble2>();
		BProtocolMaker.Register<FishingResItemDisassemble2>();

		// The two Invitation3 pairs, update and send, are registered one after the other.
		BProtocolMaker.Register<FishingReqInvitation3Update>();
		BProtocolMaker.Register<FishingResInvitation3Update>();

		BProtocolMaker.Register<FishingReqInvitation3Send>();
		BProtocolMaker.Register<FishingResInvitation3Send>();

		// Dungeon try and dungeon reward are separate pairs, followed by item evolution and item
		// lock.
		BProtocolMaker.Register<FishingReqDungeonTry>();
		BProtocolMaker.Register<FishingResDungeonTry>();

		BProtocolMaker.Register<FishingReqDungeonReward>();
		BProtocolMaker.Register<FishingResDungeonReward>();

		BProtocolMaker.Register<FishingReqItemEvolution>();
		BProtocolMaker.Register<FishingResItemEvolution>();

		BProtocolMaker.Register<FishingReqItemLock>();
		BProtocolMaker.Register<FishingResItemLock>();

		// In-app price, chat server info, extended equip and last fighting log each register as a
		// plain pair.
		BProtocolMaker.Register<FishingReqGetInAppPrice>();
		BProtocolMaker.Register<FishingResGetInAppPrice>();

		BProtocolMaker.Register<FishingReqChatServerInfo>();
		BProtocolMaker.Register<FishingResChatServerInfo>();

		BProtocolMaker.Register<FishingReqUserEquipExtend>();
		BProtocolMaker.Register<FishingResUserEquipExtend>();

		BProtocolMaker.Register<FishingReqLastFightingLog>();
		BProtocolMaker.Register<FishingResLastFightingLog>();

		// 길드
		BProtocolMaker.Register<FishingReqGuildSearch2>();
		// Guild search is registered only under its 2-suffixed name.
		BProtocolMaker.Register<FishingResGuildSearch2>();

		BProtocolMaker.Register<FishingReqGuildCreate>();
		BProtocolMaker.Register<FishingResGuildCreate>();

		BProtocolMaker.Register<FishingReqGuildJoinReq>();
		BProtocolMaker.Register<FishingResGuildJoinReq>();

		BProtocolMaker.Register<FishingReqGuildJoinReqCancel>();
		BProtocolMaker.Register<FishingResGuildJoinReqCancel>();

		// FishingReqGuildJoinProcess is registered with no FishingResGuildJoinProcess after it,
		// unlike every other guild request.
		BProtocolMaker.Register<FishingReqGuildJoinProcess>();

		BProtocolMaker.Register<FishingReqGuildUpdate>();
		BProtocolMaker.Register<FishingResGuildUpdate>();

		BProtocolMaker.Register<FishingReqGuildDestroy>();
		BProtocolMaker.Register<FishingResGuildDestroy>();

		BProtocolMaker.Register<FishingReqGuildMemberGradeChange>();
		BProtocolMaker.Register<FishingResGuildMemberGradeChange>();

		BProtocolMaker.Register<FishingReqGuildSellAquaFish>();
		BProtocolMaker.Register<FishingResGuildSellAquaFish>();

		BProtocolMaker.Register<FishingReqGuildChangeInfo>();
		BProtocolMaker.Register<FishingResGuildChangeInfo>();

		BProtocolMaker.Register<FishingReqGuildInvite>();
		BProtocolMaker.Register<FishingResGuildInvite>();

		BProtocolMaker.Register<FishingReqGuildInviteDelete>();
		BProtocolMaker.Register<FishingResGuildInviteDelete>();

		BProtocolMaker.Register<FishingReqGuildShopBuy>();
		BProtocolMaker.Register<FishingResGuildShopBuy>();

		BProtocolMaker.Register<FishingReqGuildUnlockLevel>();
		BProtocolMaker.Register<FishingResGuildUnlockLevel>();

		BProtocolMaker.Register<FishingReqGuildLog>();
		BProtocolMaker.Register<FishingResGuildLog>();
		// FishingGuildLogInfo has neither Req nor Res in its name and is registered right after
		// the guild log pair.
		BProtocolMaker.Register<FishingGuildLogInfo>();

		BProtocolMaker.Register<FishingReqGuildBuffBuy>();
		BProtocolMaker.Register<FishingResGuildBuffBuy>();

		BProtocolMaker.Register<FishingReqGuildMemberOut>();
		BProtocolMaker.Register<FishingResGuildMemberOut>();

		BProtocolMaker.Register<FishingReqGuildLevelUp>();
		// The guild block ends the list with 18 request types, 17 response types and the one log
		// info type.
		BProtocolMaker.Register<FishingResGuildLevelUp>();
	}
}
