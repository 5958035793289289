using System.Collections.Generic;
using Xunit;

// What the gateway's stand-in keeps from one start to the next (on one save folder): the user's gold and
// bag, a daily quest's reward, the dungeon's turn cleared and its reward taken on the next start.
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
}
