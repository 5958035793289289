
/// <summary>
/// Holds a response with a 64-bit target item id, a string item list, a return code and a list of
/// EquipSocketItemInfo entries. The scalars sit in wrappers reached through .val, and the list is
/// exposed as the wrapper itself through a getter-only property. Stream tags 1 to 4 and JSON keys
/// m1 to m4 follow one order. The list is written by WriteArray and read by ReadArray at tag 4, and
/// goes to JSON as an array holding one object per entry.
/// </summary>
public class FishingResSocketEquip : BProtocolBase
{
	public const int ReturnCode_Fail_DB = -1;
	private BCryptInt64          __nTargetItemID;
	private BCryptString         __strEquipItemlist;
	private BCryptInt            __iReturnCode;
	private BCryptList<EquipSocketItemInfo>  __listUpdateSocketItemInfo;
	public FishingResSocketEquip() : base()
	{
		__nTargetItemID = new BCryptInt64();
		__strEquipItemlist = new BCryptString();
		__iReturnCode = new BCryptInt();
		__listUpdateSocketItemInfo = new BCryptList<EquipSocketItemInfo>();
	}
	public static ushort PACKET_ID { get { return 137; } }
	public long m_nTargetItemID { get { return __nTargetItemID.val; } set { __nTargetItemID.val = value; } }
	public string m_strEquipItemlist { get { return __strEquipItemlist.val; } set { __strEquipItemlist.val = value; } }
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public BCryptList<EquipSocketItemInfo> m_listUpdateSocketItemInfo { get { return __listUpdateSocketItemInfo; } }

	public override ushort PacketID() { return PACKET_ID; }
	public override int ReturnCode() { return m_iReturnCode; }
	public void Set(FishingResSocketEquip v)
	{
		__nTargetItemID.val = v.m_nTargetItemID;
		__strEquipItemlist.val = v.m_strEquipItemlist;
		__iReturnCode.val = v.m_iReturnCode;
		// The list property has no setter, so the source list is handed to the list's own Set
		// instead of being assigned.
		m_listUpdateSocketItemInfo.Set(v.m_listUpdateSocketItemInfo);
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__nTargetItemID.SetCrypt();
		__strEquipItemlist.SetCrypt();
		__iReturnCode.SetCrypt();
		m_listUpdateSocketItemInfo.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__nTargetItemID, 1)) { return false; }
		if (!s.Write(__strEquipItemlist, 2)) { return false; }
		if (!s.Write(__iReturnCode, 3)) { return false; }
		if (!s.WriteArray<EquipSocketItemInfo>(m_listUpdateSocketItemInfo, 4)) { return false; }
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nTargetItemID, 1)) { return false; }
		if (!s.Read(__strEquipItemlist, 2)) { return false; }
		if (!s.Read(__iReturnCode, 3)) { return false; }
		if (!s.ReadArray<EquipSocketItemInfo>(m_listUpdateSocketItemInfo, 4)) { return false; }
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nTargetItemID);
		json.SetField("m2", m_strEquipItemlist);
		json.SetField("m3", m_iReturnCode);
		// Each entry writes itself into a fresh JSON object, and those objects are added in list
		// order to the array stored under m4.
		JSONObject m4 = JSONObject.arr;
		foreach (EquipSocketItemInfo i_SubClass in m_listUpdateSocketItemInfo)
		{
			JSONObject jSub = JSONObject.obj;
			i_SubClass.Write(jSub);
			m4.Add(jSub);
		}
		json.SetField("m4", m4);
	}
	
	public override void Read(JSONObject json)
	{
		m_nTargetItemID = json["m1"].l;
		m_strEquipItemlist = json["m2"].str;
		m_iReturnCode = json["m3"].i;
		// If m4 is not an array, the list is left unchanged; otherwise each OBJECT element becomes
		// a new EquipSocketItemInfo appended after whatever the list already holds.
		if (json["m4"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jArray = json["m4"];
			foreach (JSONObject jData in jArray.list)
			{
				// Non-object elements are skipped, with an error logged only when D.L is true; the
				// remaining elements still load.
				if (jData.type != JSONObject.Type.OBJECT)
				{
					if (D.L)
					{
						UnityEngine.Debug.LogError("json is not object," + jData.type);
					}
					continue;
				}
				EquipSocketItemInfo newData = new EquipSocketItemInfo();
				newData.Read(jData);
				m_listUpdateSocketItemInfo.Add(newData);
			}
		}
	}
}
