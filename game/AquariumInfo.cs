/*
 * Keeps one GameData aquarium entry per base ID and answers whether the user can still buy or
 * upgrade an aquarium. Init must run before CheckCanBuyAquarium, which reads owned aquariums
 * against that cache and the count of consumable base entries. Slot and count limits sit in
 * BCryptInt wrappers behind plain int properties.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AquariumInfo
{
    public static AquaOptionType m_eCurrOptionType;

    //--------------------
    //GameData에서 기본단계의 어항 정보 리스트Read
    static Dictionary<string, AquariumData> m_dicBaseAquarium = new Dictionary<string, AquariumData>();
    static int m_iCanBuyAquaCnt = 0;

    static BCryptInt __MAX_SLOT_NUM = new BCryptInt(true, 20);
    public static int MAX_SLOT_NUM { get { return __MAX_SLOT_NUM.val; } set { __MAX_SLOT_NUM.val = value; } }
    static BCryptInt __ADD_SLOT_NUM = new BCryptInt(true, 2);
    public static int ADD_SLOT_NUM { get { return __ADD_SLOT_NUM.val; } set { __ADD_SLOT_NUM.val = value; } }

    static BCryptInt __MAX_AQUA_CNT = new BCryptInt(true, 7);
    public static int MAX_AQUA_CNT { get { return __MAX_AQUA_CNT.val; } set { __MAX_AQUA_CNT.val = value; } }

    /// <summary>
    /// Guild aquariums are always Normal; when both boosts exceed 1, the gold boost wins over the
    /// growth boost.
    /// </summary>
    public static AquaOptionType GetOptionType(AquariumData data)
    {
        if (GameData.IsAquaGuild(data.m_strID))
            return AquaOptionType.Normal;

        if (data.m_fGoldOption > 1f)
            return AquaOptionType.GoldBoost;

        if (data.m_fGrowthOption > 1f)
            return AquaOptionType.GrowthBoost;

        return AquaOptionType.Normal;
    }

    public static void Init()
    {
        m_iCanBuyAquaCnt = 0;
        // Entries whose base ID is already cached are skipped, so only the first entry per base ID
        // is stored and counted; the dictionary is not cleared here.
        foreach (AquariumData data in GameData.ListAquarium)
        {
            if (m_dicBaseAquarium.ContainsKey(data.m_strBaseID) == false)
            {
                if (data.m_bConsumable)
                    m_iCanBuyAquaCnt++;

                m_dicBaseAquarium.Add(data.m_strBaseID, data);
            }
        }        
    }

    public static bool CheckCanBuyAquarium()
    {
        // Owning fewer aquariums than the counted consumable base entries returns false before any
        // upgrade check.
        if(UserInfo.Data.m_listAquarium.Count < m_iCanBuyAquaCnt)
            return false;

        foreach (var item in UserInfo.Data.m_listAquarium)
        {
            // The owned aquarium ID must be a cached base ID, or the dictionary indexer throws;
            // with max size 10, upgrade level 3 and ADD_SLOT_NUM 2, the current size is 10 + 2 * 2
            // = 14, and level 1 adds nothing.
            int iMaxSlotNum = m_dicBaseAquarium[item.m_strAquariumID].m_iMaxSize;
            int iUpgradeMaxSlotNum = iMaxSlotNum + (item.m_nAquariumUpgrade - 1) * AquariumInfo.ADD_SLOT_NUM;

            // True as soon as any owned aquarium has upgrade data for its current slot count.
            if (GameData.GetAquaUpgradeData(item.m_strAquariumID, iUpgradeMaxSlotNum) != null)
                return true;
        }

        return false;

    }
}
