// The gateway stand-in's gacha apis.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		// FishingResGacha's return codes
		public const int GACHA_FAIL_NOT_ENOUGH_CASH = -2;
		public const int GACHA_FAIL_NOT_ENOUGH_GOLD = -3;
		public const int GACHA_FAIL_NOT_ENOUGH_TICKET = -4;
		public const int GACHA_FAIL_NOT_ENOUGH_GOLD_TICKET = -5;
		public const int GACHA_FAIL_NOT_ENOUGH_CASH_TICKET = -6;
		public const int GACHA_FAIL_NO_GACHA = -7;

		// the ticket box's key: an item of the bag (bought in the shop), one used up by a draw of the box
		public const string GACHA_KEY_ID = "Ie_0001_01";

		partial class User
		{
			public int gacha_gold_ticket;
			public int gacha_cash_ticket;
			public int gacha_pearl_normal_ticket;
			public int gacha_pearl_premium_ticket;
		}

		/// <summary>
		/// A key bought in the shop goes to the bag; the client learns the keys it holds by the command
		/// currency_change.
		/// </summary>
		private void Buy_Gacha(Call c)
		{
			if (Str(c.req, "action") != "BUY_ITEM" || Str(c.req, "item_id") != GACHA_KEY_ID) return;
			JsonObject key = new JsonObject();
			key["cmd"] = "currency_change";
			key["id"] = GACHA_KEY_ID;
			key["cur"] = Keys(c.user) + Math.Max(1, (int)Num(c.req, "item_count"));
			c.res["cmd_list"] = new JsonArray(key);
		}

		private static int Keys(User user) { return Held(user, GACHA_KEY_ID); }

		/// <summary>
		/// Opens a gacha box: the prices the client sends are taken (gold, cash, keys); as many
		/// items as the price pays single opens of the gacha's row are drawn from its item rows
		/// (GachaItemData, or GachaJewelleryItemData for a pearl box), each by its ratio with a count
		/// between the row's least and greatest, and put in the bag. With too little of what the price
		/// asks nothing changes.
		/// </summary>
		private void FishingReqGacha(Call c)
		{
			User user = c.user;
			JsonObject jreq = c.req, res = c.res;
			string gacha_id = Str(jreq, "gacha_id");
			JsonObject table = Data();
			JsonObject gacha = Row("GachaData", "m2", gacha_id);
			string items_table = "GachaItemData";
			if (gacha == null)
			{
				gacha = Row("GachaJewelleryData", "m2", gacha_id);
				items_table = "GachaJewelleryItemData";
			}
			List<JsonObject> rows = new List<JsonObject>();
			foreach (JsonNode row in (table[items_table] as JsonArray) ?? new JsonArray())
			{
				if (row is JsonObject && Str((JsonObject)row, "m1") == gacha_id) rows.Add((JsonObject)row);
			}
			if (gacha == null || rows.Count == 0)
			{
				c.code = GACHA_FAIL_NO_GACHA;
				c.message = "no gacha " + gacha_id;
				return;
			}
			int gold_price = (int)Num(jreq, "gold_price");
			int cash_price = (int)Num(jreq, "cash_price");
			int ticket = (int)Num(jreq, "gacha_ticket_price");
			int gold_ticket = (int)Num(jreq, "gacha_gold_ticket_price");
			int cash_ticket = (int)Num(jreq, "gacha_cash_ticket_price");
			int pearl_normal = (int)Num(jreq, "gacha_pearl_normal_ticket");
			int pearl_premium = (int)Num(jreq, "gacha_pearl_premium_ticket");
			if (gold_price < 0 || cash_price < 0 || ticket < 0 || gold_ticket < 0 || cash_ticket < 0 || pearl_normal < 0 || pearl_premium < 0)
			{
				c.code = GACHA_FAIL_NO_GACHA;
				c.message = "bad price";
				return;
			}
			if (user.cash < cash_price) c.code = GACHA_FAIL_NOT_ENOUGH_CASH;
			else if (user.gold < gold_price) c.code = GACHA_FAIL_NOT_ENOUGH_GOLD;
			else if (Keys(user) < ticket || user.gacha_pearl_normal_ticket < pearl_normal) c.code = GACHA_FAIL_NOT_ENOUGH_TICKET;
			else if (user.gacha_gold_ticket < gold_ticket) c.code = GACHA_FAIL_NOT_ENOUGH_GOLD_TICKET;
			else if (user.gacha_cash_ticket < cash_ticket || user.gacha_pearl_premium_ticket < pearl_premium) c.code = GACHA_FAIL_NOT_ENOUGH_CASH_TICKET;
			if (c.code != RETURN_SUCCESS)
			{
				c.message = "not enough";
				return;
			}
			// the opens the price pays: one, or ten for a price of ten opens
			int one_gold = (int)Num(gacha, "m7"), one_cash = (int)Num(gacha, "m5"), one_ticket = (int)Num(gacha, "m6");
			int opens = gold_price > 0 && one_gold > 0 ? gold_price / one_gold : cash_price > 0 && one_cash > 0 ? cash_price / one_cash : Math.Max(Math.Max(ticket, gold_ticket), Math.Max(Math.Max(cash_ticket, pearl_normal), pearl_premium)) / Math.Max(1, one_ticket);
			opens = Math.Max(1, opens);
			user.gold -= gold_price;
			user.cash -= cash_price;
			// the keys used up, each key item's count answered (update_item_list)
			JsonArray used = new JsonArray();
			Take(user, GACHA_KEY_ID, ticket, used);
			res["update_item_list"] = used;
			user.gacha_gold_ticket -= gold_ticket;
			user.gacha_cash_ticket -= cash_ticket;
			user.gacha_pearl_normal_ticket -= pearl_normal;
			user.gacha_pearl_premium_ticket -= pearl_premium;
			JsonArray picks = new JsonArray();
			JsonArray rewards = new JsonArray();
			for (int i = 0; i < opens; i++)
			{
				JsonObject row = GachaDraw(rows, Str(jreq, "item_id"));
				int min = (int)Num(row, "m3");
				int count = min + m_random.Next(Math.Max(0, (int)Num(row, "m4") - min) + 1);
				string id = Str(row, "m2");
				// a rod is an item of its own; anything else adds to the one the bag holds
				Item item = Row("ItemRodData", "m2", id) == null ? user.items.Find(it => it.id == id) : null;
				if (item == null)
				{
					item = new Item { uid = m_next_item_uid++, id = id };
					user.items.Add(item);
				}
				item.count += count;
				JsonObject pick = new JsonObject();
				pick["id"] = id;
				pick["count"] = count;
				pick["attr"] = item.attr;
				pick["upgrade"] = item.upgrade;
				picks.Add(pick);
				JsonObject reward = new JsonObject();
				reward["uid"] = item.uid;
				reward["id"] = item.id;
				reward["count"] = item.count;
				reward["attr"] = item.attr;
				reward["upgrade"] = item.upgrade;
				rewards.Add(reward);
				res["item_uid"] = item.uid;
				res["item_id"] = item.id;
				res["item_count"] = item.count;
				res["item_attr"] = item.attr;
				res["item_upgrade"] = item.upgrade;
				res["add_count"] = count;
			}
			res["pick_item_list"] = picks;
			res["reward_item_list"] = rewards;
			res["gold_price"] = gold_price;
			res["cash_price"] = cash_price;
			res["gacha_ticket"] = Keys(user);
			res["gacha_gold_ticket"] = user.gacha_gold_ticket;
			res["gacha_cash_ticket"] = user.gacha_cash_ticket;
			res["gacha_pearl_normal_ticket"] = user.gacha_pearl_normal_ticket;
			res["gacha_pearl_premium_ticket"] = user.gacha_pearl_premium_ticket;
		}

		// One of the gacha's item rows, drawn by the rows' ratios (m5); the item a gacha quest asks
		// for (item_id) where the gacha has it.
		private JsonObject GachaDraw(List<JsonObject> rows, string item_id)
		{
			double total = 0;
			foreach (JsonObject row in rows)
			{
				if (Str(row, "m2") == item_id) return row;
				total += Num(row, "m5");
			}
			double r = m_random.NextDouble() * total;
			foreach (JsonObject row in rows)
			{
				r -= Num(row, "m5");
				if (r < 0) return row;
			}
			return rows[rows.Count - 1];
		}
	}
}
