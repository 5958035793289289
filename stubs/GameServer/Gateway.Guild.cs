// The gateway stand-in's guild apis: the guilds it keeps (its own in others.json and those created),
// create, search, join, the guild's state and its board.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		// The member grades as the client reads them (GuildInfo.GRADE_*).
		public const int GUILD_GRADE_MASTER = 400;
		public const int GUILD_GRADE_NORMAL = 200;
		// The posts a member may write on the board a day (the command guild_max_board_write).
		public const int GUILD_MAX_BOARD_WRITE = 5;

		class GuildMember
		{
			public long hub_uid;
			public string hub_id = string.Empty;
			public int grade;
			public int level;
			// the member's teamwork points: its catches' in the guild's rounds
			public int point;
		}

		class GuildPost
		{
			public int rid;
			public long hub_uid;
			public string hub_id = string.Empty;
			public int grade;
			public int level;
			public string contents = string.Empty;
			public DateTime date;
		}

		class GuildBuff
		{
			public int id;
			public DateTime start;
			public DateTime end;
			public DateTime resume;
		}

		class Guild
		{
			public long uid;
			public string name = string.Empty;
			public string info = string.Empty;
			public string icon = string.Empty;
			public int lang;
			public int rule;
			public int zone;
			public bool is_private;
			public int join_free;
			public int level = 1;
			public long exp;
			public long gold;
			public int league = 100;
			public DateTime created = DateTime.Now;
			public List<GuildMember> members = new List<GuildMember>();
			public List<GuildPost> board = new List<GuildPost>();
			public List<GuildBuff> buffs = new List<GuildBuff>();
			// the teamwork chest: its level and the exp its catches gave on that level
			public int chest_level = 1;
			public int chest_exp;
		}

		partial class User
		{
			public Guild guild;
		}

		private List<Guild> m_guilds;
		private long m_next_guild_uid = 900001;
		private int m_next_board_rid = 1;

		// The guilds kept: the others' (others.json "guilds") and those created in this run.
		private List<Guild> Guilds()
		{
			if (m_guilds != null) return m_guilds;
			m_guilds = new List<Guild>();
			JsonArray rows = Others()["guilds"] as JsonArray;
			foreach (JsonNode n in rows ?? new JsonArray())
			{
				JsonObject row = (JsonObject)n;
				Guild g = new Guild();
				g.uid = (long)Num(row, "uid");
				g.name = Str(row, "name");
				g.info = Str(row, "info");
				g.icon = Str(row, "icon");
				g.lang = (int)Num(row, "lang");
				g.level = (int)Num(row, "level");
				g.exp = (long)Num(row, "exp");
				g.gold = (long)Num(row, "gold");
				g.league = (int)Num(row, "league");
				g.join_free = (int)Num(row, "join_free");
				g.created = DateTime.Now.AddSeconds(-Num(row, "created_ago"));
				g.members.Add(new GuildMember { hub_uid = (long)Num(row, "master_hub_uid"), hub_id = Str(row, "master_id"), grade = GUILD_GRADE_MASTER, level = (int)Num(row, "master_level") });
				m_guilds.Add(g);
			}
			return m_guilds;
		}

		// The player's hub uid: the device's guest, whose uid the hub makes from the device's id as the
		// hub's desktop form does (UnityUtil.MakeHubUID of SystemInfo.deviceUniqueIdentifier).
		private static long HubUID()
		{
			byte[] h = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
			string hub_id = Convert.ToHexString(h).ToLowerInvariant();
			byte[] array = System.Text.Encoding.UTF8.GetBytes(hub_id);
			long id = 300000000;
			id += hub_id.Length * 10000;
			for (int i = 0; i < array.Length; ++i)
			{
				id += i * 1000;
				id += array[i] * i;
			}
			return -id;
		}

		// A guild as GuildInfo.JSONtoGuild reads it (guild_data).
		private JsonObject GuildData(Guild g)
		{
			JsonObject j = new JsonObject();
			j["uid"] = g.uid;
			j["name"] = g.name;
			j["info"] = g.info;
			j["icon"] = g.icon;
			j["lang"] = g.lang;
			j["rule"] = g.rule;
			j["zone"] = g.zone;
			j["is_private"] = g.is_private;
			j["left_create"] = (int)(DateTime.Now - g.created).TotalSeconds;
			j["level"] = g.level;
			j["exp"] = g.exp;
			j["gold"] = g.gold;
			j["member_count"] = g.members.Count;
			j["league"] = g.league;
			j["join_free"] = g.join_free;
			JsonArray members = new JsonArray();
			foreach (GuildMember m in g.members)
			{
				JsonObject jm = new JsonObject();
				jm["hub_uid"] = m.hub_uid;
				jm["hub_id"] = m.hub_id;
				jm["grade"] = m.grade;
				jm["level"] = m.level;
				jm["left_login"] = 0;
				members.Add(jm);
			}
			j["member_list"] = members;
			// a buff's times as seconds ago (negative: to come), as GuildInfo.JSONtoGuildBuff reads them
			JsonArray buffs = new JsonArray();
			foreach (GuildBuff b in g.buffs)
			{
				JsonObject jb = new JsonObject();
				jb["buff_id"] = b.id;
				jb["left_time_start"] = (int)(DateTime.Now - b.start).TotalSeconds;
				jb["left_time_end"] = (int)(DateTime.Now - b.end).TotalSeconds;
				jb["left_time_resume"] = (int)(DateTime.Now - b.resume).TotalSeconds;
				buffs.Add(jb);
			}
			j["buff_list"] = buffs;
			return j;
		}

		// A guild as FishingGuild.Read reads it (a search's or a recommendation's row).
		private JsonObject GuildRow(Guild g)
		{
			JsonObject j = new JsonObject();
			j["m1"] = g.uid;
			j["m2"] = g.name;
			j["m3"] = g.info;
			j["m5"] = g.icon;
			j["m6"] = g.lang;
			j["m7"] = g.rule;
			j["m8"] = g.zone;
			j["m9"] = g.is_private;
			j["m11"] = g.created.ToString("yyyy-MM-dd");
			j["m12"] = g.level;
			j["m13"] = g.exp;
			j["m14"] = g.gold;
			j["m16"] = g.members.Count;
			JsonArray members = new JsonArray();
			foreach (GuildMember m in g.members)
			{
				JsonObject jm = new JsonObject();
				jm["m1"] = m.hub_uid;
				jm["m2"] = m.grade;
				jm["m4"] = m.hub_id;
				jm["m7"] = m.level;
				members.Add(jm);
			}
			j["m17"] = members;
			j["m28"] = g.league;
			j["m31"] = g.join_free;
			return j;
		}

		// The user's guild reaches the client by the command guild_update (uid 0: none).
		private void GuildUpdate(Call c)
		{
			JsonObject cmd = new JsonObject();
			cmd["cmd"] = "guild_update";
			cmd["guild_data"] = c.user.guild != null ? GuildData(c.user.guild) : new JsonObject { ["uid"] = 0 };
			JsonObject max = new JsonObject();
			max["cmd"] = "guild_max_board_write";
			max["count"] = GUILD_MAX_BOARD_WRITE;
			c.res["cmd_list"] = new JsonArray(cmd, max);
		}

		/// <summary>
		/// The user's guild (by the command), and the guilds recommended to one who has none.
		/// </summary>
		private void FishingReqGuildUpdate(Call c)
		{
			JsonArray recommend = new JsonArray();
			if (c.user.guild == null)
			{
				foreach (Guild g in Guilds())
				{
					if (!g.is_private) recommend.Add(GuildRow(g));
				}
			}
			c.res["m2"] = c.user.guild != null ? GuildRow(c.user.guild) : new JsonObject();
			c.res["m3"] = recommend;
			c.res["m4"] = new JsonArray();
			c.res["m5"] = new JsonArray();
			GuildUpdate(c);
		}

		/// <summary>
		/// A guild created for its price in gold (m1), the user its master; with too little gold the
		/// client's not-enough code.
		/// </summary>
		private void FishingReqGuildCreate(Call c)
		{
			int price = (int)Num(c.req, "m1");
			string name = Str(c.req, "m2");
			if (c.user.guild != null)
			{
				c.code = -1;
				c.message = "already in a guild";
				return;
			}
			if (name.Length < 2 || name.Length > 12 || Guilds().Exists(g => g.name == name))
			{
				c.code = -4;
				c.message = "name";
				return;
			}
			if (price < 0 || c.user.gold < price)
			{
				c.code = -2;
				c.message = "not enough gold";
				return;
			}
			c.user.gold -= price;
			Guild guild = new Guild();
			guild.uid = m_next_guild_uid++;
			guild.name = name;
			guild.info = Str(c.req, "m3");
			guild.icon = Str(c.req, "m5");
			guild.lang = (int)Num(c.req, "m6");
			guild.rule = (int)Num(c.req, "m7");
			guild.zone = (int)Num(c.req, "m8");
			guild.is_private = Str(c.req, "m9") == "true";
			guild.join_free = (int)Num(c.req, "m10");
			// the price paid is the guild's gold (what its buffs are bought with)
			guild.gold = price;
			guild.members.Add(new GuildMember { hub_uid = HubUID(), hub_id = "G" + HubUID(), grade = GUILD_GRADE_MASTER, level = Level(c.user.exp) });
			Guilds().Add(guild);
			c.user.guild = guild;
			c.res["m2"] = guild.uid;
			GuildUpdate(c);
			// the gold taken reaches the client by the command currency_change (gold: Ie_9998_01)
			JsonObject gold = new JsonObject();
			gold["cmd"] = "currency_change";
			gold["id"] = "Ie_9998_01";
			gold["cur"] = c.user.gold;
			((JsonArray)c.res["cmd_list"]).Add(gold);
		}

		/// <summary>
		/// The guilds whose name holds the one asked (all for none) in the language asked (-1: all).
		/// </summary>
		private void FishingReqGuildSearch2(Call c)
		{
			string name = Str(c.req, "m1");
			int lang = (int)Num(c.req, "m2");
			int join_free = (int)Num(c.req, "m9");
			JsonArray list = new JsonArray();
			foreach (Guild g in Guilds())
			{
				if (g.is_private || g == c.user.guild) continue;
				if (name.Length > 0 && !g.name.Contains(name)) continue;
				if (lang >= 0 && g.lang != lang) continue;
				// join free filter: 0 all, 1 on, 2 off
				if ((join_free == 1 && g.join_free != 1) || (join_free == 2 && g.join_free == 1)) continue;
				list.Add(GuildRow(g));
			}
			c.res["m2"] = 0;
			c.res["m3"] = list;
		}

		/// <summary>
		/// A guild's details (the one asked, or the member's).
		/// </summary>
		private void FishingReqGuildGetInfo(Call c)
		{
			long uid = (long)Num(c.req, "m2");
			Guild guild = Guilds().Find(g => g.uid == uid);
			if (guild == null)
			{
				c.code = -9;
				c.message = "no guild";
				return;
			}
			c.res["m2"] = GuildRow(guild);
		}

		/// <summary>
		/// A join: a guild open to join takes the user as a member at once; another keeps the request.
		/// </summary>
		private void FishingReqGuildJoinReq(Call c)
		{
			long uid = (long)Num(c.req, "m1");
			Guild guild = Guilds().Find(g => g.uid == uid);
			if (guild == null)
			{
				c.code = -9;
				c.message = "no guild";
				return;
			}
			if (c.user.guild != null)
			{
				c.code = -1;
				c.message = "already in a guild";
				return;
			}
			int grade = guild.join_free == 1 ? GUILD_GRADE_NORMAL : 100;
			guild.members.Add(new GuildMember { hub_uid = HubUID(), hub_id = "G" + HubUID(), grade = grade, level = Level(c.user.exp) });
			c.user.guild = guild;
			GuildUpdate(c);
		}

		// A post as GuildInfo.JSONtoGuildBoardData reads it.
		private JsonObject BoardPost(GuildPost p)
		{
			JsonObject j = new JsonObject();
			j["rid"] = p.rid;
			j["hub_uid"] = p.hub_uid;
			j["hub_id"] = p.hub_id;
			j["contents"] = p.contents;
			j["grade"] = p.grade;
			j["user_level"] = p.level;
			j["reg_date"] = (int)(DateTime.Now - p.date).TotalSeconds;
			return j;
		}

		/// <summary>
		/// A post on the member's guild board (the new one first in the answer), up to the day's count.
		/// </summary>
		private void FishingReqGuildBoardRegist(Call c)
		{
			Guild guild = c.user.guild;
			GuildMember me = guild == null ? null : guild.members.Find(m => m.hub_uid == HubUID());
			if (me == null || me.grade <= 100)
			{
				c.code = -1;
				c.message = "no member";
				return;
			}
			if (guild.board.FindAll(p => p.hub_uid == me.hub_uid && p.date.Date == DateTime.Today).Count >= GUILD_MAX_BOARD_WRITE)
			{
				c.code = -3;
				c.message = "written enough today";
				return;
			}
			GuildPost post = new GuildPost { rid = m_next_board_rid++, hub_uid = me.hub_uid, hub_id = me.hub_id, grade = me.grade, level = Level(c.user.exp), contents = Str(c.req, "contents"), date = DateTime.Now };
			guild.board.Insert(0, post);
			JsonArray list = new JsonArray();
			foreach (GuildPost p in guild.board) list.Add(BoardPost(p));
			c.res["guild_board"] = list;
		}

		/// <summary>
		/// A buff (GuildBuffData m1) bought by a master for its price in the guild's gold (GC_GOLD_01, m8) or
		/// the user's cash (Ie_9999_01, m9); it runs its minutes (m6), then waits its minutes (m7) before it
		/// can be bought again.
		/// </summary>
		private void FishingReqGuildBuffBuy(Call c)
		{
			Guild guild = c.user.guild;
			GuildMember me = guild == null ? null : guild.members.Find(m => m.hub_uid == HubUID());
			if (me == null)
			{
				c.code = -4;
				c.message = "no guild";
				return;
			}
			JsonObject row = Row("GuildBuffData", "m1", ((int)Num(c.req, "buy_buff_id")).ToString());
			bool cash = Str(c.req, "buy_currency_id") == "Ie_9999_01";
			int price = (int)Num(c.req, "buy_currency_count");
			if (row == null || me.grade < 300 || guild.level < (int)Num(row, "m2") || guild.buffs.Exists(b => b.id == (int)Num(row, "m1") && b.resume > DateTime.Now))
			{
				c.code = -1;
				c.message = "can't buy";
				return;
			}
			if (price <= 0 || price != (int)Num(row, cash ? "m9" : "m8"))
			{
				c.code = -3;
				c.message = "price";
				return;
			}
			if (cash ? c.user.cash < price : guild.gold < price)
			{
				c.code = -2;
				c.message = "not enough";
				return;
			}
			c.res["cash_prev"] = c.user.cash;
			c.res["guild_gold_prev"] = guild.gold;
			if (cash) c.user.cash -= price;
			else guild.gold -= price;
			guild.buffs.RemoveAll(b => b.id == (int)Num(row, "m1"));
			DateTime now = DateTime.Now;
			GuildBuff buff = new GuildBuff { id = (int)Num(row, "m1"), start = now, end = now.AddMinutes(Num(row, "m6")), resume = now.AddMinutes(Num(row, "m6") + Num(row, "m7")) };
			guild.buffs.Add(buff);
			JsonObject data = GuildData(guild);
			c.res["new_buff"] = ((JsonArray)data["buff_list"])[guild.buffs.Count - 1].DeepClone();
			c.res["guild_data"] = data;
		}

		// The guild battle: the guilds the server keeps were matched in pairs (in their order) when it started,
		// and fight for a day; a guild created since waits for the next battle (an hour to apply, ten minutes
		// of matching, a day of fishing, a day of results, as the division's season).
		private readonly DateTimeOffset m_battle_start = DateTimeOffset.UtcNow.AddSeconds(-(3600 + 600));

		private Guild Rival(Guild guild)
		{
			// those created in this run have uids from 900001 on
			List<Guild> kept = Guilds().FindAll(g => g.uid < 900001);
			int at = kept.IndexOf(guild);
			if (at < 0 || (at ^ 1) >= kept.Count) return null;
			return kept[at ^ 1];
		}

		// A world map's answer carries the user's guild battle (PhpManager.UserBuffWorldMap.cs: GuildBattleInfo.JsonToData).
		private void WorldMapEnter_Guild(Call c)
		{
			Guild guild = c.user.guild;
			if (guild == null) return;
			Guild rival = Rival(guild);
			double now = (DateTimeOffset.UtcNow - m_battle_start).TotalSeconds;
			c.res["exists_guildbattle_update"] = true;
			// a guild without a rival applies for the next battle
			c.res["state"] = rival != null ? SeasonState(m_battle_start) : 0;
			c.res["is_apply"] = rival != null;
			c.res["is_auto_apply"] = false;
			c.res["disabled_auto_apply"] = false;
			c.res["league_change"] = 0;
			c.res["guildbattle_uid"] = m_battle_start.ToUnixTimeSeconds();
			// as the client reads a time (UnityUtil.GetLeftTimeDate): seconds since it, negative ahead
			c.res["guildbattle_begin_left"] = (int)(now - s_season_ends[0]);
			c.res["guildbattle_match_left"] = (int)(now - s_season_ends[1]);
			c.res["guildbattle_end_left"] = (int)(now - s_season_ends[2]);
			c.res["guildbattle_result_left"] = (int)(now - s_season_ends[3]);
			c.res["guildbattle_next_match_left"] = (int)(now - s_season_ends[3] - s_season_ends[1]);
			JsonObject target = new JsonObject();
			if (rival != null)
			{
				target["guild_uid"] = rival.uid;
				target["name"] = rival.name;
				target["icon"] = rival.icon;
				target["level"] = rival.level;
				target["league"] = rival.league;
			}
			c.res["target_guild_info"] = target;
			c.res["map_record_list"] = new JsonArray();
			c.res["reward_exist"] = false;
		}

		/// <summary>
		/// The user's guild battle, asked by a member (its state and rival come with the world map's answer).
		/// </summary>
		private void FishingReqGuildBattleUpdate(Call c)
		{
			if (c.user.guild == null)
			{
				c.code = -4;
				c.message = "no guild";
			}
		}

		// The guild's teamwork: a round an hour from the server's start, open its first fifty minutes, on the
		// guild area (M_0000_01, InGameInfo.IsTeamworkMode); a member tries the chest a few times a day.
		public const int TEAMWORK_TRY_MAX = 5;
		private readonly DateTimeOffset m_teamwork_start = DateTimeOffset.UtcNow;

		/// <summary>
		/// The guild's teamwork round (its times and map), its chest and the member's tries, and whether the
		/// round is open to join.
		/// </summary>
		private void FishingReqGuildTeamworkUpdate(Call c)
		{
			if (c.user.guild == null)
			{
				c.code = -4;
				c.message = "no guild";
				return;
			}
			double now = (DateTimeOffset.UtcNow - m_teamwork_start).TotalSeconds;
			int round = (int)(now / 3600);
			// as the client reads a time (UnityUtil.GetLeftTimeDate): seconds since it, negative ahead
			JsonArray times = new JsonArray();
			for (int i = round; i < round + 2; i++)
			{
				JsonObject time = new JsonObject();
				time["uid"] = i + 1;
				time["left_base_start"] = (int)(now - i * 3600);
				time["left_base_end"] = (int)(now - i * 3600 - 3000);
				time["is_event"] = false;
				time["map_id"] = "M_0000_01";
				times.Add(time);
			}
			c.res["time"] = times;
			c.res["chest_max_level"] = ChestLevels().Count;
			c.res["chest"] = TeamworkChest(c.user);
			JsonArray rewards = new JsonArray();
			foreach (JsonNode n in ChestLevels())
			{
				JsonObject reward = n.DeepClone() as JsonObject;
				reward.Remove("exp");
				rewards.Add(reward);
			}
			c.res["reward_list"] = rewards;
			JsonArray points = new JsonArray();
			foreach (GuildMember m in c.user.guild.members)
			{
				JsonObject point = new JsonObject();
				point["hub_uid"] = m.hub_uid;
				point["hub_id"] = m.hub_id;
				point["level"] = m.level;
				point["point"] = m.point;
				points.Add(point);
			}
			c.res["point_list"] = points;
			c.res["is_enter_golden"] = now - round * 3600 < 3000;
		}

		// The chest's levels (events.json "teamwork_chest"), each with the exp that fills it and its
		// reward_list row.
		private JsonArray ChestLevels()
		{
			return Events()["teamwork_chest"] as JsonArray;
		}

		// The guild's chest (the exp left to its next level; none at the last) and the member's tries:
		// the most a day and those left.
		private JsonObject TeamworkChest(User user)
		{
			Guild guild = user.guild;
			JsonObject chest = new JsonObject();
			chest["level"] = guild.chest_level;
			chest["cur_exp"] = guild.chest_exp;
			chest["left_exp"] = guild.chest_level < ChestLevels().Count ? (int)Num(ChestLevels()[guild.chest_level - 1] as JsonObject, "exp") - guild.chest_exp : 0;
			chest["try_count"] = TEAMWORK_TRY_MAX;
			chest["left_count"] = TEAMWORK_TRY_MAX - TeamworkTries(user);
			chest["left_time"] = (int)-(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds;
			chest["daily_end_time"] = 86400;
			return chest;
		}

		partial class User
		{
			// the tries of the day teamwork_day (they count again from the day's end)
			public int teamwork_tries;
			public DateTime teamwork_day;
		}

		// The member's tries today.
		private static int TeamworkTries(User user)
		{
			if (user.teamwork_day != DateTime.Today)
			{
				user.teamwork_day = DateTime.Today;
				user.teamwork_tries = 0;
			}
			return user.teamwork_tries;
		}

		// Whether the member's teamwork is over for now: no guild, the round closed or the day's tries taken.
		private bool TeamworkFinished(User user)
		{
			double now = (DateTimeOffset.UtcNow - m_teamwork_start).TotalSeconds;
			return user.guild == null || now % 3600 >= 3000 || TeamworkTries(user) >= TEAMWORK_TRY_MAX;
		}

		/// <summary>
		/// A cast in the teamwork round (the guild area): one of the member's tries while the round is open,
		/// then a bite as on any map (its fish and pay: FishingReqFish; FishingReqFishReward2 pays it), with
		/// the fish's strength as the client reckons it for a map (WaitingState.ComputeTargetFishHP).
		/// </summary>
		private void FishingReqGuildGoldenTry(Call c)
		{
			if (TeamworkFinished(c.user))
			{
				c.code = -5;
				c.message = "teamwork finished";
				c.res["is_finish"] = true;
				return;
			}
			FishingReqFish(c);
			if (c.code != RETURN_SUCCESS) return;
			c.user.teamwork_tries++;
			double len = Num(c.res, "fish_len");
			JsonObject fish = Row("FishData", "m2", c.user.catch_fish_id);
			double hp = 4.1887903 * (len / 2 * Num(fish, "m6")) * (len * Num(fish, "m7")) * 5000000;
			c.res["fish_hp"] = Math.Min(Math.Max(hp, 0.01), 4879909.0);
			c.res["point"] = c.user.catch_point;
		}

		/// <summary>
		/// The teamwork round's catch landed: the bite its try answered is paid (gold and experience), once,
		/// and counted as any catch; its point fills the guild's chest (up its levels) and the member's
		/// points. The answer carries the round's chest with the member's tries left.
		/// </summary>
		private void FishingReqGuildGoldenReward(Call c)
		{
			User user = c.user;
			if (user.guild == null || user.catch_fish_id == null)
			{
				c.code = -1;
				c.message = "no fish to reward";
				return;
			}
			user.gold += user.catch_gold;
			user.exp += user.catch_exp;
			c.res["add_gold"] = user.catch_gold;
			c.res["add_exp"] = user.catch_exp;
			// the hooks read the catch as a landing's request carries it
			c.req["fish_id"] = user.catch_fish_id;
			c.req["fish_len"] = user.catch_len;
			user.catch_fish_id = null;
			Each("Caught_", c);
			Guild guild = user.guild;
			guild.members.Find(m => m.hub_uid == HubUID()).point += user.catch_point;
			guild.chest_exp += user.catch_point;
			while (guild.chest_level < ChestLevels().Count && guild.chest_exp >= Num(ChestLevels()[guild.chest_level - 1] as JsonObject, "exp"))
			{
				guild.chest_exp -= (int)Num(ChestLevels()[guild.chest_level - 1] as JsonObject, "exp");
				guild.chest_level++;
			}
			c.res["is_finish"] = TeamworkFinished(user);
			c.res["chest"] = TeamworkChest(user);
		}
	}
}
