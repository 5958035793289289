/// <summary>
/// Reply to the dungeon level reward request, holding a return code and a pearl-flour amount, each
/// in a BCryptInt behind an int property. The return code also answers ReturnCode(). Both values go
/// to the binary stream under tags 1 and 2, and to JSON under keys m1 and m2.
/// </summary>
public class
FishingResDungeonLevelReward : BProtocolBase
{
    // var
    private BCryptInt     __iReturnCode;
    private BCryptInt     __iAddPearlFlour;


    // default
    public FishingResDungeonLevelReward()
    {
        __iReturnCode   = new BCryptInt();
        __iAddPearlFlour= new BCryptInt();
    }


    public int       m_iReturnCode
    {
        get { return __iReturnCode.val; }
        set { __iReturnCode.val = value; }
    }

    public int       m_iAddPearlFlour
    {
        get { return __iAddPearlFlour.val; }
        set { __iAddPearlFlour.val = value; }
    }




    public override
    ushort           PacketID()
    {
        return 0;
    }

    /// <summary>
    /// Returns the stored return code through the base class hook, so callers that know only
    /// BProtocolBase can check the result.
    /// </summary>
    public override
    int              ReturnCode()
    {
        return m_iReturnCode;
    }

    public
    void             Set(FishingResDungeonLevelReward v)
    {
        // Both ints are copied before SetCrypt, which runs only when IsCrypt is set.
        __iReturnCode   .val = v.m_iReturnCode;
        __iAddPearlFlour.val = v.m_iAddPearlFlour;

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
        __iAddPearlFlour.SetCrypt();
    }



    // ==========================================================
    // Coding Function
    // ==========================================================
    #region Coding_Function


    public override
    bool             Write(BProtocolStreamWrite s)       // = 0
    {
        // The return code goes first under tag 1 and the amount under tag 2. A false from the
        // first write skips the second, and Read must match the order.
        if (!s.Write(__iReturnCode      , 1))   return false;
        if (!s.Write(__iAddPearlFlour   , 2))   return false;


        return true;
    }

    public override
    bool             Read(BProtocolStreamRead s)         // = 0
    {
        if (!s.Read(__iReturnCode       , 1))   return false;
        if (!s.Read(__iAddPearlFlour    , 2))   return false;


        return true;
    }


    public override
    void             Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        json.SetField("m2", m_iAddPearlFlour);
    }

    public override
    void             Read(JSONObject json)
    {
        // Both keys are read with i into the int properties; they must match the keys that
        // Write(JSONObject) sets.
        m_iReturnCode   = json["m1"].i;
        m_iAddPearlFlour= json["m2"].i;
    }


    #endregion  // Coding_Function
}
