/*
 * Static holders for data pushed by a live service, plus Swap, which publishes it. A receiver
 * fills each class's LastList. For each group whose LastList is not null, Swap replaces the
 * published data and sets LastList back to null, so a null list leaves the earlier data in place.
 * Keyed groups are rebuilt into dictionaries by ID, where a repeated ID keeps the last entry,
 * while the in-app and energy shop lists are taken over as they are. Readers of the published data
 * see new values only after Swap runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionFishEventInfo
{
    /// <summary>
    /// Shared static switch that starts off.
    /// </summary>
    public static bool Enable = false;
}

public class MapBonusEventInfo
{
    public string MapID = string.Empty;
    public string Name = string.Empty;
    public int ExpPercent;
    public int GoldPercent;
    /// <summary>
    /// Both dates start at UnityUtil.DefaultDate until received values are assigned.
    /// </summary>
    public DateTime BeginDate = UnityUtil.DefaultDate;
    public DateTime EndDate = UnityUtil.DefaultDate;

    /// <summary>
    /// 맵보상 이벤트 정보. key는 맵id
    /// </summary>
    public static Dictionary<string, MapBonusEventInfo> InstanceList = new Dictionary<string, MapBonusEventInfo>();

    /// <summary>
    /// 라이브 서비스로 받은 값. MapBonusEventInfo.InstanceList와 교체되기 전에 이 값에 셋해짐. 교체되자마족 null.
    /// </summary>
    public static List<MapBonusEventInfo> LastList = null;
}

public class LiveServiceInfo
{
    /// <summary>
    /// 잠긴맵 목록
    /// </summary>
    public static List<string> ListMapLock = new List<string>();

    public static void Swap()
    {
        if (LiveShopItemPriceInfo.LastList != null)
        {
            // The existing dictionary is cleared and refilled in place, so code already holding a
            // reference to it sees the new contents.
            LiveShopItemPriceInfo.InstanceList.Clear();
            foreach (LiveShopItemPriceInfo oInfo in LiveShopItemPriceInfo.LastList)
            {
                LiveShopItemPriceInfo.InstanceList[oInfo.ItemID] = oInfo;
            }
            LiveShopItemPriceInfo.LastList = null;
        }
        if (LiveShopPackagePriceInfo.LastList != null)
        {
            LiveShopPackagePriceInfo.InstanceList.Clear();
            foreach (LiveShopPackagePriceInfo oInfo in LiveShopPackagePriceInfo.LastList)
            {
                LiveShopPackagePriceInfo.InstanceList[oInfo.PackageID] = oInfo;
            }
            LiveShopPackagePriceInfo.LastList = null;
        }
        if (LiveAquaListInfo.LastList != null)
        {
            LiveAquaListInfo.InstanceList.Clear();
            foreach (LiveAquaListInfo oInfo in LiveAquaListInfo.LastList)
            {
                LiveAquaListInfo.InstanceList[oInfo.AquaID] = oInfo;
            }
            LiveAquaListInfo.LastList = null;
        }
        if (LiveMercuryEventInfo.LastList != null)
        {
            LiveMercuryEventInfo.InstanceList.Clear();
            foreach (LiveMercuryEventInfo oInfo in LiveMercuryEventInfo.LastList)
            {
                LiveMercuryEventInfo.InstanceList[oInfo.Idx] = oInfo;
            }
            LiveMercuryEventInfo.LastList = null;
        }
        if (GachaPriceInfo.LastList != null)
        {
            // Unlike the groups above, a new dictionary replaces the old one, so a reference to
            // the previous map keeps the old contents.
            GachaPriceInfo.InstanceMap = new Dictionary<string, GachaPriceInfo>();
            foreach (GachaPriceInfo oInfo in GachaPriceInfo.LastList)
            {
                GachaPriceInfo.InstanceMap[oInfo.gacha_id] = oInfo;
            }
            GachaPriceInfo.LastList = null;
        }
        if (InappShopInfo.LastList != null)
        {
            // The received list object itself becomes the published list, and Sort runs only after
            // the swap, on that new list.
            InappShopInfo.InstanceList = InappShopInfo.LastList;
            InappShopInfo.LastList = null;
            InappShopInfo.Sort();
        }
        if (EnergyShopInfo.LastList != null)
        {
            EnergyShopInfo.InstanceList = EnergyShopInfo.LastList;
            EnergyShopInfo.LastList = null;
        }

        // 맵보상. LiveMapBonus.cs
        if (MapBonusEventInfo.LastList != null)
        {
            MapBonusEventInfo.InstanceList.Clear();
            foreach (MapBonusEventInfo oInfo in MapBonusEventInfo.LastList)
            {
                MapBonusEventInfo.InstanceList[oInfo.MapID] = oInfo;
            }
            MapBonusEventInfo.LastList = null;
        }
    }
}
