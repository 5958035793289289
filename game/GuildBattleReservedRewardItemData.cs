/*
 * Parses one reserved guild battle reward from JSON: its IDs, dates, league, member rank and
 * points, claim flags, and two item lists for member rewards and win/lose rewards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 길드전 예약 보상 정보 내부 데이터.
public class GuildBattleReservedRewardItemData
{
	public long m_nRewardID;
	public string m_strSaveDate;
	public DateTime m_leftTime;
	public long m_nBattleUID;
	public int m_iLeague;
	public int m_iMemberRank;
	public string m_strMemberPoint;
	public int m_iResult;
	public bool m_bTakenMemberReward;
	public bool m_bTakenWinLoseReward;
	public List<FishingItem> m_listMemberReward;
	public List<FishingItem> m_listWinLoseReward;

	public GuildBattleReservedRewardItemData(JSONObject json)
	{
		// Both lists are created before the null check, so they are never null, even when the
		// constructor returns early.
		m_listMemberReward = new List<FishingItem>();
		m_listWinLoseReward = new List<FishingItem>();

		if (json == null){
			if(D.L) Debug.LogError("GuildBattleReservedRewardItemData(json) - json is null.");
			return;
		}

		m_nRewardID = json["result_id"].safeLong;
		m_strSaveDate = json["reg_date"].safeStr;
		m_leftTime = UnityUtil.GetLeftTimeDate(json["left_time"].safeInt);
		m_nBattleUID = json["guildbattle_uid"].safeLong;
		m_iLeague = json["league"].safeInt;
		m_iMemberRank = json["member_rank"].safeInt;
		m_strMemberPoint = json["member_point"].safeStr;
		// The server's "type" value is stored as m_iResult.
		m_iResult = json["type"].safeInt;
		m_bTakenMemberReward = json["member_reward_taken"].safeBool;
		m_bTakenWinLoseReward = json["win_lose_reward_taken"].safeBool;

		var keyName = "member_reward_list";
		if(json.IsExists(keyName) == true)
		{
			var list = json[keyName].list;
			foreach(var jsonItem in list)
			{
				string strItemID = jsonItem["id"].safeStr;
				int iCount = jsonItem["count"].safeInt;
				
				// Entries with an empty item ID or a count of zero or less are dropped, so the
				// list can be shorter than the JSON array. The win/lose list below is filtered the
				// same way.
				if(string.IsNullOrEmpty(strItemID) == true || iCount <= 0)
					continue;
				
				var item = new FishingItem();
				item.m_strItemID = strItemID;
				item.m_iCount = iCount;
				m_listMemberReward.Add(item);
			}
		}
		keyName = "win_lose_reward_list";
		if(json.IsExists(keyName) == true)
		{
			var list = json[keyName].list;
			foreach(var jsonItem in list)
			{
				string strItemID = jsonItem["id"].safeStr;
				int iCount = jsonItem["count"].safeInt;
				
				if(string.IsNullOrEmpty(strItemID) == true || iCount <= 0)
					continue;
				
				var item = new FishingItem();
				item.m_strItemID = strItemID;
				item.m_iCount = iCount;
				m_listWinLoseReward.Add(item);
			}
		}
	}

}
