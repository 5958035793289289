/*
 * Holds the client-side state of the player's division season and drives its popups and server
 * requests. JsonToData reads the server's division_base block into the current and next time info,
 * tier, apply flags, rankings, fish list and last result. It also syncs the saved per-division NEW
 * data, so badges and first-time animations are raised again whenever the division UID changes.
 * m_iState follows the server, while m_iStateForUI can be moved ahead locally by ForceChangeState,
 * which either promotes the next division's times on the client or asks the server to sync under
 * m_bForceChangeLock. Show, StackDivisionPopup and ShowFishCamera chain result, reward, rule and
 * fish popups, and a per-slot table of previous and new catches feeds the fish list animations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using UnityEngine;

//-------------------------------------------------
public class UserDivisionInfo
{
	/// <summary>
	/// Minimum player level for division play; CanLevel and Show both gate on it.
	/// </summary>
	public const int LIMIT_LEVEL = 13;

	/// <summary>
	/// State codes compared against m_iState and m_iStateForUI and passed as keys to the
	/// remain-time lookups.
	/// </summary>
	public const int STATE_APPLY_NOW = 0;
	public const int STATE_MATCHING = 1;
	public const int STATE_RUNNING = 2;
	public const int STATE_WAITING = 3;
	//----------------------------------------
	public const string FIRST_NPC_KEY = "#FirstDivisionDesc";
	public const string EV_FIRST_DIVISION = "EV_DIV_FIRST";
	/// <summary>
	/// First-enter key holding the UID of the last division whose running state the player has
	/// already been shown; StackDivisionPopup and ShowFishCamera compare it with DivisionUID to
	/// detect a new season.
	/// </summary>
	public static string LAST_DIVISION_UID_KEY = "LAST_DIVISION_UID";
	/// <summary>
	/// First-enter key whose absence makes StackDivisionPopup open the rule popup; ShowRule writes
	/// it.
	/// </summary>
	const string AUTO_POPUP_RULE_KEY = "divisionrule_auto_popup";
	//----------------------------------------
	public const int STATE_EFFECT = 10;
	//----------------------------------------
	public Color COLOR_TEXT_DIVISION_RUNNING = new Color(1f, 0.578125f, 0f);
	public Color COLOR_TEXT_DIVISION_END = Color.white;
	//----------------------------------------
	public long DivisionUID {
		get { return m_nDivisionUID; }
	}

	public long ApplyDivisionUID {
		get { return m_nApplyDivisionUID; }
	}
	//----------------------------------------
	bool IsMyInfo				{ get; set; }
	//----------------------------------------
	public bool ShowNewMatch {
		get { return m_bShowNewMatch; }
		set { m_bShowNewMatch = value; }
	}
	public bool ShowResult {
		get { return m_bShowResult; }
	}
	public bool ChangedRankByFishList {
		get { return m_bChangeRankByFishList; }
	}
	//----------------------------------------
	long m_nDivisionUID = -1;
	long m_nApplyDivisionUID = -1;
	//----------------------------------------
	int m_iTier;
	int m_iTierPoint;
	int m_iGroup;
	//----------------------------------------
	public int m_iState;
	public int m_iStateForUI;
	//----------------------------------------s
	bool m_bApply;
	bool m_bAutoApply;
	//----------------------------------------
	bool m_bInGameUIOnState;
	bool m_bShowNewMatch;
	bool m_bShowResult;
	bool m_bChangeRankByFishList;
	/// <summary>
	/// Guards ShowReward so that only one reward request or popup is in flight; it is cleared on
	/// failure or when the reward popup closes.
	/// </summary>
	bool m_bShowRewardPopup;
	/// <summary>
	/// Backing values for AnimPoint and PrevPoint, whose setters clamp negatives to 0 (e.g. setting
	/// -5 stores 0).
	/// </summary>
	int animPoint;
	int prevPoint;
	//----------------------------------------
	UserDivisionData.RemainTimeInfo m_currDivisionInfo = new UserDivisionData.RemainTimeInfo();
	UserDivisionData.RemainTimeInfo m_nextDivisionInfo = new UserDivisionData.RemainTimeInfo();
	//----------------------------------------
	public UserDivisionData.RemainTimeInfo CurrDivisionInfo {
		get { return m_currDivisionInfo; }
	}

	public UserDivisionData.RemainTimeInfo NextDivisionInfo {
		get { return m_nextDivisionInfo; }
	}
	//----------------------------------------
	UserDivisionData.LastResultData m_lastResultData = new UserDivisionData.LastResultData();
	//----------------------------------------
	public UserDivisionData.LastResultData LastResult {
		get { return m_lastResultData; }
	}
	//----------------------------------------
	DivisionNewEventManager m_newEventManager = new DivisionNewEventManager();
	public DivisionNewEventManager NewEventManager {
		get { return m_newEventManager; }
	}
	//----------------------------------------
	UserDivisionData.InGameRankingInfo m_inGameRanking = new UserDivisionData.InGameRankingInfo();
	UserDivisionData.TotalRankInfo m_totalRanking = new UserDivisionData.TotalRankInfo();
	//----------------------------------------
	public UserDivisionData.InGameRankingInfo InGameRanking {
		get { return m_inGameRanking; }
	}
	public UserDivisionData.TotalRankInfo TotalRanking {
		get { return m_totalRanking; }
	}
	//----------------------------------------
	Dictionary<int, List<FishingItem>> m_dicTierReward = new Dictionary<int, List<FishingItem>>();
	Dictionary<string, List<FishingItem>> m_dicRankReward = new Dictionary<string, List<FishingItem>>();
	List<DivisionReservedRewardItemData> m_listReservedReward = new List<DivisionReservedRewardItemData>();
	//----------------------------------------
	UserDivisionData.DivisionFishDataList m_fishDataList = new UserDivisionData.DivisionFishDataList();
	//----------------------------------------
	public UserDivisionData.DivisionFishDataList FishDataList {
		get { return m_fishDataList; }
	}
	//----------------------------------------
	JSONObject m_serverData;
	//----------------------------------------
	DateTime m_dateTimeBegin;
	DateTime m_dateTimeEnd;
	//----------------------------------------
	public bool NewRewardExists;
	public int AnimPoint {
		get { return animPoint; }
		set { animPoint = value < 0 ? 0 : value; }
	}
	public int PrevPoint {
		get { return prevPoint; }
		set { prevPoint = value < 0 ? 0 : value; }
	}
    //----------------------------------------
    public bool IsApply
    {
        get { return m_bApply; }
    }
    public bool IsAutoApply {
        get {   return m_bAutoApply; }
    }
    //----------------------------------------
    public bool CanLevel
    {
        // True at level 13 or above, e.g. level 12 gives false and level 13 gives true.
        get {   return UserInfo.Data.m_iLevel >= LIMIT_LEVEL; }
    }
    //----------------------------------------
    public bool IsNoticeAutoApply()
    {
        // 자동 신청
        if(!m_bAutoApply)
        {
            // 첫 입장시 정보 (true면 정보박스를 np 함)
            string strTemp = UserInfo.GetFirstEnter("DivisionAutoApply");
            if(strTemp != null && strTemp != string.Empty)
            {
                bool bRes;
                bool.TryParse(strTemp, out bRes);
                if(bRes)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Stores the current auto-apply flag as text under the "DivisionAutoApply" event and saves at
    /// once.
    /// </summary>
    public void SaveAutoApply()
    {
        UserInfo.Instance.AppendEvent("DivisionAutoApply", UserInfo.Division.IsAutoApply.ToString());
        UserInfo.SaveNow();
    }
    //----------------------------------------
	public bool m_bInGameAnimationTime;
	public bool m_bPlayingStartAni;
	public bool m_bPlayingRankingAni;
	public bool m_bPlayingIncreaseAni;

	/// <summary>
	/// Forces the right frame while the division is in play and either the start animation or the
	/// first-ranking animation is still pending.
	/// </summary>
	public bool IsForceShowRightFrame {
		get {
			bool isStartAni = CheckStartAni();
			bool isRankingAni = CheckRankingAni();

			return IsPlay() && (isStartAni || isRankingAni);
		}
	}

	//----------------------------------------
	public bool CheckStartAni() {
		return CheckAni(DivisionAniType.Start);
	}

	/// <summary>
	/// Needs the division to be in play and the player's own in-game rank row to exist, so the
	/// first-ranking animation waits until there is a rank to show.
	/// </summary>
	public bool CheckRankingAni() {
		bool bRes = false;

		if(IsPlay()) {
			bool isRankAni = CheckAni(DivisionAniType.FirstRanking);
			bool isRanking = (InGameRanking.m_myData != null) ? true : false;

			bRes = isRankAni && isRanking;
		}

		return bRes;
	}
    //----------------------------------------
    public void Clear()
    {
        m_bForceChangeLock = false;

        m_bShowNewMatch = false;
        m_bShowResult = false;
        
        m_currDivisionInfo.Clear();
		m_nextDivisionInfo.Clear();
		m_inGameRanking.Clear();
		m_newEventManager.Clear();
		m_totalRanking.Clear();
		m_fishDataList.Clear();
		m_lastResultData.Clear();
    }
    //----------------------------------------
    public void JsonToData(JSONObject jdata)
    {
		if(m_bForceChangeLock) {
			if(D.L)	UnityEngine.Debug.Log("Release m_bForceChangeLock");
			m_bForceChangeLock = false;
		}

		// Recreates any sub-object that might be null before it is filled below.
		if(m_currDivisionInfo == null) {
			m_currDivisionInfo = new UserDivisionData.RemainTimeInfo();
		}
		if(m_nextDivisionInfo == null) {
			m_nextDivisionInfo = new UserDivisionData.RemainTimeInfo();
		}
		if(m_inGameRanking == null) {
			m_inGameRanking = new UserDivisionData.InGameRankingInfo();
		}
		if(m_totalRanking == null) {
			m_totalRanking = new UserDivisionData.TotalRankInfo();
		}
		if(m_fishDataList == null) {
			m_fishDataList = new UserDivisionData.DivisionFishDataList();
		}

		JSONObject jbase = jdata["division_base"];		
		m_serverData = jbase;

		//----------------------------------------
		if(jbase.IsExists("show")) {
			JSONObject jshow = jbase["show"];
			m_bShowNewMatch = jshow["new_match"].safeBool;
			m_bShowResult = jshow["result"].safeBool;
		}
		//----------------------------------------
		if(jbase.IsExists("time")) {
			JSONObject jtime = jbase["time"];
			if(jtime.IsExists("cur")) {
				m_currDivisionInfo.JsonToData(jtime["cur"]);
				// Sets begin/end and the UID before SyncSaveData, which compares this UID with the
				// saved one to decide whether a new division opened.
				m_dateTimeBegin = m_currDivisionInfo.GetRemainTime(1);
				m_dateTimeEnd = m_currDivisionInfo.GetRemainTime(2);
				m_nDivisionUID = m_currDivisionInfo.GetUID();
				SyncSaveData();
                UpdateStateInfo(m_currDivisionInfo.GetState());

                // 새로운 시즌
                if(this.CanLevel && UserInfo.GetFirstEnter(EV_FIRST_DIVISION) == null)
                {
                    NewEventManager.AddNewEvent(DivisionNewType.First);
                }

				CheckAndRemoveInvalidEvent();
            }
			if(jtime.IsExists("next")) {
				m_nextDivisionInfo.JsonToData(jtime["next"]);
			}
		}
		//----------------------------------------
		if(jbase.IsExists("user")) {
			JSONObject juser = jbase["user"];
			m_iTier = juser["tier"].safeInt;
			// Also mirrored into UserInfo.Tier so other screens can read the tier without this
			// object.
			UserInfo.Tier = m_iTier;
			m_iTierPoint = juser["tier_point"].safeInt;
			m_iGroup = juser["group"].safeInt;
		}
		//----------------------------------------
		if(jbase.IsExists("apply")) {
			JSONObject japply = jbase["apply"];
			m_bAutoApply = japply["auto_state"].safeBool;
			m_bApply = japply["manual_state"].safeBool;
			// Recomputed after both flags are read so the applied UID matches them.
			UpdateApplyDivision();
		}
		//----------------------------------------
		if(jbase.IsExists("ingame_rank")) {
			m_inGameRanking.JsonToData(jbase["ingame_rank"]);
		}
		//----------------------------------------
		if(jbase.IsExists("total_rank")) {
			TotalRanking.JsonToData(jbase["total_rank"]);
		}
		//----------------------------------------
		if(jbase.IsExists("target_fish")) {
			FishDataList.JsonToData(jbase["target_fish"], false);
		}
		//----------------------------------------
		if(jbase.IsExists("result")) {
			LastResult.JsonToData(jbase["result"]);
		}
		//----------------------------------------
		if(jbase.IsExists("has_reward")) {
			bool isRewardExists = jbase["has_reward"].safeBool;
			NewRewardExists = isRewardExists;
			if(isRewardExists) {
				AddNewEvent(DivisionNewType.HasReward);
			}
			else {
				RemoveNewEvent(DivisionNewType.HasReward);
			}
		}
    }

    /// <summary>
    /// While on, AddNewEvent drops NewOpen and NewRank notices.
    /// </summary>
    public void SetInGameUIDisplayState(bool bOn)
    {
        m_bInGameUIOnState = bOn;
    }

    //----------------------------------------
    public void AddNewEventHandler(GameObject obj, EventHandler<DivisionNewEventArgs> handler)
    {
		NewEventManager.AddNewEventHandler(obj, handler);
    }

	/// <summary>
	/// Drops NewOpen and NewRank while the in-game UI is on; every other type, and every type while
	/// it is off, goes to the manager.
	/// </summary>
	public void AddNewEvent(DivisionNewType eNewType) {
		if(m_bInGameUIOnState) {
			switch(eNewType) {
				case DivisionNewType.NewOpen:
				case DivisionNewType.NewRank:
					return;
				default:
					break;
			}
		}

		NewEventManager.AddNewEvent(eNewType);
    }

	public void RemoveNewEvent(DivisionNewType eNewType) {
		NewEventManager.RemoveNewEvent(eNewType);
    }

	public void AddAnimation(DivisionAniType eAniType) {
		NewEventManager.AddAnimation(eAniType);
	}

	public void RemoveAnimation(DivisionAniType eAniType) {
		NewEventManager.RemoveAnimation(eAniType);
	}

	public void CheckAndRemoveInvalidEvent() {
		NewEventManager.CheckAndRemoveInvalidEvent();
    }

    /// <summary>
    /// Steps through every integer value from NewRecord1 to NewRecord5 inclusive and clears each
    /// one.
    /// </summary>
    public void RemoveNewEventOnFishList()
    {
		for(DivisionNewType eNewType = DivisionNewType.NewRecord1; (int)eNewType <= (int)DivisionNewType.NewRecord5; eNewType++) {
            NewEventManager.RemoveNewEvent(eNewType);
        }
    }

	public bool CheckNew(DivisionNewType eNewType) {
        return NewEventManager.CheckNew(eNewType);
    }

	public bool CheckAni(DivisionAniType eAniType) {
		return NewEventManager.CheckAni(eAniType);
	}

    /// <summary>
    /// True if any value of DivisionNewType is set in the manager.
    /// </summary>
    public bool CheckAllNew()
    {
		foreach(DivisionNewType eNewType in Enum.GetValues(typeof(DivisionNewType))) {
			if(NewEventManager.CheckNew(eNewType))
				return true;
        }
        return false;
    }

    public bool CheckNewRecord()
    {
		for(DivisionNewType eNewType = DivisionNewType.NewRecord1; (int)eNewType <= (int)DivisionNewType.NewRecord5; eNewType++) {
			if(NewEventManager.CheckNew(eNewType))
				return true;
        }
        return false;
    }
    //----------------------------------------
    public void CheckTimeOver()
    {
        if (m_currDivisionInfo != null)
        {
            m_currDivisionInfo.CheckTimerOver();
        }
    }

    //----------------------------------------
    //----------------------------------------
    public void UpdateStateInfo(int iState)
    {
        m_iState = iState;
        m_iStateForUI = m_iState;
    }

    //----------------------------------------
    //----------------------------------------
    public void SyncData(int iLastState, Action<bool> delRes)
    {
        if (iLastState != m_iState)
        {
            UpdateData(false, delRes);
        }
        else
        {
            delRes.Invoke(true);
        }
    }

    //----------------------------------------
    void SyncSaveData() {
        FishingNewDivisionData data = NewEventManager.Data;
        if(data.m_nDivisionUID != m_nDivisionUID) {
            NewEventManager.AddNewEvent(DivisionNewType.NewOpen);
            data.m_nDivisionUID = m_nDivisionUID;

            data.m_iMyRank = 0;
            data.m_iEarnGold = 0;
            data.m_strMyRecord = string.Empty;
            data.m_bStartAni = true;
            data.m_bRankingAni = true;
            data.m_bFishListAni = true;

            UserInfo.Instance.Save_NewDivisionData();
        }

        if(data.m_bStartAni) {
            AddAnimation(DivisionAniType.Start);
        }
        if(data.m_bRankingAni) {
            AddAnimation(DivisionAniType.FirstRanking);
        }
        if(data.m_bFishListAni) {
            AddAnimation(DivisionAniType.FirstFishList);
        }
    }

    //----------------------------------------
    //----------------------------------------
    //----------------------------------------
    public void UpdateData(bool bReqResult, Action<bool> delRes)
    {
        FishingReqDivisionUpdate req = new FishingReqDivisionUpdate();

        PluginManager.Instance.ShowLoading();
        UIManager.SafeLockInput();

        PhpManager.Instance.SendRequest(req, delegate(FishingResDivisionUpdate res)
        {
            PluginManager.Instance.HideLoading();
            UIManager.SafeUnlockInput();

            //Protocol error.
            if (res.IsReturnFail)
            {
                PopupCamera.ShowProtocolErrorMsg(res);
                delRes.Invoke(false);
                return;
            }

            delRes.Invoke(true);
        }
        );
    }

    //----------------------------------------
    //----------------------------------------
    //----------------------------------------
    public void ShowNpcCamera(string strKey, PopupNpcDialogCamera.DelegateClose delClose = null)
    {
        PopupNpcDialogCamera popup = PopupNpcDialogCamera.Instantiate();
        
        if (strKey == FIRST_NPC_KEY)
        {
            UserInfo.Instance.AppendFirstEnter(EV_FIRST_DIVISION, "true");
            UserInfo.Save();
            EventInfo.SendEvent(EV_FIRST_DIVISION);
        }

        popup.m_delegateClose = delClose;
        NpcDialogUISytle uiStyle = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Rachel_Small, 0.8f);
        popup.ShowCustomDialog(strKey, uiStyle);
    }

    //----------------------------------------
    void SetLastDivisionUpdate()
    {
        UserInfo.Instance.AppendFirstEnter(LAST_DIVISION_UID_KEY, string.Format("{0}", UserInfo.Division.DivisionUID));
		NewEventManager.RemoveNewEvent(DivisionNewType.NewOpen);
    }

    //----------------------------------------
    //----------------------------------------
    //----------------------------------------
    public void Show()
    {
        if (UserInfo.Data.m_iLevel < LIMIT_LEVEL)
        {
            ShowNpcCamera("#DivisionLevelLimit", null);
            return;
        }

        //Update
        UpdateData(true, delegate(bool a)
        {
            if (UserInfo.Division.m_bShowResult && !UserInfo.Division.LastResult.m_bIsSleep)
            {
                //Show Result BUT the function is Popup client condition. (So, client can decide a time for showing)
                PopupDivisionLastResultCamera pnow = PopupDivisionLastResultCamera.Instantiate();                
                pnow.Init(UserInfo.Division.LastResult);
                pnow.Show();

                if (UserInfo.Division.LastResult.m_bIsReward)
                {
                    // ShowReward invokes StackDivisionPopup right after opening the reward popup,
                    // not when it closes; if the reward request fails or a reward popup is already
                    // open, StackDivisionPopup is not reached.
                    ShowReward(false, StackDivisionPopup);
                }
                else
                {
                    StackDivisionPopup();
                }
            }
            else
            {
                StackDivisionPopup();
            }

        });
    }

    //----------------------------------------
    void StackDivisionPopup()
    {
        long nLastTime;
        long.TryParse(UserInfo.GetFirstEnter(LAST_DIVISION_UID_KEY), out nLastTime);

        if(UserInfo.GetFirstEnter(AUTO_POPUP_RULE_KEY) == null)
        {
            ShowRule(false);
        }

        // The first time a running division is seen, it is marked as seen. If the player has no
        // in-game rank yet, the first-time fish popup is queued ahead of the main division popup,
        // and closing it clears the new-match mark.
        if(nLastTime != UserInfo.Division.DivisionUID && m_iStateForUI == STATE_RUNNING)
        {
            SetLastDivisionUpdate();

            if (UserInfo.Division.InGameRanking.m_myData == null)
            {
                ShowFishCamera(UserInfo.Division.DivisionUID, UserInfo.UserUID, true, (PopupDivisionFishCamera popup) =>
                    {
                        UserInfo.Division.ShowNewMatch = false;
                        WorldMapBottomUI.Instance.UpdateNewMark();
                    });
            }
        }

        //Priority manager
        PopupDivisionCamera popup = PopupDivisionCamera.Instantiate();
        popup.Init();
        PopupPriorityManager.ShowRequest(popup);
    }

    //----------------------------------------
    public void ShowRule(bool bForceShow = true)
    {        
        if(UserInfo.GetFirstEnter(AUTO_POPUP_RULE_KEY) == null)
        {
            UserInfo.Instance.AppendFirstEnter(AUTO_POPUP_RULE_KEY, "true");
        }

        PopupDivisionRuleCamera pnow = PopupDivisionRuleCamera.Instantiate();
        pnow.Init();

        if(bForceShow)
        {
            pnow.ShowNow();
        }
        else
        {
            pnow.Show();
        }
    }

    //----------------------------------------
    public void ShowFishCamera(long nDivisionUID, long nUserUID, bool bFirst = false, PopupDivisionFishCamera.DelegateHide delegateHide = null, bool bIgnoreOpponent = false)
    {
        bool bIsApply = this.IsApply || this.IsAutoApply;
        if ((UserInfo.Division.m_iStateForUI == STATE_RUNNING || UserInfo.Division.m_iStateForUI == STATE_WAITING) == false || bIsApply == false)
        {
            PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#DivisionOnFishBeforeRunning");
            return;
        }

        if (bFirst == false)
        {
            long nLastTime;
            long.TryParse(UserInfo.GetFirstEnter(LAST_DIVISION_UID_KEY), out nLastTime);
            
            if(nLastTime != UserInfo.Division.DivisionUID && nDivisionUID == UserInfo.Division.DivisionUID && nUserUID.CompareTo(UserInfo.UserUID) == 0 && m_iStateForUI == STATE_RUNNING)
            {
                SetLastDivisionUpdate();

                if (UserInfo.Division.InGameRanking.m_myData == null)
                {
                    bFirst = true;
                }
            }

            // When the main division popup already exists, the season is marked as seen and the
            // normal list is forced, so the first-time flow is not stacked over it.
            if(PopupPriorityManager.IsExistPopupDivisionCamera())
            {
                SetLastDivisionUpdate();
                bFirst = false;
            }
        }

        ShowPopupDivisionFishCamera(nDivisionUID, nUserUID, bFirst, delegateHide, bIgnoreOpponent);
    }

    //----------------------------------------
    void ShowPopupDivisionFishCamera(long divisionUID, long userUID, bool bFirst = false, PopupDivisionFishCamera.DelegateHide delegateHide = null, bool bIgnoreOpponent = false)
    {
        if (bFirst)
        {
            UserInfo.Division.FishDataList.ResetUpdate();

            PopupDivisionFishCamera popup = PopupDivisionFishCamera.Instantiate();

            popup.Init(divisionUID, userUID, bFirst, 0L, 0, null);
            popup.m_delegateHide = delegateHide;
            PopupPriorityManager.ShowRequest(popup);
            return;
        }

        FishingReqDivisionFishList2 req = new FishingReqDivisionFishList2();
        req.m_nDivisionUID = divisionUID;

        UserDivisionData.RankingData opponentRank = null;

        if (UserInfo.UserUID.CompareTo(userUID) == 0)
        {
            opponentRank = UserInfo.Division.GetNearestRankInfo();
            long nOpponentUserUID = 0;
            if (opponentRank != null)
            {
                nOpponentUserUID = opponentRank.m_nUserUID;
            }
            req.m_nMyUserUID = userUID;
            req.m_nOpponentUserUID = nOpponentUserUID;
            req.m_bIgnoreOpponent = bIgnoreOpponent;
            IsMyInfo = true;
        }
        else
        {
            opponentRank = UserInfo.Division.GetRankDataFromUserUID(userUID);
            req.m_nMyUserUID = UserInfo.UserUID;
            req.m_nOpponentUserUID = userUID;
            req.m_bIgnoreOpponent = bIgnoreOpponent;
            IsMyInfo = false;
        }

        PluginManager.Instance.ShowLoading();
        UIManager.SafeLockInput();

        bool bIsMyInfo = UserInfo.UserUID.CompareTo(userUID) == 0;
        PhpManager.Instance.SendRequest(req, bIsMyInfo, delegate(FishingResDivisionFishList2 res)
        {
            PluginManager.Instance.HideLoading();
            UIManager.SafeUnlockInput();
            // After input is unlocked, a further 0.5 second input lock follows.
            PluginManager.LockInputTimer(0.5f);

            //Protocol error.
            if (res.IsReturnFail)
            {
                PopupCamera.ShowProtocolErrorMsg(res);
                return;
            }

            // An empty or null response list opens no popup. Otherwise the popup is built from the
            // locally held list for that side, not from res.m_listFish.
            if (res.m_listFish != null && res.m_listFish.Count > 0)
            {
                //Check first
                List<UserDivisionData.DivisionFishData> listFishData = null;
                if(UserInfo.UserUID.CompareTo(userUID) == 0)
                {
                    listFishData = UserInfo.Division.FishDataList.m_listFishData;
                }
                else
                {
                    listFishData = UserInfo.Division.FishDataList.m_listFishDataOpponent;
                }

                if(listFishData != null)
                {
                    int point = 0;
                    long nUserUID = res.m_nUserUID;

					// Any positive point total on the held list forces bFirst false, e.g. points
					// 0, 0, 15 sum to 15.
					point = listFishData.Sum(d => d.m_iPoint);
                    if(point > 0) {
						bFirst = false;
                    }

                    if(bFirst)
                    {
                        PopupDivisionFishCamera popup = PopupDivisionFishCamera.Instantiate();

                        popup.Init(divisionUID, userUID, bFirst, nUserUID, res.m_nMyRank, res.m_opponentRankData);
                        popup.m_delegateHide = delegateHide;
                        PopupPriorityManager.ShowRequest(popup);
                    }
                    else
                    {
                        PopupDivisionFishCamera popup = PopupDivisionFishCamera.Instantiate();

                        popup.Init(divisionUID, userUID, bFirst, nUserUID, res.m_nMyRank, res.m_opponentRankData);
                        popup.ShowNow();
                        popup.m_delegateHide = delegateHide;
                        popup.CreateList(listFishData);
                    }
                }
            }
        }
        );
    }

    /// <summary>
    /// Set while ForceChangeState waits on a server sync; new state changes are ignored meanwhile.
    /// It is cleared by JsonToData, by Clear, or by the sync callback when the new state's time has
    /// not yet passed.
    /// </summary>
    private bool m_bForceChangeLock = false;

	public bool IsSyncLock {
		get { return m_bForceChangeLock; }
	}

    //--------------------------------------------
    // WorldMap 들어가기 전에 DIVISION이 waiting인데 running으로 들어가기전에 WorldMap이 실행되는 경우가 있음.
    // 이를 방지하기 위해 수동으로 강제 변경함.
    //--------------------------------------------
    public void ForceChangeState(int iChangeState, System.Action delUpdate = null)
    {
		if(m_bForceChangeLock) 
			return;

		// The UI state is changed before any check, so a same-state call returns with nothing else
		// done.
		int iPrevState = m_iStateForUI;
		m_iStateForUI = iChangeState;

		if(m_iStateForUI == iPrevState)
			return;

        bool bServerSync = false;
        // A server sync is needed when the current division has no time entry for the new state,
        // or when the next division's waiting time has already been reached. Otherwise the change
        // is handled on the client.
        if (m_currDivisionInfo.IsExistTimeInfo(m_iStateForUI) == false || DateTime.Now >= m_nextDivisionInfo.GetRemainTime(STATE_WAITING))
        {
            bServerSync = true;
        }


        if (bServerSync)
        {
			if(D.L)
				UnityEngine.Debug.LogError("Call SyncData");

			m_bForceChangeLock = true;

            SyncData(-1, delegate(bool bRes)
			{
				if(bRes)
				{
					// If the new state's time has already passed after syncing, the lock stays on
					// and delUpdate is not called.
					if(DateTime.Now >= m_currDivisionInfo.GetRemainTime(m_iStateForUI))
					{
						if(D.L)	UnityEngine.Debug.LogError("Check server.");
					}
					else
					{
						if(delUpdate != null)
						{
							delUpdate();
						}

						m_bForceChangeLock = false;
					}
				}
			});
        }
        else
        {
            // Waiting to apply-now means the next division has started, so its data is promoted
            // locally without a request.
            if ((iPrevState == STATE_WAITING) && (iChangeState == STATE_APPLY_NOW))
            {
                UpdateNextDataByClient();
            }

            if (delUpdate != null)
            {
                delUpdate();
            }
        }

		if(D.L)
			Debug.Log("ForceChangeState prev = " + iPrevState + ", curr = " + m_iStateForUI + ", m_iState = " + m_iState);
    }

    //--------------------------------------------
    //--------------------------------------------
    public void UpdateNextDataByClient()
    {
        m_nDivisionUID = m_nextDivisionInfo.GetUID();
        m_currDivisionInfo.UpdateRemainTimeData(m_nextDivisionInfo.m_dicRemainTimeInfo);
        m_dateTimeBegin = m_currDivisionInfo.GetRemainTime(1);
        m_dateTimeEnd = m_currDivisionInfo.GetRemainTime(2);


        //정보는 동일 하지만, syncsavedata에서는 division uid가 변경되었는지 확인하는 함수이다.
        m_inGameRanking.Clear();
		m_totalRanking.Clear();
        SyncSaveData();
    }

    //--------------------------------------------
    public bool IsPlay()
    {
        if (!CanLevel)
            return false;

        bool bPlay = (DateTime.Now >= m_dateTimeBegin) ? true : false;
        bool bEnd = (DateTime.Now < m_dateTimeEnd) ? true : false; 

        return (bPlay && bEnd) ? true : false;
    }

    //--------------------------------------------
    void UpdateApplyDivision()
    {
        if (m_bApply || m_bAutoApply)
        {
            if (m_currDivisionInfo.GetState() == STATE_APPLY_NOW)
            {
                m_nApplyDivisionUID = m_nDivisionUID;
            }
            else if (m_nextDivisionInfo.GetState() == STATE_APPLY_NOW)
            {
                m_nApplyDivisionUID = m_nextDivisionInfo.m_nDivisionUID;
            }
            else
            {
                m_nApplyDivisionUID = -1;
            }
        }
        else
        {
            m_nApplyDivisionUID = -1;
        }
    }

    //--------------------------------------------
    public bool IsApplyCurrentDivision()
    {
        return m_nApplyDivisionUID == m_nDivisionUID;
    }

    //--------------------------------------------
    public bool IsExistTimeInfo(int iState)
    {
        if (m_currDivisionInfo == null)
            return false;

        return m_currDivisionInfo.IsExistTimeInfo(iState);
    }

    //--------------------------------------------
    public DateTime GetRemainTime(int iState)
    {
        if (m_currDivisionInfo == null)
            return DateTime.Now;

        return m_currDivisionInfo.GetRemainTime(iState);
    }

    //--------------------------------------------
    public DateTime GetNextRemainTime(int iState)
    {
        if (m_nextDivisionInfo == null)
            return DateTime.Now;

        return m_nextDivisionInfo.GetRemainTime(iState);
    }

    //--------------------------------------------
    //--------------------------------------------
    //--------------------------------------------
    public void SendRequestApply(bool bApply, System.Action delUpdateUI)
    {
        //신청취소
        if (!bApply)
        {
            PopupCamera pconfirm = PopupCamera.Instantiate();
            pconfirm.m_textTitle.LocalizedText = "#PopupTitle_Notice";
            pconfirm.m_textContents.LocalizedText = "#DivisionCancelConfirm";
            pconfirm.m_delegateCommand = delegate(PopupCamera p, bool bYes)
            {
                p.Hide();

                if (bYes)
                {
                    SendRequestApply(bApply, IsAutoApply, delUpdateUI);
                }
            };

            pconfirm.Show();
        }
        else
        {
            SendRequestApply(bApply, IsAutoApply, delUpdateUI);
        }
    }

    //--------------------------------------------
    public void SendRequestAutoApply(bool bAutoApply, System.Action delUpdateUI)
    {
        SendRequestApply(IsApply, bAutoApply, delUpdateUI);

    }

    //--------------------------------------------
    void SendRequestApply(bool bApply, bool bAutoApply, System.Action delUpdateUI)
    {
        FishingReqDivisionApply req = new FishingReqDivisionApply();
        req.m_nDivisionUID = m_nDivisionUID;
        req.m_bApply = bApply;
        req.m_bAutoApply = bAutoApply;

        PluginManager.Instance.ShowLoading();
        UIManager.SafeLockInput();

        PhpManager.Instance.SendRequest(req, delegate(FishingResDivisionApply res)
        {
            PluginManager.Instance.HideLoading();
            UIManager.SafeUnlockInput();

            PluginManager.LockInputTimer(0.5f);

            //Protocol error.
            if (res.IsReturnFail)
            {
                PopupCamera.ShowProtocolErrorMsg(res);
                return;
            }

            string text = string.Empty;
            if (m_bAutoApply != res.m_bAutoApply)
            {
                if (res.m_bAutoApply)
                {
                    text = "#PopupDivisionAutoApply";
                }
                else
                {
                    text = "#PopupDivisionAutoApplyCancel";
                }

                PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", text);
            }
            else
            {
                if (m_bApply != res.m_bApply)
                {
                    if (res.m_bApply)
                    {
                        text = "#PopupDivisionApplyDone";
                    }
                    else
                    {
                        text = "#PopupDivisionApplyCancel";
                    }

                    PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", text);
                }
            }

            m_bApply = res.m_bApply;
            m_bAutoApply = res.m_bAutoApply;
            UpdateApplyDivision();

            //Update UI
            delUpdateUI.Invoke();
        }
        );
    }

    //--------------------------------------------
    //--------------------------------------------
    //--------------------------------------------
    public void ShowReward(bool showForce, PopupDelegateClose delClose = null)
    {
        if (m_bShowRewardPopup)
        {
            return;
        }
        m_bShowRewardPopup = true;

        PluginManager.Instance.ShowLoading();
        UIManager.SafeLockInput();

        FishingReqDivisionRewardList req = new FishingReqDivisionRewardList();

        PhpManager.Instance.SendRequest(req, delegate(FishingResDivisionRewardList res)
        {
            PluginManager.Instance.HideLoading();
            UIManager.SafeUnlockInput();

            //Protocol error.
            if (res.IsReturnFail)
            {
                PopupCamera.ShowProtocolErrorMsg(res);
                m_bShowRewardPopup = false;
                return;
            }

            //--
            PopupDivisionRewardCamera popupReward = PopupDivisionRewardCamera.Instantiate();
            popupReward.m_delegateClose = new PopupDivisionRewardCamera.DelegateClose(() =>
            {
                m_bShowRewardPopup = false;
            });

            if(showForce) {
                popupReward.ShowNow();
            }
            else {
                popupReward.Show();
            }
            
            if (delClose != null)
            {
                delClose();
            }
        });
    }

    //--------------------------------------------
    public void SetRewardList(JSONObject jresReward)
    {
        foreach (var pair in m_dicRankReward)
        {
            pair.Value.Clear();
        }
        m_dicRankReward.Clear();

        foreach (var pair in m_dicTierReward)
        {
            pair.Value.Clear();
        }
        m_dicTierReward.Clear();

        m_listReservedReward.Clear();

        if (jresReward == null)
        {
            return;
        }

        // Rank rewards are keyed by the rank string; an entry without "list" is skipped, and
        // Dictionary.Add throws if the same rank appears twice.
        string jsonKey = "rank_reward_list";
        if (jresReward.IsExists(jsonKey))
        {
            foreach (JSONObject jdata in jresReward[jsonKey].list)
            {
                string strRank = jdata["rank"].safeStr;

                if (jdata.IsExists("list"))
                {
                    List<FishingItem> list = new List<FishingItem>();
                    foreach (JSONObject jreward in jdata["list"].list)
                    {
                        FishingItem item = new FishingItem();
                        item.m_strItemID = jreward["id"].safeStr;
                        item.m_iCount = jreward["count"].safeInt;

                        string attrStr = string.Empty;
                        if (jreward.IsExists("attr"))
                        {
                            attrStr = jreward["attr"].safeStr;
                        }

                        // Only an attr beginning with a newline carries an upgrade value: the rest
                        // is parsed as an int, so "\n3" gives 3, and an unparsable rest gives 0.
                        if (attrStr.StartsWith("\n"))
                        {
                            int iUp;
                            int.TryParse(attrStr.Substring(1), out iUp);
                            item.m_iUpgrade = iUp;
                        }
                        list.Add(item);
                    }

                    m_dicRankReward.Add(strRank, list);
                }
            }
        }

        jsonKey = "tier_reward_list";
        if (jresReward.IsExists(jsonKey))
        {
            foreach (JSONObject jdata in jresReward[jsonKey].list)
            {
                List<FishingItem> list = new List<FishingItem>();
                int iTier = jdata["tier"].safeInt;
                
                // The first entry for a tier wins, and later duplicates are skipped.
                if(m_dicTierReward.ContainsKey(iTier))
                {
                    continue;
                }

                foreach (JSONObject jreward in jdata["list"].list)
                {
                    FishingItem item = new FishingItem();
                    item.m_strItemID = jreward["id"].safeStr;

                    // The count for this item ID is read as a double and multiplied by 100 before
                    // truncation, e.g. 1.25 becomes 125; other items read the count as an int.
                    if(item.m_strItemID.Equals("Ie_9998_01"))
                    {
                        item.m_iCount = (int)(jreward["count"].safeDouble*100);
                    }
                    else
                        item.m_iCount = jreward["count"].safeInt;

                    list.Add(item);
                }

                m_dicTierReward.Add(iTier, list);
            }
        }

        jsonKey = "my_reward_list";
        if (jresReward.IsExists(jsonKey))
        {
            foreach (JSONObject jdata in jresReward[jsonKey].list)
            {
                DivisionReservedRewardItemData item = new DivisionReservedRewardItemData(jdata);
                if(item.m_listRankReward.Count < 2 || item.m_listTierReward.Count < 5)
                {
                    // 서버 리워드 필드 명이 달라서 스킵.
                    continue;
                }
                m_listReservedReward.Add(item);
            }

            RefreshReservedReward();
        }
    }

    /// <summary>
    /// The reward badge is on when any reserved entry still has a rank, tier or guild reward not
    /// taken; an empty list turns it off.
    /// </summary>
    public void RefreshReservedReward()
    {
        bool isNew = false;
        foreach (DivisionReservedRewardItemData item in m_listReservedReward)
        {
            if (!item.m_bTakenRankReward || !item.m_bTakenTierReward || !item.m_bTakenGuildReward)
            {
                isNew = true;
                break;
            }
        }

        if(D.L) {
            Debug.LogError("NewRewardExists: " + NewRewardExists + ", isNew: " + isNew);
        }

        NewRewardExists = isNew;

        if(isNew) {
            AddNewEvent(DivisionNewType.HasReward);
        }
        else {
            RemoveNewEvent(DivisionNewType.HasReward);
        }
    }

    //--------------------------------------------
    public List<FishingItem> GetTierRewardList(int tier)
    {
        if (m_dicTierReward.ContainsKey(tier))
        {
            return m_dicTierReward[tier];
        }

        return null;
    }

    //--------------------------------------------
    public Dictionary<int, List<FishingItem>> GetTierRewardListAll()
    {
        return m_dicTierReward;
    }

    //--------------------------------------------
    public Dictionary<string, List<FishingItem>> GetRankRewardListAll()
    {
        return m_dicRankReward;
    }

    //--------------------------------------------
    public List<DivisionReservedRewardItemData> GetReservedRewardList() {
        return m_listReservedReward;
    }

    //--------------------------------------------
    public string GetNoticeMessage()
    {
        if (GuildInfo.Battle.m_iState != 2) // STATE_END
        {
            return null;
        }

        TimeSpan ts = m_dateTimeEnd - DateTime.Now;
        //1시간전
        if (ts.Hours == 1 && ts.Minutes == 0 && ts.Seconds == 0)
        {
            return Localization.Get("#DivisionNotice_Alarm", ts.Hours, ts.Minutes, ts.Seconds);
        }
        else if (ts.Hours >= 1)
        {
            //1시간 이하만,, 체크
            return null;
        }

        // Alerts at 30, 10, 5 and 1 minutes and at 30 and 10 seconds, each on the exact second,
        // e.g. 00:05:00 alerts and 00:05:01 does not. STATE_EFFECT supplies the 10.
        if (ts.Minutes == 30 && ts.Seconds == 0
            || ts.Minutes == STATE_EFFECT && ts.Seconds == 0
            || ts.Minutes == 5 && ts.Seconds == 0
            || ts.Minutes == 1 && ts.Seconds == 0
            || ts.Minutes == 0 && ts.Seconds == 30
            || ts.Minutes == 0 && ts.Seconds == 10)
        {
            return Localization.Get("#DivisionNotice_Alarm", ts.Hours, ts.Minutes, ts.Seconds);
        }
        else if (ts.Minutes == 0 && ts.Seconds == 0)
        {
            InGameProc proc = Singleton<InGameProc>.Instance;
            if (proc.m_eFishingState >= FISHING_STATE.Waiting)
            {
                return Localization.Get("#DivisionNotice_Finish1");
            }
            else
            {
                return Localization.Get("#DivisionNotice_Finish2");
            }
        }

        return null;
    }

    //--------------------------------------------
    // Fish Info
    //--------------------------------------------
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	void UpdateTestData(string strProtocolPath, DelegateUpdateData delUpdateData) {
		if(File.Exists(strProtocolPath)) {
			if(D.L)
				UnityEngine.Debug.LogError("Caution! Test data. name = " + strProtocolPath);

			string str = File.ReadAllText(strProtocolPath);
			JSONObject jdata = new JSONObject(str);
			delUpdateData(jdata);
		}
		else {
			delUpdateData(null);
		}
	}

	private delegate void DelegateUpdateData(JSONObject jobj);

	/// <summary>
	/// Pairs one slot's catch before and after an update. The constructor and CheckAndUpdateData
	/// mark the new data as updated. CheckAndUpdateData ignores its prevData argument, so the
	/// baseline stays the one from the first update since the last reset.
	/// </summary>
	class FishUpdateData {
		UserDivisionData.DivisionFishData prevData;
		UserDivisionData.DivisionFishData newData;

		public FishUpdateData(UserDivisionData.DivisionFishData _prevData, UserDivisionData.DivisionFishData _newData) {
			prevData = _prevData;
			newData = _newData;
			newData.m_bUpdate = true;
		}

		public UserDivisionData.DivisionFishData PrevData {
			get { return prevData; }
		}

		public UserDivisionData.DivisionFishData NewData {
			get { return newData; }
		}

		public void CheckAndUpdateData(UserDivisionData.DivisionFishData _prevData, UserDivisionData.DivisionFishData _newData) {
			newData = _newData;
			newData.m_bUpdate = true;
		}
	}

	Dictionary<int, FishUpdateData> m_dicFishUpdateState = new Dictionary<int, FishUpdateData>();

	/// <summary>
	/// Returns null for a slot with no recorded update.
	/// </summary>
	FishUpdateData GetFishUpdateData(int index) {
		FishUpdateData updateData; m_dicFishUpdateState.TryGetValue(index, out updateData);
		return updateData;
	}

	/// <summary>
	/// A slot counts as new when an update exists without a previous catch.
	/// </summary>
	public bool IsNewFish(int index) {
		if(!IsMyInfo) {
			return false;
		}
		bool bRes = false;
		FishUpdateData updateData = GetFishUpdateData(index);
		if(updateData != null && updateData.PrevData == null) {
			bRes = true;
		}
		return bRes;
	}

	public bool IsUpdateFish(int index) {
		if(!IsMyInfo) {
			return false;
		}
		bool bRes = false;
		FishUpdateData updateData = GetFishUpdateData(index);
		if(updateData != null) {
			bRes = true;
		}
		return bRes;
	}

	/// <summary>
	/// True when the slot had a previous catch of the same fish ID, telling an improved record
	/// apart from a different fish.
	/// </summary>
	public bool IsUpdateFishSame(int index) {
		if(!IsMyInfo) {
			return false;
		}
		bool bRes = false;
		FishUpdateData updateData = GetFishUpdateData(index);
		if(updateData != null && IsUpdateFish(index)) {
			UserDivisionData.DivisionFishData prevData = updateData.PrevData;
			UserDivisionData.DivisionFishData newData = updateData.NewData;
			if(prevData != null && prevData.m_strFishId.CompareTo(newData.m_strFishId) == 0) {
				bRes = true;
			}
		}
		return bRes;
	}

	/// <summary>
	/// When isPrev is set but no previous catch exists, it falls back to the new fish ID; no update
	/// gives an empty string.
	/// </summary>
	public string GetUpdateFishID(int index, bool isPrev) {
		string strFishID = string.Empty;

		FishUpdateData updateData = GetFishUpdateData(index);
		if(updateData != null) {
			if(isPrev && updateData.PrevData != null) {
				strFishID = updateData.PrevData.m_strFishId;
			}
			else if(updateData.NewData != null) {
				strFishID = updateData.NewData.m_strFishId;
			}
		}
		
		return strFishID;
	}

    /// <summary>
    /// Point gain for a slot, clamped at 0, e.g. 30 to 45 gives 15, nothing to 20 gives 20, and 50
    /// to 40 gives 0.
    /// </summary>
    public int GetPointUp(int index)
    {
        int res = 0;
        FishUpdateData updateData = GetFishUpdateData(index);
        if(updateData != null) {
            if(updateData.PrevData == null) {
                res = updateData.NewData.m_iPoint;
            }
            else {
				res = updateData.NewData.m_iPoint - updateData.PrevData.m_iPoint;
            }
        }
		return (res < 0 ? 0 : res);
    }

    /// <summary>
    /// Grade of the previous catch from fish ID and length, or -1 when none exists; unlike
    /// GetNewRank, it does not check IsMyInfo.
    /// </summary>
    public int GetPrevRank(int index)
    {
		FishUpdateData updateData = GetFishUpdateData(index);
        if(updateData == null || updateData.PrevData == null) {
            return -1;
        }
		return GameData.GetFishGrade(updateData.PrevData.m_strFishId, updateData.PrevData.m_fFishLen);
    }

    public int GetNewRank(int index)
    {
        if (!IsMyInfo)
        {
            return -1;
        }

        FishUpdateData updateData = GetFishUpdateData(index);
        if(updateData == null || updateData.NewData == null) {
            return -1;
        }
		return GameData.GetFishGrade(updateData.NewData.m_strFishId, updateData.NewData.m_fFishLen);
    }

	/// <summary>
	/// Creates the slot's record on the first update and otherwise replaces only the new data,
	/// keeping the first baseline.
	/// </summary>
	public void SetUpdateFish(int index, UserDivisionData.DivisionFishData prevData, UserDivisionData.DivisionFishData newData) {
		FishUpdateData updateData = GetFishUpdateData(index);
		if(updateData == null) {
			updateData = new FishUpdateData(prevData, newData);
		}
		else {
			updateData.CheckAndUpdateData(prevData, newData);
		}

		if(D.L)
			Debug.LogWarning("===== FishUpdateData =====>[" + index + "] PrevData " + (prevData == null ? "null" : prevData.m_iPoint.ToString()) + ", NewData " + newData.m_iPoint);
	
		m_dicFishUpdateState[index] = updateData;
	}

	public void ResetUpdateFish() {
		// Sets every existing key to null before Clear.
		foreach(int i in m_dicFishUpdateState.Keys.ToList()) {
			m_dicFishUpdateState[i] = null;
		}
		m_dicFishUpdateState.Clear();
	}

    //--------------------------------------------
    public UserDivisionData.RankingData GetNearestRankInfo()
    {
		int iMyRank = TotalRanking.m_myRanking.m_rankingData.m_iRank;
		if(iMyRank == 0 && InGameRanking.m_myData != null) {
			iMyRank = InGameRanking.m_myData.m_iRank;
		}

        UserDivisionData.RankingData res = null;

        List<UserDivisionData.RankingData> listRanking = InGameRanking.m_listRanking;
        if (listRanking == null || listRanking.Count == 0)
        {
            listRanking = TotalRanking.m_listRanking.Select(rank => rank.m_rankingData).ToList();
        }

		if(listRanking != null && listRanking.Count > 0 && iMyRank > 0) {
			res = listRanking.Aggregate((current, next) => iMyRank != current.m_iRank ? (iMyRank > 1 && (iMyRank - 1) == current.m_iRank) ? current : (iMyRank == 1 && (iMyRank + 1) == current.m_iRank) ? current : next : next);
		}

		if(res != null) {
			if(res.m_iRank == 0 || res.m_nUserUID == UserInfo.UserUID) {
				res = null;
			}
		}

        return res;
    }

    //--------------------------------------------
    public UserDivisionData.RankingData GetRankDataFromUserUID(long userUID)
    {
        UserDivisionData.RankingData res = null;

        List<UserDivisionData.RankingData> listRanking = InGameRanking.m_listRanking;
        for (int i = 0; i < listRanking.Count; ++i)
        {
            UserDivisionData.RankingData rankingData = listRanking[i];
            if (rankingData == null)
                continue;

            if (rankingData.m_nUserUID == userUID)
            {
                res = rankingData;
                break;
            }
        }

        return res;
    }

    //--------------------------------------------
    public UserDivisionData.UserData GetUserDataFromUserUID(long userUID)
    {
        UserDivisionData.UserData res = null;

        foreach (UserDivisionData.UserData data in TotalRanking.m_listRanking)
        {
            if (data.m_rankingData.m_nUserUID == userUID)
            {
                res = data;
                break;
            }
        }

        return res;
    }

	//--------------------------------------------
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public void Print() {
		if(D.L)
			UnityEngine.Debug.Log(
				"m_iState = " + m_iState + 
				", m_iStateForUI = " + m_iStateForUI + 
				", m_nDivisionUID = " + m_nDivisionUID + 
				", m_iTier = " + m_iTier + 
				", m_iTierPoint = " + m_iTierPoint + 
				", m_iGroup = " + m_iGroup + 
				", m_bAutoApply = " + m_bAutoApply + 
				", m_bApply = " + m_bApply
				);
    }
}
