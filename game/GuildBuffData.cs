/*
 * Holds one guild buff setting row, with every value kept in a BCrypt wrapper field and exposed
 * through an int, float, string or bool property that reads and writes that wrapper's val. A row
 * is built from a Json.Value, from a JSONReadOnly, or as a copy of another GuildBuffData. Each
 * path first creates all eighteen wrappers with the argument true and only then assigns the
 * properties. The two JSON constructors map keys m1 to m18 onto the same properties in the same
 * order, so a key change has to be made in both. Only the copy constructor calls LoadSecond.
 */
using Json;
using System;
using UnityEngine;

/// <summary>
/// 길드 버프 설정
/// </summary>
[Serializable]
public class GuildBuffData
{
	/// <summary>
	/// Backing wrapper for m_id; the property keeps no value of its own, so every constructor
	/// creates this wrapper before m_id is assigned.
	/// </summary>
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
	
	private BCryptInt __iType;
	
	public int m_iType
	{
		get { return __iType.val; }
		set { __iType.val = value; }
	}
	
	private BCryptString __strOptionID;
	
	public string m_strOptionID
	{
		get { return __strOptionID.val; }
		set { __strOptionID.val = value; }
	}
	
	/// <summary>
	/// The only float field of the row, read with asFloat or safeFloat and stored in a BCryptFloat
	/// rather than a BCryptInt.
	/// </summary>
	private BCryptFloat __fOptionPercent;
	
	public float m_fOptionPercent
	{
		get { return __fOptionPercent.val; }
		set { __fOptionPercent.val = value; }
	}
	
	private BCryptInt __iOptionLiveMinute;
	
	public int m_iOptionLiveMinute
	{
		get { return __iOptionLiveMinute.val; }
		set { __iOptionLiveMinute.val = value; }
	}
	
	private BCryptInt __iOptionWaitMinute;
	
	public int m_iOptionWaitMinute
	{
		get { return __iOptionWaitMinute.val; }
		set { __iOptionWaitMinute.val = value; }
	}
	
	private BCryptInt __iGoldPrice;
	
	public int m_iGoldPrice
	{
		get { return __iGoldPrice.val; }
		set { __iGoldPrice.val = value; }
	}
	
	private BCryptInt __iCashPrice;
	
	public int m_iCashPrice
	{
		get { return __iCashPrice.val; }
		set { __iCashPrice.val = value; }
	}
	
	private BCryptString __strIcon;
	
	public string m_strIcon
	{
		get { return __strIcon.val; }
		set { __strIcon.val = value; }
	}
	
	private BCryptInt __iShopOrder;
	
	public int m_iShopOrder
	{
		get { return __iShopOrder.val; }
		set { __iShopOrder.val = value; }
	}
	
	private BCryptInt __iUIOrder;
	
	public int m_iUIOrder
	{
		get { return __iUIOrder.val; }
		set { __iUIOrder.val = value; }
	}
	
	/// <summary>
	/// Bool wrapper for m_bEvent, filled from key m13 with asBool or safeBool.
	/// </summary>
	private BCryptBool __bEvent;
	
	public bool m_bEvent
	{
		get { return __bEvent.val; }
		set { __bEvent.val = value; }
	}
	
	private BCryptInt __iBuy_discount_gold;
	
	public int m_iBuy_discount_gold
	{
		get { return __iBuy_discount_gold.val; }
		set { __iBuy_discount_gold.val = value; }
	}
	
	private BCryptInt __iBuy_discount_cash;
	
	public int m_iBuy_discount_cash
	{
		get { return __iBuy_discount_cash.val; }
		set { __iBuy_discount_cash.val = value; }
	}
	
	private BCryptInt __iOptionLiveMinuteUser;
	
	public int m_iOptionLiveMinuteUser
	{
		get { return __iOptionLiveMinuteUser.val; }
		set { __iOptionLiveMinuteUser.val = value; }
	}
	
	private BCryptInt __iCashPriceUser;
	
	public int m_iCashPriceUser
	{
		get { return __iCashPriceUser.val; }
		set { __iCashPriceUser.val = value; }
	}
	
	private BCryptString __strUserTicketID;
	
	public string m_strUserTicketID
	{
		get { return __strUserTicketID.val; }
		set { __strUserTicketID.val = value; }
	}
	
	/// <summary>
	/// Fills the row from a Json.Value, converting each key with the accessor that matches the
	/// property type: asInt, asFloat, asString or asBool.
	/// </summary>
	public GuildBuffData(Json.Value value)
	{
		// All wrappers are created before the first property assignment because each setter writes
		// into its wrapper's val.
		__id = new BCryptInt(true);
		__iLevel = new BCryptInt(true);
		__iType = new BCryptInt(true);
		__strOptionID = new BCryptString(true);
		__fOptionPercent = new BCryptFloat(true);
		__iOptionLiveMinute = new BCryptInt(true);
		__iOptionWaitMinute = new BCryptInt(true);
		__iGoldPrice = new BCryptInt(true);
		__iCashPrice = new BCryptInt(true);
		__strIcon = new BCryptString(true);
		__iShopOrder = new BCryptInt(true);
		__iUIOrder = new BCryptInt(true);
		__bEvent = new BCryptBool(true);
		__iBuy_discount_gold = new BCryptInt(true);
		__iBuy_discount_cash = new BCryptInt(true);
		__iOptionLiveMinuteUser = new BCryptInt(true);
		__iCashPriceUser = new BCryptInt(true);
		__strUserTicketID = new BCryptString(true);
		
		// The key order must match the JSONReadOnly constructor: m4, m10 and m18 are strings, m5
		// is a float, m13 is a bool and every other key is an int.
		m_id = value["m1"].asInt();
		m_iLevel = value["m2"].asInt();
		m_iType = value["m3"].asInt();
		m_strOptionID = value["m4"].asString();
		m_fOptionPercent = value["m5"].asFloat();
		m_iOptionLiveMinute = value["m6"].asInt();
		m_iOptionWaitMinute = value["m7"].asInt();
		m_iGoldPrice = value["m8"].asInt();
		m_iCashPrice = value["m9"].asInt();
		m_strIcon = value["m10"].asString();
		m_iShopOrder = value["m11"].asInt();
		m_iUIOrder = value["m12"].asInt();
		m_bEvent = value["m13"].asBool();
		m_iBuy_discount_gold = value["m14"].asInt();
		m_iBuy_discount_cash = value["m15"].asInt();
		m_iOptionLiveMinuteUser = value["m16"].asInt();
		m_iCashPriceUser = value["m17"].asInt();
		m_strUserTicketID = value["m18"].asString();
	}

	/// <summary>
	/// Uses the same key-to-property mapping as the Json.Value constructor, but reads through
	/// JSONReadOnly's safeInt, safeStr, safeFloat and safeBool properties.
	/// </summary>
	public GuildBuffData(JSONReadOnly value)
	{
		__id = new BCryptInt(true);
		__iLevel = new BCryptInt(true);
		__iType = new BCryptInt(true);
		__strOptionID = new BCryptString(true);
		__fOptionPercent = new BCryptFloat(true);
		__iOptionLiveMinute = new BCryptInt(true);
		__iOptionWaitMinute = new BCryptInt(true);
		__iGoldPrice = new BCryptInt(true);
		__iCashPrice = new BCryptInt(true);
		__strIcon = new BCryptString(true);
		__iShopOrder = new BCryptInt(true);
		__iUIOrder = new BCryptInt(true);
		__bEvent = new BCryptBool(true);
		__iBuy_discount_gold = new BCryptInt(true);
		__iBuy_discount_cash = new BCryptInt(true);
		__iOptionLiveMinuteUser = new BCryptInt(true);
		__iCashPriceUser = new BCryptInt(true);
		__strUserTicketID = new BCryptString(true);
		
		m_id = value["m1"].safeInt;
		m_iLevel = value["m2"].safeInt;
		m_iType = value["m3"].safeInt;
		m_strOptionID = value["m4"].safeStr;
		m_fOptionPercent = value["m5"].safeFloat;
		m_iOptionLiveMinute = value["m6"].safeInt;
		m_iOptionWaitMinute = value["m7"].safeInt;
		m_iGoldPrice = value["m8"].safeInt;
		m_iCashPrice = value["m9"].safeInt;
		m_strIcon = value["m10"].safeStr;
		m_iShopOrder = value["m11"].safeInt;
		m_iUIOrder = value["m12"].safeInt;
		m_bEvent = value["m13"].safeBool;
		m_iBuy_discount_gold = value["m14"].safeInt;
		m_iBuy_discount_cash = value["m15"].safeInt;
		m_iOptionLiveMinuteUser = value["m16"].safeInt;
		m_iCashPriceUser = value["m17"].safeInt;
		m_strUserTicketID = value["m18"].safeStr;
	}

	/// <summary>
	/// Copies another row into new wrappers instead of reusing the source's wrapper fields.
	/// </summary>
	public GuildBuffData(GuildBuffData data)
	{
		__id = new BCryptInt(true);
		__iLevel = new BCryptInt(true);
		__iType = new BCryptInt(true);
		__strOptionID = new BCryptString(true);
		__fOptionPercent = new BCryptFloat(true);
		__iOptionLiveMinute = new BCryptInt(true);
		__iOptionWaitMinute = new BCryptInt(true);
		__iGoldPrice = new BCryptInt(true);
		__iCashPrice = new BCryptInt(true);
		__strIcon = new BCryptString(true);
		__iShopOrder = new BCryptInt(true);
		__iUIOrder = new BCryptInt(true);
		__bEvent = new BCryptBool(true);
		__iBuy_discount_gold = new BCryptInt(true);
		__iBuy_discount_cash = new BCryptInt(true);
		__iOptionLiveMinuteUser = new BCryptInt(true);
		__iCashPriceUser = new BCryptInt(true);
		__strUserTicketID = new BCryptString(true);
		
		// Values pass through the source's getters into this object's own wrappers. If this copy's
		// m_iLevel is later set from 3 to 4, data.m_iLevel stays 3.
		m_id = data.m_id;
		m_iLevel = data.m_iLevel;
		m_iType = data.m_iType;
		m_strOptionID = data.m_strOptionID;
		m_fOptionPercent = data.m_fOptionPercent;
		m_iOptionLiveMinute = data.m_iOptionLiveMinute;
		m_iOptionWaitMinute = data.m_iOptionWaitMinute;
		m_iGoldPrice = data.m_iGoldPrice;
		m_iCashPrice = data.m_iCashPrice;
		m_strIcon = data.m_strIcon;
		m_iShopOrder = data.m_iShopOrder;
		m_iUIOrder = data.m_iUIOrder;
		m_bEvent = data.m_bEvent;
		m_iBuy_discount_gold = data.m_iBuy_discount_gold;
		m_iBuy_discount_cash = data.m_iBuy_discount_cash;
		m_iOptionLiveMinuteUser = data.m_iOptionLiveMinuteUser;
		m_iCashPriceUser = data.m_iCashPriceUser;
		m_strUserTicketID = data.m_strUserTicketID;
		// Runs only after all eighteen fields are copied; neither JSON constructor calls it.
		LoadSecond();
	}
	
	/// <summary>
	/// Has an empty body; within this class only the copy constructor calls it.
	/// </summary>
	public void LoadSecond()
	{
	}
}
