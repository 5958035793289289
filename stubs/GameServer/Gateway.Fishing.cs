// The gateway stand-in's fishing apis.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		/// <summary>
		/// A bite on the map cast into: one of the fish the game data places on it (MapFishData),
		/// drawn at random, with a length drawn between the row's least and greatest size.
		/// </summary>
		private void FishingReqFish(Call c)
		{
			JsonObject jreq = c.req, res = c.res;
			string map_id = Str(jreq, "map_id");
			List<JsonObject> rows = new List<JsonObject>();
			JsonObject table = JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(m_data, "nu", "data.json"))) as JsonObject;
			foreach (JsonNode row in (table["MapFishData"] as JsonArray) ?? new JsonArray())
			{
				if (row is JsonObject && Str((JsonObject)row, "m2") == map_id) rows.Add((JsonObject)row);
			}
			if (rows.Count == 0)
			{
				c.code = RETURN_FAIL_NO_FISH;
				c.message = "no fish on map " + map_id;
				return;
			}
			JsonObject fish = rows[m_random.Next(rows.Count)];
			double min = Num(fish, "m5");
			double len = min + (Num(fish, "m6") - min) * m_random.NextDouble();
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
	}
}
