using System.Collections.Generic;
using Xunit;

// The world map, fishing and skill practice, played from the start as the README's job lines
// play them.
public class WorldMapTests
{
	private static readonly string[] s_start = { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200", "press m_buttonGo", "wait 600" };

	private static string[] From(params string[] commands)
	{
		string[] all = new string[s_start.Length + commands.Length];
		s_start.CopyTo(all, 0);
		commands.CopyTo(all, s_start.Length);
		return all;
	}

	// The map's pages show their spots; the next page's button shows the next map and its spots, and a
	// spot opens its popup; going to a spot above the user's level shows its open condition.
	[Fact]
	public void WorldMap_PagesThroughItsMapsAndOpensASpot()
	{
		string output = HostSession.Play(3300, From("look", "press m_btnNextMap", "wait 100", "look", "press Loc01", "wait 100", "look",
			"press m_buttonParent", "wait 200", "look"));
		Assert.Contains("text: M_0001_01_Name", output);
		Assert.Contains("button: Loc01", output);
		string next = HostSession.After(output, "pressed m_btnNextMap");
		Assert.Contains("text: M_0002_Name", next);
		Assert.Contains("text: M_0002_01_Name", next);
		string spot = HostSession.After(output, "pressed Loc01");
		Assert.Contains("popup: PopupWorldmapCamera", spot);
		Assert.Contains("text: M_0002_01_Name", spot);
		// the spot is above the new user's level: its open condition answers
		string unlock = HostSession.After(output, "pressed m_buttonParent");
		Assert.Contains("popup: PopupWorldmapUnlockCamera", unlock);
		// its unlock's cash price (the map's row)
		Assert.Contains("button: m_btnBuyCash \"30\"", unlock);
	}

	// The unlock's buy (the popup's m_btnBuyCash; the top bar's comes first), confirmed, asks the gateway for the
	// map's ticket with cash; a new user holds none: the not-enough-cash message.
	[Fact]
	public void WorldMap_UnlockBuyAsksForTheTicketAndShowsTooLittleCash()
	{
		string output = HostSession.Play(3300, From("press Loc02", "wait 100", "press m_buttonParent", "wait 200",
			"press m_btnBuyCash 2", "wait 200", "press m_buttonYes", "wait 200", "look"));
		string bought = HostSession.After(output, "pressed m_buttonYes");
		Assert.Contains("gateway: FishingReqBuyCashItem", bought);
		Assert.Contains("\"action\":\"BUY_TICKET\"", bought);
		Assert.Contains("  text: Not Enough Cash", bought);
	}

	// The reeling that lands the first spot's fish (README): the reel held and let go by turns while the
	// fish fights (the tension kept between slack and the line's break), then held long as the tired fish
	// is drawn in.
	internal static string[] Reeling()
	{
		List<string> presses = new List<string>();
		for (int i = 0; i < 14; i++) presses.AddRange(new[] { "hold ReelSpool", "wait 30", "release ReelSpool", "wait 20" });
		for (int i = 0; i < 6; i++) presses.AddRange(new[] { "hold ReelSpool", "wait 60", "release ReelSpool", "wait 5" });
		return presses.ToArray();
	}

	// A new user casts, reels the fish in and lands it; kept in the aquarium, the catch pays its gold and
	// experience (both shown up).
	[Fact]
	public void Fishing_ReelingByTheTensionLandsAFishThatPays()
	{
		List<string> commands = new List<string>(From("press Loc01", "wait 100",
			"press m_buttonParent", "wait 1500", "look", "press CastingBtn", "wait 250"));
		commands.AddRange(Reeling());
		commands.AddRange(new[] { "look", "press m_btnAqua", "wait 300", "look" });
		string output = HostSession.Play(5600, commands.ToArray());
		string before = HostSession.After(output, "pressed m_buttonParent");
		before = before.Substring(0, before.IndexOf("pressed CastingBtn"));
		Assert.Contains("text: 3,000", before);
		Assert.Contains("text: 0%", before);
		string landed = HostSession.After(output, "release ReelSpool");
		Assert.Contains("popup: PopupLandingSuccessCamera", landed);
		Assert.Contains("  text: Fi_0001_01", landed);
		string kept = HostSession.After(output, "pressed m_btnAqua");
		Assert.Matches(@"text: 3,0(0[1-9]|[1-9]\d)\n", kept);
		Assert.Matches(@"text: [1-9]\d*%\n", kept);
	}

	// On a beginner's first casts the reel held too long pauses the fight at over-tension with the line-break
	// notice (for half a second it takes no input); letting the reel go then closes it and the fight goes on,
	// so the fish is still landed.
	[Fact]
	public void Fishing_TheLineBreakNoticeEndsWhenTheReelIsLetGo()
	{
		List<string> commands = new List<string>(From("press Loc01", "wait 100", "press m_buttonParent", "wait 1500",
			"press CastingBtn", "wait 275", "hold ReelSpool", "wait 40", "release ReelSpool", "wait 15", "hold ReelSpool", "wait 40",
			"release ReelSpool", "wait 15", "hold ReelSpool", "wait 40",
			"release ReelSpool", "wait 15", "hold ReelSpool", "wait 40", "look", "wait 40", "release ReelSpool", "wait 15", "look"));
		commands.AddRange(Reeling());
		commands.Add("look");
		string output = HostSession.Play(5600, commands.ToArray());
		string[] looks = HostSession.After(output, "pressed CastingBtn").Split("== scene ");
		Assert.Contains("text: Real Time Line Break Noti 01", looks[1]);
		Assert.DoesNotContain("text: Real Time Line Break Noti 01", looks[2]);
		Assert.Contains("popup: PopupLandingSuccessCamera", HostSession.After(output, "release ReelSpool"));
	}

	// A new user enters fishing from the first spot (not "Aqua Full"), casts with the casting gauge's
	// button (energy falls), reels against the fish as it runs and breaks the line, gives up and goes back
	// to the world map through the pause popup.
	[Fact]
	public void Fishing_CastSpendsEnergyAndReelingAgainstTheFishBreaksTheLine()
	{
		string output = HostSession.Play(6000, From("press Loc01", "wait 100", "press m_buttonParent", "wait 1500",
			"press CastingBtn", "wait 100", "hold ReelSpool", "wait 800", "release ReelSpool", "look",
			"press m_btnGiveUp", "wait 200", "press m_btnBack", "wait 100", "press m_buttons1", "wait 300", "look"));
		Assert.Contains("== scene InGameScene", output);
		string broken = HostSession.After(output, "release ReelSpool");
		Assert.Contains("text: 29/30", broken);
		Assert.Contains("popup: PopupLandingFailCamera", broken);
		Assert.Contains("  text: Fail", broken);
		Assert.Contains("== scene WorldMapScene", HostSession.After(output, "pressed m_buttons1"));
	}

	// The practice spot on the first page opens its popup, whose yes enters the practice scene; a round is
	// cast, fought and landed and shows its record; the next round's pause menu goes back to the world map.
	[Fact]
	public void SkillPractice_RunsToItsRecordAndBackToTheWorldMap()
	{
		List<string> commands = new List<string>(From("press LocPractice", "wait 100", "look", "press m_buttonParent", "wait 1000",
			"press ReelSpool", "wait 300"));
		for (int i = 0; i < 10; i++) commands.AddRange(new[] { "hold ReelSpool", "wait 30", "release ReelSpool", "wait 20" });
		for (int i = 0; i < 6; i++) commands.AddRange(new[] { "hold ReelSpool", "wait 60", "release ReelSpool", "wait 5" });
		commands.AddRange(new[] { "wait 200", "look", "escape", "wait 300", "press ReelSpool", "wait 100", "escape", "wait 200", "look",
			"press m_btnGoMain", "wait 300", "look" });
		string output = HostSession.Play(6000, commands.ToArray());
		Assert.Contains("popup: PopupGoSkillPracticeCamera", HostSession.After(output, "pressed LocPractice"));
		Assert.Contains("== scene InGameSkillScene", HostSession.After(output, "pressed m_buttonParent"));
		string landed = HostSession.After(output, "release ReelSpool");
		Assert.Contains("popup: PopupSkillRecordCamera", landed);
		Assert.Contains("  text: My Record", landed);
		Assert.Contains("popup: PopupSkillStartCamera", HostSession.After(output, "pressed ReelSpool"));
		Assert.Contains("== scene WorldMapScene", HostSession.After(output, "pressed m_btnGoMain"));
		Assert.DoesNotContain("Exception", output);
	}
}
