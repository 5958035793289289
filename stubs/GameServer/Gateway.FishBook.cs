// The gateway stand-in's fish book: each user's best catch of each fish, and the best records a fish's
// info asks for (top_fish_record): the user's own and the world's, of the users it keeps and the other
// users' records in others.json (fish_records).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		partial class User
		{
			// fish id -> the user's longest catch of it
			public Dictionary<string, FishRecord> best_fish = new Dictionary<string, FishRecord>();
		}

		class FishRecord
		{
			public double fish_len;
			public DateTime caught;
		}

		// A landed fish longer than the user's best of it is the new best.
		private void Caught_FishBook(Call c)
		{
			string fish_id = Str(c.req, "fish_id");
			double len = Num(c.req, "fish_len");
			FishRecord best;
			if (c.user.best_fish.TryGetValue(fish_id, out best) && best.fish_len >= len) return;
			c.user.best_fish[fish_id] = new FishRecord { fish_len = len, caught = DateTime.UtcNow };
		}

		// The device's records: each fish's best (left: seconds since its catch). The fish books'
		// rewards (fishbook_list) are none that this server keeps.
		private void SyncDevice_FishBook(Call c)
		{
			JsonArray records = new JsonArray();
			foreach (KeyValuePair<string, FishRecord> best in c.user.best_fish)
			{
				JsonObject record = new JsonObject();
				record["fish_id"] = best.Key;
				record["fish_len"] = best.Value.fish_len;
				record["left"] = (int)(DateTime.UtcNow - best.Value.caught).TotalSeconds;
				records.Add(record);
			}
			c.res["record_list"] = records;
			c.res["fishbook_list"] = new JsonArray();
		}

		/// <summary>
		/// A fish's best records: the asking user's (by hub_uid; is_record when it is longer than the
		/// best the client holds) and the world's, the longest of all users with its catcher.
		/// </summary>
		private void Simple_top_fish_record(JsonObject jreq, JsonObject data)
		{
			string fish_id = Str(jreq, "fish_id");
			long hub_uid = (long)Num(jreq, "hub_uid");
			double my_len = 0, world_len = 0;
			int my_ago = 0, world_ago = 0;
			long world_hub_uid = 0;
			foreach (KeyValuePair<string, User> kept in m_users)
			{
				FishRecord best;
				if (!kept.Value.best_fish.TryGetValue(fish_id, out best)) continue;
				// a member's play, or the guest the hub knows on the user's device
				long uid = kept.Value.hub_uid != 0 || hub == null ? kept.Value.hub_uid : hub.GuestUID(kept.Key);
				int ago = (int)(DateTime.UtcNow - best.caught).TotalSeconds;
				if (uid == hub_uid && best.fish_len > my_len)
				{
					my_len = best.fish_len;
					my_ago = ago;
				}
				if (best.fish_len > world_len)
				{
					world_len = best.fish_len;
					world_ago = ago;
					world_hub_uid = uid;
				}
			}
			foreach (JsonNode node in (Others()["fish_records"] as JsonArray) ?? new JsonArray())
			{
				JsonObject record = node as JsonObject;
				if (record == null || Str(record, "fish_id") != fish_id || Num(record, "fish_len") <= world_len) continue;
				world_len = Num(record, "fish_len");
				world_ago = (int)Num(record, "ago");
				world_hub_uid = (long)Num(record, "hub_uid");
			}
			data["fish_id"] = fish_id;
			data["mybest_fish_len"] = my_len;
			data["mybest_fish_left_time"] = my_ago;
			data["worldbest_hub_uid"] = world_hub_uid;
			data["worldbest_fish_len"] = world_len;
			data["worldbest_fish_left_time"] = world_ago;
			data["is_record"] = my_len > Num(jreq, "my_best_record");
		}
	}
}
