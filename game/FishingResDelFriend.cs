/// <summary>
/// Response packet 30 answers the delete-friend request, packet 29. It carries only a return code,
/// under tag 1 and JSON key "m1". The one constant names the -1 value.
/// </summary>
public class FishingResDelFriend : BProtocolBase
{
	public const int ReturnCode_Fail_DB = -1;

	BCryptInt __iReturnCode;
	
	public FishingResDelFriend()
	{
		__iReturnCode = new BCryptInt();
	}

	public static ushort PACKET_ID { get { return 30; } }

	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	
	
	public override ushort PacketID() { return PACKET_ID; }

	/// <summary>
	/// Exposes m_iReturnCode through the base-class method; a value of -1 matches
	/// ReturnCode_Fail_DB.
	/// </summary>
	public override int ReturnCode() { return m_iReturnCode; }
	
	public void Set(FishingResDelFriend v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode, 1)) { return false; }
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1)) { return false; }
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
	}
	
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
	}
}
