/// <summary>
/// Request carrying an event day and a success count, each held in a BCryptInt and exposed as an
/// int property. ResFunc and NewRes link it to FishingResDailyMissionReward2, the type that holds
/// the reply. Both values go to a binary stream under tags 1 and 2, and to JSON under keys m1 and
/// m2.
/// </summary>
public class
FishingReqDailyMissionReward2 : BProtocolBase
{
    // var
    private BCryptInt     __iEventDay;
    private BCryptInt     __iSuccessCnt;


    // default
    public FishingReqDailyMissionReward2()
    {
        __iEventDay     = new BCryptInt();
        __iSuccessCnt   = new BCryptInt();
    }


    /// <summary>
    /// ResFunc is the callback signature that takes the reply type; NewRes builds a new empty reply
    /// on every get, so two reads give two separate objects.
    /// </summary>
    public delegate void ResFunc(FishingResDailyMissionReward2 res);
    public FishingResDailyMissionReward2 NewRes
    {
        get { return new FishingResDailyMissionReward2(); }
    }



    public int       m_iEventDay
    {
        get { return __iEventDay.val; }
        set { __iEventDay.val = value; }
    }

    public int       m_iSuccessCnt
    {
        get { return __iSuccessCnt.val; }
        set { __iSuccessCnt.val = value; }
    }




    public override
    ushort           PacketID()
    {
        return 0;
    }

    public
    void             Set(FishingReqDailyMissionReward2 v)
    {
        // Both values are copied before the IsCrypt check, so SetCrypt runs on the new values.
        __iEventDay     .val = v.m_iEventDay;
        __iSuccessCnt   .val = v.m_iSuccessCnt;

        if (IsCrypt)
        {
            SetCrypt();
        }
    }

    public override
    void             SetCrypt()
    {
        base.SetCrypt();

        __iEventDay     .SetCrypt();
        __iSuccessCnt   .SetCrypt();
    }



    // ==========================================================
    // Coding Function
    // ==========================================================
    #region Coding_Function


    public override
    bool             Write(BProtocolStreamWrite s)       // = 0
    {
        // The tags must match Read below. If the tag 1 write fails, tag 2 is never attempted and
        // the caller gets false.
        if (!s.Write(__iEventDay    , 1))   return false;
        if (!s.Write(__iSuccessCnt  , 2))   return false;


        return true;
    }

    public override
    bool             Read(BProtocolStreamRead s)         // = 0
    {
        if (!s.Read(__iEventDay     , 1))   return false;
        if (!s.Read(__iSuccessCnt   , 2))   return false;


        return true;
    }


    public override
    void             Write(JSONObject json)
    {
        json.SetField("m1", m_iEventDay);
        json.SetField("m2", m_iSuccessCnt);
    }

    public override
    void             Read(JSONObject json)
    {
        // Both keys are read with i because both properties are int; they must match the keys that
        // Write(JSONObject) sets.
        m_iEventDay     = json["m1"].i;
        m_iSuccessCnt   = json["m2"].i;
    }


    #endregion  // Coding_Function
}
