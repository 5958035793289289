/*
 * Keeps a static per-item cache of time-limited purchase data parsed from server JSON.
 * LimitedItemInfo.SetData reads item_id and either refreshes the existing LimitedItemData in place
 * or creates and stores a new one. GetData, IsExist and IsShopItem read that cache. Each
 * LimitedItemData turns its left and next time values into dates through
 * UnityUtil.GetLeftTimeDate, and ResetToNextDateInfo moves an entry forward into its next window.
 */
using UnityEngine;
using System.Collections.Generic;


/**
 * 時限制リミテッドアイテム
 */
public class LimitedItemData
{
	public string m_strItemId;
	public int m_iShopType;
	public int m_iTotalItemCnt;
	public int m_iTotalBuyCnt;
	public int m_iMaxBuyCnt;
	public int m_iMaxBuyItemCount;
	public bool m_bBuyEnable;
	public System.DateTime m_dateRemain = System.DateTime.Now;
	public System.DateTime m_dateNextRemain = System.DateTime.Now;
	
	public void JsonToData( JSONObject jres )
	{
		if( D.L )
		{
			Debug.Log( "Set LimitedItemData. jres = " + jres );
		}
		
		m_strItemId = jres["item_id"].safeStr;
		m_iShopType = jres["shop_type"].safeInt;
		m_iTotalItemCnt = jres["item_count"].safeInt;
		m_iTotalBuyCnt = jres["buy_count"].safeInt;
		m_iMaxBuyCnt = jres["max_buy_count"].safeInt;
		m_iMaxBuyItemCount = jres["max_item_count"].safeInt;
		
		// Both times arrive as seconds counts. The next window is parsed now so that
		// ResetToNextDateInfo can switch to it without another server response.
		long leftremain_sec = jres["left_buy_time"].safeLong;
		m_dateRemain = UnityUtil.GetLeftTimeDate( leftremain_sec );
		
		long nextleftremain_sec = jres["next_left_buy_time"].safeLong;
		m_dateNextRemain = UnityUtil.GetLeftTimeDate( nextleftremain_sec );
		
		m_bBuyEnable = jres["is_buy"].safeBool;
		
		PrintForDebugging();
	}
	
	public void ResetToNextDateInfo()
	{
		// Promotes the stored next window and clears the counters. m_dateNextRemain itself is left
		// unchanged, so a second call reuses the same date.
		m_dateRemain = m_dateNextRemain;
		m_iTotalBuyCnt = 0;
		m_iTotalItemCnt = 0;
		m_bBuyEnable = true;
		
		PrintForDebugging();
	}
	
	void PrintForDebugging()
	{
	}
}

public class LimitedItemInfo 
{
	/// <summary>
	/// Shared by all callers and keyed by item_id. Nothing in this class removes entries.
	/// </summary>
	static Dictionary<string, LimitedItemData> m_dicItemInfo = new Dictionary<string, LimitedItemData>();
	
	public static void SetData( JSONObject jres )
	{
		string strItemId = jres["item_id"].safeStr;
		// An empty item_id is ignored, so no entry is stored under an empty key.
		if( strItemId.Length <= 0 )
		{
			return;
		}
		
		// Updating in place keeps any LimitedItemData reference already returned by GetData in
		// step with the new JSON.
		if( m_dicItemInfo.ContainsKey( strItemId ) == true )
		{
			m_dicItemInfo[strItemId].JsonToData( jres );
		}
		else
		{
			LimitedItemData dataitem = new LimitedItemData();
			dataitem.JsonToData( jres );
			m_dicItemInfo.Add( strItemId, dataitem );
		}
	}
	
	public static bool IsExist( string strItemId )
	{
		return m_dicItemInfo.ContainsKey( strItemId );
	}
	
	public static bool IsShopItem( string strItemId, Box eShopBox )
	{
		if( IsExist(strItemId) == false )
		{
			return false;
		}
		
		// Only the guild shop maps to shop type 1, and every other box maps to 0. For example, an
		// item with m_iShopType 1 checked against Box.Shop returns false.
		int iTargetShopType = 0;
		if( eShopBox == Box.GuildShop )
		{
			iTargetShopType = 1;
		}
		LimitedItemData dataLimitedItem = GetData( strItemId );
		return ( iTargetShopType == dataLimitedItem.m_iShopType );
	}
	
	public static LimitedItemData GetData( string strItemId )
	{
		if( m_dicItemInfo.ContainsKey( strItemId ) == true )
		{
			return m_dicItemInfo[strItemId];
		}
		
		if( D.L )
		{
			Debug.Log( "NotFound Key=" + strItemId );
		}
		
		// Callers must handle null for an unknown id. IsExist lets them check first.
		return null;
	}
}
