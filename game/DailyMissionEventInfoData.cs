/// <summary>
/// Holds one daily mission entry: its number, type, two string values, item ID and item count, all
/// kept in wrapped fields. It is built from either a version-1 or a version-2 source row. Both
/// constructors create the wrappers before assigning through the properties, then call LoadSecond,
/// whose body is empty. DailyMissionEventInfo parses m_strValue1 as the integer progress target for
/// a day and returns m_iType as that day's mission type.
/// </summary>
public class DailyMissionEventInfoData
{
    BCryptInt __iNo;
    public int m_iNo{ get { return __iNo.val; } set{ __iNo.val= value; } }
    BCryptInt __iType;
    public int m_iType{ get { return __iType.val; } set{ __iType.val= value; } }
    BCryptString __strValue1;
    public string m_strValue1{ get { return __strValue1.val; } set{ __strValue1.val= value; } }
    BCryptString __strValue2;
    public string m_strValue2{ get { return __strValue2.val; } set{ __strValue2.val= value; } }
    BCryptString __strItemID;
    public string m_strItemID{ get { return __strItemID.val; } set{ __strItemID.val= value; } }
    BCryptInt __iItemCnt;
    public int m_iItemCnt{ get { return __iItemCnt.val; } set{ __iItemCnt.val= value; } }
    public DailyMissionEventInfoData(DailyMissionEventInfoData1 data)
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
    public DailyMissionEventInfoData(DailyMissionEventInfoData2 data)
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
    public void LoadSecond()
    {
    }
}
