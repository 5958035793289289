/*
 * Tracks the player's dungeon session. SetDataAfterLogin combines GameData.ListDungeonTurnData
 * with the server's per-map state into lists of DungeonTurnInfo keyed by map ID. Enter then picks
 * the turn matching the server play level, records the top level and boss fish, and builds a
 * DungeonNpcKeyword whose dialog-tag queues are found by probing localization keys. Time windows
 * in DungeonServerInfo.ListTimeInfo drive m_currTimeInfo (set by CheckDungeonTime) and
 * m_nextTimeInfo (set by SetNextTimeInfo), which the finish, notice and countdown methods read.
 * All DungeonInfo state is static and shared, and Reset clears the per-run flags between entries.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One level of a dungeon map: its target fish with parallel caught flags, its level and its energy
/// cost, filled by SetData from static turn data and the server state for the map.
/// </summary>
public class DungeonTurnInfo {
	#region members
	public List<string>	m_listTargetFish = new List<string>();
	/// <summary>
	/// Index-parallel to m_listTargetFish: entry i says whether target i counts as caught.
	/// </summary>
	public List<bool> m_listGotState = new List<bool>();
	public int 	m_iLevel;
	public int 	m_iConsumeEnergy;

	/// <summary>
	/// Set by SafeUpdateGotState when a target that was uncaught becomes caught, and kept true
	/// until it is cleared through DungeonInfo.IsNewComplete.
	/// </summary>
	public bool m_bChangeState;

	private DungeonTurnData m_data;
	#endregion

	#region inner property
	public bool IsClear {
		get {
			// Fewer flags than targets counts as not clear; a level with no targets counts as
			// clear because the loop never runs.
			if (m_listGotState.Count < m_listTargetFish.Count)
			{
				if(D.L){Debug.LogWarning("Data matching error!");}
				return false;
			}

			bool retVal = true;
			for (int i = 0; i < m_listTargetFish.Count; i++)
			{
				if (m_listGotState[i] == false)
				{
					retVal = false;
					break;
				}
			}
			return retVal;
		}
	}
	#endregion

	#region inner function
	public int GetGotCount()
	{
		int n = 0;
		for (int i = 0; i < m_listGotState.Count; i++)
		{
			if (m_listGotState[i])
				n++;
		}
		return n;
	}

	public DungeonTurnData GetData()
	{
		return m_data;
	}

	/// <summary>
	/// The lists are cleared before refilling, so a second call rebuilds them. The method returns
	/// false when the data is null or the map has no server state; a new instance then keeps empty
	/// lists and level 0.
	/// </summary>
	public bool SetData(DungeonTurnData data)
	{
		m_data = data;
		if (m_data == null)
		{
			if(D.L){Debug.LogError("data null.");}
			return false;
		}

		m_iLevel = data.m_iLevel;
		m_iConsumeEnergy = data.m_iConsumeEnergy;
		FishingDungeonState state = null;
		int iServerPlayLv = 1;

		if (DungeonServerInfo.DicState != null
		&& DungeonServerInfo.DicState.ContainsKey(m_data.m_strMapID) == true)
		{
			state = DungeonServerInfo.DicState[m_data.m_strMapID];
			iServerPlayLv = state.m_iLevel;
			m_listTargetFish.Clear();
			m_listGotState.Clear();
			AddTargetFishInfo(iServerPlayLv, m_data.m_strFishId1, state.m_bGotFish1);
			AddTargetFishInfo(iServerPlayLv, m_data.m_strFishId2, state.m_bGotFish2);
			AddTargetFishInfo(iServerPlayLv, m_data.m_strFishId3, state.m_bGotFish3);
			return true;
		}
		else
		{
			if(D.L){Debug.LogError("DicState error. map id=" + m_data.m_strMapID);}
		}
		return false;
	}

	private void AddTargetFishInfo(int iPlayLevel, string strFishId, bool bGot)
	{
		// Fish IDs that are null or exactly one character long are skipped, so a level may hold
		// fewer than three targets.
		if (strFishId == null || strFishId.Length == 1)
		{
			return;
		}

		m_listTargetFish.Add(strFishId);
		bool bFinalGot = bGot;
		// Only the level equal to the server play level uses the server flag. For example, with
		// play level 3, a level-2 target is marked caught and a level-4 target uncaught, whatever
		// bGot says.
		if (m_iLevel < iPlayLevel)
		{
			bFinalGot = true;
		}
		else if (m_iLevel > iPlayLevel)
		{
			bFinalGot = false;
		}
		m_listGotState.Add(bFinalGot);
	}

	/// <summary>
	/// Copies the server flags directly, without the level comparison SetData applies. It requires
	/// SetData to have stored non-null data, because m_strMapID is read from it.
	/// </summary>
	public void UpdateGotState()
	{
		FishingDungeonState state = null;
		if (DungeonServerInfo.DicState != null
		&& DungeonServerInfo.DicState.ContainsKey(m_data.m_strMapID) == true)
		{
			state = DungeonServerInfo.DicState[m_data.m_strMapID];
			SafeUpdateGotState(0, state.m_bGotFish1);
			SafeUpdateGotState(1, state.m_bGotFish2);
			SafeUpdateGotState(2, state.m_bGotFish3);
		}
	}

	private void SafeUpdateGotState(int idx, bool bGot)
	{
		// The index is checked only against the list length, so slots beyond the targets that were
		// added are ignored.
		if (idx < m_listGotState.Count)
		{
			if (m_listGotState[idx] == false
			&& m_bChangeState == false)
			{
				m_bChangeState = (m_listGotState[idx] == bGot) ? false : true;
			}

			m_listGotState[idx] = bGot;
		}
	}
	#endregion
}


/// <summary>
/// Collects the NPC dialog base tags for one map, per event: first entry, middle event, before the
/// boss, per-level clear and map clear. It keeps only tags whose localization keys exist.
/// </summary>
public class DungeonNpcKeyword
{
	/// <summary>
	/// These numbers are formatted as "NPC05", "NPC10" and "NPC11" by MakeNpcDialogData, and
	/// GetNpcType maps those strings back.
	/// </summary>
	private enum DungeonNpc {
		Alexa = 5,
		Alice = 10,
		Yohen = 11,
	}
	private string m_strMapId;
	private int[] m_arrNpcNumber = new int[] { 
		(int)DungeonNpc.Alexa,
		(int)DungeonNpc.Alice,
		(int)DungeonNpc.Yohen,
		};

	public Queue<CustomNpcDialogInfo> m_queueFirstMapKey = new Queue<CustomNpcDialogInfo>();
	public Queue<CustomNpcDialogInfo> m_queueMiddleEventKey = new Queue<CustomNpcDialogInfo>();
	public Queue<CustomNpcDialogInfo> m_queueBossBeforeKey = new Queue<CustomNpcDialogInfo>();
	public Queue<CustomNpcDialogInfo> m_queueLevelClearKey = new Queue<CustomNpcDialogInfo>();
	public Queue<CustomNpcDialogInfo> m_queueMapClearKey = new Queue<CustomNpcDialogInfo>();

	/// <summary>
	/// DungeonInfo.m_iCurrMapMaxLv must already be set, because it bounds the level-clear loop;
	/// DungeonInfo.Enter sets it before calling this.
	/// </summary>
	public void InitKeywordInfo(string strMapId)
	{
		m_strMapId = strMapId;
		//	pattern 상수는 localization.txt 참조
		
		//	1) first enter
		m_queueFirstMapKey = MakeKeywordQueue("FirstEnter{0}_{1}");
		
		//	2) middle event
		m_queueMiddleEventKey = MakeKeywordQueue("MiddleEvent{0}_{1}");
		
		//	3) boss battle before
		m_queueBossBeforeKey = MakeKeywordQueue("BossBefore{0}_{1}");
		
		//	5) dungeon clear
		m_queueMapClearKey = MakeKeywordQueue("MapClear{0}_{1}");		
		
		//	4) level clear
		string keywordLvClear = "Lv_Clear{0}_{1}";
		List<string> listLvClear = new List<string>();
		// Levels run from 1 to one below the maximum. With a maximum of 3, "Lv_Clear{0}_{1}"
		// becomes "Lv1_Clear{0}_{1}" and "Lv2_Clear{0}_{1}", and the top level gets no pattern.
		for (int iLv = 1; iLv < DungeonInfo.m_iCurrMapMaxLv; iLv++) {
			string strReplceFormat = string.Format("Lv{0}_", iLv);
			string keyword = keywordLvClear.Replace("Lv_", strReplceFormat);
			listLvClear.Add(keyword);
		}

		m_queueLevelClearKey = MakeKeywordQueue(listLvClear.ToArray());
	}
	
	/// <summary>
	/// For each pattern, orders 1, 2, 3 and so on are probed until one finds no dialog, so a
	/// sequence stops at the first missing order number.
	/// </summary>
	private Queue<CustomNpcDialogInfo> MakeKeywordQueue(params string[] arrFormat)
	{
		Queue<CustomNpcDialogInfo> queue = new Queue<CustomNpcDialogInfo>();
		CustomNpcDialogInfo dialogData;

		dialogData = new CustomNpcDialogInfo();

		for (int i = 0; i < arrFormat.Length; i++) {
			int order = 1;
			string mapTag = GetMapTag(i, arrFormat);
			CustomNpcDialogInfo added = null;
			do 
			{
				added = MakeNpcDialogData(order, mapTag);
				if (added != null)
				{
					queue.Enqueue(added);
				}
				order++;
			}
			while (added != null);
		}
		return queue;
	}

	private CustomNpcDialogInfo MakeNpcDialogData(int order, string strMapTag)
	{
		bool bValid = false;
		
		// Worked trace for map ID X, pattern "FirstEnter{0}_{1}" and order 1: the map tag is
		// "#X_FirstEnter{0}_{1}", this gives "#X_FirstEnter1_{0}", the NPC step gives
		// "#X_FirstEnter1_NPC05", and the probed key is "#X_FirstEnter1_NPC05_01".
		string strNumberForm = string.Format(strMapTag, order, "{0}");
		
		CustomNpcDialogInfo ret = null;
		for (int i = 0; i < m_arrNpcNumber.Length; i++) {
			string strNpcId = string.Format("NPC{0:00}", m_arrNpcNumber[i]);
			
			string strFinalMapTag = string.Format(strNumberForm, strNpcId);
			string finaltag = string.Format("{0}_01", strFinalMapTag);
			string strKeyword = Localization.Get(finaltag);
			// A Localization.Get result that differs from the key is treated as an existing entry.
			// The loop does not break, so when several NPCs match, the last one in m_arrNpcNumber
			// order wins.
			if(strKeyword.CompareTo(finaltag) != 0)
			{
				ret = new CustomNpcDialogInfo();
				ret.m_style = new NpcDialogUISytle(NpcType.None);
				// The base tag is stored without the "_01" suffix that was probed.
				ret.m_strBaseTag = strFinalMapTag;
				ret.m_style.eNpcType = GetNpcType(strNpcId);
			}
		}
		
		return ret;
	}

	private string GetMapTag(int idx, string[] format)
	{
		return string.Format("#{0}_{1}", m_strMapId, format[idx]);
	}

	private NpcType GetNpcType(string strNpcId)
	{
		if (string.Compare(strNpcId, "NPC05") == 0)
		{
			return NpcType.Alexa;
		}	
		else if (string.Compare(strNpcId, "NPC10") == 0)
		{
			return NpcType.Alice;
		}
		else if (string.Compare(strNpcId, "NPC11") == 0)
		{
			return NpcType.Yohen;
		}
		return NpcType.None;
	}
	
	/// <summary>
	/// A keyword counts as already seen when UserInfo holds a first-enter record under it.
	/// </summary>
	private bool CheckSavedKeyword(string keyword)
	{
		if(keyword == null || UserInfo.GetFirstEnter(keyword) == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns null when the first dialog's tag is already recorded, so only the head tag decides
	/// for the whole sequence. An empty queue gives a null key and is returned as is.
	/// </summary>
	public Queue<CustomNpcDialogInfo> GetFirstEnter()
	{
		string key = GetKeyword(m_queueFirstMapKey);

		if(CheckSavedKeyword(key)) {
			return null;
		}
		return m_queueFirstMapKey;
	}

	/// <summary>
	/// Returns the queue without checking whether it was already seen.
	/// </summary>
	public Queue<CustomNpcDialogInfo> PeekFirstEnter()
	{
		string key = GetKeyword(m_queueFirstMapKey);
		return m_queueFirstMapKey;
	}
	
	public Queue<CustomNpcDialogInfo> GetMiddleEvent()
	{
		string key = GetKeyword(m_queueMiddleEventKey);
		if(CheckSavedKeyword(key)) {
			return null;
		}
		return m_queueMiddleEventKey;
	}
	
	public Queue<CustomNpcDialogInfo> GetBossBefore()
	{
		string key = GetKeyword(m_queueBossBeforeKey);
		if(CheckSavedKeyword(key)) {
			return null;
		}
		return m_queueBossBeforeKey;
	}
	
	/// <summary>
	/// Builds a new queue on each call, holding the level-clear dialogs whose base tag contains
	/// "Lv" plus the level number. It then applies the same seen check to the head of that queue.
	/// </summary>
	public Queue<CustomNpcDialogInfo> GetLevelClear(int iCurrLevel)
	{
		Queue<CustomNpcDialogInfo> queue = new Queue<CustomNpcDialogInfo>();
		foreach(CustomNpcDialogInfo dialogData in m_queueLevelClearKey)
		{
			string strLevel = string.Format("Lv{0}", iCurrLevel);
			if(dialogData.m_strBaseTag.Contains(strLevel)) {
				queue.Enqueue(dialogData);
			}
		}

		string key = GetKeyword(queue);
		if(CheckSavedKeyword(key)) {
			return null;
		}

		return queue;
	}
	
	public Queue<CustomNpcDialogInfo> GetMapClear()
	{
		string key = GetKeyword(m_queueMapClearKey);
		if(CheckSavedKeyword(key)) {
			return null;
		}
		return m_queueMapClearKey;
	}

	/// <summary>
	/// Null or empty queues give null, which CheckSavedKeyword treats as not seen.
	/// </summary>
	private string GetKeyword(Queue<CustomNpcDialogInfo> queue) {
		if(queue == null || queue.Count == 0) {
			return null;
		}
		return queue.Peek().m_strBaseTag;
	}
}

/// <summary>
/// Static session holder for the dungeon that is currently being played. It also reaches the server
/// data through the inherited DungeonServerInfo statics.
/// </summary>
public class DungeonInfo : DungeonServerInfo
{
	private const string EV_TUT_WORLDMAP			= "EV_DG_W";
	private const string TUT_WORLDMAP				= "#Dungeon_TutorDescA";

	public delegate void DelegateCloseAfter(bool bTutorial);
	public static int m_iOriginalWorldMapPage;			// 복귀할 지도 페이지 번호	
	public static PopupDungeonCamera m_popupDungeon;
	public static PopupCamera m_popupNotice;

	private static DungeonInfo sInstance = new DungeonInfo();

	#region member variable
	private static FishingDungeonTimeInfo	m_nextTimeInfo;
	/// <summary>
	/// m_nextTimeInfo is the closest future window chosen by SetNextTimeInfo. m_currTimeInfo is the
	/// window that contains now, set by CheckDungeonTime and cleared by Reset.
	/// </summary>
	private static FishingDungeonTimeInfo	m_currTimeInfo;
	public static DungeonTurnInfo m_currTargetInfo;
	/// <summary>
	/// The highest m_iLevel among the current map's turns, recomputed by GetCurrTargetInfo and 0
	/// when the map is not found.
	/// </summary>
	public static int m_iCurrMapMaxLv;
	public static string m_strBossFishID;
    private static PopupNpcDialogCamera m_popupNpc;

	public static DungeonNpcKeyword m_npcKeyword;
	#endregion

	#region public variable
	public static bool m_bClearLevel = false;
	public static bool m_bClearMapAni = false;
	public static bool m_bClearMap = false;
	public static bool m_bTimeOver = false;		//	도망 버튼을 사용 했을 경우 사용하는 변수

	/// <summary>
	/// Set by CheckTargetFish to whether the last fish checked is a target of the current turn.
	/// </summary>
	public static bool m_bTargetFish = false;

	/// <summary>
	/// Map ID to its turns, rebuilt by SetDataAfterLogin; turns whose map lacks server state are
	/// left out.
	/// </summary>
	public static Dictionary<string, List<DungeonTurnInfo>> DicTurnInfo = new Dictionary<string, List<DungeonTurnInfo>>();
	#endregion

	#region public function
	private static DungeonUIState m_eCurrUIState = DungeonUIState.None;

	public static DungeonUIState CurrUIState
	{
		get {
			return m_eCurrUIState;
		}
	}

	/// <summary>
	/// Shows the tutorial only once. When a non-empty first-enter record exists, the callback runs
	/// at once with false. Otherwise the record is saved before the dialog opens, so the tutorial
	/// is not replayed even if the dialog is never closed, and the callback gets true when the
	/// dialog closes.
	/// </summary>
	public static void ShowWorldMapTut(DelegateCloseAfter delClose)
	{
		if (UserInfo.GetFirstEnter(EV_TUT_WORLDMAP) != null
		&& UserInfo.GetFirstEnter(EV_TUT_WORLDMAP).Length > 0)
		{
			delClose(false);
		}
		else
		{
			UserInfo.Instance.AppendFirstEnter(EV_TUT_WORLDMAP, "true");
			
			UserInfo.Save();
			
			EventInfo.SendEvent(EV_TUT_WORLDMAP);
			
			NpcDialogUISytle style = new NpcDialogUISytle( 
				DialogType.Long,
				DialogInputType.BlackScreen,
				DescAlignment.Left,
				NpcType.Alexa,
				0.8f );
			
			m_popupNpc = PopupNpcDialogCamera.Instantiate();
			m_popupNpc.ShowCustomDialog(TUT_WORLDMAP, style);
			m_popupNpc.m_delegateClose = delegate()
			{
				delClose(true);
			};
		}
	}

	/// <summary>
	/// Null-safe proxy for the current turn's m_bChangeState; reads give false and writes are
	/// dropped when there is no current turn.
	/// </summary>
	public static bool IsNewComplete
	{
		get {
			if (m_currTargetInfo == null)
			{
				return false;
			}
			return m_currTargetInfo.m_bChangeState;
		}

		set {
			if (m_currTargetInfo == null)
			{
				return;
			}
			m_currTargetInfo.m_bChangeState = value;
		}
	}
	/// <summary>
	/// Clears only the per-run flags and the current time window and turn; m_iCurrMapMaxLv,
	/// m_npcKeyword and m_bNextEnter are kept. IsDungeonTime is false after this until
	/// CheckDungeonTime runs again.
	/// </summary>
	public static void Reset()
	{
		m_bClearLevel = false;
		m_bClearMapAni = false;
		m_bClearMap = false;
		m_bTimeOver = false;
		m_bTargetFish = false;

		if (m_currTimeInfo != null)
		{
			m_currTimeInfo = null;
		}

		if (m_currTargetInfo != null)
		{
			m_currTargetInfo = null;
			if(D.L){Debug.LogError("Reset m_currTargetInfo");}
		}
	}

	/// <summary>
	/// DicTurnInfo must hold a turn whose level equals the server play level for this map, because
	/// the result of GetCurrTargetInfo is read right away. The map counts as cleared when the
	/// current turn is the top level and all of its targets are caught.
	/// </summary>
	public static void Enter(string strMapId)
	{
		MapInfo.m_strMapID = strMapId;
		m_currTargetInfo = GetCurrTargetInfo(strMapId);
		if(m_iCurrMapMaxLv == m_currTargetInfo.m_iLevel && m_currTargetInfo.IsClear) {
			m_bClearMap = true;
		}
		
		// Built after GetCurrTargetInfo because InitKeywordInfo reads m_iCurrMapMaxLv; it uses
		// MapInfo.currentMap's ID, not strMapId.
		m_npcKeyword = new DungeonNpcKeyword();
		m_npcKeyword.InitKeywordInfo(MapInfo.currentMap.m_strID);

		// The page that was selected is saved here so that Exit can restore it.
		m_iOriginalWorldMapPage	= WorldMapData.nSelMapPage;
		WorldMapData.nSelMapPage = UnityScene.GetWorldMapPage(strMapId);

		LoadingCamera.BringIn(true);
		LoadingCamera.UpdateProgress(0f);

		UnityScene.GoGame();	
	}

    /// <summary>
    /// Resets, then sets the flag so that the next Exit returns early once, skipping its reset and
    /// page restore.
    /// </summary>
    public static void NextEnter(string strMapId)
	{
		Reset();
        m_bNextEnter = true;
		Enter(strMapId);
	}

	public static bool m_bNextEnter = false;

	public static void Exit()
	{
        if( m_bNextEnter )
        {
            m_bNextEnter = false;
            return;
        }

		Reset();
		WorldMapData.nSelMapPage = m_iOriginalWorldMapPage;
	}

	/// <summary>
	/// Below MinLevel the state is Lock. Otherwise CheckDungeonTime decides, and as a side effect
	/// it also updates m_currTimeInfo.
	/// </summary>
	public static void UpdateUIState()
	{
		DungeonUIState backupState = DungeonUIState.None;

		if (UserInfo.Data.m_iLevel < MinLevel)
		{
			backupState = DungeonUIState.Lock;
		}
		else
		{
			if (CheckDungeonTime())
			{
				backupState = DungeonUIState.OnTime;
			}
			else
			{
				backupState = DungeonUIState.OffTime;
			}
		}
		m_eCurrUIState = backupState;
	}

	// menu UI logic
	#region menu UI logic
	public static bool IsPlay
	{
		// True only while in game at location Idx5.
		get {
			if (UnityScene.IsInGame
			&& MapInfo.m_eLocIdx == MapLocIdxType.Idx5)
			{
				return true;
			}
			return false;
		}
	}

	public static bool IsDungeonTime()
	{	
		if (m_currTimeInfo != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Read from GameData on every call, so it follows the required level of that map entry.
	/// </summary>
	public static int MinLevel
	{
		get {
			return GameData.GetMap("M_0002_05").m_iRequiresLevel;
		}
	}
	#endregion

	/// <summary>
	/// Any lookup failure, such as a map with no server state, logs and falls back to play level 1.
	/// </summary>
	public static int GetPlayLevel(string strMapId)
	{
		try
		{
			return DungeonServerInfo.DicState[strMapId].m_iLevel;
		}
		catch(Exception ex)
		{
			if(D.L){Debug.LogError("e.Message=" + ex.Message + ", Key=" + strMapId);}
			return 1;
		}
	}

	/// <summary>
	/// Clears the three caught flags, sets the server level to the current turn's level plus 1, and
	/// then resets, so the next Enter picks the following turn. A missing key throws before
	/// anything changes. A null current turn throws after the flags are cleared, which leaves the
	/// level unchanged and skips Reset.
	/// </summary>
	public static void UpdateLevelUpInfo(string strMapId)
	{
		try
		{
			DungeonServerInfo.DicState[strMapId].m_bGotFish1 = false;
			DungeonServerInfo.DicState[strMapId].m_bGotFish2 = false;
			DungeonServerInfo.DicState[strMapId].m_bGotFish3 = false;
			DungeonServerInfo.DicState[strMapId].m_iLevel = m_currTargetInfo.m_iLevel + 1;
			Reset();
		}
		catch(Exception ex)
		{
			if(D.L){Debug.LogError("e.Message=" + ex.Message + ", Key=" + strMapId);}
		}
	}

	/// <summary>
	/// Requires a current turn. Matching is an exact ordinal comparison of the fish IDs.
	/// </summary>
	public static void CheckTargetFish(string strFishId)
	{
		m_bTargetFish = false;
		List<string> listFish = m_currTargetInfo.m_listTargetFish;
		for (int i = 0; i < listFish.Count; i++)
		{
			if (listFish[i].CompareTo(strFishId) == 0)
			{
				m_bTargetFish = true;
				break;
			}
		}
	}

	/// <summary>
	/// Example: with turns at levels 1, 2 and 3 and play level 2, this returns the level-2 turn,
	/// sets the maximum to 3, and takes the boss fish as the first target of the level-3 turn. When
	/// two turns share the play level, the later one wins. A missing map or a top turn with no
	/// targets is caught and gives null.
	/// </summary>
	public static DungeonTurnInfo GetCurrTargetInfo(string strMapId)
	{
		try
		{
			m_currTargetInfo = null;
			m_iCurrMapMaxLv = 0;
			List<DungeonTurnInfo> listInfo = DicTurnInfo[strMapId];
			int iPlayLevel = GetPlayLevel(strMapId);

			if(D.L){Debug.LogError("iPlayLevel : " + iPlayLevel + ", strMapId=" + strMapId);}

			for (int i = 0; i < listInfo.Count; i++)
			{	
				if (listInfo[i].m_iLevel > m_iCurrMapMaxLv) {
					m_iCurrMapMaxLv = listInfo[i].m_iLevel;
					m_strBossFishID = listInfo[i].m_listTargetFish[0];
				}

				if (listInfo[i].m_iLevel == iPlayLevel)
				{
					m_currTargetInfo = listInfo[i];
				}
			}
			return m_currTargetInfo;
		}
		catch(Exception ex)
		{
			if(D.L){Debug.LogError("e.Message=" + ex.Message + ", Key=" + strMapId);}
			return null;
		}
	}

	/// <summary>
	/// Returns the level of the first turn, in list order, that lists the fish; 0 when the map or
	/// the fish is not found.
	/// </summary>
	public static int GetFishLevel(string strMapId, string strFishId)
	{
		if (DicTurnInfo.ContainsKey(strMapId) == false)
		{
			if(D.L){Debug.LogError("NotFound key=" + strMapId);}
			return 0;
		}

		List<DungeonTurnInfo> listInfo = DicTurnInfo[strMapId];
		for (int i = 0; i < listInfo.Count; i++)
		{
			List<string> listFish = listInfo[i].m_listTargetFish;
			for (int j = 0; j < listFish.Count; j++)
			{
				if (listFish[j].CompareTo(strFishId) == 0)
				{
					return listInfo[i].m_iLevel;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// DungeonServerInfo.DicState must be filled before this runs, because SetData drops any turn
	/// whose map has no state entry.
	/// </summary>
	public static void SetDataAfterLogin()
	{
		SetNextTimeInfo();

		List<DungeonTurnData> raw = GameData.ListDungeonTurnData;
		DungeonTurnData data = null;
		DungeonTurnInfo info = null;
		// DungeonTurnInfo에 파싱하여 Dictionary 구성.
		string strKey = null;
		List<DungeonTurnInfo> listTurnInfo = null;
		DicTurnInfo.Clear();
		for (int i = 0; i < raw.Count; i++)
		{
			data = raw[i];
			info = new DungeonTurnInfo();
			if (info.SetData(data) == false)
			{
				if(D.L){Debug.LogWarning("SetData fail");}
				continue;
			}

			strKey = data.m_strMapID;
			if (DicTurnInfo.ContainsKey(strKey) == true)
			{
				DicTurnInfo[strKey].Add(info);
			}
			else
			{
				listTurnInfo = new List<DungeonTurnInfo>();
				listTurnInfo.Add(info);
				DicTurnInfo.Add(strKey, listTurnInfo);
			}
		}
	}

	public static FishingDungeonTimeInfo GetCurrMapTimeInfo()
	{
		return m_currTimeInfo;
	}

	/// <summary>
	/// True when the flee flag is set or the current window's end has been reached.
	/// </summary>
	public static bool IsFinish()
	{
		// 시간 종료.
		if (m_bTimeOver)
		{
			return true;
		}

		if (m_currTimeInfo != null && CheckEnd(m_currTimeInfo.m_strDateEnd)) {
			if(D.L){Debug.LogError("end : " + m_currTimeInfo.m_strDateEnd);}
			return true;
		}
		return false;
	}

	private static PopupCamera m_popupFinish = null;
	/// <summary>
	/// Only one finish popup is created while m_popupFinish holds one. Confirming it hides it and
	/// goes to the world map.
	/// </summary>
	public static void ShowFinishPopup()
	{
		if (m_popupFinish != null)
		{
			return;
		}

		m_popupFinish = PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice",
															"#DungeonFinish",
															null);
		m_popupFinish.m_delegateCommand = delegate(PopupCamera p, bool yes) 
		{
			p.Hide();
			UnityScene.GoWorld();
		};
	}

	//	시간 체크 해서 문구를 리턴한다.
	public static string GetNoticeMessage()
	{
		// Gives alarm text only at exact remaining times: 1:00:00, 30:00, 10:00, 5:00, 1:00, 0:30
		// and 0:10. The caller must poll often enough to land on those seconds, because components
		// truncate; for example, 00:29:59.6 has Minutes 29 and gives null.
		if (m_currTimeInfo == null)
		{
			return null;
		}

		DateTime dtEnd = UnityUtil.SafeDateParse(m_currTimeInfo.m_strDateEnd);
		TimeSpan span = dtEnd - DateTime.Now;

		if (span.Hours == 1
		&& span.Minutes == 0
		&& span.Seconds == 0)
		{
			return Localization.Get("FM_Rally_TimeAlarm1", span.Hours, span.Minutes, span.Seconds);
		}
		else if (span.Hours >= 1)
		{
			return null;
		}
		else 
		{
			if ((span.Minutes == 30 && span.Seconds == 0)
				|| (span.Minutes == 10 && span.Seconds == 0)
				|| (span.Minutes == 5 && span.Seconds == 0)
				|| (span.Minutes == 1 && span.Seconds == 0)
				|| (span.Minutes == 0 && span.Seconds == 30)
				|| (span.Minutes == 0 && span.Seconds == 10))
			{
				return Localization.Get("FM_Rally_TimeAlarm1", span.Hours, span.Minutes, span.Seconds);
			}
			else
			{
				return null;
			}
		}
	}
		
	private static DateTime GetTodayDate()
	{
		return DateTime.Now;
	}

	/// <summary>
	/// Picks the earliest window that begins strictly after now; among equal begin times the later
	/// one in the list wins. When none exists, it returns false and leaves m_nextTimeInfo
	/// unchanged.
	/// </summary>
	private static bool SetNextTimeInfo()
	{
		// 다음 탐사 시간을 설정한다.
		DateTime dtCurrent = DateTime.Now;
		DateTime dtMinBegin = DateTime.MaxValue;
		FishingDungeonTimeInfo targetInfo = null;

		foreach (FishingDungeonTimeInfo aTimeInfo in DungeonServerInfo.ListTimeInfo) {
			DateTime curr = UnityUtil.SafeDateParse(aTimeInfo.m_strDateBegin);
			if(dtCurrent >= curr)
			{
				continue;
			}

			if (dtMinBegin < curr)
			{
				continue;
			}
		
			dtMinBegin = curr;

			targetInfo = aTimeInfo;
		}

		if (targetInfo == null)
		{
			return false;
		}

		if(D.L){Debug.LogError("SetNextTimeInfo: " + dtMinBegin);}
		
		m_nextTimeInfo = targetInfo;

		return true;
	}

	/// <summary>
	/// Once the stored window has begun or ended it is chosen again. When no future window exists,
	/// Zero is returned while the old window stays stored.
	/// </summary>
	public static TimeSpan GetLeftNextBeginTime()
	{
		TimeSpan tsRet = TimeSpan.Zero;
		if (m_nextTimeInfo == null)
		{
			return tsRet;
		}

		if (CheckBegin(m_nextTimeInfo.m_strDateBegin)
		|| CheckEnd(m_nextTimeInfo.m_strDateEnd))
		{
			bool bReady = SetNextTimeInfo();
			if (bReady == false)
			{
				return tsRet;
			}
		}

		tsRet = UnityUtil.SafeDateParse(m_nextTimeInfo.m_strDateBegin) - GetTodayDate();
		return tsRet;
	}

	/// <summary>
	/// Becomes negative after the end time; Zero when there is no current window.
	/// </summary>
	public static TimeSpan GetLeftEndTime()
	{
		TimeSpan tsRet = TimeSpan.Zero;
		if (m_currTimeInfo == null)
		{
			return tsRet;
		}
		
		tsRet = UnityUtil.SafeDateParse(m_currTimeInfo.m_strDateEnd) - GetTodayDate();
		return tsRet;
	}

	/// <summary>
	/// The day tag comes from the begin date's DayOfWeek, so a window beginning on a Sunday uses
	/// "#Day0". Hour and minute come from the first two elements that ContestInfo.GetUITime
	/// returns.
	/// </summary>
	public static string GetUITimeInfo(bool bCurrent)
	{
		FishingDungeonTimeInfo info = null;
		if (bCurrent)
		{
			info = m_currTimeInfo;
		}
		else
		{
			info = m_nextTimeInfo;
		}

		if (info == null)
		{
			return string.Empty;
		}

		DateTime dtBegin = UnityUtil.SafeDateParse(info.m_strDateBegin);
		DateTime dtEnd = UnityUtil.SafeDateParse(info.m_strDateEnd);

		int[] arrBegin = ContestInfo.GetUITime(dtBegin);
		int[] arrEnd = ContestInfo.GetUITime(dtEnd);
		
		int iBeginHour = arrBegin[0];
		int iBeginMinute = arrBegin[1];

		int iEndHour = arrEnd[0];
		int iEndMinute = arrEnd[1];

		string strDay = string.Format("#Day{0}", (int)dtBegin.DayOfWeek);
		string strBegin = string.Format("{0:00}:{1:00}", iBeginHour, iBeginMinute);
		string strEnd = string.Format("{0:00}:{1:00}", iEndHour, iEndMinute);
		string strLocalizedDay = Localization.Get(strDay);

		return Localization.Get("#Dungeon_MainDesc", strLocalizedDay, strBegin, strEnd);
	}
		
	/// <summary>
	/// A map counts as licensed when any first-enter record exists under its ID.
	/// </summary>
	public static bool CheckLicense(string strMapID)
	{
		if(UserInfo.GetFirstEnter(strMapID) == null)
		{
			return false;
		}
		return true;
	}

	#endregion Public Function
	#region Inner Function
	/// <summary>
	/// True only strictly after the begin time, while CheckEnd is true at or after the end time, so
	/// a window counts as open when begin &lt; now &lt; end.
	/// </summary>
	private static bool CheckBegin(string time)
	{
		DateTime dtcurrent = DateTime.Now;
		TimeSpan tstBefore;

		tstBefore = dtcurrent - UnityUtil.SafeDateParse(time);

		if (dtcurrent > UnityUtil.SafeDateParse(time))
		{
			return true;
		}
		return false;
	}
	
	private static bool CheckEnd(string time)
	{
		DateTime dtcurrent = DateTime.Now;
		TimeSpan tstAfter;
		
		tstAfter = UnityUtil.SafeDateParse(time) - dtcurrent;
		
		if (dtcurrent < UnityUtil.SafeDateParse(time))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Stores the first window in list order that contains now. When none does, m_currTimeInfo is
	/// left as it was rather than cleared.
	/// </summary>
	public static bool CheckDungeonTime()
	{
		for (int i = 0; i < DungeonServerInfo.ListTimeInfo.Count; i++) {
			FishingDungeonTimeInfo timeinfo= DungeonServerInfo.ListTimeInfo[i];
			if (timeinfo == null)
			{
				continue;
			}

			if (CheckBegin(timeinfo.m_strDateBegin)
			&& CheckEnd(timeinfo.m_strDateEnd) == false)
			{
				m_currTimeInfo = timeinfo;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only one notice is shown while m_popupNotice holds one; OK hides it.
	/// </summary>
	public static void ShowPopupNotice(string strMessage)
    {
        if ( m_popupNotice != null )
            return ;

        m_popupNotice = PopupCamera.Instantiate();
        m_popupNotice.m_textTitle.LocalizedText  = "#PopupTitle_Notice";
        m_popupNotice.m_textContents.LocalizedText  = strMessage;
        m_popupNotice.m_delegateCommand = delegate(PopupCamera popup, bool yes) {
            // OK
            popup.Hide();    
        };
        m_popupNotice.Show();
    }
	#endregion
}
