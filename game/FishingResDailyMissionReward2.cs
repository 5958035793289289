/// <summary>
/// Reply to the daily mission reward request. It holds a return code, amounts of cash, gold and
/// energy, a new-mail flag, the success count and event day, and seven numbered progress values
/// with seven matching reward flags. Each value sits in a BCrypt wrapper behind a plain property.
/// Set copies from another reply, and SetCrypt covers the base part and every wrapper. The binary
/// stream and the JSON use the same numbering, with tags 1 to 4 and then 12 to 28, and keys formed
/// as m plus the tag.
/// </summary>
public class
FishingResDailyMissionReward2 : BProtocolBase
{
    // var
    private BCryptInt     __iReturnCode;
    /// <summary>
    /// The three added amounts are ints and go out under tags 2, 3 and 4, right after the return
    /// code.
    /// </summary>
    private BCryptInt     __iAddCash;
    private BCryptInt     __iAddGold;
    private BCryptInt     __iAddEnergy;
    /// <summary>
    /// The mail flag is the first field after the gap in the tag numbers, under tag 12 and key m12.
    /// </summary>
    private BCryptBool    __bNewMail;
    private BCryptInt     __iSuccessCnt;
    private BCryptInt     __iEventDay;
    /// <summary>
    /// The seven progress values use consecutive tags 15 to 21: m_iProgress1 is tag 15, and
    /// m_iProgress7 is 15 + 6 = 21.
    /// </summary>
    private BCryptInt     __iProgress1;
    private BCryptInt     __iProgress2;
    private BCryptInt     __iProgress3;
    private BCryptInt     __iProgress4;
    private BCryptInt     __iProgress5;
    private BCryptInt     __iProgress6;
    private BCryptInt     __iProgress7;
    /// <summary>
    /// The seven reward flags follow at tags 22 to 28, so reward N is seven tags after progress N;
    /// for example, m_iProgress3 is tag 17 and m_bReward3 is tag 24.
    /// </summary>
    private BCryptBool    __bReward1;
    private BCryptBool    __bReward2;
    private BCryptBool    __bReward3;
    private BCryptBool    __bReward4;
    private BCryptBool    __bReward5;
    private BCryptBool    __bReward6;
    private BCryptBool    __bReward7;


    // default
    public FishingResDailyMissionReward2()
    {
        // The constructor creates every one of the 21 wrappers, so no property getter or coding
        // method meets a null field.
        __iReturnCode   = new BCryptInt();
        __iAddCash      = new BCryptInt();
        __iAddGold      = new BCryptInt();
        __iAddEnergy    = new BCryptInt();
        __bNewMail      = new BCryptBool();
        __iSuccessCnt   = new BCryptInt();
        __iEventDay     = new BCryptInt();
        __iProgress1    = new BCryptInt();
        __iProgress2    = new BCryptInt();
        __iProgress3    = new BCryptInt();
        __iProgress4    = new BCryptInt();
        __iProgress5    = new BCryptInt();
        __iProgress6    = new BCryptInt();
        __iProgress7    = new BCryptInt();
        __bReward1      = new BCryptBool();
        __bReward2      = new BCryptBool();
        __bReward3      = new BCryptBool();
        __bReward4      = new BCryptBool();
        __bReward5      = new BCryptBool();
        __bReward6      = new BCryptBool();
        __bReward7      = new BCryptBool();
    }


    /// <summary>
    /// The return code also backs ReturnCode() below; it is the first value on the stream and the
    /// first key in JSON.
    /// </summary>
    public int       m_iReturnCode
    {
        get { return __iReturnCode.val; }
        set { __iReturnCode.val = value; }
    }

    public int       m_iAddCash
    {
        get { return __iAddCash.val; }
        set { __iAddCash.val = value; }
    }

    public int       m_iAddGold
    {
        get { return __iAddGold.val; }
        set { __iAddGold.val = value; }
    }

    public int       m_iAddEnergy
    {
        get { return __iAddEnergy.val; }
        set { __iAddEnergy.val = value; }
    }

    public bool      m_bNewMail
    {
        get { return __bNewMail.val; }
        set { __bNewMail.val = value; }
    }

    public int       m_iSuccessCnt
    {
        get { return __iSuccessCnt.val; }
        set { __iSuccessCnt.val = value; }
    }

    /// <summary>
    /// The event day is a separate field from the request's event day; Set and the coding functions
    /// carry it under tag 14.
    /// </summary>
    public int       m_iEventDay
    {
        get { return __iEventDay.val; }
        set { __iEventDay.val = value; }
    }

    public int       m_iProgress1
    {
        get { return __iProgress1.val; }
        set { __iProgress1.val = value; }
    }

    public int       m_iProgress2
    {
        get { return __iProgress2.val; }
        set { __iProgress2.val = value; }
    }

    public int       m_iProgress3
    {
        get { return __iProgress3.val; }
        set { __iProgress3.val = value; }
    }

    public int       m_iProgress4
    {
        get { return __iProgress4.val; }
        set { __iProgress4.val = value; }
    }

    public int       m_iProgress5
    {
        get { return __iProgress5.val; }
        set { __iProgress5.val = value; }
    }

    public int       m_iProgress6
    {
        get { return __iProgress6.val; }
        set { __iProgress6.val = value; }
    }

    public int       m_iProgress7
    {
        get { return __iProgress7.val; }
        set { __iProgress7.val = value; }
    }

    public bool      m_bReward1
    {
        get { return __bReward1.val; }
        set { __bReward1.val = value; }
    }

    public bool      m_bReward2
    {
        get { return __bReward2.val; }
        set { __bReward2.val = value; }
    }

    public bool      m_bReward3
    {
        get { return __bReward3.val; }
        set { __bReward3.val = value; }
    }

    public bool      m_bReward4
    {
        get { return __bReward4.val; }
        set { __bReward4.val = value; }
    }

    public bool      m_bReward5
    {
        get { return __bReward5.val; }
        set { __bReward5.val = value; }
    }

    public bool      m_bReward6
    {
        get { return __bReward6.val; }
        set { __bReward6.val = value; }
    }

    public bool      m_bReward7
    {
        get { return __bReward7.val; }
        set { __bReward7.val = value; }
    }




    public override
    ushort           PacketID()
    {
        return 0;
    }

    /// <summary>
    /// Exposes m_iReturnCode through the overridable ReturnCode(), so code holding only a
    /// BProtocolBase can read the result.
    /// </summary>
    public override
    int              ReturnCode()
    {
        return m_iReturnCode;
    }

    public
    void             Set(FishingResDailyMissionReward2 v)
    {
        // Copies all 21 values from v's properties in field order. A field added later must also
        // be copied here, or Set will leave it at its old value.
        __iReturnCode   .val = v.m_iReturnCode;
        __iAddCash      .val = v.m_iAddCash;
        __iAddGold      .val = v.m_iAddGold;
        __iAddEnergy    .val = v.m_iAddEnergy;
        __bNewMail      .val = v.m_bNewMail;
        __iSuccessCnt   .val = v.m_iSuccessCnt;
        __iEventDay     .val = v.m_iEventDay;
        __iProgress1    .val = v.m_iProgress1;
        __iProgress2    .val = v.m_iProgress2;
        __iProgress3    .val = v.m_iProgress3;
        __iProgress4    .val = v.m_iProgress4;
        __iProgress5    .val = v.m_iProgress5;
        __iProgress6    .val = v.m_iProgress6;
        __iProgress7    .val = v.m_iProgress7;
        __bReward1      .val = v.m_bReward1;
        __bReward2      .val = v.m_bReward2;
        __bReward3      .val = v.m_bReward3;
        __bReward4      .val = v.m_bReward4;
        __bReward5      .val = v.m_bReward5;
        __bReward6      .val = v.m_bReward6;
        __bReward7      .val = v.m_bReward7;

        // SetCrypt runs after every copy, so it covers all the new values; when IsCrypt is false,
        // the wrappers are left as assigned.
        if (IsCrypt)
        {
            SetCrypt();
        }
    }

    public override
    void             SetCrypt()
    {
        // The base part runs first; the wrapper calls then follow the field order, and the list
        // must stay in step with the fields.
        base.SetCrypt();

        __iReturnCode   .SetCrypt();
        __iAddCash      .SetCrypt();
        __iAddGold      .SetCrypt();
        __iAddEnergy    .SetCrypt();
        __bNewMail      .SetCrypt();
        __iSuccessCnt   .SetCrypt();
        __iEventDay     .SetCrypt();
        __iProgress1    .SetCrypt();
        __iProgress2    .SetCrypt();
        __iProgress3    .SetCrypt();
        __iProgress4    .SetCrypt();
        __iProgress5    .SetCrypt();
        __iProgress6    .SetCrypt();
        __iProgress7    .SetCrypt();
        __bReward1      .SetCrypt();
        __bReward2      .SetCrypt();
        __bReward3      .SetCrypt();
        __bReward4      .SetCrypt();
        __bReward5      .SetCrypt();
        __bReward6      .SetCrypt();
        __bReward7      .SetCrypt();
    }



    // ==========================================================
    // Coding Function
    // ==========================================================
    #region Coding_Function


    public override
    bool             Write(BProtocolStreamWrite s)       // = 0
    {
        // The first failed write returns false at once, so later fields are never written; a
        // failure at tag 19, for example, leaves tags 20 to 28 out.
        if (!s.Write(__iReturnCode  , 1))   return false;
        if (!s.Write(__iAddCash     , 2))   return false;
        if (!s.Write(__iAddGold     , 3))   return false;
        if (!s.Write(__iAddEnergy   , 4))   return false;
        // The tag number jumps from 4 to 12 here; Read and the JSON keys use the same jump, and
        // any change must be made in all three places.
        if (!s.Write(__bNewMail     , 12))  return false;
        if (!s.Write(__iSuccessCnt  , 13))  return false;
        if (!s.Write(__iEventDay    , 14))  return false;
        // Progress tags 15 to 21 and reward tags 22 to 28 keep the N-to-N+7 pairing described at
        // the fields.
        if (!s.Write(__iProgress1   , 15))  return false;
        if (!s.Write(__iProgress2   , 16))  return false;
        if (!s.Write(__iProgress3   , 17))  return false;
        if (!s.Write(__iProgress4   , 18))  return false;
        if (!s.Write(__iProgress5   , 19))  return false;
        if (!s.Write(__iProgress6   , 20))  return false;
        if (!s.Write(__iProgress7   , 21))  return false;
        if (!s.Write(__bReward1     , 22))  return false;
        if (!s.Write(__bReward2     , 23))  return false;
        if (!s.Write(__bReward3     , 24))  return false;
        if (!s.Write(__bReward4     , 25))  return false;
        if (!s.Write(__bReward5     , 26))  return false;
        if (!s.Write(__bReward6     , 27))  return false;
        if (!s.Write(__bReward7     , 28))  return false;


        return true;
    }

    public override
    bool             Read(BProtocolStreamRead s)         // = 0
    {
        // Reads in the same order and with the same tags as Write. A failure returns false with
        // the earlier fields already overwritten and the later ones unchanged.
        if (!s.Read(__iReturnCode   , 1))   return false;
        if (!s.Read(__iAddCash      , 2))   return false;
        if (!s.Read(__iAddGold      , 3))   return false;
        if (!s.Read(__iAddEnergy    , 4))   return false;
        // The read resumes at tag 12, matching the gap in Write.
        if (!s.Read(__bNewMail      , 12))  return false;
        if (!s.Read(__iSuccessCnt   , 13))  return false;
        if (!s.Read(__iEventDay     , 14))  return false;
        if (!s.Read(__iProgress1    , 15))  return false;
        if (!s.Read(__iProgress2    , 16))  return false;
        if (!s.Read(__iProgress3    , 17))  return false;
        if (!s.Read(__iProgress4    , 18))  return false;
        if (!s.Read(__iProgress5    , 19))  return false;
        if (!s.Read(__iProgress6    , 20))  return false;
        if (!s.Read(__iProgress7    , 21))  return false;
        if (!s.Read(__bReward1      , 22))  return false;
        if (!s.Read(__bReward2      , 23))  return false;
        if (!s.Read(__bReward3      , 24))  return false;
        if (!s.Read(__bReward4      , 25))  return false;
        if (!s.Read(__bReward5      , 26))  return false;
        if (!s.Read(__bReward6      , 27))  return false;
        if (!s.Read(__bReward7      , 28))  return false;


        return true;
    }


    public override
    void             Write(JSONObject json)
    {
        // The JSON keys repeat the stream tags as m plus the number, so m4 holds energy and m12
        // the mail flag, with no keys m5 to m11.
        json.SetField("m1" , m_iReturnCode);
        json.SetField("m2" , m_iAddCash);
        json.SetField("m3" , m_iAddGold);
        json.SetField("m4" , m_iAddEnergy);
        json.SetField("m12", m_bNewMail);
        json.SetField("m13", m_iSuccessCnt);
        json.SetField("m14", m_iEventDay);
        // m15 to m21 hold progress 1 to 7, and m22 to m28 hold reward 1 to 7.
        json.SetField("m15", m_iProgress1);
        json.SetField("m16", m_iProgress2);
        json.SetField("m17", m_iProgress3);
        json.SetField("m18", m_iProgress4);
        json.SetField("m19", m_iProgress5);
        json.SetField("m20", m_iProgress6);
        json.SetField("m21", m_iProgress7);
        json.SetField("m22", m_bReward1);
        json.SetField("m23", m_bReward2);
        json.SetField("m24", m_bReward3);
        json.SetField("m25", m_bReward4);
        json.SetField("m26", m_bReward5);
        json.SetField("m27", m_bReward6);
        json.SetField("m28", m_bReward7);
    }

    public override
    void             Read(JSONObject json)
    {
        // Ints are read with i and bools with b. Each key must match the one that
        // Write(JSONObject) sets for the same property.
        m_iReturnCode   = json["m1" ].i;
        m_iAddCash      = json["m2" ].i;
        m_iAddGold      = json["m3" ].i;
        m_iAddEnergy    = json["m4" ].i;
        // The mail flag is read with b from m12, the first key after the gap.
        m_bNewMail      = json["m12"].b;
        m_iSuccessCnt   = json["m13"].i;
        m_iEventDay     = json["m14"].i;
        m_iProgress1    = json["m15"].i;
        m_iProgress2    = json["m16"].i;
        m_iProgress3    = json["m17"].i;
        m_iProgress4    = json["m18"].i;
        m_iProgress5    = json["m19"].i;
        m_iProgress6    = json["m20"].i;
        m_iProgress7    = json["m21"].i;
        // The reward flags are read from m22 to m28, seven keys after the matching progress keys.
        m_bReward1      = json["m22"].b;
        m_bReward2      = json["m23"].b;
        m_bReward3      = json["m24"].b;
        m_bReward4      = json["m25"].b;
        m_bReward5      = json["m26"].b;
        m_bReward6      = json["m27"].b;
        m_bReward7      = json["m28"].b;
    }


    #endregion  // Coding_Function
}
