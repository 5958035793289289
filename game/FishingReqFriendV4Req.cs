/*
 * Builds the request that sends one 64-bit friend-hub id and expects a FishingResFriendV4Req back.
 * It has the same shape as the accept request: a BCryptInt64 behind m_nFriendHubUID, stream tag
 * ORDER_1 and JSON key m1. Only PACKET_ID and the reply type tell the two apart on the way out.
 */
using System;

public class FishingReqFriendV4Req : BProtocolBase
{
    public static UInt16 PACKET_ID { get { return (UInt16)PROTOCOL_ID.PROTOCOL_FRIEND_V4_REQ; } }
    public FishingResFriendV4Req NewRes { get { return new FishingResFriendV4Req(); } }
    public delegate void ResFunc(FishingResFriendV4Req res);

    BCryptInt64 __nFriendHubUID;
// ----------------------------------------------------------------------------
    public FishingReqFriendV4Req()
    {
        __nFriendHubUID = new BCryptInt64();
    }
// ----------------------------------------------------------------------------
    public Int64 m_nFriendHubUID { get { return __nFriendHubUID.val; } set { __nFriendHubUID.val = value; } }
// ----------------------------------------------------------------------------
    public override UInt16 PacketID()
    {
        return PACKET_ID;
    }
// ----------------------------------------------------------------------------
    public void Set(FishingReqFriendV4Req v)
    {
        __nFriendHubUID.val = v.m_nFriendHubUID;

        // SetCrypt runs only when this request already has IsCrypt set; otherwise the copied id
        // stays as it was assigned through val.
        if (IsCrypt == true)
            SetCrypt();
    }
// ----------------------------------------------------------------------------
    public override void SetCrypt()
    {
        // The base part is handled first, then the one wrapped field; a field added to this class
        // needs its own SetCrypt call here or it is skipped.
        base.SetCrypt();
        __nFriendHubUID.SetCrypt();
    }
// ----------------------------------------------------------------------------
    // Net Serialize
    // ----------------------------------------------------------------------------
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__nFriendHubUID, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        return true;
    }
// ----------------------------------------------------------------------------
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__nFriendHubUID, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        return true;
    }

    // ----------------------------------------------------------------------------
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_nFriendHubUID);
    }
    // ----------------------------------------------------------------------------
    public override void Read(JSONObject json)
    {
        // Reads key m1 as a long; it must match the key Write uses.
        m_nFriendHubUID = json["m1"].l;
    }
}
