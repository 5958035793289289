// The gateway stand-in's sign-in (a guest's play moved to a member) and friend apis. The friends are
// hub members: a guest has none; a member starts with the other users others.json marks as friends
// ("friend": 1) or as having asked to be ("friend": 3).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		public const int FRIEND = 1, FRIEND_SENT = 2, FRIEND_RECEIVED = 3;
		public const int MAX_DAY_ENERGY_SEND = 30;

		partial class User
		{
			public long hub_uid;
			// other's hub uid -> FRIEND, FRIEND_SENT or FRIEND_RECEIVED
			public Dictionary<long, int> friends;
			// friend's hub uid -> when a gift was last sent to them
			public Dictionary<long, DateTime> sent = new Dictionary<long, DateTime>();
			public int day_energy_send_count;
			// the ranking's points: each landed catch's fish_point
			public int point;
		}

		// The sign-in hub's stand-in, which knows the member signed in on each device.
		public Hub hub;

		public JsonArray OtherUsers()
		{
			return Others()["users"] as JsonArray ?? new JsonArray();
		}

		private JsonObject OtherUser(long hub_uid)
		{
			foreach (JsonNode n in OtherUsers())
			{
				if ((long)Num((JsonObject)n, "hub_uid") == hub_uid) return (JsonObject)n;
			}
			return null;
		}

		// The user's friends, once the hub tells it is a member's play.
		private Dictionary<long, int> Friends(Call c)
		{
			User user = c.user;
			if (user.friends == null)
			{
				long member = hub == null ? 0 : hub.MemberUID(Str(c.req, "sid"));
				if (member == 0) return new Dictionary<long, int>();
				user.hub_uid = member;
				user.friends = new Dictionary<long, int>();
				foreach (JsonNode n in OtherUsers())
				{
					int state = (int)Num((JsonObject)n, "friend");
					if (state == FRIEND || state == FRIEND_RECEIVED) user.friends[(long)Num((JsonObject)n, "hub_uid")] = state;
				}
			}
			return user.friends;
		}

		/// <summary>
		/// The hub's question: what the member signed in on the device did is to the hub user friend_uid.
		/// </summary>
		public int FriendState(string did, long friend_uid)
		{
			lock (m_lock)
			{
				User user;
				int state;
				if (!m_users.TryGetValue(did, out user) || user.friends == null || !user.friends.TryGetValue(friend_uid, out state)) return 0;
				return state;
			}
		}

		/// <summary>
		/// Guest to member: the guest's play becomes the member's (its gold, level and items stay).
		/// </summary>
		private void FishingReqGTP(Call c)
		{
			long candidate = (long)Num(c.req, "candidate_hub_uid");
			if (candidate == 0)
			{
				c.code = -1;
				c.message = "no member";
				return;
			}
			c.user.hub_uid = candidate;
			c.user.friends = null;
			c.res["cadidate_gold"] = c.user.gold;
			c.res["cadidate_cash"] = c.user.cash;
			c.res["cadidate_level"] = 1;
		}

		private void FishingReqFriendV4GetList(Call c)
		{
			JsonArray list = new JsonArray();
			foreach (KeyValuePair<long, int> friend in Friends(c))
			{
				JsonObject other = OtherUser(friend.Key);
				if (other == null) continue;
				JsonObject j = FriendJson(c.user, other);
				j["hub_uid"] = friend.Key;
				j["user_uid"] = (long)Num(other, "user_uid");
				j["level"] = (int)Num(other, "level");
				j["left_login"] = (int)Num(other, "login_ago");
				j["state"] = friend.Value;
				j["hub_id"] = Str(other, "hub_id");
				j["tier"] = (int)Num(other, "tier");
				list.Add(j);
			}
			c.res["need_sync"] = false;
			c.res["friend_list"] = list;
			c.res["day_energy_send_count"] = c.user.day_energy_send_count;
			// a remaining time the client takes off now: the next reset, at midnight, as a negative one
			c.res["left_reset_day_energy_send_count"] = -(int)(DateTime.Now.Date.AddDays(1) - DateTime.Now).TotalSeconds;
		}

		// What a friend row and an accept's answer share.
		private JsonObject FriendJson(User user, JsonObject other)
		{
			JsonObject j = new JsonObject();
			DateTime sent;
			long hub_uid = (long)Num(other, "hub_uid");
			j["left_send"] = user.sent.TryGetValue(hub_uid, out sent) ? (int)(DateTime.Now - sent).TotalSeconds : 7 * 86400;
			j["left_rental"] = 7 * 86400;
			j["point"] = (int)Num(other, "point");
			j["guild_name"] = Str(other, "guild_name");
			JsonObject pearl = new JsonObject();
			pearl["uid"] = 0;
			pearl["id"] = string.Empty;
			pearl["attr"] = string.Empty;
			pearl["grade"] = 0;
			j["main_pearl"] = pearl;
			return j;
		}

		/// <summary>
		/// Users to ask to be friends: the other users who are nothing yet to the member hub_uid.
		/// </summary>
		private void Simple_random_user(JsonObject jreq, JsonObject data)
		{
			long hub_uid = (long)Num(jreq, "hub_uid");
			Dictionary<long, int> friends = null;
			foreach (User user in m_users.Values)
			{
				if (user.hub_uid == hub_uid && user.friends != null) friends = user.friends;
			}
			JsonArray list = new JsonArray();
			foreach (JsonNode n in OtherUsers())
			{
				JsonObject other = (JsonObject)n;
				if (friends == null || friends.ContainsKey((long)Num(other, "hub_uid"))) continue;
				JsonObject j = new JsonObject();
				j["hub_uid"] = (long)Num(other, "hub_uid");
				j["level"] = (int)Num(other, "level");
				j["last_login"] = (int)Num(other, "login_ago");
				j["guild_name"] = Str(other, "guild_name");
				j["tier"] = (int)Num(other, "tier");
				list.Add(j);
			}
			data["list_random_user"] = list;
		}

		/// <summary>
		/// The point ranking's friends: each hub user asked for (friend_list) whom the server knows, with
		/// their points.
		/// </summary>
		private void Simple_point_ranking(JsonObject jreq, JsonObject data)
		{
			JsonArray list = new JsonArray();
			foreach (JsonNode n in jreq["friend_list"] as JsonArray ?? new JsonArray())
			{
				JsonObject other = OtherUser(long.Parse(n.ToString()));
				if (other == null) continue;
				JsonObject j = new JsonObject();
				j["hub_uid"] = (long)Num(other, "hub_uid");
				j["point"] = (int)Num(other, "point");
				list.Add(j);
			}
			data["list_point_rank_friend"] = list;
			// The world's ranking: the users kept (a member's play, or the guest the hub knows on the user's
			// device) and the other users, by their points; the asking user (user_uid) is ranked once a
			// catch has given it points.
			User me = null;
			List<JsonObject> world = new List<JsonObject>();
			foreach (KeyValuePair<string, User> kept in m_users)
			{
				if (kept.Value.user_uid == (long)Num(jreq, "user_uid")) me = kept.Value;
				if (kept.Value.point == 0) continue;
				long uid = kept.Value.hub_uid != 0 || hub == null ? kept.Value.hub_uid : hub.GuestUID(kept.Key);
				world.Add(PointRankRow(uid, Level(kept.Value.exp), kept.Value.point, kept.Value.guild != null ? kept.Value.guild.name : string.Empty, 1));
			}
			foreach (JsonNode n in OtherUsers())
			{
				JsonObject other = (JsonObject)n;
				world.Add(PointRankRow((long)Num(other, "hub_uid"), (int)Num(other, "level"), (int)Num(other, "point"), Str(other, "guild_name"), (int)Num(other, "tier")));
			}
			world.Sort((a, b) => ((int)b["point"]).CompareTo((int)a["point"]));
			data["list_point_rank"] = new JsonArray(world.ToArray());
			data["my_point"] = me != null ? me.point : 0;
			data["my_rank"] = me != null && me.point > 0 ? 1 + world.FindIndex(row => (int)row["point"] <= me.point) : 0;
		}

		private static JsonObject PointRankRow(long hub_uid, int level, int point, string guild_name, int tier)
		{
			JsonObject row = new JsonObject();
			row["hub_uid"] = hub_uid;
			row["level"] = level;
			row["point"] = point;
			row["guild_name"] = guild_name;
			row["tier"] = tier;
			return row;
		}

		// A landed catch adds its points (the bite's fish_point) to the user's.
		private void Caught_Ranking(Call c)
		{
			c.user.point += c.user.catch_point;
		}

		/// <summary>
		/// Another user's info (m1 their hub uid): the rod, reel and line they fish with, their tier and
		/// division points, from others.json.
		/// </summary>
		private void FishingReqUserEquipExtend(Call c)
		{
			JsonObject other = OtherUser((long)Num(c.req, "m1"));
			if (other == null)
			{
				c.code = -1;
				c.message = "no user";
				return;
			}
			c.res["m3"] = Str(other, "rod");
			c.res["m4"] = string.Empty;
			c.res["m5"] = (int)Num(other, "rod_upgrade");
			c.res["m8"] = Str(other, "reel");
			c.res["m9"] = string.Empty;
			c.res["m13"] = Str(other, "line");
			c.res["m14"] = string.Empty;
			c.res["m30"] = (int)Num(other, "tier");
			c.res["m31"] = (int)Num(other, "division_point");
		}

		private void FishingReqFriendV4Sync(Call c)
		{
		}

		/// <summary>
		/// A friend request to a hub user the server knows and who is no friend yet.
		/// </summary>
		private void FishingReqFriendV4Req(Call c)
		{
			long friend_uid = (long)Num(c.req, "friend_uid");
			Dictionary<long, int> friends = Friends(c);
			if (c.user.friends == null || OtherUser(friend_uid) == null || friends.ContainsKey(friend_uid))
			{
				c.code = -1;
				c.message = "no request";
				return;
			}
			friends[friend_uid] = FRIEND_SENT;
		}

		/// <summary>
		/// Accepts a request the user received: -4 when there is none (any more).
		/// </summary>
		private void FishingReqFriendV4Accept(Call c)
		{
			long friend_uid = (long)Num(c.req, "friend_uid");
			Dictionary<long, int> friends = Friends(c);
			int state;
			JsonObject other = OtherUser(friend_uid);
			if (other == null || !friends.TryGetValue(friend_uid, out state) || state != FRIEND_RECEIVED)
			{
				c.code = -4;
				c.message = "no request";
				return;
			}
			friends[friend_uid] = FRIEND;
			foreach (KeyValuePair<string, JsonNode> field in FriendJson(c.user, other)) c.res[field.Key] = field.Value.DeepClone();
		}

		/// <summary>
		/// Removes a friend, or a request sent or received.
		/// </summary>
		private void FishingReqFriendV4Del(Call c)
		{
			long friend_uid = (long)Num(c.req, "friend_uid");
			Friends(c).Remove(friend_uid);
			c.res["already_friend"] = false;
			c.res["left_send"] = 7 * 86400;
		}

		/// <summary>
		/// A gift to friends: one a friend a day, at most MAX_DAY_ENERGY_SEND a day.
		/// </summary>
		private void FishingReqFriendV4Send(Call c)
		{
			Dictionary<long, int> friends = Friends(c);
			JsonArray list = c.req["friend_uid_list"] as JsonArray ?? new JsonArray();
			foreach (JsonNode n in list)
			{
				long friend_uid = long.Parse(n.ToString());
				int state;
				DateTime sent;
				if (!friends.TryGetValue(friend_uid, out state) || state != FRIEND || (c.user.sent.TryGetValue(friend_uid, out sent) && sent.Date == DateTime.Now.Date) || c.user.day_energy_send_count >= MAX_DAY_ENERGY_SEND)
				{
					c.code = -1;
					c.message = "no gift";
					return;
				}
			}
			foreach (JsonNode n in list)
			{
				c.user.sent[long.Parse(n.ToString())] = DateTime.Now;
				c.user.day_energy_send_count++;
			}
			c.res["day_energy_send_count"] = c.user.day_energy_send_count;
		}
	}
}
