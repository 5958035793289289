// The gateway stand-in's fishing apis.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		// The answer that sends the player from the fishing scene back to the world map.
		public const int RETURN_FAIL_GO_WORLD = -2;

		partial class User
		{
			// A new user keeps one aquarium, the main one, to keep fish in.
			public List<Aquarium> aquariums = new List<Aquarium> { new Aquarium { aqua_id = "Aq_0001_01", aqua_upgrade = 1 } };
			public string main_aqua_id = "Aq_0001_01";
			// The bite last answered (FishingReqFish), paid once by FishingReqFishReward2.
			public string catch_fish_id;
			public int catch_gold;
			public int catch_exp;
			public int catch_point;
			public double catch_len;
		}

		class Aquarium
		{
			public string aqua_id;
			public int aqua_upgrade;
			public List<long> fish_uids = new List<long>();
		}

		private void Login_Fishing(Call c)
		{
			c.res["main_aqua_id"] = c.user.main_aqua_id;
		}

		private void SyncLive_Fishing(Call c)
		{
			JsonArray list = new JsonArray();
			foreach (Aquarium aqua in c.user.aquariums)
			{
				JsonObject jaqua = new JsonObject();
				jaqua["aqua_id"] = aqua.aqua_id;
				jaqua["aqua_upgrade"] = aqua.aqua_upgrade;
				list.Add(jaqua);
			}
			c.res["aquarium_list"] = list;
		}

		// The rows of a game data table.
		private JsonArray Table(string name)
		{
			return (Data()[name] as JsonArray) ?? new JsonArray();
		}

		/// <summary>
		/// A bite on the map cast into: one of the fish the game data places on it (MapFishData),
		/// drawn at random, with a length drawn between the row's least and greatest size.
		/// </summary>
		private void FishingReqFish(Call c)
		{
			JsonObject jreq = c.req, res = c.res;
			string map_id = Str(jreq, "map_id");
			List<JsonObject> rows = new List<JsonObject>();
			foreach (JsonNode row in Table("MapFishData"))
			{
				if (row is JsonObject && Str((JsonObject)row, "m2") == map_id) rows.Add((JsonObject)row);
			}
			if (rows.Count == 0)
			{
				c.code = RETURN_FAIL_NO_FISH;
				c.message = "no fish on map " + map_id;
				return;
			}
			// the cast spends the map's casting energy
			JsonObject map = Row("MapData", "m2", map_id);
			int energy = map != null ? (int)Num(map, "m10") : 0;
			if (c.user.energy < energy)
			{
				c.code = RETURN_FAIL_GO_WORLD;
				c.message = "Not enough energy";
				return;
			}
			c.user.energy -= energy;
			// each area's part of the cast (the shop's: the equipped gear's wear)
			Each("Cast_", c);
			JsonObject fish = rows[m_random.Next(rows.Count)];
			double min = Num(fish, "m5");
			double len = min + (Num(fish, "m6") - min) * m_random.NextDouble();
			// The catch pays the fish's gold (FishData) for a fish of the map's greatest size, less
			// for a smaller one, and as much experience; its points are its length in centimetres.
			JsonObject fish_data = Row("FishData", "m2", Str(fish, "m3"));
			double share = Num(fish, "m6") > 0 ? len / Num(fish, "m6") : 1;
			c.user.catch_fish_id = Str(fish, "m3");
			c.user.catch_len = len;
			c.user.catch_gold = Math.Max(1, (int)Math.Round((fish_data != null ? Num(fish_data, "m16") : 0) * share));
			c.user.catch_exp = c.user.catch_gold;
			res["fish_gold"] = c.user.catch_gold;
			res["fish_exp"] = c.user.catch_exp;
			c.user.catch_point = (int)Math.Round(len * 100);
			res["fish_point"] = c.user.catch_point;
			res["fish_id"] = Str(fish, "m3");
			res["fish_len"] = len;
			res["fish_len_for_hp"] = len;
			res["fish_grade"] = 1;
			res["night"] = Str(jreq, "night") == "true";
			// The fight's numbers for a user with no accessory: every attack hits, none is critical,
			// and the fish's attack uses the player's stamina up in a minute; the fish neither dodges
			// nor defends.
			JsonObject user_status = new JsonObject();
			user_status["hit_rate"] = 1.0;
			user_status["stamina"] = 60.0;
			user_status["critical_chance"] = 0.0;
			user_status["critical_damage"] = 0.0;
			res["user_status_value"] = user_status;
			JsonObject fish_status = new JsonObject();
			fish_status["attack"] = 1.0;
			fish_status["dodge"] = 0.0;
			fish_status["defense"] = 0.0;
			fish_status["critical_dodge"] = 0.0;
			res["fish_status_value"] = fish_status;
		}

		/// <summary>
		/// The catch landed: the bite last answered is paid (gold and experience), once; kept in the
		/// aquarium named, it takes a place there while one is free.
		/// </summary>
		private void FishingReqFishReward2(Call c)
		{
			User user = c.user;
			JsonObject jreq = c.req, res = c.res;
			if (user.catch_fish_id == null || user.catch_fish_id != Str(jreq, "fish_id"))
			{
				c.code = RETURN_FAIL_NO_FISH;
				c.message = "no fish to reward";
				return;
			}
			user.gold += user.catch_gold;
			user.exp += user.catch_exp;
			res["add_gold"] = user.catch_gold;
			res["add_exp"] = user.catch_exp;
			user.catch_fish_id = null;
			// each area counts the catch its own way (the division's points, the contest's best)
			Each("Caught_", c);
			string aqua_id = Str(jreq, "aqua_id");
			Aquarium aqua = user.aquariums.Find(a => a.aqua_id == aqua_id);
			JsonObject aqua_data = aqua != null ? Row("AquariumData", "m2", aqua.aqua_id) : null;
			if (aqua_data != null && aqua.fish_uids.Count < (int)Num(aqua_data, "m3"))
			{
				long uid = m_next_item_uid++;
				aqua.fish_uids.Add(uid);
				KeepAquaFish(c, aqua.aqua_id, uid, user.catch_gold);
				res["aquafish_uid"] = uid;
			}
		}
	}
}
