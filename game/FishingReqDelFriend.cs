/// <summary>
/// Request packet 29 carries one friend hub UID. NewRes builds the matching response, packet 30,
/// and ResFunc is the callback type that takes it. The UID travels under tag 1 in the stream and
/// key "m1" in JSON.
/// </summary>
public class FishingReqDelFriend : BProtocolBase
{
	BCryptInt64 __nFriendHubUID;
	public FishingReqDelFriend()
	{
		__nFriendHubUID = new BCryptInt64();
	}

	public static ushort PACKET_ID { get { return 29; } }

	public FishingResDelFriend NewRes { get { return new FishingResDelFriend(); } }

	public long m_nFriendHubUID { get { return __nFriendHubUID.val; } set { __nFriendHubUID.val = value; } }
	
	
	public override ushort PacketID() { return PACKET_ID; }

	public delegate void ResFunc (FishingResDelFriend res);
	
	public void Set(FishingReqDelFriend v)
	{
		__nFriendHubUID.val = v.m_nFriendHubUID;
		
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
		// This tag and the one Read uses must stay equal; the JSON key "m1" mirrors the same
		// number.
		if (!s.Write(__nFriendHubUID, 1)) { return false; }
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nFriendHubUID, 1)) { return false; }
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_nFriendHubUID);
	}
	
	public override void Read(JSONObject json)
	{
		m_nFriendHubUID = json["m1"].l;
	}
}
