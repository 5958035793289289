/*
 * Request and response holders for point and contest rankings; each request's NewRes creates the
 * matching empty response, and ResFunc types the callback that receives it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SReqPointRanking
{
	public long		user_uid;
	public long		hub_uid;

	public delegate void ResFunc(bool success, SResPointRanking res);
	
	public SResPointRanking NewRes
	{
		get
		{
			return new SResPointRanking();
		}
	}
}

public class SResPointRanking : SResBase
{
	public List<WorldPointRankingData>	m_listPointRankWorld = new List<WorldPointRankingData>();
	public List<WorldPointRankingData>	m_listPointRankFriend = new List<WorldPointRankingData>();
	public WorldPointRankingData		m_dataPointRankMe = new WorldPointRankingData();
	public int		m_iPointRankWorldMe;
	public int		m_iLeftResetTime;

	public SResPointRanking()
	{

	}

	public WorldPointRankingData NewWorldPointRankingData()
	{
		return new WorldPointRankingData();
	}

	public class WorldPointRankingData
	{
		public long		m_nHubUID;
		public int		m_iLevel;
		public long		m_nPoint;
		public int		m_iTier;
		public string	m_strGuildName = string.Empty;

		/// <summary>
		/// Reads the cached Hub2Manager user info for m_nHubUID; when none exists, the name falls
		/// back to "G" plus the id, e.g. 1234 gives "G1234".
		/// </summary>
		public string display_name
		{
			get
			{
				Hub2UserInfo hub2_user = Hub2Manager.Instance.GetHub2UserInfo(m_nHubUID);
				if (hub2_user == null) 
				{
					return "G" + m_nHubUID;
				}
				return hub2_user.hub_id;
			}
		}
	}
}

public class SReqContestRanking
{
	public string	rule_id = string.Empty;
	public string	contest_id = string.Empty;

	public delegate void ResFunc(bool success, SResContestRanking res);
	
	public SResContestRanking NewRes
	{
		get
		{
			return new SResContestRanking();
		}
	}
}
