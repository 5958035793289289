/// <summary>
/// Defines the request and response for fetching an invitation list. The request (packet id 112)
/// has no fields, and the response (packet id 113) carries only a return code. Both follow the
/// shared BProtocolBase pattern of BCrypt-wrapped fields, SetCrypt, and matching stream and JSON
/// serialization.
/// </summary>
public class FishingReqInvitationGetList : BProtocolBase
{
    public static ushort PACKET_ID { get { return 112; } }
    public FishingResInvitationGetList NewRes { get { return new FishingResInvitationGetList(); } }

    public FishingReqInvitationGetList() : base()
    {
    }

    public delegate void ResFunc(FishingResInvitationGetList res);

    public override ushort PacketID() { return PACKET_ID; }

    public void Set(FishingReqInvitationGetList v)
    {

        // With nothing to copy, Set only makes the base SetCrypt run when IsCrypt is on, like
        // other messages.
        if (IsCrypt == true) { SetCrypt(); }
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

    }

    /// <summary>
    /// With no fields, the request writes nothing and always returns true, and Read likewise
    /// consumes nothing.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {

        return true;
    }

    public override bool Read(BProtocolStreamRead s)
    {

        return true;
    }

    public override void Write(JSONObject json)
    {
    }

    public override void Read(JSONObject json)
    {
    }
}

public class FishingResInvitationGetList : BProtocolBase
{
    public static ushort PACKET_ID { get { return 113; } }

    /// <summary>
    /// The one named return code, -1 for a database failure, and this class defines no other
    /// values.
    /// </summary>
    public const int ReturnCode_Fail_DB = -1;

    private BCryptInt __iReturnCode;

    public FishingResInvitationGetList() : base()
    {
        __iReturnCode = new BCryptInt();
    }


    public int m_iReturnCode
    {
        get { return __iReturnCode.val; }
        set { __iReturnCode.val = value; }
    }

    public override ushort PacketID() { return PACKET_ID; }
    public override int ReturnCode() { return m_iReturnCode; }

    public void Set(FishingResInvitationGetList v)
    {
        __iReturnCode.val = v.m_iReturnCode;

        if (IsCrypt == true) { SetCrypt(); }
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

        __iReturnCode.SetCrypt();
    }

    public override bool Write(BProtocolStreamWrite s)
    {
        // The lone return code uses tag 1, the same number as its JSON key m1.
        if (false == s.Write(this.__iReturnCode, 1)) { return false; }

        return true;
    }

    public override bool Read(BProtocolStreamRead s)
    {
        if (false == s.Read(this.__iReturnCode, 1)) { return false; }

        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
    }

    public override void Read(JSONObject json)
    {
        m_iReturnCode = json["m1"].i;
    }
}
