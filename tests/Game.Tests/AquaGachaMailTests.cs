using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Xunit;

// The aquarium, gacha and mail box jobs as the README gives them, from the start with the tutorial skipped.
public class AquaGachaMailTests
{
	private static readonly string[] s_start = { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200" };

	private static string[] Start(params string[] commands)
	{
		string[] all = new string[s_start.Length + commands.Length];
		s_start.CopyTo(all, 0);
		commands.CopyTo(all, s_start.Length);
		return all;
	}

	// The welcome gifts are listed and taken: the gold gift raises the gold, the lure goes to the bag; the
	// energy tab shows its (empty) list. "Empty" shows only there, and each mail's row only its state.
	[Fact]
	public void MailBox_ListsAndTakesTheWelcomeGifts()
	{
		string output = HostSession.Play(5000, Start("press m_btnMailBox", "wait 300", "look",
			"press m_btnTakeItem", "wait 100", "look", "press m_buttonYes", "wait 50",
			"press m_btnTakeItem", "wait 100", "press m_buttonYes", "wait 50", "look",
			"press m_btnEnergyTap", "wait 50", "look"));
		Assert.Contains("popup: PopupMailBoxV2Camera", output);
		Assert.Contains("text: 500", output);
		Assert.Contains("text: 5\n", output);
		Assert.Contains("text: ITEM GET", output);
		string listed = output.Substring(output.IndexOf("pressed m_btnMailBox"), output.IndexOf("pressed m_btnTakeItem") - output.IndexOf("pressed m_btnMailBox"));
		Assert.Contains("  text: Receive\n", listed);
		Assert.DoesNotContain("text: Complete", listed);
		Assert.DoesNotContain("text: Empty", listed);
		string taken = HostSession.After(output, "pressed m_btnTakeItem");
		taken = taken.Substring(0, taken.IndexOf("pressed m_btnEnergyTap"));
		Assert.Contains("  text: Complete", taken);
		Assert.DoesNotContain("  text: Receive\n", taken);
		Assert.Contains("text: 3,500", HostSession.After(output, "pressed m_btnTakeItem"));
		Assert.Contains("text: Empty", HostSession.After(output, "pressed m_btnEnergyTap"));
	}

	// The gold (silver) box opens twice for its gold price, each time showing the item drawn; the third
	// open finds too little gold and shows its message.
	[Fact]
	public void Gacha_GoldBoxDrawsTwiceThenTooLittleGold()
	{
		string output = HostSession.Play(5500, Start("press m_btnBotGacha", "wait 300", "press m_btnGachaBoxs1", "wait 200",
			"press m_btnPlayGacha", "wait 800", "look", "press m_btnClose", "wait 100",
			"press m_btnPlayGacha", "wait 800", "look", "press m_btnClose", "wait 100",
			"press m_btnPlayGacha", "wait 200", "look"));
		string first = HostSession.After(output, "pressed m_btnPlayGacha");
		Assert.Contains("popup: PopupItemDetailCamera", output);
		Assert.Contains("text: 1,800", output);
		Assert.Contains("text: 600", first);
		Assert.Contains("text: Not Enough Gold", first);
	}

	// The cash box's select button lists the cash gachas of the game data, two a row: its one cash gacha
	// (an odd count) gets a row and a button of its own.
	[Fact]
	public void Gacha_CashSelectListsTheOneCashGacha()
	{
		string output = HostSession.Play(3000, Start("press m_btnBotGacha", "wait 300", "press m_btnSelectCashGacha", "wait 200", "look"));
		string shown = HostSession.After(output, "popup: PopupGachaSelectCamera");
		Assert.Contains("popup: PopupGachaSelectCamera", output);
		Assert.Contains("button: m_btnSelect \"gacha_001\"", shown);
	}

	// The aquarium list shows the user's aquarium with its fish count; its picture makes it the main
	// aquarium (the gateway keeps it); entering it shows its name, count and fish slots.
	[Fact]
	public void Aquarium_ListSetsTheMainAquariumAndEntersIt()
	{
		string output = HostSession.Play(4000, Start("press m_btnMainAqua", "wait 400", "look",
			"press m_btnMainAqua", "wait 100", "press m_btnEnterAqua", "wait 200", "look"));
		Assert.Contains("popup: PopupAquaListCamera", output);
		Assert.Contains("text: (0/10)", output);
		Assert.Contains("gateway: FishingReqSetMainAqua", HostSession.After(output, "pressed m_btnMainAqua"));
		string shown = HostSession.After(output, "pressed m_btnEnterAqua");
		Assert.Contains("text: Aq_0001_01", shown);
		Assert.Contains("text: Aqua Empty Slot", shown);
		Assert.DoesNotContain("popup: PopupAquaListCamera", shown);
	}

	// The list's add-slot button buys the next upgrade's slots (10 to 12), a sale row's buy button a
	// second aquarium, each for its gold; the next slots, dearer than the gold left, show its message.
	[Fact]
	public void Aquarium_ListBuysSlotsAndASecondAquarium()
	{
		string output = HostSession.Play(3500, Start("press m_btnMainAqua", "wait 400", "look",
			"press m_btnAddSlot", "wait 100", "press m_arrBtn3", "wait 200",
			"press m_btnBuyAqua", "wait 100", "press m_arrBtn3", "wait 200", "look",
			"press m_btnAddSlot 2", "wait 100", "press m_arrBtn3", "wait 100", "look",
			"press m_buttonYes", "press m_btnClose", "wait 300", "look"));
		Assert.Contains("button: m_btnBuyAqua", output);
		string bought = HostSession.After(output, "pressed m_btnBuyAqua");
		Assert.Contains("text: (0/12)", bought);
		Assert.Contains("text: (0/10)", bought);
		Assert.DoesNotContain("button: m_btnBuyAqua", bought);
		string poor = HostSession.After(output, "pressed m_btnAddSlot 2");
		Assert.Contains("text: Not Enough Gold", poor);
		Assert.Contains("text: 1,500", HostSession.After(output, "pressed m_btnClose"));
	}

	// A friend's info popup (a tap on the friend in the friends list) visits the friend's aquarium:
	// its fish are shown, and a fish there is not the player's to sell.
	[Fact]
	public void Aquarium_FriendsAquariumIsVisited()
	{
		string output = HostSession.Play(5500, new[] { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_btnBotFriend", "wait 200", "press m_btnHub", "wait 600", "press m_btnBackground", "wait 900",
			"press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_btnBotFriend", "wait 300", "press m_btnSlideArea 2", "wait 300", "look",
			"press m_btnGoAqua", "wait 600", "look", "press m_btnBackground 2", "wait 200", "press m_btnSellFish", "wait 100", "look" });
		Assert.Contains("popup: PopupUserInfoCamera", output);
		string visit = HostSession.After(output, "pressed m_btnGoAqua");
		Assert.Contains("gateway: FishingReqVisitFriendAqua", visit);
		Assert.Contains("text: Fi_0001_01", visit);
		Assert.Contains("text: Fi_0001_01\ntext: 1.39 ft\ntext: Fi_0006_01\ntext: 1.80 ft", visit);
		Assert.DoesNotContain("popup: PopupAquaCamera", HostSession.After(output, "pressed m_btnSellFish"));
	}

	// The README's reeling that lands the fish cast for (Fi_0001_01 on the first map's first spot).
	private static readonly string[] s_reeling = Reeling();

	private static string[] Reeling()
	{
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		for (int i = 0; i < 14; i++) list.AddRange(new[] { "hold ReelSpool", "wait 30", "release ReelSpool", "wait 20" });
		for (int i = 0; i < 6; i++) list.AddRange(new[] { "hold ReelSpool", "wait 60", "release ReelSpool", "wait 5" });
		return list.ToArray();
	}

	// Two fish landed and kept, the pause's aquarium button, a second aquarium bought from the list: one
	// fish tapped is moved there (its count drops), the other tapped is sold (the gold rises by its gold).
	[Fact]
	public void Aquarium_KeptFishIsMovedAndSold()
	{
		System.Collections.Generic.List<string> commands = new System.Collections.Generic.List<string>(Start(
			"press m_buttonGo", "wait 600", "press Loc01", "wait 100", "press m_buttonParent", "wait 1500", "press CastingBtn", "wait 250"));
		commands.AddRange(s_reeling);
		commands.AddRange(new[] { "press m_btnAqua", "wait 300", "press CastingBtn", "wait 250" });
		commands.AddRange(s_reeling);
		commands.AddRange(new[] { "press m_btnAqua", "wait 300", "press m_btnBack", "wait 100", "press m_buttons2", "wait 500", "look",
			"press m_btnBuyAqua", "wait 100", "press m_arrBtn3", "wait 200", "press m_btnEnterAqua", "wait 200", "look",
			"press m_btnBackground", "wait 200", "press m_btnMoveFish", "wait 100", "look", "press m_btnAction 2", "wait 200", "look",
			"press m_btnBackground", "wait 200", "press m_btnSellFish", "wait 100", "press m_arrBtn0", "wait 200", "look" });
		string output = HostSession.Play(9500, commands.ToArray());
		Assert.Contains("text: (2/10)", HostSession.After(output, "pressed m_buttons2"));
		string entered = HostSession.After(output, "pressed m_btnEnterAqua");
		Assert.Contains("text: 2,015", entered);
		Assert.Contains("popup: PopupAquaMoveListCamera", entered);
		Assert.Contains("(0/10)", HostSession.After(output, "popup: PopupAquaMoveListCamera"));
		string moved = HostSession.After(output, "pressed m_btnAction 2");
		Assert.Contains("gateway: FishingReqMoveAquaFish2", moved);
		Assert.Contains("text: Aq_0001_01\ntext: 1\n", moved);
		string sold = HostSession.After(output, "pressed m_arrBtn0");
		Assert.Contains("gateway: FishingReqSellAquaFish2", sold);
		Assert.Contains("text: 2,024", sold);
		Assert.Contains("text: Aq_0001_01\ntext: 0\n", sold);
	}

	// At level 6 a fish landed completes the daily mission's first day: its reward (100 gold) comes by
	// mail, which is listed and taken.
	[Fact]
	public void DailyMission_RewardComesByMail()
	{
		System.Collections.Generic.List<string> commands = new System.Collections.Generic.List<string>(Start(
			"press m_buttonGo", "wait 600", "escape", "wait 50", "press m_btnPrevMap", "wait 100", "press m_btnPrevMap", "wait 100",
			"press Loc01", "wait 100", "press m_buttonParent", "wait 1500", "press CastingBtn", "wait 250"));
		commands.AddRange(s_reeling);
		commands.AddRange(new[] { "press m_btnSell", "wait 300", "press m_btnBack", "wait 100", "press m_buttons0", "wait 700",
			"press m_buttonYes", "wait 50", "press m_button", "wait 300", "look", "press m_buttonYes", "wait 300",
			"press m_btnMailBox", "wait 300", "look", "press m_btnTakeItem 3", "wait 100", "press m_buttonYes", "wait 50", "look" });
		string output = HostSession.Play(8000, new[] { "GAME_START_EXP=1500" }, commands.ToArray());
		string reward = HostSession.After(output, "pressed m_button\n");
		Assert.Contains("gateway: FishingReqDailyMissionReward2", reward);
		Assert.Contains("text: New Mail Daily Mission Event", reward);
		string mails = HostSession.After(output, "pressed m_btnMailBox");
		Assert.Contains("text: 100\n", mails);
		Assert.Contains("text: 3,006", mails);
		Assert.Contains("text: 3,106", HostSession.After(output, "pressed m_btnTakeItem 3"));
	}

	// The gateway's rules these jobs rest on, through its own envelope (a seq text request, as the
	// client's sends it) for one user (the sid).
	private static JsonObject Ask(GameServer.Gateway gateway, string api, string fields = "")
	{
		string json = "{\"api\":\"" + api + "\",\"sid\":\"s1\",\"key_dec\":0" + fields + "}";
		byte[] bin = Encoding.UTF8.GetBytes(json);
		string md5 = Convert.ToHexString(MD5.HashData(bin)).ToLowerInvariant();
		string answer = gateway.Handle(md5 + "00" + Convert.ToBase64String(bin));
		return JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(answer.Substring(32)))) as JsonObject;
	}

	private static GameServer.Gateway NewGateway()
	{
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
		{
			string data = Path.Combine(d.FullName, "game", "data");
			if (Directory.Exists(data)) return new GameServer.Gateway("http://127.0.0.1", 0, data);
		}
		throw new DirectoryNotFoundException("game/data");
	}

	// A mail is paid once: taken again, it is no longer there and nothing more is paid.
	[Fact]
	public void TakeMail_PaysAMailOnce()
	{
		GameServer.Gateway gateway = NewGateway();
		Ask(gateway, "FishingReqLogin");
		JsonArray mails = (JsonArray)Ask(gateway, "FishingReqGetMail2")["res"]["mail_list"];
		JsonObject gold = null;
		foreach (JsonNode m in mails) if ((string)m["item_id"] == "Ie_9998_01") gold = (JsonObject)m;
		string take = ",\"take_mail_uids\":\"" + (long)gold["mail_uid"] + ",\"";
		JsonObject first = (JsonObject)Ask(gateway, "FishingReqTakeMailItem2", take)["res"];
		JsonObject again = (JsonObject)Ask(gateway, "FishingReqTakeMailItem2", take)["res"];
		Assert.Equal(3000 + (int)gold["item_count"], (int)first["gold"]);
		Assert.Equal((int)first["gold"], (int)again["gold"]);
		Assert.Empty((JsonArray)again["remove_mail_list"]);
		Assert.Equal(mails.Count - 1, ((JsonArray)Ask(gateway, "FishingReqGetMail2")["res"]["mail_list"]).Count);
	}

	// A gacha open with too little gold fails with the not-enough-gold code and takes nothing; one paid
	// takes the price and puts the drawn item in the bag.
	[Fact]
	public void Gacha_TooLittleGoldTakesNothing()
	{
		GameServer.Gateway gateway = NewGateway();
		Ask(gateway, "FishingReqLogin");
		JsonObject poor = Ask(gateway, "FishingReqGacha", ",\"gacha_id\":\"Gc_0002_01\",\"gold_price\":6000");
		Assert.Equal(-3, (int)poor["result"]["code"]);
		Assert.Equal(3000, (int)poor["res"]["gold"]);
		JsonObject paid = (JsonObject)Ask(gateway, "FishingReqGacha", ",\"gacha_id\":\"Gc_0002_01\",\"gold_price\":1200")["res"];
		Assert.Equal(1800, (int)paid["gold"]);
		string id = (string)paid["item_id"];
		Assert.Contains(id, new[] { "lure_001", "line_002" });
		Assert.Contains(((JsonArray)paid["item_list"]), i => (string)i["item_id"] == id);
	}

	// An aquarium is bought once, and its slots only to the next upgrade the game data holds; a refused
	// buy takes no gold.
	[Fact]
	public void BuyAquarium_OnceAndSlotsToTheNextUpgrade()
	{
		GameServer.Gateway gateway = NewGateway();
		Ask(gateway, "FishingReqLogin");
		JsonObject bought = (JsonObject)Ask(gateway, "FishingReqBuyCashItem", ",\"action\":\"BUY_AQUA\",\"aqua_id\":\"Aq_0002_01\",\"gold_price\":1000")["res"];
		Assert.Equal(2000, (int)bought["gold"]);
		Assert.Equal(10, (int)bought["aqua_size"]);
		JsonObject again = Ask(gateway, "FishingReqBuyCashItem", ",\"action\":\"BUY_AQUA\",\"aqua_id\":\"Aq_0002_01\",\"gold_price\":1000");
		Assert.Equal(-4, (int)again["result"]["code"]);
		Assert.Equal(2000, (int)again["res"]["gold"]);
		string slot = ",\"action\":\"BUY_AQUASLOT\",\"aqua_id\":\"Aq_0001_01\",\"gold_price\":500,\"aqua_upgrade\":";
		Assert.Equal(-4, (int)Ask(gateway, "FishingReqBuyCashItem", slot + "3")["result"]["code"]);
		JsonObject slots = (JsonObject)Ask(gateway, "FishingReqBuyCashItem", slot + "2")["res"];
		Assert.Equal(1500, (int)slots["gold"]);
		Assert.Equal(12, (int)slots["aqua_size"]);
		JsonArray aquas = (JsonArray)Ask(gateway, "FishingReqSyncLive")["res"]["aquarium_list"];
		Assert.Contains(aquas, a => (string)a["aqua_id"] == "Aq_0001_01" && (int)a["aqua_upgrade"] == 2);
		Assert.Contains(aquas, a => (string)a["aqua_id"] == "Aq_0002_01" && (int)a["aqua_upgrade"] == 1);
	}

	// A fish kept from a catch is listed in its aquarium and sold once for its gold.
	[Fact]
	public void AquaFish_KeptFromACatchIsSoldOnce()
	{
		GameServer.Gateway gateway = NewGateway();
		Ask(gateway, "FishingReqLogin");
		JsonObject bite = (JsonObject)Ask(gateway, "FishingReqFish", ",\"map_id\":\"map_001\"")["res"];
		string fish = ",\"fish_id\":\"" + (string)bite["fish_id"] + "\",\"map_id\":\"map_001\",\"aqua_id\":\"Aq_0001_01\"";
		JsonObject kept = (JsonObject)Ask(gateway, "FishingReqFishReward2", fish)["res"];
		long uid = (long)kept["aquafish_uid"];
		JsonArray list = (JsonArray)Ask(gateway, "FishingReqSyncLive")["res"]["aquafish_list"];
		Assert.Single(list);
		Assert.Equal(uid, (long)list[0]["aquafish_uid"]);
		JsonObject sold = (JsonObject)Ask(gateway, "FishingReqSellAquaFish2", ",\"aquafish_uid\":" + uid + ",\"aqua_id\":\"Aq_0001_01\"")["res"];
		Assert.Equal((int)kept["gold"] + (int)list[0]["fish_gold"], (int)sold["gold"]);
		Assert.Equal(-2, (int)Ask(gateway, "FishingReqSellAquaFish2", ",\"aquafish_uid\":" + uid)["result"]["code"]);
		Assert.Empty((JsonArray)Ask(gateway, "FishingReqSyncLive")["res"]["aquafish_list"]);
	}
}
