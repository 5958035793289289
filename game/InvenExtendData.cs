/*
 * Holds one inventory extension row: an id string, the bag sizes before and after, and a gold and
 * a cash price. Each value sits in a wrapper behind a property. The values are read from keys m1
 * to m5 of a Json.Value or JSONReadOnly in the same order, or copied from another instance, after
 * which LoadSecond runs.
 */
using Json;
using UnityEngine;
using System;

/// <summary>
/// 인벤토리 확장
/// </summary>
[Serializable]
public class InvenExtendData
{
	private BCryptString __strID;
	
	public string m_strID
	{
		get { return __strID.val; }
		set { __strID.val = value; }
	}
	
	/// <summary>
	/// m_iBeforeBagSize and m_iAfterBagSize are stored as separate values from m2 and m3; no method
	/// here computes or checks the gap between them.
	/// </summary>
	private BCryptInt __iBeforeBagSize;
	
	public int m_iBeforeBagSize
	{
		get { return __iBeforeBagSize.val; }
		set { __iBeforeBagSize.val = value; }
	}
	
	private BCryptInt __iAfterBagSize;
	
	public int m_iAfterBagSize
	{
		get { return __iAfterBagSize.val; }
		set { __iAfterBagSize.val = value; }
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
	
	/// <summary>
	/// Every wrapper is created before the first property is set, since the setters write into the
	/// wrappers' val.
	/// </summary>
	public InvenExtendData(Json.Value value)
	{
		__strID = new BCryptString(true);
		__iBeforeBagSize = new BCryptInt(true);
		__iAfterBagSize = new BCryptInt(true);
		__iGoldPrice = new BCryptInt(true);
		__iCashPrice = new BCryptInt(true);
		
		m_strID = value["m1"].asString();
		m_iBeforeBagSize = value["m2"].asInt();
		m_iAfterBagSize = value["m3"].asInt();
		m_iGoldPrice = value["m4"].asInt();
		m_iCashPrice = value["m5"].asInt();
	}

	public InvenExtendData(JSONReadOnly value)
	{
		__strID = new BCryptString(true);
		__iBeforeBagSize = new BCryptInt(true);
		__iAfterBagSize = new BCryptInt(true);
		__iGoldPrice = new BCryptInt(true);
		__iCashPrice = new BCryptInt(true);
		
		m_strID = value["m1"].safeStr;
		m_iBeforeBagSize = value["m2"].safeInt;
		m_iAfterBagSize = value["m3"].safeInt;
		m_iGoldPrice = value["m4"].safeInt;
		m_iCashPrice = value["m5"].safeInt;
	}

	/// <summary>
	/// Builds five fresh wrappers and copies each value through the source's getters, so later
	/// changes to this copy leave the source's fields unchanged.
	/// </summary>
	public InvenExtendData(InvenExtendData data)
	{
		__strID = new BCryptString(true);
		__iBeforeBagSize = new BCryptInt(true);
		__iAfterBagSize = new BCryptInt(true);
		__iGoldPrice = new BCryptInt(true);
		__iCashPrice = new BCryptInt(true);
		
		m_strID = data.m_strID;
		m_iBeforeBagSize = data.m_iBeforeBagSize;
		m_iAfterBagSize = data.m_iAfterBagSize;
		m_iGoldPrice = data.m_iGoldPrice;
		m_iCashPrice = data.m_iCashPrice;
		LoadSecond();
	}
	
	public void LoadSecond()
	{
	}
}
