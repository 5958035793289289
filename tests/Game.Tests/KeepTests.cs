using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Xunit;

// What the gateway's stand-in keeps from one start to the next (on one save folder): the user's gold and
// bag, a daily quest's reward, the dungeon's turn cleared and its reward taken on the next start; and
// the gateway's rules on what it kept, after its restart on the same folder.
public class KeepTests
{
	static readonly string[] Title = { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200" };

	private static string[] FromTitle(params string[] commands)
	{
		List<string> all = new List<string>(Title);
		all.AddRange(commands);
		return all.ToArray();
	}

	// A fish landed and the first-catch achievement's reward taken: the next start's fish book shows the
	// fish, and its achievements the first catch done (the sync's records and achievements).
	[Fact]
	public void FishBookAndAchievement_TheNextStartShowsTheCatchAndTheRewardTaken()
	{
		List<string> first = new List<string> { "press m_buttonGo", "wait 600", "press Loc01", "wait 100", "press m_buttonParent", "wait 1500", "press CastingBtn", "wait 250" };
		for (int i = 0; i < 14; i++) first.AddRange(new[] { "hold ReelSpool", "wait 30", "release ReelSpool", "wait 20" });
		for (int i = 0; i < 6; i++) first.AddRange(new[] { "hold ReelSpool", "wait 60", "release ReelSpool", "wait 5" });
		first.AddRange(new[] { "press m_btnSell", "wait 300", "press m_btnBack", "wait 100", "press m_buttons8", "wait 600", "press m_tmItemParent", "wait 300" });
		string[] starts = HostSession.PlayStarts(9000, null, FromTitle(first.ToArray()),
			FromTitle("press m_btnMenu", "wait 200", "press m_buttons0", "wait 300", "press m_btnEnter", "wait 300", "look",
				"escape", "wait 100", "escape", "wait 300", "press m_buttons6", "wait 400", "look"));
		Assert.Contains("gateway: FishingReqEventReward", starts[0]);
		string book = HostSession.After(starts[1], "pressed m_btnEnter");
		Assert.Contains("text: [#73EAFF]1[#FFFFFF]/4", book);
		Assert.Contains("text: Fi_0001_01", book);
		Assert.Contains("text: Caught a fish\n  text: Catch a fish\n  text: x100\n", HostSession.After(starts[1], "pressed m_buttons6"));
	}

	[Fact]
	public void Keep_TheNextStartShowsTheGoldAndTheBagTheFirstLeft()
	{
		string[] starts = HostSession.PlayStarts(3000, null,
			FromTitle("press m_btnBotShop", "wait 200", "press m_btnTab1", "wait 100", "press m_button 4", "wait 100", "press m_btnGold", "wait 300", "look"),
			FromTitle("press m_btnBotMyBag", "wait 200", "press m_btnTab1", "wait 100", "look"));
		Assert.Contains("text: 2,900", HostSession.After(starts[0], "pressed m_btnGold"));
		string bag = HostSession.After(starts[1], "pressed m_btnTab1");
		Assert.Contains("text: 2,900", bag);
		Assert.Contains("text: #S7_OptionTitle_D_rod_001", bag);
	}

	// The gold quest's reward taken (through the weekly mission at level 5) shows in that start's quest
	// list, and counts on the next start: the weekly mission of daily quests shows it done.
	[Fact]
	public void DailyQuest_ARewardTakenStaysTakenOnTheNextStart()
	{
		string[] env = { "GAME_START_EXP=1000" };
		string[] starts = HostSession.PlayStarts(4000, env,
			FromTitle("press m_btnWeeklyMissionEvent", "wait 300", "press m_buttonYes", "press m_button", "wait 400", "press m_buttonYes", "press m_btn1", "wait 400", "look",
				"escape", "wait 200", "press m_btnMenu", "wait 200", "press m_buttons1", "wait 200", "look"),
			FromTitle("press m_btnWeeklyMissionEvent", "wait 300", "look"));
		Assert.Contains("text: 3,150", HostSession.After(starts[0], "pressed m_btn1"));
		Assert.Contains("  text: Complete\n  text: Quest dq_12", HostSession.After(starts[0], "pressed m_buttons1"));
		string weekly = HostSession.After(starts[1], "pressed m_btnWeeklyMissionEvent");
		Assert.Contains("popup: PopupWeeklyMissionCamera", weekly);
		Assert.Contains("  text: Weekly Mission Type 08\n  text: 1/3", weekly);
	}

	[Fact]
	public void Dungeon_ATurnClearedThenItsRewardTakenOnTheNextStart()
	{
		List<string> dungeon = new List<string> { "press m_buttonGo", "wait 600", "wait 100", "escape", "wait 30" };
		for (int i = 0; i < 5; i++) dungeon.AddRange(new[] { "press m_btnPrevMap", "wait 100" });
		dungeon.AddRange(new[] { "press m_tmBtn", "wait 200", "escape", "wait 30" });
		List<string> first = new List<string>(dungeon) { "press m_btnEnter", "wait 1000", "press CastingBtn", "wait 100" };
		for (int i = 0; i < 40; i++) first.AddRange(new[] { "hold ReelSpool", "wait 30", "release ReelSpool", "wait 15" });
		first.AddRange(new[] { "press m_btnSell", "wait 300", "look" });
		List<string> next = new List<string>(dungeon) { "look", "press m_btnReward", "wait 300", "look" };
		string[] starts = HostSession.PlayStarts(12000, new[] { "GAME_START_EXP=7800" }, FromTitle(first.ToArray()), FromTitle(next.ToArray()));
		Assert.Contains("text: 3,010", HostSession.After(starts[0], "pressed m_btnSell"));
		Assert.Contains("  text: Fi_0001_01\n  text: Possible", HostSession.After(starts[1], "pressed m_tmBtn"));
		string taken = HostSession.After(starts[1], "pressed m_btnReward");
		Assert.Contains("gateway: FishingReqDungeonLevelReward", taken);
		Assert.Contains("  text: Fi_0001_01\n  text: Complete", taken);
		Assert.Contains("  text: Dungeon Reward Complete", taken);
	}

	// Restarted on its folder, the gateway answers the kept user as before: the same daily quest day (its
	// end ahead), and a daily quest's and the dungeon turn's rewards taken before are refused; a fresh
	// folder is a new server.
	[Fact]
	public void Gateway_RestartedOnItsFolder_KeepsTheUsersDayAndRefusesTheRewardsTaken()
	{
		string keep = Path.Combine(Path.GetTempPath(), "gateway-keep-" + Guid.NewGuid().ToString("N"));
		try
		{
			GameServer.Gateway gateway = NewGateway(keep);
			JsonObject login = Ask(gateway, "FishingReqLogin")["res"].AsObject();
			string day = (string)login["dailyquest_reset_date14"];
			Assert.InRange((int)login["dailyquest_reset_left_time"], -86400, -1);
			Assert.Equal(100, Code(Ask(gateway, "FishingReqEventReward", ",\"event_id\":\"dq_12\"")));
			string catch_fish = (string)Ask(gateway, "FishingReqDungeonTry", ",\"m1\":\"M_0002_05\"")["res"]["m2"];
			Ask(gateway, "FishingReqFishReward2", ",\"fish_id\":\"" + catch_fish + "\",\"map_id\":\"M_0002_05\"");
			JsonObject taken = Ask(gateway, "FishingReqDungeonLevelReward", ",\"m1\":\"M_0002_05\",\"m2\":1");
			Assert.Equal(100, Code(taken));
			Assert.Equal("Ba_0001_01", (string)taken["res"]["reward_item_list"][0]["id"]);

			GameServer.Gateway restarted = NewGateway(keep);
			login = Ask(restarted, "FishingReqLogin")["res"].AsObject();
			Assert.Equal(day, (string)login["dailyquest_reset_date14"]);
			Assert.Equal((int)taken["res"]["gold"], (int)login["gold"]);
			Assert.Equal(taken["res"]["item_list"].ToJsonString(), login["item_list"].ToJsonString());
			Assert.Equal(-4, Code(Ask(restarted, "FishingReqEventReward", ",\"event_id\":\"dq_12\"")));
			JsonObject again = Ask(restarted, "FishingReqDungeonLevelReward", ",\"m1\":\"M_0002_05\",\"m2\":1");
			Assert.Equal(-1, Code(again));
			Assert.Equal("reward taken", (string)again["result"]["message"]);
			Assert.Equal(3000, (int)Ask(NewGateway(keep + "-fresh"), "FishingReqLogin")["res"]["gold"]);
		}
		finally
		{
			Directory.Delete(keep, true);
			if (Directory.Exists(keep + "-fresh")) Directory.Delete(keep + "-fresh", true);
		}
	}

	private static int Code(JsonObject answer)
	{
		return (int)answer["result"]["code"];
	}

	// One api call through the gateway's envelope (a seq text request, as the client sends it) for one user.
	private static JsonObject Ask(GameServer.Gateway gateway, string api, string fields = "")
	{
		string json = "{\"api\":\"" + api + "\",\"sid\":\"s1\",\"key_dec\":0" + fields + "}";
		byte[] bin = Encoding.UTF8.GetBytes(json);
		string md5 = Convert.ToHexString(MD5.HashData(bin)).ToLowerInvariant();
		string answer = gateway.Handle(md5 + "00" + Convert.ToBase64String(bin));
		return JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(answer.Substring(32)))) as JsonObject;
	}

	private static GameServer.Gateway NewGateway(string keep)
	{
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
		{
			string data = Path.Combine(d.FullName, "game", "data");
			if (!Directory.Exists(data)) continue;
			GameServer.Gateway gateway = new GameServer.Gateway("http://127.0.0.1", 0, data);
			gateway.Keep(keep);
			return gateway;
		}
		throw new DirectoryNotFoundException("game/data");
	}
}
