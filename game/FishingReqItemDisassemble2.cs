/*
 * Request packet 194, naming one item by a 64-bit UID (tag 1, key m1) and an item ID string (tag
 * 2, key m2). Its reply is FishingResItemDisassemble2, packet 195, and both formats keep the UID
 * ahead of the string.
 */
using UnityEngine;

public class FishingReqItemDisassemble2 : BProtocolBase
{
	public static ushort PACKET_ID { get { return 194; } }
	BCryptInt64 __nItemUID;
	public long m_nItemUID { get { return __nItemUID.val; } set { __nItemUID.val = value; } }
	BCryptString __strItemID;
	public string m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }
	public FishingResItemDisassemble2 NewRes { get { return new FishingResItemDisassemble2(); } }
	public FishingReqItemDisassemble2()
	{
		__nItemUID = new BCryptInt64();
		__strItemID = new BCryptString();
	}
	public override ushort PacketID() { return PACKET_ID; }
	public void Set(FishingReqItemDisassemble2 v)
	{
		__nItemUID.val = v.m_nItemUID;
		__strItemID.val = v.m_strItemID;
		if (IsCrypt)
			SetCrypt();
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__nItemUID.SetCrypt();
		__strItemID.SetCrypt();
	}
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__nItemUID, 1)) return false;
		if (!s.Write(__strItemID, 2)) return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nItemUID, 1)) return false;
		if (!s.Read(__strItemID, 2)) return false;
		return true;
	}
	public delegate void ResFunc(FishingResItemDisassemble2 res);
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nItemUID);
		json.SetField("m2", m_strItemID);
	}
	public override void Read(JSONObject json)
	{
		// The UID is read with the long accessor .l, so values outside the 32-bit range keep their
		// full width.
		m_nItemUID = json["m1"].l;
		m_strItemID = json["m2"].str;
	}
}
