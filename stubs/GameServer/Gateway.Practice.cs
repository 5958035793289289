// The gateway stand-in's skill practice apis: a round's record kept as the user's best of that practice.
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
		}

		/// <summary>
		/// A practice round ended with its record: a record above 0 that beats the user's best of that
		/// practice (a longer distance; for the timed practices 2 and 4, a shorter time) becomes the best.
		/// The answer is the practice's best (-1: none yet) and whether it was overwritten; no reward
		/// tier is reached, as this server keeps no targets.
		/// </summary>
		private void FishingReqSkillPracticeUpdate(Call c)
		{
			int type = (int)Num(c.req, "skill_type");
			float record = (float)Num(c.req, "record");
			float best;
			bool has_best = c.user.practice_best.TryGetValue(type, out best);
			bool timed = type == 2 || type == 4;
			bool overwrite = record > 0f && (!has_best || (timed ? record < best : record > best));
			if (overwrite) c.user.practice_best[type] = best = record;
			JsonObject practice = new JsonObject();
			practice["user_uid"] = c.user.user_uid;
			practice["skill_type"] = type;
			practice["record"] = has_best || overwrite ? best : -1f;
			practice["reward_gold"] = -1;
			practice["reward_silver"] = -1;
			practice["reward_bronze"] = -1;
			c.res["skill_practice"] = practice;
			c.res["is_record_overwrite"] = overwrite;
		}
	}
}
