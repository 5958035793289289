/*
 * Reply packet 167 answers FishingReqSetMainPearl. It carries a return code and the 64-bit main
 * socket item UID, under binary tags 1 and 2 and JSON keys "m1" and "m2". ReturnCode() exposes
 * m_iReturnCode to code that sees only the BProtocolBase type.
 */
using UnityEngine;

public class FishingResSetMainPearl : BProtocolBase {
	BCryptInt		__iReturnCode;
	BCryptInt64		__nMainSocketItemUID;

	/// <summary>
	/// The two failure codes are negative; the return code field accepts any int, and these
	/// constants name only these two values.
	/// </summary>
	public const int ReturnCode_Fail_DB		= -1;
	public const int ReturnCode_Fail_NotYet	= -2;

	public FishingResSetMainPearl() : base () {
		__iReturnCode = new BCryptInt();
		__nMainSocketItemUID = new BCryptInt64();
	}

	public static ushort PACKET_ID
	{
		get
		{
			return 167;
		}
	}

	public int m_iReturnCode
	{
		get { return __iReturnCode.val; }
		set { __iReturnCode.val = value; }
	}

	public long m_nMainSocketItemUID
	{
		get { return __nMainSocketItemUID.val; }
		set { __nMainSocketItemUID.val = value; }
	}

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	/// <summary>
	/// The return code and UID are copied first, and SetCrypt is rerun afterward when IsCrypt is
	/// set.
	/// </summary>
	public void Set(FishingResSetMainPearl v) {
		__iReturnCode.val = v.m_iReturnCode;
		__nMainSocketItemUID.val = v.m_nMainSocketItemUID;
		if(IsCrypt) {
			SetCrypt();
		}
	}

	public override void SetCrypt() {
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__nMainSocketItemUID.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s) {
		if(!s.Write(__iReturnCode, 1)) return false;
		if(!s.Write(__nMainSocketItemUID, 2)) return false;
		return true;
	}

	public override bool Read(BProtocolStreamRead s) {
		if(!s.Read(__iReturnCode, 1)) return false;
		if(!s.Read(__nMainSocketItemUID, 2)) return false;
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_nMainSocketItemUID);

	}

	public override void Read(JSONObject json) {
		m_iReturnCode = json["m1"].i;
		m_nMainSocketItemUID = json["m2"].l;
	}
}
