/// <summary>
/// Request carrying a single bool, m_bReqResult, held in a BCryptBool and sent under tag 1 on the
/// binary stream and key m1 in JSON. ResFunc and NewRes link it to FishingResGuildBattleUpdate as
/// the reply type.
/// </summary>
public class
FishingReqGuildBattleUpdate : BProtocolBase
{
    // var
    private BCryptBool    __bReqResult;


    // default
    public FishingReqGuildBattleUpdate()
    {
        __bReqResult    = new BCryptBool();
    }


    /// <summary>
    /// Each get of NewRes builds a fresh FishingResGuildBattleUpdate for the caller to fill.
    /// </summary>
    public delegate void ResFunc(FishingResGuildBattleUpdate res);
    public FishingResGuildBattleUpdate NewRes
    {
        get { return new FishingResGuildBattleUpdate(); }
    }



    public bool      m_bReqResult
    {
        get { return __bReqResult.val; }
        set { __bReqResult.val = value; }
    }




    public override
    ushort           PacketID()
    {
        return 0;
    }

    public
    void             Set(FishingReqGuildBattleUpdate v)
    {
        // The one flag is copied before SetCrypt runs, and SetCrypt runs only when IsCrypt is set.
        __bReqResult    .val = v.m_bReqResult;

        if (IsCrypt)
        {
            SetCrypt();
        }
    }

    public override
    void             SetCrypt()
    {
        base.SetCrypt();

        __bReqResult    .SetCrypt();
    }



    // ==========================================================
    // Coding Function
    // ==========================================================
    #region Coding_Function


    public override
    bool             Write(BProtocolStreamWrite s)       // = 0
    {
        // The only field uses tag 1; Read must use the same tag.
        if (!s.Write(__bReqResult   , 1))   return false;


        return true;
    }

    public override
    bool             Read(BProtocolStreamRead s)         // = 0
    {
        if (!s.Read(__bReqResult    , 1))   return false;


        return true;
    }


    public override
    void             Write(JSONObject json)
    {
        json.SetField("m1", m_bReqResult);
    }

    public override
    void             Read(JSONObject json)
    {
        // The flag is read with b; the key must match Write(JSONObject).
        m_bReqResult    = json["m1"].b;
    }


    #endregion  // Coding_Function
}
