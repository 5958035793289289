using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

// The contest and the dungeon from the world map, played as a person would (README, "Division, contest, dungeon").
public class ContestDungeonTests
{
	// a level-13 user on the world map, past the NPC's dialog, on the first page
	static readonly string[] ToFirstPage = { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200", "press m_buttonGo", "wait 600",
		"wait 100", "escape", "wait 30", "press m_btnPrevMap", "press m_btnPrevMap", "press m_btnPrevMap", "press m_btnPrevMap", "press m_btnPrevMap", "press m_btnPrevMap" };

	// the contest's fishing starts with no record of the user's; a catch, reeled in short pulls and sold, becomes
	// the user's record in the live ranking (its length, as the landing showed it)
	[Fact]
	public void Contest_EnteredFishedAndTheCatchRanks()
	{
		List<string> commands = new List<string>(ToFirstPage);
		commands.AddRange(new[] { "wait 100", "press Loc04", "wait 200", "press m_objBtnBlue", "wait 200", "press m_btnEnter", "wait 1000", "look",
			"press CastingBtn", "wait 100" });
		for (int i = 0; i < 40; i++) commands.AddRange(new[] { "hold ReelSpool", "wait 30", "release ReelSpool", "wait 15" });
		commands.AddRange(new[] { "look", "press m_btnSell", "wait 300", "look" });
		string output = HostSession.Play(6400, new[] { "GAME_START_EXP=7800" }, commands.ToArray());
		string entered = HostSession.After(output, "pressed m_btnEnter");
		Assert.Contains("== scene InGameScene", entered);
		Assert.Matches(@"text: Contest Ranking My Rank\n(text: .*\n){0,2}text: ---\n", entered);
		Assert.Contains("text: 2.00 ft\ntext: Tae\ntext: 1.71 ft\ntext: Mina\n", entered);
		Match landed = Regex.Match(HostSession.After(output, "pressed CastingBtn"), @"popup: PopupLandingSuccessCamera\n  text: Fi_0001_01\n  text: (\S+ ft)\n");
		Assert.True(landed.Success, "no catch landed");
		string sold = HostSession.After(output, "pressed m_btnSell");
		Assert.Contains("gateway: FishingReqFishReward2", sold);
		Assert.Matches(@"text: Contest Ranking My Rank\n(text: .*\n){0,2}text: " + Regex.Escape(landed.Groups[1].Value) + "\n", sold);
	}

	// the results tab lists the contest that ended before the server's start; its ranking holds the results
	// the server keeps for it (the other users' lengths, longest first) and the user, who took no part, last
	[Fact]
	public void Contest_ResultsTabShowsAPastContestsRanking()
	{
		List<string> commands = new List<string>(ToFirstPage);
		commands.AddRange(new[] { "wait 100", "press Loc04", "wait 200", "press BtnResult", "wait 100", "press m_objBtnBlue", "wait 200", "look" });
		string output = HostSession.Play(3500, new[] { "GAME_START_EXP=7800" }, commands.ToArray());
		string shown = HostSession.After(output, "pressed m_objBtnBlue");
		Assert.Contains("popup: PopupContestRankingCamera", shown);
		Assert.Matches(@"text: Lv 18\n  text: 4\.66 ft\n  text: Lv 20\n  text: 3\.87 ft\n  text: Lv 16\n  text: 3\.12 ft", shown);
		Assert.Matches(@"text: Lv 13\n  text: 0\.0 in\n  text: 4\n", shown);
	}

	// the turn's fish, reeled in short pulls (held 30 frames, let go 15), lands and is sold: gold 3,000 + 10
	[Fact]
	public void Dungeon_ATurnFishedLandedAndSold()
	{
		List<string> commands = new List<string>(ToFirstPage);
		commands.AddRange(new[] { "press m_btnNextMap", "wait 100", "press m_tmBtn", "wait 200", "escape", "wait 30",
			"press m_btnReward", "wait 100", "look", "press m_buttonYes", "wait 30", "press m_btnEnter", "wait 1000", "press CastingBtn", "wait 100" });
		for (int i = 0; i < 40; i++) commands.AddRange(new[] { "hold ReelSpool", "wait 30", "release ReelSpool", "wait 15" });
		commands.AddRange(new[] { "look", "press m_btnSell", "wait 300", "look" });
		string output = HostSession.Play(6400, new[] { "GAME_START_EXP=7800" }, commands.ToArray());
		// the turn's reward asked for before the turn is cleared
		Assert.Contains("popup: PopupCamera\n  text: Notice\n  text: Need Clear", HostSession.After(output, "pressed m_btnReward"));
		string cast = HostSession.After(output, "pressed CastingBtn");
		Assert.Contains("gateway: FishingReqDungeonTry", cast);
		Assert.Contains("popup: PopupLandingSuccessCamera\n  text: Fi_0001_01", cast);
		string sold = HostSession.After(output, "pressed m_btnSell");
		Assert.Contains("gateway: FishingReqFishReward2", sold);
		Assert.Contains("text: 3,010", sold);
		Assert.DoesNotContain("Exception", output);
	}
}
