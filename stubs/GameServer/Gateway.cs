// Stand-in for the game's gateway server (gateway4.php): answers each api the game sends from the
// request and from what this run has stored (the user that logged in, what it bought).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class Gateway
	{
		public const int RETURN_SUCCESS = 100;
		public const int RETURN_FAIL_NOT_ENOUGH = 301;
		public const int RETURN_FAIL_NO_FISH = 302;

		class Item
		{
			public long uid;
			public string id;
			public string attr = string.Empty;
			public int count;
			public int upgrade;
		}

		class User
		{
			public long user_uid;
			public int gold = 3000;
			public int cash = 0;
			public int exp = 0;
			public int energy = 30;
			public List<Item> items = new List<Item>();
		}

		private readonly object m_lock = new object();
		private readonly Dictionary<string, User> m_users = new Dictionary<string, User>();
		private long m_next_user_uid = 1000;
		private long m_next_item_uid = 1;
		private int m_next_duid = 1;
		private readonly string m_base_url;
		private readonly int m_chat_port;
		private readonly string m_data;
		private readonly Random m_random = new Random();

		public Gateway(string base_url, int chat_port, string data)
		{
			m_base_url = base_url;
			m_chat_port = chat_port;
			m_data = data;
		}

		/// <summary>
		/// Opens the request envelope, answers its api and seals the answer the same way.
		/// </summary>
		public string Handle(string body)
		{
			Envelope env = Envelope.Read(body);
			if (env == null) return null;
			JsonObject jreq = JsonNode.Parse(env.json) as JsonObject;
			if (jreq == null) return null;
			string api = Str(jreq, "api");
			int key_dec = (int)Num(jreq, "key_dec");
			lock (m_lock)
			{
				Console.WriteLine("gateway: " + api);
				if (env.kind == Envelope.Kind.PacketSimple)
				{
					JsonObject answer = new JsonObject();
					answer["code"] = RETURN_SUCCESS;
					answer["data"] = Simple(api, jreq);
					return env.Write(RETURN_SUCCESS, answer.ToJsonString(), key_dec);
				}
				int code = RETURN_SUCCESS;
				string message = string.Empty;
				JsonObject res = Game(api, jreq, ref code, ref message);
				JsonObject result = new JsonObject();
				result["code"] = code;
				result["message"] = message;
				JsonObject seq = new JsonObject();
				seq["result"] = result;
				seq["res"] = res;
				seq["key_dec"] = key_dec;
				return env.Write(code, seq.ToJsonString(), key_dec);
			}
		}

		/// <summary>
		/// The simple (sessionless) apis: first_data tells the client where the patch server is
		/// and hands it a session; the logs and checks are taken in and acknowledged.
		/// </summary>
		private JsonObject Simple(string api, JsonObject jreq)
		{
			JsonObject data = new JsonObject();
			if (api == "first_data")
			{
				data["patch_version"] = "1";
				data["patch_url"] = m_base_url + "/patch/";
				data["nu_patch_url"] = m_base_url + "/patch/";
				data["nu_data_v"] = "1";
				data["nu_font_v"] = "1";
				data["bin_path_nu"] = "nu/";
				data["bin_path_font"] = "font/";
				data["img_url"] = m_base_url + "/patch/img/";
				data["store_url"] = string.Empty;
				data["duid"] = Str(jreq, "duid") + "_" + (m_next_duid++);
				data["dynamic_table_base64"] = Convert.ToBase64String(Envelope.DynamicTable);
				data["server_ts"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				data["live_interval"] = 60;
				data["max_hub_recv_friend"] = 10;
				data["replace_list"] = new JsonArray();
				data["chatword_list"] = new JsonArray();
				data["dynamic_font_scale"] = 1;
			}
			else
			{
				// download_log, send_log, check_live, save_equip, ...: taken in; lists the client
				// asks for about other users are empty on a server with one user.
				data["list"] = new JsonArray();
			}
			return data;
		}

		/// <summary>
		/// The game apis (api = the request's class name). Every answer carries the user's stored
		/// state, which is what the client reads back after a change.
		/// </summary>
		private JsonObject Game(string api, JsonObject jreq, ref int code, ref string message)
		{
			string sid = Str(jreq, "sid");
			User user;
			if (!m_users.TryGetValue(sid, out user))
			{
				user = new User();
				user.user_uid = m_next_user_uid++;
				m_users[sid] = user;
			}
			JsonObject res = new JsonObject();
			res["m1"] = RETURN_SUCCESS;
			if (api == "FishingReqBuyCashItem")
			{
				Buy(user, jreq, res, ref code, ref message);
			}
			else if (api == "FishingReqChatServerInfo")
			{
				res["m2"] = "127.0.0.1";
				res["m3"] = m_chat_port;
				res["m4"] = 1;
				res["m5"] = (int)(user.user_uid % 100000);
			}
			else if (api == "FishingReqLogin")
			{
				res["max_energy"] = 30;
				res["energy_left_time"] = 0;
				res["dailyquest_reset_left_time"] = 86400;
				res["slot_size"] = 50;
				res["socket_slot_size"] = 20;
				res["socket_slot_size_max"] = 100;
				res["tier"] = 1;
				res["new_mail"] = false;
			}
			else if (api == "FishingReqFish")
			{
				Bite(jreq, res, ref code, ref message);
			}
			else if (api == "FishingReqSyncLive")
			{
				// The user's quest completion: the daily quests reset with the day, no map quest is done.
				JsonObject questcomplete = new JsonObject();
				questcomplete["daily_1"] = 86400;
				questcomplete["daily_2"] = 86400;
				questcomplete["daily_3"] = 86400;
				res["questcomplete"] = questcomplete;
			}
			res["user_uid"] = user.user_uid;
			res["gold"] = user.gold;
			res["cash"] = user.cash;
			res["exp"] = user.exp;
			res["energy"] = user.energy;
			JsonArray list = new JsonArray();
			foreach (Item item in user.items)
			{
				JsonObject jitem = new JsonObject();
				jitem["item_uid"] = item.uid;
				jitem["item_id"] = item.id;
				jitem["item_attr"] = item.attr;
				jitem["item_count"] = item.count;
				jitem["item_upgrade"] = item.upgrade;
				list.Add(jitem);
			}
			res["item_list"] = list;
			res["m1"] = code;
			return res;
		}

		/// <summary>
		/// A buy with the game's own currency: the prices the client sends are taken from the
		/// stored gold and cash; with too little of either nothing changes.
		/// </summary>
		private void Buy(User user, JsonObject jreq, JsonObject res, ref int code, ref string message)
		{
			string action = Str(jreq, "action");
			int gold_price = (int)Num(jreq, "gold_price");
			int cash_price = (int)Num(jreq, "cash_price");
			res["action"] = action;
			if (gold_price < 0 || cash_price < 0 || user.gold < gold_price || user.cash < cash_price)
			{
				code = RETURN_FAIL_NOT_ENOUGH;
				message = "not enough";
				return;
			}
			user.gold -= gold_price;
			user.cash -= cash_price;
			res["gold_price"] = gold_price;   // what was charged, which the client shows taken off
			res["cash_price"] = cash_price;
			int add_energy = (int)Num(jreq, "add_energy");
			user.energy += add_energy;
			res["add_energy"] = add_energy;
			string item_id = Str(jreq, "item_id");
			if (item_id.Length == 0) return;
			int count = Math.Max(1, (int)Num(jreq, "item_count"));
			Item item = new Item();
			item.uid = m_next_item_uid++;
			item.id = item_id;
			item.attr = Str(jreq, "item_attr");
			item.count = count;
			user.items.Add(item);
			res["item_id"] = item.id;
			res["item_uid"] = item.uid;
			res["item_attr"] = item.attr;
			res["item_count"] = item.count;
			res["item_upgrade"] = item.upgrade;
			JsonObject jupdate = new JsonObject();
			jupdate["uid"] = item.uid;
			jupdate["id"] = item.id;
			jupdate["count"] = item.count;
			jupdate["attr"] = item.attr;
			jupdate["upgrade"] = item.upgrade;
			jupdate["action"] = "update";
			res["update_item_list"] = new JsonArray(jupdate);
		}

		/// <summary>
		/// A bite on the map cast into: one of the fish the game data places on it (MapFishData),
		/// drawn at random, with a length drawn between the row's least and greatest size.
		/// </summary>
		private void Bite(JsonObject jreq, JsonObject res, ref int code, ref string message)
		{
			string map_id = Str(jreq, "map_id");
			List<JsonObject> rows = new List<JsonObject>();
			JsonObject table = JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(m_data, "nu", "data.json"))) as JsonObject;
			foreach (JsonNode row in (table["MapFishData"] as JsonArray) ?? new JsonArray())
			{
				if (row is JsonObject && Str((JsonObject)row, "m2") == map_id) rows.Add((JsonObject)row);
			}
			if (rows.Count == 0)
			{
				code = RETURN_FAIL_NO_FISH;
				message = "no fish on map " + map_id;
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

		private static string Str(JsonObject j, string key)
		{
			JsonNode n = j[key];
			if (n == null) return string.Empty;
			return n.GetValueKind() == System.Text.Json.JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
		}

		private static double Num(JsonObject j, string key)
		{
			JsonNode n = j[key];
			if (n == null) return 0;
			double v;
			if (n.GetValueKind() == System.Text.Json.JsonValueKind.Number) return n.GetValue<double>();
			return double.TryParse(Str(j, key), out v) ? v : 0;
		}
	}
}
