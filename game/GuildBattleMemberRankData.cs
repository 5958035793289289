/*
 * Holds one member's contribution ranking entry. It is built either from a ranking JSON object or
 * from a FishingGuildMember, which gives rank 0 and contribution "0". A null argument is logged
 * when D.L is set and leaves defaults.
 */
using UnityEngine;

// 길드원 공헌도 리스트 설정
public class GuildBattleMemberRankData
{
	public string m_strHubID;
	public long m_nHubUID;
	public int m_iLevel;
	public int m_iRank;
	public string m_strContribute;
	public int m_iTier;

	public GuildBattleMemberRankData(JSONObject json)
	{
		if (json == null){
			if(D.L) Debug.LogError("GuildBattleMemberRankData(json) - json is null.");
			return;
		}
		
		m_strHubID = json["hub_id"].safeStr;
		m_nHubUID = json["hub_uid"].safeLong;
		m_iLevel = json["level"].safeInt;
		m_iRank = json["rank"].safeInt;
		m_strContribute = json["battle_point"].safeStr;
		m_iTier = json["tier"].safeInt;
	}

	public GuildBattleMemberRankData(FishingGuildMember member)
	{
		if (member == null){
			if(D.L) Debug.LogError("GuildBattleMemberRankData(member) - member is null.");
			return;
		}
		
		m_strHubID = member.m_strHubID;
		m_nHubUID = member.m_nHubUID;
		m_iLevel = member.m_iLevel;
		m_iRank = 0;
		m_strContribute = "0";
		m_iTier = member.m_iTier;
	}
}
