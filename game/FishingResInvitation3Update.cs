/*
 * Response packet 197 to FishingReqInvitation3Update. It holds a single return code that moves
 * through binary tag 1 and JSON key m1 and is reported by the ReturnCode override.
 */
using UnityEngine;

public class FishingResInvitation3Update : BProtocolBase
{
	/// <summary>
	/// Names -1 as a failure code; the class only stores and returns the value and never checks it.
	/// </summary>
	public const int ReturnCode_Fail_DB = -1;
	public static ushort PACKET_ID { get { return 197; } }
	BCryptInt __iReturnCode;
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public FishingResInvitation3Update()
	{
		__iReturnCode = new BCryptInt();
	}
	public override ushort PacketID() { return PACKET_ID; }
	public override int ReturnCode() { return m_iReturnCode; }
	public void Set(FishingResInvitation3Update v)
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
