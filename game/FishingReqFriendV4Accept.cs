/*
 * Builds the request that carries one 64-bit friend-hub id, paired with FishingResFriendV4Accept
 * as its reply type. The id is held in a BCryptInt64 wrapper behind m_nFriendHubUID. It travels
 * either through a binary protocol stream under tag ORDER_1 or through a JSON object under key m1,
 * and a reader must use the same tag or key as the writer.
 */
using System;

public class FishingReqFriendV4Accept : BProtocolBase
{
    public static UInt16 PACKET_ID { get { return (UInt16)PROTOCOL_ID.PROTOCOL_FRIEND_V4_ACCEPT_REQ; } }
    /// <summary>
    /// Each access returns a new response object.
    /// </summary>
    public FishingResFriendV4Accept NewRes { get { return new FishingResFriendV4Accept(); } }
    public delegate void ResFunc(FishingResFriendV4Accept res);

    BCryptInt64 __nFriendHubUID;
// ----------------------------------------------------------------------------
    public FishingReqFriendV4Accept()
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
    public void Set(FishingReqFriendV4Accept v)
    {
        // Takes v's plain value rather than its wrapper, then calls SetCrypt when IsCrypt is true
        // so the copied value gets the same wrapper step as the rest of the message.
        __nFriendHubUID.val = v.m_nFriendHubUID;

        if (IsCrypt == true)
            SetCrypt();
    }
// ----------------------------------------------------------------------------
    public override void SetCrypt()
    {
        base.SetCrypt();
        __nFriendHubUID.SetCrypt();
    }
// ----------------------------------------------------------------------------
    // Net Serialize
    // ----------------------------------------------------------------------------
    public override bool Write(BProtocolStreamWrite s)
    {
        // A false from the stream is passed straight back to the caller, and Read looks for the
        // value under this same ORDER_1 tag.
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
        m_nFriendHubUID = json["m1"].l;
    }
}
