/// <summary>
/// Defines a request carrying one action string and a response carrying one return code. The
/// request's string travels under tag 1 in the binary stream and under JSON key m1. The response
/// uses id 91, which follows the request's 90. NewRes gives a fresh FishingResCheck to hold the
/// reply, and ResFunc is the callback shape that receives it.
/// </summary>
public class FishingReqCheck : BProtocolBase
{
    private BCryptString __strAction;
    public string m_strAction
    {
        get { return __strAction.val; }
        set { __strAction.val = value; }
    }
    public static ushort PACKET_ID
    {
        get { return 90; }
    }
    public override ushort PacketID()
    {
        return PACKET_ID;
    }
    /// <summary>
    /// Builds a new response on every access, so each call yields a separate empty instance rather
    /// than a shared one.
    /// </summary>
    public FishingResCheck NewRes
    {
        get { return new FishingResCheck(); }
    }
    public FishingReqCheck()
    {
        __strAction = new BCryptString();
    }
    private void __CopyCryptValue(FishingReqCheck v)
    {
        __strAction.val = v.m_strAction;
    }
    /// <summary>
    /// Copies the action string first and calls SetCrypt only when IsCrypt is true, so the wrapper
    /// is processed with the new value.
    /// </summary>
    public void Set(FishingReqCheck v)
    {
        __CopyCryptValue(v);
        if (IsCrypt == true)
            SetCrypt();
    }
    public override void SetCrypt()
    {
        base.SetCrypt();
        __strAction.SetCrypt();
    }
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__strAction, 1) == false)
            return false;
        return true;
    }
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__strAction, 1) == false)
            return false;
        return true;
    }
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_strAction);
    }
    /// <summary>
    /// Takes the m1 value through .str, which matches the string written by Write(JSONObject).
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_strAction = json["m1"].str;
    }
    public delegate void ResFunc(FishingResCheck res);
}
public class FishingResCheck : BProtocolBase
{
    private BCryptInt __iReturnCode;
    public int m_iReturnCode
    {
        get { return __iReturnCode.val; }
        set { __iReturnCode.val = value; }
    }
    public static ushort PACKET_ID
    {
        get { return 91; }
    }
    public override ushort PacketID()
    {
        return PACKET_ID;
    }
    /// <summary>
    /// Lets code that handles BProtocolBase read the result without casting to this type.
    /// </summary>
    public override int ReturnCode()
    {
        return m_iReturnCode;
    }
    public FishingResCheck()
    {
        __iReturnCode = new BCryptInt();
    }
    private void __CopyCryptValue(FishingResCheck v)
    {
        __iReturnCode.val = v.m_iReturnCode;
    }
    public void Set(FishingResCheck v)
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
    /// <summary>
    /// Writes one field under tag 1; a false from the stream is passed straight back.
    /// </summary>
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
