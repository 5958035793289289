/*
 * Resolves the player's equipped fishing gear and turns it into ability figures for play and for
 * UI. Equipment slots in UserInfo.Data.m_equipment hold item UIDs. The current* properties map a
 * UID to a FishingItem through UserInfo.Instance.GetItem, and then to static item data through
 * GameData. In skill-practice scenes the rod, reel, line and lure come instead from IDs chosen by
 * LoadSkillPracticeEquipData. ResetAbility builds two EquipAbilityInfo objects from gear, sockets,
 * boosters and buffs and caches them in static fields, and ResetAbilityForSkill replaces only the
 * play copy; the remaining static properties store their values through BCrypt wrapper objects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EquipInfo
{
    public static bool m_bLoseTension = false;

	/// <summary>
	/// Ability figures used in play, returned by GetLastEquipAbility and currentAbility. Both
	/// ResetAbility and ResetAbilityForSkill replace it with a fresh object. It starts as an empty
	/// EquipAbilityInfo and is only ever assigned new instances, so readers never receive null.
	/// </summary>
	private static EquipAbilityInfo lastEquipAbility = new EquipAbilityInfo();
    /// <summary>
    /// UI copy of the ability figures, written only by ResetAbility. Unlike lastEquipAbility it
    /// never receives the rental pearl or guild buffs, and ResetAbilityForSkill leaves it
    /// untouched.
    /// </summary>
    private static EquipAbilityInfo lastEquipAbilityForUI = new EquipAbilityInfo();

    /// <summary>
    /// Set by ResetAbility and cleared only by ResetForLogout. GetEquipAbilityInfoForUI reads it to
    /// decide whether the UI cache must be built first. ResetAbilityForSkill does not set it.
    /// </summary>
    private static bool m_bReset = false;

    /// <summary>
    /// These four are getter-only reads straight from the equipment data, so nothing in this class
    /// can change the last-used item IDs.
    /// </summary>
    public static string m_strLastRodID { get { return UserInfo.Data.m_equipment.m_strLastRodID; } }
    public static string m_strLastReelID { get { return UserInfo.Data.m_equipment.m_strLastReelID; } }
    public static string m_strLastLureID { get { return UserInfo.Data.m_equipment.m_strLastLureID; } }
    public static string m_strLastLineID { get { return UserInfo.Data.m_equipment.m_strLastLineID; } }

    #region equip info

    /// <summary>
    /// In a skill-practice scene this returns the data for SkillRodId without touching the
    /// inventory. SkillRodId is assigned only in LoadSkillPracticeEquipData, so
    /// ResetAbilityForSkill has to run first in that scene. Otherwise a UID of 0 means an empty
    /// slot and returns null without logging. A UID missing from the inventory, or an item ID with
    /// no GameData entry, logs an error and also returns null, so every caller must null-check.
    /// </summary>
    public static ItemRodData currentRod
    {
        get
        {
            ItemRodData currentRod = null;
            if (UnityScene.IsInGameSkill)
            {
                currentRod = GameData.GetItemRod(SkillRodId);
                return currentRod;
            }

            if (UserInfo.Data.m_equipment.m_nRodUID == 0)
                return null;

            FishingItem rodItem = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nRodUID);
            if (rodItem == null)
            {
                if (D.L) Debug.LogError("EquipInfo.currentRod fail: item is not exists, item_uid=" + UserInfo.Data.m_equipment.m_nRodUID);
                return null;
            }
            
            currentRod = GameData.GetItemRod(rodItem.m_strItemID);
            if (currentRod == null)
            {
                if (D.L) Debug.LogError("EquipInfo.currentRod fail: GameData.GetItemRod is not exists, item_uid=" + rodItem.m_strItemID);
                return null;
            }
            return currentRod;
        }
    }

    /// <summary>
    /// Returns the inventory item itself rather than its static data, and ignores skill-practice
    /// scenes. A UID of 0 returns null silently. An unknown UID logs an error and still returns the
    /// null from GetItem.
    /// </summary>
    public static FishingItem currentRodItem
    {
        get
        {
            FishingItem rodItem = null;

            if (UserInfo.Data.m_equipment.m_nRodUID == 0)
                return null;

            rodItem = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nRodUID);
            if (rodItem == null)
                if (D.L) Debug.LogError("EquipInfo.currentRodItem fail: item is not exists, item_uid=" + UserInfo.Data.m_equipment.m_nRodUID);
            return rodItem;
        }
    }

	/// <summary>
	/// Follows the same three-step lookup as currentRod: the skill-practice override, then UID 0
	/// returns null, then an inventory or GameData miss logs an error and returns null.
	/// </summary>
	public static ItemReelData currentReel
	{
		get
		{
            ItemReelData currentReel = null;
            if (UnityScene.IsInGameSkill)
            {
                //튜토리얼에서는 고정
                currentReel = GameData.GetItemReel(SkillReelId);
                return currentReel;
            }

            if (UserInfo.Data.m_equipment.m_nReelUID == 0)
				return null;
			
			FishingItem reelItem = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nReelUID);
			if (reelItem == null)
			{
                if (D.L) Debug.LogError("EquipInfo.currentReel fail: item is not exists, item_uid=" + UserInfo.Data.m_equipment.m_nReelUID);
                return null;
			}

			currentReel = GameData.GetItemReel(reelItem.m_strItemID);
			if (currentReel == null)
			{
                if (D.L) Debug.LogError("EquipInfo.currentReel fail: GameData.GetItemReel is not exists, item_uid=" + reelItem.m_strItemID);
                return null;
			}
			return currentReel;
		}
	}

    /// <summary>
    /// Reel counterpart of currentRodItem: it returns the inventory item, null for UID 0, and logs
    /// when the UID is not in the inventory.
    /// </summary>
    public static FishingItem currentReelItem
    {
        get
        {
            FishingItem reelItem = null;

            if (UserInfo.Data.m_equipment.m_nReelUID == 0)
                return null;

            reelItem = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nReelUID);
            if (reelItem == null)
                if (D.L) Debug.LogError("EquipInfo.currentReelItem fail: item is not exists, item_uid=" + UserInfo.Data.m_equipment.m_nReelUID);
            return reelItem;
        }
    }

    /// <summary>
    /// There is no UID-0 check here; the result depends only on whether GetItem finds the equipped
    /// UID. When no rod item is found, the result is null rather than an empty list.
    /// </summary>
    public static BCryptList<EquipSocketItemInfo> currRodSocketInfo
    {
        get
        {
            FishingItem rodItem = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nRodUID);

            if (rodItem == null)
                return null;

            return rodItem.m_listSocketItemInfo;
        }
    }

    /// <summary>
    /// Reel counterpart of currRodSocketInfo. It returns null when GetItem finds no item for the
    /// reel UID.
    /// </summary>
    public static BCryptList<EquipSocketItemInfo> currReelSocketInfo
    {
        get
        {
            FishingItem reelItem = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nReelUID);

            if (reelItem == null)
                return null;

            return reelItem.m_listSocketItemInfo;
        }
    }

    /// <summary>
    /// Returns the rod item's own m_strAttr. This differs from the socket attribute string that
    /// ResetAbility concatenates from m_listSocketItemInfo. The result is an empty string when the
    /// rod UID does not exist or GetItem returns null.
    /// </summary>
    public static string currentRodOption
    {
        get
        {
            if (!UserInfo.Instance.IsExists(UserInfo.Data.m_equipment.m_nRodUID))
                return string.Empty;

            FishingItem rodItem = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nRodUID);
            if (rodItem == null)
                return string.Empty;

            return rodItem.m_strAttr;
        }
    }

    /// <summary>
    /// Returns 0 when no rod is found, so a missing rod reads the same as a rod that has not been
    /// upgraded.
    /// </summary>
    public static int currentRodUpgrade
    {
        get
        {
            if(!UserInfo.Instance.IsExists(UserInfo.Data.m_equipment.m_nRodUID))
                return 0;
            FishingItem rod = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nRodUID);
            if (rod == null)
                return 0;
            return rod.m_iUpgrade;
        }
    }

    /// <summary>
    /// Reel counterpart of currentRodOption, returning an empty string when no reel item is found.
    /// </summary>
    public static string currentReelOption
    {
        get
        {
            if (!UserInfo.Instance.IsExists(UserInfo.Data.m_equipment.m_nReelUID))
                return string.Empty;
            FishingItem reelItem = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nReelUID);
            if (reelItem == null)
                return string.Empty;
            return reelItem.m_strAttr;
        }
    }

    /// <summary>
    /// Returns 0 for a missing reel, matching currentRodUpgrade.
    /// </summary>
    public static int currentReelUpgrade
    {
        get
        {
            if (!UserInfo.Instance.IsExists(UserInfo.Data.m_equipment.m_nReelUID))
                return 0;
            FishingItem reel = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nReelUID);
            if (reel == null)
                return 0;
            return reel.m_iUpgrade;
        }
    }

    /// <summary>
    /// Same lookup as currentRod, except that a UID missing from the inventory logs only a warning.
    /// A missing GameData entry still logs an error.
    /// </summary>
    public static ItemLineData currentLine
    {
        get
        {
            ItemLineData currLine = null;

            if (UnityScene.IsInGameSkill)
            {
                //튜토리얼에서는 고정
                currLine = GameData.GetItemLine( SkillLineId);
                return currLine;
            }

            if (UserInfo.Data.m_equipment.m_nLineUID == 0)
                return null;

            FishingItem lineItem = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nLineUID);
            if (lineItem == null)
            {
                if (D.L) Debug.LogWarning("EquipInfo.currentLine fail: item is not exists, item_uid=" + UserInfo.Data.m_equipment.m_nLineUID);
                return null;
            }
            
            currLine = GameData.GetItemLine(lineItem.m_strItemID);
            if (currLine == null)
            {
                if (D.L) Debug.LogError("EquipInfo.currentLine fail: GameData.GetItemLine is not exists, item_id=" + lineItem.m_strItemID);
                return null;
            }

            return currLine;
        }
    }

    /// <summary>
    /// Lure counterpart of currentLine. An inventory miss logs a warning, a GameData miss logs an
    /// error, and both return null.
    /// </summary>
    public static ItemBaitData currentLure
    {
        get
        {
            ItemBaitData currLure = null;

            if (UnityScene.IsInGameSkill)
            {
                //튜토리얼에서는 고정
                currLure = GameData.GetItemLure(SkillLureId);
                return currLure;
            }

            if (UserInfo.Data.m_equipment.m_nLureUID == 0)
                return null;

            FishingItem lureItem = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nLureUID);
            if (lureItem == null)
            {
                if (D.L) Debug.LogWarning("EquipInfo.currentLure fail: item is not exists, item_uid=" + UserInfo.Data.m_equipment.m_nLureUID);
                return null;
            }
            
            currLure = GameData.GetItemLure(lureItem.m_strItemID);
            if (currLure == null)
            {
                if (D.L) Debug.LogError("EquipInfo.currentLure fail: GameData.GetItemLure is not exists, item_id=" + lureItem.m_strItemID);
                return null;
            }
            return currLure;
        }
    }

    /// <summary>
    /// Builds a new list on each call by reading the six booster slots in order 1 to 6, so the list
    /// keeps slot order. Empty slots, unknown UIDs and items without ItemEtcData are skipped
    /// without logging. For example, if only slots 2 and 5 hold valid boosters, the list has two
    /// entries: slot 2's data first, then slot 5's. This property ignores skill-practice scenes.
    /// </summary>
    public static List<ItemEtcData> currentBoosters
    {
        get
        {
			List<ItemEtcData> boosterList = new List<ItemEtcData>();

            long[] arrBooster = { UserInfo.Data.m_equipment.m_nBoosterUID_1, 
                UserInfo.Data.m_equipment.m_nBoosterUID_2, 
                UserInfo.Data.m_equipment.m_nBoosterUID_3,
                UserInfo.Data.m_equipment.m_nBoosterUID_4,
                UserInfo.Data.m_equipment.m_nBoosterUID_5,
                UserInfo.Data.m_equipment.m_nBoosterUID_6 
            };

            foreach (long uid in arrBooster)
            {
                if (uid == 0)
                    continue;
                FishingItem boosterItem = UserInfo.Instance.GetItem(uid);
                if (boosterItem == null)
                    continue;
                ItemEtcData boosterData = GameData.GetItemEtc(boosterItem.m_strItemID);
                if (boosterData == null)
                    continue;

                boosterList.Add(boosterData);
            }

            return boosterList;
        }
    }
    #endregion


    #region equip ability

    /// <summary>
    /// 마지막 리셋된 능력치
    /// </summary>
    public static EquipAbilityInfo GetLastEquipAbility()
    {
        // Returns the cached object itself, not a recomputation, so it reflects whichever reset
        // ran last, normal or skill.
        return lastEquipAbility;
    }

    /// <summary>
    /// Recomputes both cached ability objects from the live inventory. It resolves rod, reel, lure
    /// and line, the six boosters, guild buffs, user buffs and the rental pearl. Then it feeds them
    /// into one object for play and one for UI. Slots that cannot be resolved are skipped, so their
    /// Set* call never happens.
    /// </summary>
    public static void ResetAbility()
    {
        if (D.L) Debug.Log("ResetAbility");
        string strRodOpt = string.Empty;
        string strReelOpt = string.Empty;
		
		FishingItem rodItem = null;
		FishingItem reelItem = null;
		string strPearlOpt = string.Empty;
		ItemBaitData currLure = null;
        ItemLineData currLine = null;
		List<ItemEtcData> currBoosterList = new List<ItemEtcData>();
        List<GuildBuffData> currGuildBuffList = new List<GuildBuffData>();

        FishingEquipment equip = UserInfo.Data.m_equipment;

        // equip rod
        if (UserInfo.Instance.IsExists(equip.m_nRodUID))
        {
            // Only socket entries whose m_nTargetItemUID matches the equipped rod UID contribute.
            // Their attribute strings are joined in list order with no separator; for example,
            // entries with "A" and "B" give "AB".
            rodItem = UserInfo.Instance.GetItem(equip.m_nRodUID);
            strRodOpt = string.Empty;
            foreach (EquipSocketItemInfo info in rodItem.m_listSocketItemInfo)
            {
                if (info.m_nTargetItemUID != equip.m_nRodUID)
                    continue;
                
                strRodOpt += info.m_strAttr;
            }
        }
        else
        {
            // When the rod is missing, rodItem stays null and SetRod_Evo is skipped further down.
            if (D.L) Debug.LogError("rod is null");
        }

        // equip reel
        if (UserInfo.Instance.IsExists(equip.m_nReelUID))
        {
            // Socket attributes for the reel are filtered and concatenated the same way as for the
            // rod.
            reelItem = UserInfo.Instance.GetItem(equip.m_nReelUID);
            strReelOpt = string.Empty;
            foreach (EquipSocketItemInfo info in reelItem.m_listSocketItemInfo)
            {
                if (info.m_nTargetItemUID != equip.m_nReelUID)
                    continue;

                strReelOpt += info.m_strAttr;
            }
        }
        else
        {
            if (D.L) Debug.LogError("reel is null");
        }

        // equip lure
        if (UserInfo.Instance.IsExists(equip.m_nLureUID))
        {
            FishingItem lureItem = UserInfo.Instance.GetItem(equip.m_nLureUID);
            // A null from GameData here is kept as null, and SetLure is then skipped.
            currLure = GameData.GetItemLure(lureItem.m_strItemID);
        }
        else
        {
            if (D.L) Debug.LogError("lure is null");
        }

        // equip line
        if (UserInfo.Instance.IsExists(equip.m_nLineUID))
        {
            FishingItem lineItem = UserInfo.Instance.GetItem(equip.m_nLineUID);
            // As with the lure, a missing GameData entry leaves currLine null and skips SetLine.
            currLine = GameData.GetItemLine(lineItem.m_strItemID);
        }
        else
        {
            if (D.L) Debug.LogError("line is null");
        }

        // equip booster
        if (UserInfo.Instance.IsExists(equip.m_nBoosterUID_1))
        {
            // The six booster slots are checked one after another from 1 to 6, so currBoosterList
            // keeps slot order. A slot whose ItemEtcData is missing adds nothing.
            FishingItem booster = UserInfo.Instance.GetItem(equip.m_nBoosterUID_1);
            ItemEtcData boosterData = GameData.GetItemEtc(booster.m_strItemID);
            if (boosterData != null)
            {
            	currBoosterList.Add(boosterData);
            }
        }

        if (UserInfo.Instance.IsExists(equip.m_nBoosterUID_2))
        {
            FishingItem booster = UserInfo.Instance.GetItem(equip.m_nBoosterUID_2);
            ItemEtcData boosterData = GameData.GetItemEtc(booster.m_strItemID);
            if (boosterData != null)
            {
            	currBoosterList.Add(boosterData);
            }
        }

        if (UserInfo.Instance.IsExists(equip.m_nBoosterUID_3))
        {
            FishingItem booster = UserInfo.Instance.GetItem(equip.m_nBoosterUID_3);
            ItemEtcData boosterData = GameData.GetItemEtc(booster.m_strItemID);
            if (boosterData != null)
            {
            	currBoosterList.Add(boosterData);
            }
        }

        if (UserInfo.Instance.IsExists(equip.m_nBoosterUID_4))
        {
            FishingItem booster = UserInfo.Instance.GetItem(equip.m_nBoosterUID_4);
            ItemEtcData boosterData = GameData.GetItemEtc(booster.m_strItemID);
            if (boosterData != null)
            {
            	currBoosterList.Add(boosterData);
            }
        }

        if (UserInfo.Instance.IsExists(equip.m_nBoosterUID_5))
        {
            FishingItem booster = UserInfo.Instance.GetItem(equip.m_nBoosterUID_5);
            ItemEtcData boosterData = GameData.GetItemEtc(booster.m_strItemID);
            if (boosterData != null)
            {
            	currBoosterList.Add(boosterData);
            }
        }

        if (UserInfo.Instance.IsExists(equip.m_nBoosterUID_6))
        {
            FishingItem booster = UserInfo.Instance.GetItem(equip.m_nBoosterUID_6);
            ItemEtcData boosterData = GameData.GetItemEtc(booster.m_strItemID);
            if (boosterData != null)
            {
                currBoosterList.Add(boosterData);
            }
        }

        // guild buff
        if (GuildInfo.Data != null)
        {
            // Guild buffs are gathered only when GuildInfo.Data is present. Each in-use buff ID is
            // looked up in GameData, and IDs without a GuildBuffData entry are dropped.
            foreach( FishingGuildBuff buffInfo in GuildInfo.GetUseBuffList() )
            {
                GuildBuffData guildBuffData = GameData.GetGuildBuffData(buffInfo.m_iBuffID);
                if (guildBuffData != null)
                {
                    currGuildBuffList.Add(guildBuffData);
                }
            }
        }

        // guild invite buff
        foreach (FishingUserBuff buffInfo in UserInfo.Data.m_listBuff)
        {
            // User buffs are filtered by IsInUseBuff and looked up in the same guild-buff table.
            // The Contains check keeps an entry already taken from the guild list from being added
            // a second time.
            if (!UserInfo.IsInUseBuff(buffInfo.m_iBuffID))
                continue;

            GuildBuffData guildBuffData = GameData.GetGuildBuffData(buffInfo.m_iBuffID);
            if (guildBuffData != null && currGuildBuffList.Contains(guildBuffData) == false)
            {
                currGuildBuffList.Add(guildBuffData);
            }
        }

		// 최종적으로 게임기어를 통해 계산
		EquipAbilityInfo equipAbilityInfo = new EquipAbilityInfo();
        // Both objects receive the same rod, reel, lure, line and booster inputs. Only
        // equipAbilityInfo gets the rental pearl and guild buffs.
        EquipAbilityInfo equipAbilityInfoUI = new EquipAbilityInfo();
        // The pearl is applied only when the selected friend's main pearl and its socket data are
        // both present. Because strPearlOpt starts empty, it ends up equal to that one attribute
        // string.
        if (UserInfo.SelectedFriendMainPearl != null && UserInfo.SelectedFriendMainPearl.m_socketData != null)
        {
            strPearlOpt += UserInfo.SelectedFriendMainPearl.m_socketData.m_strAttr;
            equipAbilityInfo.SetRentalPearl(strPearlOpt);
        }
        
        if (rodItem != null)
        {
            // Passes the item ID, the item's own attribute, the upgrade level, the evo grade and
            // the concatenated socket string.
            equipAbilityInfo.SetRod_Evo(rodItem.m_strItemID, rodItem.m_strAttr, rodItem.m_iUpgrade, rodItem.m_iEvoGrade, strRodOpt);
            equipAbilityInfoUI.SetRod_Evo(rodItem.m_strItemID, rodItem.m_strAttr, rodItem.m_iUpgrade, rodItem.m_iEvoGrade, strRodOpt);
        }

        if (reelItem != null)
        {
            equipAbilityInfo.SetReel_Evo(reelItem.m_strItemID, reelItem.m_strAttr, reelItem.m_iUpgrade, reelItem.m_iEvoGrade, strReelOpt);
            equipAbilityInfoUI.SetReel_Evo(reelItem.m_strItemID, reelItem.m_strAttr, reelItem.m_iUpgrade, reelItem.m_iEvoGrade, strReelOpt);
        }

        if (currLure != null)
        {
            equipAbilityInfo.SetLure(currLure);
            equipAbilityInfoUI.SetLure(currLure);
        }

        if (currLine != null)
        {
            equipAbilityInfo.SetLine(currLine);
            equipAbilityInfoUI.SetLine(currLine);
        }

        // Empty booster or buff lists are never passed on, so SetBooster and SetGuildBuff run only
        // when there is at least one entry.
        if (currBoosterList.Count > 0)
        {
            equipAbilityInfo.SetBooster(currBoosterList);
            equipAbilityInfoUI.SetBooster(currBoosterList);
        }

        if (currGuildBuffList.Count > 0)
        {
            equipAbilityInfo.SetGuildBuff(currGuildBuffList);
        }

        // Both caches are replaced with the new objects here at the end. Any reference a caller
        // kept to the old objects stays frozen at the old values.
        lastEquipAbility = equipAbilityInfo;
        lastEquipAbilityForUI = equipAbilityInfoUI;

        m_bReset = true;
    }

    /// <summary>
    /// Builds lazily: the first call after startup or after ResetForLogout runs the full
    /// ResetAbility, which also replaces lastEquipAbility. Later calls return the cached object
    /// even if equipment has changed since, until ResetAbility runs again.
    /// </summary>
    public static EquipAbilityInfo GetEquipAbilityInfoForUI()
    {
        if (m_bReset == false)
        {
            ResetAbility();
        }
        return lastEquipAbilityForUI;
    }

    /// <summary>
    /// Only clears the flag. The cached objects remain until the next GetEquipAbilityInfoForUI call
    /// triggers ResetAbility.
    /// </summary>
    public static void ResetForLogout()
    {
        m_bReset = false;
    }

    #endregion

    #region for skill
    /// <summary>
    /// Chooses the practice gear IDs for the current skill type. A skill type of 0 is treated as
    /// SKILL_CASTING. The fixed defaults are written first, and each field of the practice data
    /// that is not empty then overrides its own slot. For example, data with only m_strRod filled
    /// changes the rod and keeps the default reel, line and lure. When no practice data exists for
    /// the type, all four defaults stay.
    /// </summary>
    private static void LoadSkillPracticeEquipData()
    {
        //튜토리얼때문에 canting test 추가.
        int skilltype = SkillInfo.GetCurrSkillType() == 0 ? SKILL_TYPE.SKILL_CASTING : SkillInfo.GetCurrSkillType();

        SkillRodId = "Ro_0015_01";
        SkillReelId = "Re_0015_01";
        SkillLineId = "Li_0010_01";
        SkillLureId  = "Ba_0010_01";

        if(GameData.GetSkillPracticeData(skilltype) == null)
            return;

        if (GameData.GetSkillPracticeData(skilltype).m_strRod != string.Empty)
            SkillRodId = GameData.GetSkillPracticeData(skilltype).m_strRod;
        if (GameData.GetSkillPracticeData(skilltype).m_strReel != string.Empty)
            SkillReelId = GameData.GetSkillPracticeData(skilltype).m_strReel;
        if (GameData.GetSkillPracticeData(skilltype).m_strLine != string.Empty)
            SkillLineId = GameData.GetSkillPracticeData(skilltype).m_strLine;
        if (GameData.GetSkillPracticeData(skilltype).m_strLure != string.Empty)
            SkillLureId = GameData.GetSkillPracticeData(skilltype).m_strLure;
    }

    /// <summary>
    /// Rebuilds only the play ability object from the practice IDs. It uses no inventory, sockets,
    /// boosters, buffs or pearl. It leaves lastEquipAbilityForUI and m_bReset unchanged, so the UI
    /// figures still describe the real equipment.
    /// </summary>
    public static void ResetAbilityForSkill()
    {
        if (D.L) Debug.Log("ResetAbilityForSkill");
        //skill data에서 읽어오기
        LoadSkillPracticeEquipData(); 

        ItemBaitData currLure = null;
        ItemLineData currLine = null;    
        
        currLure = GameData.GetItemLure(SkillLureId);
        currLine = GameData.GetItemLine(SkillLineId);

        // 최종적으로 게임기어를 통해 계산
        EquipAbilityInfo equipAbilityInfo = new EquipAbilityInfo();
        // Rod and reel are always set, with empty attributes, upgrade 0 and evo grade 0, whether
        // or not their IDs resolve. Lure and line are set only when GameData returns data.
        equipAbilityInfo.SetRod_Evo(SkillRodId, string.Empty, 0, 0, string.Empty);
        equipAbilityInfo.SetReel_Evo(SkillReelId, string.Empty, 0, 0, string.Empty);

        if (currLure != null)
        {
            equipAbilityInfo.SetLure(currLure);
        }

        if (currLine != null)
        {
            equipAbilityInfo.SetLine(currLine);
        }
        
        lastEquipAbility = equipAbilityInfo;    
    }

    #endregion

    #region Readonly




    /// <summary>
    /// 마지막으로 계산된 능력치 반환
    /// </summary>
    public static EquipAbilityInfo currentAbility
    {
		// Same object as GetLastEquipAbility returns: whichever reset ran most recently.
		get { return lastEquipAbility; }
    }

    /// <summary>
    /// Each of these float properties is a plain pass-through to its own private BCryptFloat built
    /// with true, read and written through val with no clamping or validation. Setting one does not
    /// update any other, including the Inv pairs.
    /// </summary>
    private static BCryptFloat __fLoseTensionVal = new BCryptFloat(true);
    public static float m_fLoseTensionVal
    {
        get
        {
            return __fLoseTensionVal.val;
        }
        set
        {
            __fLoseTensionVal.val = value;
        }
    }

    private static BCryptFloat __fPower = new BCryptFloat(true);
    public static float m_fPower
    {
        get
        {
            return __fPower.val;
        }
        set
        {
            __fPower.val = value;
        }
    }

    private static BCryptFloat __fSetPower = new BCryptFloat(true);
    public static float m_fSetPower
    {
        get
        {
            return __fSetPower.val;
        }
        set
        {
            __fSetPower.val = value;
        }
    }

    private static BCryptFloat __fGearRatio = new BCryptFloat(true);
    public static float m_fGearRatio
    {
        get
        {
            return __fGearRatio.val;
        }
        set
        {
            __fGearRatio.val = value;
        }
    }

    private static BCryptFloat __fInvGearRatio = new BCryptFloat(true);
    public static float m_fInvGearRatio
    {
        get
        {
            return __fInvGearRatio.val;
        }
        set
        {
            __fInvGearRatio.val = value;
        }
    }

    private static BCryptFloat __fGearRatioPower = new BCryptFloat(true);
	public static float m_fGearRatioPower
	{
		get
		{
			return __fGearRatioPower.val;
		}
		set
		{
			__fGearRatioPower.val = value;
		}
	}

	private static BCryptFloat __fEfficiencyPower = new BCryptFloat(true);
	public static float m_fEfficiencyPower
	{
		get
		{
			return __fEfficiencyPower.val;
		}
		set
		{
			__fEfficiencyPower.val = value;
		}
	}

    private static BCryptFloat __fTensionQuantity = new BCryptFloat(true);
    public static float m_fTensionQuantity
    {
        get
        {
            return __fTensionQuantity.val;
        }
        set
        {
            __fTensionQuantity.val = value;
        }
    }

    private static BCryptFloat __fCurrTensionGage = new BCryptFloat(true);
    public static float m_fCurrTensionGage
    {
        get
        {
            return __fCurrTensionGage.val;
        }
        set
        {
            __fCurrTensionGage.val = value;
        }
    }

    private static BCryptFloat __fCurrTensionRatio = new BCryptFloat(true);
    public static float m_fCurrTensionRatio
    {
        get
        {
            return __fCurrTensionRatio.val;
        }
        set
        {
            __fCurrTensionRatio.val = value;
        }
    }

    private static BCryptFloat __fReelingDist = new BCryptFloat(true);
    public static float m_fReelingDist
    {
        get
        {
            return __fReelingDist.val;
        }
        set
        {
            __fReelingDist.val = value;
        }
    }

    private static BCryptFloat __fInvReelingDist = new BCryptFloat(true);
    public static float m_fInvReelingDist
    {
        get
        {
            return __fInvReelingDist.val;
        }
        set
        {
            __fInvReelingDist.val = value;
        }
    }

    private static BCryptFloat __fToFishPower = new BCryptFloat(true);
    public static float m_fToFishPower
    {
        get
        {
            return __fToFishPower.val;
        }
        set
        {
            __fToFishPower.val = value;
        }
    }

    private static BCryptFloat __fSetToFishPower = new BCryptFloat(true);
    public static float m_fSetToFishPower
    {
        get
        {
            return __fSetToFishPower.val;
        }
        set
        {
            __fSetToFishPower.val = value;
        }
    }

    /// <summary>
    /// Unlike its neighbours, this is a plain public float with no wrapper, starting at 3.
    /// </summary>
    public static float m_fAutoReel = 3f;

    private static BCryptFloat __fOverTensionTime = new BCryptFloat(true);
    public static float m_fOverTensionTime
    {
        get
        {
            return __fOverTensionTime.val;
        }
        set
        {
            __fOverTensionTime.val = value;
        }
    }

    private static BCryptFloat __fDrivingDist = new BCryptFloat(true);
    public static float m_fDrivingDist
    {
        get
        {
            return __fDrivingDist.val;
        }
        set
        {
            __fDrivingDist.val = value;
        }
    }

    private static BCryptFloat __fCurrDrivingDist = new BCryptFloat(true);
    public static float m_fCurrDrivingDist
    {
        get
        {
            return __fCurrDrivingDist.val;
        }
        set
        {
            __fCurrDrivingDist.val = value;
        }
    }

    private static BCryptFloat __fTotalLineLength = new BCryptFloat(true);
    public static float m_fTotalLineLength
    {
        get
        {
            return __fTotalLineLength.val;
        }
        set
        {
            __fTotalLineLength.val = value;
        }
    }

    #endregion

    /// <summary>
    /// Tells whether an item may be used in teamwork, dungeon or battle mode. Outside those modes,
    /// or for a null ID, it returns true. Boosters are judged by their bonus fields. A lure in
    /// teamwork or battle mode is allowed only if it matches the one listed ID, and in dungeon mode
    /// every lure is allowed. Boosters without ItemEtcData and all other item types stay usable.
    /// </summary>
    public static bool UsableOptionInMode(string strItemID)
	{
		bool bUsable = true;

        // The non-short-circuit | evaluates all three mode flags, but the result is the same as
        // with ||.
        bool bIsInWhatCanting = InGameInfo.IsTeamworkMode | InGameInfo.IsDungeonMode | InGameInfo.IsBattleMode;
		if (strItemID == null || ! bIsInWhatCanting)
			return bUsable;

        if (GameData.IsBooster(strItemID))
        {
            ItemEtcData booster = GameData.GetItemEtc(strItemID);
            if (booster != null)
            {
                if (InGameInfo.IsDungeonMode)
                {
                    // In dungeon mode only the rare bonus matters: any value above 0 makes the
                    // booster unusable, whatever its other fields hold.
                    float fValue = booster.m_fRareBooster;

                    bUsable = fValue > 0f ? false : true;
                }
                else
                {
                    // In teamwork and battle modes the four bonuses are summed. For example, an
                    // exp bonus of 0.1 with the others at 0 gives 0.1, which is above 0, so the
                    // booster is rejected.
                    float fValue = booster.m_fExpBooster + booster.m_fPearlExp + booster.m_fRareBooster + booster.m_fNamedDamageBooster;

                    bUsable = fValue > 0f ? false : true;
                }
            }
        }
        else if (GameData.IsLure(strItemID))
        {
            if (InGameInfo.IsTeamworkMode || InGameInfo.IsBattleMode)
            {
                if (strItemID.CompareTo("Ba_0001_01") != 0 /* 팁/웜*/)
                {
                    bUsable = false;
                }
            }
        }

        return bUsable;
    }

    /// <summary>
    /// The four practice IDs are private, stored through BCryptString wrappers and assigned only in
    /// LoadSkillPracticeEquipData. They are read by the current* properties in skill-practice
    /// scenes and by ResetAbilityForSkill.
    /// </summary>
    private static BCryptString __SkillRodId = new BCryptString();
    private static string SkillRodId
    {
        get
        {
            return __SkillRodId.val;
        }
        set
        {
            __SkillRodId.val = value;
        }
    }

    private static BCryptString __SkillReelId = new BCryptString();
    private static string SkillReelId
    {
        get
        {
            return __SkillReelId.val;
        }
        set
        {
            __SkillReelId.val = value;
        }
    }

    private static BCryptString __SkillLureId = new BCryptString();
    private static string SkillLureId
    {
        get
        {
            return __SkillLureId.val;
        }
        set
        {
            __SkillLureId.val = value;
        }
    }

    private static BCryptString __SkillLineId = new BCryptString();
    private static string SkillLineId
    {
        get
        {
            return __SkillLineId.val;
        }
        set
        {
            __SkillLineId.val = value;
        }
    }
}
