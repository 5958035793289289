// The gateway stand-in's login and sync apis.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		private void FishingReqLogin(Call c)
		{
			c.res["max_energy"] = 30;
			c.res["energy_left_time"] = 0;
			c.res["dailyquest_reset_left_time"] = 86400;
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
