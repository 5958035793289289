/*
 * Tracks pending achievements in eight static dictionaries, one per category, and checks them
 * against counters and flags kept in UserInfo.PlayData as gameplay events arrive.
 * AddAchievementFromLocal or AddAchievementFromServer must fill the dictionaries before anything
 * can fire. Most UpdateAchievement methods raise their counter or set their flag, scan their
 * dictionary for entries whose target is now met, show a banner through a SendAchieveMsg overload,
 * and remove fired entries after the scan. GetAchievementCount maps any achievement back to its
 * current counter value. IsNewUserAchieve uses it, after replaying equipment and boss-fish state,
 * to decide whether an unclaimed reward exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementInfo : QuestAndAchievementCommon
{
	/// <summary>
	/// Captures the InGameProc singleton that the SendAchieveMsg overloads use and replaces all
	/// eight dictionaries with new empty ones, so any construction discards pending entries. The
	/// sInstance field initializer runs it once when the type loads.
	/// </summary>
	public AchievementInfo()
	{
		AchievementInfo.m_InGameProc = Singleton<InGameProc>.Instance;
		AchievementInfo.m_dicAchieveRarityOver = new Dictionary<string, AchievementDataAndParam>();
		AchievementInfo.m_dicAchieveGold = new Dictionary<string, AchievementDataAndParam>();
		AchievementInfo.m_dicAchieveSpins = new Dictionary<string, AchievementDataAndParam>();
		AchievementInfo.m_dicAchieveItem = new Dictionary<string, AchievementDataAndParam>();
		AchievementInfo.m_dicAchieveStun = new Dictionary<string, AchievementDataAndParam>();
		AchievementInfo.m_dicAchieveJerking = new Dictionary<string, AchievementDataAndParam>();
		AchievementInfo.m_dicAchieveFishTank = new Dictionary<string, AchievementDataAndParam>();
		AchievementInfo.m_dicAchievePlayerLv = new Dictionary<string, AchievementDataAndParam>();
	}

	/// <summary>
	/// sInstance is already set by its field initializer, so this normally returns that object
	/// without building a new one.
	/// </summary>
	public static AchievementInfo Instance
	{
		get
		{
			if (AchievementInfo.sInstance == null)
			{
				AchievementInfo.sInstance = new AchievementInfo();
			}
			return AchievementInfo.sInstance;
		}
	}

	/// <summary>
	/// When id is new, qp is added with its own progress. For an existing id, the stored entry
	/// keeps its original data, only its m_fProgress is overwritten with progress, and qp is
	/// discarded.
	/// </summary>
	private static void SafeAddDictionary(Dictionary<string, AchievementDataAndParam> dic, string id, float progress, AchievementDataAndParam qp)
	{
		if (!dic.ContainsKey(id))
		{
			dic.Add(id, qp);
		}
		else
		{
			dic[id].m_fProgress = progress;
		}
	}

	/// <summary>
	/// Loads every non-null entry of GameData.ListAchievement into its category dictionary with
	/// progress 0, keyed by m_strGooglePlayID. A category matching none of the eight cases is
	/// logged and skipped. Calling it again adds no duplicates; existing keys just get their
	/// progress reset to 0.
	/// </summary>
	public static void AddAchievementFromLocal()
	{
		foreach (AchievementData achievementData in GameData.ListAchievement)
		{
			if (achievementData == null)
			{
				if (D.L)
				{
					Debug.LogWarning("data null.");
				}
			}
			else
			{
				string googlePlayID = achievementData.m_strGooglePlayID;
				AchievementDataAndParam qp = new AchievementDataAndParam(achievementData, 0f);
				string strCategory = achievementData.m_strCategory;
				switch (strCategory)
				{
				case PerformCategory_RarityOver:
					AchievementInfo.SafeAddDictionary(AchievementInfo.m_dicAchieveRarityOver, googlePlayID, 0f, qp);
					break;
				case PerformCategory_Gold:
					AchievementInfo.SafeAddDictionary(AchievementInfo.m_dicAchieveGold, googlePlayID, 0f, qp);
					break;
				case "ConsecutiveSpins":
					AchievementInfo.SafeAddDictionary(AchievementInfo.m_dicAchieveSpins, googlePlayID, 0f, qp);
					break;
				case PerformCategory_Item:
					AchievementInfo.SafeAddDictionary(AchievementInfo.m_dicAchieveItem, googlePlayID, 0f, qp);
					break;
				case PerformCategory_Stun:
					AchievementInfo.SafeAddDictionary(AchievementInfo.m_dicAchieveStun, googlePlayID, 0f, qp);
					break;
				case PerformCategory_Jerking:
					AchievementInfo.SafeAddDictionary(AchievementInfo.m_dicAchieveJerking, googlePlayID, 0f, qp);
					break;
				case PerformCategory_FishTank:
					AchievementInfo.SafeAddDictionary(AchievementInfo.m_dicAchieveFishTank, googlePlayID, 0f, qp);
					break;
				case "Lv":
					AchievementInfo.SafeAddDictionary(AchievementInfo.m_dicAchievePlayerLv, googlePlayID, 0f, qp);
					break;
				default:
					if (D.L)
					{
						Debug.Log("No found. id : " + googlePlayID);
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Unlike the local load, entries are keyed by the id passed in, and an id unknown to GameData
	/// is logged and ignored.
	/// </summary>
	public static void AddAchievementFromServer(string id, float progress)
	{
		AchievementData achievement = GameData.GetAchievement(id);
		if (achievement == null)
		{
			if (D.L)
			{
				Debug.LogWarning("data null. id : " + id);
			}
		}
		else
		{
			AchievementDataAndParam qp = new AchievementDataAndParam(achievement, progress);
			// Progress of 100 or more counts as finished, so the method returns before touching
			// any dictionary. A finished achievement is not added, but an entry already loaded
			// under the same id stays.
			if (progress >= 100f)
			{
				return;
			}
			string strCategory = achievement.m_strCategory;
			switch (strCategory)
			{
			case PerformCategory_RarityOver:
				AchievementInfo.SafeAddDictionary(AchievementInfo.m_dicAchieveRarityOver, id, progress, qp);
				break;
			case PerformCategory_Gold:
				AchievementInfo.SafeAddDictionary(AchievementInfo.m_dicAchieveGold, id, progress, qp);
				break;
			case "ConsecutiveSpins":
				AchievementInfo.SafeAddDictionary(AchievementInfo.m_dicAchieveSpins, id, progress, qp);
				break;
			case PerformCategory_Item:
				AchievementInfo.SafeAddDictionary(AchievementInfo.m_dicAchieveItem, id, progress, qp);
				break;
			case PerformCategory_Stun:
				AchievementInfo.SafeAddDictionary(AchievementInfo.m_dicAchieveStun, id, progress, qp);
				break;
			case PerformCategory_Jerking:
				AchievementInfo.SafeAddDictionary(AchievementInfo.m_dicAchieveJerking, id, progress, qp);
				break;
			case PerformCategory_FishTank:
				AchievementInfo.SafeAddDictionary(AchievementInfo.m_dicAchieveFishTank, id, progress, qp);
				break;
			// Level entries always store progress 0, whatever the server sent.
			case "Lv":
				AchievementInfo.SafeAddDictionary(AchievementInfo.m_dicAchievePlayerLv, id, 0f, qp);
				break;
			default:
				if (D.L)
				{
					Debug.LogError("No found. id : " + id);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Always returns 0 without reading or changing any state.
	/// </summary>
	public static int CheckFinishAchievement()
	{
		return 0;
	}

	/// <summary>
	/// Returns the value that the achievement's target param is compared against, read from
	/// UserInfo counters and flags by category. A missing achievement gives 0, and flag-based
	/// categories give 1 when the flag is set and 0 otherwise.
	/// </summary>
	public static int GetAchievementCount(string achieveId)
	{
		AchievementData achievement = GameData.GetAchievement(achieveId);
		if (achievement == null)
		{
			return 0;
		}
		string strTarget = achievement.m_strTarget;
		int iTarget;
		// A target that fails to parse leaves iTarget at 0, which matches none of the numeric branches
		// below.
		int.TryParse(strTarget, out iTarget);
		switch (achievement.m_strCategory)
		{
		// Target "4" reads the counter of landings with rarity 4 or more. Any other target reads
		// the counter of all landings.
		case PerformCategory_RarityOver:
			if (iTarget == 4)
			{
				return UserInfo.PlayData.m_iAchieveLandingLv4FishX5000;
			}
			return UserInfo.PlayData.m_iAchieveLandingFishX10000;
		case PerformCategory_Gold:
			// Once the stored gold milestone reaches the target, the count is capped at the target
			// param so it equals it exactly. For example, param 1,000,000 with milestone
			// 10,000,000 returns 1,000,000. Before that, the player's current gold is returned.
			if (UserInfo.PlayData.m_iAchieveMillionG >= achievement.m_iTargetParam)
			{
				return achievement.m_iTargetParam;
			}
			return UserInfo.Data.m_iGold;
		// Only targets 9 and 15 have counters. Any other target breaks out to the final return 0.
		case "ConsecutiveSpins":
			if (iTarget == 9)
			{
				return UserInfo.PlayData.m_iAchieve9CycleX100;
			}
			if (iTarget == 15)
			{
				return UserInfo.PlayData.m_iAchieve15CycleX1000;
			}
			break;
		// Grades 3, 4 and 5 each map to one persistent flag that UpdateAchievementItem sets. A
		// grade whose flag is unset, or any other grade, breaks out to return 0.
		case PerformCategory_Item:
			if (iTarget == 3)
			{
				if (UserInfo.PlayData.m_bAchieveSetSpecialItem)
				{
					return 1;
				}
			}
			else if (iTarget == 4)
			{
				if (UserInfo.PlayData.m_bAchieveSetNamedItem)
				{
					return 1;
				}
			}
			else if (iTarget == 5 && UserInfo.PlayData.m_bAchieveSetLegendItem)
			{
				return 1;
			}
			break;
		case PerformCategory_Stun:
			return UserInfo.PlayData.m_iAchieveActivePowerSkillX1000;
		case PerformCategory_Jerking:
			return UserInfo.PlayData.m_iAchieveActiveJerkX1000;
		// The target is compared with each map's boss fish id in turn, and the first match
		// decides. A matched boss whose flag is still unset returns 0. The literal "all" reads the
		// total aquarium counter instead.
		case PerformCategory_FishTank:
			if (strTarget == GameData.GetMapBossID("M_0001_01"))
			{
				if (UserInfo.PlayData.m_bPutWaikikiBoss)
				{
					return 1;
				}
			}
			else if (strTarget == GameData.GetMapBossID("M_0001_02"))
			{
				if (UserInfo.PlayData.m_bPutHanaumaBoss)
				{
					return 1;
				}
			}
			else if (strTarget == GameData.GetMapBossID("M_0001_03"))
			{
				if (UserInfo.PlayData.m_bPutLahainaBoss)
				{
					return 1;
				}
			}
			else if (strTarget == GameData.GetMapBossID("M_0002_01"))
			{
				if (UserInfo.PlayData.m_bPutLowerLakeBoss)
				{
					return 1;
				}
			}
			else if (strTarget == GameData.GetMapBossID("M_0002_02"))
			{
				if (UserInfo.PlayData.m_bPutBigIslandBoss)
				{
					return 1;
				}
			}
			else if (strTarget == GameData.GetMapBossID("M_0002_03"))
			{
				if (UserInfo.PlayData.m_bPutCristalBayBoss)
				{
					return 1;
				}
			}
			else if (strTarget == GameData.GetMapBossID("M_0003_01"))
			{
				if (UserInfo.PlayData.m_bPutChallengerDeepBoss)
				{
					return 1;
				}
			}
			else if (strTarget == GameData.GetMapBossID("M_0003_02"))
			{
				if (UserInfo.PlayData.m_bPutPhillippineSeaBoss)
				{
					return 1;
				}
			}
			else if (strTarget == GameData.GetMapBossID("M_0003_03"))
			{
				if (UserInfo.PlayData.m_bPutPacificOceanBoss)
				{
					return 1;
				}
			}
			else if (strTarget == GameData.GetMapBossID("M_0004_01"))
			{
				if (UserInfo.PlayData.m_bPutAmazonDeltaBoss)
				{
					return 1;
				}
			}
			else if (strTarget == GameData.GetMapBossID("M_0004_02"))
			{
				if (UserInfo.PlayData.m_bPutAmazonRiverBoss)
				{
					return 1;
				}
			}
			else if (strTarget == GameData.GetMapBossID("M_0004_03"))
			{
				if (UserInfo.PlayData.m_bPutNegroBoss)
				{
					return 1;
				}
			}
			else if (strTarget == "all")
			{
				return UserInfo.PlayData.m_iAchievePutFishAquariumX1000;
			}
			return 0;
		// Level achievements compare against the player's current level directly.
		case "Lv":
			return UserInfo.Data.m_iLevel;
		default:
			if (D.L)
			{
				Debug.Log("No found. achievement id: " + achieveId);
			}
			return 0;
		}
		// Reached only from the spin and item cases through break.
		return 0;
	}

	/// <summary>
	/// Forwards progress to the GameCenter plugin when one exists, then saves user data in every
	/// case, plugin or not.
	/// </summary>
	public static void ReportAchievement(string strId, float fProgress)
	{
		if (PluginManager.Instance.GameCenter != null)
		{
			PluginManager.Instance.GameCenter.ReportAchievementProgress(strId, fProgress);
		}
		UserInfo.Save();
	}

	/// <summary>
	/// Runs once per landed fish, outside tutorial and battle modes. Both landing counters are
	/// raised before the scan, so the equality checks see the new totals.
	/// </summary>
	public static void UpdateAchievementRarityOver()
	{
		if (InGameInfo.IsTutorialMode || InGameInfo.IsBattleMode)
		{
			return;
		}
		int targetCount = 0;
		int targetRarity = 0;
		string target = null;
		List<string> list = new List<string>();
		UserInfo.PlayData.m_iAchieveLandingFishX10000++;
		if (TargetFishInfo.currentFish.m_iRareRate >= 4)
		{
			UserInfo.PlayData.m_iAchieveLandingLv4FishX5000++;
		}
		string achieveID = string.Empty;
		string googlePlayID = string.Empty;
		bool fired = false;
		foreach (AchievementDataAndParam achievementDataAndParam in AchievementInfo.m_dicAchieveRarityOver.Values)
		{
			targetCount = achievementDataAndParam.m_data.m_iTargetParam;
			target = achievementDataAndParam.m_data.m_strTarget;
			int.TryParse(target, out targetRarity);
			// A landing with rarity 4 or more also checks entries whose target parses to 4. Every
			// landing checks the other entries. Each entry is re-armed with fired
			// false after use, so several entries can fire in one call.
			if (TargetFishInfo.currentFish.m_iRareRate >= 4 && targetRarity == 4)
			{
				// The check is exact equality. The counter grows by one per landing, so it passes
				// through each target value once: a target param of 100 fires on the landing that
				// makes the counter 100.
				if (UserInfo.PlayData.m_iAchieveLandingLv4FishX5000 == targetCount)
				{
					googlePlayID = achievementDataAndParam.m_data.m_strGooglePlayID;
					fired = true;
					achieveID = achievementDataAndParam.m_data.m_strID;
				}
				if (fired)
				{
					// A null Google Play id skips the banner and keeps the entry out of the
					// removal list, so it is checked again on the next landing.
					if (googlePlayID != null)
					{
						string str = Localization.Get(achieveID + "_BE", new object[0]);
						AchievementInfo.SendAchieveMsg(false, str, achieveID + "_BE");
						list.Add(achieveID);
					}
					fired = false;
				}
			}
			if (targetRarity != 4)
			{
				if (UserInfo.PlayData.m_iAchieveLandingFishX10000 == targetCount)
				{
					achieveID = achievementDataAndParam.m_data.m_strID;
					googlePlayID = achievementDataAndParam.m_data.m_strGooglePlayID;
					fired = true;
				}
				if (fired)
				{
					if (googlePlayID != null)
					{
						string str = Localization.Get(achieveID + "_BE", new object[0]);
						AchievementInfo.SendAchieveMsg(false, str, achieveID + "_BE");
						list.Add(achieveID);
					}
					fired = false;
				}
			}
		}
		// Removal waits until the scan ends, because removing from a Dictionary while enumerating
		// its Values would throw. Keys removed here are the entries' m_strID values.
		foreach (string key in list)
		{
			AchievementInfo.m_dicAchieveRarityOver.Remove(key);
		}
	}

	/// <summary>
	/// Changes no counter; it only compares level entries with the current level. An entry fires
	/// when the level is a multiple of 10 from 0 to m_maximumLv and equals its target param. Level
	/// 30 fires a target of 30, while level 35, or level 90 above the cap of 80, fires nothing.
	/// </summary>
	public static void UpdateAchievementLvUp()
	{
		int targetLevel = 0;
		List<string> list = new List<string>();
		foreach (AchievementDataAndParam achievementDataAndParam in AchievementInfo.m_dicAchievePlayerLv.Values)
		{
			targetLevel = achievementDataAndParam.m_data.m_iTargetParam;
			bool fired = false;
			if (UserInfo.Data.m_iLevel % 10 == 0 && UserInfo.Data.m_iLevel >= 0 && UserInfo.Data.m_iLevel <= AchievementInfo.m_maximumLv && targetLevel == UserInfo.Data.m_iLevel)
			{
				fired = true;
			}
			if (fired)
			{
				string googlePlayID = null;
				googlePlayID = achievementDataAndParam.m_data.m_strGooglePlayID;
				// With a null Google Play id the entry is neither announced nor removed.
				if (googlePlayID != null)
				{
					string str = Localization.Get(achievementDataAndParam.m_data.m_strID + "_BE", new object[0]);
					AchievementInfo.SendAchieveMsg(false, str, achievementDataAndParam.m_data.m_strID + "_BE");
					list.Add(achievementDataAndParam.m_data.m_strID);
					fired = false;
				}
			}
		}
		foreach (string key in list)
		{
			AchievementInfo.m_dicAchievePlayerLv.Remove(key);
		}
	}

	/// <summary>
	/// An entry passes when its target lies above the stored milestone and at or below iEarnGold.
	/// The milestone is raised inside the loop, so results depend on enumeration order. With
	/// milestone 0, targets 1,000,000 then 10,000,000 and iEarnGold 12,000,000, both pass and the
	/// milestone ends at 10,000,000. Visited the other way round, the smaller target fails because
	/// the milestone already exceeds it.
	/// </summary>
	public static void UpdateAchievementGold(int iEarnGold)
	{
		List<string> list = new List<string>();
		int targetGold = 0;
		int highestTarget = 0;
		string achieveID = string.Empty;
		string foundGooglePlayID = string.Empty;
		bool fired = false;
		foreach (AchievementDataAndParam achievementDataAndParam in AchievementInfo.m_dicAchieveGold.Values)
		{
			targetGold = achievementDataAndParam.m_data.m_iTargetParam;
			if (UserInfo.PlayData.m_iAchieveMillionG < targetGold && targetGold <= iEarnGold)
			{
				UserInfo.PlayData.m_iAchieveMillionG = targetGold;
				// Only the highest passing target is kept for the banner and removal. Lower
				// passing entries stay in the dictionary but cannot pass again, because the
				// milestone now exceeds them.
				if (highestTarget <= targetGold)
				{
					highestTarget = targetGold;
					achieveID = achievementDataAndParam.m_data.m_strID;
					foundGooglePlayID = achievementDataAndParam.m_data.m_strGooglePlayID;
				}
				// Appends to the recent list once per passing entry, using the id of the highest
				// target found so far.
				PopupAchievementCamera.AddResentlyAchieveText(achieveID + "_BE");
				fired = true;
			}
		}
		if (fired)
		{
			string googlePlayID = null;
			googlePlayID = foundGooglePlayID;
			if (googlePlayID != null)
			{
				string str = Localization.Get(achieveID + "_BE", new object[0]);
				// The trailing false selects the b_addMileStone overload, so the recent list is
				// not appended a second time here.
				AchievementInfo.SendAchieveMsg(false, str, achieveID + "_BE", false);
				if (D.L)
				{
					Debug.Log("check achievement gamecenter id :" + googlePlayID);
				}
				list.Add(achieveID);
				fired = false;
			}
		}
		foreach (string key in list)
		{
			AchievementInfo.m_dicAchieveGold.Remove(key);
		}
	}

	/// <summary>
	/// Booster items are ignored. The item's grade is compared with each entry's parsed target
	/// grade, and grades 3, 4 and 5 fire once each, guarded by persistent flags. A later call for
	/// the same grade fires nothing.
	/// </summary>
	public static void UpdateAchievementItem(string strItemID)
	{
		if (GameData.IsBooster(strItemID))
		{
			return;
		}
		int targetGrade = 0;
		string target = null;
		List<string> list = new List<string>();
		int grade = GameData.GetGrade(strItemID);
		foreach (AchievementDataAndParam achievementDataAndParam in AchievementInfo.m_dicAchieveItem.Values)
		{
			target = achievementDataAndParam.m_data.m_strTarget;
			int.TryParse(target, out targetGrade);
			bool fired = false;
			// If two entries share a grade, only the first one visited fires, because the flag is
			// already set when the second is checked.
			if (grade == targetGrade && targetGrade == 3 && !UserInfo.PlayData.m_bAchieveSetSpecialItem)
			{
				UserInfo.PlayData.m_bAchieveSetSpecialItem = true;
				fired = true;
			}
			else if (grade == targetGrade && targetGrade == 4 && !UserInfo.PlayData.m_bAchieveSetNamedItem)
			{
				UserInfo.PlayData.m_bAchieveSetNamedItem = true;
				fired = true;
			}
			else if (grade == targetGrade && targetGrade == 5 && !UserInfo.PlayData.m_bAchieveSetLegendItem)
			{
				UserInfo.PlayData.m_bAchieveSetLegendItem = true;
				fired = true;
			}
			if (fired)
			{
				string googlePlayID = null;
				googlePlayID = achievementDataAndParam.m_data.m_strGooglePlayID;
				if (googlePlayID != null)
				{
					string str = Localization.Get(achievementDataAndParam.m_data.m_strID + "_BE", new object[0]);
					AchievementInfo.SendAchieveMsg(false, str, achievementDataAndParam.m_data.m_strID + "_BE");
					if (D.L)
					{
						Debug.Log("check achievement gamecenter id :" + googlePlayID);
					}
					list.Add(achievementDataAndParam.m_data.m_strID);
					fired = false;
				}
			}
		}
		foreach (string key in list)
		{
			AchievementInfo.m_dicAchieveItem.Remove(key);
		}
	}

	/// <summary>
	/// Runs once per fish put in the aquarium, outside tutorial and battle modes, and raises the
	/// total counter first. Entries with target "all" fire when the counter equals their param.
	/// Other entries match when the current fish id equals their target; the current map id,
	/// compared ignoring case, then picks which boss flag to set for the first time.
	/// </summary>
	public static void UpdateAchievementAddAquaFish()
	{
		if (InGameInfo.IsTutorialMode || InGameInfo.IsBattleMode)
		{
			return;
		}
		int targetCount = 0;
		string achieveID = string.Empty;
		string foundGooglePlayID = string.Empty;
		bool fired = false;
		string target = null;
		List<string> list = new List<string>();
		UserInfo.PlayData.m_iAchievePutFishAquariumX1000++;
		foreach (AchievementDataAndParam achievementDataAndParam in AchievementInfo.m_dicAchieveFishTank.Values)
		{
			targetCount = achievementDataAndParam.m_data.m_iTargetParam;
			target = achievementDataAndParam.m_data.m_strTarget;
			if (target == "all")
			{
				if (UserInfo.PlayData.m_iAchievePutFishAquariumX1000 == targetCount)
				{
					achieveID = achievementDataAndParam.m_data.m_strID;
					foundGooglePlayID = achievementDataAndParam.m_data.m_strGooglePlayID;
					fired = true;
				}
			}
			else if (target != "all" && TargetFishInfo.currentFish.m_strID == target)
			{
				// Once a map's flag is set, its branch is skipped, so putting the same boss again
				// leaves fired unchanged.
				if (string.Compare(MapInfo.currentMap.m_strID, "M_0001_01", true) == 0 && !UserInfo.PlayData.m_bPutWaikikiBoss)
				{
					bool bPut = true;
					UserInfo.PlayData.m_bPutWaikikiBoss = bPut;
					fired = bPut;
				}
				else if (string.Compare(MapInfo.currentMap.m_strID, "M_0001_02", true) == 0 && !UserInfo.PlayData.m_bPutHanaumaBoss)
				{
					bool bPut = true;
					UserInfo.PlayData.m_bPutHanaumaBoss = bPut;
					fired = bPut;
				}
				else if (string.Compare(MapInfo.currentMap.m_strID, "M_0001_03", true) == 0 && !UserInfo.PlayData.m_bPutLahainaBoss)
				{
					bool bPut = true;
					UserInfo.PlayData.m_bPutLahainaBoss = bPut;
					fired = bPut;
				}
				else if (string.Compare(MapInfo.currentMap.m_strID, "M_0002_01", true) == 0 && !UserInfo.PlayData.m_bPutLowerLakeBoss)
				{
					bool bPut = true;
					UserInfo.PlayData.m_bPutLowerLakeBoss = bPut;
					fired = bPut;
				}
				else if (string.Compare(MapInfo.currentMap.m_strID, "M_0002_02", true) == 0 && !UserInfo.PlayData.m_bPutBigIslandBoss)
				{
					bool bPut = true;
					UserInfo.PlayData.m_bPutBigIslandBoss = bPut;
					fired = bPut;
				}
				else if (string.Compare(MapInfo.currentMap.m_strID, "M_0002_03", true) == 0 && !UserInfo.PlayData.m_bPutCristalBayBoss)
				{
					bool bPut = true;
					UserInfo.PlayData.m_bPutCristalBayBoss = bPut;
					fired = bPut;
				}
				else if (string.Compare(MapInfo.currentMap.m_strID, "M_0003_01", true) == 0 && !UserInfo.PlayData.m_bPutChallengerDeepBoss)
				{
					bool bPut = true;
					UserInfo.PlayData.m_bPutChallengerDeepBoss = bPut;
					fired = bPut;
				}
				else if (string.Compare(MapInfo.currentMap.m_strID, "M_0003_02", true) == 0 && !UserInfo.PlayData.m_bPutPhillippineSeaBoss)
				{
					bool bPut = true;
					UserInfo.PlayData.m_bPutPhillippineSeaBoss = bPut;
					fired = bPut;
				}
				else if (string.Compare(MapInfo.currentMap.m_strID, "M_0003_03", true) == 0 && !UserInfo.PlayData.m_bPutPacificOceanBoss)
				{
					bool bPut = true;
					UserInfo.PlayData.m_bPutPacificOceanBoss = bPut;
					fired = bPut;
				}
				else if (string.Compare(MapInfo.currentMap.m_strID, "M_0004_01", true) == 0 && !UserInfo.PlayData.m_bPutAmazonDeltaBoss)
				{
					bool bPut = true;
					UserInfo.PlayData.m_bPutAmazonDeltaBoss = bPut;
					fired = bPut;
				}
				else if (string.Compare(MapInfo.currentMap.m_strID, "M_0004_02", true) == 0 && !UserInfo.PlayData.m_bPutAmazonRiverBoss)
				{
					bool bPut = true;
					UserInfo.PlayData.m_bPutAmazonRiverBoss = bPut;
					fired = bPut;
				}
				else if (string.Compare(MapInfo.currentMap.m_strID, "M_0004_03", true) == 0 && !UserInfo.PlayData.m_bPutNegroBoss)
				{
					bool bPut = true;
					UserInfo.PlayData.m_bPutNegroBoss = bPut;
					fired = bPut;
				}
				achieveID = achievementDataAndParam.m_data.m_strID;
				foundGooglePlayID = achievementDataAndParam.m_data.m_strGooglePlayID;
			}
		}
		// At most one banner per call, for the last entry that set fired. A later non-firing boss
		// match can overwrite the ids used here.
		if (fired)
		{
			string googlePlayID = null;
			googlePlayID = foundGooglePlayID;
			if (googlePlayID != null)
			{
				string str = Localization.Get(achieveID + "_BE", new object[0]);
				AchievementInfo.SendAchieveMsg(false, str, achieveID + "_BE");
				if (D.L)
				{
					Debug.Log("check achievement gamecenter id :" + googlePlayID);
				}
				list.Add(achieveID);
				fired = false;
			}
		}
		foreach (string key in list)
		{
			AchievementInfo.m_dicAchieveFishTank.Remove(key);
		}
	}

	/// <summary>
	/// Replays UpdateAchievementItem for the equipped rod, reel, line and lure, so the grade flags
	/// catch up with gear already in use. A newly set flag also shows its banner through that path.
	/// Slots whose uid resolves to no item are skipped.
	/// </summary>
	public static void RestoreAchievementEquipment()
	{
		long[] array = new long[]
		{
			UserInfo.Data.m_equipment.m_nRodUID,
			UserInfo.Data.m_equipment.m_nReelUID,
			UserInfo.Data.m_equipment.m_nLineUID,
			UserInfo.Data.m_equipment.m_nLureUID
		};
		foreach (long uid in array)
		{
			FishingItem item = UserInfo.Instance.GetItem(uid);
			if (item != null)
			{
				AchievementInfo.UpdateAchievementItem(item.m_strItemID);
			}
		}
	}

	/// <summary>
	/// For each of the twelve map ids that has a non-empty boss id and a best record for that boss,
	/// marks the boss as put in the tank through RestoreAchievementFishInTank.
	/// </summary>
	public static void RestoreAchievementBossFish()
	{
		string[] array = new string[]
		{
			"M_0001_01",
			"M_0001_02",
			"M_0001_03",
			"M_0002_01",
			"M_0002_02",
			"M_0002_03",
			"M_0003_01",
			"M_0003_02",
			"M_0003_03",
			"M_0004_01",
			"M_0004_02",
			"M_0004_03"
		};
		foreach (string mapID in array)
		{
			string mapBossID = GameData.GetMapBossID(mapID);
			if (!(mapBossID == string.Empty) && mapBossID != null && UserInfo.GetMyBestRecord(mapBossID) != null)
			{
				AchievementInfo.RestoreAchievementFishInTank(mapID, mapBossID);
			}
		}
	}

	/// <summary>
	/// Finds the first fish-tank entry whose condition is map_id and whose target is fish_id, sets
	/// that map's boss flag if it is unset, and removes the entry. Unlike the live path, no banner
	/// is shown. Map ids are compared case-sensitively here, while UpdateAchievementAddAquaFish
	/// ignores case.
	/// </summary>
	public static void RestoreAchievementFishInTank(string map_id, string fish_id)
	{
		string achieveID = string.Empty;
		foreach (AchievementDataAndParam achievementDataAndParam in AchievementInfo.m_dicAchieveFishTank.Values)
		{
			AchievementData data = achievementDataAndParam.m_data;
			if (data.m_strCondition != map_id)
			{
				continue;
			}
			if (data.m_strTarget != fish_id)
			{
				continue;
			}
			if (D.L)
			{
				Debug.LogError(string.Concat(new string[]
				{
					"RestoreAchievementFishInTank: ",
					data.m_strID,
					", cat=",
					data.m_strCategory,
					", cond=",
					data.m_strCondition,
					", target=",
					data.m_strTarget
				}));
			}
			achieveID = data.m_strID;
			if (map_id == "M_0001_01" && !UserInfo.PlayData.m_bPutWaikikiBoss)
			{
				UserInfo.PlayData.m_bPutWaikikiBoss = true;
			}
			else if (map_id == "M_0001_02" && !UserInfo.PlayData.m_bPutHanaumaBoss)
			{
				UserInfo.PlayData.m_bPutHanaumaBoss = true;
			}
			else if (map_id == "M_0001_03" && !UserInfo.PlayData.m_bPutLahainaBoss)
			{
				UserInfo.PlayData.m_bPutLahainaBoss = true;
			}
			else if (map_id == "M_0002_01" && !UserInfo.PlayData.m_bPutLowerLakeBoss)
			{
				UserInfo.PlayData.m_bPutLowerLakeBoss = true;
			}
			else if (map_id == "M_0002_02" && !UserInfo.PlayData.m_bPutBigIslandBoss)
			{
				UserInfo.PlayData.m_bPutBigIslandBoss = true;
			}
			else if (map_id == "M_0002_03" && !UserInfo.PlayData.m_bPutCristalBayBoss)
			{
				UserInfo.PlayData.m_bPutCristalBayBoss = true;
			}
			else if (map_id == "M_0003_01" && !UserInfo.PlayData.m_bPutChallengerDeepBoss)
			{
				UserInfo.PlayData.m_bPutChallengerDeepBoss = true;
			}
			else if (map_id == "M_0003_02" && !UserInfo.PlayData.m_bPutPhillippineSeaBoss)
			{
				UserInfo.PlayData.m_bPutPhillippineSeaBoss = true;
			}
			else if (map_id == "M_0003_03" && !UserInfo.PlayData.m_bPutPacificOceanBoss)
			{
				UserInfo.PlayData.m_bPutPacificOceanBoss = true;
			}
			else if (map_id == "M_0004_01" && !UserInfo.PlayData.m_bPutAmazonDeltaBoss)
			{
				UserInfo.PlayData.m_bPutAmazonDeltaBoss = true;
			}
			else if (map_id == "M_0004_02" && !UserInfo.PlayData.m_bPutAmazonRiverBoss)
			{
				UserInfo.PlayData.m_bPutAmazonRiverBoss = true;
			}
			else if (map_id == "M_0004_03" && !UserInfo.PlayData.m_bPutNegroBoss)
			{
				UserInfo.PlayData.m_bPutNegroBoss = true;
			}
			else
			{
				achieveID = string.Empty;
			}
			// Only the first matching entry is handled; later entries are not examined.
			break;
		}
		if (AchievementInfo.m_dicAchieveFishTank.ContainsKey(achieveID))
		{
			AchievementInfo.m_dicAchieveFishTank.Remove(achieveID);
		}
	}

	/// <summary>
	/// i_Target 2 counts a run toward target "9" and i_Target 3 a run toward target "15". Any other
	/// value, or tutorial and battle modes, returns before anything changes. For example, if
	/// i_Target 2 raises the counter from 49 to 50, an entry with target "9" and param 50 fires,
	/// and entries with target "15" are not checked against that counter.
	/// </summary>
	public static void UpdateAchievementSpins(int i_Target)
	{
		if (InGameInfo.IsTutorialMode || InGameInfo.IsBattleMode)
		{
			return;
		}
		int targetCount = 0;
		string target = null;
		List<string> list = new List<string>();
		string achieveID = string.Empty;
		string googlePlayID = string.Empty;
		bool fired = false;
		if (i_Target == 2)
		{
			UserInfo.PlayData.m_iAchieve9CycleX100++;
		}
		else
		{
			if (i_Target != 3)
			{
				return;
			}
			UserInfo.PlayData.m_iAchieve15CycleX1000++;
		}
		foreach (AchievementDataAndParam achievementDataAndParam in AchievementInfo.m_dicAchieveSpins.Values)
		{
			int targetCycle = 0;
			target = achievementDataAndParam.m_data.m_strTarget;
			targetCount = achievementDataAndParam.m_data.m_iTargetParam;
			int.TryParse(target, out targetCycle);
			if (targetCount == UserInfo.PlayData.m_iAchieve9CycleX100 && targetCycle == 9 && i_Target == 2)
			{
				fired = true;
				achieveID = achievementDataAndParam.m_data.m_strID;
				googlePlayID = achievementDataAndParam.m_data.m_strGooglePlayID;
			}
			else if (targetCount == UserInfo.PlayData.m_iAchieve15CycleX1000 && targetCycle == 15 && i_Target == 3)
			{
				fired = true;
				achieveID = achievementDataAndParam.m_data.m_strID;
				googlePlayID = achievementDataAndParam.m_data.m_strGooglePlayID;
			}
			// Each matching entry fires on its own, and fired is reset for the next one, so
			// several entries can fire in one call.
			if (fired)
			{
				if (googlePlayID != null)
				{
					string str = Localization.Get(achieveID + "_BE", new object[0]);
					AchievementInfo.SendAchieveMsg(false, str, achieveID + "_BE");
					if (D.L)
					{
						Debug.Log("check achievement gamecenter id :" + googlePlayID);
					}
					list.Add(achieveID);
				}
				fired = false;
			}
		}
		foreach (string key in list)
		{
			AchievementInfo.m_dicAchieveSpins.Remove(key);
		}
	}

	/// <summary>
	/// Raises the power-skill counter, then keeps the last entry whose param equals the new value.
	/// At most one banner and one removal happen per call.
	/// </summary>
	public static void UpdateAchievementStun()
	{
		if (InGameInfo.IsTutorialMode || InGameInfo.IsBattleMode)
		{
			return;
		}
		int targetCount = 0;
		List<string> list = new List<string>();
		bool fired = false;
		string achieveID = string.Empty;
		string foundGooglePlayID = string.Empty;
		UserInfo.PlayData.m_iAchieveActivePowerSkillX1000++;
		foreach (AchievementDataAndParam achievementDataAndParam in AchievementInfo.m_dicAchieveStun.Values)
		{
			targetCount = achievementDataAndParam.m_data.m_iTargetParam;
			if (targetCount == UserInfo.PlayData.m_iAchieveActivePowerSkillX1000)
			{
				fired = true;
				achieveID = achievementDataAndParam.m_data.m_strID;
				foundGooglePlayID = achievementDataAndParam.m_data.m_strGooglePlayID;
			}
		}
		if (fired)
		{
			string googlePlayID = null;
			googlePlayID = foundGooglePlayID;
			if (googlePlayID != null)
			{
				string str = Localization.Get(achieveID + "_BE", new object[0]);
				AchievementInfo.SendAchieveMsg(false, str, achieveID + "_BE");
				if (D.L)
				{
					Debug.Log("check achievement gamecenter id :" + googlePlayID);
				}
				list.Add(achieveID);
				fired = false;
			}
		}
		foreach (string key in list)
		{
			AchievementInfo.m_dicAchieveStun.Remove(key);
		}
	}

	/// <summary>
	/// Works the same way as UpdateAchievementStun, using the jerk counter. With logging on, each
	/// entry's Game Center id is also logged during the scan.
	/// </summary>
	public static void UpdateAchievementJerking()
	{
		if (InGameInfo.IsTutorialMode || InGameInfo.IsBattleMode)
		{
			return;
		}
		int targetCount = 0;
		bool fired = false;
		string achieveID = string.Empty;
		string foundGooglePlayID = string.Empty;
		List<string> list = new List<string>();
		UserInfo.PlayData.m_iAchieveActiveJerkX1000++;
		foreach (AchievementDataAndParam achievementDataAndParam in AchievementInfo.m_dicAchieveJerking.Values)
		{
			targetCount = achievementDataAndParam.m_data.m_iTargetParam;
			if (targetCount == UserInfo.PlayData.m_iAchieveActiveJerkX1000)
			{
				fired = true;
				achieveID = achievementDataAndParam.m_data.m_strID;
				foundGooglePlayID = achievementDataAndParam.m_data.m_strGooglePlayID;
			}
			if (D.L)
			{
				Debug.Log("ap.m_data.m_strGameCenterID id :" + achievementDataAndParam.m_data.m_strGameCenterID);
			}
		}
		if (fired)
		{
			string googlePlayID = null;
			googlePlayID = foundGooglePlayID;
			if (D.L)
			{
				Debug.Log("strGameCenterId id :" + googlePlayID);
			}
			if (googlePlayID != null)
			{
				string str = Localization.Get(achieveID + "_BE", new object[0]);
				AchievementInfo.SendAchieveMsg(false, str, achieveID + "_BE");
				if (D.L)
				{
					Debug.Log("check achievement gamecenter id :" + googlePlayID);
				}
				list.Add(achieveID);
				fired = false;
			}
		}
		foreach (string key in list)
		{
			AchievementInfo.m_dicAchieveJerking.Remove(key);
		}
	}

	/// <summary>
	/// Returns GameData.ListAchievement when it has entries, and null rather than an empty list
	/// otherwise, so callers must check for null.
	/// </summary>
	public static List<AchievementData> GetAchievementListData()
	{
		if (GameData.ListAchievement.Count > 0)
		{
			return GameData.ListAchievement;
		}
		if (D.L)
		{
			Debug.LogError("ListAchievement null");
		}
		return null;
	}

	/// <summary>
	/// All four overloads act only when b_nowProgress is false; they build a banner message
	/// carrying the title. This one appends achieveId to the recent list only when b_addMileStone
	/// is true. In game it shows the banner through the InGameProc captured at construction, unless
	/// the shop popup is open. The recent list is updated even when the shop suppresses the banner.
	/// </summary>
	public static void SendAchieveMsg(bool b_nowProgress, string str_AchieveTitle, string achieveId, bool b_addMileStone)
	{
		if (!b_nowProgress)
		{
			AchieveSendMsg achieveSendMsg = new AchieveSendMsg();
			achieveSendMsg.m_bProgress = b_nowProgress;
			achieveSendMsg.m_strAchieveTitle = str_AchieveTitle;
			achieveSendMsg.m_strAchieveProgressCnt = string.Empty;
			if (!b_nowProgress && b_addMileStone)
			{
				PopupAchievementCamera.AddResentlyAchieveText(achieveId);
			}
			if (UnityScene.IsInGame)
			{
				if (PopupShopV7Camera.Instance != null && PopupShopV7Camera.Instance.IsShow)
				{
					return;
				}
				AchievementInfo.m_InGameProc.m_AchieveMsgObject.BringAchievePanel(achieveSendMsg);
			}
		}
	}

	/// <summary>
	/// Same as the previous overload, except the banner also requires b_inGameShow.
	/// </summary>
	public static void SendAchieveMsg(bool b_nowProgress, string str_AchieveTitle, string achieveId, bool b_addMileStone, bool b_inGameShow)
	{
		if (!b_nowProgress)
		{
			AchieveSendMsg achieveSendMsg = new AchieveSendMsg();
			achieveSendMsg.m_bProgress = b_nowProgress;
			achieveSendMsg.m_strAchieveTitle = str_AchieveTitle;
			achieveSendMsg.m_strAchieveProgressCnt = string.Empty;
			if (!b_nowProgress && b_addMileStone)
			{
				PopupAchievementCamera.AddResentlyAchieveText(achieveId);
			}
			if (UnityScene.IsInGame && b_inGameShow)
			{
				if (PopupShopV7Camera.Instance != null && PopupShopV7Camera.Instance.IsShow)
				{
					return;
				}
				AchievementInfo.m_InGameProc.m_AchieveMsgObject.BringAchievePanel(achieveSendMsg);
			}
		}
	}

	/// <summary>
	/// Always appends achieveId to the recent list, then shows the banner under the same in-game
	/// and shop rules.
	/// </summary>
	public static void SendAchieveMsg(bool b_nowProgress, string str_AchieveTitle, string achieveId)
	{
		if (!b_nowProgress)
		{
			AchieveSendMsg achieveSendMsg = new AchieveSendMsg();
			achieveSendMsg.m_bProgress = b_nowProgress;
			achieveSendMsg.m_strAchieveTitle = str_AchieveTitle;
			achieveSendMsg.m_strAchieveProgressCnt = string.Empty;
			if (!b_nowProgress)
			{
				PopupAchievementCamera.AddResentlyAchieveText(achieveId);
			}
			if (UnityScene.IsInGame)
			{
				if (PopupShopV7Camera.Instance != null && PopupShopV7Camera.Instance.IsShow)
				{
					return;
				}
				AchievementInfo.m_InGameProc.m_AchieveMsgObject.BringAchievePanel(achieveSendMsg);
			}
		}
	}

	/// <summary>
	/// Puts a progress count string in the message and shows the banner in game without the shop
	/// check. It appends achieveId to the recent list after the banner rather than before.
	/// </summary>
	public static void SendAchieveMsg(bool b_nowProgress, string str_AchieveTitle, string str_AchieveProgressCnt, string achieveId)
	{
		if (!b_nowProgress)
		{
			AchieveSendMsg achieveSendMsg = new AchieveSendMsg();
			achieveSendMsg.m_bProgress = b_nowProgress;
			achieveSendMsg.m_strAchieveTitle = str_AchieveTitle;
			achieveSendMsg.m_strAchieveProgressCnt = str_AchieveProgressCnt;
			if (UnityScene.IsInGame)
			{
				AchievementInfo.m_InGameProc.m_AchieveMsgObject.BringAchievePanel(achieveSendMsg);
			}
			if (!b_nowProgress)
			{
				PopupAchievementCamera.AddResentlyAchieveText(achieveId);
			}
		}
	}

	public static void SetOldCamera(string oldCamera)
	{
		AchievementInfo.m_beforeStateCamera = oldCamera;
	}

	/// <summary>
	/// Returns the name stored by SetOldCamera. When none has been stored it logs and returns
	/// string.Empty.
	/// </summary>
	public static string GetOldCameraName()
	{
		if (AchievementInfo.m_beforeStateCamera != null)
		{
			return AchievementInfo.m_beforeStateCamera;
		}
		if (D.L)
		{
			Debug.LogError("no camera object");
		}
		return string.Empty;
	}

	/// <summary>
	/// Shows a one-button popup built from the two localized keys. Pressing the button hides the
	/// popup through DelegatePopupCommand, whichever answer is given; the hide callback does
	/// nothing.
	/// </summary>
	private static void ShowFaildPopup()
	{
		PopupCamera popupCamera = PopupCamera.Instantiate();
		popupCamera.m_delegateHide = delegate(PopupCamera a)
		{
		};
		popupCamera.m_delegateCommand = new PopupCamera.DelegateCommand(AchievementInfo.DelegatePopupCommand);
		popupCamera.m_textContents.LocalizedText = "#QuestCompleteWaitFail";
		popupCamera.m_buttonYes.LocalizedText = "#Error_Done";
		popupCamera.Show();
	}

	private static void DelegatePopupCommand(PopupCamera popup, bool yes)
	{
		popup.Hide();
	}

	/// <summary>
	/// The non-short-circuit | evaluates both checks every time, so the guild scan runs even when a
	/// user achievement is already new.
	/// </summary>
	public static bool IsNewAchieve()
	{
		return AchievementInfo.IsNewUserAchieve() | AchievementInfo.IsNewGuildAchieve();
	}

	/// <summary>
	/// Returns true as soon as any guild achievement entry reports a reward, and false for an empty
	/// list.
	/// </summary>
	public static bool IsNewGuildAchieve()
	{
		for (int i = 0; i < GuildInfo.Achievement.Data.Count; i++)
		{
			if (GuildInfo.Achievement.Data[i].IsExistReward())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The two restore passes run before the scan, so tank and item flags match saved records and
	/// equipment when GetAchievementCount reads them; the equipment pass can show banners. An entry
	/// counts as new when its target param equals its current count exactly, its reward count is
	/// not 0, and its id is absent from the completed list (compared ignoring case). A level entry
	/// with param 30 matches at level 30 but not at 31.
	/// </summary>
	public static bool IsNewUserAchieve()
	{
		List<AchievementData> achievementListData = AchievementInfo.GetAchievementListData();
		AchievementInfo.RestoreAchievementBossFish();
		AchievementInfo.RestoreAchievementEquipment();
		// The null check comes after the restore passes, so flags are updated even when there is
		// no achievement list.
		if (achievementListData == null)
		{
			return false;
		}
		for (int i = 0; i < achievementListData.Count; i++)
		{
			if (achievementListData[i].m_iTargetParam == AchievementInfo.GetAchievementCount(achievementListData[i].m_strGooglePlayID))
			{
				AchievementInfo.m_bNewAchieve = true;
				if (D.L)
				{
					Debug.Log(string.Concat(new object[]
					{
						"id : ",
						achievementListData[i].m_strID,
						" param : ",
						achievementListData[i].m_iTargetParam,
						" count : ",
						AchievementInfo.GetAchievementCount(achievementListData[i].m_strGooglePlayID)
					}));
				}
				if (D.L)
				{
					Debug.Log("rewardItem : " + achievementListData[i].m_strRewardItemID);
				}
				foreach (FishingKeyValue fishingKeyValue in UserInfo.Data.m_listAchievementComplete)
				{
					if (string.Compare(fishingKeyValue.m_strID, achievementListData[i].m_strID, true) == 0)
					{
						AchievementInfo.m_bNewAchieve = false;
					}
				}
				if (achievementListData[i].m_iRewardItemCnt == 0)
				{
					AchievementInfo.m_bNewAchieve = false;
				}
				// The first qualifying entry returns true and leaves m_bNewAchieve true. A matched
				// but claimed or rewardless entry leaves it false and the scan continues.
				if (AchievementInfo.m_bNewAchieve)
				{
					return AchievementInfo.m_bNewAchieve;
				}
			}
		}
		return false;
	}

	public static void SetNewAchieveState(bool bState)
	{
		AchievementInfo.m_bNewAchieve = bState;
	}

	/// <summary>
	/// Set by the constructor from Singleton&lt;InGameProc&gt;.Instance. Every banner goes through
	/// its m_AchieveMsgObject.
	/// </summary>
	private static InGameProc m_InGameProc;

	/// <summary>
	/// Initialized when the type loads; this runs the constructor, which allocates the eight
	/// dictionaries before any static method uses them.
	/// </summary>
	private static AchievementInfo sInstance = new AchievementInfo();

	private static string m_beforeStateCamera;

	/// <summary>
	/// Upper level bound in UpdateAchievementLvUp. Levels above it never fire.
	/// </summary>
	private static int m_maximumLv = 80;

	/// <summary>
	/// Holds pending rarity entries; each category dictionary below works the same way. The Add
	/// methods fill it, and entries are removed once they fire or are restored.
	/// </summary>
	public static Dictionary<string, AchievementDataAndParam> m_dicAchieveRarityOver;

	public static Dictionary<string, AchievementDataAndParam> m_dicAchieveGold;

	public static Dictionary<string, AchievementDataAndParam> m_dicAchieveSpins;

	public static Dictionary<string, AchievementDataAndParam> m_dicAchieveItem;

	public static Dictionary<string, AchievementDataAndParam> m_dicAchieveStun;

	public static Dictionary<string, AchievementDataAndParam> m_dicAchieveJerking;

	public static Dictionary<string, AchievementDataAndParam> m_dicAchieveFishTank;

	public static Dictionary<string, AchievementDataAndParam> m_dicAchievePlayerLv;

	/// <summary>
	/// Set by IsNewUserAchieve and SetNewAchieveState. When no entry matches in IsNewUserAchieve,
	/// it keeps its previous value.
	/// </summary>
	private static bool m_bNewAchieve = false;

	public static int m_iDefaultTabIdx = 0;
}
