// The gateway stand-in's events and limited stores: the holiday, daily, starter pack (package), low
// price and in-app bonus stores, the level-up event and the comeback event. What they sell is the
// server's catalogue (events.json in the data folder); what each user has bought of it is kept here,
// and each store's count left is its limit less that.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		partial class User
		{
			public Dictionary<string, int> store_bought = new Dictionary<string, int>();
			public bool comeback_received;
			// the level-up event's steps whose rewards went out by mail
			public List<int> levelup_rewarded = new List<int>();
		}

		// A user who comes back after this many days away gets the comeback event.
		public const int COMEBACK_AFTER_DAYS = 14;

		private JsonObject Events()
		{
			if (m_events == null) m_events = JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(m_data, "events.json"))) as JsonObject;
			return m_events;
		}
		private JsonObject m_events;

		// The count of a store product the user can still buy.
		private static int LeftCount(User user, JsonObject product)
		{
			int bought;
			user.store_bought.TryGetValue(Str(product, "product_id"), out bought);
			return Math.Max(0, (int)Num(product, "limit_count") - bought);
		}

		// A product as the login's store lists carry it: its catalogue fields, the count left and its
		// period (begun a day ago, ending after its days), in seconds since each time (later times are
		// negative).
		private static JsonObject StoreProduct(User user, JsonObject product)
		{
			JsonObject j = product.DeepClone() as JsonObject;
			j.Remove("days");
			j["now_count"] = LeftCount(user, product);
			j["begin_left_time"] = 86400;
			j["end_left_time"] = -(int)Num(product, "days") * 86400;
			return j;
		}

		// Whether the stand-in's timed events run (the holiday store, the in-app bonus event and the
		// level-up event, which the world map shows by itself on a first visit): the setting GAME_EVENTS=1.
		// Without it none is running, as between two events.
		private static bool TimedEvents()
		{
			return Environment.GetEnvironmentVariable("GAME_EVENTS") == "1";
		}

		private void Login_Events(Call c)
		{
			JsonObject events = Events();
			JsonArray holiday = new JsonArray();
			if (TimedEvents()) foreach (JsonNode n in events["holiday"] as JsonArray) holiday.Add(StoreProduct(c.user, n as JsonObject));
			c.res["holiday_list"] = holiday;
			JsonArray daily = new JsonArray();
			foreach (JsonNode n in events["daily"] as JsonArray) daily.Add(StoreProduct(c.user, n as JsonObject));
			c.res["dailystore_list"] = daily;
			c.res["inspection"] = false;

			JsonObject low = events["low_price"] as JsonObject;
			JsonObject jlow = low.DeepClone() as JsonObject;
			jlow.Remove("days");
			jlow.Remove("banner");
			jlow["left_count"] = LeftCount(c.user, low);
			jlow["change_time"] = DateTime.Now.AddDays(Num(low, "days")).ToString("yyyy-MM-dd HH:mm:ss");
			jlow["banner_url"] = m_base_url + "/patch/" + Str(low, "banner");
			c.res["inapp_low_price"] = jlow;

			// The in-app bonus event: its count left is the event's limit less the bonus products bought.
			JsonObject bonus = events["bonus_package"] as JsonObject;
			int bonus_bought = 0;
			foreach (JsonNode n in bonus["inapp_list"] as JsonArray)
			{
				int bought;
				if (c.user.store_bought.TryGetValue(Str(n as JsonObject, "product_id"), out bought)) bonus_bought += bought;
			}
			JsonObject jbonus = new JsonObject();
			jbonus["left_time"] = (int)Num(bonus, "days") * 86400;
			jbonus["limit_count"] = Num(bonus, "limit_count");
			jbonus["left_count"] = Math.Max(0, (int)Num(bonus, "limit_count") - bonus_bought);
			jbonus["inapp_list"] = bonus["inapp_list"].DeepClone();
			JsonObject jlimited = new JsonObject();
			jlimited["bonus_package"] = jbonus;
			if (TimedEvents()) c.res["limited_inapp_package"] = jlimited;

			// The level-up event: a step is done once the user's level reaches it; its rewards are then sent
			// by mail, once.
			JsonArray levelup = new JsonArray();
			foreach (JsonNode n in TimedEvents() ? events["levelup_event"] as JsonArray : new JsonArray())
			{
				JsonObject step = n.DeepClone() as JsonObject;
				step["left_time"] = -(int)Num(step, "days") * 86400;
				step.Remove("days");
				int level = (int)Num(step, "level");
				step["state"] = Level(c.user.exp) >= level;
				if (Level(c.user.exp) >= level && !c.user.levelup_rewarded.Contains(level))
				{
					c.user.levelup_rewarded.Add(level);
					// the welcome gifts come first in a new user's mail box
					if (c.user.mails == null) Login_Mail(c);
					foreach (JsonNode r in step["reward_list"] as JsonArray)
					{
						Mail mail = NewMail("NPC01", "#PopupLevelUpReward", Str(r as JsonObject, "item_id"), (int)Num(r as JsonObject, "item_count"), MAIL_CREATE_REWARD, 0);
						mail.item_attr = Str(r as JsonObject, "item_attr");
						c.user.mails.Add(mail);
					}
				}
				levelup.Add(step);
			}
			c.res["levelup_event_list"] = levelup;

			Login_Comeback(c);
		}

		/// <summary>
		/// A user away for COMEBACK_AFTER_DAYS or more is a comeback user: the event's first day's
		/// reward is given at this login (the day the popup stamps). How long the user was away is the
		/// stand-in's setting GAME_COMEBACK_DAYS (a user who played before, so past the tutorial).
		/// </summary>
		private void Login_Comeback(Call c)
		{
			if (ComebackDays() == 0) return;
			JsonObject comeback = Events()["comeback"] as JsonObject;
			JsonArray rewards = new JsonArray();
			foreach (JsonNode n in comeback["reward_list"] as JsonArray)
			{
				JsonObject reward = n.DeepClone() as JsonObject;
				reward["is_received"] = Num(reward, "day") == 1;
				rewards.Add(reward);
			}
			if (!c.user.comeback_received)
			{
				c.user.comeback_received = true;
				JsonObject first = rewards[0] as JsonObject;
				if (Str(first, "item_id") == "Ie_9998_01") c.user.gold += (int)Num(first, "item_count");
			}
			JsonObject jevent = new JsonObject();
			jevent["left_time"] = -(int)Num(comeback, "event_days") * 86400;
			jevent["target_day"] = 1;
			jevent["reward_list"] = rewards;
			c.res["is_comeback_user"] = true;
			c.res["comeback_event"] = jevent;
		}

		// Away for the comeback setting's days or more (GAME_COMEBACK_DAYS), or 0.
		private static int ComebackDays()
		{
			int away;
			if (!int.TryParse(Environment.GetEnvironmentVariable("GAME_COMEBACK_DAYS"), out away) || away < COMEBACK_AFTER_DAYS) return 0;
			return away;
		}

		/// <summary>
		/// The events the user has completed: a comeback user played before, so its tutorial was
		/// completed (EV_TUT_C_A) when it was last here. Each area adds what it keeps of the user's
		/// play (the fish book's records, the achievements taken).
		/// </summary>
		private void FishingReqSyncDevice(Call c)
		{
			JsonArray events = new JsonArray();
			int away = ComebackDays();
			if (away > 0)
			{
				JsonObject tutorial = new JsonObject();
				tutorial["id"] = "EV_TUT_C_A";
				tutorial["left"] = away * 86400;
				events.Add(tutorial);
			}
			c.res["event_list"] = events;
			Each("SyncDevice_", c);
		}

		private void SyncLive_Events(Call c)
		{
			// The starter packs: visible marks the sold-out sides (1 the odd index, 2 the even, 3 both).
			JsonObject starter = new JsonObject();
			JsonArray list = new JsonArray();
			int visible = 0;
			foreach (JsonNode n in Events()["starter_pack"] as JsonArray)
			{
				JsonObject product = n as JsonObject;
				if (LeftCount(c.user, product) == 0) visible |= (int)Num(product, "index") % 2 != 0 ? 1 : 2;
				JsonObject j = product.DeepClone() as JsonObject;
				j.Remove("limit_count");
				list.Add(j);
			}
			starter["visible"] = visible;
			starter["inspection"] = false;
			starter["inapp_list"] = list;
			c.res["starter_pack"] = starter;
			// The event banners (the world map's event button), begun a day ago.
			JsonArray banners = new JsonArray();
			foreach (JsonNode n in Events()["event_banner"] as JsonArray)
			{
				JsonObject banner = n as JsonObject;
				JsonObject j = new JsonObject();
				j["no"] = Num(banner, "no");
				j["url"] = m_base_url + "/patch/" + Str(banner, "banner");
				j["category"] = Str(banner, "category");
				j["left_begin"] = 86400;
				j["left_end"] = -(int)Num(banner, "days") * 86400;
				banners.Add(j);
			}
			c.res["event_banner_list"] = banners;
		}

		/// <summary>
		/// Before a limited store's purchase: the count of the product the user can still buy.
		/// </summary>
		private void FishingReqDailyPackage(Call c)
		{
			string product_id = Str(c.req, "m1");
			foreach (string store in new string[] { "holiday", "daily", "starter_pack" })
			{
				foreach (JsonNode n in Events()[store] as JsonArray)
				{
					if (Str(n as JsonObject, "product_id") == product_id) c.res["m2"] = LeftCount(c.user, n as JsonObject);
				}
			}
		}
	}
}
