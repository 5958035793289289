/*
 * Keeps the state of the weekly mission event in a single instance created on first access.
 * ParsingJson reads a server response: when weekly_mission_info is present it refills the mission
 * list, the type-to-id map, the notice and the end time, and it also records reward amounts, may
 * flag new mail and updates inventory items from reward_item_list. The query methods then read the
 * array snapshot m_arrWeeklyMissionReward, where m_iReward 0 means not received and a mission is
 * claimable once m_iValue reaches m_iMax.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 주간 이벤트 정보 내용들을 저장한다.
/// 이벤트는 싱글톤으로 구현.
/// </summary>
public class WeeklyMissionEventInfo
{
	/// <summary>
	/// Mission data stores the type as an int and is matched by casting these values; 98 and 99
	/// stand outside the 1 to 29 run.
	/// </summary>
	public enum WeeklyMissionType
	{
		WeeklyMissionType_None = 0,
		WeeklyMissionType_Attend = 1,           // - 일일 미션이랑 동일 (출석)
		WeeklyMissionType_Battle = 2,           // - 일일 미션이랑 동일
		WeeklyMissionType_Contest = 3,
		WeeklyMissionType_GoldChest = 4,        // - 일일 미션이랑 동일
		WeeklyMissionType_Boss = 5,
		WeeklyMissionType_Fever = 6,
		WeeklyMissionType_TimeQuest = 7,        // - 일일 미션이랑 동일
		WeeklyMissionType_DailyQuest = 8,       // - 일일 미션이랑 동일
		WeeklyMissionType_SendEnergy = 9,       // - 일일 미션이랑 동일
		WeeklyMissionType_WildFishing = 10,
		WeeklyMissionType_EquipDisassemble = 11,// - 일일 미션이랑 동일 (장비 소각)
		WeeklyMissionType_PearlEvolution = 12,
		WeeklyMissionType_MakePearl1 = 13,
		WeeklyMissionType_MakePearl2 = 14,
		WeeklyMissionType_MakePearl3 = 15,
		WeeklyMissionType_MakePearl4 = 16,
		WeeklyMissionType_MakePearl5 = 17,
		WeeklyMissionType_NormalFish = 18,
		WeeklyMissionType_SecretFish = 19,
		WeeklyMissionType_EquipEvolution = 20,  // - 일일 미션이랑 동일 (장비강화)
		WeeklyMissionType_MakeBait = 21,
		WeeklyMissionType_HiddenFish = 22,
		WeeklyMissionType_SkillTraining = 23,   // - 일일 미션이랑 동일 (연금스킬강화)
		WeeklyMissionType_UseBooster = 24,      // - 일일 미션이랑 동일 (부스터 사용 요청)
		WeeklyMissionType_AllDone = 25,
		WeeklyMissionType_Division = 26,
		WeeklyMissionType_GuildBattle = 27,
		WeeklyMissionType_GuildCoop = 28,
		WeeklyMissionType_ChainFishing = 29,
		WeeklyMissionType_Battle2 = 98,
		WeeklyMissionType_SkillTraining2 = 99,
	}

	private static WeeklyMissionEventInfo _instance;
	private bool _bEnable = false;

	private FishingResWeeklyMission m_lastRes;
	private FishingWeeklyMissionRewardData[] m_arrWeeklyMissionReward;
	/// <summary>
	/// Holds the current time until a response with weekly_mission_info sets the real end.
	/// </summary>
	private DateTime m_dtEndTime = DateTime.Now;
	private Dictionary<int, int> m_dicMissionIndex = new Dictionary<int, int>();

	public static WeeklyMissionEventInfo Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new WeeklyMissionEventInfo();
			}
			return _instance;
		}
	}

	public bool Enable
	{
		// Below level 5 the event reads as off whatever was stored.
		get
		{
			if (UserInfo.Data.m_iLevel < 5)
				return false;
			else
				return _bEnable;
		}

		set
		{
			// Turning this event on switches the daily mission event off; turning it off leaves
			// the daily one unchanged.
			_bEnable = value;
			if (_bEnable) {
				DailyMissionEventInfo.Instance.m_bEnable = false;
			}
		}
	}

	/// <summary>
	/// DefaultValue is metadata only: these auto-properties start at false or null, not the
	/// attribute value, until assigned.
	/// </summary>
	[System.ComponentModel.DefaultValue(false)]
	public bool NewReward{
		get;
		set;
	}

	[System.ComponentModel.DefaultValue(false)]
	public bool IsNewMailNotice
	{
		get;
		set;
	}

	[System.ComponentModel.DefaultValue("")]
	public string NoticeMessage
	{
		get;
		set;
	}

	/// <summary>
	/// AddGold, AddCash and AddEnergy keep the last amounts a response reported until
	/// ResetRewardVal zeroes them.
	/// </summary>
	public int AddGold
	{
		get;
		set;
	}

	public int AddCash
	{
		get;
		set;
	}

	public int AddEnergy
	{
		get;
		set;
	}

	public bool Effect
	{
		get;
		set;
	}

	public bool FirstEnter
	{
		get;
		set;
	}

	public FishingWeeklyMissionRewardData[] ArrWeeklyMissionReward
	{
		get
		{
			return m_arrWeeklyMissionReward;
		}
	}

	/// <summary>
	/// Only the array and NewReward are cleared; m_lastRes, the mission id map and the end time
	/// stay, so GetMissionIndex still answers.
	/// </summary>
	public void Reset()
	{
		m_arrWeeklyMissionReward = null;

		NewReward = false;
	}

	public void ParsingJson(JSONObject jres)
	{
		// The previous response object is reused, so its list is refilled in place rather than
		// replaced.
		FishingResWeeklyMission res = m_lastRes;
		if (res == null) {
			res = new FishingResWeeklyMission ();
		}

		if (jres.IsExists("weekly_mission_info"))
		{
			// Both tables are emptied first so missions missing from this response do not linger.
			res.m_listWeeklyMissionReward.Clear ();
			m_dicMissionIndex.Clear ();

			JSONObject jweekly_mission_info = jres["weekly_mission_info"];

			res.m_iRemainLeft = jweekly_mission_info["remain_left"].safeInt;

			FishingWeeklyMissionRewardData data;
			foreach (JSONObject jmission_list in PhpManager.safeList(jweekly_mission_info["mission_list"]))
			{
				data = new FishingWeeklyMissionRewardData ();

				data.m_iType = jmission_list["type"].safeInt;
				data.m_iValue = jmission_list["value"].safeInt;
				data.m_iMax = jmission_list["max"].safeInt;
				data.m_iReward = jmission_list["reward"].safeInt;
				data.m_strItemID = jmission_list["item_id"].safeStr;
				data.m_iItemCount = jmission_list["item_count"].safeInt;
				data.m_strToolTip = jmission_list["tooltip"].safeStr;

				res.m_listWeeklyMissionReward.Add(data);
				// If two missions share a type, both stay in the list but the later id wins in the
				// map.
				m_dicMissionIndex [data.m_iType] = jmission_list ["id"].safeInt;
			}

			m_lastRes = res;
			// The array is a copy taken now; later list changes do not reach it until the next
			// parse.
			m_arrWeeklyMissionReward = m_lastRes.m_listWeeklyMissionReward.ToArray ();
			NoticeMessage = jres ["notice_message"].safeStr;
			IsNewMailNotice = NoticeMessage.Length > 0;

			m_dtEndTime = UnityUtil.GetLeftTimeDate (m_lastRes.m_iRemainLeft);
		}

		bool bNewMail = false;
		if (jres.IsExists("new_mail"))
		{
			// Mail is only ever flagged on here; a 0 never clears UserInfo.IsMailExists.
			bNewMail = jres["new_mail"].safeInt == 1;
			if (bNewMail && !UserInfo.IsMailExists)
				UserInfo.IsMailExists = bNewMail;
		}

		// Each amount is overwritten only when its key is present; otherwise the previous value
		// stays.
		if (jres.IsExists("add_gold"))
		{
			Instance.AddGold = jres["add_gold"].safeInt;
		}
		if (jres.IsExists("add_cash"))
		{
			Instance.AddCash = jres["add_cash"].safeInt;
		}
		if (jres.IsExists("add_energy"))
		{
			Instance.AddEnergy = jres["add_energy"].safeInt;
		}

		foreach (JSONObject jreward in PhpManager.safeList(jres["reward_item_list"]))
		{
			string rID = jreward["id"].safeStr;
			long rUID = jreward["uid"].safeLong;
			int rCnt = jreward["count"].safeInt;
			string attr = jreward["attr"].safeStr;
			int up = jreward["upgrade"].safeInt;

			// Entries without a uid are skipped, and when the response flags new mail no item is
			// applied to the inventory.
			if (rUID == 0)
			{
				continue;
			}

			if (bNewMail)
			{
				continue;
			}

			// Only rods, reels, lines, lures and boosters are applied; an owned item gets its
			// count, attribute and upgrade replaced, not added to, and a uid GetItem does not find
			// becomes a new item passed to AddItem.
			if (GameData.IsRod(rID) || GameData.IsReel(rID) || GameData.IsLine(rID) || GameData.IsLure(rID) || GameData.IsBooster(rID))
			{
				FishingItem fItem = UserInfo.Instance.GetItem(rUID);
				if (fItem != null)
				{
					fItem.m_iCount = rCnt;
					fItem.m_strAttr = attr;
					fItem.m_iUpgrade = up;
				}
				else
				{
					fItem = new FishingItem();
					fItem.m_nItemUID = rUID;
					fItem.m_strItemID = rID;
					fItem.m_iCount = rCnt;
					fItem.m_strAttr = attr;
					fItem.m_iUpgrade = up;

					UserInfo.Instance.AddItem(fItem);
				}
			}
		}
	}

	public void ResetRewardVal()
	{
		AddGold = 0;
		AddCash = 0;
		AddEnergy = 0;
	}

	// -----------------------------------------------------
	// method::GetMissionIndex
	// Parm1 : type
	// -----------------------------------------------------
	public int GetMissionIndex(int type)
	{
		// Returns -1 for a type absent from the last parsed list.
		if (m_dicMissionIndex.ContainsKey (type)) {
			return m_dicMissionIndex [type];
		}

		return -1;
	}

	// -----------------------------------------------------
	// method::GetTotalRewardCount
	// -----------------------------------------------------
	public int GetTotalRewardCount()
	{
		return m_arrWeeklyMissionReward == null ? 0 :m_arrWeeklyMissionReward.Length;
	}

	// -----------------------------------------------------
	// method::GetReceivedRewardCount
	// -----------------------------------------------------
	public int GetReceivedRewardCount()
	{
		int nCount = 0;
		if (m_arrWeeklyMissionReward == null)
			return nCount;
		foreach (FishingWeeklyMissionRewardData reward in m_arrWeeklyMissionReward)
		{
			// Only the value 1 counts here, while IsReceiveAll treats any nonzero value as
			// received.
			if (reward.m_iReward == 1)
				nCount++;
		}
		return nCount;
	}

	// -----------------------------------------------------
	// method::IsReceiveAll
	// -----------------------------------------------------
	public bool IsReceiveAll()
	{
		// With no list yet this answers true, as if everything were received.
		if (m_arrWeeklyMissionReward == null)
			return true;
		foreach (FishingWeeklyMissionRewardData reward in m_arrWeeklyMissionReward)
		{
			if (reward.m_iReward == 0)
				return false;
		}
		return true;
	}

	// -----------------------------------------------------
	// method::GetMissionByType
	// Param1 : type - 미션 타입
	// -----------------------------------------------------
	public FishingWeeklyMissionRewardData GetMissionByType(WeeklyMissionType type)
	{
		// Returns the first mission of that type in array order, or null when there is none or no
		// list.
		for (int i = 0; m_arrWeeklyMissionReward != null && i < m_arrWeeklyMissionReward.Length; ++i)
		{
			if (m_arrWeeklyMissionReward[i].m_iType == (int)type)
				return m_arrWeeklyMissionReward[i];
		}
		return null;
	}

	// -----------------------------------------------------
	// method::CanReceive
	// -----------------------------------------------------
	public bool CanReceive()
	{
		bool bCanReceive = false;
		for (int i = 0; m_arrWeeklyMissionReward != null && i < m_arrWeeklyMissionReward.Length; ++i)
		{
			FishingWeeklyMissionRewardData reward = m_arrWeeklyMissionReward[i];
			// A reward is claimable when it is not yet received and its value reaches max.
			if (reward.m_iReward == 0 && reward.m_iValue >= reward.m_iMax)
			{
				bCanReceive = true;
				break;
			}
		}
		return bCanReceive;
	}

	// -----------------------------------------------------
	// method::GetNextReceiveMission
	// -----------------------------------------------------
	public FishingWeeklyMissionRewardData GetNextReceiveMission()
	{
		FishingWeeklyMissionRewardData retData = null;
		for (int i = 0; m_arrWeeklyMissionReward != null && i < m_arrWeeklyMissionReward.Length; ++i)
		{
			// Uses the same rule as CanReceive and returns the first match in array order;
			// m_iValue 5 with m_iMax 5 and m_iReward 0 qualifies, m_iValue 4 does not.
			if (m_arrWeeklyMissionReward[i].m_iReward == 0 && m_arrWeeklyMissionReward[i].m_iValue >= m_arrWeeklyMissionReward[i].m_iMax)
			{
				retData = m_arrWeeklyMissionReward[i];
				break;
			}
		}
		return retData;
	}

	// -----------------------------------------------------
	// method::GetRemainTime
	// -----------------------------------------------------
	public DateTime GetRemainTime()
	{
		return m_dtEndTime;
	}

	// -----------------------------------------------------
	// method::CanShortCut
	// Param1 : type - 미션 타입
	// -----------------------------------------------------
	public bool CanShortCut(WeeklyMissionEventInfo.WeeklyMissionType type)
	{
		// True for the seven listed types only; Battle2 and SkillTraining2 give false.
		switch (type)
		{
		case WeeklyMissionEventInfo.WeeklyMissionType.WeeklyMissionType_EquipEvolution:
		case WeeklyMissionEventInfo.WeeklyMissionType.WeeklyMissionType_SkillTraining:
		case WeeklyMissionEventInfo.WeeklyMissionType.WeeklyMissionType_UseBooster:
		case WeeklyMissionEventInfo.WeeklyMissionType.WeeklyMissionType_Battle:
		case WeeklyMissionEventInfo.WeeklyMissionType.WeeklyMissionType_GoldChest:
		case WeeklyMissionEventInfo.WeeklyMissionType.WeeklyMissionType_SendEnergy:
		case WeeklyMissionEventInfo.WeeklyMissionType.WeeklyMissionType_EquipDisassemble:
			return true;
		}
		return false;
	}
}
