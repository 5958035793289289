// The gateway stand-in's skill practice apis: a round's record kept as the user's best of that practice,
// its rewards (the practice's design columns in its SkillPracticeData row of the game data) taken once.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		partial class User
		{
			// the best record of each practice (its skill type): the longest distance, the shortest time
			public Dictionary<int, float> practice_best = new Dictionary<int, float>();
			// the practice rewards taken ("1:bronze": the skill type and the reward's NPC)
			public List<string> practice_rewards = new List<string>();
		}

		// The design columns of a SkillPracticeData row, as the design table names them.
		private static readonly string[] s_practice_design = { "value_type", "gold_npc", "gold_value", "gold_reward_item", "gold_reward_count",
			"silver_npc", "silver_value", "silver_reward_item", "silver_reward_count", "bronze_npc", "bronze_value", "bronze_reward_item", "bronze_reward_count" };

		/// <summary>
		/// The practices' records (the user's best of each practice played) and their design table
		/// (one row a SkillPracticeData type: its NPCs, their values, the reward items and counts, the
		/// value type: 1 a distance, 2 a time).
		/// </summary>
		private void FishingReqSkillPractice(Call c)
		{
			JsonArray records = new JsonArray(), table = new JsonArray();
			foreach (int type in c.user.practice_best.Keys) records.Add(PracticeRecord(c.user, type));
			foreach (JsonNode row in Table("SkillPracticeData"))
			{
				JsonObject design = new JsonObject();
				design["skill_type"] = row["m1"].DeepClone();
				foreach (string key in s_practice_design) design[key] = row[key]?.DeepClone();
				table.Add(design);
			}
			c.res["skill_practice_list"] = records;
			c.res["design_table"] = table;
		}

		/// <summary>
		/// A practice round ended with its record: a record above 0 that beats the user's best of that
		/// practice (a longer distance; for the timed practices 2 and 4, a shorter time) becomes the best.
		/// The answer is the practice's record (PracticeRecord) and whether the best was overwritten.
		/// </summary>
		private void FishingReqSkillPracticeUpdate(Call c)
		{
			int type = (int)Num(c.req, "skill_type");
			float record = (float)Num(c.req, "record");
			float best;
			bool has_best = c.user.practice_best.TryGetValue(type, out best);
			bool timed = type == 2 || type == 4;
			bool overwrite = record > 0f && (!has_best || (timed ? record < best : record > best));
			if (overwrite) c.user.practice_best[type] = record;
			c.res["skill_practice"] = PracticeRecord(c.user, type);
			c.res["is_record_overwrite"] = overwrite;
		}

		/// <summary>
		/// A practice's reward (reward_type gold, silver or bronze) that is there to take (flag 0): its
		/// items given, and the record with the reward taken; else refused as not yet (-2).
		/// </summary>
		private void FishingReqSkillPracticeReward(Call c)
		{
			int type = (int)Num(c.req, "skill_type");
			string tier = Str(c.req, "reward_type");
			JsonNode flag = PracticeRecord(c.user, type)["reward_" + tier];
			if (flag == null || (int)flag != 0)
			{
				c.code = -2;
				c.message = "reward not to take";
				return;
			}
			JsonObject design = Row("SkillPracticeData", "m1", type.ToString());
			c.user.practice_rewards.Add(type + ":" + tier);
			c.res["reward_item_list"] = new JsonArray(Give(c.user, Str(design, tier + "_reward_item"), (int)Num(design, tier + "_reward_count")));
			c.res["skill_practice"] = PracticeRecord(c.user, type);
		}

		/// <summary>
		/// The user's record of a practice as the client reads it: the best (-1: none yet) and a flag for
		/// each reward: 1 taken, 0 to take (the best beats that NPC's value: a longer distance, a
		/// shorter time), -1 not reached.
		/// </summary>
		private JsonObject PracticeRecord(User user, int type)
		{
			float best;
			bool has_best = user.practice_best.TryGetValue(type, out best);
			JsonObject design = Row("SkillPracticeData", "m1", type.ToString());
			JsonObject practice = new JsonObject();
			practice["user_uid"] = user.user_uid;
			practice["skill_type"] = type;
			practice["record"] = has_best ? best : -1f;
			foreach (string tier in new[] { "gold", "silver", "bronze" })
			{
				bool beaten = has_best && design != null && (Num(design, "value_type") == 2 ? best < Num(design, tier + "_value") : best > Num(design, tier + "_value"));
				practice["reward_" + tier] = user.practice_rewards.Contains(type + ":" + tier) ? 1 : beaten ? 0 : -1;
			}
			return practice;
		}
	}
}
