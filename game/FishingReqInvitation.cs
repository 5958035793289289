/// <summary>
/// Defines the request and response messages for an invitation. The request (packet id 92) carries
/// three strings: a social user ID, an action and a service. The response (packet id 93) holds a
/// return code and a new-mail flag, and the request's NewRes property builds a fresh one. Each
/// value lives in a BCrypt wrapper field behind a plain property. Each message can be written to or
/// read from a binary stream, with fields tagged 1, 2, 3 in order, or JSON, under keys m1, m2, m3
/// that match those tags. Set copies another instance's values, then reruns SetCrypt when IsCrypt
/// is on.
/// </summary>
public class FishingReqInvitation : BProtocolBase
{
    public static ushort PACKET_ID { get { return 92; } }
    /// <summary>
    /// Each access creates a new, empty response object, so a caller that needs one instance must
    /// keep the returned value.
    /// </summary>
    public FishingResInvitation NewRes { get { return new FishingResInvitation(); } }

    private BCryptString __strSocialUserID;
    private BCryptString __strAction;
    private BCryptString __strService;

    public FishingReqInvitation() : base()
    {
        __strSocialUserID = new BCryptString();
        __strAction = new BCryptString();
        __strService = new BCryptString();
    }

    /// <summary>
    /// Callback signature for code that handles the matching FishingResInvitation.
    /// </summary>
    public delegate void ResFunc(FishingResInvitation res);


    public string m_strSocialUserID
    {
        get { return __strSocialUserID.val; }
        set { __strSocialUserID.val = value; }
    }

    public string m_strAction
    {
        get { return __strAction.val; }
        set { __strAction.val = value; }
    }

    public string m_strService
    {
        get { return __strService.val; }
        set { __strService.val = value; }
    }

    public override ushort PacketID() { return PACKET_ID; }

    public void Set(FishingReqInvitation v)
    {
        __strSocialUserID.val = v.m_strSocialUserID;
        __strAction.val = v.m_strAction;
        __strService.val = v.m_strService;

        // Runs only after all three values are copied, so the base and every field get SetCrypt
        // with their new values.
        if (IsCrypt == true) { SetCrypt(); }
    }

    public override void SetCrypt()
    {
        // The base runs first, then each wrapper field, and a field added to this class needs its
        // own SetCrypt call here.
        base.SetCrypt();

        __strSocialUserID.SetCrypt();
        __strAction.SetCrypt();
        __strService.SetCrypt();
    }

    public override bool Write(BProtocolStreamWrite s)
    {
        // Fields go out in tag order 1 to 3, and the first failed write returns false at once,
        // leaving later fields unwritten.
        if (false == s.Write(this.__strSocialUserID, 1)) { return false; }
        if (false == s.Write(this.__strAction, 2)) { return false; }
        if (false == s.Write(this.__strService, 3)) { return false; }

        return true;
    }

    public override bool Read(BProtocolStreamRead s)
    {
        // Uses the same tags and order as Write, and on a failure stops so fields already read
        // keep their new values while the rest keep their old ones.
        if (false == s.Read(this.__strSocialUserID, 1)) { return false; }
        if (false == s.Read(this.__strAction, 2)) { return false; }
        if (false == s.Read(this.__strService, 3)) { return false; }

        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_strSocialUserID);
        json.SetField("m2", m_strAction);
        json.SetField("m3", m_strService);
    }

    public override void Read(JSONObject json)
    {
        // Keys m1 to m3 pair with stream tags 1 to 3 and are read by direct indexing.
        m_strSocialUserID = json["m1"].str;
        m_strAction = json["m2"].str;
        m_strService = json["m3"].str;
    }
}

public class FishingResInvitation : BProtocolBase
{
    public static ushort PACKET_ID { get { return 93; } }

    private BCryptInt __iReturnCode;
    private BCryptBool __bNewMail;

    public FishingResInvitation() : base()
    {
        __iReturnCode = new BCryptInt();
        __bNewMail = new BCryptBool();
    }


    public int m_iReturnCode
    {
        get { return __iReturnCode.val; }
        set { __iReturnCode.val = value; }
    }

    public bool m_bNewMail
    {
        get { return __bNewMail.val; }
        set { __bNewMail.val = value; }
    }

    public override ushort PacketID() { return PACKET_ID; }
    /// <summary>
    /// Reports the server's result through the base-class hook, and this response names no
    /// return-code constants.
    /// </summary>
    public override int ReturnCode() { return m_iReturnCode; }

    public void Set(FishingResInvitation v)
    {
        __iReturnCode.val = v.m_iReturnCode;
        __bNewMail.val = v.m_bNewMail;

        if (IsCrypt == true) { SetCrypt(); }
    }

    public override void SetCrypt()
    {
        base.SetCrypt();

        __iReturnCode.SetCrypt();
        __bNewMail.SetCrypt();
    }

    public override bool Write(BProtocolStreamWrite s)
    {
        if (false == s.Write(this.__iReturnCode, 1)) { return false; }
        if (false == s.Write(this.__bNewMail, 2)) { return false; }

        return true;
    }

    public override bool Read(BProtocolStreamRead s)
    {
        if (false == s.Read(this.__iReturnCode, 1)) { return false; }
        if (false == s.Read(this.__bNewMail, 2)) { return false; }

        return true;
    }

    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        json.SetField("m2", m_bNewMail);
    }

    public override void Read(JSONObject json)
    {
        // Takes the integer and boolean forms of the JSON values for m1 and m2.
        m_iReturnCode = json["m1"].i;
        m_bNewMail = json["m2"].b;
    }
}
