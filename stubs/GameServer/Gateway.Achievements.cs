// The gateway stand-in's achievement apis.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		public const int RETURN_FAIL_NOT_EXISTS = -3;
		public const int RETURN_FAIL_ALREADY_EXISTS = -4;

		partial class User
		{
			// the achievements whose reward the user has taken
			public List<string> achievements = new List<string>();
		}

		// The device's achievements done: those whose reward the user has taken.
		private void SyncDevice_Achievements(Call c)
		{
			JsonArray list = new JsonArray();
			foreach (string id in c.user.achievements)
			{
				JsonObject achievement = new JsonObject();
				achievement["id"] = id;
				achievement["left"] = 0;
				list.Add(achievement);
			}
			c.res["achievement_list"] = list;
		}

		/// <summary>
		/// A reward taken (FishingReqEventReward, for an id that is no quest's): for an achievement of the game data (AchievementData, m1 its id, m6 its
		/// reward item, m7 the count), the reward in gold or cash goes to the user once, and the
		/// achievement is kept as done. Other ids are not this area's.
		/// </summary>
		private void EventReward_Achievements(Call c)
		{
			string id = Str(c.req, "event_id");
			JsonObject achievement = Row("AchievementData", "m1", id);
			if (achievement == null) return;
			// an achievement's reward is no event seen
			c.res.Remove("insert_event");
			if (c.user.achievements.Contains(id))
			{
				c.code = RETURN_FAIL_ALREADY_EXISTS;
				c.message = "reward already taken";
				return;
			}
			c.user.achievements.Add(id);
			string reward = Str(achievement, "m6");
			int count = (int)Num(achievement, "m7");
			int add_gold = reward == "Ie_9998_01" ? count : 0;
			int add_cash = reward == "Ie_9999_01" ? count : 0;
			c.user.gold += add_gold;
			c.user.cash += add_cash;
			c.res["add_gold"] = add_gold;
			c.res["add_cash"] = add_cash;
			c.res["change_user"] = true;
			c.res["insert_achievement"] = true;
		}
	}
}
