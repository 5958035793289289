/*
 * Reply to the guild member ranking request, holding a return code, a refresh date as a long, and
 * a BCryptList of FishingGuildMemberRankingData entries. The list is created once, exposed only
 * through a getter, and filled in place by Set, ReadArray or the JSON reader. Each entry is coded
 * by the entry type's own Write and Read, with the list under tag 3 on the stream and as a JSON
 * array under key m3.
 */
using System;

public class
FishingResGuildMemberRanking : BProtocolBase
{
    // var
    private BCryptInt                         __iReturnCode;
    private BCryptInt64                       __nRefreshDate;
    /// <summary>
    /// The list field has no setter; callers reach it through m_listRankingData and change its
    /// contents rather than replacing it.
    /// </summary>
    private BCryptList<FishingGuildMemberRankingData>               __listRankingData;


    // default
    public FishingResGuildMemberRanking()
    {
        __iReturnCode           = new BCryptInt();
        __nRefreshDate          = new BCryptInt64();
        __listRankingData       = new BCryptList<FishingGuildMemberRankingData>();
    }


    public int       m_iReturnCode
    {
        get { return __iReturnCode.val; }
        set { __iReturnCode.val = value; }
    }

    public long      m_nRefreshDate
    {
        get { return __nRefreshDate.val; }
        set { __nRefreshDate.val = value; }
    }

    /// <summary>
    /// Returns the list object itself, so adding to or clearing what this returns changes the
    /// reply's data.
    /// </summary>
    public BCryptList<FishingGuildMemberRankingData> m_listRankingData
    {
        get { return __listRankingData; }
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
    void             Set(FishingResGuildMemberRanking v)
    {
        __iReturnCode       .val = v.m_iReturnCode;
        __nRefreshDate      .val = v.m_nRefreshDate;
        // The list is filled through its own Set from v's list instead of being reassigned, so
        // this object keeps its own list instance.
        __listRankingData   .Set(v.m_listRankingData);

        if (IsCrypt)
        {
            SetCrypt();
        }
    }

    public override
    void             SetCrypt()
    {
        base.SetCrypt();

        __iReturnCode       .SetCrypt();
        __nRefreshDate      .SetCrypt();
        // The list's SetCrypt runs after the two scalar wrappers and the base part.
        __listRankingData   .SetCrypt();
    }



    // ==========================================================
    // Coding Function
    // ==========================================================
    #region Coding_Function


    public override
    bool             Write(BProtocolStreamWrite s)       // = 0
    {
        if (!s.Write(__iReturnCode      , 1))               return false;
        if (!s.Write(__nRefreshDate     , 2))               return false;
        // The list is written as an array under tag 3, after the two scalars; a failure in either
        // scalar write returns before the list is written.
        if (!s.WriteArray(m_listRankingData , 3))   return false;


        return true;
    }

    public override
    bool             Read(BProtocolStreamRead s)         // = 0
    {
        if (!s.Read(__iReturnCode       , 1))               return false;
        if (!s.Read(__nRefreshDate      , 2))               return false;
        // ReadArray fills the existing list in place; tags 1 and 2 must be read successfully
        // before the list is reached.
        if (!s.ReadArray(m_listRankingData  , 3))   return false;


        return true;
    }


    public override
    void             Write(JSONObject json)
    {
        json.SetField("m1", m_iReturnCode);
        json.SetField("m2", m_nRefreshDate);

        // Each entry is written into its own JSON object through
        // FishingGuildMemberRankingData.Write, then added to this array in list order.
        JSONObject jsRankingList = JSONObject.arr;

        foreach(FishingGuildMemberRankingData rankingData in m_listRankingData)
        {
            JSONObject jsRanking = JSONObject.obj;
            rankingData          .Write(jsRanking);
            jsRankingList        .Add(jsRanking);
        }

        // The array goes under m3, which is the key that Read(JSONObject) checks for an array.
        json.SetField("m3", jsRankingList);
    }

    public override
    void             Read(JSONObject json)
    {
        m_iReturnCode   = json["m1"].i;
        m_nRefreshDate  = json["m2"].l;

        // If m3 is not an array, the list is left as it was and only the two scalars change.
        if (json["m3"].type == JSONObject.Type.ARRAY)
        {
            
        JSONObject jsRankingList = json["m3"];

        foreach (JSONObject jsRanking in jsRankingList.list)
        {
            // Elements that are not objects are skipped, with an error logged only when D.L is
            // true, so the other entries are still read.
            if (jsRanking.type != JSONObject.Type.OBJECT)
            {
                if (D.L) UnityEngine.Debug.LogError("json is not object," + jsRanking.type);
            }
            else
            {
                FishingGuildMemberRankingData rankingData = new FishingGuildMemberRankingData();
                rankingData.Read(jsRanking);
                
                // Each new entry is appended, so any entries already in the list stay ahead of the
                // ones read here.
                m_listRankingData.Add(rankingData);
            }
        }
        
        }
    }


    #endregion  // Coding_Function
}
