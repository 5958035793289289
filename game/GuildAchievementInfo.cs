/*
 * Turns the server's guild achievement JSON into UI rows merged with GameData definitions.
 * JsonToData writes or replaces each row in a dictionary keyed by ID, then runs UpdateUIData over
 * every stored row, which fills target, texts and completion, records rewarded rows as recent
 * achievements and computes a sort order. The sorted row list and the recent list are rebuilt on
 * each call, but the dictionary keeps rows from earlier calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuildAchievementInfo
{
    public class UIData
    {
        //GuildAchievementData Members
        public int m_iIdx;
        public string m_strID;
        public string m_strTitle;
        public string m_strDesc;
        public int m_iCurrent;
        public int m_iTarget;
        public int m_iOrder;
        public string m_strRewardID;
        public int m_iRewardCount;

        //Inner Data
        public bool m_bComplete;
        public bool m_bRewarded = false;
        public long m_nRewardedTime = 0;
        public string m_strRewardedDate = "";

        public UIData() { }

        /// <summary>
        /// With index 5, the order is 1505 while incomplete, 505 when complete but unclaimed and
        /// 1005 when claimed, so unclaimed rows sort first, then claimed, then incomplete, each
        /// group by index.
        /// </summary>
        public void UpdateOrder()
        {
            m_iOrder = m_iIdx + 1500;
            if (m_bComplete == false)
                return;

            if (m_bRewarded)
                m_iOrder = m_iOrder - 500;
            else
                m_iOrder = m_iOrder - 1000;
        }

        /// <summary>
        /// True when the achievement is complete but its reward has not been taken.
        /// </summary>
        public bool IsExistReward()
        {
            return (m_bComplete == true && m_bRewarded == false) ? true : false;
        }
    }

    public class LastAchieveData    //최근 달성 업적
    {
        public string m_strTitle;
        public string m_strRewardedDate;
        /// <summary>
        /// Copied from the row's left_reward value and used to sort the recent list.
        /// </summary>
        public long m_nOrder;

        public LastAchieveData() { }
    }

    private Dictionary<string, UIData> m_dicUIData = new Dictionary<string, UIData>();
    private List<UIData> m_listSortedData = new List<UIData>();
    public List<UIData> Data { get { return m_listSortedData; } }

    private List<LastAchieveData> m_listLastAchieveData = new List<LastAchieveData>();
    public List<LastAchieveData> LastData { get { return m_listLastAchieveData; } }

    /// <summary>
    /// Counts complete rows across the whole dictionary, including rows kept from earlier
    /// JsonToData calls.
    /// </summary>
    public int TotalComplete
    {
        get
        {
            if (m_dicUIData.Count == 0)
                return 0;

            int iCount = 0;
            Dictionary<string, UIData>.Enumerator iter = m_dicUIData.GetEnumerator();
            while (iter.MoveNext())
            {
                if (iter.Current.Value.m_bComplete)
                    iCount++;
            }
            return iCount;
        }
    }

    /// <summary>
    /// Returns null for an unknown ID.
    /// </summary>
    public UIData GetUIData(string strID)
    {
        if (m_dicUIData.ContainsKey(strID))
            return m_dicUIData[strID];
        else
            return null;
    }

    public void JsonToData(JSONObject jres)
    {
        m_listLastAchieveData.Clear();
        m_listSortedData.Clear();

        foreach (JSONObject json in PhpManager.safeList(jres))
        {
            UIData data = new UIData();
            data.m_strID = json["id"].safeStr;
            // The count field is the current progress; a missing reward_cnt defaults to 1.
            data.m_iCurrent = json["count"].safeInt;
            if (json.IsExists("reward_cnt"))
                data.m_iRewardCount = json["reward_cnt"].safeInt;
            else
                data.m_iRewardCount = 1;    //서버 처리전

            // The presence of left_reward alone marks the row rewarded; its value is kept as a
            // long for ordering and read as an int for the date text.
            if (json.IsExists("left_reward"))
            {
                data.m_nRewardedTime = json["left_reward"].safeLong;
                data.m_strRewardedDate = UnityUtil.GetLeftTimeDateStrNoHour(json["left_reward"].safeInt, "yyyy/MM/dd");
                data.m_bRewarded = true;
            }
            else
                data.m_bRewarded = false;

            // A later entry with the same ID replaces the earlier one.
            if (m_dicUIData.ContainsKey(data.m_strID) == false)
                m_dicUIData.Add(data.m_strID, data);
            else
                m_dicUIData[data.m_strID] = data;
        }


        Dictionary<string, UIData>.Enumerator iter = m_dicUIData.GetEnumerator();
        while (iter.MoveNext())
        {
            UIData data = iter.Current.Value;
            // Rows whose ID has no GameData definition are left as they were, so a new such row
            // keeps order 0 and sorts ahead of all others.
            UpdateUIData(data.m_strID, data.m_bRewarded);
            m_listSortedData.Add(data);
        }
        
        // Ascending by order, matching the grouping set in UpdateOrder.
        m_listSortedData.Sort(
            (data1, data2) =>
            {
                if (data1.m_iOrder > data2.m_iOrder)
                    return 1;

                if (data1.m_iOrder < data2.m_iOrder)
                    return -1;

                return 0;
            }
        );

        // Recent achievements ascending by their left_reward value.
        m_listLastAchieveData.Sort(
            (data1, data2) =>
            {
                if (data1.m_nOrder > data2.m_nOrder)
                    return 1;

                if (data1.m_nOrder < data2.m_nOrder)
                    return -1;

                return 0;
            }
        );

        Print();
    }
    
    public void UpdateUIData(string strID, bool bRewarded)
    {
        if (m_dicUIData.ContainsKey(strID) == false)
            return;

        GuildAchievementData data = GameData.GetGuildAchievement(strID);
        if (data == null)
            return;

        UIData uiData = m_dicUIData[strID];
        uiData.m_iIdx = data.m_iIdx;
        uiData.m_iTarget = data.m_iTarget;
        uiData.m_strRewardID = data.m_strRewardID;
        // A row is complete once progress reaches the target; a target of 0 or less makes it
        // complete at once.
        uiData.m_bComplete = (uiData.m_iCurrent >= uiData.m_iTarget) ? true : false;
        uiData.m_bRewarded = bRewarded;
        if (uiData.m_bComplete)
        {
            uiData.m_strTitle = data.m_strTitle;
            uiData.m_strDesc = data.m_strDesc;
        }
        else
        {
            // Incomplete rows show the definition's description as the title and progress as text,
            // such as "3 / 10".
            uiData.m_strTitle = data.m_strDesc;
            uiData.m_strDesc = string.Format("{0} / {1}", uiData.m_iCurrent, uiData.m_iTarget);
        }

        if (uiData.m_bRewarded)
        {
            LastAchieveData lastData = new LastAchieveData();
            // Takes the row's current description, which for a complete row is the definition's
            // description and otherwise the progress text.
            lastData.m_strTitle = uiData.m_strDesc;
            lastData.m_strRewardedDate = uiData.m_strRewardedDate;
            lastData.m_nOrder = uiData.m_nRewardedTime;
            m_listLastAchieveData.Add(lastData);
        }

        uiData.UpdateOrder();
    }

    private void Print()
    {
    }
}
