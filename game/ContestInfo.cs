/*
 * Keeps static contest state for a fishing game. UserInfo.ListContest is sorted by begin offset
 * and split into upcoming and finished lists, and per-map lists of running and past contests are
 * built from those. The contest running on each map is kept in a dictionary keyed by map ID. Begin
 * and end times are second offsets added to UserInfo.LastLoginDate, so every time check depends on
 * that date. Init must run before SortingContestData, and SortingContestData before the per-map
 * list getters, because those use the collections without creating them. The countdown messages
 * match only exact second marks, so they must be polled every second.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ContestInfo
{
    public const bool m_bContestUITest = false;

    public const string RuleID_None = "";
    public const string RuleID_Count = "1";
    public const string RuleID_Length = "2";
    public const string RuleID_Point = "3";

    public const int MaxPushCnt = 21;

    static FishingContest TestData;
    static ContestInfo s_Instance = new ContestInfo();
    /// <summary>
    /// Filled by SortingContestData with contests still to come or running, in begin-offset order;
    /// SetDoingContestList reads it.
    /// </summary>
    static List<FishingContest> m_listSortedNextContest;
    /// <summary>
    /// Filled by SortingContestData with negative-begin contests whose end has passed;
    /// SetResultContestList reads it.
    /// </summary>
    static List<FishingContest> m_listSortedPrevContest;
    static bool m_bCheerPopup = false;

    /// <summary>
    /// Under EN_KO the second word goes first: ("A", "B") gives "B A", otherwise "A B".
    /// </summary>
    public static string WordCombination(string str1, string str2)
    {
        string strResult = string.Empty;

        if( OptionInfo.eLanguage == LANGUAGE_OPTION.EN_KO )
        {
            strResult = string.Format("{1} {0}", str1, str2);
        }
        else
        {
            strResult = string.Format("{0} {1}", str1, str2);
        }

        return strResult;
    }

    #region Init Reset

    // 최초 한번만 실행
    public static void Init()
    {
        // Collections are created only on the first call; later calls empty the same objects, so
        // lists already handed out by the getters are the ones refilled.
        if( null == m_dicPlayingContest )
            m_dicPlayingContest = new Dictionary<string, FishingContest>();

        if( null == m_listDoing )
            m_listDoing = new List<FishingContest>();

        if( null == m_listResult )
            m_listResult = new List<FishingContest>();

        if( null == m_listReady )
            m_listReady = new List<FishingContest>();

        m_dicPlayingContest.Clear();
        m_listDoing.Clear();
        m_listResult.Clear();
        m_listReady.Clear();


        // Recomputing the notice times also sorts UserInfo.ListContest in place.
        UpdateNoticeTimeInfo();
    }

    // IF 대회가 클리어 되면, 이 대회의 모든 Data를 리셋해라.
    public static void Reset()
    {
        // Clears the cheer flag and every contest collection but leaves the notice times and the
        // push list untouched; the null checks let it run before Init.
        m_bCheerPopup = false;

        if( null != m_listSortedNextContest )
            m_listSortedNextContest.Clear();

        if( null != m_listSortedPrevContest )
            m_listSortedPrevContest.Clear();

        if( null != m_listDoing )
            m_listDoing.Clear();

        if( null != m_listResult )
            m_listResult.Clear();

        if( null != m_listReady )
            m_listReady.Clear();

        if( null != m_dicPlayingContest )
            m_dicPlayingContest.Clear();
    }

    #endregion

    #region 공개 Method

    public static bool IsInGameContestMode
    {
        get
        {
            if( true == UnityScene.IsInGame && true == MapInfo.IsContest )
                return true;

            return false;
        }
    }

    public static bool IsCheerPopupEnable
    {
        get { return m_bCheerPopup; }
        set { m_bCheerPopup = value; }
    }

    /// <summary>
    /// True only when SetDoingContestList registered a running contest under this exact key; the
    /// dictionary lookup is case-sensitive, while the map matching that fills it is not.
    /// </summary>
    public static bool IsPlayingContest(string strMapId)
    {
        if( null == m_dicPlayingContest )
            return false;

        if( true == m_dicPlayingContest.ContainsKey(strMapId) )
            return true;

        return false;
    }

    /// <summary>
    /// Rounds a time to the nearest 10 minutes and returns {hour, minute}. For 14:37 the gaps to 30
    /// and 40 are 7 and 3, so the result is 14:40; 14:32 gives 14:30.
    /// </summary>
    public static int[] GetUITime(DateTime date)
    {
        int[] arrData = new int[2];

        // Seconds are ignored.
        int iHour = date.Hour;
        int iMinute = date.Minute;

        // 10의 배수이면.
        if( 0 == iMinute % 10 )
        {
            arrData[0] = iHour;
            arrData[1] = iMinute;
            return arrData;
        }

        int iBase = (iMinute / 10) * 10;
        int iOver = iBase + 10;

        int iGap1 = Mathf.Abs(iMinute - iBase);
        int iGap2 = Mathf.Abs(iMinute - iOver);

        // A minute ending in 5 is equally far from both marks and is returned unrounded, so 14:35
        // stays 14:35.
        if( iGap1 == iGap2 )
        {
            arrData[0] = iHour;
            arrData[1] = iMinute;
        }
        else if( iGap1 > iGap2 )
        {
            // Rounding past :50 carries into the next hour, and past hour 23 into hour 0: 23:56
            // becomes 0:00, with no change of date.
            arrData[0] = (iOver < 60) ? iHour : ((iHour + 1 < 24) ? iHour + 1 : 0);
            arrData[1] = (iOver < 60) ? iOver : 0;
        }
        else
        {
            arrData[0] = iHour;
            arrData[1] = (iBase > 0) ? iBase : 0;
        }

        return arrData;
    }

    /// <summary>
    /// Returns null before Init, or when no running contest is registered for the map.
    /// </summary>
    public static FishingContest GetCurrentContestData(string strMapId)
    {
        if( null == m_dicPlayingContest )
            return null;

        if( true == m_dicPlayingContest.ContainsKey(strMapId) )
        {
            return m_dicPlayingContest[strMapId];
        }
        return null;
    }

    /// <summary>
    /// Also returns true when the current map has no registered contest, because
    /// CheckPlayingContest returns false for null.
    /// </summary>
    public static bool IsFinish()
    {
        var curData = ContestInfo.GetCurrentContestData(MapInfo.currentMap.m_strID);
        
        if( false == ContestInfo.CheckPlayingContest(curData) )
        {
            return true;
        }
        return false;
    }

    static PopupCamera m_popupFinish = null;
    public static void ShowFinishPopup(string strMsgKey = "#ContestFinish")
    {
        // While m_popupFinish holds a popup, later calls return at once, so only one finish popup
        // exists per stored reference.
        if( null != m_popupFinish )
            return;

        m_popupFinish = PopupCamera.Instantiate();
        m_popupFinish.m_textTitle.LocalizedText = "#PopupTitle_Notice";
        m_popupFinish.m_textContents.LocalizedText = strMsgKey;
        // Either button answer hides the popup and returns to the world scene.
        m_popupFinish.m_delegateCommand = delegate (PopupCamera p, bool yes)
        {
            p.Hide();
            UnityScene.GoWorld();
            return;
        };
        m_popupFinish.Show();
    }

    public static string GetNoticeMessage()
    {
        if( null == m_dicPlayingContest )
            return null;

        FishingContest contestData = ContestInfo.GetCurrentContestData(MapInfo.currentMap.m_strID);

        if( null == contestData )
            return null;

        // TimeSpan components are matched exactly. With 0:30:00 left the alarm text is returned,
        // but with 0:30:01 left the result is null.
        TimeSpan resultTime = ContestInfo.GetContestEndDate(contestData) - DateTime.Now;
        // A day or more left returns null, so the Hours checks below only see values from 0 to 23.
        if( 1 <= resultTime.Days )
            return null;

        // Exactly 1:00:00 left is the only hour-level alert; any other time with an hour or more
        // left returns null.
        if( 1 == resultTime.Hours && 0 == resultTime.Minutes && 0 == resultTime.Seconds ) // 대회종료1시간전
            return Localization.Get("FM_Rally_TimeAlarm1", resultTime.Hours, resultTime.Minutes, resultTime.Seconds);
        else if( 1 <= resultTime.Hours ) // NOP
            return null;
        else if( 30 == resultTime.Minutes && 0 == resultTime.Seconds ||
                (10 == resultTime.Minutes && 0 == resultTime.Seconds) || //대회 종료 30분 전 ~ 결과창 (10분, 5분, 1분, 30초, 10초 전, 대회결과)
                (5 == resultTime.Minutes && 0 == resultTime.Seconds) ||
                (1 == resultTime.Minutes && 0 == resultTime.Seconds) ||
                (0 == resultTime.Minutes && 30 == resultTime.Seconds) ||
                (0 == resultTime.Minutes && 10 == resultTime.Seconds) )
        {
            return Localization.Get("FM_Rally_TimeAlarm1", resultTime.Hours, resultTime.Minutes, resultTime.Seconds);
        }
        else if( 0 == resultTime.Minutes && 0 == resultTime.Seconds )
        {
            return Localization.Get("FM_Rally_FailFish");
        }
        else
            return null;
    }

    public static string GetBeforeFinishMessage()
    {
        // Once the stored end has passed, the notice times are recomputed from the contest list
        // before measuring.
        if( System.DateTime.Now > m_dtNoticeEnd )
            UpdateNoticeTimeInfo();

        TimeSpan ts = m_dtNoticeEnd - DateTime.Now;
        // TotalHours is used, so one hour or more left returns null; this includes the initial
        // DateTime.MaxValue end. Alerts fire only at exactly 30:00, 10:00 and 5:00 left.
        if( 1 <= ts.TotalHours )
            return null;

        if( (30 == ts.Minutes && 0 == ts.Seconds) || (10 == ts.Minutes && 0 == ts.Seconds) ||
            (5 == ts.Minutes && 0 == ts.Seconds) )
            return Localization.Get("FM_Rally_TimeAlarm1", ts.Hours, ts.Minutes, ts.Seconds);

        return null;
    }

    public static string GetReadyNoticeMessage()
    {
        // Once the stored begin time has passed it is recomputed, so the next upcoming contest is
        // tracked.
        if( m_dtNoticeBegin < System.DateTime.Now )
            UpdateNoticeTimeInfo();

        TimeSpan ts = m_dtNoticeBegin - DateTime.Now;

        if( 1 <= ts.TotalHours )
            return null;

        // Only the minute count is passed, at exactly 30, 10 or 5 minutes before the begin time.
        if( (30 == ts.Minutes && 0 == ts.Seconds) || (10 == ts.Minutes && 0 == ts.Seconds) ||
            (5 == ts.Minutes && 0 == ts.Seconds) )
            return Localization.Get("#FM_Ready_TimeAlarm", ts.Minutes);

        return null;
    }

    public static string GetTestMessage()
    {
        // The test contest is created once with an end offset of 60 seconds, so its end stays 60
        // seconds after the last login date. The mark checks below mirror GetNoticeMessage.
        if (TestData == null)
        {
            TestData = new FishingContest();
            TestData.m_iTimeEnd = 60;
        }

        TimeSpan timeTest = GetContestEndDate(TestData) - DateTime.Now;

        if( D.L)
            Debug.LogError("Hours : " + timeTest.Hours + ", Min : " + timeTest.Minutes + ", Sec : " + timeTest.Seconds);
        else{}

        if( 1 == timeTest.Hours && 0 == timeTest.Minutes && 0 == timeTest.Seconds ) // 대회종료1시간전
            return Localization.Get("FM_Rally_TimeAlarm1", timeTest.Hours, timeTest.Minutes, timeTest.Seconds);
        else if( 1 <= timeTest.Hours ) // NOP
            return null;
        else if( 30 == timeTest.Minutes && 0 == timeTest.Seconds ||
                (10 == timeTest.Minutes && 0 == timeTest.Seconds) || //대회 종료 30분 전 ~ 결과창 (10분, 5분, 1분, 30초, 10초 전, 대회결과)
                (5 == timeTest.Minutes && 0 == timeTest.Seconds) ||
                (1 == timeTest.Minutes && 0 == timeTest.Seconds) ||
                (0 == timeTest.Minutes && 30 == timeTest.Seconds) ||
                (0 == timeTest.Minutes && 10 == timeTest.Seconds) )
        {
            return Localization.Get("FM_Rally_TimeAlarm1", timeTest.Hours, timeTest.Minutes, timeTest.Seconds);
        }
        else
            return null;
    }

    #endregion

    #region Contest Progress

    /// <summary>
    /// Sorts the shared UserInfo.ListContest itself by begin offset, ascending, and returns that
    /// same list, so every caller reorders one list. List.Sort is unstable, so contests with equal
    /// offsets may change order.
    /// </summary>
    static List<FishingContest> SortAllData()
    {
        UserInfo.ListContest.Sort(
            delegate (FishingContest x, FishingContest y)
            {
                return x.m_iTimeBegin.CompareTo(y.m_iTimeBegin);
            }
        );

        return UserInfo.ListContest;
    }

    static void SortNextContestData(List<FishingContest> listNextContest)
    {
        // 진행중인것.
        if( null == m_listSortedNextContest )
            m_listSortedNextContest = new List<FishingContest>();

        m_listSortedNextContest.Clear();

        FishingContest[] array = listNextContest.ToArray();
        // Exchange sort over a copy: each pass swaps in any later element whose begin offset is
        // not greater, leaving array[i] the smallest, so the result is ascending by m_iTimeBegin.
        for( int i = 0; i < array.Length; ++i )
        {
            for( int j = i + 1; j < array.Length; ++j )
            {
                FishingContest temp;
                if( array[i].m_iTimeBegin >= array[j].m_iTimeBegin )
                {
                    temp = array[j];
                    array[j] = array[i];
                    array[i] = temp;
                }
            }
        }

        foreach( var data in array )
        {
            m_listSortedNextContest.Add(data);
        }
    }

    static void SortPrevContestData(List<FishingContest> listPrevContest)
    {
        // 종료된 것
        if( null == m_listSortedPrevContest )
            m_listSortedPrevContest = new List<FishingContest>();

        m_listSortedPrevContest.Clear();

        FishingContest[] array = listPrevContest.ToArray();

        // Same exchange sort with the test reversed on m_iTimeEnd, so the result is descending:
        // ends 10, 30, 20 become 30, 20, 10.
        for( int i = 0; i < array.Length; ++i )
        {
            for( int j = i + 1; j < array.Length; ++j )
            {
                FishingContest temp;
                if( array[i].m_iTimeEnd <= array[j].m_iTimeEnd )
                {
                    temp = array[j];
                    array[j] = array[i];
                    array[i] = temp;
                }
            }
        }

        foreach( var data in array )
            m_listSortedPrevContest.Add(data);
    }

    /// <summary>
    /// Rebuilds the upcoming and finished lists after clearing the running-contest dictionary. The
    /// dictionary is cleared without a null check, so Init must have run first.
    /// </summary>
    public static void SortingContestData()
    {
        // 완료된 대회 제거.
        m_dicPlayingContest.Clear();

        if( null == m_listSortedNextContest )
            m_listSortedNextContest = new List<FishingContest>();

        if( null == m_listSortedPrevContest )
            m_listSortedPrevContest = new List<FishingContest>();


        m_listSortedNextContest.Clear();
        m_listSortedPrevContest.Clear();

        var listAllSortedData = SortAllData();

        foreach( var data in listAllSortedData )
        {
            // A negative-begin contest is split by its end: begin -3600 and end 1800 stays
            // upcoming until 30 minutes after the last login date. Every contest with a begin
            // offset of zero or more goes to the upcoming list whatever its end.
            if( data.m_iTimeBegin < 0 ) // 기간이 안정해진것
            {
                if( GetContestEndDate(data) > DateTime.Now ) // 아직 종료 시간이 안된거면
                    m_listSortedNextContest.Add(data);
                else                                        // 종료 시간이 지난 것.
                    m_listSortedPrevContest.Add(data);
            }
            else // 기간이 정해진것. 
            {
                m_listSortedNextContest.Add(data);
            }
        }
    }
    #endregion

    #region Date Process

    static DateTime GetTodayDate()
    {
        return DateTime.Now;
    }

    public static DateTime GetContestBeginDate(FishingContest data)
    {
        DateTime lastLoginTime = UserInfo.LastLoginDate;

        // Offsets are seconds from UserInfo.LastLoginDate, so a negative offset gives a date
        // before that login.
        return lastLoginTime.AddSeconds(data.m_iTimeBegin);
    }

    public static DateTime GetContestEndDate(FishingContest data)
    {
        DateTime lastLoginTime = UserInfo.LastLoginDate;

        return lastLoginTime.AddSeconds(data.m_iTimeEnd);
    }

    public static bool CheckLicense(FishingContest data)
    {
        // Both limits are inclusive: a contest for levels 10 to 20 admits players at 10 and at 20.
        if( (UserInfo.Data.m_iLevel < data.m_iLevelMin) || (UserInfo.Data.m_iLevel > data.m_iLevelMax) )
        {
            return false;
        }

        return true;
    }

    #endregion

    #region Contest Process

    // 실제로 채점하는 시점인지 체크.
    static bool CheckBeginContest(FishingContest data)
    {
        // 기간이 무제한
        if( data.m_iTimeBegin < 0 )
            return true;

        // A begin offset of zero or more counts as started only strictly after the computed begin
        // date; a negative offset already returned true above.
        DateTime contestBeginDate = GetContestBeginDate(data);
        DateTime nowTime = DateTime.Now;

        if( (nowTime - contestBeginDate).TotalSeconds > 0 )
            return true;

        return false;
    }

    // 실제로 채점하는 시점인지 체크.
    static bool CheckEndContest(FishingContest data)
    {
        // Counts as ended only once the end date is strictly in the past.
        DateTime contestEndDate = GetContestEndDate(data);
        DateTime nowTime = DateTime.Now;

        if( (contestEndDate - nowTime).TotalSeconds < 0 )
            return true;

        return false;
    }

    // 대회상태인지 체크.
    public static bool CheckPlayingContest(FishingContest data)
    {
        if( null == data )
            return false;

        // An end offset of zero or less is rejected before any date check.
        if( data.m_iTimeEnd <= 0 )
            return false;

        if( false == CheckBeginContest(data) )
            return false;

        if( true == CheckEndContest(data) )
            return false;

        return true;
    }
    #endregion

    /// <summary>
    /// Map ID to the contest running there, rebuilt by SetDoingContestList and cleared by
    /// SortingContestData.
    /// </summary>
    static Dictionary<string, FishingContest> m_dicPlayingContest;
    /// <summary>
    /// Holds at most four contests for one map, refilled by each GetDoingContestList call.
    /// </summary>
    static List<FishingContest> m_listDoing;
    /// <summary>
    /// Holds at most four contests, the running one included, refilled by each GetResultContestList
    /// call.
    /// </summary>
    static List<FishingContest> m_listResult;
    static List<FishingContest> m_listReady;

    public static FishingResGetContestLiveRanking m_res = null;
    public static System.DateTime m_lastResTime;

    #region Notice Contest

    /// <summary>
    /// The tracked contest's begin and end. The end starts at DateTime.MaxValue, so
    /// GetBeforeFinishMessage returns null until UpdateNoticeTimeInfo sets it.
    /// </summary>
    static System.DateTime m_dtNoticeBegin = System.DateTime.Now;
    static System.DateTime m_dtNoticeEnd = System.DateTime.MaxValue;

    static void UpdateNoticeTimeInfo()
    {
        List<FishingContest> listSortedNextContest = SortAllData();

        bool bExistNextContest = false;
        bool bExistPlayingContest = false;

        // Takes the first contest, in begin order, whose computed begin is still ahead as the
        // notice target; if none is, both times keep their values.
        foreach( var info in listSortedNextContest )
        {
            var comBeginDate = UnityUtil.GetLeftTimeDate(-info.m_iTimeBegin);
            var comEndDate = UnityUtil.GetLeftTimeDate(-info.m_iTimeEnd);

            if( System.DateTime.Now < comBeginDate )
            {
                m_dtNoticeBegin = comBeginDate;
                m_dtNoticeEnd = comEndDate;
                bExistNextContest = true;

                break;
            }
        }

        // A contest running now then overrides only the notice end, so finish alerts follow it
        // while ready alerts still count toward the next start.
        foreach( var info in listSortedNextContest )
        {
            var comBeginDate = UnityUtil.GetLeftTimeDate(-info.m_iTimeBegin);
            var comEndDate = UnityUtil.GetLeftTimeDate(-info.m_iTimeEnd);

            if( System.DateTime.Now >= comBeginDate && System.DateTime.Now < comEndDate )
            {
                m_dtNoticeEnd = comEndDate;
                bExistPlayingContest = true;
                break;
            }
        }
    }
    #endregion Notice Contest

    #region Update List

    static void SetDoingContestList(string strMapID, DateTime today, DayOfWeek beginDayOfWeek)
    {
        m_listDoing.Clear();

        foreach( var info in m_listSortedNextContest )
        {
            // Entries with both offsets negative are skipped.
            if( info.m_iTimeBegin < 0 && info.m_iTimeEnd < 0 )
                continue;

            // Caps the list at four. The cap is checked before the map filter, but only entries
            // for this map are ever added.
            if( 4 == m_listDoing.Count )
                break;

            // Map IDs match case-insensitively.
            if( 0 != string.Compare(strMapID, info.m_strMapID, true) ) continue;

            // 대회상태라면, Dictionary에 등록해라.
            if( true == CheckPlayingContest(info) )
            {
                // An earlier entry for this key is replaced, so the last running match in begin
                // order is the one kept.
                if( true == m_dicPlayingContest.ContainsKey(strMapID) )
                {
                    m_dicPlayingContest.Remove(strMapID);
                }

                m_dicPlayingContest.Add(strMapID, info);
            }

            // Every matching contest is listed, whether it is running or not.
            m_listDoing.Add(info);
        }
    }

    static void SetResultContestList(string strMapID)
    {
        m_listResult.Clear();

        FishingContest currentContestInfo = null;

        // 대회중인 정보는 0번 Index에 저장.
        if( true == m_dicPlayingContest.ContainsKey(strMapID) )
        {
            currentContestInfo = m_dicPlayingContest[strMapID];
            m_listResult.Add(currentContestInfo);
        }

        foreach( var info in m_listSortedPrevContest )
        {
            if( 4 == m_listResult.Count )
                break;

            if( 0 != string.Compare(strMapID, info.m_strMapID, true) ) continue;
            // Skips a finished entry that has the same begin offset as the running contest.
            if( null != currentContestInfo && currentContestInfo.m_iTimeBegin == info.m_iTimeBegin ) continue;
            // Only finished contests with negative begin offsets are taken.
            if( 0 <= info.m_iTimeBegin ) continue;

            m_listResult.Add(info);
        }

        // 정렬하기.
        m_listResult.Sort(
            delegate (FishingContest info1, FishingContest info2)
            {
                // Orders every entry, the running one included, by m_strDateEnd string comparison,
                // descending.
                return info2.m_strDateEnd.CompareTo(info1.m_strDateEnd);
            }
        );
    }

    public static FishingContest GetPlayContest(string strMapID)
    {
        // Rebuilding the doing list first refreshes the dictionary for the current time before the
        // lookup.
        GetDoingContestList(strMapID);
        if( null != m_dicPlayingContest && 0 < m_dicPlayingContest.Count && true == m_dicPlayingContest.ContainsKey(strMapID) )
        {
            return m_dicPlayingContest[strMapID];
        }

        return null;
    }

    private static FishingContest ready_contestData = null;
    private static FishingContest playing_contestData = null;

    public static List<FishingContest> GetDoingContestList(string strMapID)
    {
        var today = GetTodayDate();

        DayOfWeek weekDay = today.DayOfWeek;

        SetDoingContestList(strMapID, today, weekDay);

        // This is the shared list; the next call for any map clears and refills it.
        return m_listDoing; 
    }

    public static List<FishingContest> GetResultContestList(string strMapID)
    {
        SetResultContestList(strMapID);
        return m_listResult;
    }
    #endregion

    static List<long> m_listPush = new List<long>();

    public static void ClearPushList()
    {
        m_listPush.Clear();
    }
        
    public static long GetPushTime( int idx )
    {
        try
        {
            // An index outside the list is caught and reported as -99 instead of throwing.
            return m_listPush[idx];
        }
        catch ( Exception e )
        {
            if( D.L)
            Debug.Log("GetPushTime exception e=" + e.Message);
            else{}

            return -99;
        }
    }
        

    public static List<long> GetPushList()
    {
        return m_listPush;
    }

    public static void AddPushList(long nLeftTimeFromNow )
    {
        bool bAdd = true;
        // A time within 600 of any stored entry is dropped. With 3600 stored, 4000 (a gap of 400)
        // is skipped and 4300 (a gap of 700) is added.
        for( int i = 0; i < m_listPush.Count; i++ )
        {
            if( Mathf.Abs( ( m_listPush[i] - nLeftTimeFromNow ) ) < 600 )
            {
                bAdd = false;

                if( D.L)
                    Debug.Log("Add push skip. " + ( m_listPush[i] - nLeftTimeFromNow ));
                else{}

                break;
            }
        }

        if( !bAdd )
            return;

        m_listPush.Add(nLeftTimeFromNow);
    }
}
