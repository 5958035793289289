/// <summary>
/// Defines a request with id 86 and its response with id 87. The request carries a candidate hub
/// UID, two flags and a JSON object, m_jsonHiveGTP; the response returns a code plus candidate
/// gold, cash and level. The three scalar request fields travel in the binary stream under tags 1
/// to 3, while m_jsonHiveGTP appears only in the JSON form under key m4. The response leaves tag
/// and key 2 unused and uses 1, 3, 4 and 5. In both classes, Set copies another instance and then
/// calls SetCrypt when IsCrypt is true.
/// </summary>
public class FishingReqGTP : BProtocolBase
{
    /// <summary>
    /// Held in a 64-bit wrapper, and the JSON reader takes it with .l to match its long type.
    /// </summary>
    private BCryptInt64 __nCandidateHubUID;
    public long m_nCandidateHubUID
    {
        get { return __nCandidateHubUID.val; }
        set { __nCandidateHubUID.val = value; }
    }
    private BCryptBool __bOverwrite;
    public bool m_bOverwrite
    {
        get { return __bOverwrite.val; }
        set { __bOverwrite.val = value; }
    }
    private BCryptBool __bUseOld;
    public bool m_bUseOld
    {
        get { return __bUseOld.val; }
        set { __bUseOld.val = value; }
    }
    private JSONObject __jsonHiveGTP;
    /// <summary>
    /// This is a public field rather than a wrapped property, and it starts as an empty JSON
    /// object; Set and Read(JSONObject) replace it instead of filling it in place.
    /// </summary>
    public JSONObject m_jsonHiveGTP = JSONObject.obj;
    public static ushort PACKET_ID
    {
        get { return 86; }
    }
    public override ushort PacketID()
    {
        return PACKET_ID;
    }
    public FishingResGTP NewRes
    {
        get { return new FishingResGTP(); }
    }
    public FishingReqGTP()
    {
        __nCandidateHubUID = new BCryptInt64();
        __bOverwrite = new BCryptBool();
        __bUseOld = new BCryptBool();
        __jsonHiveGTP = new JSONObject();
    }
    /// <summary>
    /// The JSON object is taken from v by reference rather than copied.
    /// </summary>
    private void __CopyCryptValue(FishingReqGTP v)
    {
        __nCandidateHubUID.val = v.m_nCandidateHubUID;
        __bOverwrite.val = v.m_bOverwrite;
        __bUseOld.val = v.m_bUseOld;
        __jsonHiveGTP = v.m_jsonHiveGTP;
        m_jsonHiveGTP = v.m_jsonHiveGTP;
    }
    public void Set(FishingReqGTP v)
    {
        __CopyCryptValue(v);
        if (IsCrypt == true)
            SetCrypt();
    }
    /// <summary>
    /// Processes only the three wrapped scalars after the base call; the JSON object has no wrapper
    /// and is not touched here.
    /// </summary>
    public override void SetCrypt()
    {
        base.SetCrypt();
        __nCandidateHubUID.SetCrypt();
        __bOverwrite.SetCrypt();
        __bUseOld.SetCrypt();
    }
    /// <summary>
    /// Writes tags 1, 2 and 3 and returns false at the first failure; m_jsonHiveGTP is not written
    /// here, so only Write(JSONObject) carries it.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__nCandidateHubUID, 1) == false)
            return false;
        if (s.Write(__bOverwrite, 2) == false)
            return false;
        if (s.Write(__bUseOld, 3) == false)
            return false;
        return true;
    }
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__nCandidateHubUID, 1) == false)
            return false;
        if (s.Read(__bOverwrite, 2) == false)
            return false;
        if (s.Read(__bUseOld, 3) == false)
            return false;
        return true;
    }
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_nCandidateHubUID);
        json.SetField("m2", m_bOverwrite);
        json.SetField("m3", m_bUseOld);
        json.SetField("m4", m_jsonHiveGTP);
    }
    /// <summary>
    /// Stores whatever json["m4"] returns as m_jsonHiveGTP rather than copying its fields into the
    /// existing object.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_nCandidateHubUID = json["m1"].l;
        m_bOverwrite = json["m2"].b;
        m_bUseOld = json["m3"].b;
        m_jsonHiveGTP = json["m4"];
    }
    public delegate void ResFunc(FishingResGTP res);
}
public class FishingResGTP : BProtocolBase
{
    /// <summary>
    /// These are the named failure values for m_iReturnCode. Here -2 means something different from
    /// -2 in FishingResEventReward, so a code must be read against its response type.
    /// </summary>
    public const int ReturnCode_Fail_DB = -1;
    public const int ReturnCode_Fail_AlreadyExists = -2;

    private BCryptInt __iReturnCode;
    public int m_iReturnCode
    {
        get { return __iReturnCode.val; }
        set { __iReturnCode.val = value; }
    }
    private BCryptInt __iCandidateGold;
    public int m_iCandidateGold
    {
        get { return __iCandidateGold.val; }
        set { __iCandidateGold.val = value; }
    }
    private BCryptInt __iCandidateCash;
    public int m_iCandidateCash
    {
        get { return __iCandidateCash.val; }
        set { __iCandidateCash.val = value; }
    }
    private BCryptInt __iCandidateLevel;
    public int m_iCandidateLevel
    {
        get { return __iCandidateLevel.val; }
        set { __iCandidateLevel.val = value; }
    }
    public static ushort PACKET_ID
    {
        get { return 87; }
    }
    public override ushort PacketID()
    {
        return PACKET_ID;
    }
    public override int ReturnCode()
    {
        return m_iReturnCode;
    }
    public FishingResGTP()
    {
        __iReturnCode = new BCryptInt();
        __iCandidateGold = new BCryptInt();
        __iCandidateCash = new BCryptInt();
        __iCandidateLevel = new BCryptInt();
    }
    private void __CopyCryptValue(FishingResGTP v)
    {
        __iReturnCode.val = v.m_iReturnCode;
        __iCandidateGold.val = v.m_iCandidateGold;
        __iCandidateCash.val = v.m_iCandidateCash;
        __iCandidateLevel.val = v.m_iCandidateLevel;
    }
    public void Set(FishingResGTP v)
    {
        __CopyCryptValue(v);
        if (IsCrypt == true)
            SetCrypt();
    }
    public override void SetCrypt()
    {
        base.SetCrypt();
        __iReturnCode.SetCrypt();
        __iCandidateGold.SetCrypt();
        __iCandidateCash.SetCrypt();
        __iCandidateLevel.SetCrypt();
    }
    /// <summary>
    /// Uses tags 1, 3, 4 and 5 with 2 unused, and JSON keys m1, m3, m4 and m5 follow the same
    /// numbers. Keep these numbers as they are, since Read expects the same ones in the same order.
    /// </summary>
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__iReturnCode, 1) == false)
            return false;
        if (s.Write(__iCandidateGold, 3) == false)
            return false;
        if (s.Write(__iCandidateCash, 4) == false)
            return false;
        if (s.Write(__iCandidateLevel, 5) == false)
            return false;
        return true;
    }
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__iReturnCode, 1) == false)
            return false;
        if (s.Read(__iCandidateGold, 3) == false)
            return false;
        if (s.Read(__iCandidateCash, 4) == false)
            return false;
        if (s.Read(__iCandidateLevel, 5) == false)
            return false;
        return true;
    }
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        json.SetField("m3", m_iCandidateGold);
        json.SetField("m4", m_iCandidateCash);
        json.SetField("m5", m_iCandidateLevel);
    }
    /// <summary>
    /// Reads each key with .i, mirroring Write(JSONObject); key m2 is neither written nor read.
    /// </summary>
    public override void Read(JSONObject json)
    {
        m_iReturnCode = json["m1"].i;
        m_iCandidateGold = json["m3"].i;
        m_iCandidateCash = json["m4"].i;
        m_iCandidateLevel = json["m5"].i;
    }
}
