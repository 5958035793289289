/*
 * Holds one jewellery inventory extension entry: an ID, bag sizes before and after, and a gold
 * price and a cash price, each stored in a wrapper behind a property. It has the same three ways
 * in as the other records: a Json.Value, a JSONReadOnly (both reading keys m1 to m5), or a copy of
 * another instance.
 */
using UnityEngine;

public class JewelleryInvenExtendData
{
#region SPECIAL_VARIABLE
	private BCryptString __strID;
	public string m_strID{ get{return __strID.val;} set{__strID.val = value;} }
	private BCryptInt __iBeforeBagSize;
	public int m_iBeforeBagSize{ get{return __iBeforeBagSize.val;} set{__iBeforeBagSize.val = value;} }
	private BCryptInt __iAfterBagSize;
	public int m_iAfterBagSize{ get{return __iAfterBagSize.val;} set{__iAfterBagSize.val = value;} }
	private BCryptInt __iGoldPrice;
	public int m_iGoldPrice{ get{return __iGoldPrice.val;} set{__iGoldPrice.val = value;} }
	private BCryptInt __iCashPrice;
	public int m_iCashPrice{ get{return __iCashPrice.val;} set{__iCashPrice.val = value;} }
#endregion
	public JewelleryInvenExtendData(Json.Value value)
	{
		// Fresh wrappers come first, since each property assignment below writes through one of
		// them.
		__strID = new BCryptString(true);
		__iBeforeBagSize = new BCryptInt(true);
		__iAfterBagSize = new BCryptInt(true);
		__iGoldPrice = new BCryptInt(true);
		__iCashPrice = new BCryptInt(true);

		// m1 is the ID and m2 and m3 the two bag sizes. A record {"m2":20,"m3":30} sets
		// m_iBeforeBagSize 20 and m_iAfterBagSize 30, and m4 and m5 give the gold and cash prices.
		m_strID = value["m1"].asString();
		m_iBeforeBagSize = value["m2"].asInt();
		m_iAfterBagSize = value["m3"].asInt();
		m_iGoldPrice = value["m4"].asInt();
		m_iCashPrice = value["m5"].asInt();
	}

	public JewelleryInvenExtendData(JSONReadOnly value)
	{
		__strID = new BCryptString(true);
		__iBeforeBagSize = new BCryptInt(true);
		__iAfterBagSize = new BCryptInt(true);
		__iGoldPrice = new BCryptInt(true);
		__iCashPrice = new BCryptInt(true);

		// Same key order as the Json.Value constructor, so both sources must use one layout.
		m_strID = value["m1"].safeStr;
		m_iBeforeBagSize = value["m2"].safeInt;
		m_iAfterBagSize = value["m3"].safeInt;
		m_iGoldPrice = value["m4"].safeInt;
		m_iCashPrice = value["m5"].safeInt;
	}

	/// <summary>
	/// Copy Constructor
	/// </summary>
	public JewelleryInvenExtendData(JewelleryInvenExtendData data)
	{
		__strID = new BCryptString(true);
		__iBeforeBagSize = new BCryptInt(true);
		__iAfterBagSize = new BCryptInt(true);
		__iGoldPrice = new BCryptInt(true);
		__iCashPrice = new BCryptInt(true);

		// The copy gets new wrappers filled from the source's getters, so editing one instance
		// leaves the other unchanged.
		this.m_strID = data.m_strID;
		this.m_iBeforeBagSize = data.m_iBeforeBagSize;
		this.m_iAfterBagSize = data.m_iAfterBagSize;
		this.m_iGoldPrice = data.m_iGoldPrice;
		this.m_iCashPrice = data.m_iCashPrice;
		LoadSecond();
	}

	/// <summary>
	/// Empty body; only the copy constructor invokes it.
	/// </summary>
	public void LoadSecond()
	{

	}
}
