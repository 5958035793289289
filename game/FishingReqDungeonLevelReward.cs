/// <summary>
/// Request carrying a map id string and a reward level, held in a BCryptString and a BCryptInt and
/// exposed as plain properties. ResFunc and NewRes link it to FishingResDungeonLevelReward as the
/// reply type. The map id uses tag 1 and key m1, and the level uses tag 2 and key m2, in both the
/// stream and the JSON paths.
/// </summary>
public class
FishingReqDungeonLevelReward : BProtocolBase
{
    // var
    private BCryptString  __strMapId;
    private BCryptInt     __iRewardLevel;


    // default
    public FishingReqDungeonLevelReward()
    {
        __strMapId      = new BCryptString();
        __iRewardLevel  = new BCryptInt();
    }


    /// <summary>
    /// NewRes returns a new FishingResDungeonLevelReward on each get, ready to be filled by its own
    /// Read.
    /// </summary>
    public delegate void ResFunc(FishingResDungeonLevelReward res);
    public FishingResDungeonLevelReward NewRes
    {
        get { return new FishingResDungeonLevelReward(); }
    }



    public string    m_strMapId
    {
        get { return __strMapId.val; }
        set { __strMapId.val = value; }
    }

    public int       m_iRewardLevel
    {
        get { return __iRewardLevel.val; }
        set { __iRewardLevel.val = value; }
    }




    public override
    ushort           PacketID()
    {
        return 0;
    }

    public
    void             Set(FishingReqDungeonLevelReward v)
    {
        // The string and int are copied first, so the optional SetCrypt call below acts on the
        // values just taken from v.
        __strMapId      .val = v.m_strMapId;
        __iRewardLevel  .val = v.m_iRewardLevel;

        if (IsCrypt)
        {
            SetCrypt();
        }
    }

    public override
    void             SetCrypt()
    {
        base.SetCrypt();

        __strMapId      .SetCrypt();
        __iRewardLevel  .SetCrypt();
    }



    // ==========================================================
    // Coding Function
    // ==========================================================
    #region Coding_Function


    public override
    bool             Write(BProtocolStreamWrite s)       // = 0
    {
        // Writes the map id before the level; a false from the map id write returns at once
        // without writing the level, and Read must keep the same order.
        if (!s.Write(__strMapId     , 1))   return false;
        if (!s.Write(__iRewardLevel , 2))   return false;


        return true;
    }

    public override
    bool             Read(BProtocolStreamRead s)         // = 0
    {
        if (!s.Read(__strMapId      , 1))   return false;
        if (!s.Read(__iRewardLevel  , 2))   return false;


        return true;
    }


    public override
    void             Write(JSONObject json)
    {
        json.SetField("m1", m_strMapId);
        json.SetField("m2", m_iRewardLevel);
    }

    public override
    void             Read(JSONObject json)
    {
        // The map id is read with str and the level with i; the keys must match Write(JSONObject).
        m_strMapId      = json["m1"].str;
        m_iRewardLevel  = json["m2"].i;
    }


    #endregion  // Coding_Function
}
