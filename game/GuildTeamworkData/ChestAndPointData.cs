/*
 * Turns server JSON objects into guild teamwork chest, reward and point records. Each constructor
 * reads only the keys that are present and leaves the other fields at their defaults. On null
 * input it logs when D.L is set and returns early, so any lists stay null. ChestData also works
 * out its experience progress and registers an OnTimeOver callback with TimerUtil for the
 * try-reset time. That callback restores tries, re-registers itself one interval later, and
 * UnsetTimer removes it. ChestInfoData orders its level brackets so that the one holding the
 * current user level comes first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GuildTeamworkData
{
    public class ChestData
    {
        public int m_iLevel;
        public int m_iExp;
        public int m_iExpLeft;
        public int m_iMaxExp;
        public int m_iTryLeft;
        public int m_iTryMax;
        public DateTime m_timeTryReset;
        public int m_iTryIntervalSec;
        public float m_fExpPercent;

        public ChestData(JSONObject jChest)
        {
            if(jChest == null)
            {
                if(D.L)
                {
                    Debug.LogError("ChestData() - jChest is null.");
                }
                return;
            }

            string key = "level";
            if(jChest.IsExists(key))
            {
                m_iLevel = jChest[key].safeInt;
            }

            key = "cur_exp";
            if(jChest.IsExists(key))
            {
                m_iExp = jChest[key].safeInt;
            }

            key = "left_exp";
            if(jChest.IsExists(key))
            {
                m_iExpLeft = jChest[key].safeInt;
            }

            // Percent is the share of the level already earned: cur_exp 30 with left_exp 70 gives
            // 30 / (70 + 30) = 0.3, with a max of 100. Exp of zero or less gives 0 without
            // dividing.
            m_fExpPercent = m_iExp > 0 ? (float)m_iExp / (m_iExpLeft + m_iExp) : 0;
            m_iMaxExp = m_iExp + m_iExpLeft;

            key = "try_count";
            if(jChest.IsExists(key))
            {
                m_iTryMax = jChest[key].safeInt;
            }

            key = "left_count";
            if(jChest.IsExists(key))
            {
                m_iTryLeft = jChest[key].safeInt;
            }

            key = "left_time";
            if(jChest.IsExists(key))
            {
                // The value goes through UnityUtil.GetLeftTimeDate to become the reset time, and a
                // timer is registered only when the result is later than now.
                m_timeTryReset = UnityUtil.GetLeftTimeDate(jChest[key].safeInt);
                if(m_timeTryReset > DateTime.Now)
                {
                    TimerUtil.AddTimer(m_timeTryReset, OnTimeOver);
                }
            }

            key = "daily_end_time";
            if(jChest.IsExists(key))
            {
                // Stored as the number of seconds OnTimeOver adds to the reset time on each step.
                m_iTryIntervalSec = jChest[key].safeInt;
            }
        }

        public void OnTimeOver(object obj, TimerEventArgs args)
        {
            // Callbacks for any other time are ignored, so only the timer for the currently
            // tracked reset restores tries.
            if(args.m_time == m_timeTryReset)
            {
                DateTime now = DateTime.Now;
                // Steps forward whole intervals until the reset is in the future, so missed
                // intervals collapse into one restore, e.g. a reset at 10:00 with an interval of
                // 3600 checked at 12:30 moves to 13:00. An interval of zero or less skips this
                // loop and schedules no further reset.
                while(m_iTryIntervalSec > 0 && m_timeTryReset <= now)
                {
                    m_timeTryReset = m_timeTryReset.AddSeconds(m_iTryIntervalSec);
                }

                // If the reset is still not in the future, for example because the interval is not
                // positive, no further timer is set and this restore is the last.
                if(m_timeTryReset > now)
                {
                    TimerUtil.AddTimer(m_timeTryReset, OnTimeOver);
                }
                // Tries return to the maximum whether or not a new timer was scheduled.
                m_iTryLeft = m_iTryMax;
            }
        }

        public void UnsetTimer()
        {
            // Passes the current reset time, which matches the latest AddTimer call here because
            // OnTimeOver re-registers with the advanced time.
            TimerUtil.RemoveTimer(m_timeTryReset, OnTimeOver);
        }

        public void Reset()
        {
            // Only level, exp and tries change; exp left, max exp and percent keep their parsed
            // values.
            m_iLevel = 1;
            m_iExp = 0;
            m_iTryLeft = m_iTryMax;
        }

		public void Print()
		{
		}
    }

    public class ChestInfoData
    {
        public int m_iChestLevel;
        public int m_iChestModel;
        public string m_strChestIcon;

        public List<ChestRewardUserLevelData> m_listLevelReward;

        public ChestInfoData(JSONObject jReward)
        {
            if(jReward == null)
            {
                if(D.L)
                {
                    Debug.LogError("ChestRewardData() - jReward is null.");
                }
                return;
            }

            string key = "chest_level";
            if(jReward.IsExists(key))
            {
                m_iChestLevel = jReward[key].safeInt;
            }

            key = "model_id";
            if(jReward.IsExists(key))
            {
                m_strChestIcon = jReward[key].safeStr;
            }

            key = "model_no";
            if(jReward.IsExists(key))
            {
                m_iChestModel = jReward[key].safeInt;
            }

            // Created before the key check, so the list is empty rather than null when reward_list
            // is absent.
            m_listLevelReward = new List<ChestRewardUserLevelData>();
            key = "reward_list";
            if(jReward.IsExists(key))
            {
                foreach(JSONObject j in jReward[key].list)
                {
                    ChestRewardUserLevelData datRLD = new ChestRewardUserLevelData(j);
                    int iLevel = UserInfo.Data.m_iLevel;

                    // Brackets holding the user level are moved to the front, others keep parse
                    // order: at level 15 with ranges 1-10, 11-20 and 21-30 the list becomes 11-20,
                    // 1-10, 21-30. If several match, the last parsed ends up first.
                    if(datRLD.m_iMin <= iLevel && datRLD.m_iMax >= iLevel)
                    {
                        m_listLevelReward.Insert(0, datRLD);
                    }
                    else
                    {
                        m_listLevelReward.Add(datRLD); 
                    }
                }
            }
        }

		public void Print()
		{
		}
    }

    public class ChestRewardUserLevelData
    {
        /// <summary>
        /// The bracket bounds are both inclusive when ChestInfoData compares them with the user
        /// level.
        /// </summary>
        public int m_iMin;
        public int m_iMax;
        public List<FishingItem> m_listReward;

        public ChestRewardUserLevelData(JSONObject jReward)
        {
            if(jReward == null)
            {
                if(D.L)
                {
                    Debug.LogError("ChestRewardData() - jReward is null.");
                }
                return;
            }
            
            string key = "min_level";
            if(jReward.IsExists(key))
            {
                m_iMin = jReward[key].safeInt;
            }

            key = "max_level";
            if(jReward.IsExists(key))
            {
                m_iMax = jReward[key].safeInt;
            }

            m_listReward = new List<FishingItem>();
            key = "item_list";
            if(jReward.IsExists(key))
            {
                foreach(JSONObject j in jReward[key].list)
                {
                    FishingItem item = new FishingItem();
                    // Unlike the outer keys, id and count are read without IsExists checks.
                    item.m_strItemID = j["id"].safeStr;
                    item.m_iCount = j["count"].safeInt;
                    m_listReward.Add(item);
                }
            }
        }

		public void Print()
		{
		}
    }

    /// <summary>
    /// 뽑기 보상
    /// </summary>
    public class ReservedReward
    {        
        public int m_iChestLevel;
        public List<FishingItem> m_listReward;
        
        public const int BONUS_NONE = -1;
        /// <summary>
        /// Index in m_listReward of the item flagged with bonus 1, or BONUS_NONE when no item is
        /// flagged.
        /// </summary>
        public int m_iBonusIndex;
        
        public ReservedReward(JSONObject jReward)
        {
            if(jReward == null)
            {
                if(D.L)
                {
                    Debug.LogError("ReservedReward() - jReward is null.");
                }
                return;
            }

            string key = "chest_level";
            if(jReward.IsExists(key))
            {
                m_iChestLevel = jReward[key].safeInt;
            }

            m_listReward = new List<FishingItem>();

            m_iBonusIndex = BONUS_NONE;

            key = "item_list";
            if(jReward.IsExists(key))
            {
                foreach(JSONObject j in jReward[key].list)
                {
                    FishingItem item = new FishingItem();
                    item.m_strItemID = j["id"].safeStr;
                    item.m_iCount = j["count"].safeInt;
                    int iBonus = j["bonus"].safeInt;
                    if(iBonus == 1)
                    {
                        // Reading Count before Add gives the index the item is about to take:
                        // items A, B (bonus 1), C give 1. If several items are flagged, the last
                        // one wins.
                        m_iBonusIndex = m_listReward.Count;
                    }
                    m_listReward.Add(item);
                }
            }
        }
    }

    /// <summary>
    /// 포인트 정보
    /// </summary>
    public class PointInfo
    {
        public long m_nHubUID;
        public string m_strHubID;
        public long m_nUserUID;
        public int m_iLevel;
        public int m_iPoint;
        public int m_iTier;

        /// <summary>
        /// Each key is optional and leaves its field at the default when absent; hub_uid and
        /// user_uid are read as long values.
        /// </summary>
        public PointInfo(JSONObject jPoint)
        {
            if(jPoint == null)
            {
                if(D.L)
                {
                    Debug.LogError("PointInfo() - jPoint is null.");
                }
                return;
            }

            string key = "hub_uid";
            if(jPoint.IsExists(key))
            {
                m_nHubUID = jPoint[key].safeLong;
            }

            key = "hub_id";
            if(jPoint.IsExists(key))
            {
                m_strHubID = jPoint[key].safeStr;
            }

            key = "user_uid";
            if(jPoint.IsExists(key))
            {
                m_nUserUID = jPoint[key].safeLong;
            }

            key = "level";
            if(jPoint.IsExists(key))
            {
                m_iLevel = jPoint[key].safeInt;
            }

            key = "point";
            if(jPoint.IsExists(key))
            {
                m_iPoint = jPoint[key].safeInt;
            }

            key = "tier";
            if(jPoint.IsExists(key))
            {
                m_iTier = jPoint[key].safeInt;
            }
        }
    }
}
