/*
 * Builds the guild-member contribution ranking from a server JSON reply, keeping only guild
 * members whose grade is above 100. UpdateData drops duplicate and unknown UIDs and sums the
 * totals. ProcServerToClient turns each entry into percentages and value counts. ComputeRanking
 * ranks against those counts, and members with no entry are appended with zero ranks.
 * GetRankingList sorts the one shared list in place by gold, exp or member priority.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 길드원 랭킹 데이터.
public class GuildMemberRankingData
{
	/// <summary>
	/// Rankings start at 1, and ComputeRanking adds to them, so a new object counts as first place.
	/// Zero means not ranked.
	/// </summary>
	public int			m_iGoldRanking		= 1;
	public int			m_iExpRanking		= 1;

	public long			m_nGold				= 0;
	public int			m_iExp				= 0;
	public float		m_fGoldPercent		= 0.0f;
	public float		m_fExpPercent		= 0.0f;

	public FishingGuildMember m_memberData = null;

	public void Print()
	{
	}
}

/** 
 * @brief	길드원 랭킹 Info.
 * @details 길드원 골드 기여도 및 공헌도 정보를 서버에서 받아와서 간직함.
 * @date	2013.05.29
 */
public class GuildMemberRankingInfo
{
	public enum RankingMode
	{
		None = -1,
		Gold,
		Exp,
	}
	#region Field

	// 서버로부터 받아온 정보.
	public DateTime							m_dateReset				= DateTime.Now;
	/// <summary>
	/// The result list is rebuilt by ProcServerToClient, and GetRankingList reorders and returns
	/// this same instance.
	/// </summary>
	public List<GuildMemberRankingData>		m_listMemberRanking		= new List<GuildMemberRankingData>();
	/// <summary>
	/// Set by UpdateData when the gold or exp total is zero or less. GetRankingList then sorts by
	/// priority instead of by value.
	/// </summary>
	private bool IsSkipGoldSort;
	private bool IsSkipExpSort;
	#endregion




	#region Function

	/// <summary>
	/// 데이터 업데이트
	/// </summary>
	public void UpdateData(JSONObject jdata)
	{
		Dictionary<long, FishingGuildMemberRankingData> dicServerData = new Dictionary<long, FishingGuildMemberRankingData>();

		long lLeftSecond = jdata["left_next_reset"].safeLong;
		m_dateReset = UnityUtil.GetLeftTimeDate(lLeftSecond);

		long lTotalGold = 0;
		int iTotalExp = 0;

		foreach(JSONObject data in jdata["data_list"].list)
		{
			FishingGuildMemberRankingData updateData = new FishingGuildMemberRankingData();
			updateData.m_nHubUID = data["hub_uid"].safeLong;
			updateData.m_nGold = data["gold"].safeLong;
			updateData.m_iExp = data["exp"].safeInt;

			// Entries for UIDs that are not guild members with a grade above 100 are skipped and
			// not added to the totals.
			bool bExistUser = IsExistMember(updateData.m_nHubUID);
			if(bExistUser == false)
			{
				continue;
			}

			// 사용자 중복체크
			if(dicServerData.ContainsKey(updateData.m_nHubUID) == false)
			{
				lTotalGold += updateData.m_nGold;
				iTotalExp += updateData.m_iExp;
				dicServerData.Add(updateData.m_nHubUID, updateData);
			}
		}

		IsSkipGoldSort = (lTotalGold <=0) ? true : false;
		IsSkipExpSort = (iTotalExp <= 0) ? true : false;

		ProcServerToClient(lTotalGold, iTotalExp, dicServerData);
	}

	private bool IsExistMember(long nHubUID)
	{
		foreach(FishingGuildMember member in GuildInfo.Data.m_listMember)		
		{
			if(member.m_nHubUID == nHubUID && member.m_iGrade > 100)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Gold and exp are copied only when their total is positive. Otherwise the values stay 0 and
	/// the rank is set to 0. Each table maps a value to how many entries hold it. Example: total
	/// gold 1000 and 300 gold gives m_fGoldPercent 30.
	/// </summary>
	public void ProcServerToClient(long nTotalGold, int iTotalExp, Dictionary<long, FishingGuildMemberRankingData> dicServerData)
	{
		m_listMemberRanking.Clear();


		Dictionary<long, int> dicGoldRankingTable = new Dictionary<long, int>();
		Dictionary<int, int> dicExpRankingTable = new Dictionary<int, int>();

		foreach(FishingGuildMemberRankingData serverRankingData in dicServerData.Values)
		{
			GuildMemberRankingData rankingData = new GuildMemberRankingData();

			if(nTotalGold > 0)
			{
				rankingData.m_fGoldPercent = (serverRankingData.m_nGold / (float)nTotalGold) * 100.0f;
				rankingData.m_nGold = serverRankingData.m_nGold;

				if(dicGoldRankingTable.ContainsKey(rankingData.m_nGold) == false)
				{
					dicGoldRankingTable.Add(rankingData.m_nGold , 1);
				}
				else
				{
					dicGoldRankingTable[rankingData.m_nGold]++;
				}
			}
			else
			{
				rankingData.m_iGoldRanking = 0;
			}

			if(iTotalExp > 0)
			{
				rankingData.m_iExp = serverRankingData.m_iExp;
				rankingData.m_fExpPercent = ((serverRankingData.m_iExp / (float)iTotalExp) * 100.0f);

				if(dicExpRankingTable.ContainsKey(rankingData.m_iExp) == false)
				{
					dicExpRankingTable.Add(rankingData.m_iExp , 1);
				}
				else
				{
					dicExpRankingTable[rankingData.m_iExp]++;
				}
			}
			else
			{
				rankingData.m_iExpRanking = 0;
			}
			rankingData.m_memberData = GuildInfo.GetMember(GuildInfo.Data,serverRankingData.m_nHubUID);

			m_listMemberRanking.Add(rankingData);
		}

		// Runs before the zero-contribution members are appended, so only entries from the server
		// data get ranks.
		ComputeRanking(dicGoldRankingTable,dicExpRankingTable);
		

		// 기여도 없는 인원 처리.
		foreach(FishingGuildMember member in GuildInfo.Data.m_listMember)
		{
			if(dicServerData.ContainsKey(member.m_nHubUID))
			{
				continue;
			}

			// 길드원 권한은 제외.
			if(member.m_iGrade <= 100)
			{
				continue;
			}

			GuildMemberRankingData nullRankingData = new GuildMemberRankingData();
			nullRankingData.m_iGoldRanking = 0;
			nullRankingData.m_iExpRanking = 0;

			nullRankingData.m_memberData = member;

			m_listMemberRanking.Add(nullRankingData);
		}

		foreach (GuildMemberRankingData data in m_listMemberRanking)
		{
			data.Print();
		}
	}

	/// <summary>
	/// Competition-style ranking: rank = 1 + the number of entries with a strictly higher value, so
	/// ties share a rank. Example: golds 500, 300, 300, 100 give the table {500:1, 300:2, 100:1}.
	/// Each 300 gets 1+1 = 2, and the 100 gets 1+1+2 = 4. Entries with a zero value are forced to
	/// rank 0.
	/// </summary>
	private void ComputeRanking(Dictionary<long, int> dicGoldRankingTable, Dictionary<int, int> dicExpRankingTable)
	{
		List<long> goldKeys = DicKeyToList<long>(dicGoldRankingTable);
		List<int> expKeys = DicKeyToList<int>(dicExpRankingTable);
		goldKeys.Sort();
		expKeys.Sort();

		foreach(GuildMemberRankingData rankingData in m_listMemberRanking)
		{
			for(int i = 0 ; i < goldKeys.Count ; i ++)
			{
				long key = goldKeys[i];
				if(rankingData.m_nGold == 0)
				{
					rankingData.m_iGoldRanking = 0;
					continue;
				}
				if(key > rankingData.m_nGold)
				{
					rankingData.m_iGoldRanking += dicGoldRankingTable[key];
				}
			}

			for(int i = 0 ; i < expKeys.Count; i ++)
			{
				int key = expKeys[i];
				if(rankingData.m_iExp == 0)
				{
					rankingData.m_iExpRanking = 0;
					continue;
				}
				if(key > rankingData.m_iExp )
				{
					rankingData.m_iExpRanking += dicExpRankingTable[key];
				}
			}
		}
	}

	private List<T> DicKeyToList<T>(Dictionary<T, int> dic)
	{
		List<T> list = new List<T>();

		foreach(T key in dic.Keys)
		{
			list.Add(key);
		}

		return list;
	}

	/// <summary>
	/// True only for a positive value in the chosen mode. None gives false.
	/// </summary>
	public bool DidContribute(GuildMemberRankingData data, RankingMode eMode)
	{
		if(RankingMode.Gold == eMode)
		{
			return (data.m_nGold > 0) ? true : false ;
		}
		else if( RankingMode.Exp == eMode)
		{
			return (data.m_iExp > 0) ? true : false ;
		}
		else	// Unkown Type
		{
			return false;
		}
	}

	/// <summary>
	/// Sorts the shared list in place and returns it, so an earlier returned reference is reordered
	/// too. None logs and returns null without sorting.
	/// </summary>
	public List<GuildMemberRankingData> GetRankingList(RankingMode eMode)
	{
		if(m_listMemberRanking == null)
		{
			return null;
		}

		System.Comparison<GuildMemberRankingData> SortFunc = CompareByGrade;
		if(RankingMode.Gold == eMode)
		{
			if(!IsSkipGoldSort)
			{
				SortFunc = CompareByGold;
			}
		}
		else if(RankingMode.Exp == eMode)
		{
			if(!IsSkipExpSort)
			{
				SortFunc = CompareByExp;
			}
		}
		else
		{
			if(D.L)
			{
				Debug.LogError("Unknown mode = "+ eMode);
			}
			return null;
		}

		m_listMemberRanking.Sort(SortFunc);
		return m_listMemberRanking;
	}

	int CompareData(int x, int y)
	{
		return CompareData(x,(long)y);
	}

	/// <summary>
	/// The order is reversed, so larger values sort first.
	/// </summary>
	int CompareData(long x, long y)
	{
		if(x > y)
		{
			return -1;
		}
		else if(x == y)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}

	int CompareByGrade(GuildMemberRankingData x, GuildMemberRankingData y)
	{
		return CompareData(x.m_memberData.m_iPriority, y.m_memberData.m_iPriority);
	}

	/// <summary>
	/// When both golds are zero, falls back to member priority, larger first.
	/// </summary>
	int CompareByGold(GuildMemberRankingData x, GuildMemberRankingData y)
	{
		if(x.m_nGold == 0 && y.m_nGold == 0)
		{
			return CompareData(x.m_memberData.m_iPriority, y.m_memberData.m_iPriority);
		}

		return CompareData(x.m_nGold, y.m_nGold);
	}

	int CompareByExp(GuildMemberRankingData x, GuildMemberRankingData y)
	{
		if(x.m_iExp == 0 && y.m_iExp == 0)
		{
			return CompareData(x.m_memberData.m_iPriority, y.m_memberData.m_iPriority);
		}
		return CompareData(x.m_iExp, y.m_iExp);
	}

	#endregion
}
