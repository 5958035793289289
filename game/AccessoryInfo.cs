/*
 * Tracks the accessory stat tutorials through first-enter records in UserInfo, keyed by event ID,
 * and reports them to the server. The query methods treat a missing record as a tutorial still to
 * show. The send methods post a FishingReqEventReward through PhpManager. Only when the reply is
 * not a failure do they append the event ID to UserInfo and call the caller's delegate, so later
 * queries count that tutorial as done.
 */
using System;
using System.Linq;

public class AccessoryInfo
{
	public delegate void DelegateSendAfter();

	private const string FirstEventID = "EV_TUT_STAT_0";

	private static string[] ARR_TUT_EVENT_ID = new string[5]
	{
		"EV_TUT_STAT_0",
		"EV_TUT_STAT_1",
		"EV_TUT_STAT_2",
		"EV_TUT_STAT_3",
		"EV_TUT_STAT_4"
	};

	private const string EventIDBT = "EV_TUT_STAT_1";

	private const string EventIDCT = "EV_TUT_STAT_2";

	private const string EventIDHT = "EV_TUT_STAT_3";

	private const string EventIDST = "EV_TUT_STAT_4";

	public const string NORMAL_TUTORIAL = "#Accessory_Tut_Upgrade";

	public static bool IsFirstTut()
	{
		// True only when none of the five event IDs has a record; Any stops at the first recorded
		// ID.
		return !ARR_TUT_EVENT_ID.Any((string EventId) => UserInfo.GetFirstEnter(EventId) != null);
	}

	public static bool IsExistTut()
	{
		// Casts 1 through 4 to StatType and returns true at the first of those whose event has no
		// record; the first event ID is not checked here.
		for (int i = 1; i < 5; i++)
		{
			Season2StatusUser.StatType statType = (Season2StatusUser.StatType)i;
			if (UserInfo.GetFirstEnter(GetEventID(statType)) == null)
			{
				return true;
			}
		}
		return false;
	}

	public static bool IsExistTut(Season2StatusUser.StatType StatType)
	{
		return UserInfo.GetFirstEnter(GetEventID(StatType)) == null;
	}

	/// <summary>
	/// Any other stat type falls through the switch and gives null.
	/// </summary>
	private static string GetEventID(Season2StatusUser.StatType StatType)
	{
		string result = null;
		switch (StatType)
		{
		case Season2StatusUser.StatType.CriticalChance:
			result = "EV_TUT_STAT_2";
			break;
		case Season2StatusUser.StatType.CriticalDamage:
			result = "EV_TUT_STAT_1";
			break;
		case Season2StatusUser.StatType.HitRate:
			result = "EV_TUT_STAT_3";
			break;
		case Season2StatusUser.StatType.Stamina:
			result = "EV_TUT_STAT_4";
			break;
		}
		return result;
	}

	public static void SendFirstEvent(DelegateSendAfter OnSendAfter)
	{
		DelegateSendAfter delegateSendAfter = OnSendAfter;
		FishingReqEventReward fishingReqEventReward = new FishingReqEventReward();
		fishingReqEventReward.m_strEventID = "EV_TUT_STAT_0";
		PhpManager.Instance.SendRequest(fishingReqEventReward, delegate(FishingResEventReward Res)
		{
			// On failure the delegate is never called: return codes -3 and -4 are only logged, and
			// any other failure shows the protocol error popup.
			if (Res.IsReturnFail)
			{
				if (Res.IsReturn(-3))
				{
					UnityEngine.Debug.Log("Request fail!");
				}
				else if (Res.IsReturn(-4))
				{
					UnityEngine.Debug.Log("Request AlreadyExists!");
				}
				else
				{
					PopupCamera.ShowProtocolErrorMsg(Res);
				}
			}
			else
			{
				// The ID is recorded before the delegate runs, so the callback already sees this
				// tutorial as done.
				UserInfo.Instance.AppendFirstEnter(fishingReqEventReward.m_strEventID);
				delegateSendAfter();
			}
		});
	}

	public static void SendEvent(Season2StatusUser.StatType StatType, DelegateSendAfter OnSendAfter)
	{
		DelegateSendAfter delegateSendAfter = OnSendAfter;
		FishingReqEventReward fishingReqEventReward = new FishingReqEventReward();
		// The ID comes from GetEventID, so only the four stat types it maps produce an event ID.
		fishingReqEventReward.m_strEventID = GetEventID(StatType);
		PhpManager.Instance.SendRequest(fishingReqEventReward, delegate(FishingResEventReward Res)
		{
			if (Res.IsReturnFail)
			{
				if (Res.IsReturn(-3))
				{
					UnityEngine.Debug.Log("Request fail!");
				}
				else if (Res.IsReturn(-4))
				{
					UnityEngine.Debug.Log("Request AlreadyExists!");
				}
				else
				{
					PopupCamera.ShowProtocolErrorMsg(Res);
				}
			}
			else
			{
				UserInfo.Instance.AppendFirstEnter(fishingReqEventReward.m_strEventID);
				delegateSendAfter();
			}
		});
	}
}
