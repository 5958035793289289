/// <summary>
/// Response packet 20 answers the friend-accept request, packet 19. It carries a return code plus a
/// level and two remaining-time counts, all as ints under tags 1 to 4 and JSON keys "m1" to "m4".
/// ReturnCode() exposes the code, and -1 is the named database failure.
/// </summary>
public class FishingResFriendAccept : BProtocolBase
{
	public const int ReturnCode_Fail_DB = -1;

	BCryptInt __iReturnCode;
	BCryptInt __iLevel;
	BCryptInt __iLeftLoginTime;
	BCryptInt __iLeftEnergySendTime;
	
	public FishingResFriendAccept()
	{
		__iReturnCode = new BCryptInt();
		__iLevel = new BCryptInt();
		__iLeftLoginTime = new BCryptInt();
		__iLeftEnergySendTime = new BCryptInt();
	}

	public static ushort PACKET_ID { get { return 20; } }

	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public int m_iLevel { get { return __iLevel.val; } set { __iLevel.val = value; } }
	public int m_iLeftLoginTime { get { return __iLeftLoginTime.val; } set { __iLeftLoginTime.val = value; } }
	public int m_iLeftEnergySendTime { get { return __iLeftEnergySendTime.val; } set { __iLeftEnergySendTime.val = value; } }
	
	
	public override ushort PacketID() { return PACKET_ID; }

	/// <summary>
	/// Exposes m_iReturnCode through the base-class method, so a handler can test for -1 without
	/// knowing this type's fields.
	/// </summary>
	public override int ReturnCode() { return m_iReturnCode; }
	
	public void Set(FishingResFriendAccept v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__iLevel.val = v.m_iLevel;
		__iLeftLoginTime.val = v.m_iLeftLoginTime;
		__iLeftEnergySendTime.val = v.m_iLeftEnergySendTime;
		
		// Crypt mode is reapplied over the freshly copied values only when this object already has
		// it on.
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__iLevel.SetCrypt();
		__iLeftLoginTime.SetCrypt();
		__iLeftEnergySendTime.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		// Fields are written in tag order 1 to 4, and writing stops at the first failing call,
		// which returns false.
		if (!s.Write(__iReturnCode, 1)) { return false; }
		if (!s.Write(__iLevel, 2)) { return false; }
		if (!s.Write(__iLeftLoginTime, 3)) { return false; }
		if (!s.Write(__iLeftEnergySendTime, 4)) { return false; }
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		// A false result may leave some fields updated and others holding old values, because
		// earlier reads are not undone.
		if (!s.Read(__iReturnCode, 1)) { return false; }
		if (!s.Read(__iLevel, 2)) { return false; }
		if (!s.Read(__iLeftLoginTime, 3)) { return false; }
		if (!s.Read(__iLeftEnergySendTime, 4)) { return false; }
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_iLevel);
		json.SetField("m3", m_iLeftLoginTime);
		json.SetField("m4", m_iLeftEnergySendTime);
	}
	
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		m_iLevel = json["m2"].i;
		m_iLeftLoginTime = json["m3"].i;
		m_iLeftEnergySendTime = json["m4"].i;
	}
}
