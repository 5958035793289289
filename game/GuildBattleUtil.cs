/*
 * Base of GuildBattleData, providing shared helpers: new-event flags through GuildInfo, map IDs
 * for a world map, and rounding a time to ten minutes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuildBattleUtil {
	protected static void AddNewEvent(GuildInfo.eGUILD_NEW_TYPE eType)
	{
		GuildInfo.AddGuildNewEvent(eType, 0L, null);
	}

	protected static void RemoveNewEvent(GuildInfo.eGUILD_NEW_TYPE eType)
	{
		GuildInfo.RemoveGuildNewEvent(eType);
	}

	public List<string> MakeMapIdByWorldMapId(string strWorldMapId)
	{
		string strMapId = string.Empty;
		List<string> listMapId = new List<string>();

		for (int fishIndex = 1; fishIndex < 4; fishIndex++)
		{
			// Yields three IDs with two-digit suffixes, such as "W_01", "W_02" and "W_03" for "W".
			strMapId = string.Format("{0}_{1:D2}", strWorldMapId, fishIndex);
			listMapId.Add(strMapId);
		}

		return listMapId;
	}

	public static void GetUITime(DateTime date, out int iHour, out int iMin)
	{
		// Rounds to the nearest ten-minute mark, with ties going down. Examples: 14:35:00 gives
		// 14:30, 14:36 gives 14:40, and 23:56 gives 0:00.
		DateTime nowMinDate = new DateTime(date.Year, date.Month, date.Day, date.Hour, (date.Minute / 10) * 10, 0);
		DateTime nextMinDate = nowMinDate.AddSeconds(600);
		float fmodNow = Mathf.Abs((float)date.Subtract(nowMinDate).TotalSeconds);
		float fmodNext = Mathf.Abs((float)date.Subtract(nextMinDate).TotalSeconds);

		if (fmodNow > fmodNext)
		{
			iHour = nextMinDate.Hour;
			iMin = nextMinDate.Minute;
		}
		else
		{
			iHour = nowMinDate.Hour;
			iMin = nowMinDate.Minute;
		}
	}
}
