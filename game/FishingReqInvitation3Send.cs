/*
 * Request packet 198, carrying one 64-bit friend hub UID as binary tag 1 and JSON key m1, and
 * reading it back from the same places. Its reply type is FishingResInvitation3Send, packet 199,
 * one above the request ID.
 */
using UnityEngine;

public class FishingReqInvitation3Send : BProtocolBase
{
	public static ushort PACKET_ID { get { return 198; } }
	BCryptInt64 __nFriendHubUID;
	public long m_nFriendHubUID { get { return __nFriendHubUID.val; } set { __nFriendHubUID.val = value; } }
	public FishingResInvitation3Send NewRes { get { return new FishingResInvitation3Send(); } }
	public FishingReqInvitation3Send()
	{
		__nFriendHubUID = new BCryptInt64();
	}
	public override ushort PacketID() { return PACKET_ID; }
	public void Set(FishingReqInvitation3Send v)
	{
		__nFriendHubUID.val = v.m_nFriendHubUID;
		if (IsCrypt)
			SetCrypt();
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__nFriendHubUID.SetCrypt();
	}
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__nFriendHubUID, 1)) return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__nFriendHubUID, 1)) return false;
		return true;
	}
	public delegate void ResFunc(FishingResInvitation3Send res);
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nFriendHubUID);
	}
	public override void Read(JSONObject json)
	{
		// Reads through the JSONObject long accessor .l to match the long property, where 32-bit
		// fields elsewhere use .i.
		m_nFriendHubUID = json["m1"].l;
	}
}
