/*
 * Tracks a seven-day daily mission event for the player. FindRewardIdx stores a server response
 * and picks the mission table row for the player's entry level through GetData. It copies seven
 * progress values and seven reward flags, then queues unclaimed rewards whose progress reached
 * their target. The other methods read m_lastRes, m_data and the reward flags, so they give real
 * answers only after FindRewardIdx has run; Reset clears them again. One shared instance is
 * reached through Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level-range row with its mission entries, copied from either source version into wrapped
/// fields.
/// </summary>
public class DailyMissionEventData
{
    BCryptInt __iNO;
    public int m_iNO{ get { return __iNO.val; } set{ __iNO.val= value; } }
    BCryptInt __iLevelMin;
    public int m_iLevelMin{ get { return __iLevelMin.val; } set{ __iLevelMin.val= value; } }
    BCryptInt __iLevelMax;
    public int m_iLevelMax{ get { return __iLevelMax.val; } set{ __iLevelMax.val= value; } }
    public List<DailyMissionEventInfoData> m_listEventInfo;
    public DailyMissionEventData(DailyMissionEventData1 data)
    {
		// The wrapper fields are created before the property setters below write through them.
		__iNO = new BCryptInt(true);
		__iLevelMin = new BCryptInt(true);
		__iLevelMax = new BCryptInt(true);
        m_iNO = data.m_iNO;
        m_iLevelMin = data.m_iLevelMin;
        m_iLevelMax = data.m_iLevelMax;
        m_listEventInfo = new List<DailyMissionEventInfoData>();
        foreach(DailyMissionEventInfoData1 dailyMissionEvnetInfoData in data.m_listEventInfo)
        {
            DailyMissionEventInfoData  newDailyMissionEventInfoData = new DailyMissionEventInfoData(dailyMissionEvnetInfoData);
            m_listEventInfo.Add(newDailyMissionEventInfoData);
        }
    }
    public DailyMissionEventData(DailyMissionEventData2 data)
    {
		__iNO = new BCryptInt(true);
		__iLevelMin = new BCryptInt(true);
		__iLevelMax = new BCryptInt(true);
        m_iNO = data.m_iNO;
        m_iLevelMin = data.m_iLevelMin;
        m_iLevelMax = data.m_iLevelMax;
        m_listEventInfo = new List<DailyMissionEventInfoData>();
        foreach(DailyMissionEventInfoData2 dailyMissionEvnetInfoData in data.m_listEventInfo)
        {
            DailyMissionEventInfoData  newDailyMissionEventInfoData = new DailyMissionEventInfoData(dailyMissionEvnetInfoData);
            m_listEventInfo.Add(newDailyMissionEventInfoData);
        }
    }
}

public class DailyMissionEventInfo
{
    private DailyMissionEventData GetData()
    {
        // Raises the stored entry level to at least 5 before matching, so 3 becomes 5 in
        // m_iEnterLevel itself.
        if(m_iEnterLevel < 5)
            m_iEnterLevel = 5;
        if(m_lastRes == null)
        {
            return null;
        }
        // The response's data version picks the table: "1" and "2" each use their own list, and
        // any other version gives null. The first row whose inclusive level range holds the entry
        // level wins.
        if(m_lastRes.m_strDataVersion.CompareTo("1") == 0)
        {
            foreach(DailyMissionEventData1 data1 in GameData.GetDailyMissionDataList1())
            {
                if(m_iEnterLevel >= data1.m_iLevelMin && m_iEnterLevel <= data1.m_iLevelMax)
                {
                    return new DailyMissionEventData(data1);
                }
            }
        }
        if(m_lastRes.m_strDataVersion.CompareTo("2") == 0)
        {
            foreach(DailyMissionEventData2 data2 in GameData.GetDailyMissionDataList2())
            {
                if(m_iEnterLevel >= data2.m_iLevelMin && m_iEnterLevel <= data2.m_iLevelMax)
                {
                    return new DailyMissionEventData(data2);
                }
            }
        }
        return null;
    }
    public void Reset()
    {
        // Clears the response, table and reward lists and marks the next open as the first; the
        // enable flag and entry level keep their values.
        m_bFirstOpen = true;
        IsMissionExist = false;
        
        m_lastRes = null;
        m_data = null;

        m_listRewardReqInfo.Clear();
        m_listRewardState.Clear();
    }

    /// <summary>
    /// A reward to request: the one-based event day and the success count (i + 1) at which it was
    /// found.
    /// </summary>
    public class RequestInfo
    {
        public int iDay;
        public int iSuccessCnt;
    }
    static DailyMissionEventInfo s_instance;
    public static DailyMissionEventInfo Instance
    {
        get
        {
            if (s_instance == null)
                s_instance = new DailyMissionEventInfo();
            return s_instance;
        }
    }
    public bool IsMissionExist = false;
    public bool m_bFirstOpen = true;
    public System.DateTime m_dtResetDate = System.DateTime.Now;
    public System.DateTime m_dtEndEventDate = System.DateTime.Now;

    public List<RequestInfo> m_listRewardReqInfo = new List<RequestInfo>();
    /// <summary>
    /// Reads false below level 5 whatever was stored; the setter still records the value for later.
    /// </summary>
    public bool   m_bEnable
    {
        get
        {
            if(UserInfo.Data.m_iLevel < 5)
                return false;
            else
                return _bEnable;
        }
        set
        {
            _bEnable = value;
        }
    }

    private bool     _bEnable = true;
    
    List<bool>  m_listRewardState = new List<bool>();
    public int  m_iTodayProgress;
    public int  m_iEnterLevel;
    public FishingResDailyMission m_lastRes;
    public DailyMissionEventData  m_data;

    public int GetTodayMissionType()
    {
        FishingResDailyMission resData = DailyMissionEventInfo.Instance.m_lastRes;
        DailyMissionEventData missionData = DailyMissionEventInfo.Instance.m_data;
        // Returns 0 when no response or table is loaded, -1 when today's entry is null, and
        // otherwise its type. m_iEventDay is one-based.
        if(missionData != null && resData != null)
        {
            DailyMissionEventInfoData mission = missionData.m_listEventInfo[resData.m_iEventDay -1];
            int type = mission != null ? mission.m_iType : -1;
            return type;
        }
        return 0;
    }
    public bool IsTodayMissionComplete()
    {
        FishingResDailyMission resData = DailyMissionEventInfo.Instance.m_lastRes;
        if( null == resData || null == m_data )
            return false;
        int nTodayProgressTarget = 0;
        // An m_strValue1 that does not parse leaves the target at 0, so any progress of zero or
        // more counts as complete.
        int.TryParse(m_data.m_listEventInfo[resData.m_iEventDay -1].m_strValue1,out nTodayProgressTarget);
        if(m_iTodayProgress >= nTodayProgressTarget)
        {
            return true;
        }
        return false;
    }
    public bool FindRewardIdx(FishingResDailyMission res)
    {
        m_lastRes = res;
        m_listRewardReqInfo.Clear();
        m_data = GetData();
        if(m_data == null)
        {
            // With no matching table row the event is disabled and nothing is queued.
            m_bEnable = false;
            return false;
        }
        m_bEnable = true;
        List<int> progressValList = new List<int>();
        progressValList.Add(res.m_iProgress1);
        progressValList.Add(res.m_iProgress2);
        progressValList.Add(res.m_iProgress3);
        progressValList.Add(res.m_iProgress4);
        progressValList.Add(res.m_iProgress5);
        progressValList.Add(res.m_iProgress6);
        progressValList.Add(res.m_iProgress7);

        m_listRewardState.Clear();
        m_listRewardState.Add(res.m_bReward1);
        m_listRewardState.Add(res.m_bReward2);
        m_listRewardState.Add(res.m_bReward3);
        m_listRewardState.Add(res.m_bReward4);
        m_listRewardState.Add(res.m_bReward5);
        m_listRewardState.Add(res.m_bReward6);
        m_listRewardState.Add(res.m_bReward7);

        int nTargetVal = 0;


        // Checks the last m_iSuccessCnt days ending on the event day. With day 5 and a success
        // count of 3, i = 0, 1, 2 give days 3, 4 and 5, each compared with the target of entry i.
        // Days below 1 are clamped to 1.
        for(int i = 0; i < m_lastRes.m_iSuccessCnt; i++)
        {
            int.TryParse(m_data.m_listEventInfo[i].m_strValue1,out nTargetVal);
            int idx = i;
            idx = m_lastRes.m_iEventDay + i - (m_lastRes.m_iSuccessCnt -1);
            idx = Mathf.Max(1,idx);
            if( progressValList[idx - 1] >= nTargetVal )
            {
                // A reached target whose reward flag is still false is queued for a request.
                if( false == GetRewardState(idx) )
                {
                    RequestInfo info = new RequestInfo();
                    info.iDay = idx;
                    info.iSuccessCnt = i + 1;
                    m_listRewardReqInfo.Add(info);
                }
            }
        }
        // Today's progress comes from the one-based event day.
        m_iTodayProgress = progressValList[res.m_iEventDay -1];

        if(m_listRewardReqInfo.Count > 0)
        {
            return true;
        }
        return false;
    }

    public bool GetTodayRewardState()
    {
        // Returns false, with a log, until FindRewardIdx has filled the flags.
        if(m_listRewardState.Count == 0)
        {
            if(D.L)
            Debug.LogError("m_listRewardState.count zero");
            else{}
            return false;
        }
        return m_listRewardState[m_lastRes.m_iEventDay -1];
    }

    public bool GetRewardState(int iDay)
    {
        if(m_listRewardState.Count == 0)
        {
            return false;
        }
        // iDay is one-based: day 1 reads index 0.
        return m_listRewardState[iDay -1];
    }

    public void UpdateRewardState(int idx, bool bState)
    {
        // Unlike GetRewardState, idx here is the zero-based list index.
        m_listRewardState[idx] = bState;
    }

    public int GetRemainEndEventDay()
    {
        // Counts whole days only, truncated: 2 days 23 hours left gives 2. The value turns
        // negative once the end date passes.
        return (m_dtEndEventDate - DateTime.Now).Days;
    }

	public TimeSpan	GetRemainTime()
	{
		// Negative once the reset date has passed.
		TimeSpan	ts	= m_dtResetDate - DateTime.Now;
		
		return	ts;
	}
}
