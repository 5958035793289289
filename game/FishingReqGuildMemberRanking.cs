/// <summary>
/// Request with no fields of its own: its stream and JSON coding write and read nothing and report
/// success, and Set only repeats the base SetCrypt when IsCrypt is set. ResFunc and NewRes link it
/// to FishingResGuildMemberRanking, the reply that holds the ranking list.
/// </summary>
public class
FishingReqGuildMemberRanking : BProtocolBase
{
    // default
    public FishingReqGuildMemberRanking()
    {
    }


    public delegate void ResFunc(FishingResGuildMemberRanking res);
    public FishingResGuildMemberRanking NewRes
    {
        get { return new FishingResGuildMemberRanking(); }
    }




    public override
    ushort           PacketID()
    {
        return 0;
    }

    public
    void             Set(FishingReqGuildMemberRanking v)
    {

        // With nothing to copy from v, the only work is the base SetCrypt, run only when IsCrypt
        // is set.
        if (IsCrypt)
        {
            SetCrypt();
        }
    }

    public override
    void             SetCrypt()
    {
        base.SetCrypt();
    }



    // ==========================================================
    // Coding Function
    // ==========================================================
    #region Coding_Function


    public override
    bool             Write(BProtocolStreamWrite s)       // = 0
    {

        // No data is written, so this method always returns true, whatever the stream holds.
        return true;
    }

    public override
    bool             Read(BProtocolStreamRead s)         // = 0
    {

        // Reads nothing and always returns true, so no stream content can make it fail.
        return true;
    }


    public override
    void             Write(JSONObject json)
    {
    }

    public override
    void             Read(JSONObject json)
    {
    }


    #endregion  // Coding_Function
}
