
/// <summary>
/// Holds one item as a 64-bit uid, a string id and an int count, each in a wrapper reached through
/// .val. These are serialized under stream tags 1 to 3 and JSON keys m1 to m3 in that order.
/// PacketID returns 0 rather than an id of its own, and Key returns the uid.
/// </summary>
public class RewardItem : BProtocolBase
{
	private BCryptInt64  __nItemUID;
	private BCryptString __strItemID;
	private BCryptInt    __iItemCount;
	public RewardItem() : base()
	{
		__nItemUID = new BCryptInt64();
		__strItemID = new BCryptString();
		__iItemCount = new BCryptInt();
	}
	public long m_nItemUID { get { return __nItemUID.val; } set { __nItemUID.val = value; } }
	public string m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }
	public int m_iItemCount { get { return __iItemCount.val; } set { __iItemCount.val = value; } }

	public override ushort PacketID() { return 0; }
	public long Key { get { return m_nItemUID; } }
	/// <summary>
	/// Copies the three values from v, then calls SetCrypt only when IsCrypt is set, after the new
	/// values are in place.
	/// </summary>
	public void Set(RewardItem v)
	{
		__nItemUID.val = v.m_nItemUID;
		__strItemID.val = v.m_strItemID;
		__iItemCount.val = v.m_iItemCount;
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__nItemUID.SetCrypt();
		__strItemID.SetCrypt();
		__iItemCount.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__nItemUID, 1)) { return false; }
		if (!s.Write(__strItemID, 2)) { return false; }
		if (!s.Write(__iItemCount, 3)) { return false; }
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// A false from any read ends the method here, leaving fields with later tags as they were.
		if (!s.Read(__nItemUID, 1)) { return false; }
		if (!s.Read(__strItemID, 2)) { return false; }
		if (!s.Read(__iItemCount, 3)) { return false; }
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nItemUID);
		json.SetField("m2", m_strItemID);
		json.SetField("m3", m_iItemCount);
	}
	
	public override void Read(JSONObject json)
	{
		m_nItemUID = json["m1"].l;
		m_strItemID = json["m2"].str;
		m_iItemCount = json["m3"].i;
	}
}
