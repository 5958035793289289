/*
 * Keeps a static registry of daily store entries keyed by their ID and answers which ones are
 * running now. A store counts as current when the present time lies between its begin and end
 * dates, both inclusive. Stores are checked in dictionary enumeration order. In the lookup and
 * count methods, one item that GameData.IsSupportItem rejects in a current store fails the whole
 * query with null or 0, even if other stores are fine. SetBuyCount writes the per-store count that
 * IsActive later requires to be positive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 홀리데이 스토어 데이터.
/// </summary>
public class HolidayStoreData
{
    /// <summary>
    /// 데일리 스토어 데이터 목록.
    /// </summary>
	public static Dictionary<string, DailyStoreInfo> m_dicDailyStoreInfos = new Dictionary<string, DailyStoreInfo>();

	public static bool m_bInspection = false;

    /// <summary>
    /// Add. 데일리 스토어 추가.
    /// </summary>
    /// <param name="dailStoreinfo"></param>
	public static void Add(DailyStoreInfo dailStoreinfo)
	{
		if(dailStoreinfo == null)
		{
			return;
		}
		// An ID that is already present keeps its stored entry and the new object is dropped, so
		// the first registration wins.
		if(m_dicDailyStoreInfos.ContainsKey(dailStoreinfo.m_strID))
		{
			return;
		}
		m_dicDailyStoreInfos.Add(dailStoreinfo.m_strID, dailStoreinfo);
	}
	
    /// <summary>
    /// 데일리 스토어 구매여부 설정
    /// </summary>
    /// <param name="strid">데일리 ID</param>
    /// <param name="ibuycount">구매여부</param>
    /// <returns>데일리 구매 정보</returns>
	public static DailyStoreInfo SetBuyCount(string strid, int ibuycount)
	{
		// Unknown IDs return null and nothing is added; the count replaces the old value rather
		// than adding to it.
		if(m_dicDailyStoreInfos.ContainsKey(strid) == false)
			return null;
		
		m_dicDailyStoreInfos[strid].m_iCurBuyCount = ibuycount;
		return m_dicDailyStoreInfos[strid];
	}

    /// <summary>
    /// 현재 기간의 데일리 스토어 데이터를 가져옴.
    /// </summary>
    /// <returns>스토어 데이터</returns>
	public static DailyStoreInfo GetCurrentDailStoreData()
	{
		foreach(DailyStoreInfo dailyInfo in m_dicDailyStoreInfos.Values)
		{
            // The first current store is returned, but only if every one of its items is
            // supported; otherwise the method returns null without trying later stores.
            if (dailyInfo.m_dateBegin <= DateTime.Now && dailyInfo.m_dateEnd >= DateTime.Now)
			{
                foreach (DailyStoreItemInfo itemInfo in dailyInfo.m_listItemInfo)
                {
                    if (GameData.IsSupportItem(itemInfo.m_strItemID) == false)
                    {
                        if (D.L) Debug.LogError("GetCurrentDailStoreData: not support item_id=" + itemInfo.m_strItemID);
                        return null;
                    }
                }

                if (D.L) Debug.LogError("GetCurrentDailStoreData: " + dailyInfo.m_strID);
                return dailyInfo;
			}
            else if (D.L)
            {
                Debug.LogError(dailyInfo.m_dateBegin + " " + dailyInfo.m_dateEnd + " ==> " + DateTime.Now);
            }
		}
		
		if(D.L) Debug.LogError("m_dicDailyStoreInfos=" + m_dicDailyStoreInfos.Count);
		return null;
	}

    /// <summary>
    /// Gets the current dail store data.
    /// </summary>
    /// <returns>The current dail store data.</returns>
    /// <param name="iOrder">I order.</param>
	public static DailyStoreInfo GetCurrentDailStoreData(int iOrder)
	{
		int iLoopCheck = 0;
		foreach (DailyStoreInfo dailyInfo in m_dicDailyStoreInfos.Values)
        {
            if (dailyInfo.m_dateBegin <= DateTime.Now && dailyInfo.m_dateEnd >= DateTime.Now)
            {
                foreach (DailyStoreItemInfo itemInfo in dailyInfo.m_listItemInfo)
                {
                    if (GameData.IsSupportItem(itemInfo.m_strItemID) == false)
                    {
                        if (D.L) Debug.LogError("GetCurrentDailStoreData: not support item_id=" + itemInfo.m_strItemID);
                        return null;
                    }
                }

				iLoopCheck++;
				// iOrder counts current stores from 1: with A expired and B and C current, 1 gives
				// B and 2 gives C, while 0, negative values or values above the count give null.
				if(iLoopCheck == iOrder)
				{
					return dailyInfo;
				}
            }
			else if(D.L) Debug.LogError(dailyInfo.m_dateBegin + " " + dailyInfo.m_dateEnd + " ==> " + DateTime.Now);
		}
		
		if(D.L) Debug.LogError("m_dicDailyStoreInfos=" + m_dicDailyStoreInfos.Count);
		return null;
	}

    /// <summary>
    /// Gets the current dail store data count.
    /// </summary>
    /// <returns>The current dail store data count.</returns>
	public static int GetCurrentDailStoreDataCount()
	{
		int iLoopCheck = 0;
		foreach (DailyStoreInfo dailyInfo in m_dicDailyStoreInfos.Values)
		{
            if (dailyInfo.m_dateBegin <= DateTime.Now && dailyInfo.m_dateEnd >= DateTime.Now)
            {
                foreach (DailyStoreItemInfo itemInfo in dailyInfo.m_listItemInfo)
                {
                    if (GameData.IsSupportItem(itemInfo.m_strItemID) == false)
                    {
                        // An unsupported item in any current store makes the count 0, in line with
                        // the null the lookups return in that case.
                        return 0;
                    }
                }

				iLoopCheck++;
            }
		}
		return iLoopCheck;
	}

    /// <summary>
    /// Is the active check
    /// </summary>
    /// <returns>true correct active/false not correct active</returns>
	public static bool IsActive()
	{
		int iLoopCheck = 0;
		foreach (DailyStoreInfo dailyInfo in m_dicDailyStoreInfos.Values)
        {
            // Only current stores with a positive buy count are considered, so a current store
            // with no count skips the item check.
            if (dailyInfo.m_dateBegin <= DateTime.Now && dailyInfo.m_dateEnd >= DateTime.Now
				                       && dailyInfo.m_iCurBuyCount > 0)
            {
                foreach (DailyStoreItemInfo itemInfo in dailyInfo.m_listItemInfo)
                {
                    if (GameData.IsSupportItem(itemInfo.m_strItemID) == false)
                    {
                        return false;
                    }
                }

				iLoopCheck++;
            }
		}
		if (iLoopCheck == 0) {
			return false;
		}
		return true;
	}
}
