/*
 * Tracks friend fishing battles: a lazily created singleton holds the battle in play (friend,
 * server battle record, fish data, relay count, wait flag), while static members hold the ordered
 * friend list and UI flags. SetBattleDataList rebuilds that list from UserInfo.ListFishingBattle
 * and UserInfo.MapFriendV4, also setting the new mark, my-turn count and battle-exists flag, and
 * refreshing the singleton's record when the same friend appears. SetBattleInfo or
 * SetFirstBattleInfo load fish data from GameData and derive fish lengths; ResetInfo and Clear
 * drop that state. First-enter and last-time values are stored under UserInfo first-enter keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleInfo
{
    private static BattleInfo s_Instance;
    public static BattleInfo Instance
    {
        get
        {
            // Created on first access; after Clear the next access builds a fresh instance with
            // default fields.
            if (BattleInfo.s_Instance == null)
            {
                BattleInfo.s_Instance = new BattleInfo();
            }

            return BattleInfo.s_Instance;
        }
    }

    /// <summary>
    /// Values run Invalid = -1, None = 0, Waiting = 1, Battle = 2, Reward = 3, and are compared
    /// against the integer state of server battle records.
    /// </summary>
    public enum BattleState : int
    {
        Invalid = -1,
        None,
        Waiting,   //대기중 
        Battle,    //대결중 
        Reward,    //보상 확정중 
        Max,
    };

    //---------------------
    public static bool IsFirstEnter
    {
        get
        {
            // Stays true until any value is stored under FIRST_ENTER_KEYWORD, which
            // SetBattleDataList does.
            if (UserInfo.GetFirstEnter(FIRST_ENTER_KEYWORD) != null)
                return false;
            return true;
        }
        
    }

    public static int ClientLastTime
    {
        get
        {
            // A missing or non-integer stored string reads as 0; the setter stores the value as a
            // decimal string.
            string strLastUpdateTime = UserInfo.GetFirstEnter(FIRST_ENTER_KEYWORD_LAST_TIME);
            if (strLastUpdateTime == null)
                return 0;

            int time = 0;
            if (int.TryParse(strLastUpdateTime, out time) == false)
                return 0;

            return time;
        }
        set
        {
            string strVal = value.ToString();
            UserInfo.Instance.AppendFirstEnter(FIRST_ENTER_KEYWORD_LAST_TIME, strVal);
        }
    }

    const string FILE_PATH = "/BattleEquipInfo.txt";
    /// <summary>
    /// Friends below this level are never matched to a battle record and never listed as new
    /// opponents.
    /// </summary>
    public const int LEVEL_LIMIT = 16;
    public const string ACTION_SUCCESS = "success";
    public const string ACTION_FAIL = "fail";
    public const string ACTION_GIVE_UP = "giveup";
    public const string FIRST_ENTER_KEYWORD = "BattleFirstEnter";
    public const string FIRST_ENTER_KEYWORD_LAST_TIME = "BattleLastTime";
    //-----------------------------------------
    long m_nFriendHubUID = -1;
    FriendV4Info m_friendData = null;
    FishingBattleInfo m_battleInfo = null;

    BattleData m_data;
    string m_strFishId;
    /// <summary>
    /// Default length, restored by ResetInfo.
    /// </summary>
    float m_fFishLength = 0.5f;
    float m_fGotFishLength;
    int m_iRelayCount = 0;
    bool m_bWait = false;
    /// <summary>
    /// Set by SetBattleDataList when any record in Battle state has a relay count of 1.
    /// </summary>
    public static bool m_bNewMark = false;
    /// <summary>
    /// Number of records in Battle state after the last SetBattleDataList.
    /// </summary>
    public static int m_iMyTurnCount = 0;


    /// <summary>
    /// Read and then cleared by EscapeScene.
    /// </summary>
    static string m_strEscapeScene = string.Empty;
    public static string LastNotice = null;

    public static bool m_bTestUI = false;
    /// <summary>
    /// Index in the list where friends with no battle record begin.
    /// </summary>
    public static int m_iGuideItemIdx = 0;

    public static bool m_bForcePopup = false;

    public static bool m_bEnableBattleUI = true;
    public static bool m_bPlay = false;

    static List<FriendBattleData> m_listBattleData = new List<FriendBattleData>();

    public static bool IsAutoPopup
    {
        get
        {
            // True in battle mode or when a popup is forced.
            if (InGameInfo.IsBattleMode || m_bForcePopup)
                return true;
            return false;
        }
    }

    public static bool IsEnableUI
    {
        get
        {
            return m_bEnableBattleUI;
        }
    }

    public static bool IsPlay
    {
        get
        {
            return m_bPlay;
        }
    }

    public static void Clear()
    {
        s_Instance = null;
    }

    public static void SetEscapeScene(string strEscapeScene)
    {
        m_strEscapeScene = strEscapeScene;
    }

    public static bool IsBattleMission()
    {
        // True only when today's mission is a battle-win type and not yet complete.
        int type = DailyMissionEventInfo.Instance.GetTodayMissionType();

        if (type == (int)EVENT_MISSION_TYPE.BATTLE_WIN ||
         type == (int)EVENT_MISSION_TYPE.BATTLE_WIN_WITH_LEVEL)
        {
            return !DailyMissionEventInfo.Instance.IsTodayMissionComplete();
        }

        return false;
    }

    public static void EscapeScene()
    {
        // Only "MainTitleScene" leads to the main scene; every other value, including empty, goes
        // to the world map, and the value is cleared afterwards.
        if (BattleInfo.m_strEscapeScene == "MainTitleScene")
        {
            UnityScene.GoMain();
        }
        else if (m_strEscapeScene == "WorldMapScene")
        {
            UnityScene.GoWorld();
        }
        else
        {
            //기본은 월드맵으로
            UnityScene.GoWorld();
        }

        BattleInfo.SetEscapeScene(string.Empty);
    }


    public BattleData GetData()
    {
        return m_data;
    }

    public FishingBattleInfo GetCurrentBattleInfo()
    {
        return m_battleInfo;
    }



    public FriendV4Info GetBattleFriendData()
    {
        return m_friendData;
    }

    public long GetFriendHubUID()
    {
        // Returns 0, not -1, when no friend is set.
        if (m_friendData == null)
            return 0L;

        return m_friendData.hub_uid;
    }

    public string GetFishID()
    {
        return m_strFishId;
    }

    public float GetFishLength()
    {
        return m_fFishLength;
    }

    public float GetPrevGotFishLength()
    {
        return m_fGotFishLength;
    }

    public void RefreshRelayCount(int iCount)
    {
        m_iRelayCount = iCount;
    }

    public int GetRelayCnt()
    {
        return m_iRelayCount;
    }

    public int GetMyTurn()
    {
        // The player's turn follows the relays already made: a relay count of 2 gives turn 3.
        return m_iRelayCount + 1;
    }

    public void SetWaitState(bool bWait)
    {
        m_bWait = bWait;
    }

    public bool GetWaitState()
    {
        return m_bWait;
    }

    public static List<FriendBattleData> GetFriendDataList()
    {
        return m_listBattleData;
    }

    public static FriendBattleData GetFriendData(int idx)
    {
        // Only indexes past the end are caught here and logged; other indexes go straight to the
        // list indexer.
        if (idx > m_listBattleData.Count - 1)
        {
            if (D.L) Debug.LogError("m_listBattleData.Count : " + m_listBattleData.Count);
            return null;
        }


        return m_listBattleData[idx];
    }

    public static int GetCount()
    {
        return m_listBattleData.Count;
    }

    public static void ResetBattleDataList()
    {
        SetBattleDataList();
    }

    /// <summary>
    /// Rebuilds the list in three groups: records in Battle state sorted by relay count descending,
    /// the other records sorted the same way, then eligible friends with no record at all. Entries
    /// in the first two groups are dropped when their friend is null or has an empty hub_id.
    /// </summary>
    public static void SetBattleDataList()
    {
        m_listBattleData.Clear();
        List<FishingBattleInfo> battleData = UserInfo.ListFishingBattle;

        FriendBattleData data = null;
        List<FriendBattleData> listB = new List<FriendBattleData>();
        List<FriendBattleData> listA = new List<FriendBattleData>();

        // Flags are reset first, so an empty record list leaves the new mark off, the turn count
        // at 0 and no battle existing.
        BattleInfo.m_bNewMark = false;
        BattleInfo.m_iMyTurnCount = 0;
        UserInfo.IsBattleExist = false;

        for (int i = 0; i < battleData.Count; ++i)
        {
            // The constructor fills m_friendData with a fresh object, which stays in place unless
            // a friend below matches the record's hub_uid.
            data = new FriendBattleData();
            data.m_battleInfo = battleData[i];

            foreach (var item in UserInfo.MapFriendV4)
            {
                FriendV4Info info = item.Value;

                // Low-level friends are skipped before matching, so their records keep the
                // constructor's friend object.
                if (info.level < LEVEL_LIMIT)
                    continue;

                // While this is the first enter, any record with a relay count above 1 stores the
                // first-enter key, after which IsFirstEnter turns false.
                if (BattleInfo.IsFirstEnter && data.m_battleInfo.count > 1)
                    UserInfo.Instance.AppendFirstEnter(BattleInfo.FIRST_ENTER_KEYWORD);

                if (data.m_battleInfo.hub_uid == info.hub_uid)
                {
                    data.m_friendData = info;
                    break;
                }
            }

            // Records in Battle state go to the first group, all other states to the second.
            if (data.m_battleInfo.state == (int)BattleInfo.BattleState.Battle)
                listB.Add(data);
            else
            {
                //갱신
                if (BattleInfo.Instance.m_battleInfo != null && BattleInfo.Instance.m_battleInfo.hub_uid == data.m_battleInfo.hub_uid)
                {
                    BattleInfo.Instance.m_battleInfo = new FishingBattleInfo();
                    BattleInfo.Instance.m_battleInfo = data.m_battleInfo;
                }

                listA.Add(data);
            }

            // Rewritten on every pass, so it ends equal to the number of Battle-state records; the
            // exists flag is set only if at least one record came in.
            BattleInfo.m_iMyTurnCount = listB.Count;
            UserInfo.IsBattleExist = true;
        }

        // Sorts by relay count descending: counts 1, 3, 2 become 3, 2, 1.
        listB.Sort((d1, d2) =>
        {
            return d1.m_battleInfo.count.CompareTo(d2.m_battleInfo.count) * -1;
        }
        );

        for (int i = 0; i < listB.Count; ++i)
        {
            // The new mark is checked before the friend filter, so a count-1 battle sets it even
            // when its entry is dropped.
            if (listB[i].m_battleInfo != null && listB[i].m_battleInfo.count == 1)
                m_bNewMark = true;

            if (listB[i].m_friendData == null ||
                listB[i].m_friendData.hub_id.Length < 1)
                continue;

            m_listBattleData.Add(listB[i]);
        }

        //B그룹 Sorting Descent
        listA.Sort((d1, d2) =>
        {
            return d1.m_battleInfo.count.CompareTo(d2.m_battleInfo.count) * -1;
        }
        );

        //B그룹 리스트업
        for (int i = 0; i < listA.Count; ++i)
        {
            if (listA[i].m_friendData == null ||
                listA[i].m_friendData.hub_id.Length < 1)
                continue;

            m_listBattleData.Add(listA[i]);
        }

        // Equals the number of record-backed entries, which is where the record-less friends
        // start.
        m_iGuideItemIdx = m_listBattleData.Count;

        //전체 플레이한 친구 리스트업

        bool bContains = false;
        // Third group: friends with a non-empty hub_id and level of at least LEVEL_LIMIT whose
        // hub_uid matches no record, added in dictionary order with a null battle record.
        foreach (var item in UserInfo.MapFriendV4)
        {
            bContains = false;
            data = new FriendBattleData();
            data.m_friendData = item.Value;
            data.m_battleInfo = null;

            if (data.m_friendData.hub_id.Length < 1)
                continue;

            if (data.m_friendData.level < LEVEL_LIMIT)
                continue;


            //이미 리스트에 있으면 패스
            for (int i = 0; i < battleData.Count; ++i)
            {
                if (battleData[i].hub_uid == data.m_friendData.hub_uid)
                {
                    bContains = true;
                    break;
                }
            }

            //신규 친구 추가
            if (!bContains)
                m_listBattleData.Add(data);
        }

    }

    public void SetBattleFriendData(FriendV4Info data)
    {
        m_friendData = data;
    }

    public void SetBattleInfo(FishingBattleInfo info)
    {
        // A null record is logged and ignored, leaving the previous battle state in place.
        if (info == null)
        {
            if (D.L) Debug.LogError("BattleInfo null error");
            return;
        }

        m_battleInfo = info;

        string id = info.fish_id;

        m_data = GameData.GetBattleData(id);//battledata
        m_strFishId = id;
        m_iRelayCount = info.count;
        // Length grows by the increase per relay: base 30, increase 5 and count 3 give 45 now and
        // 40 for the previous catch; at count 0 the previous length is base minus one increase.
        m_fFishLength = m_data.m_fBaseLength + (m_data.m_fIncreaseLength * m_iRelayCount);
        m_fGotFishLength = m_data.m_fBaseLength + (m_data.m_fIncreaseLength * (m_iRelayCount - 1));

        // Waiting unless the state is None or Battle; Waiting, Reward, Invalid or any other value
        // sets it.
        m_bWait = (info.state == (int)BattleInfo.BattleState.None || info.state == (int)BattleInfo.BattleState.Battle) ? false : true;

        if (D.L) Debug.Log("BattleInfo - id=" + id + ",cnt=" + m_iRelayCount + ",length=" + m_fFishLength + ",wait=" + m_bWait + ", state=" + m_battleInfo.state);
    }

    /// <summary>
    /// Starts a new relay with no server record at the base length; m_fGotFishLength keeps whatever
    /// it held before.
    /// </summary>
    public void SetFirstBattleInfo(string strFishId)
    {
        m_battleInfo = null;
        m_data = GameData.GetBattleData(strFishId);
        m_strFishId = strFishId;
        m_iRelayCount = 0;
        m_fFishLength = m_data.m_fBaseLength;
        m_bWait = false;
        if (D.L) Debug.Log("SetFirstBattleInfo - id=" + strFishId + ",cnt=" + m_iRelayCount + ",length=" + m_fFishLength + ",wait=" + m_bWait);
    }

    /// <summary>
    /// Leaves m_battleInfo and m_friendData untouched.
    /// </summary>
    public void ResetInfo()
    {
        m_data = null;
        m_nFriendHubUID = -1;
        m_strFishId = null;
        m_fFishLength = 0.5f;
        m_iRelayCount = 0;
        m_bWait = false;
    }

    public bool IsAvailableBooster(long nBoosterUID)
    {
        // A UID of 0 means no booster was chosen and counts as available; otherwise the item must
        // exist, have etc data and a positive damage or stun booster.
        if (nBoosterUID == 0) // 아이템이 없음
            return true;

        FishingItem item = UserInfo.Instance.GetItem(nBoosterUID);
        if (item == null)
            return false;
        ItemEtcData data = GameData.GetItemEtc(item.m_strItemID);
        if (data == null)
            return false;

        if ((data.m_fDamageBooster > 0) ||
            (data.m_fStunBooster > 0))
            return true;

        return false;
    }

    public void GoWorldMap()
    {
        // The world map page is selected before the scene change.
        UnityScene.SelectWorldMapPage();
        UnityScene.GoWorld();
    }

    /// <summary>
    /// Logs each list entry at error level when D.L is set; entries are assumed to have a friend
    /// object.
    /// </summary>
    public static void TestPrintData()
    {
        if (m_listBattleData.Count == 0)
        {
            if (D.L) Debug.LogError("m_listBattleData.Count==0");
            return;
        }


        foreach (FriendBattleData data in m_listBattleData)
        {
            if (D.L) Debug.LogError("hubid:" + data.m_friendData.hub_id + ", hubuid:" + data.m_friendData.hub_uid + ", level:" + data.m_friendData.level);
        }
    }
}
