/*
 * Tracks main quests grouped by map and up to three daily quests. Load rebuilds them from the
 * saved quest parameters and the master quest data, and it must run before the other members,
 * since it creates the completion list and the map chain. GetDoingQuestList derives the active
 * set: each unrewarded daily quest plus, for every map, the first quest that is not yet both
 * complete and rewarded. While doing so it raises add or remove mark events to all subscribers.
 * The static Update handlers each refresh that set, raise the numeric progress string of matching
 * quests and pass the set to UpdateQuestCompleteData, which queues completed quests in a static
 * list and saves. ShowQuest and CheckQuestCompleteAndShow then show the head of that queue and may
 * chain into the next quest when a popup hides.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class QuestInfo : QuestAndAchievementCommon
{
	/// <summary>
	/// Created eagerly here, and the getter below recreates it if it is ever null, so Instance
	/// never returns null.
	/// </summary>
	private static QuestInfo sInstance = new QuestInfo();
	public static QuestInfo Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = new QuestInfo();
			}
			return sInstance;
		}
	}

	/// <summary>
	/// Zeroes the per-session skill counters that UpdateQuestSkillsCategory adds into quest
	/// progress. Each skill update adds the whole current counter value rather than one event, so
	/// the counters have to be cleared between counting windows; otherwise the same uses are added
	/// again on the next call.
	/// </summary>
	public void ResetQuestCountValue()
	{
		for (int i = 0; i < m_arrConsecutiveSpinsSuccess.Length; ++i)
		{
			m_arrConsecutiveSpinsSuccess[i] = 0;
		}

		m_iUseStunCount = 0;
		m_iUseJerkingCount = 0;
	}

	/// <summary>
	/// Consecutive spin success counts, one slot per spin combo target. GetSpinComboCheckIdx maps
	/// the targets 5, 9, 12, 14 and 15 to slots 0 to 4.
	/// </summary>
	public static int[] m_arrConsecutiveSpinsSuccess = new int[5];
	/// <summary>
	/// Stun and jerking use counts read by UpdateQuestSkillsCategory; the Skills category adds
	/// their sum, while the Stun and Jerking categories each add their own count.
	/// </summary>
	public static int m_iUseStunCount= 0;
	public static int m_iUseJerkingCount= 0;

	/// <summary>
	/// Written into a quest's progress string by TestSetting to mark it as done.
	/// </summary>
	public const string CompleteFlag = "c";
	public const string PreformTarget_All = "all";
	public const string PreformTarget_None = "none";
	/// <summary>
	/// 현재 진행중인 퀘스트 리스트(진행중인 퀘스트 준비완료된 상태도 포함)
	/// </summary>
	private Dictionary<string, QuestDataAndParam> m_dicQuest = new Dictionary<string, QuestDataAndParam>();
	/// <summary>
	/// Daily quests keyed by quest ID. SetDailyQuest clears and refills it with at most three
	/// entries, either from new draws or from the saved daily list.
	/// </summary>
	private Dictionary<string, QuestDataAndParam> m_dicCurrDailyQuest = new Dictionary<string, QuestDataAndParam>();
	/// <summary>
	/// When set, the next SetDailyQuest rerolls the daily quests whatever the dates say, and then
	/// clears this flag.
	/// </summary>
	public static bool m_bRefreshDaily = false;

	/// <summary>
	/// 맵id - 퀘스트리스트
	/// </summary>
	public Dictionary<string, List<QuestDataAndParam>> m_dicMapQuest = new Dictionary<string, List<QuestDataAndParam>>();
	/// <summary>
	/// Quests currently shown as in progress, keyed by quest ID. UpdateDoingQuestData and
	/// GetDoingQuest fill and prune it. Among the queries below, only the Is...QuestItem ones
	/// refresh it before reading.
	/// </summary>
	private Dictionary<string, QuestDataAndParam> m_dicDoingQuest = new Dictionary<string, QuestDataAndParam>();

	public static bool m_bRewardButton = false;
	public static bool m_bTalking = false;
	/// <summary>
	/// Category lists filled by MakeCompareCategory. ShowLandingQuestComplete uses the landing list
	/// to decide which completed quests may be shown in game.
	/// </summary>
	public static List<string> ListForInGameLanding = new List<string>();
	public static List<string> ListForInGameReady = new List<string>();
	public static List<string> ListForOther = new List<string>();

	/// <summary>
	/// The event is static, so its handlers outlive any one instance; Load clears every subscriber.
	/// </summary>
	private static event System.EventHandler<QuestMarkEventArgs> QuestMarkEvent;

	public QuestInfo() { }

	public void Load()
	{
		// Clearing the event first drops every handler registered before this Load, so marks are
		// only sent to subscribers added afterwards.
		QuestMarkEvent = null;
		// The completion queue is created here, so the complete-list members need Load to have run
		// first.
		if (null == ListComplete)
		{
			ListComplete = new List<QuestDataAndParam>();
		}
		ListComplete.Clear();

		m_dicQuest.Clear();
		m_dicDoingQuest.Clear();
		m_dicMapQuest.Clear();

		ListForInGameLanding.Clear();
		ListForInGameReady.Clear();
		ListForOther.Clear();

		// Saved entries whose ID is not a known quest are skipped with an error log. The
		// dictionary is keyed by quest ID, so a saved ID that appears twice keeps its later entry.
		Dictionary<string, QuestDataAndParam> dicUserQuests = new Dictionary<string, QuestDataAndParam>();
		foreach (FishingQuestParam question in UserInfo.ListQuestParam)
		{
			if (false == GameData.IsQuest(question.m_strQuestID))
			{
				if (D.L)
				{
					Debug.LogError("Quest.Load fail: " + question.m_strQuestID + " is not quest");
				}
				continue;
			}
			
			QuestDataAndParam qp = new QuestDataAndParam(question);
			qp.Type = QuestType.Main;
			dicUserQuests[question.m_strQuestID] = qp;
		}
		
		// Each main quest the player has no saved entry for gets a fresh parameter with empty
		// progress, so every master main quest ends up represented exactly once.
		List<QuestData> ListMainQuest = GameData.GetMainQuestList();
		foreach (QuestData quest in ListMainQuest)
		{
			if (dicUserQuests.ContainsKey(quest.m_strID) == true)
				continue;
			
			FishingQuestParam param = new FishingQuestParam();
			param.m_strQuestID = quest.m_strID;
			param.m_strParam = string.Empty;
			QuestDataAndParam qp = new QuestDataAndParam(param);
			qp.Type = QuestType.Main;
			dicUserQuests[param.m_strQuestID] = qp;
		}

		// The inner scan finds which quests have no saved parameter yet; only those fresh
		// parameters are appended to the saved list, before every quest is registered by map.
		foreach (var question in dicUserQuests)
		{
			bool contained = false;
			foreach (FishingQuestParam param in UserInfo.ListQuestParam)
			{
				if (param.m_strQuestID == question.Value.m_data.m_strID)
				{
					contained = true;
					break;
				}
			}

			if (!contained)
			{
				UserInfo.ListQuestParam.Add(question.Value.m_param);
			}

			AddMainQuestDataAndParam(question.Value);
		}

		// Sorting by quest ID happens after AddMainQuestDataAndParam assigned m_iQuestIdxInMap in
		// insertion order. GetDoingQuest reassigns the index from the sorted position when it
		// returns a quest.
		foreach (List<QuestDataAndParam> listQuest in m_dicMapQuest.Values)
		{
			listQuest.Sort(delegate(QuestDataAndParam p1, QuestDataAndParam p2)
			{
				return p1.m_data.m_strID.CompareTo(p2.m_data.m_strID);
			});
		}

		// SetDailyQuest runs before the cleanup loops below, so it reads the saved daily list
		// before unknown IDs are pruned from it. MakeQuestChain builds the chain only on the first
		// Load, because it returns as soon as the dictionary exists.
		SetDailyQuest();
		MakeQuestChain();
		MakeCompareCategory();

		// 중복 퀘스트 제거
		for (int i = 0;i < UserInfo.ListQuestParam.Count;++i)
		{
			FishingQuestParam prevParam = UserInfo.ListQuestParam.At(i);
			// j advances only when no entry was removed, because a removal shifts the later
			// entries down into position j. Each earlier entry is compared with everything after
			// it.
			for (int j = i + 1;j < UserInfo.ListQuestParam.Count;)
			{
				FishingQuestParam param = UserInfo.ListQuestParam[j];
				if (prevParam.m_strQuestID != param.m_strQuestID)
				{
					j++;
					continue;
				}
				
				if (D.L)
				{
					Debug.LogWarning("UserInfo.Load: duplicate quest_id=" + param.m_strQuestID);
				}
				UserInfo.ListQuestParam.Remove(param);
			}
		}

		// 마스터 데이터에 없는 퀘스트 제거
		for (int i = 0; i < UserInfo.ListQuestParam.Count;)
		{
			FishingQuestParam param = UserInfo.ListQuestParam[i];
			if (GameData.IsQuest(param.m_strQuestID) == false)
			{
				UserInfo.ListQuestParam.Remove(param);
			}
			else
			{
				++i;
			}
		}

		// The same pruning by master data, applied to the saved daily quest list.
		for (int i = 0; i < UserInfo.Data.m_listQuestDailyParam.Count;)
		{
			FishingQuestParam param = UserInfo.Data.m_listQuestDailyParam[i];
			if (GameData.IsQuest(param.m_strQuestID) == false)
			{
				if (D.L)
				{
					Debug.Log("UserInfo.Load: unknown quest_id=" + param.m_strQuestID);
				}
				UserInfo.Data.m_listQuestDailyParam.Remove(param);
			}
			else
			{
				++i;
			}
		}
	}

	/// <summary>
	/// Walks the maps in list order and marks every quest before the one with ID Q01034 as done,
	/// recording each as the previous main quest. On reaching that ID it makes it a Main quest,
	/// sets its index and returns. The index restarts at zero for every map, so it counts only
	/// quests on that quest's own map.
	/// </summary>
	private void TestSetting()
	{
		List<QuestDataAndParam> listQuest;
		string strTestMapID = string.Empty;
		// 이전까지의 퀘스트 진행상황
		foreach (MapData data in GameData.ListMap)
		{
			strTestMapID = data.m_strID;
			listQuest = GetByMapID(strTestMapID);
			int index = 0;
			foreach (QuestDataAndParam qp in listQuest)
			{
				if (qp.m_data.m_strID == "Q01034")
				{
					qp.Type = QuestType.Main;
					qp.m_iQuestIdxInMap = index;
					return;
				}

				++index;
				qp.m_param.m_strParam = CompleteFlag;
				m_prevMainQuest = qp;
			}
		}
	}

	/// <summary>
	/// Attaches a QuestMarkEventRemover to obj holding the handler, then subscribes. The refresh
	/// that follows raises an Add event for every unrewarded doing quest to all subscribers, not
	/// only to the new handler.
	/// </summary>
	public void AddMarkEventHandler(UnityEngine.GameObject obj, System.EventHandler<QuestMarkEventArgs> handler)
	{
		QuestMarkEventRemover remover = obj.AddComponent<QuestMarkEventRemover>();
		remover.QuestMarkEvent = handler;
		QuestMarkEvent += handler;
		
		// 이벤트 핸들러를 등록하면 바로 퀘스트 리스트를 전송한다
		UpdateDoingQuestList();
	}

	public void RemoveMarkEventHandler(System.EventHandler<QuestMarkEventArgs> handler)
	{
		QuestMarkEvent -= handler;
	}

	/// <summary>
	/// Only main quests are stored in m_dicQuest, so daily quest IDs return null here. A null ID
	/// also returns null.
	/// </summary>
	public QuestDataAndParam GetByQuestID(string questid)
	{
		if (questid != null && m_dicQuest.ContainsKey(questid))
		{
			return m_dicQuest[questid];
		}
		return null;
	}

	/// <summary>
	/// An unknown map returns a new empty list that is not stored, so adding to it has no effect. A
	/// known map returns the live, sorted list.
	/// </summary>
	public List<QuestDataAndParam> GetByMapID(string mapid)
	{
		if (m_dicMapQuest.ContainsKey(mapid))
		{
			return m_dicMapQuest[mapid];
		}
		return new List<QuestDataAndParam>();
	}

	/// <summary>
	/// Calls SetDailyQuest first, so reading the list can reroll the daily quests when the reset
	/// conditions hold. Returns a copy of the values, not the dictionary's view.
	/// </summary>
	public List<QuestDataAndParam> GetDaily()
	{
		SetDailyQuest();
		List<QuestDataAndParam> list = new List<QuestDataAndParam>();
		foreach (QuestDataAndParam qp in this.m_dicCurrDailyQuest.Values)
		{
			list.Add(qp);
		}

		return list;
	}

	public QuestDataAndParam GetDailyQuestByID(string strId)
	{
		if (m_dicCurrDailyQuest.ContainsKey(strId))
		{
			return m_dicCurrDailyQuest[strId];
		}
		return null;
	}

	/// <summary>
	/// Maps each map ID to the ID of the map before it, leaving out maps whose ID contains _04,
	/// both as keys and as predecessors. Example: maps A, B, B_04, C give B to A and C to B, and
	/// the first map gets no entry.
	/// </summary>
	private void MakeQuestChain()
	{
		if (null == this.m_dicQuestChain)
		{
			m_dicQuestChain = new Dictionary<string, string>();
		}
		else
		{
			return;
		}

		MapData data = null;
		MapData previous = null;
		for (int i = 1; i < GameData.ListMap.Count; i++)
		{
			data = GameData.ListMap[i];
			previous = GameData.ListMap[i - 1];

			if (data.m_strID.Contains("_04"))
			{
				continue;
			}

			if (previous.m_strID.Contains("_04"))
			{
				previous = GameData.ListMap[i - 2];
			}
			m_dicQuestChain.Add(data.m_strID, previous.m_strID);
		}
	}
	/// <summary>
	/// Map ID to previous map ID, used by CheckPrevQuestComplete. It stays null until the first
	/// Load.
	/// </summary>
	private Dictionary<string, string> m_dicQuestChain;
	/// <summary>
	/// Set by GetDoingQuest to the last quest it found complete and rewarded, and by TestSetting to
	/// the last quest it marked done.
	/// </summary>
	private QuestDataAndParam m_prevMainQuest;
	/// <summary>
	/// The popup last created by ShowQuest. It is kept so that a request for the quest it holds is
	/// ignored.
	/// </summary>
	private PopupQuestDescV2Camera m_popupQuest;

	/// <summary>
	/// Refills the three category lists from scratch. Jerking, Stun, Spin and Skills appear in both
	/// the landing and ready lists. Gold, Item, FishTank and FriendInvite appear in both the ready
	/// and other lists.
	/// </summary>
	private void MakeCompareCategory()
	{
		ListForInGameLanding.Clear();
		ListForInGameReady.Clear();
		ListForOther.Clear();

		ListForInGameLanding.Add(PerformCategory_Fish);
		ListForInGameLanding.Add(PerformCategory_FishSize);
		ListForInGameLanding.Add(PerformCategory_MeterInside);
		ListForInGameLanding.Add(PerformCategory_MeterOutside);
		ListForInGameLanding.Add(PerformCategory_RarityOver);
		ListForInGameLanding.Add(PerformCategory_RarityUnder);
		ListForInGameLanding.Add(PerformCategory_SecOver);
		ListForInGameLanding.Add(PerformCategory_SecUnder);
		ListForInGameLanding.Add(PerformCategory_Jerking);
		ListForInGameLanding.Add(PerformCategory_Stun);
		ListForInGameLanding.Add(PerformCategory_Spin);
		ListForInGameLanding.Add(PerformCategory_Skills);

		ListForInGameReady.Add(PerformCategory_FishTank);
		ListForInGameReady.Add(PerformCategory_Gold);
		ListForInGameReady.Add(PerformCategory_Item);
		ListForInGameReady.Add(PerformCategory_Jerking);
		ListForInGameReady.Add(PerformCategory_Stun);
		ListForInGameReady.Add(PerformCategory_Spin);
		ListForInGameReady.Add(PerformCategory_Skills);
		ListForInGameReady.Add(PerformCategory_Contest);
		ListForInGameReady.Add(PerformCategory_FriendInvite);

		ListForOther.Add(PerformCategory_Gold);
		ListForOther.Add(PerformCategory_Item);
		ListForOther.Add(PerformCategory_FishTank);
		ListForOther.Add(PerformCategory_Gacha);
		ListForOther.Add(PerformCategory_FriendInvite);
		ListForOther.Add(PerformCategory_FriendVisit);
	}

	/// <summary>
	/// Case-insensitive match against the first map in the master map list.
	/// </summary>
	private bool CheckFirstMap(string mapId)
	{
		if (string.Compare(GameData.ListMap[0].m_strID, mapId, true) == 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// A map with no chain entry is open only if it is the first map. Otherwise the answer comes
	/// from the previous map's sorted quests, but each pass overwrites result, so the value
	/// returned is that of the last quest in the list, and a map with no quests gives false.
	/// Example: done, done, open gives false; open, done gives true. Needs Load to have built the
	/// chain.
	/// </summary>
	public bool CheckPrevQuestComplete(string mapId)
	{
		bool result = false;

		if (false == m_dicQuestChain.ContainsKey(mapId))
		{
			if (CheckFirstMap(mapId))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		string prevMapId = m_dicQuestChain[mapId];
		List<QuestDataAndParam> listPrev = GetByMapID(prevMapId);
		foreach (QuestDataAndParam prevQp in listPrev)
		{
			if (prevQp.IsComplete && prevQp.IsRewarded)
			{
				result = true;
			}
			else
			{
				result = false;
			}
		}

		return result;
	}

	public QuestDataAndParam GetPrevMainQuest()
	{
		return m_prevMainQuest;
	}

	/// <summary>
	/// Walks the map's quests in sorted order. Each quest that is both complete and rewarded
	/// becomes the previous main quest and leaves the doing set with a Remove event. The first
	/// quest that is not becomes a Main quest with its sorted index and is returned, even if it is
	/// complete but unrewarded. Example: rewarded, rewarded, open returns the third quest with
	/// index 2. Returns null when all are finished or the map has none.
	/// </summary>
	public QuestDataAndParam GetDoingQuest(string mapid)
	{
		List<QuestDataAndParam> list = GetByMapID(mapid);
		QuestDataAndParam qp = null;
		
		for (int i=0;i<list.Count;++i)
		{
			qp = list[i];
			if (qp.IsComplete && qp.IsRewarded)
			{
				m_prevMainQuest = qp;
				if (m_dicDoingQuest.ContainsKey(qp.m_data.m_strID))
				{
					m_dicDoingQuest.Remove(qp.m_data.m_strID);
					SendQuestMarkEvent(QuestMarkEventArgs.CMD.Remove, qp.m_data);
				}
				continue;
			}

			qp.Type = QuestType.Main;
			qp.m_iQuestIdxInMap = i;
			return qp;
		}

		return null;
	}

	/// <summary>
	/// Reads the doing set as it stands, without refreshing it first.
	/// </summary>
	public bool IsExistCondition(string strPerformCondition)
	{
		foreach (QuestDataAndParam qp in m_dicDoingQuest.Values)
		{
			if (qp.m_data.m_strPerformCondition == strPerformCondition)
			{
				return true;
			}
		}

		return false;
	}

	public void UpdateDoingQuestList()
	{
		GetDoingQuestList();
	}

	/// <summary>
	/// Returns the live value view without refreshing, unlike GetDoingQuestList, so it shows
	/// whatever the last refresh left.
	/// </summary>
	public Dictionary<string, QuestDataAndParam>.ValueCollection PeekDoingQuestList()
	{
		return m_dicDoingQuest.Values;
	}

	/// <summary>
	/// Refreshes the doing set: the daily quests first, then, for each map in list order, its
	/// current main quest from GetDoingQuest. It returns the live view of m_dicDoingQuest that the
	/// static Update handlers iterate.
	/// </summary>
	public Dictionary<string, QuestDataAndParam>.ValueCollection GetDoingQuestList()
	{
		// A daily quest that is complete and rewarded leaves the set with a Remove event. Any
		// other daily quest goes through UpdateDoingQuestData, which adds it again and re-sends
		// its mark.
		foreach (QuestDataAndParam qp in m_dicCurrDailyQuest.Values)
		{
			if (qp.IsComplete && qp.IsRewarded)
			{
				if (m_dicDoingQuest.ContainsKey(qp.m_data.m_strID))
				{
					m_dicDoingQuest.Remove(qp.m_data.m_strID);
					SendQuestMarkEvent(QuestMarkEventArgs.CMD.Remove, qp.m_data);
				}
			}
			else
			{
				UpdateDoingQuestData(qp);
			}
		}

		QuestDataAndParam qpMain = null;
		MapData mapData = null;
		int mapCount = GameData.ListMap.Count;
		for (int i = 0;i < mapCount;++i)
		{
			mapData = GameData.ListMap[i];
			qpMain = GetDoingQuest(mapData.m_strID);
			if (qpMain != null)
			{
				UpdateDoingQuestData(qpMain);
			}
		}

		return m_dicDoingQuest.Values;
	}

	/// <summary>
	/// Keeps the doing set in step with one quest. A rewarded quest is removed, with a Remove event
	/// only if it was present. Any other quest is added or replaced, and an Add event is raised
	/// every time, so subscribers see repeated Adds on each refresh. A quest without master data is
	/// ignored.
	/// </summary>
	private void UpdateDoingQuestData(QuestDataAndParam qp)
	{
		if (qp.m_data == null)
		{
			return;
		}

		string questID = qp.m_data.m_strID;
		if (qp.IsRewarded)
		{
			if (m_dicDoingQuest.ContainsKey(questID))
			{
				m_dicDoingQuest.Remove(questID);
				SendQuestMarkEvent(QuestMarkEventArgs.CMD.Remove, qp.m_data);
			}
		}
		else
		{
			if (m_dicDoingQuest.ContainsKey(questID))
			{
				m_dicDoingQuest[questID] = qp;
			}
			else
			{
				m_dicDoingQuest.Add(questID, qp);
			}
			SendQuestMarkEvent(QuestMarkEventArgs.CMD.Add, qp.m_data);
		}
	}

	/// <summary>
	/// Logs and drops the call when data is null, and does nothing when no handler is subscribed.
	/// </summary>
	public void SendQuestMarkEvent(QuestMarkEventArgs.CMD cmd, QuestData data)
	{
		if (null == data)
		{
			if (D.L)
			{
				Debug.LogError("No data");
			}
			return;
		}

		if (null == QuestMarkEvent)
		{
			return;
		}

		QuestMarkEvent(this, new QuestMarkEventArgs(cmd, data));
	}

	public List<QuestDataAndParam> GetCompleteList()
	{
		return ListComplete;
	}
		
	/// <summary>
	/// Registers a main quest by ID, keeping the first entry if an ID repeats, and always appends
	/// it to its map's list. The quest's index is the list length before the append. Example: a map
	/// already holding two quests gives the new one index 2. A quest without master data is logged
	/// and left out.
	/// </summary>
	private void AddMainQuestDataAndParam(QuestDataAndParam qp)
	{
		if (qp.m_data == null)
		{
			if (D.L)
			{
				Debug.LogError("qp.m_data == null");
			}
			return;
		}

		string questid = qp.m_data.m_strID;
		string mapid = qp.m_data.m_strMap;
		if (m_dicQuest.ContainsKey(questid) == false)
		{
			m_dicQuest.Add(questid, qp);
		}
		if (m_dicMapQuest.ContainsKey(mapid) == false)
		{
			m_dicMapQuest.Add(mapid, new List<QuestDataAndParam>());
		}

		qp.m_iQuestIdxInMap = m_dicMapQuest[mapid].Count;
		m_dicMapQuest[mapid].Add(qp);
	}

	/// <summary>
	/// 완료 리스트
	/// </summary>
	private static List<QuestDataAndParam> ListComplete;
	/// <summary>
	/// Queues a quest in the static completion list unless a quest with the same ID, compared
	/// ignoring case, is already queued. The list is created by Load, so calls made before Load
	/// fail on a null list.
	/// </summary>
	public void AddComplete(QuestDataAndParam qp)
	{
		List<QuestDataAndParam> QCList = Instance.GetCompleteList();
		QuestDataAndParam qpCom = null;
		for (int i = 0; i < QCList.Count; i++)
		{
			qpCom = QCList[i];
			if (string.Compare(qpCom.m_data.m_strID, qp.m_data.m_strID, true) == 0)
			{
				return;
			}
		}

		ListComplete.Add(qp);
	}

	/// <summary>
	/// Removes the head of the completion queue; an empty queue only produces a log.
	/// </summary>
	public void RemoveFirstComplete()
	{
		if (ListComplete.Count > 0)
		{
			ListComplete.RemoveAt(0);
		}
		else
		{
			if (D.L)
			{
				Debug.LogWarning("ListComplete count! " + ListComplete.Count);
			}
		}
	}

	public void ClearCompleteList()
	{
		ListComplete.Clear();
	}

	/// <summary>
	/// Draws one daily quest of the given difficulty by weight. The total covers every quest of
	/// that difficulty, including ones that will be skipped, and the draw lies between 1 and that
	/// total inclusive. Eligible quests subtract their weight in list order, and the first one that
	/// drives the draw below zero is chosen. Example: total 100 with eligible weights 30 then 50. A
	/// draw of 29 picks the first, while 30 reaches exactly 0 and goes on to pick the second.
	/// </summary>
	private QuestDataAndParam GetRandomDailyQuest(int iDifficultyLevel)
	{
		List<QuestData> ListData = GameData.GetDailyQuestList(iDifficultyLevel);
		int iTotalPercent = 0;
		foreach (QuestData data in ListData)
		{
			iTotalPercent += data.m_iProbablity;
		}

		bool bValidData = false;
		bool bRecent = false;
		int iPrevPercent = 0;
		int iRandom = UnityEngine.Random.Range(1, iTotalPercent + 1);

		// Snapshot of the daily quests already chosen. SetDailyQuest clears the dictionary and
		// adds its draws one by one, so each later draw avoids the category and condition pairs of
		// the earlier ones.
		List<QuestDataAndParam> ListQp = new List<QuestDataAndParam>(m_dicCurrDailyQuest.Values);
		
		// The level used for eligibility is capped just below the highest required level among the
		// locked maps that exist. Example: locked maps needing 20 and 30 and a player at level 35
		// give 29, while a player at 15 keeps 15.
		int iUserLv = GameData.GetLevelByExp(UserInfo.Data.m_iExp);

		int iLockLv = 0;
		for (int i = 0; i < LiveServiceInfo.ListMapLock.Count; i++)
		{
			if (GameData.IsMap(LiveServiceInfo.ListMapLock[i]))
			{
				if (iLockLv < GameData.GetMap(LiveServiceInfo.ListMapLock[i]).m_iRequiresLevel)
					iLockLv = GameData.GetMap(LiveServiceInfo.ListMapLock[i]).m_iRequiresLevel;
			}
		}
		if (iLockLv > 0 && iUserLv >= iLockLv)
		{
			iUserLv = iLockLv - 1;
		}

		// The loop repeats the pass because candidates skipped as recent, out of level range or
		// Collect still hold weight in the total, so one pass can end with the draw still
		// positive. It stops only when no candidate it looked at in a pass had weight.
		while (true)
		{
			bValidData = false;

			foreach (QuestData data in ListData)
			{
				// Eligible means the level lies within the quest's minimum and maximum, the
				// maximum is positive, and the category is not PerformCondition_Collect. A quest
				// matching a current daily quest on both category and condition is skipped, which
				// also stops the same quest from being drawn twice.
				if (iUserLv >= data.m_iMinLevel && data.m_iMaxLevel > 0 && iUserLv <= data.m_iMaxLevel && data.m_strCategory != PerformCondition_Collect)
				{
					bRecent = false;
					foreach (QuestDataAndParam qpData in ListQp)
					{
						if (qpData.m_data.m_strCategory == data.m_strCategory && qpData.m_data.m_strPerformCondition == data.m_strPerformCondition)
						{
							bRecent = true;
							break;
						}
					}
					
					if (bRecent)
					{
						continue;
					}

					iPrevPercent = data.m_iProbablity;
					// bValidData stays true for the rest of a pass once any eligible quest with
					// positive weight is seen; a later zero weight does not clear it.
					if (iPrevPercent > 0 || bValidData)
					{
						bValidData = true;
					}
					else
					{
						bValidData = false;
					}
					iRandom -= iPrevPercent;

					// The draw keeps shrinking across passes, so a draw larger than the eligible
					// weights ends in a later pass. Example: total 100, a single eligible weight
					// of 30 and a draw of 80 leave 50 after the first pass and 20 after the
					// second, and reach -10 in the third, which picks it.
					if (iRandom < 0)
					{
						FishingQuestParam fqParam = new FishingQuestParam();
						fqParam.m_strQuestID = data.m_strID;
						fqParam.m_strParam = string.Empty;
						QuestDataAndParam qp = new QuestDataAndParam(fqParam);
						qp.Type = QuestType.Daily;
						return qp;
					}
				}
			}

			if (!bValidData)
			{
				if (D.L)
				{
					Debug.LogWarning("bValidData false");
				}
				break;
			}
		}

		// Reached only when a whole pass found no eligible quest with positive weight.
		return null;
	}

	/// <summary>
	/// Decides between rerolling the daily quests and restoring the saved ones. A reroll happens
	/// when the saved date differs from the server date while the daily reset time is still ahead,
	/// when no daily quest is saved, or when m_bRefreshDaily is set.
	/// </summary>
	private void SetDailyQuest()
	{
		bool bDailyReset = false;
		string strUserTime = UserInfo.Data.m_strDailyQuestDate;
		string strServerTime = UserInfo.LastDailyQuestServerDate;

		// An eight-character saved date gets the tail of the server string appended, so both
		// strings have the same length and only their first eight characters can differ. Example:
		// saved 12345678 with server 1234567899 becomes 1234567899 and compares equal.
		if (strUserTime.Length == 8 && strServerTime.Length > 8)
		{
			strUserTime += strServerTime.Substring(8);
			if (D.L)
			{
				Debug.LogWarning("new oldday : " + strUserTime);
			}
		}

		// GetRemainTime is non-negative while LastDailyQuestDate is still ahead of the local
		// clock.
		if (GetRemainTime().TotalSeconds >= 0 && strUserTime != strServerTime)
		{
			bDailyReset = true;
		}

		if (bDailyReset || UserInfo.Data.m_listQuestDailyParam.Count == 0 || m_bRefreshDaily)
		{
			m_dicCurrDailyQuest.Clear();
			m_bRefreshDaily = false;

			// Difficulties 11, 12 and 13 give one quest each. The keys cannot collide, because a
			// quest equal to an earlier pick shares its category and condition and is therefore
			// skipped by GetRandomDailyQuest.
			QuestDataAndParam qp = GetRandomDailyQuest(11);
			m_dicCurrDailyQuest.Add(qp.m_param.m_strQuestID, qp);
			qp = GetRandomDailyQuest(12);
			m_dicCurrDailyQuest.Add(qp.m_param.m_strQuestID, qp);
			qp = GetRandomDailyQuest(13);
			m_dicCurrDailyQuest.Add(qp.m_param.m_strQuestID, qp);

			// The saved daily list is rewritten with the chosen parameters and empty progress.
			// Then the saved date becomes the server date, the reset time is advanced and the user
			// data is saved.
			UserInfo.Data.m_listQuestDailyParam.Clear();
			FishingQuestParam fq = null;
			foreach (QuestDataAndParam value in m_dicCurrDailyQuest.Values)
			{
				fq = value.m_param;
				fq.m_strQuestID = value.m_param.m_strQuestID;
				fq.m_strParam = string.Empty;
				UserInfo.Data.m_listQuestDailyParam.Add(fq);
			}

			UserInfo.Data.m_strDailyQuestDate = strServerTime;
			UpdateLastDailyQuestDate();
			UserInfo.Save();
		}
		else
		{
			// Otherwise the daily quests are rebuilt from the saved list in its order, stopping at
			// three entries.
			m_dicCurrDailyQuest.Clear();
			foreach (FishingQuestParam fq in UserInfo.Data.m_listQuestDailyParam)
			{
				if (3 == m_dicCurrDailyQuest.Count)
				{
					break;
				}

				QuestDataAndParam qp = new QuestDataAndParam(fq);
				qp.Type = QuestType.Daily;
				m_dicCurrDailyQuest.Add(fq.m_strQuestID, qp);
			}
		}
	}

	/// <summary>
	/// Each Is...QuestItem check refreshes the doing set, then looks for an Item quest with its
	/// condition whose target equals the item ID ignoring case. This one uses the Buy condition.
	/// </summary>
	public bool IsBuyQuestItem(string strItemID)
	{
		UpdateDoingQuestList();
		
		bool bResult = false;

		foreach (var qpValue in m_dicDoingQuest.Values)
		{
			if (qpValue.m_data.m_strCategory == PerformCategory_Item &&
				qpValue.m_data.m_strPerformCondition == PerformCondition_Buy &&
				string.Compare(strItemID, qpValue.m_data.m_strPerformTarget, true) == 0)
			{
				bResult = true;
				break;
			}
		}

		return bResult;
	}

	/// <summary>
	/// Same as IsBuyQuestItem, but for the Equip condition.
	/// </summary>
	public bool IsEquipQuestItem(string strItemID)
	{
		UpdateDoingQuestList();
		
		bool bResult = false;

		foreach (var qpValue in m_dicDoingQuest.Values)
		{
			if (qpValue.m_data.m_strCategory == PerformCategory_Item &&
				qpValue.m_data.m_strPerformCondition == PerformCondition_Equip &&
				string.Compare(strItemID, qpValue.m_data.m_strPerformTarget, true) == 0)
			{
				bResult = true;
				break;
			}
		}

		return bResult;
	}

	/// <summary>
	/// Same as IsBuyQuestItem, but for the Upgrade condition.
	/// </summary>
	public bool IsUpgradeQuestItem(string strItemID)
	{
		UpdateDoingQuestList();
		
		bool bResult = false;

		foreach (var qpValue in m_dicDoingQuest.Values)
		{
			if (qpValue.m_data.m_strCategory == PerformCategory_Item &&
				qpValue.m_data.m_strPerformCondition == PerformCondition_Upgrade &&
				string.Compare(strItemID, qpValue.m_data.m_strPerformTarget, true) == 0)
			{
				bResult = true;
				break;
			}
		}

		return bResult;
	}

	/// <summary>
	/// strMapId에서 bCompare인지를 검사
	/// strMapId를 감싸고 있는 모드 또는 맵이 있는지를 검사
	/// </summary>
	public bool CheckQuestMark(string strCompareCategory, string strCurrMapId)
	{
		// A quest counts when its category matches and either CheckTargetAll accepts its map or
		// its map equals strCurrMapId. The doing set is read as it stands, without a refresh.
		bool bResult = false;

		foreach (var qpValue in m_dicDoingQuest.Values)
		{
			if (qpValue.m_data.m_strCategory != strCompareCategory)
			{
				continue;
			}
			if (!qpValue.CheckTargetAll(qpValue.m_data.m_strMap))
			{
				if (qpValue.m_data.m_strMap != strCurrMapId)
				{
					continue;
				}
			}

			bResult = true;
		}

		return bResult;
	}

	/// <summary>
	/// Exact, case-sensitive match on both map and category over the unrefreshed doing set.
	/// </summary>
	public bool CheckDoingQuestCategoryAndMap(string strCompareMap, string strCompareCategory)
	{
		bool bResult = false;

		foreach (var qpValue in m_dicDoingQuest.Values)
		{
			if (qpValue.m_data.m_strMap == strCompareMap && qpValue.m_data.m_strCategory == strCompareCategory)
			{
				bResult = true;
			}
		}

		return bResult;
	}

	/// <summary>
	/// Category-only match over the unrefreshed doing set.
	/// </summary>
	public bool CheckDoingQuestCategory(string strCompareCategory)
	{
		bool bResult = false;

		foreach (var qpValue in m_dicDoingQuest.Values)
		{
			if (qpValue.m_data.m_strCategory == strCompareCategory)
			{
				bResult = true;
			}
		}

		return bResult;
	}
	
	/// <summary>
	/// True when any doing quest has the category together with one of the listed conditions; an
	/// empty array gives false.
	/// </summary>
	public bool CheckDoingQuestMatching(string strCompareCategory, string[] strCompareCondition)
	{
		bool bResult = false;

		foreach (var qpValue in m_dicDoingQuest.Values)
		{
			if (qpValue.m_data.m_strCategory != strCompareCategory)
			{
				continue;
			}

			for (int i = 0; i < strCompareCondition.Length; ++i)
			{
				if (qpValue.m_data.m_strPerformCondition == strCompareCondition[i])
				{
					bResult = true;
					break;
				}
			}

			if (bResult)
			{
				break;
			}
		}

		return bResult;
	}

	/// <summary>
	/// Asks the UI of the active scene to redraw its quest and new marks. The shop and friend
	/// popups are refreshed whatever the scene, the shop only while it is shown.
	/// </summary>
	public void UpdateQuestMarkUI()
	{
		if (UnityScene.IsInGame)
		{
			PopupInGamePauseCamera.Instance.UpdateQuestMark();
			TopbarV2UI.Instance.UpdateQuestMark();
		}
		else if (UnityScene.IsInMainTitle)
		{
			MainTitleScene.Instance.UpdateQuestMark();
			MainTitleScene.Instance.UpdateNewMark();
			MainTitleBottomUI.Instance.UpdateQuestMark();
			MainTitleBottomUI.Instance.UpdateNewMark();

			if (PopupMenuCamera.Instance != null)
			{
				PopupMenuCamera.Instance.UpdateQuestMark();
			}
		}
		else if (UnityScene.IsInAqua)
		{
			if (PopupAquaListCamera.Instance != null)
			{
				PopupAquaListCamera.Instance.UpdateAquaListUI();
			}

			if (PopupAquaMoveListCamera.Instance != null)
			{
				PopupAquaMoveListCamera.Instance.UpdateQuestMark();
			}
		}
		else if (UnityScene.IsInGacha)
		{
			GachaV2UICamera.Instance.UpdateQuestMark();
		}
		else if (UnityScene.IsInWorldMap)
		{
			WorldMapBottomUI.Instance.UpdateQuestMark();
			WorldMapBottomUI.Instance.UpdateNewMark();
		}

		// 상점
		if (PopupShopV7Camera.Instance != null && PopupShopV7Camera.Instance.IsShow)
		{
			PopupShopV7Camera.Instance.UpdateDoingQuestList();
			PopupShopV7Camera.Instance.UpdateQuestMarkInShop();
			PopupShopV7Camera.Instance.m_detail.UpdateUI();
		}

		// 친구
		if (PopupFriendV3Camera.Instance != null)
		{
			PopupFriendV3Camera.Instance.UpdateQuestMark();
		}

		if (PopupFriendV3InviteCamera.Instance != null)
		{
			PopupFriendV3InviteCamera.Instance.UpdateQuestMark();
		}
	}

	/// <summary>
	/// Positive while the stored daily reset time is ahead of the local clock, and negative once it
	/// has passed.
	/// </summary>
	public TimeSpan GetRemainTime()
	{
		TimeSpan ts = UserInfo.LastDailyQuestDate - System.DateTime.Now;
		return ts;
	}

	/// <summary>
	/// Moves the reset time forward by exactly one day when it has passed, and reports whether it
	/// moved. After a gap of several days, one call leaves it still behind the clock.
	/// </summary>
	public bool UpdateLastDailyQuestDate()
	{
		if (DateTime.Now > UserInfo.LastDailyQuestDate)
		{
			// +1day
			UserInfo.LastDailyQuestDate = UserInfo.LastDailyQuestDate.AddDays(1);
			if (D.L)
			{
				Debug.Log("Next DailyQuestDate : " + UserInfo.LastDailyQuestDate);
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Looks only in the three fixed quest slots of the user data; an ID found in none of them
	/// gives an empty string.
	/// </summary>
	public static string GetQuestParam(string questid)
	{
		FishingQuestParam[] arrquest = new FishingQuestParam[] { UserInfo.Data.m_quests.m_quest1, UserInfo.Data.m_quests.m_quest2, UserInfo.Data.m_quests.m_quest3 };
		foreach (FishingQuestParam item in arrquest)
		{
			if (item.m_strQuestID != questid)
			{
				continue;
			}

			return item.m_strParam;
		}

		return string.Empty;
	}

	#region After processing
	/// <summary>
	/// Queues every complete quest in the set, with AddComplete dropping repeats, and saves at once
	/// when at least one complete quest was seen, even if all of them were already queued.
	/// </summary>
	public static void UpdateQuestCompleteData(Dictionary<string, QuestDataAndParam>.ValueCollection quests)
	{
		bool isSave = false;
		foreach (QuestDataAndParam qp in quests)
		{
			if (!qp.IsComplete)
				continue;

			if (D.L)
			{
				Debug.LogWarning("UpdateQuestCompleteData add id : " + qp.m_param.m_strQuestID);
			}
			
			Instance.AddComplete(qp);
			isSave = true;
		}

		if (isSave)
		{
			UserInfo.SaveNow();
		}
	}

	/// <summary>
	/// Looks at the head of the completion queue. A rewarded head is dropped without showing
	/// anything, so one call clears at most one entry. Otherwise the head is shown after fDelay and
	/// is not removed here.
	/// </summary>
	public static void CheckQuestCompleteAndShow(float fDelay = 0.4f)
	{
		if (D.L)
		{
			Debug.LogWarning("CheckQuestCompleteAndShow().");
		}
		List<QuestDataAndParam> completeQuestList = Instance.GetCompleteList();
		if (null != completeQuestList && completeQuestList.Count > 0)
		{
			if (D.L)
			{
				Debug.LogWarning("completeQuestList.Count : " + completeQuestList.Count);
			}
			if (completeQuestList[0].IsRewarded)
			{
				completeQuestList.RemoveAt(0);
				return;
			}

			Instance.ShowQuest(completeQuestList[0].m_data.m_strID, fDelay, null, false);
		}
	}

	/// <summary>
	/// Adds the earned gold only to the first Gold quest with the Collect condition; an unparseable
	/// progress string counts as 0. Example: progress 120 with 30 earned becomes 150.
	/// </summary>
	public static void UpdateQuestGoldCollect(int earnedGold)
	{
		string category = null;
		string condition = null;
		string param = null;
		int iParam = 0;;

		Dictionary<string, QuestDataAndParam>.ValueCollection quests = Instance.GetDoingQuestList();
		foreach (QuestDataAndParam qp in quests)
		{
			category = qp.m_data.m_strCategory;
			condition = qp.m_data.m_strPerformCondition;
			param = qp.m_param.m_strParam;

			if (PerformCategory_Gold == category && PerformCondition_Collect == condition)
			{
				int.TryParse(param, out iParam);
				iParam += earnedGold;
				qp.m_param.m_strParam = iParam.ToString();
				break;
			}
		}

		UpdateQuestCompleteData(quests);
	}

	/// <summary>
	/// Counts a fish added to a tank for FishTank quests on the current map, or on any map when
	/// CheckTargetAll accepts the quest's map. A quest advances when its target is all or equals
	/// the fish ID ignoring case. Only the Add condition is handled, so a FishTank quest with any
	/// other condition logs an error on every call.
	/// </summary>
	public static void UpdateQuestAddAquaFish(string strFishID)
	{
		string category = null;
		string condition = null;
		string param = null;
		string strId = null;
		string key = null;
		string strFishTankID = strFishID;
		int iParam = 0;

		Dictionary<string, QuestDataAndParam>.ValueCollection quests = Instance.GetDoingQuestList();
		foreach (QuestDataAndParam qp in quests)
		{
			category = qp.m_data.m_strCategory;
			condition = qp.m_data.m_strPerformCondition;
			strId = qp.m_data.m_strMap;
				
			if (PerformCategory_FishTank != category)
			{
				continue;
			}

			if (!qp.CheckTargetAll(strId) && string.Compare(strId, MapInfo.currentMap.m_strID, true) != 0)
			{
				if (D.L)
				{
					Debug.Log("UpdateQuestFishTank skip. quest id : " + qp.m_param.m_strQuestID + ", PerformMap : " + strId);
				}
				continue;
			}
			
				
			switch (condition)
			{
			case PerformCondition_Add:
				param = qp.m_param.m_strParam;
				key = qp.m_data.m_strPerformTarget;

				if (QuestAndAchievementCommon.CheckQuestTargetAll(key))
				{
					int.TryParse(param, out iParam);
					iParam++;
					qp.m_param.m_strParam = iParam.ToString();
				}
				else if (string.Compare(key, strFishTankID, true) == 0)
				{
					int.TryParse(param, out iParam);
					iParam++;
					qp.m_param.m_strParam = iParam.ToString();
				}
				break;

			default:
				if (D.L)
				{
					Debug.LogError("UpdateQuestAddAquaFish condition error : " + condition);
				}
				break;
			}
		}

		UpdateQuestCompleteData(quests);
	}

	/// <summary>
	/// Counts a slot extension for FishTank quests with the Extension condition whose target is all
	/// or equals strCurrParam ignoring case. Unlike the fish handler, this one has no map filter.
	/// </summary>
	public static void UpdateQuestFishTankAddSlot(string strCurrParam)
	{
		string category = null;
		string condition = null;
		string param = null;
		string key = null;
		int iParam = 0;

		Dictionary<string, QuestDataAndParam>.ValueCollection quests = Instance.GetDoingQuestList();
		foreach (QuestDataAndParam qp in quests)
		{
			category = qp.m_data.m_strCategory;
			condition = qp.m_data.m_strPerformCondition;
				
			if (PerformCategory_FishTank != category)
			{
				continue;
			}

			switch (condition)
			{
			case PerformCondition_Extension:
				param = qp.m_param.m_strParam;
				key = qp.m_data.m_strPerformTarget;

				if (QuestAndAchievementCommon.CheckQuestTargetAll(key))
				{
					int.TryParse(param, out iParam);
					iParam++;
					qp.m_param.m_strParam = iParam.ToString();
				}
				else if (string.Compare(key, strCurrParam, true) == 0)
				{
					int.TryParse(param, out iParam);
					iParam++;
					qp.m_param.m_strParam = iParam.ToString();
				}
				break;
			}
		}

		UpdateQuestCompleteData(quests);
	}

	/// <summary>
	/// Counts a tank purchase for FishTank Buy quests. Besides an all target or a matching ID, a
	/// purchase counts when the bought tank's cash price is positive and at least the target's, or
	/// else its gold price is positive and at least the target's. Example: a target gold price of
	/// 1000 and a bought tank with gold price 1500 and no cash price counts.
	/// </summary>
	public static void UpdateQuestFishTankBuy(string strCurrParam)
	{
		string category = null;
		string condition = null;
		string param = null;
		string key = null;
		int iParam = 0;

		Dictionary<string, QuestDataAndParam>.ValueCollection quests = Instance.GetDoingQuestList();
		foreach (QuestDataAndParam qp in quests)
		{
			category = qp.m_data.m_strCategory;
			condition = qp.m_data.m_strPerformCondition;
				
			if (PerformCategory_FishTank != category)
			{
				continue;
			}

			switch (condition)
			{
			case PerformCondition_Buy:
				param = qp.m_param.m_strParam;
				key = qp.m_data.m_strPerformTarget;

				if (QuestAndAchievementCommon.CheckQuestTargetAll(key))
				{
					int.TryParse(param, out iParam);
					iParam++;
					qp.m_param.m_strParam = iParam.ToString();
				}
				else if (string.Compare(key, strCurrParam, true) == 0)
				{
					int.TryParse(param, out iParam);
					iParam++;
					qp.m_param.m_strParam = iParam.ToString();
				}
				// 목표로 하는 퀘스트 어항보다 고가의 더 구하면 된다.
				else
				{
					AquariumData findData = GameData.GetAquarium(key);
					AquariumData currData = GameData.GetAquarium(strCurrParam);

					bool bComplete = false;
					if (currData.m_iCashPrice > 0 && currData.m_iCashPrice >= findData.m_iCashPrice)
					{
						bComplete = true;
					}
					else if (currData.m_iGoldPrice > 0 && currData.m_iGoldPrice >= findData.m_iGoldPrice)
					{
						bComplete = true;
					}

					if (bComplete)
					{
						int.TryParse(param, out iParam);
						iParam++;
						qp.m_param.m_strParam = iParam.ToString();
					}
				}
				break;
			}
		}

		UpdateQuestCompleteData(quests);
	}

	/// <summary>
	/// For Item quests with the Buy condition, the target and the bought item must be of the same
	/// kind: rod, reel, lure, line or booster. The &amp; operator evaluates both checks each time.
	/// Rods, reels and lines count when the bought item's compare value is at least the target's,
	/// while lures and boosters need an equal value or the same ID. Example: a rod target of 3
	/// counts a rod of 5, but a lure target of 3 does not count a lure of 5.
	/// </summary>
	public static void UpdateQuestBuyItem(string itemId)
	{
		Dictionary<string, QuestDataAndParam>.ValueCollection quests = Instance.GetDoingQuestList();

		string target = null;
		string param = null;
		string strCondition = null;
		int iTarget = 0;
		int iParam = 0;
		int iCurItemParam = 0;

		foreach (QuestDataAndParam qp in quests)
		{
			iTarget = 0;
			iParam = 0;
			iCurItemParam = 0;

			if (PerformCategory_Item != qp.m_data.m_strCategory)
				continue;

			strCondition = qp.m_data.m_strPerformCondition;
			bool isRod = false;
			bool isReel = false;
			bool isLure = false;
			bool isLine = false;
			bool isBooster = false;
			bool isItem = false;
			bool isCompareComplete = false;

			switch (strCondition)
			{
			case PerformCondition_Buy:
				target = qp.m_data.m_strPerformTarget;
				param = qp.m_param.m_strParam;

				iTarget = GameData.GetItemCompareData(target);
				iCurItemParam = GameData.GetItemCompareData(itemId);

				isRod = GameData.IsRod(target) & GameData.IsRod(itemId);
				isReel = GameData.IsReel(target) & GameData.IsReel(itemId);
				isLure = GameData.IsLure(target) & GameData.IsLure(itemId);
				isLine = GameData.IsLine(target) & GameData.IsLine(itemId);
				isBooster = GameData.IsBooster(target) & GameData.IsBooster(itemId);

				isItem = isRod || isReel || isLure || isLine || isBooster;

				// bool 타입을 인트로 캐스팅 계산이 안 맞음
				// 계산으로 하면 == 하고 후위가 같으면
				// rod || lure || line == 100%
				//
				// 엄격히 하면 index 자체로 하면 되는데
				// fish tank, item shop 등등 이런게 다 달리서 전부 다르네..
				if (isRod || isReel || isLine)
				{
					isCompareComplete = (iCurItemParam >= iTarget) ? true : false;
				}
				else
				{
					isCompareComplete = (iCurItemParam == iTarget) ? true : false;
				}
				

				if (D.L)
				{
					Debug.Log("isRod : " + isRod);
				}

				if (D.L)
				{
					Debug.Log("isReel : " + isReel);
				}
					
				if (D.L)
				{
					Debug.Log("isLure : " + isLure);
				}

				if (D.L)
				{
					Debug.Log("isLine : " + isLine);
				}
				if (D.L)
				{
					Debug.Log("isBooster : " + isBooster);
				}

				if (D.L)
				{
					Debug.Log("isItem : " + isItem);
				}
				
				// 셋 중 하나라도 맞으면 하고자 하는 장비다.
				if (isItem)
				{
					if (target == itemId || isCompareComplete)
					{		
						if (D.L)
						{
							Debug.LogWarning(qp.m_data.m_strID + ": "  + target + ", " + itemId);
						}
						
						if (D.L)
						{
							Debug.LogWarning("iCurrItemNo, iTargetItemNo : " + iCurItemParam + ", " + iTarget );
						}
						int.TryParse(param, out iParam);
						iParam++;
						qp.m_param.m_strParam = iParam.ToString();
					}
				}
				break;
			}
		}

		UpdateQuestCompleteData(quests);

		// When the shop popup exists, it rebuilds its quest list and marks after the progress
		// change.
		if (PopupShopV7Camera.Instance != null)
		{
			PopupShopV7Camera.Instance.UpdateDoingQuestList();
			PopupShopV7Camera.Instance.UpdateQuestMarkInShop();
		}
	}

	/// <summary>
	/// Matches like the buy handler, except that every kind but boosters counts at a compare value
	/// of at least the target's, so lures also count upward here. A match needs that comparison to
	/// hold; there is no separate same-ID check.
	/// </summary>
	public static void UpdateQuestEquipItem(string itemId)
	{
		if (D.L)
		{
			Debug.LogWarning("UpdateQuestEquipItem itemId : " + itemId);
		}

		// 현재 낚시에서 장착 중인 아이템을 퀘스트 타겟 아이템과 비교

		Dictionary<string, QuestDataAndParam>.ValueCollection quests = Instance.GetDoingQuestList();

		string target = null;
		string param = null;
		string strCondition = null;
		int iTarget = 0;
		int iParam = 0;
		int iCurItemParam = 0;

		foreach (QuestDataAndParam qp in quests)
		{
			iTarget = 0;
			iParam = 0;
			iCurItemParam = 0;

			if (PerformCategory_Item != qp.m_data.m_strCategory)
				continue;

			strCondition = qp.m_data.m_strPerformCondition;
			bool isRod = false;
			bool isLure = false;
			bool isLine = false;
			bool isBooster = false;
			bool isReel = false;
			bool isItem = false;
			bool isCompareComplete = false;

			switch (strCondition)
			{
			case PerformCondition_Equip:
				target = qp.m_data.m_strPerformTarget;
				param = qp.m_param.m_strParam;

				iTarget = GameData.GetItemCompareData(target);
				iCurItemParam = GameData.GetItemCompareData(itemId);

				isRod = GameData.IsRod(target) & GameData.IsRod(itemId);
				isLure = GameData.IsLure(target) & GameData.IsLure(itemId);
				isLine = GameData.IsLine(target) & GameData.IsLine(itemId);
				isBooster = GameData.IsBooster(target) & GameData.IsBooster(itemId);
				isReel = GameData.IsReel(target) & GameData.IsReel(itemId);

				isItem = isRod || isReel || isLure || isLine || isBooster;

				// bool 타입을 인트로 캐스팅 계산이 안 맞음
				// 계산으로 하면 == 하고 후위가 같으면
				// rod || lure || line == 100%
				//
				// 엄격히 하면 index 자체로 하면 되는데
				// fish tank, item shop 등등 이런게 다 달리서 전부 다르네..
				if (!isBooster)
				{
					isCompareComplete = (iCurItemParam >= iTarget) ? true : false;
				}
				else
				{
					isCompareComplete = (iCurItemParam == iTarget) ? true : false;
				}

				

				if (D.L)
				{
					Debug.Log("isRod : " + isRod);
				}


				if (D.L)
				{
					Debug.Log("isReel : " + isReel);
				}
					
				if (D.L)
				{
					Debug.Log("isLure : " + isLure);
				}

				if (D.L)
				{
					Debug.Log("isLine : " + isLine);
				}
				if (D.L)
				{
					Debug.Log("isBooster : " + isBooster);
				}

				if (D.L)
				{
					Debug.Log("isItem : " + isItem);
				}

				// 셋 중 하나라도 맞으면 하고자 하는 장비다.
				if (isItem && isCompareComplete)
				{
					if (D.L)
					{
						Debug.LogWarning(qp.m_data.m_strID + ": "  + target + ", " + itemId);
					}

					if (D.L)
					{
						Debug.LogWarning("iCurrItemNo , iTargetItemNo : " + iCurItemParam + " , " + iTarget );
					}

					int.TryParse(param, out iParam);
					iParam++;
					qp.m_param.m_strParam = iParam.ToString();
					if (D.L)
					{
						Debug.LogWarning("Update param : " + qp.m_param.m_strParam );
					}
				}
				break;
			}
		}

		UpdateQuestCompleteData(quests);

		if (PopupShopV7Camera.Instance != null)
		{
			PopupShopV7Camera.Instance.UpdateDoingQuestList();
			PopupShopV7Camera.Instance.UpdateQuestMarkInShop();
		}
	}

	/// <summary>
	/// Matches like the buy handler but without boosters: rods, reels and lines count at a compare
	/// value of at least the target's, while lures need an equal value or the same ID.
	/// </summary>
	public static void UpdateQuestItemUpgrade(string itemId)
	{
		if (D.L)
		{
			Debug.LogWarning("itemId : " + itemId);
		}

		Dictionary<string, QuestDataAndParam>.ValueCollection quests = Instance.GetDoingQuestList();

		string target = null;
		string param = null;
		string strCondition = null;
		int iTarget = 0;
		int iParam = 0;
		int iCurItemParam = 0;

		foreach (QuestDataAndParam qp in quests)
		{
			iTarget = 0;
			iParam = 0;
			iCurItemParam = 0;

			if (PerformCategory_Item != qp.m_data.m_strCategory)
				continue;

			strCondition = qp.m_data.m_strPerformCondition;
			bool isRod = false;
			bool isLure = false;
			bool isLine = false;
			bool isReel = false;
			bool isItem = false;
			bool isCompareComplete = false;

			switch (strCondition)
			{
			case PerformCondition_Upgrade:
				target = qp.m_data.m_strPerformTarget;
				param = qp.m_param.m_strParam;

				iTarget = GameData.GetItemCompareData(target);
				iCurItemParam = GameData.GetItemCompareData(itemId);

				isRod = GameData.IsRod(target) & GameData.IsRod(itemId);
				isReel = GameData.IsReel(target) & GameData.IsReel(itemId);
				isLure = GameData.IsLure(target) & GameData.IsLure(itemId);
				isLine = GameData.IsLine(target) & GameData.IsLine(itemId);

				isItem = isRod || isReel || isLure || isLine;

				// bool 타입을 인트로 캐스팅 계산이 안 맞음
				// 계산으로 하면 == 하고 후위가 같으면
				// rod || lure || line == 100%
				//
				// 엄격히 하면 index 자체로 하면 되는데
				// fish tank, item shop 등등 이런게 다 달리서 전부 다르네..
				if (isRod || isReel || isLine)
				{
					isCompareComplete = (iCurItemParam >= iTarget) ? true : false;
				}
				else
				{
					isCompareComplete = (iCurItemParam == iTarget) ? true : false;
				}


				if (D.L)
				{
					Debug.Log("isRod : " + isRod);
				}

				if (D.L)
				{
					Debug.Log("isLure : " + isLure);
				}

				if (D.L)
				{
					Debug.Log("isLine : " + isLine);
				}

				if (D.L)
				{
					Debug.Log("isItem : " + isItem);
				}

				// 셋 중 하나라도 맞으면 하고자 하는 장비다.
				if (isItem)
				{
					if (target == itemId || isCompareComplete)
					{
						if (D.L)
						{
							Debug.LogWarning(qp.m_data.m_strID + ": "  + target + ", " + itemId);
						}

						if (D.L)
						{
							Debug.LogWarning("iCurrItemNo , iTargetItemNo : " + iCurItemParam + " , " + iTarget );
						}

						int.TryParse(param, out iParam);
						iParam++;
						qp.m_param.m_strParam = iParam.ToString();
					}
				}
				break;
			}
		}

		UpdateQuestCompleteData(quests);

		if (PopupShopV7Camera.Instance != null)
		{
			PopupShopV7Camera.Instance.UpdateDoingQuestList();
			PopupShopV7Camera.Instance.UpdateQuestMarkInShop();
		}
	}

	/// <summary>
	/// Adds one only to the first Contest quest with the Success condition.
	/// </summary>
	public static void UpdateQuestContest()
	{
		string category = null;
		string condition = null;
		string param = null;
		int iParam = 0;

		Dictionary<string, QuestDataAndParam>.ValueCollection quests = Instance.GetDoingQuestList();
		foreach (QuestDataAndParam qp in quests)
		{
			category = qp.m_data.m_strCategory;
			condition = qp.m_data.m_strPerformCondition;
			param = qp.m_param.m_strParam;
				
			if (PerformCategory_Contest != category)
				continue;

			if (PerformCondition_Success == condition)
			{
				int.TryParse(param, out iParam);
				iParam++;
				qp.m_param.m_strParam = iParam.ToString();
				break;
			}
		}

		UpdateQuestCompleteData(quests);
	}

	/// <summary>
	/// Counts a landed fish only in default or contest play. A quest takes part when its map
	/// matches the current map ignoring case, or CheckTargetAll accepts it, and its condition is
	/// Catch. Its category picks the helper that computes the new progress string; categories
	/// without a helper keep their progress.
	/// </summary>
	public static void UpdateQuestCatch()
	{
		if (!InGameInfo.IsDefaultMode && !InGameInfo.IsContestMode)
		{
			if (D.L)
			{
				Debug.Log("Ignore UpdateQuestCatch(" + InGameInfo.ePlayMode + ")");
			}
			return;
		}

		if (null == Instance) return;

		Dictionary<string, QuestDataAndParam>.ValueCollection quests = Instance.GetDoingQuestList();

		string category = null;
		string condition = null;
		string param = null;
		string mapID = null;
		bool topCase = true;

		foreach (QuestDataAndParam qp in quests)
		{
			category = qp.m_data.m_strCategory;
			condition = qp.m_data.m_strPerformCondition;
			mapID = qp.m_data.m_strMap;

			if (!qp.CheckTargetAll(mapID) && string.Compare(mapID, MapInfo.currentMap.m_strID, true) != 0)
				continue;

			// Reset for each quest, so only the categories handled by a helper overwrite the
			// progress string.
			topCase = true;
			if (PerformCondition_Catch != condition)
				continue;

			switch (category)
			{
			case PerformCategory_Fish:
				param = UpdateQuestFishingCategory(qp);
				break;
               
			case PerformCategory_FishSize:
				param = UpdateQuestFishSizeCategory(qp);
				break;
                
			case PerformCategory_RarityOver:
			case PerformCategory_RarityUnder:
				param = UpdateQuestRarityCategory(qp);
				break;
                
			case PerformCategory_MeterInside:
			case PerformCategory_MeterOutside:
				param = UpdateQuestDistanceCategory(qp);
				break;
                
			case PerformCategory_SecOver:
			case PerformCategory_SecUnder:
				param = UpdateQuestTimeCategory(qp);
				break;

			default:
				topCase = false;
				break;
			}

			if (topCase)
			{
				qp.m_param.m_strParam = param;
			}
		}

		// save는 이닝 종료 정산 시
		UpdateQuestCompleteData(quests);
	}

	/// <summary>
	/// Adds the session's skill counters to Success quests of the skill categories, under the same
	/// play-mode and map filter as catches. Because the helper adds whole counters, calling this
	/// twice without ResetQuestCountValue in between counts the same uses twice.
	/// </summary>
	public static void UpdateQuestSkillSuccess()
	{
		if (!InGameInfo.IsDefaultMode && !InGameInfo.IsContestMode)
		{
			if (D.L)
			{
				Debug.Log("Ignore UpdateQuestSkillSuccess(" + InGameInfo.ePlayMode + ")");
			}
			return;
		}

		if (null == Instance) return;

		Dictionary<string, QuestDataAndParam>.ValueCollection quests = Instance.GetDoingQuestList();

		string category = null;
		string condition = null;
		string param = null;
		string mapID = null;

		foreach (QuestDataAndParam qp in quests)
		{
			category = qp.m_data.m_strCategory;
			condition = qp.m_data.m_strPerformCondition;
			mapID = qp.m_data.m_strMap;

			if (!qp.CheckTargetAll(mapID) && string.Compare(mapID, MapInfo.currentMap.m_strID, true) != 0)
				continue;

			if (PerformCondition_Success != condition)
				continue;

			switch (category)
			{
			case PerformCategory_Spin:
			case PerformCategory_Stun:
			case PerformCategory_Jerking:
			case PerformCategory_Skills:
				param = UpdateQuestSkillsCategory(qp);
				qp.m_param.m_strParam = param;
				break;
			}
		}

		UpdateQuestCompleteData(quests);
	}

	/// <summary>
	/// Same filter, but with the InvSuccess condition. Through UpdateQuestSkillsCategory, Spin and
	/// Skills quests still add their counters, Stun quests gain one only when no stun was used, and
	/// Jerking quests gain nothing.
	/// </summary>
	public static void UpdateQuestSkillInvSuccess()
	{
		if (!InGameInfo.IsDefaultMode && !InGameInfo.IsContestMode)
		{
			if (D.L)
			{
				Debug.Log("Ignore UpdateQuestSkillInvSuccess(" + InGameInfo.ePlayMode + ")");
			}
			return;
		}

		if (null == Instance) return;

		Dictionary<string, QuestDataAndParam>.ValueCollection quests = Instance.GetDoingQuestList();

		string category = null;
		string condition = null;
		string param = null;
		string mapID = null;

		foreach (QuestDataAndParam qp in quests)
		{
			category = qp.m_data.m_strCategory;
			condition = qp.m_data.m_strPerformCondition;
			mapID = qp.m_data.m_strMap;

			if (!qp.CheckTargetAll(mapID) && string.Compare(mapID, MapInfo.currentMap.m_strID, true) != 0)
				continue;

			if (PerformCondition_InvSuccess != condition)
				continue;

			switch (category)
			{
			case PerformCategory_Spin:
			case PerformCategory_Stun:
			case PerformCategory_Jerking:
			case PerformCategory_Skills:
				param = UpdateQuestSkillsCategory(qp);
				qp.m_param.m_strParam = param;
				break;
			}
		}

		UpdateQuestCompleteData(quests);
	}

	/// <summary>
	/// Advances FriendInvite quests with the Success condition. The helper adds one only when the
	/// target is all; any other target logs an error and keeps the progress.
	/// </summary>
	public static void UpdateQuestFriendInvite()
	{
		string category = null;
		string condition = null;
		string param = null;
		
		Dictionary<string, QuestDataAndParam>.ValueCollection quests = Instance.GetDoingQuestList();
		foreach (QuestDataAndParam qp in quests)
		{
			category = qp.m_data.m_strCategory;
			condition = qp.m_data.m_strPerformCondition;
				
			if (PerformCategory_FriendInvite != category)
				continue;

			switch (condition)
			{
			case PerformCondition_Success:
				param = UpdateQuestFriendInviteCategory(qp);
				qp.m_param.m_strParam = param;
				break;

			default:
				break;
			}
		}

		UpdateQuestCompleteData(quests);
	}

	/// <summary>
	/// Same as the invite handler, for FriendVisit quests.
	/// </summary>
	public static void UpdateQuestFriendVisit()
	{
		string category = null;
		string condition = null;
		string param = null;
		
		Dictionary<string, QuestDataAndParam>.ValueCollection quests = Instance.GetDoingQuestList();
		foreach (QuestDataAndParam qp in quests)
		{
			category = qp.m_data.m_strCategory;
			condition = qp.m_data.m_strPerformCondition;
				
			if (PerformCategory_FriendVisit != category)
				continue;

			switch (condition)
			{
			case PerformCondition_Success:
				param = UpdateQuestFriendVisitCategory(qp);
				qp.m_param.m_strParam = param;
				break;
			default:
				break;
			}
		}

		UpdateQuestCompleteData(quests);
	}
	
	/// <summary>
	/// Matches each of three key item IDs to the one gacha condition it counts for; any other key
	/// gives false.
	/// </summary>
	public static bool CheckGachaQuestBox(QuestDataAndParam qp, string strKeyID)
	{
		switch (strKeyID)
		{
		case "Ie_0001_01":
			if (qp.m_data.m_strPerformCondition == PerformCondition_GachaNormalKey)
			{
				return true;
			}
			break;
		case "Ie_0002_01":
			if (qp.m_data.m_strPerformCondition == PerformCondition_GachaGoldKey)
			{
				return true;
			}
			break;
		case "Ie_0003_01":
			if (qp.m_data.m_strPerformCondition == PerformCondition_GachaCashKey)
			{
				return true;
			}
			break;
		}

		return false;
	}

	/// <summary>
	/// Adds one to every Gacha quest whose condition matches the key used. There is no break, so
	/// several matching quests all advance.
	/// </summary>
	public static void UpdateQuestGacha(string strGachaKey)
	{
		string category = null;
		string condition = null;
		string param = null;
		string strGacha = null;
		int iParam = 0;

		Dictionary<string, QuestDataAndParam>.ValueCollection quests = Instance.GetDoingQuestList();
		bool isCompare = false;
		foreach (QuestDataAndParam qp in quests)
		{
			category = qp.m_data.m_strCategory;
			condition = qp.m_data.m_strPerformCondition;
			strGacha = qp.m_data.m_strPerformTarget;
			param = qp.m_param.m_strParam;
				
			if (PerformCategory_Gacha != category)
				continue;

			isCompare = CheckGachaQuestBox(qp, strGachaKey);
			if (isCompare)
			{
				int.TryParse(param, out iParam);
				iParam++;
				qp.m_param.m_strParam = iParam.ToString();
			}
		}

		UpdateQuestCompleteData(quests);
	}

	/// <summary>
	/// 퀘스트 타겟 여부 검사 후 알맞은 param을 전달한다
	/// </summary>
	private static string UpdateQuestFriendInviteCategory(QuestDataAndParam qp)
	{
		string strTarget = qp.m_data.m_strPerformTarget;
		string param = qp.m_param.m_strParam;
		int iParam = 0;
		int.TryParse(param, out iParam);
		if (QuestAndAchievementCommon.CheckQuestTargetAll(strTarget))
		{
			iParam++;
		}
		else
		{
			if (D.L)
			{
				Debug.LogError("FriendInvite target data error");
			}
		}

		string strParam = iParam.ToString();
		if (D.L)
		{
			Debug.Log("UpdateQuestFriendInviteCategory param : " + strParam);
		}

		return strParam;
	}

	private static string UpdateQuestFriendVisitCategory(QuestDataAndParam qp)
	{
		string strTarget = qp.m_data.m_strPerformTarget;
		string param = qp.m_param.m_strParam;
		int iParam = 0;
		int.TryParse(param, out iParam);
		if (QuestAndAchievementCommon.CheckQuestTargetAll(strTarget))
		{
			iParam++;
		}
		else
		{
			if (D.L)
			{
				Debug.LogError("FriendEnter target data error");
			}
		}

		string strParam = iParam.ToString();
		if (D.L)
		{
			Debug.Log("UpdateQuestFriendEnterCategory param : " + strParam);
		}

		return strParam;
	}

	/// <summary>
	/// Adds one when the target is all or equals the caught fish's ID ignoring case; an unparseable
	/// progress string starts from 0.
	/// </summary>
	private static string UpdateQuestFishingCategory(QuestDataAndParam qp)
	{
		string strTarget = qp.m_data.m_strPerformTarget;
		string param = qp.m_param.m_strParam;
		int iParam = 0;
		int.TryParse(param, out iParam);
		if (QuestAndAchievementCommon.CheckQuestTargetAll(strTarget))
		{
			iParam++;
		}
		else if (string.Compare(strTarget, TargetFishInfo.currentFish.m_strID, true) == 0)
		{
			iParam++;
		}
		else
		{
			if (D.L)
			{
				Debug.Log("Not found condition. " + "strTarget : " + strTarget + ", TargetFishInfo.currentFish.m_strID : " + TargetFishInfo.currentFish.m_strID);
			}
		}

		string strParam = iParam.ToString();
		if (D.L)
		{
			Debug.Log("UpdateQuestFishingCategory param : " + strParam);
		}

		return strParam;
	}

	/// <summary>
	/// The target is read as a minimum length, and a catch at least that long adds one. Example:
	/// target 45.5 and a fish of 50 counts. An unparseable target becomes 0, so any non-negative
	/// length counts.
	/// </summary>
	private static string UpdateQuestFishSizeCategory(QuestDataAndParam qp)
	{
		string strTarget = qp.m_data.m_strPerformTarget;
		string param = qp.m_param.m_strParam;
		float fMaxFishLength = 0.0f;
		int iParam = 0;
		float.TryParse(strTarget, out fMaxFishLength);
		int.TryParse(param, out iParam);
		if (TargetFishInfo.m_fFishLength >= fMaxFishLength)
		{
			iParam++;
		}
        
		string strParam = iParam.ToString();
		if (D.L)
		{
			Debug.Log("UpdateQuestFishSizeCategory param : " + strParam);
		}
        
		return strParam;
	}

	/// <summary>
	/// Over counts fish whose rarity is at least the target, and Under counts fish whose rarity is
	/// at most it. Example: target 3 and a fish of rarity 4 count for Over only, while rarity 3
	/// counts for both.
	/// </summary>
	private static string UpdateQuestRarityCategory(QuestDataAndParam qp)
	{
		string category = qp.m_data.m_strCategory;
		string strTargetFishRarity = qp.m_data.m_strPerformTarget;
		string param = qp.m_param.m_strParam;
		int iParam = 0;
		int iTargetFishRarity = 0;
		int.TryParse(param, out iParam);
		int.TryParse(strTargetFishRarity, out iTargetFishRarity);
		switch (category)
		{
		case PerformCategory_RarityOver:
			if (iTargetFishRarity <= TargetFishInfo.currentFish.m_iRareRate)
			{
				iParam++;
			}
			break;
            
		case PerformCategory_RarityUnder:
			if (iTargetFishRarity >= TargetFishInfo.currentFish.m_iRareRate)
			{
				iParam++;
			}
			break;
		}
            
		string strParam = iParam.ToString();
		if (D.L)
		{
			Debug.Log("UpdateQuestRarityCategory param : " + strParam);
		}
            
		return strParam;
	}

	/// <summary>
	/// The threshold comes from the perform parameter, and the target names the fish or all; the
	/// fish ID comparison here is case-sensitive. Outside counts when the maximum virtual distance
	/// is at least the threshold, Inside when it is at most it, so an exact match counts for both.
	/// Example: threshold 30 and a distance of 32.5 count for Outside only.
	/// </summary>
	private static string UpdateQuestDistanceCategory(QuestDataAndParam qp)
	{
		string category = qp.m_data.m_strCategory;
		string target = qp.m_data.m_strPerformTarget;
		string targetParam = qp.m_data.m_strPerformParam;
		string param = qp.m_param.m_strParam;
		int iParam = 0;
		int iTargetParam = 0;
		int.TryParse(param, out iParam);
		int.TryParse(targetParam, out iTargetParam);
		switch (category)
		{
		case PerformCategory_MeterOutside:
			if (QuestAndAchievementCommon.CheckQuestTargetAll(target))
			{
				if (iTargetParam <= TargetFishInfo.m_fMaxVirtualDist)
				{
					iParam++;
				}
			}
			else if (target == TargetFishInfo.currentFish.m_strID && iTargetParam <= TargetFishInfo.m_fMaxVirtualDist)
			{
				iParam++;
			}
			break;

		case PerformCategory_MeterInside:
			if (QuestAndAchievementCommon.CheckQuestTargetAll(target))
			{
				if (iTargetParam >= TargetFishInfo.m_fMaxVirtualDist)
				{
					iParam++;
				}
			}
			else if (target == TargetFishInfo.currentFish.m_strID && iTargetParam >= TargetFishInfo.m_fMaxVirtualDist)
			{
				iParam++;
			}
			break;
		}
            
		string strParam = iParam.ToString();
		if (D.L)
		{
			Debug.Log("UpdateQuestDistanceCategory targetParam : " + iTargetParam + ", param : " + strParam + ", TargetFishInfo.m_fMaxVirtualDist : " + TargetFishInfo.m_fMaxVirtualDist);
		}
            
		return strParam;
	}

	/// <summary>
	/// Follows the distance pattern using the fish's run time: SecOver counts run times of at least
	/// the threshold, and SecUnder run times of at most it.
	/// </summary>
	private static string UpdateQuestTimeCategory(QuestDataAndParam qp)
	{
		string category = qp.m_data.m_strCategory;
		string target = qp.m_data.m_strPerformTarget;
		string targetParam = qp.m_data.m_strPerformParam;
		string param = qp.m_param.m_strParam;
		int iParam = 0;
		int iTargetParam = 0;
		int.TryParse(param, out iParam);
		int.TryParse(targetParam, out iTargetParam);
		switch (category)
		{
		case PerformCategory_SecOver:
			if (QuestAndAchievementCommon.CheckQuestTargetAll(target))
			{
				if (iTargetParam <= TargetFishInfo.m_fRunTime)
				{
					iParam++;
				}
			}
			else if (target == TargetFishInfo.currentFish.m_strID && iTargetParam <= TargetFishInfo.m_fRunTime)
			{
				iParam++;
			}
			break;
            
		case PerformCategory_SecUnder:
			if (QuestAndAchievementCommon.CheckQuestTargetAll(target))
			{
				if (iTargetParam >= TargetFishInfo.m_fRunTime)
				{
					iParam++;
				}
			}
			else if (target == TargetFishInfo.currentFish.m_strID && iTargetParam >= TargetFishInfo.m_fRunTime)
			{
				iParam++;
			}
			break;
		}
            
		string strParam = iParam.ToString();
		if (D.L)
		{
			Debug.Log("UpdateQuestTimeCategory param : " + strParam);
		}
            
		return strParam;
	}

	/// <summary>
	/// m_arrConsecutiveSpinsSuccess 인덱스 구하기
	/// </summary>
	public static int GetSpinComboCheckIdx(int target)
	{
		// Any other target logs an error and falls back to slot 0, so it reads the count kept for
		// target 5.
		switch (target)
		{
		case 5:
			return 0;

		case 9:
			return 1;

		case 12:
			return 2;

		case 14:
			return 3;

		case 15:
			return 4;

		default:
			if (D.L)
			{
				Debug.LogError("Not found idx. target : " + target);
			}
			break;
		}

		return 0;
	}

	/// <summary>
	/// Adds the session's skill counters to the stored progress instead of counting one event. Spin
	/// adds the consecutive spin count of its target's slot, and Skills adds stun plus jerking
	/// uses, whatever the condition. Jerking and Stun with Success add their own count when the
	/// target is all or the current fish. Example: 2 stuns and 3 jerks turn a Skills progress of 4
	/// into 9.
	/// </summary>
	public static string UpdateQuestSkillsCategory(QuestDataAndParam qp)
	{
		string category = qp.m_data.m_strCategory;
		string condition = qp.m_data.m_strPerformCondition;
		string target = qp.m_data.m_strPerformTarget;
		string targetParam = qp.m_data.m_strPerformParam;
		string param = qp.m_param.m_strParam;
		int iParam = 0;
		int iTarget = 0;
		int.TryParse(param, out iParam);
		int.TryParse(target, out iTarget);

		int stunUseCount = m_iUseStunCount;
		int jerkingUseCount = m_iUseJerkingCount;
		int stunPlusJerking = stunUseCount + jerkingUseCount;
		int idx = 0;

		switch (category)
		{
		case PerformCategory_Spin:
			idx = GetSpinComboCheckIdx(iTarget);
			iParam += m_arrConsecutiveSpinsSuccess[idx];
			break;

		case PerformCategory_Skills:
			iParam += stunPlusJerking;
			break;

		case PerformCategory_Jerking:
			if (PerformCondition_Success == condition)
			{
				if (QuestAndAchievementCommon.CheckQuestTargetAll(target))
				{
					iParam += jerkingUseCount;
				}
				else if (target == TargetFishInfo.currentFish.m_strID)
				{
					iParam += jerkingUseCount;
				}
			}
			break;

		case PerformCategory_Stun:
			if (PerformCondition_Success == condition)
			{
				if (QuestAndAchievementCommon.CheckQuestTargetAll(target))
				{
					iParam += stunUseCount;
				}
				else if (target == TargetFishInfo.currentFish.m_strID)
				{
					iParam += stunUseCount;
				}
			}
			// 스턴 방해로 실패 시 클리어
			else if (PerformCondition_InvSuccess == condition)
			{
				// For InvSuccess, a Stun quest gains one only when no stun was used this session,
				// whatever the counter says otherwise.
				if (QuestAndAchievementCommon.CheckQuestTargetAll(target))
				{
					if (stunUseCount < 1)
						iParam++;
				}
				else if (target == TargetFishInfo.currentFish.m_strID)
				{
					if (stunUseCount < 1)
						iParam++;
				}
			}
			break;
		}
            
		string strParam = iParam.ToString();
		if (D.L)
		{
			Debug.Log("UpdateQuestSkillsCategory param : " + strParam);
		}

		return strParam;
	}
	#endregion

	/// <summary>
	/// In game only, shows one completed quest on the current map whose category is in the landing
	/// list. The outer loop keeps going after a match, so the last such quest in the queue is the
	/// one shown.
	/// </summary>
	public void ShowLandingQuestComplete()
	{
		if (!UnityScene.IsInGame)
		{
			return;
		}

		List<QuestDataAndParam> list = GetCompleteList();
		string strCompleteQuestID = null;
		for (int i = 0; i < list.Count; ++i)
		{
			QuestData data = list[i].m_data;

			if (data.m_strMap != MapInfo.currentMap.m_strID)
			{
				continue;
			}

			for (int j = 0; j < ListForInGameLanding.Count; ++j)
			{
				if (data.m_strCategory == ListForInGameLanding[j])
				{
					strCompleteQuestID = list[i].m_data.m_strID;
					break;
				}
			}
		}

		if (strCompleteQuestID != null)
		{
			ShowQuestInGame(strCompleteQuestID);
		}
	}
	
	public void ShowQuestInGame(string strQuestId, System.Action delHide = null)
	{
		ShowQuest(strQuestId, 0, delHide, false);
	}

	/// <summary>
	/// Ignores a request for the quest held by the last popup. Otherwise a new popup is created and
	/// initialised. When Init reports the quest missing, nothing is shown, though the new popup is
	/// still kept as the last one.
	/// </summary>
	public void ShowQuest(string strQuestId, float fDelay, System.Action delHide, bool bReview = false)
	{
		if (null != m_popupQuest)
		{
			if (m_popupQuest.QuestID == strQuestId)
			{
				return;
			}
		}

		m_popupQuest = PopupQuestDescV2Camera.Instantiate();
		bool bExist = m_popupQuest.Init(strQuestId, fDelay, bReview);
		if (!bExist)
		{
			return;
		}

		m_popupQuest.ShowRequest();
		// The hide callback decides what follows. In review, or in game outside the Ready state,
		// it only runs delHide. Otherwise, when the popup asks for it and CheckNewNextQuest
		// agrees, it shows the next quest after 0.2 seconds and passes delHide into that popup's
		// callback, after recording the first entry; failing that, it runs delHide directly.
		m_popupQuest.m_delHide = delegate(bool bCheckNewQuest, string strNextQuestID)
        {
            if (bReview)
            {
                if (null != delHide)
                    delHide();
            }
			// 인게임이고 Ready 상태가 아니라면 다음 퀘스트로 넘어가진 않음
            else if (UnityScene.IsInGame && InGameProc.Instance.m_eFishingState != FISHING_STATE.Ready)
            {
                if (null != delHide)
                    delHide();
            }
            else
            {
                bool bShowQuest = false;
                if (bCheckNewQuest)
                {
                    bShowQuest = CheckNewNextQuest(strNextQuestID);
                }

                if (bShowQuest)
                {
                    ShowQuest(strNextQuestID, 0.2f, delegate()
                    {
                        UserInfo.Instance.AppendFirstEnter(strNextQuestID);
                        if (null != delHide)
                            delHide();
                    }, bReview);
                }
                else
                {
                    if (null != delHide)
                        delHide();
                }
            }
        };
	}

	/// <summary>
	/// A next quest is offered only when it is a known main quest, is not the first on its map, has
	/// no first-entry record and is not yet rewarded.
	/// </summary>
	private bool CheckNewNextQuest(string strQuestID)
	{
		bool bResult = false;

		QuestDataAndParam qp = GetByQuestID(strQuestID);
		if (qp != null && qp.m_iQuestIdxInMap != 0 && UserInfo.GetFirstEnter(strQuestID) == null)
		{
			bResult = qp.IsRewarded ? false : true;
		}

		return bResult;
	}
}
