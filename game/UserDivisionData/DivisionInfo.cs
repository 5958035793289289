/*
 * Client-side models for a division match, each filled from server JSON by its JsonToData: live
 * in-match ranking, per-state deadlines, the total point ranking, my and my opponent's caught
 * fish, and the last result. Several parsers compare fresh values with the persisted
 * FishingNewDivisionData held by UserInfo.Division.NewEventManager. On a change they raise new
 * events or animations, overwrite the stored values and call
 * UserInfo.Instance.Save_NewDivisionData. DivisionFishDataList reloads my previous fish record
 * from the saved JSON string and compares it slot by slot to detect improved catches.
 * RemainTimeInfo keeps deadlines keyed by state number, and CheckTimerOver removes each one once
 * it passes.
 */
namespace UserDivisionData
{
	// 랭킹 등수 한 명의 정보.
	public class RankingData
	{
		public string m_strHubID;       // 유저 ID
		public long m_nHubUID;          // 유저 UID
		public long m_nUserUID;         // UserUID
		public int m_iRank;           	// 등수
		public int m_iPoint;          	// 점수
		/// <summary>
		/// Only TotalRankInfo fills this; InGameRankingInfo leaves it at 0.
		/// </summary>
		public int m_iTierPoint;		// 티어 포인트

		public RankingData()
		{
		}

		/// <summary>
		/// The Conditional attribute removes calls to this method from builds where UNITY_EDITOR is
		/// not defined.
		/// </summary>
		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		public void Print()
		{
			if (D.L) 
				UnityEngine.Debug.Log(
				    "RankingInfo " +
					"m_strHubID = " + m_strHubID +
					", m_nHubUID = " + m_nHubUID +
					", m_iRank = " + m_iRank +
					", m_iPoint = " + m_iPoint);
		}
	}

	public class UserData
	{
		public RankingData m_rankingData;
		public int m_iLevel;
		public int m_iTier;

		public UserData()
		{
			// Allocated here so that parsers can write straight into m_rankingData without a null
			// check.
			m_rankingData = new RankingData();
		}

		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		public void Print()
		{
			if (D.L) 
				UnityEngine.Debug.Log(
				    "RankingInfo " +
					"m_strHubID = " + m_rankingData.m_strHubID +
					", m_nHubUID = " + m_rankingData.m_nHubUID +
					", m_iRank = " + m_rankingData.m_iRank +
					", m_iPoint = " + m_rankingData.m_iPoint +
					", m_iLevel = " + m_iLevel +
                    ", m_iTier = " + m_iTier);
		}
	}

	// 배틀 도중 결과 정보. : 등수도 날아오고 소지금도 날아온다.
	public class InGameRankingInfo
	{
		// 순서가 있는 랭킹 정보
		public System.Collections.Generic.List<RankingData> m_listRanking = new System.Collections.Generic.List<RankingData>();
		public RankingData m_topRankData;		// 1등 정보
		public RankingData m_myData;			// 내 정보
		/// <summary>
		/// Receives the previous m_myData at the start of each JsonToData, so the UI can compare
		/// old and new.
		/// </summary>
		public RankingData m_myPrevData;		// 내 이전 정보		// UI에서 애니메이션 표현하기 위해.
		/// <summary>
		/// DateTime.MinValue until the first non-null JsonToData, then the local time of the latest
		/// parse.
		/// </summary>
		public System.DateTime m_dateLastRes;   // 주기적으로 결과가 날아온다.
		public float m_fGoldBonusRatio;         // 골드 보너스 비율.

        public int m_iEarnGold;                 // 이번 경쟁전에서 획득한 골드.
        public int m_iPrevEarnGold;             // 이전 경쟁전에서 획득한 골드.(애니메이션에서 사용하기 위함.)

		public int m_iMyPrevPoint;              // 이전 점수.(내 점수를 애니메이션을 하기위해 추가.)

		public bool m_bFishUpdate = false;		// 물고기 데이터 업데이트 플래그.

		public InGameRankingInfo()
		{
			m_dateLastRes = System.DateTime.MinValue;
		}

		/// <summary>
		/// Empties only the ranking list; every other field keeps its value.
		/// </summary>
		public void Clear()
		{
			if (null != m_listRanking)
				m_listRanking.Clear();
		}

		/// <summary>
		/// Before anything is parsed, the current m_myData moves to m_myPrevData and is reset to
		/// null. If my hub UID is not among the ranked entries, m_myData stays null after the call.
		/// m_topRankData is a new object on every call.
		/// </summary>
		public void JsonToData(JSONObject jdata)
		{
			m_listRanking.Clear();
			m_myPrevData = m_myData;
			m_myData = null;
			m_topRankData = new RankingData();

			// With null input, the list is still cleared and my data still shifted, but
			// m_dateLastRes and the gold values are left unchanged.
			if (null == jdata)
			{
				m_bFishUpdate = false;
				return;
			}

			m_dateLastRes = System.DateTime.Now;

			if (jdata.IsExists("fish_update"))
			{
				m_bFishUpdate = jdata["fish_update"].safeBool;

				if (m_bFishUpdate)
				{
					UserInfo.Division.AddNewEvent(DivisionNewType.NewRecord);
				}
			}
			else
			{
				m_bFishUpdate = false;
			}

			// This is the persisted record shared with NewEventManager. The writes to it below are
			// stored by Save_NewDivisionData.
			FishingNewDivisionData data = UserInfo.Division.NewEventManager.Data;

			if (jdata.IsExists("gold_bonus_ratio"))
			{
				m_fGoldBonusRatio = jdata["gold_bonus_ratio"].safeFloat;
			}

			if (jdata.IsExists("reward_gold"))
			{
				// The previous gold is read from the saved record rather than from this object,
				// and the saved value is then replaced with the new one.
				m_iPrevEarnGold = data.m_iEarnGold;
				m_iEarnGold = jdata["reward_gold"].safeInt;
				data.m_iEarnGold = m_iEarnGold;
			}

			// 상위 1등 정보.
			JSONObject jTopRankData = jdata["top_rank"];
			m_topRankData.m_strHubID = jTopRankData["hub_id"].safeStr;
			m_topRankData.m_nHubUID = jTopRankData["hub_uid"].safeLong;
			m_topRankData.m_nUserUID = jTopRankData["user_uid"].safeLong;
			m_topRankData.m_iRank = jTopRankData["rank"].safeInt;
			m_topRankData.m_iPoint = jTopRankData["point"].safeInt;

			// 랭커 데이터 처리
			JSONObject jlist = jdata["division_rank"];
			// When safeList returns null, neither the ranking loop nor the sort runs.
			System.Collections.Generic.List<JSONObject> jlist2 = PhpManager.safeList(jlist);
			if (null != jlist2)
			{
				foreach (JSONObject j in jlist2)
				{
					RankingData temp = new RankingData();
					temp.m_strHubID = j["hub_id"].safeStr;
					temp.m_nHubUID = j["hub_uid"].safeLong;
					temp.m_nUserUID = j["user_uid"].safeLong;
					temp.m_iRank = j["rank"].safeInt;
					temp.m_iPoint = j["point"].safeInt;
					m_listRanking.Add(temp);

					bool isMyData = (UserInfo.HubUID == temp.m_nHubUID) ? true : false;
					if (isMyData)
					{
						m_myData = temp;

						// Both checks compare against the saved record, not m_myPrevData. For
						// example, saved rank 5 and new rank 3 raise a NewRank event and
						// animation, while a changed point alone only queues the NewPoint
						// animation.
						if (data.m_iMyRank != temp.m_iRank)
						{
							UserInfo.Division.AddNewEvent(DivisionNewType.NewRank);
							UserInfo.Division.AddAnimation(DivisionAniType.NewRank);
						}
						if (data.m_iMyPoint != temp.m_iPoint)
						{
							UserInfo.Division.AddAnimation(DivisionAniType.NewPoint);
						}

						// Captured before the saved point is overwritten, so it holds the value
						// from the previous update.
						m_iMyPrevPoint = data.m_iMyPoint;

						data.m_iMyRank = temp.m_iRank;
						data.m_iMyPoint = temp.m_iPoint;

						// Saved inside the loop, once for each entry that matches my hub UID.
						UserInfo.Instance.Save_NewDivisionData();
					}
				}

				if (m_listRanking.Count > 0)
				{
					m_listRanking.Sort(
					delegate(RankingData data1, RankingData data2)
					{
						// Rank 0 entries sort after all ranked ones, and ranked entries sort
						// ascending. For example, ranks 0, 3, 1 become 1, 3, 0. List.Sort is not
						// stable, so the order among rank 0 entries is not kept.
						if (data1.m_iRank == 0 || data2.m_iRank == 0)
						{
							if (data1.m_iRank != 0)
								return -1;
							else if (data2.m_iRank != 0)
								return 1;
							else
								return 0;
						}

						return data1.m_iRank.CompareTo(data2.m_iRank);
					}
					);
				}
			}
		}

		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		public void Print()
		{
			if (null == m_listRanking)
			{
				if (D.L) UnityEngine.Debug.Log("m_listRanking null");
				return;
			}

			if (D.L) UnityEngine.Debug.Log("Ranker count = " + m_listRanking.Count);
			foreach (RankingData data in m_listRanking)
			{
			}
		}
	}

	// 남은 시간에 대한 리스트.
	// 시작되었습니다. 등등을 표시하기 위해 필요하다.
	// 0 : 대전 신청 남은 시간.
	// 1 : 대전 시작 남은 시간
	// 2 : 대전 진행중. 남은 시간
	// 3 : 대전 결과 출력 남은 시간.
	public class RemainTimeInfo
	{
		/// <summary>
		/// Set from division_uid on each JsonToData and returned by GetUID.
		/// </summary>
		public long m_nDivisionUID;
		private int m_iState;
		/// <summary>
		/// Null until the first JsonToData. UpdateRemainTimeData and the private helpers
		/// dereference it without a check, so JsonToData must run first.
		/// </summary>
		public System.Collections.Generic.Dictionary<int, System.DateTime> m_dicRemainTimeInfo;

		public RemainTimeInfo()
		{
		}

		public void Clear()
		{
			if (null != m_dicRemainTimeInfo)
				m_dicRemainTimeInfo.Clear();
		}

		/// <summary>
		/// Writes keys 0 to 3 and 10 on every call, bringing back any that CheckTimerOver removed.
		/// Keys not in this set, such as ones added by UpdateRemainTimeData, are kept.
		/// </summary>
		public void JsonToData(JSONObject jobj)
		{
			if (null == m_dicRemainTimeInfo)
				m_dicRemainTimeInfo = new System.Collections.Generic.Dictionary<int, System.DateTime>();

			m_iState = jobj["state"].safeInt;
			m_nDivisionUID = jobj["division_uid"].safeLong;

			AddRemainTimeOfState(0, jobj["time_apply_end"].safeInt);
			AddRemainTimeOfState(1, jobj["time_match_end"].safeInt);
			AddRemainTimeOfState(2, jobj["time_doing_end"].safeInt);
			AddRemainTimeOfState(3, jobj["time_result_end"].safeInt);
			// State 10 gets the same deadline as state 3, taken from time_result_end.
			AddRemainTimeOfState(10, jobj["time_result_end"].safeInt);
		}

		public long GetUID()
		{
			return m_nDivisionUID;
		}

		public int GetState()
		{
			return m_iState;
		}

		public bool IsExistTimeInfo(int iState)
		{
			if (null != m_dicRemainTimeInfo && m_dicRemainTimeInfo.ContainsKey(iState))
				return true;

			return false;
		}

		/// <summary>
		/// A missing state returns the current time, so a caller cannot tell it apart from a
		/// deadline that is due now without calling IsExistTimeInfo.
		/// </summary>
		public System.DateTime GetRemainTime(int iState)
		{
			if (null != m_dicRemainTimeInfo && m_dicRemainTimeInfo.ContainsKey(iState))
				return m_dicRemainTimeInfo[iState];

			return System.DateTime.Now;
		}

		/// <summary>
		/// Acts on UserInfo.Division.m_iStateForUI rather than m_iState, and does nothing unless
		/// CanLevel is true. Once the current time passes that state's deadline, the entry is
		/// removed so the event fires only once. States 1, 2 and 3 then raise Start, Finish and
		/// NewOpen. Any other state only removes its entry, prunes invalid events and saves.
		/// </summary>
		public void CheckTimerOver()
		{
			if (!UserInfo.Division.CanLevel)
				return;

			if (IsExistTimeInfo(UserInfo.Division.m_iStateForUI))
			{
				if (System.DateTime.Now > GetRemainTime(UserInfo.Division.m_iStateForUI))
				{
					if (D.L) UnityEngine.Debug.LogError("RemoveTime State = " + UserInfo.Division.m_iStateForUI);
					RemoveRemainTimeOfState(UserInfo.Division.m_iStateForUI);

					// 대회 시작날이 왔다.
					if (UserInfo.Division.m_iStateForUI == 1)
					{
						UserInfo.Division.AddNewEvent(DivisionNewType.Start);
					}
					// 대회 끝났다.
					else if (UserInfo.Division.m_iStateForUI == 2)
					{
						UserInfo.Division.AddNewEvent(DivisionNewType.Finish);
					}
					// 대회 결과 확인해보자.
					else if (UserInfo.Division.m_iStateForUI == 3)
					{
						UserInfo.Division.AddNewEvent(DivisionNewType.NewOpen);
					}

					UserInfo.Division.CheckAndRemoveInvalidEvent();
					UserInfo.Instance.Save_NewDivisionData();
				}
			}
		}

		// WebSocket으로 받은 정보 갱신.
		public void UpdateRemainTimeData(System.Collections.Generic.Dictionary<int, System.DateTime> dicNewInfo)
		{
			// 남은 시간 정보 갱신.
			m_dicRemainTimeInfo.Clear();

			foreach (int key in dicNewInfo.Keys)
			{
				AddRemainTimeOfState(key, dicNewInfo[key]);
			}
		}

		private void AddRemainTimeOfState(int iState, int iLeftTime)
		{
			// Converts the server's integer left time to an absolute DateTime before storing it.
			AddRemainTimeOfState(iState, UnityUtil.GetLeftTimeDate(iLeftTime));
		}

		private void AddRemainTimeOfState(int iState, System.DateTime remainTime)
		{
			// Upsert: an existing state's deadline is overwritten instead of Add throwing on a
			// duplicate key.
			if (m_dicRemainTimeInfo.ContainsKey(iState))
			{
				m_dicRemainTimeInfo[iState] = remainTime;
			}
			else
			{
				m_dicRemainTimeInfo.Add(iState, remainTime);
			}
		}

		// 해당 시간 남음 정보 삭제.
		private void RemoveRemainTimeOfState(int iState)
		{
			if (m_dicRemainTimeInfo.ContainsKey(iState))
				m_dicRemainTimeInfo.Remove(iState);
		}

		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		public void Print()
		{
			foreach (System.Collections.Generic.KeyValuePair<int, System.DateTime> tempKeyValue in m_dicRemainTimeInfo)
			{
				if (D.L) UnityEngine.Debug.Log("m_iState = " + m_iState + ", key = " + tempKeyValue.Key + ", DateTime = " + tempKeyValue.Value);
			}
		}
	}

	// 포인트 순위.
	public class TotalRankInfo
	{
		public System.Collections.Generic.List<UserData> m_listRanking;
		public UserData m_myRanking;

		public TotalRankInfo()
		{ }

		public void Clear()
		{
			if (null != m_listRanking)
				m_listRanking.Clear();
		}

		/// <summary>
		/// The list is rebuilt from scratch on each call, and an absent rank_list leaves it empty.
		/// An absent my_rank leaves m_myRanking and the saved rank unchanged.
		/// </summary>
		public void JsonToData(JSONObject jres)
		{
			if (null == m_listRanking)
				m_listRanking = new System.Collections.Generic.List<UserData>();

			m_listRanking.Clear();

			// 랭킹 순위에 대한 처리.
			if (jres.IsExists("rank_list"))
			{
				System.Collections.Generic.List<JSONObject> jlist = jres["rank_list"].list;

				foreach (JSONObject j in jlist)
				{
					UserData t = new UserData();

					t.m_rankingData.m_strHubID = j["hub_id"].safeStr;
					t.m_rankingData.m_nHubUID = j["hub_uid"].safeLong;
					t.m_rankingData.m_nUserUID = j["user_uid"].safeLong;
					t.m_rankingData.m_iRank = j["rank"].safeInt;
					t.m_rankingData.m_iPoint = j["point"].safeInt;
					t.m_iLevel = j["level"].safeInt;
                    t.m_iTier = j["tier"].safeInt;
                    t.m_rankingData.m_iTierPoint = j["tier_point"].safeInt;

					m_listRanking.Add(t);
				}
			}

			// 내 정보 처리.
			if (jres.IsExists("my_rank"))
			{
				JSONObject j = jres["my_rank"];
				UserData t = new UserData();
				t.m_rankingData.m_strHubID = j["hub_id"].safeStr;
				t.m_rankingData.m_nHubUID = j["hub_uid"].safeLong;
				t.m_rankingData.m_nUserUID = j["user_uid"].safeLong;
				t.m_rankingData.m_iRank = j["rank"].safeInt;
				t.m_rankingData.m_iPoint = j["point"].safeInt;
				t.m_iLevel = j["level"].safeInt;
                t.m_iTier = j["tier"].safeInt;
                t.m_rankingData.m_iTierPoint = j["tier_point"].safeInt;
				m_myRanking = t;

				FishingNewDivisionData newData = UserInfo.Division.NewEventManager.Data;
				// The NewRank event is raised only while UserInfo.Division.m_iState is 2. The
				// saved rank below is updated in every state, so a change seen in another state is
				// absorbed silently.
				if (newData.m_iMyRank != t.m_rankingData.m_iRank &&
				    UserInfo.Division.m_iState == 2)
				{
					UserInfo.Division.NewEventManager.AddNewEvent(DivisionNewType.NewRank);
				}

				newData.m_iMyRank = m_myRanking.m_rankingData.m_iRank;

				UserInfo.Instance.Save_NewDivisionData();
			}

			// 랭킹 순서 확인
			if (m_listRanking.Count > 0)
			{
				// Same ordering as the in-game ranking: ranked entries ascending, rank 0 entries
				// last.
				m_listRanking.Sort(
				delegate(UserData data1, UserData data2)
				{
					if (data1.m_rankingData.m_iRank == 0 || data2.m_rankingData.m_iRank == 0)
					{
						if (data1.m_rankingData.m_iRank != 0)
							return -1;
						else if (data2.m_rankingData.m_iRank != 0)
							return 1;
						else
							return 0;
					}

					return data1.m_rankingData.m_iRank.CompareTo(data2.m_rankingData.m_iRank);
				}
				);
			}
		}

		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		public void Print()
		{
			if (null == m_listRanking)
			{
				if (D.L) UnityEngine.Debug.Log("m_listRanking null");
				return;
			}

			if (D.L) UnityEngine.Debug.Log("Ranker count = " + m_listRanking.Count);
			foreach (UserData data in m_listRanking)
			{
			}
		}
	}

	// 대전 물고기 데이터
	public class DivisionFishData
	{
		public string m_strFishId;	// 물고기 ID
		public float m_fFishLen;	// 물고기 길이
		public int m_iPoint;		// 점수
		public int m_iRare;         // 희귀도 1~6
        /// <summary>
        /// Reset to false by ResetUpdate; nothing in this document sets it true.
        /// </summary>
        public bool m_bUpdate;
        /// <summary>
        /// Cast from the server integer with no range check.
        /// </summary>
        public DivisionFishType m_iFishType;  // 일반, 이벤트, 특수

		public DivisionFishData()
		{
            m_bUpdate = false;
            m_strFishId = string.Empty;
            m_fFishLen = 0;
			m_iPoint = 0;
            m_iRare = 0;
            m_iFishType = DivisionFishType.Normal;
		}

		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		public void Print()
		{
			if (D.L) 
				UnityEngine.Debug.Log("FishData " +
					"m_strFishID = " + m_strFishId +
					", m_fFishLen = " + m_fFishLen +
					", m_iPoint = " + m_iPoint +
					", m_iPoint = " + m_iPoint);
		}
	}

	// 대전 물고기 데이터.
	public class DivisionFishDataList
	{
		// 1. 내가 대전중 잡은 물고기
		public System.Collections.Generic.List<DivisionFishData> m_listFishData;
		// 2. 상대방이 대전중 잡은 물고기
		public System.Collections.Generic.List<DivisionFishData> m_listFishDataOpponent;

		/// <summary>
		/// My previous fish record, rebuilt from the saved JSON string by UpdateLastData and
		/// compared slot by slot in JsonToData.
		/// </summary>
		private System.Collections.Generic.List<DivisionFishData> m_listLastFishData = new System.Collections.Generic.List<DivisionFishData>();

		public DivisionFishDataList()
		{}

		public void Clear()
		{
			if (null != m_listFishData)
				m_listFishData.Clear();

			if (null != m_listFishDataOpponent)
				m_listFishDataOpponent.Clear();

			if (null != m_listLastFishData)
				m_listLastFishData.Clear();
		}

		/// <summary>
		/// Order matters: the previous record is loaded first. It is then discarded if a new match
		/// is flagged, so every fish of a new match counts as new. Only after that is the fresh
		/// list parsed and compared.
		/// </summary>
		public void JsonToData(JSONObject jres, bool bSave)
		{
			if (null == m_listFishData)
				m_listFishData = new System.Collections.Generic.List<DivisionFishData>();

			UpdateLastData();

			if (UserInfo.Division.ShowNewMatch)
			{
				m_listFishData.Clear();
				m_listLastFishData.Clear();
				UserInfo.Division.ResetUpdateFish();
				UserInfo.Division.ShowNewMatch = false;
			}

			int prevLastData = 0;
			int curData = 0;

			// 마지막 점수를 구하기 위해서
			foreach (DivisionFishData data in m_listLastFishData)
			{
				// Sums every previous slot, including ones without a fish id.
				prevLastData += data.m_iPoint;
			}

			m_listFishData.Clear();

			// 물고기 정보.
			foreach (JSONObject j in jres.list)
			{
				DivisionFishData t = new DivisionFishData();

				t.m_strFishId = j["fish_id"].safeStr;
				t.m_fFishLen = j["fish_len"].safeFloat;
				t.m_iPoint = j["point"].safeInt;
                t.m_iRare = j["rare"].safeInt;
                t.m_iFishType = (DivisionFishType)j["type"].safeInt;
				m_listFishData.Add(t);
			}

			// The index advances for empty slots too, so it stays aligned with the same position
			// in the previous record.
			int index = 0;
			foreach (DivisionFishData fishData in m_listFishData)
			{
				if (string.IsNullOrEmpty(fishData.m_strFishId))
				{
					index++;
					continue;
				}
				else
				{
					if (m_listLastFishData.Count > 0)
					{
						DivisionFishData lastFishData = m_listLastFishData[index];

						if (fishData.m_iPoint > 0 && fishData.m_iPoint > lastFishData.m_iPoint)
						{
							if (string.IsNullOrEmpty(lastFishData.m_strFishId) || lastFishData.m_iPoint == 0)
							{
								// A previous slot with no fish or zero points is passed as null,
								// the same as having no history at all.
								lastFishData = null;
							}

							if (index >= 0 && index <= 9)
							{
								// The slot index is added to the enum value, so slot 0 raises
								// NewRecord and slot 3 raises NewRecord plus 3.
								UserInfo.Division.AddNewEvent(DivisionNewType.NewRecord + index);
							}

							UserInfo.Division.SetUpdateFish(index, lastFishData, fishData);
						}
					}
					else if (fishData.m_iPoint > 0)
					{
						// Without a previous record, SetUpdateFish is called only for slots 0 to
						// 9. The branch with history calls it for any index.
						if (index >= 0 && index <= 9)
						{
							UserInfo.Division.AddNewEvent(DivisionNewType.NewRecord + index);
							UserInfo.Division.SetUpdateFish(index, null, fishData);
						}
					}

					index++;
					curData += fishData.m_iPoint;
				}
			}

			// Example: previous points 10 and 20 give 30, new points 10 and 35 give 45, so
			// PrevPoint is 30 and AnimPoint is 15. When there is no gain, AnimPoint keeps its old
			// value.
			UserInfo.Division.PrevPoint = prevLastData;

			if ((curData - prevLastData) > 0)
			{
				UserInfo.Division.AnimPoint = (curData - prevLastData);
			}

			// 로컬 저장.
			if (bSave)
			{
				FishingNewDivisionData data = UserInfo.Division.NewEventManager.Data;
				// The raw JSON is stored so that the next call's UpdateLastData can rebuild this
				// list as the previous record. The stored division UID is not set here.
				data.m_strMyRecord = jres.ToString();
				UserInfo.Instance.Save_NewDivisionData();
			}
		}

		/// <summary>
		/// The opponent list is replaced wholesale, with no comparison, events or saving.
		/// </summary>
		public void JsonToOpponentData(JSONObject jres)
		{
			if (null == m_listFishDataOpponent)
				m_listFishDataOpponent = new System.Collections.Generic.List<DivisionFishData>();

			m_listFishDataOpponent.Clear();

			// 물고기 정보.
			foreach (JSONObject j in jres.list)
			{
				DivisionFishData t = new DivisionFishData();

				t.m_strFishId = j["fish_id"].safeStr;
				t.m_fFishLen = j["fish_len"].safeFloat;
				t.m_iPoint = j["point"].safeInt;
                t.m_iRare = j["rare"].safeInt;
                t.m_iFishType = (DivisionFishType)j["type"].safeInt;
				m_listFishDataOpponent.Add(t);
			}
		}

        private void UpdateLastData()
        {
            FishingNewDivisionData data = UserInfo.Division.NewEventManager.Data;
            m_listLastFishData.Clear();

            // The previous record is loaded only when the saved division UID matches the current
            // one; otherwise it stays empty.
            if (UserInfo.Division.DivisionUID == data.m_nDivisionUID)
            {
                DivisionFishData temp = null;
                JSONObject jres = new JSONObject(data.m_strMyRecord);
                // 물고기 정보.
                foreach (JSONObject j in jres.list)
                {
                    temp = new DivisionFishData();
                    temp.m_strFishId = j["fish_id"].safeStr;
                    temp.m_fFishLen = j["fish_len"].safeFloat;
                    temp.m_iPoint = j["point"].safeInt;
                    temp.m_iRare = j["rare"].safeInt;
                    temp.m_iFishType = (DivisionFishType)j["type"].safeInt;
                    m_listLastFishData.Add(temp);
                }
            }
        }

		/// <summary>
		/// Needs m_listFishData to be non-null, so JsonToData must have run at least once.
		/// </summary>
		public void ResetUpdate()
		{
            m_listFishData.ForEach(data => { data.m_bUpdate = false; });
            m_listLastFishData.ForEach(data => { data.m_bUpdate = false; });

			UserInfo.Division.ResetUpdateFish();
		}

		public string GetFishIDByIndex(int index)
		{
			// An index out of range returns an empty string instead of throwing.
			if (index >= 0 && index < m_listFishData.Count)
			{
				return m_listFishData[index].m_strFishId;
			}

			return string.Empty;
		}

		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		public void Print()
		{
			if (null == m_listFishData)
			{
				if (D.L) UnityEngine.Debug.Log("m_listFishData null");
				return;
			}

			if (D.L) UnityEngine.Debug.Log("Fish count = " + m_listFishData.Count);
			foreach (DivisionFishData data in m_listFishData)
			{
			}
		}
	}

	public class LastResultData
	{
		public long m_nDivisionUID;
		public int m_iOldRank;
		public int m_iNewRank;
		public int m_iOldTier;
		public int m_iNewTier;
		public int m_iOldTierPoint;
		public int m_iNewTierPoint;
		public bool m_bIsReward;
		public bool m_bIsSleep;

		public LastResultData() {}

		/// <summary>
		/// Restores every field to its default, so a failed parse leaves no values from an earlier
		/// result.
		/// </summary>
		public void Clear()
		{
			m_nDivisionUID = 0;
			m_iOldRank = 0;
			m_iNewRank = 0;
			m_iOldTier = 0;
			m_iNewTier = 0;
			m_iOldTierPoint = 0;
			m_iNewTierPoint = 0;
			m_bIsReward = false;
			m_bIsSleep = false;
		}

		public void JsonToData(JSONObject jres)
		{
			Clear();

			// Null input leaves the cleared defaults in place.
			if (null == jres)
				return;

			string sKey = "division_uid";
			// division_uid는 필수로 보내준다.
			if (jres.IsExists(sKey))
			{
				m_nDivisionUID = jres[sKey].safeLong;      
			}
			else
			{
				// Without division_uid, parsing stops and every other field stays at 0 or false.
				// The remaining keys are optional and keep those defaults when absent.
				if (D.L) UnityEngine.Debug.LogError("DivisionInfo.LastResultData.JsonToData() - invalid json data. " + jres.ToString());
				return;
			}

			sKey = "old_rank";
			if (jres.IsExists(sKey))
			{
				m_iOldRank = jres[sKey].safeInt;
			}

			sKey = "new_rank";
			if (jres.IsExists(sKey))
			{
				m_iNewRank = jres[sKey].safeInt;
			}

			sKey = "old_tier";
			if (jres.IsExists(sKey))
			{
				m_iOldTier = jres[sKey].safeInt;
			}
			
			sKey = "new_tier";
			if (jres.IsExists(sKey))
			{
				m_iNewTier = jres[sKey].safeInt;

                // Side effect: the player's global tier is updated as soon as new_tier is present.
                UserInfo.Tier = m_iNewTier;
			}

			sKey = "old_tier_point";
			if (jres.IsExists(sKey))
			{
				m_iOldTierPoint = jres[sKey].safeInt;
			}

			sKey = "new_tier_point";
			if (jres.IsExists(sKey))
			{
				m_iNewTierPoint = jres[sKey].safeInt;
			}

			sKey = "is_reward";
			if (jres.IsExists(sKey))
			{
				m_bIsReward = jres[sKey].safeBool; 
			}

			sKey = "is_sleep";
			if (jres.IsExists(sKey))
			{
				m_bIsSleep = jres[sKey].safeBool;
			}
		}

		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		public void Print()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			sb.Append("LastResultData\n-UID:" + m_nDivisionUID + "\n");
			sb.Append("-Old Rank:" + m_iOldRank + "\n");
			sb.Append("-New Rank:" + m_iNewRank + "\n");
			sb.Append("-Old Tier:" + m_iOldTier + "\n");
			sb.Append("-New Tier:" + m_iNewTier + "\n");
			sb.Append("-Old Tier Point:" + m_iOldTierPoint + "\n");
			sb.Append("-New Tier Point:" + m_iNewTierPoint + "\n");
			sb.Append("-Reward:" + m_bIsReward + "\n");
			sb.Append("-Sleep:" + m_bIsSleep + "\n");
			
			if (D.L) UnityEngine.Debug.Log(sb.ToString());
		}
	}
}
