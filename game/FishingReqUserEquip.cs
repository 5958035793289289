/*
 * Builds the request for another user's equipment: one 64-bit user id in a BCryptInt64 behind
 * m_nFriendUserUID, answered by FishingResUserEquip. Set copies the plain value and reruns
 * SetCrypt when IsCrypt is true. The id goes to a binary stream under ORDER_1 or to JSON under m1,
 * and the readers use the same tag and key.
 */
using System;

public class FishingReqUserEquip : BProtocolBase
{
    public static UInt16 PACKET_ID { get { return (UInt16)PROTOCOL_ID.PROTOCOL_GET_USER_EQUIP_REQ; } }
    /// <summary>
    /// Returns a new response object on every access, ready for Read to fill.
    /// </summary>
    public FishingResUserEquip NewRes { get { return new FishingResUserEquip(); } }
    public delegate void ResFunc(FishingResUserEquip res);

    BCryptInt64 __nFriendUserUID;
// ----------------------------------------------------------------------------
    public FishingReqUserEquip()
    {
        __nFriendUserUID = new BCryptInt64();
    }
// ----------------------------------------------------------------------------
    public Int64 m_nFriendUserUID { get { return __nFriendUserUID.val; } set { __nFriendUserUID.val = value; } }
// ----------------------------------------------------------------------------
    public override UInt16 PacketID()
    {
        return PACKET_ID;
    }
// ----------------------------------------------------------------------------
    public void Set(FishingReqUserEquip v)
    {
        __nFriendUserUID.val = v.m_nFriendUserUID;

        if (IsCrypt == true)
            SetCrypt();
    }
// ----------------------------------------------------------------------------
    public override void SetCrypt()
    {
        // The base class step runs before the id wrapper's own SetCrypt.
        base.SetCrypt();
        __nFriendUserUID.SetCrypt();
    }
// ----------------------------------------------------------------------------
    // Net Serialize
    // ----------------------------------------------------------------------------
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__nFriendUserUID, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        return true;
    }
// ----------------------------------------------------------------------------
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__nFriendUserUID, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        return true;
    }

    // ----------------------------------------------------------------------------
    public override void Write(JSONObject json)
    {
        // Stores the plain id from the property, not the wrapper; Read takes it back as a long
        // from the same key.
        json.SetField("m1", m_nFriendUserUID);
    }
    // ----------------------------------------------------------------------------
    public override void Read(JSONObject json)
    {
        m_nFriendUserUID = json["m1"].l;
    }
}
