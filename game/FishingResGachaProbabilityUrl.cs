/*
 * Response packet 193 to FishingReqGachaProbabilityUrl. It holds only a return code at tag 1 and
 * key m1, and the ReturnCode override hands that code to callers holding it as a BProtocolBase.
 */
using UnityEngine;

public class FishingResGachaProbabilityUrl : BProtocolBase
{
	/// <summary>
	/// This is the only code given a name here; any other value passes through ReturnCode
	/// unchanged.
	/// </summary>
	public const int ReturnCode_Fail_DB = -1;
	public static ushort PACKET_ID { get { return 193; } }
	BCryptInt __iReturnCode;
	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public FishingResGachaProbabilityUrl()
	{
		__iReturnCode = new BCryptInt();
	}
	public override ushort PacketID() { return PACKET_ID; }
	public override int ReturnCode() { return m_iReturnCode; }
	public void Set(FishingResGachaProbabilityUrl v)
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
