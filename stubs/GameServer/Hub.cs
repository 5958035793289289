// Stand-in for the sign-in hub's service (under /hub/ on the gateway's HTTP port): the members signed in
// on each device and the devices' guests, the hub users it knows (the other users the game server keeps and the members), and
// the friend requests between them. The device's side (its guest, its member) is the game's desktop
// form, EvneRenDesktop, which asks this service for what only the service knows.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class Hub
	{
		class Member
		{
			public long uid;
			public string id;
			public string name;
		}

		private readonly object m_lock = new object();
		private readonly Gateway m_gateway;
		// did of the device -> the member signed in on it
		private Dictionary<string, Member> m_members = new Dictionary<string, Member>();
		// did of the device -> its guest's uid
		private Dictionary<string, long> m_guests = new Dictionary<string, long>();

		public Hub(Gateway gateway)
		{
			m_gateway = gateway;
		}

		/// <summary>
		/// The hub uid of the member signed in on the device did, 0 for a guest.
		/// </summary>
		public long MemberUID(string did)
		{
			lock (m_lock)
			{
				Member m;
				return m_members.TryGetValue(did, out m) ? m.uid : 0;
			}
		}

		/// <summary>
		/// The hub uid of the guest of the device did, 0 when the hub does not know it.
		/// </summary>
		public long GuestUID(string did)
		{
			lock (m_lock)
			{
				long uid;
				return m_guests.TryGetValue(did, out uid) ? uid : 0;
			}
		}

		/// <summary>
		/// One hub request (its name, the JSON the device sends): the answer's fields beside error_code.
		/// </summary>
		public string Handle(string request, string body)
		{
			JsonObject jreq = JsonNode.Parse(body) as JsonObject ?? new JsonObject();
			JsonObject res = new JsonObject();
			res["error_code"] = 0;
			lock (m_lock)
			{
				Console.WriteLine("hub: " + request);
				string did = Str(jreq, "did");
				switch (request)
				{
				case "auth":
					m_members[did] = new Member { uid = Long(jreq, "uid"), id = Str(jreq, "id"), name = Str(jreq, "name") };
					break;
				case "guest":
					m_guests[did] = Long(jreq, "guest_uid");
					break;
				case "users":
					JsonArray list = new JsonArray();
					foreach (JsonNode n in jreq["uid_list"] as JsonArray ?? new JsonArray())
					{
						JsonObject user = User(long.Parse(n.ToString()));
						if (user != null) list.Add(user);
					}
					res["user_list"] = list;
					break;
				case "friends/request":
				case "friends/reject_request":
					long friend_uid = Long(jreq, request == "friends/request" ? "friend_uid" : "uid");
					if (MemberUID(did) == 0 || User(friend_uid) == null)
					{
						res["error_code"] = 1404;
						break;
					}
					// the hub friends follow the game's: a request is friends once the game has them so
					if (request == "friends/request") res["request_result"] = m_gateway.FriendState(did, friend_uid) == 1;
					break;
				default:
					res["error_code"] = 1404;
					break;
				}
			}
			m_gateway.Save();
			return res.ToJsonString();
		}

		// A hub user it knows by uid: a member signed in here or one of the other users the server keeps.
		private JsonObject User(long uid)
		{
			foreach (Member m in m_members.Values)
			{
				if (m.uid == uid) return UserJson(uid, m.id, m.name, string.Empty);
			}
			foreach (JsonNode n in m_gateway.OtherUsers())
			{
				JsonObject o = (JsonObject)n;
				if (Long(o, "hub_uid") == uid) return UserJson(uid, Str(o, "hub_id"), Str(o, "name"), Str(o, "country"));
			}
			return null;
		}

		private static JsonObject UserJson(long uid, string id, string name, string country)
		{
			JsonObject j = new JsonObject();
			j["uid"] = uid;
			j["id"] = id;
			j["name"] = name;
			j["picture"] = string.Empty;
			j["country"] = country;
			return j;
		}

		private static string Str(JsonObject j, string key)
		{
			JsonNode n = j[key];
			return n == null ? string.Empty : n.GetValueKind() == System.Text.Json.JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
		}

		private static long Long(JsonObject j, string key)
		{
			long v;
			return long.TryParse(Str(j, key), out v) ? v : 0;
		}
	}
}
