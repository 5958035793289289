/*
 * Keeps a static registry of daily-store entries keyed by their ID and finds the entries that are
 * currently active. An entry is active when the local time falls within its begin and end times,
 * inclusive at both ends. Each lookup also checks that every item in an active entry passes
 * GameData.IsSupportItem, and a failing item ends the whole search.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyStoreData
{
	public static Dictionary<string,DailyStoreInfo> m_dicDailyStoreInfos = new Dictionary<string, DailyStoreInfo>();
	
	public static bool m_bInspection = false;
	
	/// <summary>
	/// Null entries and entries whose m_strID is already registered are ignored, so the first entry
	/// added for an ID is the one kept.
	/// </summary>
	public static void Add(DailyStoreInfo dailStoreinfo)
	{
		if(dailStoreinfo == null)
			return;
		
		if(m_dicDailyStoreInfos.ContainsKey(dailStoreinfo.m_strID))
			return;
		
		m_dicDailyStoreInfos.Add(dailStoreinfo.m_strID,dailStoreinfo);
	}
	
	/// <summary>
	/// Returns the updated entry so the caller can use it directly, or null when no entry has that
	/// ID.
	/// </summary>
	public static DailyStoreInfo SetBuyCount(string strid,int ibuycount)
	{
		if(!m_dicDailyStoreInfos.ContainsKey(strid))
			return null;
	
		m_dicDailyStoreInfos[strid].m_iCurBuyCount = ibuycount;
		return m_dicDailyStoreInfos[strid];
	}
	
	public static DailyStoreInfo GetCurrentDailStoreData()
	{
		foreach(DailyStoreInfo info in m_dicDailyStoreInfos.Values)
		{
			if(info.m_dateBegin <= System.DateTime.Now && info.m_dateEnd >= System.DateTime.Now)
			{
				foreach(DailyStoreItemInfo itemInfo in info.m_listItemInfo)
				{
					// An unsupported item makes the method return null without trying any later
					// active entry.
					if(!GameData.IsSupportItem(itemInfo.m_strItemID))
					{
						if(D.L){Debug.LogError("GetCurrentDailStoreData: not support item_id=" + itemInfo.m_strItemID);}
						return null;
					}
				}
	
				if(D.L){Debug.LogError("GetCurrentDailStoreData: " + info.m_strID);}
				return info;
			}	
			else
			{
				if(D.L){Debug.LogError(info.m_dateBegin +" "+  info.m_dateEnd+" ==> "+ System.DateTime.Now);}
			}
		}
		if(D.L){Debug.LogError("m_dicDailyStoreInfos=" + m_dicDailyStoreInfos.Count);}
		
		return null;
	}
	
	/// <summary>
	/// iOrder counts from 1 over active entries in enumeration order; 0 or a negative value never
	/// matches and yields null.
	/// </summary>
	public static DailyStoreInfo GetCurrentDailStoreData(int iOrder)
	{
		int icount = 0;
		
		foreach(DailyStoreInfo info in m_dicDailyStoreInfos.Values)
		{
			if(info.m_dateBegin <= System.DateTime.Now && info.m_dateEnd >= System.DateTime.Now)
			{
				foreach(DailyStoreItemInfo itemInfo in info.m_listItemInfo)
				{
					if(!GameData.IsSupportItem(itemInfo.m_strItemID))
					{
						if(D.L){Debug.LogError("GetCurrentDailStoreData: not support item_id=" + itemInfo.m_strItemID);}
						return null;
					}
				}

				icount++;
				if(icount == iOrder)
					return info;
			}	
			else
			{
				if(D.L){Debug.LogError(info.m_dateBegin +" "+  info.m_dateEnd+" ==> "+ System.DateTime.Now);}
			}
		}
		if(D.L){Debug.LogError("m_dicDailyStoreInfos=" + m_dicDailyStoreInfos.Count);}
		
		return null;
	}
	
	public static int GetCurrentDailStoreDataCount()
	{
		int icount=0;
		foreach(DailyStoreInfo info in m_dicDailyStoreInfos.Values)
		{
			if(info.m_dateBegin <= System.DateTime.Now && info.m_dateEnd >= System.DateTime.Now)
			{			
				foreach(DailyStoreItemInfo itemInfo in info.m_listItemInfo)
				{
					// A single unsupported item in any active entry makes the count 0, not just
					// that entry's share.
					if(!GameData.IsSupportItem(itemInfo.m_strItemID))
					{
						return 0;
					}
				}
				
				icount++;
			}
		}
		return icount;
	}}
