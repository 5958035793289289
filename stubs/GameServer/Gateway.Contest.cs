// The gateway stand-in's contests and dungeon: the contests held on the first page's contest spot (one
// running from the server's start for a day, the next the day after), their live ranking from the
// user's best catch and the other users, and the dungeon on the second page, open to users of its level.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		private const string CONTEST_MAP = "M_0001_04";
		private const string DUNGEON_MAP = "M_0002_05";
		private const int DUNGEON_LEVEL = 10;
		private const int CONTEST_LEVEL = 3;   // the contests are open from this level
		private const string CONTEST_RULE = "2";   // the running contest's rule: the longest fish (Localization.ContestRecord)

		partial class User
		{
			public float contest_best;   // the longest fish caught in the running contest
			public int dungeon_level = 1;   // the dungeon's turn the user plays
			public bool[] dungeon_got = new bool[3];   // the turn's target fish caught
			public List<int> dungeon_rewards = new List<int>();   // the turns whose reward is taken
		}

		// A contest on the contest spot, its times as seconds from now (positive ahead), as the login reads them.
		private JsonObject Contest(string id, string rule_id, double begin, double end)
		{
			double now = (DateTimeOffset.UtcNow - m_season_start).TotalSeconds;
			JsonObject contest = new JsonObject();
			contest["id"] = id;
			contest["time_begin"] = (int)(begin - now);
			contest["time_end"] = (int)(end - now);
			contest["map_id"] = CONTEST_MAP;
			contest["fish_id"] = "Fi_0001_01";
			contest["rule_id"] = rule_id;
			contest["cost_gold"] = 100;
			contest["cost_cash"] = 0;
			contest["level_min"] = CONTEST_LEVEL;
			contest["level_max"] = 99;
			contest["text_cash"] = string.Empty;
			contest["text_gold"] = "100";
			contest["event"] = string.Empty;
			return contest;
		}

		// The contests held on the spot: the one before the server's start (ended a day ago, its results kept
		// in others.json), the running one and the next one.
		private JsonArray Contests()
		{
			return new JsonArray(Contest("contest_0", CONTEST_RULE, -2 * 86400, -86400), Contest("contest_1", CONTEST_RULE, -60, 86400), Contest("contest_2", "1", 2 * 86400, 3 * 86400));
		}

		private void Login_Contest(Call c)
		{
			c.res["contest_list"] = Contests();
			// the dungeon: open to users of its level, all day
			JsonObject state = new JsonObject();
			state["map_id"] = DUNGEON_MAP;
			state["fish_state_1"] = c.user.dungeon_got[0];
			state["fish_state_2"] = c.user.dungeon_got[1];
			state["fish_state_3"] = c.user.dungeon_got[2];
			state["level"] = c.user.dungeon_level;
			state["is_open"] = Level(c.user.exp) >= DUNGEON_LEVEL;
			c.res["dungeon_user_state"] = new JsonArray(state);
			JsonObject time = new JsonObject();
			time["left_begin_time"] = 3600;
			time["left_end_time"] = -86400;
			time["event"] = string.Empty;
			c.res["dungeon_enter_time_list"] = new JsonArray(time);
			// the dungeon's level rewards taken ("lv_N")
			JsonObject reward = new JsonObject();
			reward["map_id"] = DUNGEON_MAP;
			foreach (JsonObject turn in DungeonTurns()) reward["lv_" + (int)Num(turn, "m3")] = c.user.dungeon_rewards.Contains((int)Num(turn, "m3"));
			c.res["dungeon_level_reward"] = new JsonArray(reward);
		}

		// The running contest's ranking: the other users' catches and the user's best, longest first.
		private void FishingReqGetContestLiveRanking(Call c)
		{
			List<JsonObject> rows = new List<JsonObject>();
			foreach (JsonNode node in (Others()["users"] as JsonArray) ?? new JsonArray())
			{
				JsonObject other = node as JsonObject;
				if (other == null) continue;
				rows.Add(ContestRow(Str(other, "hub_id"), (int)Num(other, "level"), (float)Num(other, "contest_best")));
			}
			JsonObject me = ContestRow(string.Empty, Level(c.user.exp), c.user.contest_best);
			rows.Add(me);
			rows.Sort((a, b) => b["value"].GetValue<float>().CompareTo(a["value"].GetValue<float>()));
			JsonArray list = new JsonArray();
			for (int i = 0; i < rows.Count; i++)
			{
				rows[i]["text"] = (i + 1).ToString();
				if (rows[i] != me) list.Add(rows[i]);
			}
			c.res["contest_rank_list"] = list;
			c.res["contest_rank_me"] = me;
		}

		// A contest's rewards by rank: gold for the first three, a lure for the rest.
		private void Simple_contest_reward_list(JsonObject jreq, JsonObject data)
		{
			JsonArray list = new JsonArray();
			string[] ranks = { "1", "2", "3", "4-" };
			for (int i = 0; i < ranks.Length; i++)
			{
				JsonObject reward = new JsonObject();
				reward["id"] = Str(jreq, "contest_id") + "_" + (i + 1);
				reward["item_id"] = i < 3 ? string.Empty : "Ba_0001_01";
				reward["item_count"] = i < 3 ? 0 : 1;
				reward["cash"] = 0;
				reward["gold"] = i < 3 ? 300 - i * 100 : 0;
				reward["text"] = ranks[i];
				list.Add(reward);
			}
			data["reward_list"] = list;
		}

		// A contest's ranking (the results tab and its ranking popup): the other users' results kept for it
		// and the user's best in the running one, highest first; a contest not begun has none yet.
		private void Simple_contest_ranking(JsonObject jreq, JsonObject data)
		{
			string id = Str(jreq, "contest_id");
			JsonObject contest = null;
			foreach (JsonNode node in Contests())
			{
				if (Str(node as JsonObject, "id") == id) contest = node as JsonObject;
			}
			if (contest == null || contest["time_begin"].GetValue<int>() > 0)
			{
				data["not_yet"] = true;
				return;
			}
			List<JsonObject> rows = new List<JsonObject>();
			foreach (JsonNode node in (Others()["contest_results"] as JsonArray) ?? new JsonArray())
			{
				JsonObject result = node as JsonObject;
				if (result == null || Str(result, "contest_id") != id) continue;
				foreach (JsonNode u in (Others()["users"] as JsonArray) ?? new JsonArray())
				{
					JsonObject other = u as JsonObject;
					if (other == null || Num(other, "hub_uid") != Num(result, "hub_uid")) continue;
					JsonObject row = ContestRow(Str(other, "hub_id"), (int)Num(other, "level"), (float)Num(result, "value"));
					row["hub_uid"] = (long)Num(other, "hub_uid");
					row["guild_name"] = Str(other, "guild_name");
					row["tier"] = (int)Num(other, "tier");
					rows.Add(row);
				}
			}
			// the user's own value (the user asking, by hub_uid): the best catch of the running contest
			float best = 0f;
			foreach (User user in m_users.Values)
			{
				if (user.hub_uid == (long)Num(jreq, "hub_uid") && id == "contest_1") best = user.contest_best;
			}
			JsonObject me = ContestRow(string.Empty, 0, best);
			rows.Add(me);
			rows.Sort((a, b) => b["value"].GetValue<float>().CompareTo(a["value"].GetValue<float>()));
			JsonArray list = new JsonArray();
			for (int i = 0; i < rows.Count; i++)
			{
				if (rows[i] == me)
				{
					data["contest_myrank"] = i + 1;
					data["contest_myvalue"] = me["value"].GetValue<float>();
					data["contest_myrank_text"] = (i + 1).ToString();
					continue;
				}
				rows[i]["rank"] = i + 1;
				rows[i]["rank_text"] = (i + 1).ToString();
				list.Add(rows[i]);
			}
			data["list_contest_rank"] = list;
		}

		private static JsonObject ContestRow(string hub_id, int level, float value)
		{
			JsonObject row = new JsonObject();
			row["value"] = value;
			row["hub_id"] = hub_id;
			row["level"] = level;
			return row;
		}

		// A catch on the contest spot while the contest runs counts by its length; the answer holds the ranking.
		private void Caught_Contest(Call c)
		{
			if (Str(c.req, "map_id") != CONTEST_MAP) return;
			c.user.contest_best = Math.Max(c.user.contest_best, (float)Num(c.req, "fish_len"));
			// the catch's answer carries the ranking it makes
			FishingReqGetContestLiveRanking(c);
		}

		// The dungeon's turns (DungeonTurnData rows of its map).
		private List<JsonObject> DungeonTurns()
		{
			List<JsonObject> turns = new List<JsonObject>();
			foreach (JsonNode node in Table("DungeonTurnData"))
			{
				if (node is JsonObject && Str((JsonObject)node, "m1") == DUNGEON_MAP) turns.Add((JsonObject)node);
			}
			return turns;
		}

		// A catch in the dungeon counts for the target fish of the user's turn (m4-m6); with all of them caught
		// the turn is cleared and the next one begins (the last one stays cleared).
		private void Caught_Dungeon(Call c)
		{
			if (Str(c.req, "map_id") != DUNGEON_MAP) return;
			JsonObject turn = DungeonTurns().Find(t => (int)Num(t, "m3") == c.user.dungeon_level);
			if (turn == null) return;
			bool cleared = true;
			for (int i = 0; i < 3; i++)
			{
				string fish = Str(turn, "m" + (4 + i));
				if (fish == Str(c.req, "fish_id")) c.user.dungeon_got[i] = true;
				cleared &= fish.Length <= 1 || c.user.dungeon_got[i];
			}
			if (cleared && DungeonTurns().Exists(t => (int)Num(t, "m3") == c.user.dungeon_level + 1))
			{
				c.user.dungeon_level++;
				c.user.dungeon_got = new bool[3];
			}
		}

		// A cleared turn's reward (its DungeonTurnData m8 item, m9 of them), once: the turns below the user's
		// one, or the user's own with all its fish caught.
		private void FishingReqDungeonLevelReward(Call c)
		{
			int level = (int)Num(c.req, "m2");
			JsonObject turn = Str(c.req, "m1") == DUNGEON_MAP ? DungeonTurns().Find(t => (int)Num(t, "m3") == level) : null;
			bool cleared = turn != null && (level < c.user.dungeon_level || (level == c.user.dungeon_level && Array.TrueForAll(new[] { 0, 1, 2 }, i => Str(turn, "m" + (4 + i)).Length <= 1 || c.user.dungeon_got[i])));
			if (!cleared || c.user.dungeon_rewards.Contains(level))
			{
				c.code = -1;
				c.message = turn == null ? "no turn " + level : cleared ? "reward taken" : "turn not cleared";
				return;
			}
			c.user.dungeon_rewards.Add(level);
			// the item reaches the bag as any answer's reward items do (PhpManager.Response.cs)
			c.res["reward_item_list"] = new JsonArray(Give(c.user, Str(turn, "m8"), (int)Num(turn, "m9")));
			c.res["m2"] = 0;   // the reward is the turn's item: no pearl flour added
		}

		// A cast in the dungeon: the fish of the user's turn (DungeonTurnData of the dungeon's map and the
		// user's dungeon level, its first fish), its length within its DungeonFishData row, the turn's energy
		// spent; the answer in the packet's numbered fields (FishingResDungeonTry).
		private void FishingReqDungeonTry(Call c)
		{
			string map_id = Str(c.req, "m1");
			JsonObject turn = null;
			foreach (JsonNode node in Table("DungeonTurnData"))
			{
				JsonObject row = node as JsonObject;
				if (row != null && Str(row, "m1") == map_id && (int)Num(row, "m3") == c.user.dungeon_level) turn = row;
			}
			JsonObject fish = turn != null ? Row("DungeonFishData", "m2", Str(turn, "m4")) : null;
			if (fish == null)
			{
				c.code = RETURN_FAIL_NO_FISH;
				c.message = "no fish in dungeon " + map_id;
				return;
			}
			int energy = (int)Num(turn, "m2");
			if (c.user.energy < energy)
			{
				c.code = RETURN_FAIL_GO_WORLD;
				c.message = "Not enough energy";
				return;
			}
			c.user.energy -= energy;
			double min = Num(fish, "m4");
			double len = min + (Num(fish, "m3") - min) * m_random.NextDouble();
			JsonObject fish_data = Row("FishData", "m2", Str(fish, "m2"));
			c.user.catch_fish_id = Str(fish, "m2");
			c.user.catch_gold = Math.Max(1, (int)Math.Round(fish_data != null ? Num(fish_data, "m16") : 0));
			c.user.catch_exp = c.user.catch_gold;
			c.res["m2"] = c.user.catch_fish_id;
			c.res["m3"] = Num(fish, "m6");
			c.res["m4"] = len;
			c.res["m5"] = c.user.catch_gold;
			c.res["m8"] = c.user.catch_exp;
			c.res["m11"] = (int)Math.Round(len * 100);
			c.res["m14"] = 1;
			c.res["m15"] = len;
			// the fight's numbers, as the map's bite answers them (read from any answer: PhpManager.Response.cs)
			JsonObject user_status = new JsonObject();
			user_status["hit_rate"] = 1.0;
			user_status["stamina"] = 60.0;
			user_status["critical_chance"] = 0.0;
			user_status["critical_damage"] = 0.0;
			c.res["user_status_value"] = user_status;
			JsonObject fish_status = new JsonObject();
			fish_status["attack"] = 1.0;
			fish_status["dodge"] = 0.0;
			fish_status["defense"] = 0.0;
			fish_status["critical_dodge"] = 0.0;
			c.res["fish_status_value"] = fish_status;
		}
	}
}
