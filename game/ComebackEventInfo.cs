/*
 * Holds the one comeback-event record built from a server JSON object and decides whether its
 * reward popup opens. CreateInfo parses the left time, target day and reward list into a static
 * instance. SafeShow opens PopupComebackEventCamera only while that instance exists, the last
 * scene was "FirstScene" and the "do not look back" flag is not set for today. Closing the popup
 * drops the instance through DestroyInfo, and Clear and IsExist let other code reset or test it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ComebackEventInfo
{
	public const string			KeyDoNotLookBack = "ComebackNotLookBack";

	/// <summary>
	/// The shared instance, null until CreateInfo and set back to null by Clear, DestroyInfo or the
	/// popup's hide callback.
	/// </summary>
	private static ComebackEventInfo		s_instance = null;

	public struct RewardInfo
	{
		public readonly int m_iDay;
		public readonly string m_strItemId;
		public readonly int m_iItemCount;
		public readonly bool m_bReceived;

		public RewardInfo(int iDay, string strItemId, int iItemCnt, bool bReceived)
		{
			m_iDay = iDay;
			m_strItemId = strItemId;
			m_iItemCount = iItemCnt;
			m_bReceived = bReceived;
		}
	}

	// 표시 남은 날짜.
	readonly int						m_iRemainDay = 0;
	/// <summary>
	/// Day whose reward is the current target; Show refuses to open the popup unless this day is a
	/// key of m_dicReward.
	/// </summary>
	readonly int						m_iCheckDay = 0;
	readonly DateTime					m_dtEnd = DateTime.Now;

	readonly Dictionary<int, RewardInfo>		m_dicReward = new Dictionary<int, RewardInfo>();

	ComebackEventInfo()
	{
	}

	private ComebackEventInfo(JSONObject jobj)
	{
		if(jobj == null)
			return;

		if(D.L) Debug.Log("ComebackEventInfo jobj = " + jobj.ToString());

		m_dtEnd = UnityUtil.GetLeftTimeDate(jobj["left_time"].safeInt);
		TimeSpan ts = m_dtEnd - DateTime.Now;
		// Rounded up, so 1.2 days left shows 2 and 0.3 days shows 1, while an end time already
		// past gives zero or less.
		m_iRemainDay = Mathf.CeilToInt((float)ts.TotalDays);
		
		m_iCheckDay = jobj["target_day"].safeInt;

		if(m_dicReward == null)
			m_dicReward = new Dictionary<int, RewardInfo>();
		else
			m_dicReward.Clear();
		
		foreach(JSONObject jReward in jobj["reward_list"].list)
		{
			if(D.L) Debug.Log("jReward = " + jReward);

			int iDay = jReward["day"].safeInt;
			bool bReceived = jReward["is_received"].safeBool;
			string strItemId = jReward["item_id"].safeStr;
			int iItemCnt = jReward["item_count"].safeInt;

			RewardInfo rewardInfo = new RewardInfo(iDay, strItemId, iItemCnt, bReceived);
			// Keyed by day, so two entries with the same day make Dictionary.Add throw and stop
			// the parse.
			m_dicReward.Add(iDay, rewardInfo);
		}
	}

	public static bool IsExist()
	{
		return s_instance == null ? false : true;
	}

	public static void Clear()
	{
		if(s_instance != null)
		{
			s_instance.m_dicReward.Clear();
			s_instance = null;
		}
	}

	public static void CreateInfo(JSONObject jobj)
	{
		s_instance = new ComebackEventInfo(jobj);
	}

	static void DestroyInfo()
	{
		if(s_instance != null)
			s_instance = null;
	}

	public static PopupComebackEventCamera SafeShow()
	{
		if(s_instance == null)
		{
			if(D.L) Debug.LogError("Instance null");

			return null;
		}

		if(UnityScene.LastSceneName != "FirstScene" ||
			CheckNotLookBack() == true)
			return null;

		return s_instance.Show();
	}

	public
	static bool CheckNotLookBack()
	{
		string fe = UserInfo.GetFirstEnter(KeyDoNotLookBack);

		// The stored flag is the same DateTime.Today text written by the popup's checkbox, so it
		// only matches on the day it was set.
		string strToday = DateTime.Today.ToString();

		if(fe != null && fe.CompareTo(strToday) == 0)
			return true;

		return false;
	}

	PopupComebackEventCamera Show()
	{
		if(m_dicReward.Count == 0 ||
			m_dicReward.ContainsKey(m_iCheckDay) == false)
		{
			if(D.L) Debug.LogError("Data error. Notfound key = " + m_iCheckDay);

			return null;
		}

		PopupComebackEventCamera popupEvent = PopupComebackEventCamera.Instantiate();
		// Passing DestroyInfo as the hide callback releases the shared instance once the popup is
		// closed.
		if(popupEvent.Init(m_iRemainDay, m_iCheckDay, m_dtEnd, m_dicReward) == true)
			popupEvent.Show(() => DestroyInfo());
		else
			UnityEngine.Object.Destroy(popupEvent.gameObject);

		return popupEvent;
	}
}
