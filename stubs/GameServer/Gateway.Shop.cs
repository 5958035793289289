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
			// an option reset uses up a ticket or coupon (use_item_uid) the user holds
			if (action.StartsWith("RESET_RODOPTION") && !user.items.Exists(i => i.uid == (long)Num(jreq, "use_item_uid")))
			{
				c.code = RETURN_FAIL_NO_ITEM;
				c.message = "no reset ticket";
				return;
			}
			// the areas' own buys (an aquarium, its slots), which may refuse before anything is taken
			Each("Buy_", c);
			if (c.code != RETURN_SUCCESS) return;
			user.gold -= gold_price;
			user.cash -= cash_price;
			res["gold_price"] = gold_price;   // what was charged, which the client shows taken off
			res["cash_price"] = cash_price;
			int add_energy = (int)Num(jreq, "add_energy");
			user.energy += add_energy;
			res["add_energy"] = add_energy;
			if (BuyOnOwned(c)) return;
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

		public const int RETURN_FAIL_NO_ITEM = 303;

		partial class Item
		{
			public bool locked;
			public int evo_grade;
			public long socket_target;   // a pearl's: the rod or reel it is set in
		}

		partial class User
		{
			public int pearl_flour;
			// the accessory's stat levels (user_status_grade), by the client's stat type: 1 critical
			// damage, 2 critical chance, 3 hit rate, 4 stamina
			public int[] stat_levels = new int[5];
			// the accessory's level (status_level): its ItemAccData row is As_<level, four digits>_01
			public int acc_level;
		}

		JsonObject StatusGrade(User user)
		{
			JsonObject grade = new JsonObject();
			grade["status_level"] = user.acc_level;
			grade["critical_damage"] = user.stat_levels[1];
			grade["critical_chance"] = user.stat_levels[2];
			grade["hit_rate"] = user.stat_levels[3];
			grade["stamina"] = user.stat_levels[4];
			return grade;
		}

		/// <summary>
		/// A stat of the accessory raised (stat_type) to its next grade (next_grade, an AccessoryData
		/// level, m2 its gold, m3 its pearl flour): the prices are taken from the user's pearl flour
		/// and gold; with too little of either nothing changes.
		/// </summary>
		private void FishingReqUpgradeUserStatus(Call c)
		{
			User user = c.user;
			int stat = (int)Num(c.req, "stat_type");
			int grade = (int)Num(c.req, "next_grade");
			JsonObject row = Row("AccessoryData", "m1", grade.ToString());
			if (stat < 1 || stat > 4 || row == null || grade != user.stat_levels[stat] + 1)
			{
				c.code = RETURN_FAIL_NOT_ENOUGH;
				c.message = "no such grade";
				return;
			}
			int gold_price = (int)Num(row, "m2"), flour_price = (int)Num(row, "m3");
			if (user.pearl_flour < flour_price)
			{
				c.code = RETURN_FAIL_NOT_ENOUGH_FLOUR;
				c.message = "not enough pearl flour";
				return;
			}
			if (user.gold < gold_price)
			{
				c.code = RETURN_FAIL_NOT_ENOUGH_GOLD;
				c.message = "not enough gold";
				return;
			}
			user.pearl_flour -= flour_price;
			user.gold -= gold_price;
			user.stat_levels[stat] = grade;
			c.res["user_status_grade"] = StatusGrade(user);
			c.res["pearl_flour"] = user.pearl_flour;
		}

		public const int RETURN_FAIL_NOT_ENOUGH_FLOUR = -6;
		public const int RETURN_FAIL_NOT_ENOUGH_MATERIAL = -7;

		/// <summary>
		/// The accessory's limit pass to the next level (level_status, the user's level plus one): the
		/// materials of its ItemAccData row (m7/m8 .. m13/m14, an id and its count; "0" none) and its
		/// gold (m3, a column the client does not read) are taken, and the level kept. Answers the level
		/// (level_status), the materials' items (update_item_list) and the gold by the command
		/// currency_change. With too few materials or too little gold nothing changes.
		/// </summary>
		private void FishingReqUpgradeAccLevel(Call c)
		{
			User user = c.user;
			int level = (int)Num(c.req, "level_status");
			JsonObject row = Row("ItemAccData", "m1", string.Format("As_{0:0000}_01", level));
			if (row == null || level != user.acc_level + 1)
			{
				c.code = RETURN_FAIL_NOT_ENOUGH;
				c.message = "no such level";
				return;
			}
			for (int m = 7; m <= 13; m += 2)
			{
				string id = Str(row, "m" + m);
				if (id.Length > 0 && id != "0" && Held(user, id) < (int)Num(row, "m" + (m + 1)))
				{
					c.code = RETURN_FAIL_NOT_ENOUGH_MATERIAL;
					c.message = "not enough " + id;
					return;
				}
			}
			int gold_price = (int)Num(row, "m3");
			if (user.gold < gold_price)
			{
				c.code = RETURN_FAIL_NOT_ENOUGH_GOLD;
				c.message = "not enough gold";
				return;
			}
			JsonArray update = new JsonArray();
			for (int m = 7; m <= 13; m += 2) Take(user, Str(row, "m" + m), (int)Num(row, "m" + (m + 1)), update);
			user.gold -= gold_price;
			user.acc_level = level;
			c.res["level_status"] = level;
			c.res["update_item_list"] = update;
			JsonObject gold = new JsonObject();
			gold["cmd"] = "currency_change";
			gold["id"] = "Ie_9998_01";
			gold["cur"] = user.gold;
			c.res["cmd_list"] = new JsonArray(gold);
		}

		// How many of the item id the user's bag holds.
		private static int Held(User user, string id)
		{
			int held = 0;
			foreach (Item item in user.items) if (item.id == id) held += item.count;
			return held;
		}

		// Takes count of the item id from the user's bag; each item changed is answered in update
		// (update_item_list: its count left, or deleted).
		private static void Take(User user, string id, int count, JsonArray update)
		{
			foreach (Item item in user.items.FindAll(i => i.id == id))
			{
				if (count <= 0) break;
				int take = Math.Min(count, item.count);
				item.count -= take;
				count -= take;
				if (item.count <= 0) user.items.Remove(item);
				update.Add(new JsonObject { ["uid"] = item.uid, ["id"] = item.id, ["count"] = item.count, ["action"] = item.count > 0 ? "update" : "delete" });
			}
		}

		/// <summary>
		/// The login's pearls (socket_item_data): each pearl the user holds, with the rod or reel it is set in.
		/// </summary>
		private void Login_Shop(Call c)
		{
			JsonArray list = new JsonArray();
			foreach (Item pearl in c.user.items)
			{
				if (Row("JewelleryData", "m1", pearl.id) == null) continue;
				JsonObject socket = new JsonObject();
				socket["socket_item_uid"] = pearl.uid;
				socket["target_item_uid"] = pearl.socket_target;
				socket["item_id"] = pearl.id;
				socket["attribute"] = pearl.attr;
				socket["count"] = pearl.count;
				socket["grade"] = pearl.upgrade;
				socket["exp"] = 0;
				socket["favorite"] = false;
				list.Add(socket);
			}
			c.res["socket_item_data"] = list;
			c.res["user_status_grade"] = StatusGrade(c.user);
			c.res["pearl_flour"] = c.user.pearl_flour;
		}

		/// <summary>
		/// Sets a pearl (socket_item_uid, a JewelleryData item) in a rod or reel (target_item_uid),
		/// while the item's row (m47) has a free socket. Answers the pearl (updated_socket) and the
		/// pearls the item holds (socket_equip_info).
		/// </summary>
		private void FishingReqSocketEquip(Call c)
		{
			long socket_uid = (long)Num(c.req, "socket_item_uid");
			long target_uid = (long)Num(c.req, "target_item_uid");
			Item pearl = c.user.items.Find(i => i.uid == socket_uid && Row("JewelleryData", "m1", i.id) != null);
			Item target = c.user.items.Find(i => i.uid == target_uid);
			JsonObject data = target == null ? null : Row("ItemRodData", "m2", target.id) ?? Row("ItemReelData", "m2", target.id);
			if (pearl == null || data == null)
			{
				c.code = RETURN_FAIL_NO_ITEM;
				c.message = "no such pearl or item";
				return;
			}
			if (pearl.socket_target != target.uid && c.user.items.FindAll(i => i.socket_target == target.uid).Count >= (int)Num(data, "m47"))
			{
				c.code = RETURN_FAIL_NO_ITEM;
				c.message = "no free socket";
				return;
			}
			pearl.socket_target = target.uid;
			JsonObject socket = new JsonObject();
			socket["socket_item_uid"] = pearl.uid;
			socket["target_item_uid"] = target.uid;
			socket["item_id"] = pearl.id;
			socket["attribute"] = pearl.attr;
			socket["count"] = pearl.count;
			socket["grade"] = pearl.upgrade;
			socket["exp"] = 0;
			c.res["updated_socket"] = socket;
			JsonArray equipped = new JsonArray();
			foreach (Item i in c.user.items)
			{
				if (i.socket_target == target.uid) equipped.Add(i.uid);
			}
			JsonObject info = new JsonObject();
			info["target_item_uid"] = target.uid;
			info["equip_item_list"] = equipped;
			c.res["socket_equip_info"] = info;
		}

		/// <summary>
		/// A paid action on an owned item (item_uid): a buy adds to its stack, an upgrade sets the
		/// level and option sent, a repair restores it. Answers the item as the buy's handlers read
		/// it; false when the item is not one this server keeps.
		/// </summary>
		private bool BuyOnOwned(Call c)
		{
			long uid = (long)Num(c.req, "item_uid");
			Item item = c.user.items.Find(i => i.uid == uid);
			if (item == null) return false;
			string action = Str(c.req, "action");
			if (action == "BUY_ITEM")
				item.count += Math.Max(1, (int)Num(c.req, "item_count"));
			else if (action == "UPGRADE_ITEM" || action == "UPGRADE_ITEM_TICKET")
			{
				item.upgrade = (int)Num(c.req, "item_upgrade");
				item.attr = Str(c.req, "item_attr");
			}
			else if (action == "REPAIR_ROD")
				item.count = Math.Max(item.count, (int)Num(c.req, "item_count"));
			else if (action == "RESET_RODOPTION" || action == "RESET_RODOPTION_COUPON")
			{
				long use_uid = (long)Num(c.req, "use_item_uid");
				Item use = c.user.items.Find(i => i.uid == use_uid);
				if (--use.count <= 0) c.user.items.Remove(use);
				c.res["use_item_count"] = use.count;
				item.upgrade = 0;
				item.attr = RandomRodOption(item.id);
			}
			AnswerItem(c.res, item);
			return true;
		}

		/// <summary>
		/// A cast wears the equipped rod and reel (equip_rod_uid, equip_reel_uid): one point of
		/// durability each, where its row has a durability (m36); answers their counts (list_equip_item).
		/// </summary>
		private void Cast_Shop(Call c)
		{
			JsonArray list = new JsonArray();
			foreach (string key in new[] { "equip_rod_uid", "equip_reel_uid" })
			{
				long uid = (long)Num(c.req, key);
				Item item = c.user.items.Find(i => i.uid == uid);
				JsonObject data = item == null ? null : Row("ItemRodData", "m2", item.id) ?? Row("ItemReelData", "m2", item.id);
				if (data == null || Num(data, "m36") <= 0 || item.count <= 0) continue;
				item.count--;
				JsonObject jitem = new JsonObject();
				jitem["uid"] = item.uid;
				jitem["count"] = item.count;
				list.Add(jitem);
			}
			c.res["list_equip_item"] = list;
		}

		// New options for a rod or reel, as many as its grade (m30), drawn by ratio (m4) from
		// RodOptionData without repeats, each at level 0 ("D_0/M10/").
		private string RandomRodOption(string item_id)
		{
			JsonObject data = Row("ItemRodData", "m2", item_id) ?? Row("ItemReelData", "m2", item_id);
			List<JsonObject> pool = new List<JsonObject>();
			foreach (JsonNode row in (Data()["RodOptionData"] as JsonArray) ?? new JsonArray())
			{
				if (row is JsonObject) pool.Add((JsonObject)row);
			}
			string attr = "";
			for (int n = data != null ? (int)Num(data, "m30") : 0; n > 0 && pool.Count > 0; --n)
			{
				double total = 0;
				foreach (JsonObject option in pool) total += Num(option, "m4");
				double draw = m_random.NextDouble() * total;
				JsonObject pick = pool[pool.Count - 1];
				foreach (JsonObject option in pool)
				{
					draw -= Num(option, "m4");
					if (draw <= 0) { pick = option; break; }
				}
				pool.Remove(pick);
				attr += Str(pick, "m1") + "0/";
			}
			return attr;
		}

		// The item's fields in the answer, and its row in update_item_list and item_extra_list.
		private static void AnswerItem(JsonObject res, Item item)
		{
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
			JsonObject jextra = new JsonObject();
			jextra["item_uid"] = item.uid;
			jextra["lock"] = item.locked;
			jextra["evo_grade"] = item.evo_grade;
			jextra["fail_count"] = 0;
			res["item_extra_list"] = new JsonArray(jextra);
		}

		/// <summary>
		/// A sell: the item goes and the sell price the client showed is added to the gold.
		/// </summary>
		private void FishingReqSellItem(Call c)
		{
			long uid = (long)Num(c.req, "item_uid");
			Item item = c.user.items.Find(i => i.uid == uid);
			int price = (int)Num(c.req, "sell_gold_price");
			if (item == null || price < 0)
			{
				c.code = RETURN_FAIL_NO_ITEM;
				c.message = "no such item";
				return;
			}
			c.user.items.Remove(item);
			c.user.gold += price;
			c.res["add_gold"] = price;
		}

		/// <summary>
		/// Locks or unlocks an item (m1 uid, m3 the state asked); answers its uid (m2) and its state.
		/// </summary>
		private void FishingReqItemLock(Call c)
		{
			long uid = (long)Num(c.req, "m1");
			Item item = c.user.items.Find(i => i.uid == uid);
			if (item == null)
			{
				c.code = RETURN_FAIL_NO_ITEM;
				c.message = "no such item";
				return;
			}
			item.locked = c.req["m3"] != null && c.req["m3"].GetValueKind() == System.Text.Json.JsonValueKind.True;
			c.res["m2"] = item.uid;
			AnswerItem(c.res, item);
		}

		/// <summary>
		/// The store's packs (cashshop_list_v2): cash packs 201 to 206 and gold packs 101 to 106, each
		/// pack's order its place in its shop.
		/// </summary>
		private void SyncLive_Shop(Call c)
		{
			JsonArray list = new JsonArray();
			for (int i = 1; i <= 6; ++i)
			{
				JsonObject cash = new JsonObject();
				cash["id"] = "20" + i;
				cash["order"] = i - 1;
				cash["cash_base"] = 10 * i * i;
				cash["price_en"] = "$" + (i * i) + ".99";
				list.Add(cash);
				JsonObject gold = new JsonObject();
				gold["id"] = "10" + i;
				gold["order"] = i - 1;
				gold["gold_base"] = 1000 * i * i;
				gold["cash_base"] = 0;
				gold["price_en"] = (10 * i * i).ToString();
				list.Add(gold);
			}
			c.res["cashshop_list_v2"] = list;
		}

		/// <summary>
		/// Resolves an item into one material (mat_001): the item goes, the material is added to the one
		/// held (or is a new item); answers the material picked (pick_item_list).
		/// </summary>
		private void FishingReqItemDisassemble2(Call c)
		{
			long uid = (long)Num(c.req, "item_uid");
			Item item = c.user.items.Find(i => i.uid == uid);
			if (item == null)
			{
				c.code = RETURN_FAIL_NO_ITEM;
				c.message = "no such item";
				return;
			}
			c.user.items.Remove(item);
			Item material = c.user.items.Find(i => i.id == "mat_001");
			if (material == null)
			{
				material = new Item();
				material.uid = m_next_item_uid++;
				material.id = "mat_001";
				c.user.items.Add(material);
			}
			material.count++;
			AnswerItem(c.res, material);
			JsonObject jpick = new JsonObject();
			jpick["item_id"] = material.id;
			jpick["item_count"] = 1;
			jpick["item_attr"] = material.attr;
			jpick["item_upgrade"] = material.upgrade;
			c.res["pick_item_list"] = new JsonArray(jpick);
		}

		/// <summary>
		/// Evolves an item (m1) with the materials listed (m3, each m1 a uid) for the gold sent (m2):
		/// the materials go, the item becomes the one its EvolutionInfo row names (m1 from, m2 to),
		/// one evolution grade up. Answers success (m2) and the item's uid (m3).
		/// </summary>
		private void FishingReqItemEvolution(Call c)
		{
			long uid = (long)Num(c.req, "m1");
			int gold_price = (int)Num(c.req, "m2");
			Item item = c.user.items.Find(i => i.uid == uid);
			string to = null;
			JsonObject table = Data();
			foreach (JsonNode row in (table["EvolutionInfo"] as JsonArray) ?? new JsonArray())
			{
				if (item != null && row is JsonObject && Str((JsonObject)row, "m1") == item.id) to = Str((JsonObject)row, "m2");
			}
			List<Item> materials = new List<Item>();
			foreach (JsonNode jmat in (c.req["m3"] as JsonArray) ?? new JsonArray())
			{
				Item material = jmat is JsonObject ? c.user.items.Find(i => i.uid == (long)Num((JsonObject)jmat, "m1") && i != item) : null;
				if (material != null) materials.Add(material);
			}
			if (item == null || to == null || materials.Count == 0)
			{
				c.code = RETURN_FAIL_NO_ITEM;
				c.message = "nothing to evolve";
				return;
			}
			if (gold_price < 0 || c.user.gold < gold_price)
			{
				c.code = RETURN_FAIL_NOT_ENOUGH;
				c.message = "not enough";
				return;
			}
			c.user.gold -= gold_price;
			item.id = to;
			item.evo_grade++;
			AnswerItem(c.res, item);
			JsonArray update = (JsonArray)c.res["update_item_list"];
			foreach (Item material in materials)
			{
				c.user.items.Remove(material);
				JsonObject jdelete = new JsonObject();
				jdelete["uid"] = material.uid;
				jdelete["action"] = "delete";
				update.Add(jdelete);
			}
			c.res["m2"] = true;
			c.res["m3"] = item.uid;
		}
	}
}
