/*
 * Holds the guild teamwork state parsed by JsonToData: time windows, chest, reward tables,
 * reserved rewards and points. It also keeps a saved difficulty. Show, GoGame and
 * UpdateDataAndShowReward first refresh from the server through UpdateData. They then chain reward
 * popups before opening the teamwork popup or changing scene. MAP_ID and IsEnterGolden are static,
 * so other code reads them without an instance. They change when windows load or end.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuildTeamworkInfo
{
	const string KEY_DIFFICULTY = "G_TW_DIFF";

	public static string MAP_ID = string.Empty;
	/// <summary>
	/// Indexed by the clamped difficulty 0 to 2 to get the string saved under KEY_DIFFICULTY.
	/// </summary>
	static string[] s_arrStrDifficulty = {"0","1","2"};

	public static bool		IsEnterGolden = false;

	long m_nCurrentUID;
	GuildTeamworkData.TimeData m_currentTime;
	GuildTeamworkData.ChestData m_chest;

	JSONObject m_serverData;

	List<GuildTeamworkData.TimeData> m_listTime = new List<GuildTeamworkData.TimeData>();

	int m_iChestMaxLevel = 10;
	/// <summary>
	/// Rewards are kept twice: the dictionary for lookup by chest level, the list sorted by level
	/// for display.
	/// </summary>
	Dictionary<int, GuildTeamworkData.ChestInfoData> m_dicRewardData = new Dictionary<int, GuildTeamworkData.ChestInfoData>();
	List<GuildTeamworkData.ChestInfoData> m_listRewardData = new List<GuildTeamworkData.ChestInfoData>();

	GuildTeamworkData.ReservedReward m_rewardCur;
	GuildTeamworkData.ReservedReward m_rewardPrev;

	List<GuildTeamworkData.PointInfo> m_listPoint = new List<GuildTeamworkData.PointInfo>();

	public GuildTeamworkData.TimeData CurrentTimeData
	{
		get
		{
			return m_currentTime;
		}
	}

	public GuildTeamworkData.ChestData ChestData
	{
		get
		{
			return m_chest;
		}
	}

	public GuildTeamworkData.ChestInfoData ChestInfo
	{
		get
		{
			if (m_chest != null)
			{
				return GetChestInfo(m_chest.m_iLevel);
			}
			
			if (D.L)
			{
				Debug.LogError("m_chest is null!");
			}
			return null;
		}
	}

	public string ChestIcon
	{
		get
		{
			if (ChestInfo != null)
			{
				return ChestInfo.m_strChestIcon;
			}
			
			return null;
		}
	}

	/// <summary>
	/// Uses level 1 when no chest info is found.
	/// </summary>
	public string ChestName
	{
		get
		{
			int iChestLevel = 1;
			if (ChestInfo != null)
			{
				iChestLevel = ChestData.m_iLevel;
			}
			
			return GetChestName(iChestLevel);
		}
	}

	public int ChestMaxLevel
	{
		get
		{
			return m_iChestMaxLevel;
		}
	}

	public static string GetChestName(int level)
	{
		// Levels outside 1 to 10 become 1. The number is padded to two digits, so level 3 gives
		// "Gc_0001_03".
		if(1 > level || 10 < level)
		{
			level = 1;
		}

		return string.Format("Gc_0001_{0:00}", level);
	}

	public List<GuildTeamworkData.ChestInfoData> ListRewardData
	{
		get
		{
			return m_listRewardData;
		}
	}

	public bool HasReward
	{
		get
		{
			return m_rewardCur != null || m_rewardPrev != null;
		}
	}

	/// <summary>
	/// The previous reward is given out before the current one.
	/// </summary>
	public GuildTeamworkData.ReservedReward GetRewardData()
	{
		if(m_rewardPrev != null)
		{
			return m_rewardPrev;
		}

		return m_rewardCur;
	}

	/// <summary>
	/// Clears whichever slot holds this exact reference. ShowReward keeps reopening until both
	/// slots are empty.
	/// </summary>
	public void SetReceivedReward(GuildTeamworkData.ReservedReward data)
	{
		if(data == m_rewardPrev)
		{
			m_rewardPrev = null;
		}
		else if(data == m_rewardCur)
		{
			m_rewardCur = null;
		}
	}

	public List<GuildTeamworkData.PointInfo> ListPoint
	{
		get
		{
			return m_listPoint;
		}
	}

	int m_iDifficulty;
	int m_iDiffTemp = -1;

	public int DiffTemp
	{
		set
		{
			m_iDiffTemp = value;
		}
	}

	public int Difficulty
	{
		get
		{
			return m_iDifficulty;
		}

		// Clamps to 0 to 2 and saves. Example: setting 5 stores 2 and saves "2". Setting the
		// current value returns early without saving.
		set
		{
			if(m_iDifficulty == value)
			{
				return;
			}
			
			m_iDifficulty = value;
			
			if(m_iDifficulty < 0)
			{
				m_iDifficulty = 0;
			}
			else if(m_iDifficulty > 2)
			{
				m_iDifficulty = 2;
			}

			UserInfo.Instance.AppendFirstEnter(KEY_DIFFICULTY, s_arrStrDifficulty[m_iDifficulty]);
		}
	}
	
	void GetDifficultyFromSave()
	{
		m_iDifficulty = 0;
		string strDifficulty = UserInfo.GetFirstEnter(KEY_DIFFICULTY);
		if(string.IsNullOrEmpty(strDifficulty))
		{
			return;
		}
		
		// On failure TryParse leaves m_iDifficulty at 0. A parsed value is not clamped.
		if(!int.TryParse(strDifficulty, out m_iDifficulty))
		{
			if(D.L)
			{
				Debug.LogWarning("GetDifficultyFromSave() - int.TryParse failed. " + strDifficulty);
			}
		}
	}

	/// <summary>
	/// m_iDiffTemp starts at -1, so this is true until DiffTemp is set to the current difficulty.
	/// </summary>
	public bool CheckDiffculty
	{
		get
		{
			return !(m_iDiffTemp == m_iDifficulty);
		}
	}

	public GuildTeamworkInfo()
	{
		GetDifficultyFromSave();
	}

	/// <summary>
	/// Reserved rewards, the difficulty, MAP_ID and IsEnterGolden are left as they are.
	/// </summary>
	public void Clear()
	{
		ClearTimeData();
		if(m_chest != null)
		{
			m_chest.UnsetTimer();
		}
		m_chest = null;
		
		m_dicRewardData.Clear();
		m_listRewardData.Clear();

		m_serverData = null;

		m_listPoint.Clear();
	}

	public void ClearTimeData()
	{
		m_nCurrentUID = 0;
		m_currentTime = null;
		foreach(GuildTeamworkData.TimeData timeData in m_listTime)
		{
			timeData.UnsetTimer();
		}
		m_listTime.Clear();		
	}

	public void JsonToData(JSONObject jdata)
	{
		if(jdata == null)
		{
			if(D.L)
			{
				Debug.LogError("GuildTeamworkInfo.JsonToData() - jdata is null.");
			}
			return;
		}

		m_serverData = jdata;

		string strKey;

		strKey = "time";
		if(jdata.IsExists(strKey))
		{
			// The old windows are dropped only when a new "time" list arrives. Their timers are
			// removed first.
			ClearTimeData();

			foreach(JSONObject jtime in jdata[strKey].list)
			{
				GuildTeamworkData.TimeData time = new GuildTeamworkData.TimeData(jtime);
				m_listTime.Add(time);
			}
			if(m_listTime.Count > 0)
			{
				// After sorting by UID, the first window becomes current. Only that window is
				// subscribed to.
				m_listTime.Sort(GuildTeamworkData.TimeData.SortFunc);
				m_currentTime = m_listTime[0];
				m_nCurrentUID = m_currentTime.m_nUID;
				MAP_ID = m_currentTime.m_strMapID;
				m_currentTime.EventTimeDataChanged += OnTimeDataChanged;
			}
		}

		strKey = "chest_max_level";
		if(jdata.IsExists(strKey))
		{
			m_iChestMaxLevel = jdata[strKey].safeInt;
		}

		strKey = "chest";
		if(jdata.IsExists(strKey))
		{
			if(m_chest != null)
			{
				m_chest.UnsetTimer();
			}
			m_chest = new GuildTeamworkData.ChestData(jdata[strKey]);
		}

		strKey = "reward_list";
		if(jdata.IsExists(strKey))
		{
			// Appends without clearing. Dictionary.Add throws on a repeated chest level, so Clear
			// must run before a second reward_list loads.
			foreach(JSONObject jchest in jdata[strKey].list)
			{
				GuildTeamworkData.ChestInfoData chestInfo = new GuildTeamworkData.ChestInfoData(jchest);
				m_listRewardData.Add(chestInfo);
				m_dicRewardData.Add(chestInfo.m_iChestLevel, chestInfo);
			}
			m_listRewardData.Sort(delegate (GuildTeamworkData.ChestInfoData x, GuildTeamworkData.ChestInfoData y) {
				return x.m_iChestLevel.CompareTo(y.m_iChestLevel);
			});
		}

		strKey = "new_reward";
		if(jdata.IsExists(strKey))
		{
			JsonToRewardData(jdata[strKey]);
		}

		strKey = "point_list";
		if(jdata.IsExists(strKey))
		{
			foreach(JSONObject jpoint in jdata[strKey].list)
			{
				GuildTeamworkData.PointInfo pointInfo = new GuildTeamworkData.PointInfo(jpoint);
				m_listPoint.Add(pointInfo);
			}
		}

		strKey = "is_enter_golden";
		if(jdata.IsExists(strKey))
		{
			IsEnterGolden = jdata[strKey].safeBool;
		}

		// Reads the name through GuildInfo.Teamwork, not through this instance.
		GuildInfo.ChestName = GuildInfo.Teamwork.ChestName;
	}
	
	public void JsonToRewardData(JSONObject jNewReward)
	{
		if(jNewReward == null)
		{
			if(D.L)
			{
				Debug.LogError("GuildTeamworkInfo.JsonToRewardData() - jNewReward is null.");
			}
			return;
		}
		
		string strKey;
		
		strKey = "cur";
		if(jNewReward.IsExists(strKey))
		{
			m_rewardCur = new GuildTeamworkData.ReservedReward(jNewReward[strKey]);
		}
		
		strKey = "prev";
		if(jNewReward.IsExists(strKey))
		{
			m_rewardPrev = new GuildTeamworkData.ReservedReward(jNewReward[strKey]);
		}
	}

	public GuildTeamworkData.ChestInfoData GetChestInfo(int level)
	{
		if(m_dicRewardData.ContainsKey(level))
		{
			return m_dicRewardData[level];
		}
		
		if(D.L)
		{
			Debug.LogError("m_dicRewardData has no chest data.");
		}
		return null;
	}

	/// <summary>
	/// When the current window ends, it is removed, the chest is reset and the next window in UID
	/// order takes over. Calling CheckState(true) on the new window can raise this handler again at
	/// once, so windows that have already ended are skipped one after another.
	/// </summary>
	void OnTimeDataChanged(object sender, GuildTeamworkData.TimeDataChangeArgs args)
	{
		if(D.L)
		{
			Debug.Log("OnTimeDataChanged");
		}
		if(sender == m_currentTime && args.m_eState == GuildTeamworkData.TimeDataState.End)
		{
			m_listTime.Remove(m_currentTime);
			m_chest.Reset();
			if(m_listTime.Count > 0)
			{
				m_currentTime = m_listTime[0];
				m_currentTime.EventTimeDataChanged += OnTimeDataChanged;
				m_nCurrentUID = m_currentTime.m_nUID;
				MAP_ID = m_currentTime.m_strMapID;
				
				m_currentTime.CheckState(true);

				IsEnterGolden = true;
			}
			else
			{
				m_currentTime = null;
				m_nCurrentUID = 0;
				MAP_ID = string.Empty;
			}
		}
	}

	public void Show(PopupDelegateClose delClose = null)
	{
		UpdateData(delegate (bool bSuccess) {
			if(bSuccess)
			{
				if(HasReward)
				{
					ShowReward(delegate() {
						ShowJust(delClose);
					});
				}
				else
				{
					ShowJust(delClose);
				}
			}
		});
	}

	PopupCamera m_popupRefresh;
	/// <summary>
	/// Does nothing while a refresh popup is already held. The No button is hidden. On hide, data
	/// is refreshed and rewards shown, then the game loads on MAP_ID, or the main scene loads if
	/// the current map does not match.
	/// </summary>
	public void ShowRefreshPopup(System.Action delHide)
	{
		if(m_popupRefresh != null)
		{
			return;
		}
		
		m_popupRefresh = PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#TeamworkRefreshDesc", null);
		
		UnityUtil.SetLayerRecursively(m_popupRefresh.m_buttonNo, UnityLayer.Hide);
		
		m_popupRefresh.m_delegateHide = delegate (PopupCamera p) {
			if(delHide != null)
			{
				delHide();
			}
			GuildInfo.Teamwork.UpdateDataAndShowReward(delegate() {
				SoundManager.Instance.PlayUISound(UI_SOUND.ButtonGoFishing);
				MapInfo.m_strMapID = MAP_ID;
				if(MapInfo.currentMap.m_strID == MAP_ID)
				{
					LoadingCamera.BringIn(true);
					UnityScene.GoGame();
				}
				else
				{
					if(D.L)
					{
						Debug.LogError("Map data error. id = " + MAP_ID);
					}
					UnityScene.GoMain();
				}
			});
		};
	}

	public void GoGame(PopupDelegateClose delClose = null)
	{
		UpdateData(delegate (bool bSuccess) {
			if(bSuccess)
			{
				if(HasReward)
				{
					ShowReward(delegate() {
						ChangeScene();
					});
				}
				else
				{
					ChangeScene();
				}
			}
		});
	}

	/// <summary>
	/// On a map mismatch it only logs and stays in the current scene.
	/// </summary>
	void ChangeScene()
	{
		MapInfo.m_strMapID = MAP_ID;
		if(MapInfo.currentMap.m_strID == MAP_ID)
		{
			LoadingCamera.BringIn(true);
			UnityScene.GoGame();
		}
		else
		{
			if(D.L)
			{
				Debug.LogError("Map data error. id = " + MAP_ID);
			}
		}
	}

	public void UpdateData(System.Action<bool> delRes)
	{
		FishingReqGuildTeamworkUpdate req = new FishingReqGuildTeamworkUpdate();

		System.Action<bool> delResReward = delegate(bool bSuccess) {
			delRes(bSuccess);
		};

		// The loading indicator shows only outside the game. Input is locked in every case and
		// unlocked when the response arrives, before delRes runs.
		bool is_show_loading = UnityScene.IsInGame == false;

		if (is_show_loading)
		{
			PluginManager.Instance.ShowLoading();
		}

		UIManager.SafeLockInput();

		PhpManager.Instance.SendRequest(req, delegate (FishingResGuildTeamworkUpdate res) {
			if (is_show_loading)
			{
				PluginManager.Instance.HideLoading();
			}

			UIManager.SafeUnlockInput();

			// On failure an error popup is shown and delRes gets false. The callers then do
			// nothing further.
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				delResReward(false);
				return;
			}

			delResReward(true);
		});
	}

	public void ShowJust(PopupDelegateClose delClose = null)
	{
		ShowTeamwork(delClose);
	}

	PopupGuildTeamworkCamera m_popup;
	PopupGuildTeamworkCamera ShowTeamwork(PopupDelegateClose delClose = null)
	{
		m_popup = PopupGuildTeamworkCamera.Instantiate();
		m_popup.Show();
		m_popup.m_delegateClose = delegate () {
			if(delClose != null)
			{
				delClose();
			}
		};
		return m_popup;
	}

	readonly TimeSpan[] m_arrRemainAlaram = new TimeSpan[] {
		new TimeSpan(1,0,0),
		new TimeSpan(0,30,0),
		new TimeSpan(0,10,0),
		new TimeSpan(0,5,0),
		new TimeSpan(0,1,0),
		new TimeSpan(0,0,30),
		new TimeSpan(0,0,10)
	};
	/// <summary>
	/// Compares only the hours, minutes and seconds of the remaining time, so a message comes only
	/// in the second that matches an entry. Example: 0:30:00 left gives the alarm text, 0:29:59
	/// gives null. At zero, the finish text depends on whether fishing has reached Hooking.
	/// </summary>
	public string GetNoticeMessage()
	{
		if(CurrentTimeData == null || DateTime.Now > CurrentTimeData.m_timeEnd)
		{
			return null;
		}
		TimeSpan ts = (CurrentTimeData.m_timeEnd - DateTime.Now);
		string strNotice = null;
		if(ts.Hours == 0 && ts.Minutes == 0 && ts.Seconds == 0)
		{
			InGameProc inGameProc = InGameProc.Instance;
			if(inGameProc.m_eFishingState >= FISHING_STATE.Hooking)
			{
				strNotice = Localization.Get("#GuildTeamworkNotice_Finish1");
			}
			else
			{
				strNotice = Localization.Get("#GuildTeamworkNotice_Finish2");
			}
		}
		else
		{
			for(int i=0;i<m_arrRemainAlaram.Length;++i)
			{
				if(m_arrRemainAlaram[i].Hours == ts.Hours && m_arrRemainAlaram[i].Minutes == ts.Minutes && m_arrRemainAlaram[i].Seconds == ts.Seconds)
				{
					strNotice = Localization.Get("#GuildTeamworkNotice_Alarm", ts.Hours, ts.Minutes, ts.Seconds);
					break;
				}
			}
		}
		return strNotice;
	}

	public void UpdateDataAndShowReward(PopupDelegateClose delClose = null)
	{
		UpdateData(delegate (bool bSuccess) {
			if(bSuccess)
			{
				if(HasReward)
				{
					ShowReward(delClose);
				}
				else if(delClose != null)
				{
					delClose();
				}
			}
		});
	}

	/// <summary>
	/// On close it reopens itself while HasReward is true, so every reserved reward is shown in
	/// turn. delClose runs only after the last one.
	/// </summary>
	public void ShowReward(PopupDelegateClose delClose = null)
	{
		PopupTeamworkRewardCamera popup = PopupTeamworkRewardCamera.Instantiate();
		popup.Show();
		popup.m_delegateClose = delegate () {
			if(HasReward)
			{
				ShowReward(delClose);
			}
			else
			{
				if(delClose != null)
				{
					delClose();
				}
				
				PopupTeamworkRewardCamera.ReleaseSoundObject();
			}
		};
	}

	void Print()
	{
	}

	public static void ShowEnterFailPopup()
	{
		PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#GuildTeamwork_Error_CantJoin");
	}
}
