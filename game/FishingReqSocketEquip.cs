
/// <summary>
/// Carries a request with two 64-bit item ids, a string item id and an int slot index, each held in
/// its own wrapper that the properties read and write through .val. The four values travel by two
/// routes: a numbered stream, where Write and Read use tags 1 to 4 in the same order, and a JSON
/// object whose keys m1 to m4 follow those tags. PacketID reports 136, and NewRes pairs the request
/// with FishingResSocketEquip, whose PACKET_ID is 137.
/// </summary>
public class FishingReqSocketEquip : BProtocolBase
{
	private BCryptInt64  __nSocketItemID;
	private BCryptInt64  __nTargetItemID;
	private BCryptString __strSocketItemID;
	private BCryptInt    __iSlotIndex;
	public FishingReqSocketEquip() : base()
	{
		__nSocketItemID = new BCryptInt64();
		__nTargetItemID = new BCryptInt64();
		__strSocketItemID = new BCryptString();
		__iSlotIndex = new BCryptInt();
	}
	public static ushort PACKET_ID { get { return 136; } }
	/// <summary>
	/// Builds a fresh response object on every read, so two reads never share one instance.
	/// </summary>
	public FishingResSocketEquip NewRes { get { return new FishingResSocketEquip(); } }
	public long m_nSocketItemID { get { return __nSocketItemID.val; } set { __nSocketItemID.val = value; } }
	public long m_nTargetItemID { get { return __nTargetItemID.val; } set { __nTargetItemID.val = value; } }
	public string m_strSocketItemID { get { return __strSocketItemID.val; } set { __strSocketItemID.val = value; } }
	public int m_iSlotIndex { get { return __iSlotIndex.val; } set { __iSlotIndex.val = value; } }

	public override ushort PacketID() { return PACKET_ID; }
	/// <summary>
	/// Copies all four values from v, then calls SetCrypt only when IsCrypt is set, so it runs on
	/// the values just copied in.
	/// </summary>
	public void Set(FishingReqSocketEquip v)
	{
		__nSocketItemID.val = v.m_nSocketItemID;
		__nTargetItemID.val = v.m_nTargetItemID;
		__strSocketItemID.val = v.m_strSocketItemID;
		__iSlotIndex.val = v.m_iSlotIndex;
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__nSocketItemID.SetCrypt();
		__nTargetItemID.SetCrypt();
		__strSocketItemID.SetCrypt();
		__iSlotIndex.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		// Stops at the first failing field and returns false without attempting later tags; Read
		// mirrors these tags, so a tag number changed on one side alone breaks the round trip.
		if (!s.Write(__nSocketItemID, 1)) { return false; }
		if (!s.Write(__nTargetItemID, 2)) { return false; }
		if (!s.Write(__strSocketItemID, 3)) { return false; }
		if (!s.Write(__iSlotIndex, 4)) { return false; }
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nSocketItemID, 1)) { return false; }
		if (!s.Read(__nTargetItemID, 2)) { return false; }
		if (!s.Read(__strSocketItemID, 3)) { return false; }
		if (!s.Read(__iSlotIndex, 4)) { return false; }
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nSocketItemID);
		json.SetField("m2", m_nTargetItemID);
		json.SetField("m3", m_strSocketItemID);
		json.SetField("m4", m_iSlotIndex);
	}
	
	public override void Read(JSONObject json)
	{
		m_nSocketItemID = json["m1"].l;
		m_nTargetItemID = json["m2"].l;
		m_strSocketItemID = json["m3"].str;
		m_iSlotIndex = json["m4"].i;
	}
	public delegate void ResFunc(FishingResSocketEquip res);
}
