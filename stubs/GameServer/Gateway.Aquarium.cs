// The gateway stand-in's aquarium apis: the fish the user keeps in its aquariums, their sale and
// move, and the main aquarium.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		public const int AQUA_FAIL_NO_FISH = -2;
		public const int AQUA_FAIL_FULL = -3;
		public const int AQUA_FAIL_NO_AQUA = -4;

		class AquaFish
		{
			public long aquafish_uid;
			public string aqua_id;
			public string fish_id;
			public double fish_len;
			public string map_id;
			public int fish_gold;
			public int fish_grade;
			public DateTime kept = DateTime.UtcNow;
			public DateTime moved = DateTime.UtcNow;
		}

		partial class User
		{
			// the fish kept in the aquariums, by the uid the catch reward gave them
			public List<AquaFish> aquafish = new List<AquaFish>();
		}

		/// <summary>
		/// A landed fish kept in an aquarium (the catch reward's aquafish_uid): what it is, as the
		/// reward request names it.
		/// </summary>
		private void KeepAquaFish(Call c, string aqua_id, long uid, int fish_gold)
		{
			c.user.aquafish.Add(new AquaFish
			{
				aquafish_uid = uid, aqua_id = aqua_id, fish_id = Str(c.req, "fish_id"), fish_len = Num(c.req, "fish_len"),
				map_id = Str(c.req, "map_id"), fish_gold = fish_gold, fish_grade = (int)Num(c.req, "fish_grade")
			});
		}

		private void SyncLive_Aquarium(Call c)
		{
			JsonArray list = new JsonArray();
			foreach (AquaFish fish in c.user.aquafish) list.Add(AquaFishJson(fish));
			c.res["aquafish_list"] = list;
		}

		private static JsonObject AquaFishJson(AquaFish fish)
		{
			JsonObject j = new JsonObject();
			j["aquafish_uid"] = fish.aquafish_uid;
			j["aqua_id"] = fish.aqua_id;
			j["fish_id"] = fish.fish_id;
			j["fish_len"] = fish.fish_len;
			j["map_id"] = fish.map_id;
			j["fish_gold"] = fish.fish_gold;
			j["fish_grade"] = fish.fish_grade;
			j["fish_aqua_time"] = (int)(DateTime.UtcNow - fish.kept).TotalSeconds;
			j["fish_move_time"] = (int)(DateTime.UtcNow - fish.moved).TotalSeconds;
			j["total_grow_time"] = 0;
			j["total_grow_gold"] = 0;
			return j;
		}

		/// <summary>
		/// Sells a kept fish for its gold: it leaves its aquarium and the gold is paid.
		/// </summary>
		private void FishingReqSellAquaFish2(Call c)
		{
			User user = c.user;
			long uid = (long)Num(c.req, "aquafish_uid");
			AquaFish fish = user.aquafish.Find(f => f.aquafish_uid == uid);
			if (fish == null)
			{
				c.code = AQUA_FAIL_NO_FISH;
				c.message = "no fish " + uid;
				return;
			}
			user.aquafish.Remove(fish);
			Aquarium aqua = user.aquariums.Find(a => a.aqua_id == fish.aqua_id);
			if (aqua != null) aqua.fish_uids.Remove(uid);
			user.gold += fish.fish_gold;
			c.res["add_gold"] = fish.fish_gold;
			c.res["add_cash"] = 0;
			c.res["sellfish_list"] = new JsonArray(uid);
			JsonObject log = new JsonObject();
			log["fish_id"] = fish.fish_id;
			log["gold"] = fish.fish_gold;
			log["cash"] = 0;
			c.res["log_list"] = new JsonArray(log);
		}

		/// <summary>
		/// Moves a kept fish to another of the user's aquariums while it has a free place.
		/// </summary>
		private void FishingReqMoveAquaFish2(Call c)
		{
			User user = c.user;
			long uid = (long)Num(c.req, "aquafish_uid");
			string aqua_id = Str(c.req, "aqua_id");
			AquaFish fish = user.aquafish.Find(f => f.aquafish_uid == uid);
			Aquarium to = user.aquariums.Find(a => a.aqua_id == aqua_id);
			if (fish == null)
			{
				c.code = AQUA_FAIL_NO_FISH;
				c.message = "no fish " + uid;
				return;
			}
			JsonObject data = to != null ? AquaRow(to.aqua_id, to.aqua_upgrade) : null;
			if (data == null)
			{
				c.code = AQUA_FAIL_NO_AQUA;
				c.message = "no aquarium " + aqua_id;
				return;
			}
			if (to.fish_uids.Count >= (int)Num(data, "m3"))
			{
				c.code = AQUA_FAIL_FULL;
				c.message = "aquarium full";
				return;
			}
			Aquarium from = user.aquariums.Find(a => a.aqua_id == fish.aqua_id);
			if (from != null) from.fish_uids.Remove(uid);
			to.fish_uids.Add(uid);
			fish.aqua_id = to.aqua_id;
			fish.moved = DateTime.UtcNow;
			c.res["aquafish_time_list"] = new JsonArray(AquaFishJson(fish));
		}

		// The game data's row of an aquarium at an upgrade: its id's first 8 characters and the upgrade.
		private JsonObject AquaRow(string aqua_id, int upgrade)
		{
			return aqua_id.Length < 8 ? null : Row("AquariumData", "m2", aqua_id.Substring(0, 8) + upgrade.ToString("00"));
		}

		/// <summary>
		/// A bought aquarium (BUY_AQUA) is kept from now on, one not kept yet; bought slots
		/// (BUY_AQUASLOT) raise a kept aquarium to its next upgrade, one the game data holds.
		/// </summary>
		private void Buy_Aquarium(Call c)
		{
			string action = Str(c.req, "action");
			if (action != "BUY_AQUA" && action != "BUY_AQUASLOT")
				return;
			string aqua_id = Str(c.req, "aqua_id");
			Aquarium aqua = c.user.aquariums.Find(a => a.aqua_id == aqua_id);
			int upgrade = action == "BUY_AQUA" ? 1 : (int)Num(c.req, "aqua_upgrade");
			JsonObject data = AquaRow(aqua_id, upgrade);
			if (data == null || (action == "BUY_AQUA" ? aqua != null : aqua == null || upgrade != aqua.aqua_upgrade + 1))
			{
				c.code = AQUA_FAIL_NO_AQUA;
				c.message = "no aquarium " + aqua_id + " to buy at upgrade " + upgrade;
				return;
			}
			if (aqua == null)
				c.user.aquariums.Add(aqua = new Aquarium { aqua_id = aqua_id });
			aqua.aqua_upgrade = upgrade;
			c.res["aqua_id"] = aqua_id;
			c.res["aqua_size"] = (int)Num(data, "m3");
		}

		/// <summary>
		/// The aquarium the user shows as its main one: one it keeps.
		/// </summary>
		private void FishingReqSetMainAqua(Call c)
		{
			string aqua_id = Str(c.req, "main_aqua_id");
			if (c.user.aquariums.Find(a => a.aqua_id == aqua_id) == null)
			{
				c.code = AQUA_FAIL_NO_AQUA;
				c.message = "no aquarium " + aqua_id;
				return;
			}
			c.user.main_aqua_id = aqua_id;
			c.res["main_aqua_id"] = aqua_id;
		}
	
		/// <summary>
		/// A visit to another user's aquarium (one the server keeps, by hub uid): its main aquarium and
		/// the fish kept there (the row's aquafish, if any).
		/// </summary>
		private void FishingReqVisitFriendAqua(Call c)
		{
			long hub_uid = (long)Num(c.req, "m1");
			JsonObject other = null;
			foreach (JsonNode n in (Others()["users"] as JsonArray) ?? new JsonArray())
			{
				if (n is JsonObject && (long)Num((JsonObject)n, "hub_uid") == hub_uid) other = (JsonObject)n;
			}
			if (other == null)
			{
				c.code = AQUA_FAIL_NO_AQUA;
				c.message = "no user " + hub_uid;
				return;
			}
			string main = Str(other, "main_aqua_id");
			c.res["m2"] = main.Length > 0 ? main : "Aq_0001_01";
			c.res["m3"] = string.Empty;
			c.res["m4"] = 0;
			JsonArray list = new JsonArray();
			foreach (JsonNode n in (other["aquafish"] as JsonArray) ?? new JsonArray()) list.Add(n.DeepClone());
			c.res["m5"] = list;
		}
	}
}
