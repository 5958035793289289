// The gateway stand-in's mail box apis.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		public const string MAIL_GOLD_ID = "Ie_9998_01";
		public const string MAIL_CASH_ID = "Ie_9999_01";
		public const string MAIL_ENERGY_ID = "Ie_9996_01";
		public const int MAIL_CREATE_FRIEND_ENERGY = 1;
		public const int MAIL_CREATE_REWARD = 3;

		partial class Mail
		{
			public long mail_uid;
			public string name;
			public string contents;
			public string item_id;
			public string item_attr = string.Empty;
			public int item_count;
			public int create_type;
			public long from_hub_uid;
			public DateTime sent = DateTime.UtcNow;
		}

		partial class User
		{
			// null until the user first logs in, when the welcome gifts are put in
			public List<Mail> mails;
			// the friends whose energy came by mail
			public HashSet<long> energy_from = new HashSet<long>();
		}

		private long m_next_mail_uid = 1;

		/// <summary>
		/// A new user's mail box holds the welcome gifts (gold and a lure); the login tells whether
		/// any mail waits.
		/// </summary>
		private void Login_Mail(Call c)
		{
			User user = c.user;
			if (user.mails == null)
			{
				user.mails = new List<Mail>();
				user.mails.Add(NewMail("NPC01", "#Error_NewMail_Tutorial", MAIL_GOLD_ID, 500, MAIL_CREATE_REWARD, 0));
				user.mails.Add(NewMail("NPC01", "#Error_NewMail_Tutorial", "lure_001", 5, MAIL_CREATE_REWARD, 0));
			}
			c.res["new_mail"] = user.mails.Count > 0;
		}

		private Mail NewMail(string name, string contents, string item_id, int count, int create_type, long from_hub_uid)
		{
			return new Mail { mail_uid = m_next_mail_uid++, name = name, contents = contents, item_id = item_id, item_count = count, create_type = create_type, from_hub_uid = from_hub_uid };
		}

		/// <summary>
		/// The mails the user holds: energy from friends in energy_list (each friend's once), the rest in
		/// mail_list.
		/// </summary>
		private void FishingReqGetMail2(Call c)
		{
			foreach (KeyValuePair<long, int> friend in Friends(c))
			{
				JsonObject other = OtherUser(friend.Key);
				if (friend.Value != FRIEND || other == null || c.user.mails == null || !c.user.energy_from.Add(friend.Key)) continue;
				c.user.mails.Add(NewMail(Str(other, "name"), "#Mail_SendTitle", MAIL_ENERGY_ID, 1, MAIL_CREATE_FRIEND_ENERGY, friend.Key));
			}
			JsonArray mail_list = new JsonArray();
			JsonArray energy_list = new JsonArray();
			foreach (Mail mail in c.user.mails ?? new List<Mail>())
			{
				JsonObject j = new JsonObject();
				j["mail_uid"] = mail.mail_uid;
				j["name"] = mail.name;
				j["contents"] = mail.contents;
				j["item_id"] = mail.item_id;
				j["item_attr"] = mail.item_attr;
				j["item_count"] = mail.item_count;
				j["item_upgrade"] = 0;
				j["left_time"] = (int)(DateTime.UtcNow - mail.sent).TotalSeconds;
				j["create_type"] = mail.create_type;
				j["from_hub_uid"] = mail.from_hub_uid;
				j["detail"] = string.Empty;
				(mail.create_type == MAIL_CREATE_FRIEND_ENERGY ? energy_list : mail_list).Add(j);
			}
			c.res["mail_list"] = mail_list;
			c.res["energy_list"] = energy_list;
			c.res["new_mail"] = mail_list.Count + energy_list.Count > 0;
		}

		partial class User
		{
			// the daily mission's days whose reward went out by mail
			public HashSet<int> daily_rewarded = new HashSet<int>();
		}

		/// <summary>
		/// A daily mission day's reward (m1 the day, m2 the missions done, the day's mission the last):
		/// once the mission's target is reached and the day not yet paid, its item goes to the mail box.
		/// </summary>
		private void FishingReqDailyMissionReward2(Call c)
		{
			User user = c.user;
			int day = (int)Num(c.req, "m1"), success = (int)Num(c.req, "m2");
			List<JsonObject> missions = DailyMissions(user);
			if (day < 1 || day > DailyDay(user) || success < 1 || success > missions.Count || user.daily_rewarded.Contains(day)
				|| DailyValue(user, day, missions) < (int)Num(missions[success - 1], "m3"))
			{
				c.code = RETURN_FAIL_NOT_DONE;
				c.message = "no mission done for day " + day;
				return;
			}
			JsonObject mission = missions[success - 1];
			user.daily_rewarded.Add(day);
			if (user.mails == null) user.mails = new List<Mail>();
			user.mails.Add(NewMail("NPC01", "#Error_NewMail_DailyMissionEvent", Str(mission, "m5"), (int)Num(mission, "m6"), MAIL_CREATE_REWARD, 0));
			c.res["m2"] = 0;
			c.res["m3"] = 0;
			c.res["m4"] = 0;
			c.res["m12"] = true;
			c.res["m13"] = success;
			c.res["m14"] = day;
		}

		/// <summary>
		/// Takes the mails named in take_mail_uids ("12,15,"): each is removed and paid, gold, cash and
		/// energy to the user's totals, an item into the bag (reward_item_list). A uid the user does
		/// not hold is passed over.
		/// </summary>
		private void FishingReqTakeMailItem2(Call c)
		{
			User user = c.user;
			JsonArray remove = new JsonArray();
			JsonArray rewards = new JsonArray();
			int add_gold = 0, add_cash = 0, add_energy = 0;
			foreach (string s in Str(c.req, "take_mail_uids").Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				long uid;
				if (!long.TryParse(s, out uid) || user.mails == null) continue;
				Mail mail = user.mails.Find(m => m.mail_uid == uid);
				if (mail == null) continue;
				user.mails.Remove(mail);
				remove.Add(uid);
				if (mail.item_id == MAIL_GOLD_ID) add_gold += mail.item_count;
				else if (mail.item_id == MAIL_CASH_ID) add_cash += mail.item_count;
				else if (mail.item_id == MAIL_ENERGY_ID) add_energy += mail.item_count;
				else
				{
					Item item = new Item { uid = m_next_item_uid++, id = mail.item_id, attr = mail.item_attr, count = mail.item_count };
					user.items.Add(item);
					JsonObject j = new JsonObject();
					j["uid"] = item.uid;
					j["id"] = item.id;
					j["count"] = item.count;
					j["attr"] = item.attr;
					j["upgrade"] = item.upgrade;
					rewards.Add(j);
				}
			}
			user.gold += add_gold;
			user.cash += add_cash;
			user.energy += add_energy;
			c.res["add_gold"] = add_gold;
			c.res["add_cash"] = add_cash;
			c.res["add_energy"] = add_energy;
			c.res["energy_left_time"] = 0;
			c.res["remove_mail_list"] = remove;
			c.res["reward_item_list"] = rewards;
		}
	}
}
