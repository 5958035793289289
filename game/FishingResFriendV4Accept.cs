/*
 * Holds the reply to the friend accept request: a return code, two remaining-time counters, a
 * point value, a nested EquipSocketItemInfo and a guild name. The five scalar fields sit in
 * BCryptInt or BCryptString wrappers behind properties. The nested pearl object is created once
 * and only exposed, and it is changed through its own Set. Write and Read walk the six fields in a
 * fixed order, tags ORDER_1 to ORDER_6 on the stream and keys m1 to m6 in JSON, and both sides
 * must keep that order. SetCrypt cascades from the base to every field, including the nested
 * object.
 */
using System;

public class FishingResFriendV4Accept : BProtocolBase
{
    public static UInt16 PACKET_ID { get { return (UInt16)PROTOCOL_ID.PROTOCOL_FRIEND_V4_ACCEPT_RES; } }

    /// <summary>
    /// Failure codes for this reply are negative. Here -4 is ReturnCode_Fail_TargetCancel, while
    /// the friend request reply uses -4 for ReturnCode_Fail_ItIsMe, so codes must be read against
    /// the reply type.
    /// </summary>
    public const int ReturnCode_Fail_DB = -1;
    public const int ReturnCode_Fail_Full = -2;

    public const int ReturnCode_Fail_TargetFull = -3;
    public const int ReturnCode_Fail_TargetCancel = -4;

    BCryptInt __iReturnCode;
    BCryptInt __iLeftTimeSend;
    BCryptInt __iLeftTimeLastRentalPearl;
    BCryptInt __iPoint;
    EquipSocketItemInfo __mainPearl;
    BCryptString __strGuildName;
// ----------------------------------------------------------------------------
    public FishingResFriendV4Accept()
    {
        __iReturnCode = new BCryptInt();
        __iLeftTimeSend = new BCryptInt();
        __iLeftTimeLastRentalPearl = new BCryptInt();
        __iPoint = new BCryptInt();
        __mainPearl = new EquipSocketItemInfo();
        __strGuildName = new BCryptString();
    }
// ----------------------------------------------------------------------------
    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
    public int m_iLeftTimeSend { get { return __iLeftTimeSend.val; } set { __iLeftTimeSend.val = value; } }
    public int m_iLeftTimeLastRentalPearl { get { return __iLeftTimeLastRentalPearl.val; } set { __iLeftTimeLastRentalPearl.val = value; } }
    public int m_iPoint { get { return __iPoint.val; } set { __iPoint.val = value; } }
    public EquipSocketItemInfo m_mainPearl { get { return __mainPearl; } }
    public string m_strGuildName { get { return __strGuildName.val; } set { __strGuildName.val = value; } }
// ----------------------------------------------------------------------------
    public override UInt16 PacketID()
    {
        return PACKET_ID;
    }
    // ----------------------------------------------------------------------------
    public override int ReturnCode()
    {
        // Lets code holding only a BProtocolBase read the result code.
        return m_iReturnCode;
    }
// ----------------------------------------------------------------------------
    public void Set(FishingResFriendV4Accept v)
    {
        __iReturnCode.val = v.m_iReturnCode;
        __iLeftTimeSend.val = v.m_iLeftTimeSend;
        __iLeftTimeLastRentalPearl.val = v.m_iLeftTimeLastRentalPearl;
        __iPoint.val = v.m_iPoint;
        // The nested pearl is filled through its own Set instead of being swapped for v's object,
        // so other references to m_mainPearl stay on this instance.
        __mainPearl.Set(v.m_mainPearl);
        __strGuildName.val = v.m_strGuildName;

        if (IsCrypt == true)
            SetCrypt();
    }
    /// <summary>
    /// The only way to load the pearl's contents from outside, since the property has no setter.
    /// </summary>
    public void m_mainPearl_Set(EquipSocketItemInfo v) { __mainPearl.Set(v); }
// ----------------------------------------------------------------------------
    public override void SetCrypt()
    {
        base.SetCrypt();
        __iReturnCode.SetCrypt();
        __iLeftTimeSend.SetCrypt();
        __iLeftTimeLastRentalPearl.SetCrypt();
        __iPoint.SetCrypt();
        __mainPearl.SetCrypt();
        __strGuildName.SetCrypt();
    }
// ----------------------------------------------------------------------------
    // Net Serialize
    // ----------------------------------------------------------------------------
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__iReturnCode, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        if (s.Write(__iLeftTimeSend, (byte)FISHING_RECORD_ORDER.ORDER_2) == false) return false;
        if (s.Write(__iLeftTimeLastRentalPearl, (byte)FISHING_RECORD_ORDER.ORDER_3) == false) return false;
        if (s.Write(__iPoint, (byte)FISHING_RECORD_ORDER.ORDER_4) == false) return false;
        // The nested object is written as a class record under ORDER_5, between the point value
        // and the guild name.
        if (s.WriteClass(m_mainPearl, (byte)FISHING_RECORD_ORDER.ORDER_5) == false) return false;
        if (s.Write(__strGuildName, (byte)FISHING_RECORD_ORDER.ORDER_6) == false) return false;
        return true;
    }
// ----------------------------------------------------------------------------
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__iReturnCode, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        if (s.Read(__iLeftTimeSend, (byte)FISHING_RECORD_ORDER.ORDER_2) == false) return false;
        if (s.Read(__iLeftTimeLastRentalPearl, (byte)FISHING_RECORD_ORDER.ORDER_3) == false) return false;
        if (s.Read(__iPoint, (byte)FISHING_RECORD_ORDER.ORDER_4) == false) return false;
        // A failure at any tag stops reading there, leaving the later fields with the values they
        // had.
        if (s.ReadClass(m_mainPearl, (byte)FISHING_RECORD_ORDER.ORDER_5) == false) return false;
        if (s.Read(__strGuildName, (byte)FISHING_RECORD_ORDER.ORDER_6) == false) return false;
        return true;
    }

    // ----------------------------------------------------------------------------
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        json.SetField("m2", m_iLeftTimeSend);
        json.SetField("m3", m_iLeftTimeLastRentalPearl);
        json.SetField("m4", m_iPoint);
        // The pearl becomes a nested JSON object under m5 rather than a flat field.
        JSONObject jsonmainPearl = JSONObject.obj;
        m_mainPearl.Write(jsonmainPearl);
        json.SetField("m5", jsonmainPearl);
        json.SetField("m6", m_strGuildName);
    }
    // ----------------------------------------------------------------------------
    public override void Read(JSONObject json)
    {
        m_iReturnCode = json["m1"].i;
        m_iLeftTimeSend = json["m2"].i;
        m_iLeftTimeLastRentalPearl = json["m3"].i;
        m_iPoint = json["m4"].i;
        // Reads m5 into the existing pearl object, keeping the same instance as after
        // construction.
        m_mainPearl.Read(json["m5"]);
        m_strGuildName = json["m6"].str;
    }
}
