/*
 * Builds one reserved division reward from a server JSON object: scalar fields plus three item
 * lists for rank, tier and guild rewards. Rank and tier entries with an empty id or a count of
 * zero or less are dropped. Guild entries are dropped only for an empty id, and are then used to
 * decide whether the guild reward counts as already taken. A null json is logged and leaves every
 * list empty, with all other fields at their defaults.
 */
using UnityEngine;
using System.Collections.Generic;

// 경쟁전 보상 아이템
public class DivisionReservedRewardItemData 
{
    public long m_nRewardID;                    // 보상 ID
    public string m_strSaveDate;                // 보상 받은 날짜
    public System.DateTime m_leftTime;          // 보상 받은후 남은 시간
    public long m_nDivisionUID;                 // 경쟁전 UID
    public int m_iTier;                          // 티어
    public int m_iRank;                         // 순위
    public string m_strMemberPoint;             // 멤버별 점수
    public int m_iResult;                       // 결과

    // 참가 보상
    public bool m_bTakenRankReward;
    public List<FishingItem> m_listRankReward;
    // 티어 보상
    public bool m_bTakenTierReward;
    public List<FishingItem> m_listTierReward;
    // 길드 보상
    public bool m_bTakenGuildReward;     // 길드 보상 완료 여부
    public List<FishingItem> m_listGuildReward;
    // 길드 보상이 0개임
    public bool m_bGuildRewardZero;

    // 길드 구성원에서 탈퇴함
    public bool m_bLeftGuild;

    public DivisionReservedRewardItemData(JSONObject json)
    {
        // The lists are created before the null check, so they are non-null even when construction
        // stops early.
        m_listRankReward = new List<FishingItem>();
        m_listTierReward = new List<FishingItem>();
        m_listGuildReward = new List<FishingItem>();

        if (null == json)
        {
            if (D.L)
            {
                Debug.LogError("DivisionReservedRewardItemData(json) - json is null.");
            }

            return;
        }

        m_nRewardID = json["result_id"].safeLong;
        m_strSaveDate = json["reg_date"].safeStr;
        // The integer left_time from the server is turned into an absolute DateTime by
        // UnityUtil.GetLeftTimeDate.
        m_leftTime = UnityUtil.GetLeftTimeDate(json["left_time"].safeInt);
        m_nDivisionUID = json["division_uid"].safeLong;
        m_iTier = json["tier"].safeInt;
        m_iRank = json["rank"].safeInt;
        m_strMemberPoint = json["member_point"].safeStr;
        m_iResult = json["type"].safeInt;    

        // 참가 보상
        m_bTakenRankReward = json["rank_reward_taken"].safeBool;
        
        string key = "rank_reward_list";
        if (json.IsExists(key))
        {
            foreach (JSONObject obj in json[key].list)
            {
                string itemID = obj["id"].safeStr;
                string attr = obj["attr"].safeStr;
                int count = obj["count"].safeInt;

                // 아무것도 없거나 개수 문제가 있다면 스킵.
                if (string.IsNullOrEmpty(itemID) || (count <= 0))
                {
                    continue;
                }

                FishingItem info = new FishingItem();

                info.m_strItemID = itemID;              
                info.m_iCount = count;

                // Only an attr that begins with a newline character sets the upgrade level, parsed
                // from the rest of the string. For example, a newline followed by 3 gives 3. A
                // remainder that does not parse leaves 0, because TryParse outputs 0 on failure.
                if (attr.StartsWith("\n"))
                {
                    int iTemp = 0;
                    int.TryParse(attr.Substring(1), out iTemp);
                    info.m_iUpgrade = iTemp;
                }
                
                m_listRankReward.Add(info);
            }
        }

        // 티어 보상
        m_bTakenTierReward = json["tier_reward_taken"].safeBool;

        key = "tier_reward_list";
        if (json.IsExists(key))
        {
            foreach (JSONObject obj in json[key].list)
            {
                string itemID = obj["id"].safeStr;
                int count = obj["count"].safeInt;

                // 아무것도 없거나 개수 문제가 있다면 스킵.
                if (string.IsNullOrEmpty(itemID) || (count <= 0))
                {
                    continue;
                }

                FishingItem info = new FishingItem();

                info.m_strItemID = itemID;
                info.m_iCount = count;

                m_listTierReward.Add(info);
            }
        }

        // 길드 보상
        m_bTakenGuildReward = json["guild_reward_taken"].safeBool;
        // Starts true and becomes false as soon as any kept guild entry has a count above zero.
        m_bGuildRewardZero = true;

        key = "guild_reward_list";
        if (json.IsExists(key))
        {
            foreach (JSONObject obj in json[key].list)
            {
                string itemID = obj["id"].safeStr;
                int count = obj["count"].safeInt;

                // 아이템 없으면 스킵.
                if (string.IsNullOrEmpty(itemID))
                {
                    continue;
                }

                // Entries with a count of zero or less are still added to the guild list. Unlike
                // the rank and tier lists, they only affect the zero check.
                if (count > 0)
                    m_bGuildRewardZero = false;

                FishingItem info = new FishingItem();

                info.m_strItemID = itemID;
                info.m_iCount = count;

                m_listGuildReward.Add(info);
            }
        }

        // Overrides guild_reward_taken whenever there is nothing to hand out: the list is empty,
        // or every kept entry has a count of zero or less. For example, two entries with counts 0
        // and 0 leave m_bGuildRewardZero true, so the reward is marked taken.
        if (m_listGuildReward.Count <= 0)
        {
            m_bTakenGuildReward = true;
        }
        else
        {
            // 주화가 0마리임
            if (m_bGuildRewardZero)
                m_bTakenGuildReward = true;
        }

        // 길드 구성원에서 탈퇴함
        key = "left_guild";
        // Stays false when left_guild is absent from the json.
        if (json.IsExists(key))
        {
            m_bLeftGuild = json[key].safeBool;
        }
    }
}
