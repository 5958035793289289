/*
 * Holds one guild shop item row: id, level, item id string, item count, a guild point price, shop
 * order, an event flag and an event guild point price, each in a wrapper behind a typed property.
 * Both JSON constructors read the same eight keys, which are m1 to m4, m6, m7, m9 and m10. The
 * copy constructor builds fresh wrappers, copies every value through the source's getters and then
 * calls LoadSecond.
 */
using Json;
using System;
using UnityEngine;

/// <summary>
/// 길드 상점 아이템 정보
/// </summary>
[Serializable]
public class GuildShopData
{
	private BCryptInt __id;
	
	public int m_id
	{
		get { return __id.val; }
		set { __id.val = value; }
	}
	
	private BCryptInt __iLevel;
	
	public int m_iLevel
	{
		get { return __iLevel.val; }
		set { __iLevel.val = value; }
	}
	
	private BCryptString __strItemID;
	
	public string m_strItemID
	{
		get { return __strItemID.val; }
		set { __strItemID.val = value; }
	}
	
	private BCryptInt __iItemCount;
	
	public int m_iItemCount
	{
		get { return __iItemCount.val; }
		set { __iItemCount.val = value; }
	}
	
	private BCryptInt __iBuyGuildPoint;
	
	public int m_iBuyGuildPoint
	{
		get { return __iBuyGuildPoint.val; }
		set { __iBuyGuildPoint.val = value; }
	}
	
	private BCryptInt __iShopOrder;
	
	public int m_iShopOrder
	{
		get { return __iShopOrder.val; }
		set { __iShopOrder.val = value; }
	}
	
	private BCryptBool __bEvent;
	
	public bool m_bEvent
	{
		get { return __bEvent.val; }
		set { __bEvent.val = value; }
	}
	
	private BCryptInt __iBuyGuildPointEvent;
	
	public int m_iBuyGuildPointEvent
	{
		get { return __iBuyGuildPointEvent.val; }
		set { __iBuyGuildPointEvent.val = value; }
	}
	
	/// <summary>
	/// Fills the row from a Json.Value using asInt, asString or asBool, depending on each
	/// property's type.
	/// </summary>
	public GuildShopData(Json.Value value)
	{
		__id = new BCryptInt(true);
		__iLevel = new BCryptInt(true);
		__strItemID = new BCryptString(true);
		__iItemCount = new BCryptInt(true);
		__iBuyGuildPoint = new BCryptInt(true);
		__iShopOrder = new BCryptInt(true);
		__bEvent = new BCryptBool(true);
		__iBuyGuildPointEvent = new BCryptInt(true);
		
		m_id = value["m1"].asInt();
		m_iLevel = value["m2"].asInt();
		m_strItemID = value["m3"].asString();
		m_iItemCount = value["m4"].asInt();
		// m_iBuyGuildPoint reads m6 and m_bEvent below reads m9. Keys m5 and m8 are never read,
		// and the JSONReadOnly constructor skips the same keys.
		m_iBuyGuildPoint = value["m6"].asInt();
		m_iShopOrder = value["m7"].asInt();
		m_bEvent = value["m9"].asBool();
		m_iBuyGuildPointEvent = value["m10"].asInt();
	}

	public GuildShopData(JSONReadOnly value)
	{
		__id = new BCryptInt(true);
		__iLevel = new BCryptInt(true);
		__strItemID = new BCryptString(true);
		__iItemCount = new BCryptInt(true);
		__iBuyGuildPoint = new BCryptInt(true);
		__iShopOrder = new BCryptInt(true);
		__bEvent = new BCryptBool(true);
		__iBuyGuildPointEvent = new BCryptInt(true);
		
		// Mirrors the Json.Value mapping key for key, using safeInt, safeStr and safeBool instead.
		m_id = value["m1"].safeInt;
		m_iLevel = value["m2"].safeInt;
		m_strItemID = value["m3"].safeStr;
		m_iItemCount = value["m4"].safeInt;
		m_iBuyGuildPoint = value["m6"].safeInt;
		m_iShopOrder = value["m7"].safeInt;
		m_bEvent = value["m9"].safeBool;
		m_iBuyGuildPointEvent = value["m10"].safeInt;
	}

	/// <summary>
	/// Creates eight new wrappers and copies each value through the source's getters, so the copy
	/// and the source do not share wrapper fields. LoadSecond runs once all values are set.
	/// </summary>
	public GuildShopData(GuildShopData data)
	{
		__id = new BCryptInt(true);
		__iLevel = new BCryptInt(true);
		__strItemID = new BCryptString(true);
		__iItemCount = new BCryptInt(true);
		__iBuyGuildPoint = new BCryptInt(true);
		__iShopOrder = new BCryptInt(true);
		__bEvent = new BCryptBool(true);
		__iBuyGuildPointEvent = new BCryptInt(true);
		
		m_id = data.m_id;
		m_iLevel = data.m_iLevel;
		m_strItemID = data.m_strItemID;
		m_iItemCount = data.m_iItemCount;
		m_iBuyGuildPoint = data.m_iBuyGuildPoint;
		m_iShopOrder = data.m_iShopOrder;
		m_bEvent = data.m_bEvent;
		m_iBuyGuildPointEvent = data.m_iBuyGuildPointEvent;
		LoadSecond();
	}
	
	public void LoadSecond()
	{
	}
}
