/// <summary>
/// One reset row keyed m1 to m4 holds a string ID, a level, an item ID and a count, stored in
/// BCrypt wrappers behind m_ properties and loaded from Json.Value or JSONReadOnly, or copied from
/// another row. For {"m1":"a","m2":5,"m3":"b","m4":2}, m_strID is "a", m_iLevel is 5, m_strItemID
/// is "b" and m_iCount is 2.
/// </summary>
public class DailyQuestResetData
{
	private BCryptString __strID;
	private BCryptInt __iLevel;
	private BCryptString __strItemID;
	private BCryptInt __iCount;
	public string m_strID { get { return __strID.val; } set { __strID.val = value; } }
	public int m_iLevel { get { return __iLevel.val; } set { __iLevel.val = value; } }
	public string m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }
	public int m_iCount { get { return __iCount.val; } set { __iCount.val = value; } }
	public DailyQuestResetData(Json.Value value)
	{
		__strID = new BCryptString(true);
		__iLevel = new BCryptInt(true);
		__strItemID = new BCryptString(true);
		__iCount = new BCryptInt(true);
		m_strID = value["m1"].asString();
		m_iLevel = value["m2"].asInt();
		m_strItemID = value["m3"].asString();
		m_iCount = value["m4"].asInt();
	}
	public DailyQuestResetData(JSONReadOnly value)
	{
		__strID = new BCryptString(true);
		__iLevel = new BCryptInt(true);
		__strItemID = new BCryptString(true);
		__iCount = new BCryptInt(true);
		m_strID = value["m1"].safeStr;
		m_iLevel = value["m2"].safeInt;
		m_strItemID = value["m3"].safeStr;
		m_iCount = value["m4"].safeInt;
	}
	/// <summary>
	/// Only this copy constructor calls LoadSecond, which is empty.
	/// </summary>
	public DailyQuestResetData(DailyQuestResetData data)
	{
		__strID = new BCryptString(true);
		__iLevel = new BCryptInt(true);
		__strItemID = new BCryptString(true);
		__iCount = new BCryptInt(true);
		m_strID = data.m_strID;
		m_iLevel = data.m_iLevel;
		m_strItemID = data.m_strItemID;
		m_iCount = data.m_iCount;
		LoadSecond();
	}
	public void LoadSecond() {}
}
