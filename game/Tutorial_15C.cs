/// <summary>
/// Defines an empty request with id 100 and its response with id 101, which holds only a return
/// code under tag 1 and JSON key m1. The request has no fields, so its Write and Read overrides
/// carry nothing and the packet id alone says what is asked. NewRes gives the reply object and
/// ResFunc gives the callback shape for it.
/// </summary>
public class FishingReqSyncLive : BProtocolBase
{
    public static ushort PACKET_ID
    {
        get { return 100; }
    }
    public override ushort PacketID()
    {
        return PACKET_ID;
    }
    public FishingResSyncLive NewRes
    {
        get { return new FishingResSyncLive(); }
    }
    public FishingReqSyncLive()
    {
    }
    private void __CopyCryptValue(FishingReqSyncLive v)
    {
    }
    public void Set(FishingReqSyncLive v)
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
    /// Returns true without writing, since there is no field, so this method never reports a
    /// failure.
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
    public delegate void ResFunc(FishingResSyncLive res);
}
public class FishingResSyncLive : BProtocolBase
{
    private BCryptInt __iReturnCode;
    public int m_iReturnCode
    {
        get { return __iReturnCode.val; }
        set { __iReturnCode.val = value; }
    }
    public static ushort PACKET_ID
    {
        get { return 101; }
    }
    public override ushort PacketID()
    {
        return PACKET_ID;
    }
    public override int ReturnCode()
    {
        return m_iReturnCode;
    }
    public FishingResSyncLive()
    {
        __iReturnCode = new BCryptInt();
    }
    private void __CopyCryptValue(FishingResSyncLive v)
    {
        __iReturnCode.val = v.m_iReturnCode;
    }
    /// <summary>
    /// Copies the return code, then calls SetCrypt only when IsCrypt is true, so the wrapper holds
    /// the copied value when it is processed.
    /// </summary>
    public void Set(FishingResSyncLive v)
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
    /// Reads tag 1 and passes back any false from the stream.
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
