// Stand-in for the game's gateway server (gateway4.php): answers each api the game sends from the
// request and from what it keeps (the user that logged in, what it bought; Gateway.Keep.cs).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		public const int RETURN_SUCCESS = 100;
		public const int RETURN_FAIL_NOT_ENOUGH = 301;
		// The failure codes as the client's handlers read them (FishingResBuyCashItem.ReturnCode_Fail_*;
		// a fish request's -2 sends the player back to the world map).
		public const int RETURN_FAIL_NOT_ENOUGH_CASH = -2;
		public const int RETURN_FAIL_NOT_ENOUGH_GOLD = -3;
		public const int RETURN_FAIL_NO_FISH = -2;

		partial class Item
		{
			public long uid;
			public string id;
			public string attr = string.Empty;
			public int count;
			public int upgrade;
		}

		partial class User
		{
			public long user_uid;
			public int gold = 3000;
			public int cash = 0;
			public int exp = 0;
			public int energy = 30;
			public List<Item> items = new List<Item>();
		}

		private readonly object m_lock = new object();
		private Dictionary<string, User> m_users = new Dictionary<string, User>();
		private long m_next_user_uid = 1000;
		private long m_next_item_uid = 1;
		private int m_next_duid = 1;
		// One api call: the request, the user who sent it, the answer being filled and its result code.
		class Call
		{
			public User user;
			public JsonObject req;
			public JsonObject res;
			public int code;
			public string message;
		}

		private readonly string m_base_url;
		private readonly int m_chat_port;
		private readonly string m_data;
		// one seed, so that the same requests draw the same every run
		private readonly Random m_random = new Random(1);
		// A new user's starting exp and gold (GAME_START_EXP, GAME_START_GOLD): by default level 1 with 3,000 gold.
		private readonly int m_start_exp = Start("GAME_START_EXP", 0);
		private readonly int m_start_gold = Start("GAME_START_GOLD", 3000);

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
					Save();
					return env.Write(RETURN_SUCCESS, answer.ToJsonString(), key_dec);
				}
				int code = RETURN_SUCCESS;
				string message = string.Empty;
				JsonObject res = Game(api, jreq, ref code, ref message);
				Save();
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
			else if (api == "check_live")
			{
				// Live while the user it names (id3) is one this server keeps from a login.
				bool live = false;
				foreach (User user in m_users.Values) live |= user.user_uid.ToString() == Str(jreq, "id3");
				data["is_live"] = live;
				data["need_check"] = false;
				if (!live) data["error_msg"] = "The session has ended.";
			}
			else
			{
				// download_log, send_log, save_equip, ...: taken in; lists the client
				// asks for about other users are empty on a server with one user, unless an area
				// answers the api (a method Simple_<api>(request, data) in its file).
				data["list"] = new JsonArray();
				MethodInfo area = GetType().GetMethod("Simple_" + api, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(JsonObject), typeof(JsonObject) }, null);
				if (area != null) area.Invoke(this, new object[] { jreq, data });
			}
			return data;
		}

		/// <summary>
		/// The game apis (api = the request's class name). Each is answered by the method of this class
		/// named after it (in the partial file of its area: Gateway.Shop.cs, ...), which reads the request
		/// and the user it stores and fills the answer. Every answer then carries the user's stored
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
				user.exp = m_start_exp;
				user.gold = m_start_gold;
				m_users[sid] = user;
			}
			Call c = new Call { user = user, req = jreq, res = new JsonObject(), code = RETURN_SUCCESS, message = string.Empty };
			c.res["m1"] = RETURN_SUCCESS;
			MethodInfo handler = GetType().GetMethod(api, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(Call) }, null);
			if (handler != null) handler.Invoke(this, new object[] { c });
			JsonObject res = c.res;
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
			res["m1"] = c.code;
			code = c.code;
			message = c.message;
			return res;
		}

		/// <summary>
		/// Calls each method of this class whose name starts with prefix (in name order), so that the
		/// areas can each add their part to a shared answer (the login's, the sync's) in their own file.
		/// </summary>
		private void Each(string prefix, Call c)
		{
			List<MethodInfo> parts = new List<MethodInfo>();
			foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
			{
				if (m.Name.StartsWith(prefix) && m.GetParameters().Length == 1) parts.Add(m);
			}
			parts.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
			foreach (MethodInfo m in parts) m.Invoke(this, new object[] { c });
		}

		// The other users and guilds this server keeps beside the one who plays (others.json in the data folder).
		private JsonObject Others()
		{
			if (m_others == null) m_others = JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(m_data, "others.json"))) as JsonObject;
			return m_others;
		}
		private JsonObject m_others;

		private static int Start(string name, int fallback)
		{
			int v;
			return int.TryParse(Environment.GetEnvironmentVariable(name), out v) ? v : fallback;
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
