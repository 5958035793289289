// The gateway stand-in's main title apis: the notices it holds, the login's event fields, the rewards of
// the quests, and the daily and weekly missions.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		public const int RETURN_FAIL_ALREADY = -4;
		public const int RETURN_FAIL_NOT_DONE = -5;

		partial class User
		{
			// the notices this user was sent, the quests rewarded (quest id, when), the fish landed (for the
			// missions: the catch's reward counts them)
			public int notices_sent = 0;
			public Dictionary<string, DateTime> quests_rewarded = new Dictionary<string, DateTime>();
			public int catches = 0;
			// the weekly missions whose reward was taken (by type)
			public List<int> weekly_received = new List<int>();
			public DateTime created = DateTime.Now;
		}

		// The notices this server holds: title, message.
		private static readonly string[,] s_notices =
		{
			{ "#Notice_Title_01", "#Notice_Msg_01" },
			{ "#Notice_Title_02", "#Notice_Msg_02" },
		};

		// The weekly missions this server runs: type (WeeklyMissionType), goal, reward item, its count, tooltip.
		private static readonly object[][] s_weekly_missions =
		{
			new object[] { 1, 1, GOLD_ID, 100, "#WEEKLY_MISSION_TOOLTIP_1" },     // attend
			new object[] { 8, 3, GOLD_ID, 300, "#WEEKLY_MISSION_TOOLTIP_8" },     // daily quests
			new object[] { 18, 10, GOLD_ID, 500, "#WEEKLY_MISSION_TOOLTIP_18" },  // normal fish
		};

		private const string GOLD_ID = "Ie_9998_01";
		private const string CASH_ID = "Ie_9999_01";

		/// <summary>
		/// The login's event fields as this server runs them (the comeback event is Login_Events'); from
		/// level 5 the weekly mission event, or the daily mission event for the levels its table covers.
		/// </summary>
		// A landed fish counts for the missions.
		private void Caught_Title(Call c)
		{
			c.user.catches++;
		}

		private void Login_Title(Call c)
		{
			int level = Level(c.user.exp);
			bool daily = DailyMissionRow(level) != null;
			c.res["daily_mission_event"] = daily;
			c.res["weekly_mission_event_off"] = daily;
		}

		/// <summary>
		/// The daily quests rewarded today are complete in the sync's quest state.
		/// </summary>
		private void SyncLive_Title(Call c)
		{
			JsonObject questcomplete = c.res["questcomplete"] as JsonObject;
			foreach (KeyValuePair<string, DateTime> rewarded in c.user.quests_rewarded)
			{
				JsonObject row = Row("QuestData", "m1", rewarded.Key);
				int slot = row != null ? (int)Num(row, "m2") - 10 : 0;
				if (questcomplete != null && slot >= 1 && slot <= 3 && rewarded.Value.Date == DateTime.Today)
				{
					questcomplete["daily_" + slot] = (int)(DateTime.Now - rewarded.Value).TotalSeconds;
				}
			}
		}

		private void FishingReqEventReward(Call c)
		{
			User user = c.user;
			string id = Str(c.req, "event_id");
			int cash_price = (int)Num(c.req, "cash_price");
			JsonObject quest = Row("QuestData", "m1", id);
			// an id that is no quest's: an event seen (a tutorial's step) is recorded, and the other
			// areas' rewards are paid (EventReward_Achievements, ...)
			if (quest == null) { c.res["insert_event"] = true; Each("EventReward_", c); return; }
			if (user.quests_rewarded.ContainsKey(id) && (Num(quest, "m2") < 10 || user.quests_rewarded[id].Date == DateTime.Today))
			{
				c.code = RETURN_FAIL_ALREADY;
				c.message = "already rewarded";
				return;
			}
			if (cash_price > user.cash)
			{
				c.code = RETURN_FAIL_NOT_ENOUGH_CASH;
				c.message = "not enough cash";
				return;
			}
			// the quest's reward: its exp, gold, shells (cash) and its first reward item
			int add_exp = (int)Num(quest, "m5"), add_gold = (int)Num(quest, "m6"), add_cash = (int)Num(quest, "m7");
			user.cash -= cash_price;
			user.exp += add_exp;
			user.gold += add_gold;
			user.cash += add_cash;
			user.quests_rewarded[id] = DateTime.Now;
			c.res["change_user"] = true;
			c.res["add_exp"] = add_exp;
			c.res["add_gold"] = add_gold;
			c.res["add_cash"] = add_cash;
			c.res["change_quest"] = Num(quest, "m2") < 10;
			string[] items = Str(quest, "m8").Split(',', StringSplitOptions.RemoveEmptyEntries);
			string[] counts = Str(quest, "m9").Split(',', StringSplitOptions.RemoveEmptyEntries);
			if (items.Length == 0) return;
			// an item the user holds already is counted up (update_item), another is new (new_item)
			bool held = user.items.Exists(i => i.id == items[0].Trim());
			c.res[held ? "update_item" : "new_item"] = Give(user, items[0].Trim(), counts.Length > 0 ? int.Parse(counts[0].Trim()) : 1);
		}

		/// <summary>
		/// The weekly missions with the user's progress this week: days attended, daily quests
		/// rewarded, fish landed; and whether each reward was taken.
		/// </summary>
		private void FishingReqWeeklyMission(Call c)
		{
			Notices(c);
			c.res["weekly_mission_info"] = WeeklyInfo(c.user);
		}

		// The reward of the first finished weekly mission not yet taken (mission_index -1), or of the one named.
		private void FishingReqWeeklyMissionReward(Call c)
		{
			User user = c.user;
			Notices(c);
			int index = (int)Num(c.req, "mission_index");
			for (int i = 0; i < s_weekly_missions.Length; i++)
			{
				object[] m = s_weekly_missions[i];
				int type = (int)m[0];
				if (index >= 0 && index != i + 1 || user.weekly_received.Contains(type) || WeeklyValue(user, type) < (int)m[1]) continue;
				user.weekly_received.Add(type);
				int count = (int)m[3];
				c.res["add_gold"] = (string)m[2] == GOLD_ID ? count : 0;
				c.res["add_cash"] = (string)m[2] == CASH_ID ? count : 0;
				c.res["add_energy"] = 0;
				if ((string)m[2] == GOLD_ID) user.gold += count;
				else if ((string)m[2] == CASH_ID) user.cash += count;
				else c.res["reward_item_list"] = new JsonArray(Give(user, (string)m[2], count));
				c.res["energy_left_time"] = 0;
				c.res["weekly_mission_info"] = WeeklyInfo(user);
				return;
			}
			c.code = RETURN_FAIL_NOT_DONE;
			c.message = "no finished mission";
		}

		/// <summary>
		/// The daily mission event (seven days from the user's first day in it): its day, the level it
		/// was entered at, each day's progress (fish landed), the days paid.
		/// </summary>
		private void FishingReqDailyMission(Call c)
		{
			Notices(c);
			c.res["daily_mission_info"] = DailyInfo(c.user);
		}

		// The notices not yet sent to the user go out with the title's event answers (the missions'), one
		// an answer, as the answer's common data notice; each once.
		private void Notices(Call c)
		{
			if (c.user.notices_sent >= s_notices.GetLength(0)) return;
			JsonObject notice = new JsonObject();
			notice["title"] = s_notices[c.user.notices_sent, 0];
			notice["msg"] = s_notices[c.user.notices_sent, 1];
			notice["btn"] = string.Empty;
			c.user.notices_sent++;
			JsonObject common = new JsonObject();
			common["notice"] = notice;
			c.res["common_data"] = common;
		}

		private JsonObject WeeklyInfo(User user)
		{
			JsonObject info = new JsonObject();
			DateTime now = DateTime.Now;
			DateTime next = now.Date.AddDays(((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7 == 0 ? 7 : ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7);
			// as the client reads a time (UnityUtil.GetLeftTimeDate): seconds since it, negative ahead
			info["remain_left"] = -(int)(next - now).TotalSeconds;
			JsonArray list = new JsonArray();
			for (int i = 0; i < s_weekly_missions.Length; i++)
			{
				object[] m = s_weekly_missions[i];
				int type = (int)m[0], max = (int)m[1];
				JsonObject mission = new JsonObject();
				mission["id"] = i + 1;
				mission["type"] = type;
				mission["value"] = Math.Min(max, WeeklyValue(user, type));
				mission["max"] = max;
				mission["reward"] = user.weekly_received.Contains(type) ? 1 : 0;
				mission["item_id"] = (string)m[2];
				mission["item_count"] = (int)m[3];
				mission["tooltip"] = (string)m[4];
				list.Add(mission);
			}
			info["mission_list"] = list;
			return info;
		}

		private static int WeeklyValue(User user, int type)
		{
			switch (type)
			{
			case 1: return 1;
			case 8:
				{
					int n = 0;
					DateTime monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
					foreach (KeyValuePair<string, DateTime> q in user.quests_rewarded)
					{
						if (q.Key.StartsWith("dq_") && q.Value >= monday) n++;
					}
					return n;
				}
			case 18: return user.catches;
			}
			return 0;
		}

		private JsonObject DailyInfo(User user)
		{
			List<JsonObject> missions = DailyMissions(user);
			JsonObject info = new JsonObject();
			int day = DailyDay(user);
			// one mission a day: the mission of today is the day's
			info["success_cnt"] = Math.Min(day, missions.Count);
			info["data_version"] = "1";
			info["day"] = day;
			info["level"] = Level(user.exp);
			for (int d = 1; d <= 7; d++)
			{
				info["value_" + d] = d <= missions.Count && d <= day ? DailyValue(user, d, missions) : 0;
				info["reward_" + d] = user.daily_rewarded.Contains(d);
			}
			info["remain_end"] = (int)(user.created.Date.AddDays(7) - DateTime.Now).TotalSeconds;
			info["remain_next_day"] = (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds;
			return info;
		}

		private static int DailyDay(User user)
		{
			return Math.Min(7, (DateTime.Today - user.created.Date).Days + 1);
		}

		// A day's progress: the fish landed.
		private static int DailyValue(User user, int day, List<JsonObject> missions)
		{
			return user.catches;
		}

		// The missions (DailyMissionEventInfoData1 rows) of the daily mission row for the user's level.
		private List<JsonObject> DailyMissions(User user)
		{
			List<JsonObject> list = new List<JsonObject>();
			JsonObject row = DailyMissionRow(Level(user.exp));
			if (row == null) return list;
			foreach (JsonNode n in (Data()["DailyMissionEventInfoData1"] as JsonArray) ?? new JsonArray())
			{
				if (n is JsonObject && Num((JsonObject)n, "m1") == Num(row, "m1")) list.Add((JsonObject)n);
			}
			return list;
		}

		private JsonObject DailyMissionRow(int level)
		{
			foreach (JsonNode n in (Data()["DailyMissionEventData1"] as JsonArray) ?? new JsonArray())
			{
				JsonObject row = n as JsonObject;
				if (row != null && level >= Num(row, "m2") && level <= Num(row, "m3")) return row;
			}
			return null;
		}

		// The level of an exp (LevelData: m1 level, m5 the exp it starts at).
		private int Level(int exp)
		{
			int level = 1;
			foreach (JsonNode n in (Data()["LevelData"] as JsonArray) ?? new JsonArray())
			{
				JsonObject row = n as JsonObject;
				if (row != null && exp >= Num(row, "m5") && Num(row, "m1") > level) level = (int)Num(row, "m1");
			}
			return level;
		}

		// An item given to the user (added to what it holds of that id), as the answers carry it.
		private JsonObject Give(User user, string id, int count)
		{
			Item item = user.items.Find(i => i.id == id);
			if (item == null)
			{
				item = new Item { uid = m_next_item_uid++, id = id };
				user.items.Add(item);
			}
			item.count += count;
			JsonObject j = new JsonObject();
			j["uid"] = item.uid;
			j["id"] = item.id;
			j["count"] = item.count;
			j["attr"] = item.attr;
			j["upgrade"] = item.upgrade;
			return j;
		}

		private JsonObject Row(string table, string key, string value)
		{
			foreach (JsonNode n in (Data()[table] as JsonArray) ?? new JsonArray())
			{
				if (n is JsonObject && Str((JsonObject)n, key) == value) return (JsonObject)n;
			}
			return null;
		}

		// The game data (nu/data.json), as the patch server hands it out.
		private JsonObject Data()
		{
			if (m_game_data == null) m_game_data = JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(m_data, "nu", "data.json"))) as JsonObject;
			return m_game_data;
		}
		private JsonObject m_game_data;
	}
}
