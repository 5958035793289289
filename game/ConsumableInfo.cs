/// <summary>
/// Holds one consumable item's UID, ID string and count in wrapper fields and moves them either
/// through the tagged binary stream under tags 1 to 3 or through a JSON object whose keys "m1" to
/// "m3" reuse the same numbers. Key exposes the UID, and Set copies all three values from another
/// instance.
/// </summary>
public class ConsumableInfo : BProtocolBase
{
	BCryptInt64 __nItemUID;
	BCryptString __strItemID;
	BCryptInt __iItemCount;
	public ConsumableInfo()
	{
		__nItemUID = new BCryptInt64();
		__strItemID = new BCryptString();
		__iItemCount = new BCryptInt();
	}

	public long m_nItemUID { get { return __nItemUID.val; } set { __nItemUID.val = value; } }
	public string m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }
	public int m_iItemCount { get { return __iItemCount.val; } set { __iItemCount.val = value; } }
	
	/// <summary>
	/// Returns 0 rather than a PACKET_ID constant like the request and response types below.
	/// </summary>
	public override ushort PacketID() { return 0; }

	public long Key { get { return this.m_nItemUID; } }
	
	// copy other ConsumableInfo
	public void Set(ConsumableInfo v)
	{
		__nItemUID.val = v.m_nItemUID;
		__strItemID.val = v.m_strItemID;
		__iItemCount.val = v.m_iItemCount;
		
		// Set writes plain values straight into the wrappers, so when this object is in crypt
		// mode, SetCrypt runs again over the new contents.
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
		if (!s.Read(__nItemUID, 1)) { return false; }
		if (!s.Read(__strItemID, 2)) { return false; }
		if (!s.Read(__iItemCount, 3)) { return false; }
		return true;
	}

	public override void Write(JSONObject json) {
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
