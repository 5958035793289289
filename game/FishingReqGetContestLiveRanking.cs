/*
 * Builds the request for a contest's live ranking, holding one contest id string and naming
 * FishingResGetContestLiveRanking as its reply. The string sits in a BCryptString wrapper reached
 * through m_strContestID. Set copies it from another request and reapplies SetCrypt when IsCrypt
 * is true. On the wire the id is tagged ORDER_1, and in JSON it is stored under m1.
 */
using System;

public class FishingReqGetContestLiveRanking : BProtocolBase
{
    public static UInt16 PACKET_ID { get { return (UInt16)PROTOCOL_ID.PROTOCOL_GET_CONTEST_LIVE_RANKING_REQ; } }
    public FishingResGetContestLiveRanking NewRes { get { return new FishingResGetContestLiveRanking(); } }
    public delegate void ResFunc(FishingResGetContestLiveRanking res);

    BCryptString __strContestID;
// ----------------------------------------------------------------------------
    public FishingReqGetContestLiveRanking()
    {
        __strContestID = new BCryptString();
    }
// ----------------------------------------------------------------------------
    public string m_strContestID { get { return __strContestID.val; } set { __strContestID.val = value; } }
// ----------------------------------------------------------------------------
    public override UInt16 PacketID()
    {
        return PACKET_ID;
    }
// ----------------------------------------------------------------------------
    public void Set(FishingReqGetContestLiveRanking v)
    {
        __strContestID.val = v.m_strContestID;

        if (IsCrypt == true)
            SetCrypt();
    }
// ----------------------------------------------------------------------------
    public override void SetCrypt()
    {
        base.SetCrypt();
        __strContestID.SetCrypt();
    }
// ----------------------------------------------------------------------------
    // Net Serialize
    // ----------------------------------------------------------------------------
    public override bool Write(BProtocolStreamWrite s)
    {
        // Writes the wrapper itself rather than the plain string, and returns false at once if the
        // stream refuses it.
        if (s.Write(__strContestID, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        return true;
    }
    // ----------------------------------------------------------------------------
    public override bool Read(BProtocolStreamRead s)
    {
        // Fills the existing wrapper from the field tagged ORDER_1 and reports the stream's
        // failure as false.
        if (s.Read(__strContestID, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        return true;
    }
    // ----------------------------------------------------------------------------
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_strContestID);
    }
    // ----------------------------------------------------------------------------
    public override void Read(JSONObject json)
    {
        // Takes the JSON value's string form through .str, the counterpart of the string Write
        // stores under m1.
        m_strContestID = json["m1"].str;
    }
}
