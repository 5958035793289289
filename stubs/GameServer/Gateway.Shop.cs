// The gateway stand-in's shop apis.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		/// <summary>
		/// A buy with the game's own currency: the prices the client sends are taken from the
		/// stored gold and cash; with too little of either nothing changes.
		/// </summary>
		private void FishingReqBuyCashItem(Call c)
		{
			User user = c.user;
			JsonObject jreq = c.req, res = c.res;
			string action = Str(jreq, "action");
			int gold_price = (int)Num(jreq, "gold_price");
			int cash_price = (int)Num(jreq, "cash_price");
			res["action"] = action;
			if (cash_price < 0 || user.cash < cash_price)
			{
				c.code = RETURN_FAIL_NOT_ENOUGH_CASH;
				c.message = "not enough cash";
				return;
			}
			if (gold_price < 0 || user.gold < gold_price)
			{
				c.code = RETURN_FAIL_NOT_ENOUGH_GOLD;
				c.message = "not enough gold";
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
	}
}
