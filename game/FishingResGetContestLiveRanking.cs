/*
 * Holds a contest live ranking reply: a return code, a list of FishingContestV2RankData entries
 * and one further entry held apart as m_myContestRankData. The list and the single entry are
 * created in the constructor and never replaced, so Set, m_myContestRankData_Set and the readers
 * all fill them in place. The stream writes the code, the list as an array and the single entry as
 * a class record under ORDER_1 to ORDER_3. JSON mirrors that with m1, an array under m2 and an
 * object under m3. SetCrypt goes from the base to the code, the list and the single entry.
 */
using System;

public class FishingResGetContestLiveRanking : BProtocolBase
{
    public static UInt16 PACKET_ID { get { return (UInt16)PROTOCOL_ID.PROTOCOL_GET_CONTEST_LIVE_RANKING_RES; } }

    public const int ReturnCode_Fail_DB = -1;
    /// <summary>
    /// Only two named failures exist for this reply, and both are negative.
    /// </summary>
    public const int ReturnCode_Fail_NotYet = -2;

    BCryptInt __iReturnCode;
    BCryptList<FishingContestV2RankData> __listContestRankData;
    FishingContestV2RankData __myContestRankData;
// ----------------------------------------------------------------------------
    public FishingResGetContestLiveRanking()
    {
        __iReturnCode = new BCryptInt();
        __listContestRankData = new BCryptList<FishingContestV2RankData>();
        __myContestRankData = new FishingContestV2RankData();
    }
// ----------------------------------------------------------------------------
    public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
    public BCryptList<FishingContestV2RankData> m_listContestRankData { get { return __listContestRankData; } }
    public FishingContestV2RankData m_myContestRankData { get { return __myContestRankData; } }
// ----------------------------------------------------------------------------
    public override UInt16 PacketID()
    {
        return PACKET_ID;
    }
    // ----------------------------------------------------------------------------
    public override int ReturnCode()
    {
        return m_iReturnCode;
    }
// ----------------------------------------------------------------------------
    public void Set(FishingResGetContestLiveRanking v)
    {
        __iReturnCode.val = v.m_iReturnCode;
        // Both collections are filled through their own Set calls, so the objects returned by the
        // get-only properties stay the same after copying.
        __listContestRankData.Set(v.m_listContestRankData);
        __myContestRankData.Set(v.m_myContestRankData);

        if (IsCrypt == true)
            SetCrypt();
    }
    /// <summary>
    /// Gives outside code a way to load the single entry, since m_myContestRankData has no setter.
    /// </summary>
    public void m_myContestRankData_Set(FishingContestV2RankData v) { __myContestRankData.Set(v); }
// ----------------------------------------------------------------------------
    public override void SetCrypt()
    {
        base.SetCrypt();
        __iReturnCode.SetCrypt();
        __listContestRankData.SetCrypt();
        __myContestRankData.SetCrypt();
    }
    // ----------------------------------------------------------------------------
    // Net Serialize
    // ----------------------------------------------------------------------------
    public override bool Write(BProtocolStreamWrite s)
    {
        if (s.Write(__iReturnCode, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        // The list goes out as one array record; the single entry follows under ORDER_3 and must
        // be read back after the array.
        if (s.WriteArray(m_listContestRankData, (byte)FISHING_RECORD_ORDER.ORDER_2) == false) return false;
        if (s.WriteClass(m_myContestRankData, (byte)FISHING_RECORD_ORDER.ORDER_3) == false) return false;
        return true;
    }
// ----------------------------------------------------------------------------
    public override bool Read(BProtocolStreamRead s)
    {
        if (s.Read(__iReturnCode, (byte)FISHING_RECORD_ORDER.ORDER_1) == false) return false;
        if (s.ReadArray(m_listContestRankData, (byte)FISHING_RECORD_ORDER.ORDER_2) == false) return false;
        if (s.ReadClass(m_myContestRankData, (byte)FISHING_RECORD_ORDER.ORDER_3) == false) return false;
        return true;
    }
    // ----------------------------------------------------------------------------
    public override void Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        JSONObject jsonlistContestRankData = JSONObject.arr;
        foreach (var element in m_listContestRankData)
        {
            JSONObject json3 = JSONObject.obj;
            element.Write(json3);
            jsonlistContestRankData.Add(json3);
        }
        json.SetField("m2", jsonlistContestRankData);
        JSONObject jsonfishingRankDataV2 = JSONObject.obj;
        m_myContestRankData.Write(jsonfishingRankDataV2);
        json.SetField("m3", jsonfishingRankDataV2);
    }
    // ----------------------------------------------------------------------------
    public override void Read(JSONObject json)
    {
        m_iReturnCode = json["m1"].i;
        // If m2 is not an array, the list is left unchanged and reading goes on to m3; array items
        // are appended to any entries already held.
        if (json["m2"].type == JSONObject.Type.ARRAY)
        {
            JSONObject objsm_listContestRankData = json["m2"];
            foreach (var jsonm_listContestRankData in objsm_listContestRankData.list)
            {
                // A non-object item is skipped, with an error logged only when D.L is true.
                if (jsonm_listContestRankData.type != JSONObject.Type.OBJECT)
                {
                    if (D.L == true) UnityEngine.Debug.LogError("json is not object," + jsonm_listContestRankData.type);
                    continue;
                }
                FishingContestV2RankData n_listContestRankData = new FishingContestV2RankData();
                n_listContestRankData.Read(jsonm_listContestRankData);
                m_listContestRankData.Add(n_listContestRankData);
            }
        }
        // m3 is read straight into the existing single entry without a type check, unlike m2.
        m_myContestRankData.Read(json["m3"]);
    }
}
