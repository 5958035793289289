/// <summary>
/// Reply to the guild battle apply request, holding only a return code in a BCryptInt. ReturnCode()
/// returns it, and it travels under tag 1 on the binary stream and key m1 in JSON.
/// </summary>
public class
FishingResGuildBattleApply : BProtocolBase
{
    // var
    private BCryptInt     __iReturnCode;


    // default
    public FishingResGuildBattleApply()
    {
        __iReturnCode   = new BCryptInt();
    }


    public int       m_iReturnCode
    {
        get { return __iReturnCode.val; }
        set { __iReturnCode.val = value; }
    }




    public override
    ushort           PacketID()
    {
        return 0;
    }

    /// <summary>
    /// Returns m_iReturnCode through the overridable hook, so a caller holding only the base type
    /// can read the result.
    /// </summary>
    public override
    int              ReturnCode()
    {
        return m_iReturnCode;
    }

    public
    void             Set(FishingResGuildBattleApply v)
    {
        // The only value is copied first, so the conditional SetCrypt below applies to it.
        __iReturnCode   .val = v.m_iReturnCode;

        if (IsCrypt)
        {
            SetCrypt();
        }
    }

    public override
    void             SetCrypt()
    {
        base.SetCrypt();

        __iReturnCode   .SetCrypt();
    }



    // ==========================================================
    // Coding Function
    // ==========================================================
    #region Coding_Function


    public override
    bool             Write(BProtocolStreamWrite s)       // = 0
    {
        // One field under tag 1; the method returns false only if that write fails.
        if (!s.Write(__iReturnCode  , 1))   return false;


        return true;
    }

    public override
    bool             Read(BProtocolStreamRead s)         // = 0
    {
        if (!s.Read(__iReturnCode   , 1))   return false;


        return true;
    }


    public override
    void             Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
    }

    public override
    void             Read(JSONObject json)
    {
        // Read with i from m1, the key that Write(JSONObject) sets.
        m_iReturnCode   = json["m1"].i;
    }


    #endregion  // Coding_Function
}
