/*
 * Holds the reply to the friend request, which carries only a return code in a BCryptInt wrapper.
 * ReturnCode exposes it to base-class code, and Set copies it and reruns SetCrypt when IsCrypt is
 * true. The stream and JSON methods move it under ORDER_1 and key m1.
 */
using System;

public class FishingResFriendV4Req : BProtocolBase
{
    public static UInt16 PACKET_ID { get { return (UInt16)PROTOCOL_ID.PROTOCOL_FRIEND_V4_RES; } }

    /// <summary>
    /// All four named outcomes are failures with negative values. The codes -1 to -3 share names
    /// and numbers with the accept reply, while -4 is ReturnCode_Fail_ItIsMe here but
    /// ReturnCode_Fail_TargetCancel there.
    /// </summary>
    public const int ReturnCode_Fail_DB = -1;
    public const int ReturnCode_Fail_Full = -2;

    public const int ReturnCode_Fail_TargetFull = -3;
    public const int ReturnCode_Fail_ItIsMe = -4;

    BCryptInt __iReturnCode;
// ----------------------------------------------------------------------------
    public FishingResFriendV4Req()
    {
        __iReturnCode = new BCryptInt();
    }
// ----------------------------------------------------------------------------
    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
// ----------------------------------------------------------------------------
    public override UInt16 PacketID()
    {
        return PACKET_ID;
    }

    // ----------------------------------------------------------------------------
    public override int ReturnCode()
    {
        return m_iReturnCode;
    }
// ----------------------------------------------------------------------------
    public void Set(FishingResFriendV4Req v)
    {
        __iReturnCode.val = v.m_iReturnCode;

        if (IsCrypt == true)
            SetCrypt();
    }
// ----------------------------------------------------------------------------
    public override void SetCrypt()
    {
        base.SetCrypt();
        // Only the return code has a wrapper, so after the base step this is the whole of the
        // cascade.
        __iReturnCode.SetCrypt();
    }
// ----------------------------------------------------------------------------
    // Net Serialize
    // ----------------------------------------------------------------------------
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__iReturnCode, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        return true;
    }
// ----------------------------------------------------------------------------
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__iReturnCode, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        return true;
    }
    // ----------------------------------------------------------------------------
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
    }
    // ----------------------------------------------------------------------------
    public override void Read(JSONObject json)
    {
        // Reads m1 as an int through .i, matching the int Write stores.
        m_iReturnCode = json["m1"].i;
    }
}
