/// <summary>
/// Holds one guild member's ranking entry (a hub UID, a gold amount and an experience value), each
/// in a BCrypt wrapper and exposed through plain long and int properties that read and write the
/// wrapper's val. The three values move between binary streams under tags 1 to 3 and JSON objects
/// under keys m1 to m3. FishingResGuildMemberRanking builds, copies and serializes lists of these
/// entries through the same methods.
/// </summary>
public class
FishingGuildMemberRankingData : BProtocolBase
{
    // var
    private BCryptInt64   __nHubUID;
    private BCryptInt64   __nGold;
    private BCryptInt     __iExp;


    // default
    public FishingGuildMemberRankingData()
    {
        // Every wrapper is created here and no shown code assigns these fields again, so the
        // properties, Set and the coding functions always have an object to use.
        __nHubUID   = new BCryptInt64();
        __nGold     = new BCryptInt64();
        __iExp      = new BCryptInt();
    }


    public long      m_nHubUID
    {
        get { return __nHubUID.val; }
        set { __nHubUID.val = value; }
    }

    public long      m_nGold
    {
        get { return __nGold.val; }
        set { __nGold.val = value; }
    }

    public int       m_iExp
    {
        get { return __iExp.val; }
        set { __iExp.val = value; }
    }




    public override
    ushort           PacketID()
    {
        return 0;
    }

    public
    void             Set(FishingGuildMemberRankingData v)
    {
        // The values are taken through v's public properties. SetCrypt on this object runs only
        // after all three copies, and only when IsCrypt is set.
        __nHubUID       .val = v.m_nHubUID;
        __nGold         .val = v.m_nGold;
        __iExp          .val = v.m_iExp;

        if (IsCrypt)
        {
            SetCrypt();
        }
    }

    public override
    void             SetCrypt()
    {
        base.SetCrypt();

        __nHubUID       .SetCrypt();
        __nGold         .SetCrypt();
        __iExp          .SetCrypt();
    }



    // ==========================================================
    // Coding Function
    // ==========================================================
    #region Coding_Function


    public override
    bool             Write(BProtocolStreamWrite s)       // = 0
    {
        // The first failed write returns false at once, so a failure on tag 2 leaves tag 3
        // unwritten; Read below must use the same tags in the same order.
        if (!s.Write(__nHubUID      , 1))   return false;
        if (!s.Write(__nGold        , 2))   return false;
        if (!s.Write(__iExp         , 3))   return false;


        return true;
    }

    public override
    bool             Read(BProtocolStreamRead s)         // = 0
    {
        if (!s.Read(__nHubUID       , 1))   return false;
        if (!s.Read(__nGold         , 2))   return false;
        if (!s.Read(__iExp          , 3))   return false;


        return true;
    }


    public override
    void             Write(JSONObject json)
    {
        json.SetField("m1", m_nHubUID);
        json.SetField("m2", m_nGold);
        json.SetField("m3", m_iExp);
    }

    public override
    void             Read(JSONObject json)
    {
        // The long fields use l and the int field uses i, matching the property types; the keys
        // must match those that Write(JSONObject) sets.
        m_nHubUID   = json["m1"].l;
        m_nGold     = json["m2"].l;
        m_iExp      = json["m3"].i;
    }


    #endregion  // Coding_Function
}
