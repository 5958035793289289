/*
 * Tracks fish-book progress by combining the static book list in GameData.ListFishBook with the
 * user's catch records and saved reward grades. Init must run before any other member; it creates
 * the tables and calls SetFishBookDataInfo, which walks the list in order, treats each entry with
 * m_iIdx 0 as a main book and folds every later entry into the most recent main book.
 * SetCurrentMapFishInfo fills a per-map table of best lengths. UpdateFishBook then reads that
 * table after a new record to raise counts, grades and the main book's count of unclaimed
 * completions, which UpdateRewardComplete lowers again as rewards are claimed.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishBookInfo
{
	static FishBookInfo	s_instance;

	/// <summary>
	/// Positions in GameData.ListFishBook of the main-book entries, in list order, so
	/// GetMainFishBookData can turn a main-book ordinal into its data.
	/// </summary>
	List<int>						m_listMainBookIdx;
	/// <summary>
	/// Holds both main and sub books, keyed by book ID with the default case-sensitive comparer,
	/// unlike the case-insensitive lookups elsewhere in this class.
	/// </summary>
	Dictionary<string, FishBookDataParam> m_dicFishBookInfo;

	/// <summary>
	/// Fish ID to best known length for the current map; a value of 0 means listed but not yet
	/// caught.
	/// </summary>
	Dictionary<string, float>		m_dicCurrMapGotInfo;
	/// <summary>
	/// Best length per named fish; only Init replaces this table, so it keeps growing across calls
	/// to SetCurrentMapFishInfo.
	/// </summary>
	Dictionary<string, float>		m_dicWildFishGotInfo;

	/// <summary>
	/// Raised by UpdateFishBook on a new completion or a higher book grade, and cleared only by
	/// ResetCompleteFlag.
	/// </summary>
	bool							m_bNewComplete;

	public FishBookInfo()
	{
	}

	public static FishBookInfo Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance	= new FishBookInfo();
			}

			return s_instance;
		}
	}

	public bool IsNewComplete
	{
		get
		{
			return m_bNewComplete;
		}
	}

	public void ResetCompleteFlag()
	{
		m_bNewComplete	= false;
	}
	
	public void Init()
	{
		m_listMainBookIdx		= new List<int>();
		m_dicFishBookInfo		= new Dictionary<string, FishBookDataParam>();
		m_dicCurrMapGotInfo		= new Dictionary<string, float>();
		m_dicWildFishGotInfo	= new Dictionary<string, float>();
		SetFishBookDataInfo();
	}

	/// <summary>
	/// Rebuilds the main-book index and book table from scratch; i is the entry's position in
	/// ListFishBook, stored as m_iCurrIdx with i + 1 as m_iNextIdx.
	/// </summary>
	public void SetFishBookDataInfo()
	{
		FishBookDataParam	pParam			= null;
		int					i				= 0;
		int					iFishCnt		= 0;
		string					strMainFishBookId = null;

		m_listMainBookIdx.Clear();
		m_dicFishBookInfo.Clear();
		m_dicCurrMapGotInfo.Clear();

		foreach (FishBookData d in GameData.ListFishBook)
		{
			pParam	= new FishBookDataParam();
			pParam.Init();

			// A main entry opens a group, and every following entry up to the next main entry is
			// counted toward it.
			if (d.m_iIdx == 0)
			{
				strMainFishBookId = d.m_strFishBookID;

				pParam.m_data		= d;

				pParam.m_strMainBookID	= strMainFishBookId;
				pParam.m_iCurrIdx	= i;
				pParam.m_iNextIdx	= i + 1;

				m_listMainBookIdx.Add(i);
				m_dicFishBookInfo.Add(d.m_strFishBookID, pParam);
			}
			else
			{
				iFishCnt			= 0;
				pParam.m_data		= d;

				pParam.m_strMainBookID	= strMainFishBookId;
				pParam.m_iCurrIdx	= i;
				pParam.m_iNextIdx	= i + 1;
				// The count is the number of valid fish slots that have at least one record, and
				// the grade is the lowest grade among them, or 1 if none.
				pParam.m_iGotFishCount	= CountingGotFishInBook(d, out pParam.m_iGotFishGrade);
				pParam.m_bBookComplete	= false;
				pParam.m_bRewardComplete	= false;

				CountingGotFishInBook(d, out pParam.m_iGotFishGrade);

				iFishCnt			= GetFishCountInBook(d);

				// Complete when every valid slot is caught; for example, slots "A", "0", "B" need
				// 2 caught fish, and a book with no valid slots counts as complete at 0.
				if (pParam.m_iGotFishCount == iFishCnt)
				{
					pParam.m_bBookComplete	= true;

					// The saved entry holds the claimed reward grade as a string; without a
					// matching entry m_iRewardGrade keeps its value from Init and the reward stays
					// unclaimed.
					foreach (FishingKeyValue value in UserInfo.Data.m_listFishbook)
					{
						if (string.Compare(value.m_strID, d.m_strFishBookID, true) == 0)
						{
							// A value that cannot be parsed becomes 0, which is below every got
							// grade, so the reward reads as unclaimed.
							int.TryParse(value.m_strValue, out pParam.m_iRewardGrade);
							
							// The reward counts as claimed only once the stored grade reaches the
							// current lowest grade; got grade 3 with reward grade 2 gives false.
							if (pParam.m_iGotFishGrade > pParam.m_iRewardGrade)
							{
								pParam.m_bRewardComplete	= false;
							}
							else
							{
								pParam.m_bRewardComplete	= true;
							}

							break;
						}
					}
				}

				m_dicFishBookInfo.Add(d.m_strFishBookID, pParam);
				// Assumes a main entry appeared earlier in the list, because strMainFishBookId is
				// the lookup key here.
				m_dicFishBookInfo[strMainFishBookId].AddFish(pParam.m_data);
				m_dicFishBookInfo[strMainFishBookId].m_iGotFishCount	+= pParam.m_iGotFishCount;

				// The main book's m_iCompleteCnt counts sub-books that are complete but whose
				// reward is not yet claimed.
				if (!pParam.m_bRewardComplete && pParam.m_bBookComplete)
				{
					m_dicFishBookInfo[strMainFishBookId].m_iCompleteCnt			+= 1;

					if (D.L)
					{
						Debug.LogWarning("MainFishBook Info. id : " + d.m_strFishBookID +
										 ", CompleteCnt : " + m_dicFishBookInfo[strMainFishBookId].m_iCompleteCnt);
					}
				}
			}

			i++;
		}
	}

	/// <summary>
	/// Returns null for an unknown map, an empty table when the map's main book is not indexed, and
	/// otherwise fish ID to recorded length, with 0 for uncaught fish and hidden fish left out.
	/// </summary>
	public Dictionary<string, float>		GetMapFishRecordForNextMap(string strMapID)
	{
		MapData						pMap	= GameData.GetMap(strMapID);
		if (pMap == null)
		{
			return null;
		}

		Dictionary<string, float>	dicMapGotInfo		= new Dictionary<string, float>();
		float						fFishLength		= 0f;
		FishBookDataParam			pParam			= null;

		if (m_dicFishBookInfo.ContainsKey(pMap.m_strMainFishBookID))
		{
			pParam	= m_dicFishBookInfo[pMap.m_strMainFishBookID];
		}
		else
		{
			return dicMapGotInfo;
		}

		foreach (string strId in pParam.GetFishList())
		{
			fFishLength		= 0f;

			FishData		pFish	= GameData.GetFish(strId);
			if (pFish == null)
			{
				continue;
			}

			if (GameData.IsHiddenFish(pFish))
			{
				continue;
			}

			// Takes the length of the first matching record, compared case-insensitively, rather
			// than the longest one.
			foreach (FishingRecord r in UserInfo.Data.m_listRecord)
			{
				if (string.Compare(r.m_strFishID, strId, true) == 0)
				{
					fFishLength		= r.m_fFishLength;
					break;
				}
			}

			if (!dicMapGotInfo.ContainsKey(strId))
			{
				dicMapGotInfo.Add(strId, fFishLength);
			}
			else
			{
				// Only reached when the fish list repeats an ID; the larger value is kept.
				dicMapGotInfo[strId]		= Mathf.Max(fFishLength, dicMapGotInfo[strId]);
			}
		}

		return dicMapGotInfo;
	}

	/// <summary>
	/// Must run for the current map before UpdateFishBook, whose uncompleted-book counting reads
	/// this table.
	/// </summary>
	public void SetCurrentMapFishInfo()
	{
		m_dicCurrMapGotInfo.Clear();

		string			strFishId			= null;
		float			fFishLength			= 0f;
		// Each fish of MapInfo.currentMap gets the length from its first matching record, or 0 if
		// it has none.
		foreach (MapFishData mf in MapInfo.currentMap.m_fishes)
		{
			fFishLength			= 0f;
			strFishId			= mf.m_strFishID;

			foreach (FishingRecord r in UserInfo.Data.m_listRecord)
			{
				if (string.Compare(r.m_strFishID, strFishId, true) == 0)
				{
					fFishLength		= r.m_fFishLength;
					break;
				}
			}

			if (!m_dicCurrMapGotInfo.ContainsKey(strFishId))
			{
				m_dicCurrMapGotInfo.Add(strFishId, fFishLength);
			}
			else
			{
				m_dicCurrMapGotInfo[strFishId]		= Mathf.Max(fFishLength, m_dicCurrMapGotInfo[strFishId]);
			}
		}

		// 이름낚시 관련 설정 추가
		foreach (FishingRecord r in UserInfo.Data.m_listRecord)
		{
			AddWildFishRecord(r.m_strFishID, r.m_fFishLength);
		}
	}

	/// <summary>
	/// Keeps the maximum length per fish and ignores IDs that GameData.IsNamedFish rejects.
	/// </summary>
	private void AddWildFishRecord(string strFishId, float fLength)
	{
		if (!GameData.IsNamedFish(strFishId))
		{
			return;
		}
		
		if (!m_dicWildFishGotInfo.ContainsKey(strFishId))
		{
			m_dicWildFishGotInfo.Add (strFishId, fLength);
		}
		else
		{
			m_dicWildFishGotInfo[strFishId]		= Mathf.Max(fLength, m_dicWildFishGotInfo[strFishId]);
		}
	}

	/// <summary>
	/// A named fish already in the current-map table is raised to its stored best length; a new one
	/// is added at 0, which CountingCurrMapGotFish treats as not caught.
	/// </summary>
	public void AddCurrentMapWildFishInfo(string strFishId)
	{
		if (!GameData.IsNamedFish(strFishId))
		{
			return;
		}
		
		float		fLength		= 0.0f;

		if (m_dicWildFishGotInfo.ContainsKey(strFishId))
		{
			fLength		= m_dicWildFishGotInfo[strFishId];
		}

		
		if (m_dicCurrMapGotInfo.ContainsKey(strFishId))
		{
			m_dicCurrMapGotInfo[strFishId]		= Mathf.Max(m_dicCurrMapGotInfo[strFishId], fLength);
		}
		else
		{
			m_dicCurrMapGotInfo.Add(strFishId, 0.0f);
		}
	}

	public FishBookData GetMainFishBookData(int idx)
	{
		if (idx < m_listMainBookIdx.Count)
		{
			return GameData.ListFishBook[m_listMainBookIdx[idx]];
		}

		return null;
	}

	public FishBookDataParam	GetDataParam(string strFishBookId)
	{
		if (m_dicFishBookInfo.ContainsKey(strFishBookId))
		{
			return m_dicFishBookInfo[strFishBookId];
		}
		
		return null;
	}

	/// <summary>
	/// Reward grades 1 to 7 select the matching reward column of the book; any other grade yields a
	/// null item and a count of 0.
	/// </summary>
	public void GetRewardItemInfo(string strFishBookId, int iRewardGrade, out string strItemId, out int iItemCnt)
	{
		FishBookData	pData		= GameData.GetFishBook(strFishBookId);

		switch(iRewardGrade)
		{
		case 1:
			strItemId			= pData.m_strRewardID_1;
			iItemCnt			= pData.m_iRewardCount_1;
			break;
		case 2:
			strItemId			= pData.m_strRewardID_2;
			iItemCnt			= pData.m_iRewardCount_2;
			break;
		case 3:
			strItemId			= pData.m_strRewardID_3;
			iItemCnt			= pData.m_iRewardCount_3;
			break;
		case 4:
			strItemId			= pData.m_strRewardID_4;
			iItemCnt			= pData.m_iRewardCount_4;
			break;
		case 5:
			strItemId			= pData.m_strRewardID_5;
			iItemCnt			= pData.m_iRewardCount_5;
			break;
		case 6:
			strItemId			= pData.m_strRewardID_6;
			iItemCnt			= pData.m_iRewardCount_6;
			break;
		case 7:
			strItemId			= pData.m_strRewardID_7;
			iItemCnt			= pData.m_iRewardCount_7;
			break;
		default:
			strItemId			= null;
			iItemCnt			= 0;
			break;
		}
	}

	/// <summary>
	/// An unknown ID logs a warning and falls back to grade 1.
	/// </summary>
	public int		GetRewardGrade(string strFishBookId)
	{
		if (m_dicFishBookInfo.ContainsKey(strFishBookId))
		{
			return m_dicFishBookInfo[strFishBookId].m_iRewardGrade;
		}
		else
		{
			if (D.L)
			{
				Debug.LogWarning("GetRewardGrade error! strFishBookId : " + strFishBookId);
			}
			return 1;
		}
	}

	/// <summary>
	/// Steps up only when the result stays below 7; for example 5 gives 6, 6 stays 6 and 7 stays 7.
	/// </summary>
	public int		GetRewardNextGrade(string strFishBookId)
	{
		int		iCurr		= GetRewardGrade(strFishBookId);

		if ((iCurr + 1) < 7)
		{
			iCurr++;
		}

		return iCurr;
	}
	
	public List<int> GetMainBookIdxList()
	{
		return m_listMainBookIdx;
	}

	public FishBookData GetFishBookData(string strID)
	{
		return GameData.ListFishBook.Find(delegate(FishBookData obj) { return (string.Compare(obj.m_strFishBookID, strID, true) == 0) ? true : false; });
	}

	private FishBookData GetFishBookData(int iIdx)
	{
		return GameData.ListFishBook[iIdx];
	}

	/// <summary>
	/// The string "0" marks an empty fish slot in a book entry.
	/// </summary>
	private bool CheckValidFishId(string strFishId)
	{
		if (string.Compare(strFishId, "0", true) == 0)
		{
			return false;
		}

		return true;
	}

	private int GetFishCountInBook(FishBookData data)
	{
		int		iFishCount	= 0;

		if (CheckValidFishId(data.m_strFishID1))
		{
			iFishCount++;
		}
		
		if (CheckValidFishId(data.m_strFishID2))
		{
			iFishCount++;
		}
		
		if (CheckValidFishId(data.m_strFishID3))
		{
			iFishCount++;
		}

		return iFishCount;
	}

	/// <summary>
	/// Counts the valid slots that have any record and reports the lowest grade by sorting; grades
	/// 3, 1, 2 give 1.
	/// </summary>
	private			int CountingGotFishInBook(FishBookData data, out int iGotFishGrade)
	{
		List<string>		list		= new List<string>();
		
		if (CheckValidFishId(data.m_strFishID1))
		{
			list.Add(data.m_strFishID1);
		}
		
		if (CheckValidFishId(data.m_strFishID2))
		{
			list.Add(data.m_strFishID2);
		}
		
		if (CheckValidFishId(data.m_strFishID3))
		{
			list.Add(data.m_strFishID3);
		}

		iGotFishGrade				= 1;

		List<int>			listGrade	= new List<int>();
		int					iCnt		= 0;
		int					iCompareGrade	= 1;

		foreach (string strId in list)
		{
			foreach (FishingRecord g in UserInfo.Data.m_listRecord)
			{
				if (string.Compare(strId, g.m_strFishID, true) == 0)
				{
					iCnt++;

					iCompareGrade		= GameData.GetFishGrade(g);
					listGrade.Add(iCompareGrade);
					break;
				}
			}
		}
		
		if (listGrade.Count > 0)
		{
			listGrade.Sort();
			iGotFishGrade		= listGrade[0];
		}

		return iCnt;
	}

	/// <summary>
	/// Counts from the current-map table first, where a length of 0 counts as not caught with no
	/// fallback to records; a missing ID is looked up in the records and added to the table.
	/// </summary>
	private int	CountingCurrMapGotFish(FishBookData data, out int iGotFishGrade)
	{
		int					iCnt		= 0;
		List<string>		list		= new List<string>();
		float				fLength		= 0f;

		if (CheckValidFishId(data.m_strFishID1))
		{
			list.Add(data.m_strFishID1);
		}

		if (CheckValidFishId(data.m_strFishID2))
		{
			list.Add(data.m_strFishID2);
		}
		
		if (CheckValidFishId(data.m_strFishID3))
		{
			list.Add(data.m_strFishID3);
		}

		iGotFishGrade				= 1;
		int					iCurGrade	= 1;

		foreach (string strId in list)
		{
			if (m_dicCurrMapGotInfo.ContainsKey(strId))
			{
				fLength		= m_dicCurrMapGotInfo[strId];
				if (fLength > 0f)
				{
					iCnt++;

					iCurGrade		= GameData.GetFishGrade(strId, fLength);
					if (iGotFishGrade > iCurGrade)
					{
						iGotFishGrade		= iCurGrade;
					}
				}
			}
			else
			{
				foreach (FishingRecord g in UserInfo.Data.m_listRecord)
				{
					if (string.Compare(strId, g.m_strFishID, true) == 0)
					{
						m_dicCurrMapGotInfo.Add(strId, g.m_fFishLength);
						iCnt++;
						
						iCurGrade		= GameData.GetFishGrade(g);
						if (iGotFishGrade > iCurGrade)
						{
							iGotFishGrade		= iCurGrade;
						}
						break;
					}
				}
			}
		}

		return iCnt;
	}

	private bool			IsEqualString(string strId1, string strId2)
	{
		if (string.Compare(strId1, strId2, true) == 0)
		{
			return true;
		}
		
		return false;
	}

	//새로운 보스기록 경신시 currMap fish 도감 기록 반영
	public void UpdateFishBook(string strTargetFishId, float fTargetFishLength)
	{
		// Only the default and named play modes update the book; other modes leave every count
		// untouched.
		if (!InGameInfo.IsDefaultMode && !InGameInfo.IsNamedMode)
		{
			if (D.L)
			{
				Debug.Log("Ignore UpdateFishBook InGameMode : " + InGameInfo.ePlayMode);
			}
			return;
		}

		// Only raises entries that already exist; a fish absent from the table is not added here.
		if (m_dicCurrMapGotInfo.ContainsKey(strTargetFishId) && m_dicCurrMapGotInfo[strTargetFishId] < fTargetFishLength)
		{
			m_dicCurrMapGotInfo[strTargetFishId]		= fTargetFishLength;
		}

		FishBookDataParam			pParam		= null;
		int							iPrevCnt	= 0;
		int							iCurrCnt	= 0;
		int							iTotalCnt	= 0;
		int							iIncreaCnt	= 0;

		string							strMainFishBookId	= null;
		
		// Walks the list in the same order as SetFishBookDataInfo so strMainFishBookId tracks the
		// right group; the direct dictionary indexing needs the table built from this same list.
		foreach (FishBookData d in GameData.ListFishBook)
		{
			iIncreaCnt			= 0;
			iPrevCnt			= 0;
			iCurrCnt			= 0;
			
			if (d.m_iIdx == 0)
			{
				strMainFishBookId	= d.m_strFishBookID;
				pParam				= m_dicFishBookInfo[strMainFishBookId];
				iIncreaCnt			= pParam.m_iGotFishCount;
			}
			else
			{
				pParam			= m_dicFishBookInfo[d.m_strFishBookID];							
				
				if (pParam.m_bBookComplete)
				{
					// These ID matches are case-sensitive, unlike the case-insensitive record
					// lookups.
					if (string.Compare(pParam.m_data.m_strFishID1, strTargetFishId) == 0 ||
					    string.Compare(pParam.m_data.m_strFishID2, strTargetFishId) == 0 ||
					    string.Compare(pParam.m_data.m_strFishID3, strTargetFishId) == 0)
					{
						int		iPrevGrade	= pParam.m_iGotFishGrade;
						int		iCurrGrade	= 1;
						
						// The new grade is taken from all user records, not from the current-map
						// table.
						CountingGotFishInBook(d, out iCurrGrade);
						
						// A higher lowest grade marks a new completion and adds one unclaimed
						// completion to the main book. The reward flag is cleared only then.
						if (iPrevGrade < iCurrGrade)
						{
							m_bNewComplete		= true;
							m_dicFishBookInfo[strMainFishBookId].m_iCompleteCnt 		+= 1;
							pParam.m_bRewardComplete	= false;
						}
						
						pParam.m_iGotFishGrade		= iCurrGrade;
					}
				}
				else
				{
					if (string.Compare(pParam.m_data.m_strFishID1, strTargetFishId) == 0 ||
					    string.Compare(pParam.m_data.m_strFishID2, strTargetFishId) == 0 ||
					    string.Compare(pParam.m_data.m_strFishID3, strTargetFishId) == 0)
					{
						iPrevCnt			= pParam.m_iGotFishCount;
						// Recounts from the current-map table and overwrites the book's lowest
						// grade as a side effect.
						iCurrCnt		= CountingCurrMapGotFish(d, out pParam.m_iGotFishGrade); 

						pParam.m_iGotFishCount
										= iCurrCnt;

						// Only an increase is carried to the main book; a lower count leaves the
						// main total unchanged.
						if (iPrevCnt != iCurrCnt)
						{
							if (iPrevCnt < iCurrCnt)
							{
								iTotalCnt		= GetFishCountInBook(d);

								if (pParam.m_iGotFishCount == iTotalCnt)
								{
									pParam.m_bBookComplete		= true;

									m_bNewComplete		= true;
									m_dicFishBookInfo[strMainFishBookId].m_iCompleteCnt					+= 1;
								}
								
								// iIncreaCnt is reset to 0 for each entry, so it equals the
								// increase; for example, going from 1 to 2 adds 1 to the main
								// book.
								iIncreaCnt		+= iCurrCnt - iPrevCnt;

								m_dicFishBookInfo[strMainFishBookId].m_iGotFishCount					+= iIncreaCnt;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Marks one sub-book's reward as claimed and removes one unclaimed completion from its main
	/// book; at 0 the main book is flagged as fully rewarded.
	/// </summary>
	public void UpdateRewardComplete(string strFishBookID)
	{
		m_dicFishBookInfo[strFishBookID].m_bRewardComplete	= true;

		FishBookDataParam		pParam		= FishBookInfo.Instance.GetDataParam(strFishBookID);
		string						strMainFishBookId	= pParam.m_strMainBookID;

		m_dicFishBookInfo[strMainFishBookId].m_iCompleteCnt					-= 1;

		if (m_dicFishBookInfo[strMainFishBookId].m_iCompleteCnt == 0)
		{
			m_dicFishBookInfo[strMainFishBookId].m_bRewardComplete	= true;
		}
	}

	/// <summary>
	/// True while the main book still has completions whose rewards are unclaimed.
	/// </summary>
	public bool IsExistNewComplete(string strMainBookID)
	{
		FishBookDataParam		pParam		= FishBookInfo.Instance.GetDataParam(strMainBookID);

		if (pParam.m_iCompleteCnt > 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Indexes the table directly, so an unknown ID throws KeyNotFoundException, unlike
	/// GetDataParam.
	/// </summary>
	public bool IsComplete(string strFishBookID)
	{
		return m_dicFishBookInfo[strFishBookID].m_bBookComplete;
	}

	public bool IsRewardComplete(string strFishBookID)
	{
		return m_dicFishBookInfo[strFishBookID].m_bRewardComplete;
	}
}
