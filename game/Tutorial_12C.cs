/// <summary>
/// Pairs a request carrying one string, m_strFriendHubUIDS, with a response holding only a return
/// code. The request's field uses tag 2 and JSON key m2, while the response's field uses tag 1 and
/// key m1. The ids are 94 for the request and 95 for the response. NewRes supplies a fresh response
/// instance, and ResFunc is the delegate type a caller passes to receive it.
/// </summary>
public class FishingReqSendEnergy : BProtocolBase
{
    private BCryptString __strFriendHubUIDS;
    public string m_strFriendHubUIDS
    {
        get { return __strFriendHubUIDS.val; }
        set { __strFriendHubUIDS.val = value; }
    }

    public static ushort PACKET_ID
    {
        get { return 94; }
    }
    public override ushort PacketID()
    {
        return PACKET_ID;
    }
    public FishingResSendEnergy NewRes
    {
        get { return new FishingResSendEnergy(); }
    }
    public FishingReqSendEnergy()
    {
        __strFriendHubUIDS = new BCryptString();
    }
    private void __CopyCryptValue(FishingReqSendEnergy v)
    {
        __strFriendHubUIDS.val = v.m_strFriendHubUIDS;
    }
    /// <summary>
    /// Copies the string and then calls SetCrypt only if IsCrypt is true, so the wrapper is
    /// processed with the copied value.
    /// </summary>
    public void Set(FishingReqSendEnergy v)
    {
        __CopyCryptValue(v);
        if (IsCrypt == true)
            SetCrypt();
    }
    public override void SetCrypt()
    {
        base.SetCrypt();
        __strFriendHubUIDS.SetCrypt();
    }
    /// <summary>
    /// This request uses tag 2 and has no tag 1. The number must match the reading side, so it
    /// cannot be renumbered to 1 to line up with the response.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__strFriendHubUIDS, 2) == false)
            return false;
        return true;
    }
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__strFriendHubUIDS, 2) == false)
            return false;
        return true;
    }
    public override void Write(JSONObject json)
    {
        json.SetField("m2", m_strFriendHubUIDS);
    }
    /// <summary>
    /// Reads key m2 as a string, the same key that Write(JSONObject) sets, so the two JSON methods
    /// stay symmetric.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_strFriendHubUIDS = json["m2"].str;
    }
    public delegate void ResFunc(FishingResSendEnergy res);
}
public class FishingResSendEnergy : BProtocolBase
{
    private BCryptInt __iReturnCode;
    public int m_iReturnCode
    {
        get { return __iReturnCode.val; }
        set { __iReturnCode.val = value; }
    }
    public static ushort PACKET_ID
    {
        get { return 95; }
    }
    public override ushort PacketID()
    {
        return PACKET_ID;
    }
    /// <summary>
    /// Returns the wrapped return code so generic response code can test the outcome.
    /// </summary>
    public override int ReturnCode()
    {
        return m_iReturnCode;
    }
    public FishingResSendEnergy()
    {
        __iReturnCode = new BCryptInt();
    }
    private void __CopyCryptValue(FishingResSendEnergy v)
    {
        __iReturnCode.val = v.m_iReturnCode;
    }
    public void Set(FishingResSendEnergy v)
    {
        __CopyCryptValue(v);
        if (IsCrypt == true)
            SetCrypt();
    }
    public override void SetCrypt()
    {
        base.SetCrypt();
        __iReturnCode.SetCrypt();
    }
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__iReturnCode, 1) == false)
            return false;
        return true;
    }
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__iReturnCode, 1) == false)
            return false;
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
