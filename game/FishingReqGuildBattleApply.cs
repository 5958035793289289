/// <summary>
/// Request that names a battle by a long UID and carries two flags, an apply flag and an
/// auto-apply-action flag, each in a BCrypt wrapper behind a plain property. ResFunc and NewRes
/// link it to FishingResGuildBattleApply as the reply. The three values use tags 1 to 3 on the
/// binary stream and keys m1 to m3 in JSON, in the same order in each direction.
/// </summary>
public class
FishingReqGuildBattleApply : BProtocolBase
{
    // var
    private BCryptInt64   __nBattleUID;
    private BCryptBool    __bApply;
    private BCryptBool    __bAutoApplyAction;


    // default
    public FishingReqGuildBattleApply()
    {
        __nBattleUID       = new BCryptInt64();
        __bApply           = new BCryptBool();
        __bAutoApplyAction = new BCryptBool();
    }


    /// <summary>
    /// ResFunc is the callback signature for the reply; NewRes gives a new
    /// FishingResGuildBattleApply each time it is read.
    /// </summary>
    public delegate void ResFunc(FishingResGuildBattleApply res);
    public FishingResGuildBattleApply NewRes
    {
        get { return new FishingResGuildBattleApply(); }
    }



    public long      m_nBattleUID
    {
        get { return __nBattleUID.val; }
        set { __nBattleUID.val = value; }
    }

    public bool      m_bApply
    {
        get { return __bApply.val; }
        set { __bApply.val = value; }
    }

    public bool      m_bAutoApplyAction
    {
        get { return __bAutoApplyAction.val; }
        set { __bAutoApplyAction.val = value; }
    }




    public override
    ushort           PacketID()
    {
        return 0;
    }

    public
    void             Set(FishingReqGuildBattleApply v)
    {
        // All three values are copied from v's properties before the IsCrypt check, so SetCrypt
        // covers the new UID and both flags.
        __nBattleUID        .val = v.m_nBattleUID;
        __bApply            .val = v.m_bApply;
        __bAutoApplyAction  .val = v.m_bAutoApplyAction;

        if (IsCrypt)
        {
            SetCrypt();
        }
    }

    public override
    void             SetCrypt()
    {
        base.SetCrypt();

        // The base part runs first, then each of the three wrappers, matching the field list.
        __nBattleUID        .SetCrypt();
        __bApply            .SetCrypt();
        __bAutoApplyAction  .SetCrypt();
    }



    // ==========================================================
    // Coding Function
    // ==========================================================
    #region Coding_Function


    public override
    bool             Write(BProtocolStreamWrite s)       // = 0
    {
        // The UID, apply flag and auto-apply flag go out under tags 1, 2 and 3. A failure stops
        // the method, so a failed tag 2 write leaves the auto-apply flag unwritten.
        if (!s.Write(__nBattleUID       , 1))   return false;
        if (!s.Write(__bApply           , 2))   return false;
        if (!s.Write(__bAutoApplyAction , 3))   return false;


        return true;
    }

    public override
    bool             Read(BProtocolStreamRead s)         // = 0
    {
        if (!s.Read(__nBattleUID        , 1))   return false;
        if (!s.Read(__bApply            , 2))   return false;
        if (!s.Read(__bAutoApplyAction  , 3))   return false;


        return true;
    }


    public override
    void             Write(JSONObject json)
    {
        // The JSON key numbers repeat the stream tags: m1 holds the UID, m2 the apply flag and m3
        // the auto-apply flag.
        json.SetField("m1", m_nBattleUID);
        json.SetField("m2", m_bApply);
        json.SetField("m3", m_bAutoApplyAction);
    }

    public override
    void             Read(JSONObject json)
    {
        // The UID is read with l and both flags with b, matching the long and bool properties.
        m_nBattleUID        = json["m1"].l;
        m_bApply            = json["m2"].b;
        m_bAutoApplyAction  = json["m3"].b;
    }


    #endregion  // Coding_Function
}
