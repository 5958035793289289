/*
 * Builds a league's reward item list from the flat keys id_1/count_1 and id_2/count_2, multiplying
 * each count by member_count.
 */
using UnityEngine;
using System.Collections.Generic;

// 길드전 예약 보상 정보 내부 데이터.
public class GuildBattleRewardData
{
	public int m_iLeague;
	public List<FishingItem> m_listItemData;

	public GuildBattleRewardData(JSONObject json, int member_count = 1)
	{
		// League stays 100 when the JSON is null.
		m_iLeague = 100;
		m_listItemData = new List<FishingItem>();

		if (json == null){
			if(D.L) Debug.LogError("GuildBattleRewardData(json) - json is null.");
			return;
		}

		m_iLeague = json["league"].safeInt;

		// Only indexes 1 and 2 are read, and reading stops at the first missing pair. Example:
		// count_1 = 5 with member_count 20 gives 100.
		for(int i=1; i<3; ++i)
		{
			string strKeyID = string.Format("id_{0}", i);
			string strKeyCount = string.Format("count_{0}", i);
			if(json.IsExists(strKeyID) == true && json.IsExists(strKeyCount) == true)
			{
				var item = new FishingItem();
				item.m_strItemID = json[strKeyID].safeStr;
				item.m_iCount = json[strKeyCount].safeInt * member_count;
				m_listItemData.Add(item);
			}
			else
				break;
		}
	}
}
