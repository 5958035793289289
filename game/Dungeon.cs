/// <summary>
/// Two dungeon table rows are parsed from JSON objects whose keys "m1", "m2" and so on follow
/// property order. DungeonFishData ties a fish ID to a map ID with a length range, m_fFleeDistConst
/// and an HP value. DungeonTurnData ties a map ID to an energy cost, two level values, three fish
/// ID strings and a reward item with a count. No code here resolves those fish IDs to
/// DungeonFishData rows. Both types follow the same pattern: wrappers are built first, values are
/// assigned through the m_ properties, and the copy constructor calls the empty LoadSecond last.
/// </summary>
public class DungeonFishData
{
	private BCryptString __strMapID;
	private BCryptString __strFishID;
	private BCryptFloat __fMaxLength;
	private BCryptFloat __fMinLength;
	private BCryptFloat __fFleeDistConst;
	/// <summary>
	/// Despite the f prefix this is a BCryptInt, and m_fHP reads and writes an int.
	/// </summary>
	private BCryptInt __fHP;
	public string m_strMapID { get { return __strMapID.val; } set { __strMapID.val = value; } }
	public string m_strFishID { get { return __strFishID.val; } set { __strFishID.val = value; } }
	/// <summary>
	/// m_fMaxLength and m_fMinLength are read independently from m3 and m4, and nothing here
	/// enforces that min is at most max.
	/// </summary>
	public float m_fMaxLength { get { return __fMaxLength.val; } set { __fMaxLength.val = value; } }
	public float m_fMinLength { get { return __fMinLength.val; } set { __fMinLength.val = value; } }
	public float m_fFleeDistConst { get { return __fFleeDistConst.val; } set { __fFleeDistConst.val = value; } }
	public int m_fHP { get { return __fHP.val; } set { __fHP.val = value; } }
	/// <summary>
	/// Wrapper construction must come before the setter calls below, since each setter writes into
	/// its wrapper's val.
	/// </summary>
	public DungeonFishData(Json.Value value)
	{
		__strMapID = new BCryptString(true);
		__strFishID = new BCryptString(true);
		__fMaxLength = new BCryptFloat(true);
		__fMinLength = new BCryptFloat(true);
		__fFleeDistConst = new BCryptFloat(true);
		__fHP = new BCryptInt(true);
		m_strMapID = value["m1"].asString();
		m_strFishID = value["m2"].asString();
		m_fMaxLength = value["m3"].asFloat();
		m_fMinLength = value["m4"].asFloat();
		m_fFleeDistConst = value["m5"].asFloat();
		m_fHP = value["m6"].asInt();
	}
	public DungeonFishData(JSONReadOnly value)
	{
		__strMapID = new BCryptString(true);
		__strFishID = new BCryptString(true);
		__fMaxLength = new BCryptFloat(true);
		__fMinLength = new BCryptFloat(true);
		__fFleeDistConst = new BCryptFloat(true);
		__fHP = new BCryptInt(true);
		// This uses the same mapping as the Json.Value constructor: m3 to m5 go through safeFloat
		// and m6 through safeInt, matching the field types.
		m_strMapID = value["m1"].safeStr;
		m_strFishID = value["m2"].safeStr;
		m_fMaxLength = value["m3"].safeFloat;
		m_fMinLength = value["m4"].safeFloat;
		m_fFleeDistConst = value["m5"].safeFloat;
		m_fHP = value["m6"].safeInt;
	}
	/// <summary>
	/// Values pass through the getters into fresh wrappers, so changing the copy leaves data
	/// untouched.
	/// </summary>
	public DungeonFishData(DungeonFishData data)
	{
		__strMapID = new BCryptString(true);
		__strFishID = new BCryptString(true);
		__fMaxLength = new BCryptFloat(true);
		__fMinLength = new BCryptFloat(true);
		__fFleeDistConst = new BCryptFloat(true);
		__fHP = new BCryptInt(true);
		m_strMapID = data.m_strMapID;
		m_strFishID = data.m_strFishID;
		m_fMaxLength = data.m_fMaxLength;
		m_fMinLength = data.m_fMinLength;
		m_fFleeDistConst = data.m_fFleeDistConst;
		m_fHP = data.m_fHP;
		LoadSecond();
	}
	public void LoadSecond() {}
}
/// <summary>
/// One turn row has nine columns, m1 to m9. For example, m4 "x", m5 "y" and m6 "z" give
/// m_strFishId1 "x", m_strFishId2 "y" and m_strFishId3 "z"; the fish slots are separate properties,
/// not a collection.
/// </summary>
public class DungeonTurnData
{
	private BCryptString __strMapID;
	private BCryptInt __iConsumeEnergy;
	private BCryptInt __iLevel;
	private BCryptString __strFishId1;
	private BCryptString __strFishId2;
	private BCryptString __strFishId3;
	private BCryptInt __iRequireLevel;
	private BCryptString __strRewardItem;
	private BCryptInt __iRewardItemCnt;
	public string m_strMapID { get { return __strMapID.val; } set { __strMapID.val = value; } }
	public int m_iConsumeEnergy { get { return __iConsumeEnergy.val; } set { __iConsumeEnergy.val = value; } }
	public int m_iLevel { get { return __iLevel.val; } set { __iLevel.val = value; } }
	public string m_strFishId1 { get { return __strFishId1.val; } set { __strFishId1.val = value; } }
	public string m_strFishId2 { get { return __strFishId2.val; } set { __strFishId2.val = value; } }
	public string m_strFishId3 { get { return __strFishId3.val; } set { __strFishId3.val = value; } }
	public int m_iRequireLevel { get { return __iRequireLevel.val; } set { __iRequireLevel.val = value; } }
	public string m_strRewardItem { get { return __strRewardItem.val; } set { __strRewardItem.val = value; } }
	public int m_iRewardItemCnt { get { return __iRewardItemCnt.val; } set { __iRewardItemCnt.val = value; } }
	public DungeonTurnData(Json.Value value)
	{
		__strMapID = new BCryptString(true);
		__iConsumeEnergy = new BCryptInt(true);
		__iLevel = new BCryptInt(true);
		__strFishId1 = new BCryptString(true);
		__strFishId2 = new BCryptString(true);
		__strFishId3 = new BCryptString(true);
		__iRequireLevel = new BCryptInt(true);
		__strRewardItem = new BCryptString(true);
		__iRewardItemCnt = new BCryptInt(true);
		m_strMapID = value["m1"].asString();
		// m_iLevel (m3) and m_iRequireLevel (m7) come from different keys and are stored
		// independently.
		m_iConsumeEnergy = value["m2"].asInt();
		m_iLevel = value["m3"].asInt();
		m_strFishId1 = value["m4"].asString();
		m_strFishId2 = value["m5"].asString();
		m_strFishId3 = value["m6"].asString();
		m_iRequireLevel = value["m7"].asInt();
		m_strRewardItem = value["m8"].asString();
		// The reward item ID and its count arrive as separate columns, m8 and m9.
		m_iRewardItemCnt = value["m9"].asInt();
	}
	public DungeonTurnData(JSONReadOnly value)
	{
		__strMapID = new BCryptString(true);
		__iConsumeEnergy = new BCryptInt(true);
		__iLevel = new BCryptInt(true);
		__strFishId1 = new BCryptString(true);
		__strFishId2 = new BCryptString(true);
		__strFishId3 = new BCryptString(true);
		__iRequireLevel = new BCryptInt(true);
		__strRewardItem = new BCryptString(true);
		__iRewardItemCnt = new BCryptInt(true);
		m_strMapID = value["m1"].safeStr;
		m_iConsumeEnergy = value["m2"].safeInt;
		m_iLevel = value["m3"].safeInt;
		m_strFishId1 = value["m4"].safeStr;
		m_strFishId2 = value["m5"].safeStr;
		m_strFishId3 = value["m6"].safeStr;
		m_iRequireLevel = value["m7"].safeInt;
		m_strRewardItem = value["m8"].safeStr;
		m_iRewardItemCnt = value["m9"].safeInt;
	}
	/// <summary>
	/// The copy order mirrors declaration order, and LoadSecond runs only after every value is
	/// copied.
	/// </summary>
	public DungeonTurnData(DungeonTurnData data)
	{
		__strMapID = new BCryptString(true);
		__iConsumeEnergy = new BCryptInt(true);
		__iLevel = new BCryptInt(true);
		__strFishId1 = new BCryptString(true);
		__strFishId2 = new BCryptString(true);
		__strFishId3 = new BCryptString(true);
		__iRequireLevel = new BCryptInt(true);
		__strRewardItem = new BCryptString(true);
		__iRewardItemCnt = new BCryptInt(true);
		m_strMapID = data.m_strMapID;
		m_iConsumeEnergy = data.m_iConsumeEnergy;
		m_iLevel = data.m_iLevel;
		m_strFishId1 = data.m_strFishId1;
		m_strFishId2 = data.m_strFishId2;
		m_strFishId3 = data.m_strFishId3;
		m_iRequireLevel = data.m_iRequireLevel;
		m_strRewardItem = data.m_strRewardItem;
		m_iRewardItemCnt = data.m_iRewardItemCnt;
		LoadSecond();
	}
	public void LoadSecond() {}
}
