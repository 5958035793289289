/// <summary>
/// Request packet 19 carries the hub UID of a friend. NewRes gives a fresh response object, packet
/// 20, and ResFunc is the callback type for it.
/// </summary>
public class FishingReqFriendAccept : BProtocolBase
{
	BCryptInt64 __nFriendHubUID;
	public FishingReqFriendAccept()
	{
		__nFriendHubUID = new BCryptInt64();
	}

	public static ushort PACKET_ID { get { return 19; } }

	public FishingResFriendAccept NewRes { get { return new FishingResFriendAccept(); } }

	public long m_nFriendHubUID { get { return __nFriendHubUID.val; } set { __nFriendHubUID.val = value; } }
	
	
	public override ushort PacketID() { return PACKET_ID; }

	public delegate void ResFunc (FishingResFriendAccept res);
	
	public void Set(FishingReqFriendAccept v)
	{
		__nFriendHubUID.val = v.m_nFriendHubUID;
		
		// Crypt mode is reapplied over the raw copy only when it is already on.
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__nFriendHubUID.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		// The UID uses tag 2, not 1. Read must use the same tag, and the JSON key "m2" follows it.
		if (!s.Write(__nFriendHubUID, 2)) { return false; }
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nFriendHubUID, 2)) { return false; }
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m2", m_nFriendHubUID);
	}
	
	public override void Read(JSONObject json)
	{
		m_nFriendHubUID = json["m2"].l;
	}
}
