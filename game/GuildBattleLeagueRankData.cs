/*
 * Reads one guild's league ranking entry from JSON in its constructor. A null object is logged
 * when D.L is set and leaves every field at its default. battle_point is kept as a string.
 */
using UnityEngine;

public class GuildBattleLeagueRankData
{
	public long m_nGuildUID;
	public string m_strGuildName;
	public string m_strEmblem;
	public int m_iGuildLevel;
	public int m_iWin;
	public int m_iDraw;
	public int m_iLose;
	public int m_iRank;
	public int m_iLeague;
	public string m_strBattlePoint;
	
	public GuildBattleLeagueRankData(JSONObject json)
	{
		if (json == null){
			if(D.L) Debug.LogError("GuildBattleLeagueRankData(json) - json is null.");
			return;
		}
		
		m_nGuildUID = json["uid"].safeLong;
		m_strGuildName = json["name"].safeStr;
		m_strEmblem = json["icon"].safeStr;
		m_iGuildLevel = json["level"].safeInt;
		m_iWin = json["win_count"].safeInt;
		m_iDraw = json["draw_count"].safeInt;
		m_iLose = json["lose_count"].safeInt;
		m_iRank = json["rank"].safeInt;
		m_iLeague = json["league"].safeInt;
		m_strBattlePoint = json["battle_point"].safeStr;
	}
}
