// The gateway stand-in's fishing battle apis: a battle is a relay with a friend (in game, level 16 or
// more) of the fish it names. The other users others.json gives a battle ("battle_state": 2 the
// friend's fish is the user's to catch, 3 caught and its reward to take; "battle_fish") start with it.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		public const int BATTLE_NONE = 0, BATTLE_WAITING = 1, BATTLE_BATTLE = 2, BATTLE_REWARD = 3;
		public const int BATTLE_LEVEL = 16;

		class Battle
		{
			public int state;
			public string fish_id;
			public int count;
		}

		partial class User
		{
			// friend's hub uid -> the battle with them
			public Dictionary<long, Battle> battles;
		}

		private Dictionary<long, Battle> Battles(Call c)
		{
			if (c.user.battles == null)
			{
				c.user.battles = new Dictionary<long, Battle>();
				foreach (KeyValuePair<long, int> friend in Friends(c))
				{
					JsonObject other = OtherUser(friend.Key);
					int state = other == null ? 0 : (int)Num(other, "battle_state");
					if (friend.Value != FRIEND || state == BATTLE_NONE || Num(other, "level") < BATTLE_LEVEL) continue;
					c.user.battles[friend.Key] = new Battle { state = state, fish_id = Str(other, "battle_fish"), count = 1 };
				}
			}
			return c.user.battles;
		}

		private void FishingReqBattleGet(Call c)
		{
			JsonArray list = new JsonArray();
			foreach (KeyValuePair<long, Battle> battle in Battles(c))
			{
				JsonObject j = new JsonObject();
				j["hub_uid"] = battle.Key;
				j["state"] = battle.Value.state;
				j["target_hubuid"] = battle.Value.state == BATTLE_BATTLE ? c.user.hub_uid : battle.Key;
				j["fish_id"] = battle.Value.fish_id;
				j["count"] = battle.Value.count;
				j["left_time"] = 600;
				list.Add(j);
			}
			c.res["battle_list"] = list;
			c.res["battle_log_list"] = new JsonArray();
			c.res["reuse_list"] = new JsonArray();
		}

		/// <summary>
		/// "refresh" tells the battle's state; "try" starts the user's catch of the battle's fish, of
		/// the length its BattleData row gives the relay's turn (-2 when there is none to catch).
		/// </summary>
		private void FishingReqBattleTry(Call c)
		{
			long friend = (long)Num(c.req, "m1");
			string action = Str(c.req, "m4");
			Battle battle;
			Battles(c).TryGetValue(friend, out battle);
			c.res["m5"] = battle == null ? BATTLE_NONE : battle.state;
			c.res["m2"] = battle == null ? string.Empty : battle.fish_id;
			c.res["m4"] = battle == null ? 0 : battle.count;
			c.res["m6"] = 0;
			c.res["m7"] = string.Empty;
			if (action != "try") return;
			if (battle == null || battle.state != BATTLE_BATTLE)
			{
				c.code = -2;
				c.message = "no battle fish";
				return;
			}
			// the fish grows with the relay: its BattleData base length and an increase a relay
			JsonObject row = Row("BattleData", "m2", battle.fish_id);
			c.res["m3"] = row == null ? 0f : (float)(Num(row, "m5") + Num(row, "m6") * battle.count);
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

		private void FishingReqBattleFighting(Call c)
		{
		}

		/// <summary>
		/// The end of the user's turn: "success" (the battle's fish landed in the fishing scene, or
		/// a caught battle's reward taken from the list) gives the reward of the battle fish (its
		/// BattleRewardData item, from the client's own table) and the battle goes back to the
		/// friend; "fail" and "giveup" end the turn with none.
		/// </summary>
		private void FishingReqBattleReward(Call c)
		{
			long friend = (long)Num(c.req, "friend_hubuid");
			string action = Str(c.req, "action");
			Battle battle;
			if (!Battles(c).TryGetValue(friend, out battle) || (battle.state != BATTLE_BATTLE && (action != "success" || battle.state != BATTLE_REWARD)))
			{
				c.code = -2;
				c.message = "no battle";
				return;
			}
			if (action == "success")
			{
				string reward = BattleReward(battle.fish_id);
				if (reward.Length > 0)
				{
					Item item = new Item();
					item.uid = m_next_item_uid++;
					item.id = reward;
					item.count = 1;
					c.user.items.Add(item);
					c.res["reward_item_id"] = reward;
					c.res["reward_item_count"] = 1;
				}
			}
			battle.state = BATTLE_WAITING;
			battle.count++;
			c.res["fish_id"] = battle.fish_id;
			c.res["target_hubuid"] = friend;
			c.res["count"] = battle.count;
			c.res["state"] = battle.state;
		}

		// The reward item of a battle fish: the BattleRewardData row of the game data the server hands out.
		private string BattleReward(string fish_id)
		{
			JsonObject data = Data();
			foreach (JsonNode n in data["BattleRewardData"] as JsonArray ?? new JsonArray())
			{
				if (Str((JsonObject)n, "m1") == fish_id) return Str((JsonObject)n, "m2");
			}
			return string.Empty;
		}
	}
}
