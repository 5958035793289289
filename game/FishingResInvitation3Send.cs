/*
 * Response packet 199 to FishingReqInvitation3Send. Its one field is a return code (tag 1, key
 * m1), exposed through the ReturnCode override. Unlike the other two single-field responses here,
 * it defines no ReturnCode_Fail_DB constant, so no code it returns has a name in this class.
 */
using UnityEngine;

public class FishingResInvitation3Send : BProtocolBase
{
	public static ushort PACKET_ID { get { return 199; } }
	BCryptInt __iReturnCode;
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public FishingResInvitation3Send()
	{
		__iReturnCode = new BCryptInt();
	}
	public override ushort PacketID() { return PACKET_ID; }
	public override int ReturnCode() { return m_iReturnCode; }
	public void Set(FishingResInvitation3Send v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		if (IsCrypt)
			SetCrypt();
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
	}
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode, 1)) return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1)) return false;
		return true;
	}
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
	}
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
	}
}
