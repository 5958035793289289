/// <summary>
/// Reply that pairs a return code in a BCryptInt with a JSON payload in m_jrecv. Only the return
/// code goes through SetCrypt and the binary stream, under tag 1. The JSON path writes the return
/// code under m1 and the payload object under m2, and reads both back.
/// </summary>
public class
FishingResJsonAction : BProtocolBase
{
    // var
    private BCryptInt     __iReturnCode;
    /// <summary>
    /// __jrecv is set by the constructor and by Set, but none of the shown coding methods use it;
    /// those work with the public m_jrecv.
    /// </summary>
    private JSONObject    __jrecv;


    /// <summary>
    /// Starts as JSONObject.obj, so Write(JSONObject) has a value for m2 even if nothing has been
    /// read yet.
    /// </summary>
    public JSONObject    m_jrecv = JSONObject.obj;


    // default
    public FishingResJsonAction()
    {
        __iReturnCode   = new BCryptInt();
        __jrecv         = new JSONObject();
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

    public override
    int              ReturnCode()
    {
        return m_iReturnCode;
    }

    public
    void             Set(FishingResJsonAction v)
    {
        __iReturnCode.val = v.m_iReturnCode;
        // Both JSON fields are assigned v.m_jrecv, while the return code is copied through its
        // wrapper.
        __jrecv           = v.m_jrecv;
        m_jrecv           = v.m_jrecv;

        if (IsCrypt)
        {
            SetCrypt();
        }
    }

    public override
    void             SetCrypt()
    {
        base.SetCrypt();

        // Only the return code wrapper is included here, because the payload is a JSONObject and
        // not a BCrypt wrapper.
        __iReturnCode.SetCrypt();
    }



    // ==========================================================
    // Coding Function
    // ==========================================================
    #region Coding_Function


    public override
    bool             Write(BProtocolStreamWrite s)       // = 0
    {
        // The binary form holds only the return code under tag 1; the payload in m_jrecv is not
        // written to the stream.
        if (!s.Write(__iReturnCode, 1))
            return false;


        return true;
    }

    public override
    bool             Read(BProtocolStreamRead s)         // = 0
    {
        if (!s.Read(__iReturnCode, 1))
            return false;


        return true;
    }


    public override
    void             Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        // The payload is stored as a nested value under m2, beside the return code under m1.
        json.SetField("m2", m_jrecv);
    }

    public override
    void             Read(JSONObject json)
    {
        m_iReturnCode   = json["m1"].i;
        // m_jrecv is replaced by the value at m2, while __jrecv keeps whatever the constructor or
        // Set gave it.
        m_jrecv         = json["m2"];
    }


    #endregion  // Coding_Function
}
