using System.Collections.Generic;
using Xunit;

// Every spot of the world map fished: a spot beyond the first map's first opens its fishing
// scene from its map's file, and its fish (MapFishData) is cast for, landed and sold, as the README's lines
// play it with the level the spot needs.
public class SpotTests
{
	// From the start to the world map, the spot pressed and its fishing scene loaded; the extra presses
	// come between the world map and the spot.
	private static List<string> ToSpot(string spot, params string[] before)
	{
		List<string> commands = new List<string> { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200", "press m_buttonGo", "wait 600" };
		commands.AddRange(before);
		commands.AddRange(new[] { "press " + spot, "wait 100", "press m_buttonParent", "wait 1500" });
		return commands;
	}

	// The cast, the reeling that lands the fish, and the catch sold.
	private static string CastLandAndSell(int frames, string exp, List<string> commands)
	{
		commands.AddRange(new[] { "press CastingBtn", "wait 250" });
		commands.AddRange(WorldMapTests.Reeling());
		commands.AddRange(new[] { "look", "press m_btnSell", "wait 300", "look" });
		return HostSession.Play(frames, new[] { "GAME_START_EXP=" + exp }, commands.ToArray());
	}

	// The first map's second spot (level 2): the zero area's start package offer closed with the back
	// key, its fish landed and paid.
	[Fact]
	public void FirstMapSecondSpot_ItsFishIsLandedAndPaid()
	{
		List<string> commands = ToSpot("Loc02");
		commands.AddRange(new[] { "look", "escape", "wait 100" });
		string output = CastLandAndSell(5800, "150", commands);
		Assert.Contains("popup: PopupEvent2Camera", HostSession.After(output, "pressed m_buttonParent"));
		string landed = HostSession.After(output, "release ReelSpool");
		Assert.Contains("popup: PopupLandingSuccessCamera", landed);
		Assert.Contains("  text: Fi_0001_01", landed);
		Assert.Matches(@"text: 3,0(0[5-9]|10)\n", HostSession.After(output, "pressed m_btnSell"));
	}

	// The second map's first spot (level 3, the page the world map opens on) has a fish of its own: a
	// longer one that pays more than the first spot's (5 to 10 gold).
	[Fact]
	public void SecondMapFirstSpot_ItsOwnFishPaysItsGold()
	{
		string output = CastLandAndSell(5600, "300", ToSpot("Loc01"));
		string landed = HostSession.After(output, "release ReelSpool");
		Assert.Contains("  text: Fi_0003_01", landed);
		Assert.Matches(@"  text: \+(1[7-9]|2\d|30)\n", landed);
		Assert.Matches(@"text: 3,0(1[7-9]|2\d|30)\n", HostSession.After(output, "pressed m_btnSell"));
	}

	// The last level (20, from 19,000 exp; LevelData's last row reaches to 21,000): its exp shows from its own
	// start, and a fish sold there adds its exp with no level-up (the seventh map's first spot, the page the
	// world map opens on, past its NPC's dialog).
	[Fact]
	public void LastLevel_ItsExpShowsFromItsStartAndASalePopsNoLevelUp()
	{
		string output = CastLandAndSell(5800, "20000", ToSpot("Loc01", "wait 100", "escape", "wait 30"));
		Assert.Contains("text: M_0007_01_Name", HostSession.After(output, "pressed Loc01"));
		string sold = HostSession.After(output, "pressed m_btnSell");
		Assert.Contains("text: 20\ntext: 50%\n", sold);
		Assert.DoesNotContain("PopupLevelUpV2Camera", sold);
	}
}
