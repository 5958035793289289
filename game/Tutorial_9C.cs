/// <summary>
/// Defines an empty request with id 88 and its response with id 89, which returns only a code and
/// names -1 as ReturnCode_Fail_DB. The request writes and reads nothing, so sending it conveys only
/// the packet id. NewRes builds a fresh response that receives the reply through a ResFunc
/// callback.
/// </summary>
public class FishingReqGameReset : BProtocolBase
{
    public static ushort PACKET_ID
    {
        get { return 88; }
    }
    public override ushort PacketID()
    {
        return PACKET_ID;
    }
    public FishingResGameReset NewRes
    {
        get { return new FishingResGameReset(); }
    }
    public FishingReqGameReset()
    {
    }
    private void __CopyCryptValue(FishingReqGameReset v)
    {
    }
    public void Set(FishingReqGameReset v)
    {
        __CopyCryptValue(v);
        if (IsCrypt == true)
            SetCrypt();
    }
    public override void SetCrypt()
    {
        base.SetCrypt();
    }
    /// <summary>
    /// Has no payload, so this returns true and leaves the stream untouched.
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
    public delegate void ResFunc(FishingResGameReset res);
}
public class FishingResGameReset : BProtocolBase
{
    /// <summary>
    /// This is the only named failure value for this response; other codes have no named meaning in
    /// this class.
    /// </summary>
    public const int ReturnCode_Fail_DB = -1;

    private BCryptInt __iReturnCode;
    public int m_iReturnCode
    {
        get { return __iReturnCode.val; }
        set { __iReturnCode.val = value; }
    }
    public static ushort PACKET_ID
    {
        get { return 89; }
    }
    public override ushort PacketID()
    {
        return PACKET_ID;
    }
    public override int ReturnCode()
    {
        return m_iReturnCode;
    }
    public FishingResGameReset()
    {
        __iReturnCode = new BCryptInt();
    }
    private void __CopyCryptValue(FishingResGameReset v)
    {
        __iReturnCode.val = v.m_iReturnCode;
    }
    /// <summary>
    /// Copies the code, then calls SetCrypt when IsCrypt is true, so the wrapper is processed with
    /// the copied value.
    /// </summary>
    public void Set(FishingResGameReset v)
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
    /// <summary>
    /// Reads the single tag 1 and passes back any false from the stream.
    /// </summary>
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
