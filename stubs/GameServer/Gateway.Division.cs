// The gateway stand-in's division league apis: one season from the server's start (an hour to apply,
// ten minutes of matching, a day of fishing, a day of results), the user's application, and the
// ranking of the user (by the target fish caught) among the other users the server keeps.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		// The season's target fish, as the rule shows them (DivisionRulePanel1), and the points a catch of each makes.
		private static readonly string[] s_division_fish = { "Fi_0006_01", "Fi_0094_03", "Fi_0038_02", "Fi_0045_01" };
		private readonly DateTimeOffset m_season_start = DateTimeOffset.UtcNow;

		partial class User
		{
			public bool division_apply;
			public bool division_auto_apply;
			public int division_point;
		}

		private static readonly double[] s_season_ends = { 3600, 3600 + 600, 3600 + 600 + 86400, 3600 + 600 + 2 * 86400 };

		// The state the season started then is in now: 0 apply, 1 matching, 2 fishing, 3 results.
		private static int SeasonState(DateTimeOffset start)
		{
			double now = (DateTimeOffset.UtcNow - start).TotalSeconds;
			int state = 0;
			while (state < 3 && now >= s_season_ends[state]) state++;
			return state;
		}

		// Seconds to the end of each state of the season, and the state it is in now.
		private JsonObject SeasonTime(long uid, DateTimeOffset start)
		{
			double[] ends = s_season_ends;
			double now = (DateTimeOffset.UtcNow - start).TotalSeconds;
			int state = SeasonState(start);
			JsonObject time = new JsonObject();
			time["state"] = state;
			time["division_uid"] = uid;
			// as the client reads a time (UnityUtil.GetLeftTimeDate): seconds since it, negative ahead
			time["time_apply_end"] = (int)(now - ends[0]);
			time["time_match_end"] = (int)(now - ends[1]);
			time["time_doing_end"] = (int)(now - ends[2]);
			time["time_result_end"] = (int)(now - ends[3]);
			return time;
		}

		private long SeasonUid() { return m_season_start.ToUnixTimeSeconds(); }

		// A row of the ranking.
		private static JsonObject RankRow(long user_uid, string hub_id, long hub_uid, int level, int tier, int point, int rank)
		{
			JsonObject row = new JsonObject();
			row["hub_id"] = hub_id;
			row["hub_uid"] = hub_uid;
			row["user_uid"] = user_uid;
			row["level"] = level;
			row["tier"] = tier;
			row["tier_point"] = point;
			row["point"] = point;
			row["rank"] = rank;
			return row;
		}

		// The ranking of the season: the other users and the user, by points; the user's own row.
		private JsonArray Ranking(User user, out JsonObject my_rank)
		{
			List<JsonObject> rows = new List<JsonObject>();
			foreach (JsonNode node in (Others()["users"] as JsonArray) ?? new JsonArray())
			{
				JsonObject other = node as JsonObject;
				if (other == null) continue;
				rows.Add(RankRow((long)Num(other, "user_uid"), Str(other, "hub_id"), (long)Num(other, "hub_uid"), (int)Num(other, "level"), 1, (int)Num(other, "division_point"), 0));
			}
			my_rank = RankRow(user.user_uid, string.Empty, 0, Level(user.exp), 1, user.division_point, 0);
			rows.Add(my_rank);
			rows.Sort((a, b) => b["point"].GetValue<int>().CompareTo(a["point"].GetValue<int>()));
			JsonArray list = new JsonArray();
			for (int i = 0; i < rows.Count; i++)
			{
				rows[i]["rank"] = i + 1;
				if (rows[i] != my_rank) list.Add(rows[i]);
			}
			my_rank = (JsonObject)my_rank.DeepClone();
			return list;
		}

		// The world map's answer carries the season too (PhpManager.UserBuffWorldMap.cs reads division_base), so that the
		// contest's fishing, which shows the division, finds it.
		private void WorldMapEnter_Division(Call c)
		{
			FishingReqDivisionUpdate(c);
		}

		private void FishingReqDivisionUpdate(Call c)
		{
			JsonObject division_base = new JsonObject();
			JsonObject show = new JsonObject();
			show["new_match"] = false;
			show["result"] = false;
			division_base["show"] = show;
			JsonObject time = new JsonObject();
			time["cur"] = SeasonTime(SeasonUid(), m_season_start);
			time["next"] = SeasonTime(SeasonUid() + 1, m_season_start.AddSeconds(3600 + 600 + 2 * 86400));
			division_base["time"] = time;
			JsonObject juser = new JsonObject();
			juser["tier"] = 1;
			juser["tier_point"] = c.user.division_point;
			juser["group"] = 1;
			division_base["user"] = juser;
			JsonObject apply = new JsonObject();
			apply["auto_state"] = c.user.division_auto_apply;
			apply["manual_state"] = c.user.division_apply;
			division_base["apply"] = apply;
			JsonObject my_rank;
			JsonObject total_rank = new JsonObject();
			total_rank["rank_list"] = Ranking(c.user, out my_rank);
			total_rank["my_rank"] = my_rank;
			division_base["total_rank"] = total_rank;
			division_base["target_fish"] = new JsonArray();
			division_base["has_reward"] = false;
			c.res["division_base"] = division_base;
		}

		// An application (or its cancel) is taken while the season takes them.
		private void FishingReqDivisionApply(Call c)
		{
			if (SeasonState(m_season_start) != 0)
			{
				c.code = -1;
				c.message = "the season takes no application now";
				return;
			}
			c.user.division_apply = Str(c.req, "apply") == "true";
			c.user.division_auto_apply = Str(c.req, "auto_apply") == "true";
			c.res["apply"] = c.user.division_apply;
			c.res["is_apply_auto"] = c.user.division_auto_apply;
		}

		private void FishingReqDivisionRankList(Call c)
		{
			JsonObject my_rank;
			c.res["division_uid"] = SeasonUid();
			c.res["end_time"] = (int)(s_season_ends[2] - (DateTimeOffset.UtcNow - m_season_start).TotalSeconds);
			c.res["rank_list"] = Ranking(c.user, out my_rank);
			c.res["my_rank"] = my_rank;
		}

		// The rewards of the season: by rank (gold and pearl flour for the first three) and by tier.
		private void FishingReqDivisionRewardList(Call c)
		{
			JsonArray rank_rewards = new JsonArray();
			string[] ranks = { "1", "2", "3" };
			for (int i = 0; i < ranks.Length; i++)
			{
				JsonObject reward = new JsonObject();
				reward["rank"] = ranks[i];
				reward["list"] = new JsonArray(Reward("Ie_9998_01", 300 - i * 100), Reward("Ie_9993_01", 30 - i * 10));
				rank_rewards.Add(reward);
			}
			c.res["rank_reward_list"] = rank_rewards;
			JsonObject tier_reward = new JsonObject();
			tier_reward["tier"] = 1;
			tier_reward["list"] = new JsonArray(Reward("Ie_9998_01", 1));
			c.res["tier_reward_list"] = new JsonArray(tier_reward);
		}

		// A catch of a target fish by an applied user makes its points.
		private void Caught_Division(Call c)
		{
			if ((c.user.division_apply || c.user.division_auto_apply) && Array.IndexOf(s_division_fish, Str(c.req, "fish_id")) >= 0) c.user.division_point += 10;
		}

		private static JsonObject Reward(string id, int count)
		{
			JsonObject item = new JsonObject();
			item["id"] = id;
			item["count"] = count;
			return item;
		}
	}
}
