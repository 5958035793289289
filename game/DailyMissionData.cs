/*
 * Three table-row types each read one record from a JSON object whose fields are keyed by position
 * as "m1", "m2" and so on, in the order the properties are declared. Each scalar value sits in a
 * BCryptInt or BCryptString wrapper, and the public m_ properties read and write it through the
 * wrapper's val member. Every type has three constructors: one from Json.Value (asInt/asString),
 * one from JSONReadOnly (safeInt/safeStr), and a copy constructor that ends by calling the empty
 * LoadSecond. DailyMissionEventData2 also carries a list of DailyMissionEventInfoData2 rows, which
 * none of its constructors fill.
 */
using System.Collections.Generic;

/// <summary>
/// One row holds a number plus a level range. With {"m1":3,"m2":10,"m3":20} the row gets m_iNO 3,
/// m_iLevelMin 10 and m_iLevelMax 20, and nothing here checks that the minimum is not above the
/// maximum.
/// </summary>
public class DailyMissionEventData2
{
	private BCryptInt __iNO;
	private BCryptInt __iLevelMin;
	private BCryptInt __iLevelMax;
	public int m_iNO { get { return __iNO.val; } set { __iNO.val = value; } }
	public int m_iLevelMin { get { return __iLevelMin.val; } set { __iLevelMin.val = value; } }
	public int m_iLevelMax { get { return __iLevelMax.val; } set { __iLevelMax.val = value; } }
	public DailyMissionEventData2(Json.Value value)
	{
		// The wrappers are created first because the property setters on the following lines write
		// into them.
		__iNO = new BCryptInt(true);
		__iLevelMin = new BCryptInt(true);
		__iLevelMax = new BCryptInt(true);
		m_iNO = value["m1"].asInt();
		m_iLevelMin = value["m2"].asInt();
		m_iLevelMax = value["m3"].asInt();
	}
	/// <summary>
	/// This uses the same key-to-property mapping as the Json.Value constructor, read through the
	/// JSONReadOnly accessors instead, so the two must be kept in step when a column is added.
	/// </summary>
	public DailyMissionEventData2(JSONReadOnly value)
	{
		__iNO = new BCryptInt(true);
		__iLevelMin = new BCryptInt(true);
		__iLevelMax = new BCryptInt(true);
		m_iNO = value["m1"].safeInt;
		m_iLevelMin = value["m2"].safeInt;
		m_iLevelMax = value["m3"].safeInt;
	}
	/// <summary>
	/// Values pass through the getters into newly built wrappers, so the copy shares no wrapper
	/// object with data. m_listEventInfo is not copied and stays null on the copy.
	/// </summary>
	public DailyMissionEventData2(DailyMissionEventData2 data)
	{
		__iNO = new BCryptInt(true);
		__iLevelMin = new BCryptInt(true);
		__iLevelMax = new BCryptInt(true);
		m_iNO = data.m_iNO;
		m_iLevelMin = data.m_iLevelMin;
		m_iLevelMax = data.m_iLevelMax;
		LoadSecond();
	}
	/// <summary>
	/// Every constructor leaves this null, so callers must assign it before iterating.
	/// </summary>
	public List<DailyMissionEventInfoData2> m_listEventInfo;
	/// <summary>
	/// This empty hook is called at the end of the copy constructor only; the two JSON constructors
	/// do not call it.
	/// </summary>
	public void LoadSecond() {}
}
/// <summary>
/// A mission entry with a number, a type, two string values, an item ID and a count, keyed m1 to
/// m6.
/// </summary>
public class DailyMissionEventInfoData1
{
	private BCryptInt __iNo;
	private BCryptInt __iType;
	private BCryptString __strValue1;
	private BCryptString __strValue2;
	private BCryptString __strItemID;
	private BCryptInt __iItemCnt;
	public int m_iNo { get { return __iNo.val; } set { __iNo.val = value; } }
	public int m_iType { get { return __iType.val; } set { __iType.val = value; } }
	public string m_strValue1 { get { return __strValue1.val; } set { __strValue1.val = value; } }
	public string m_strValue2 { get { return __strValue2.val; } set { __strValue2.val = value; } }
	public string m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }
	public int m_iItemCnt { get { return __iItemCnt.val; } set { __iItemCnt.val = value; } }
	public DailyMissionEventInfoData1(Json.Value value)
	{
		__iNo = new BCryptInt(true);
		__iType = new BCryptInt(true);
		__strValue1 = new BCryptString(true);
		__strValue2 = new BCryptString(true);
		__strItemID = new BCryptString(true);
		__iItemCnt = new BCryptInt(true);
		m_iNo = value["m1"].asInt();
		m_iType = value["m2"].asInt();
		m_strValue1 = value["m3"].asString();
		m_strValue2 = value["m4"].asString();
		m_strItemID = value["m5"].asString();
		m_iItemCnt = value["m6"].asInt();
	}
	public DailyMissionEventInfoData1(JSONReadOnly value)
	{
		__iNo = new BCryptInt(true);
		__iType = new BCryptInt(true);
		__strValue1 = new BCryptString(true);
		__strValue2 = new BCryptString(true);
		__strItemID = new BCryptString(true);
		__iItemCnt = new BCryptInt(true);
		m_iNo = value["m1"].safeInt;
		m_iType = value["m2"].safeInt;
		m_strValue1 = value["m3"].safeStr;
		m_strValue2 = value["m4"].safeStr;
		m_strItemID = value["m5"].safeStr;
		m_iItemCnt = value["m6"].safeInt;
	}
	public DailyMissionEventInfoData1(DailyMissionEventInfoData1 data)
	{
		__iNo = new BCryptInt(true);
		__iType = new BCryptInt(true);
		__strValue1 = new BCryptString(true);
		__strValue2 = new BCryptString(true);
		__strItemID = new BCryptString(true);
		__iItemCnt = new BCryptInt(true);
		m_iNo = data.m_iNo;
		m_iType = data.m_iType;
		m_strValue1 = data.m_strValue1;
		m_strValue2 = data.m_strValue2;
		m_strItemID = data.m_strItemID;
		m_iItemCnt = data.m_iItemCnt;
		LoadSecond();
	}
	public void LoadSecond() {}
}
/// <summary>
/// Field for field, this has the same layout and key mapping as DailyMissionEventInfoData1, and it
/// is the element type of DailyMissionEventData2.m_listEventInfo.
/// </summary>
public class DailyMissionEventInfoData2
{
	private BCryptInt __iNo;
	private BCryptInt __iType;
	private BCryptString __strValue1;
	private BCryptString __strValue2;
	private BCryptString __strItemID;
	private BCryptInt __iItemCnt;
	public int m_iNo { get { return __iNo.val; } set { __iNo.val = value; } }
	public int m_iType { get { return __iType.val; } set { __iType.val = value; } }
	public string m_strValue1 { get { return __strValue1.val; } set { __strValue1.val = value; } }
	public string m_strValue2 { get { return __strValue2.val; } set { __strValue2.val = value; } }
	public string m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }
	public int m_iItemCnt { get { return __iItemCnt.val; } set { __iItemCnt.val = value; } }
	public DailyMissionEventInfoData2(Json.Value value)
	{
		__iNo = new BCryptInt(true);
		__iType = new BCryptInt(true);
		__strValue1 = new BCryptString(true);
		__strValue2 = new BCryptString(true);
		__strItemID = new BCryptString(true);
		__iItemCnt = new BCryptInt(true);
		m_iNo = value["m1"].asInt();
		m_iType = value["m2"].asInt();
		m_strValue1 = value["m3"].asString();
		m_strValue2 = value["m4"].asString();
		m_strItemID = value["m5"].asString();
		m_iItemCnt = value["m6"].asInt();
	}
	public DailyMissionEventInfoData2(JSONReadOnly value)
	{
		__iNo = new BCryptInt(true);
		__iType = new BCryptInt(true);
		__strValue1 = new BCryptString(true);
		__strValue2 = new BCryptString(true);
		__strItemID = new BCryptString(true);
		__iItemCnt = new BCryptInt(true);
		m_iNo = value["m1"].safeInt;
		m_iType = value["m2"].safeInt;
		m_strValue1 = value["m3"].safeStr;
		m_strValue2 = value["m4"].safeStr;
		m_strItemID = value["m5"].safeStr;
		m_iItemCnt = value["m6"].safeInt;
	}
	/// <summary>
	/// Like the other copy constructors, this one copies only plain values, never wrapper
	/// instances.
	/// </summary>
	public DailyMissionEventInfoData2(DailyMissionEventInfoData2 data)
	{
		__iNo = new BCryptInt(true);
		__iType = new BCryptInt(true);
		__strValue1 = new BCryptString(true);
		__strValue2 = new BCryptString(true);
		__strItemID = new BCryptString(true);
		__iItemCnt = new BCryptInt(true);
		m_iNo = data.m_iNo;
		m_iType = data.m_iType;
		m_strValue1 = data.m_strValue1;
		m_strValue2 = data.m_strValue2;
		m_strItemID = data.m_strItemID;
		m_iItemCnt = data.m_iItemCnt;
		LoadSecond();
	}
	public void LoadSecond() {}
}
