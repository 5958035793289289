// The gateway stand-in's login and sync apis.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		partial class User
		{
			// the day of the user's daily quests (from midnight; its date is the login's dailyquest_reset_date14)
			public DateTime dailyquest_day;
		}

		private void FishingReqLogin(Call c)
		{
			c.res["max_energy"] = 30;
			c.res["energy_left_time"] = 0;
			// the daily quests' day: the user's, until it is over, then today; the login tells its end as a
			// time since (ahead: negative), as UnityUtil.GetLeftTimeDate reads it, and its date
			if (DateTime.Now >= c.user.dailyquest_day.AddDays(1)) c.user.dailyquest_day = DateTime.Today;
			c.res["dailyquest_reset_left_time"] = -(int)(c.user.dailyquest_day.AddDays(1) - DateTime.Now).TotalSeconds;
			c.res["dailyquest_reset_date14"] = c.user.dailyquest_day.ToString("yyyyMMddHHmmss");
			c.res["slot_size"] = 50;
			c.res["socket_slot_size"] = 20;
			c.res["socket_slot_size_max"] = 100;
			c.res["tier"] = 1;
			c.res["new_mail"] = false;
			// each area adds its part of the login answer in its own file (Login_Events, ...)
			Each("Login_", c);
		}

		private void FishingReqSyncLive(Call c)
		{
			// The user's quest completion: the daily quests reset with the day, no map quest is done.
			JsonObject questcomplete = new JsonObject();
			questcomplete["daily_1"] = 86400;
			questcomplete["daily_2"] = 86400;
			questcomplete["daily_3"] = 86400;
			c.res["questcomplete"] = questcomplete;
			// each area adds its part of the sync answer in its own file (SyncLive_Aquarium, ...)
			Each("SyncLive_", c);
		}

		private void FishingReqWorldMapEnter(Call c)
		{
			// each area adds its part of the world map's answer in its own file (WorldMapEnter_Division, ...)
			Each("WorldMapEnter_", c);
		}
	}
}
