/*
 * The host is driven through HostSession.Play with GAME_START_EXP and GAME_START_GOLD settings.
 * Each script is prefixed by ToCreatePopup with the title steps, the guild button and an escape.
 * Pressed markers in the output bound the slices the assertions read, and where a later look would
 * also match, a slice is cut at the next press or the next scene dump. The teamwork round test
 * uses PlayStarts, so its second start shares the first one's save folder. The last test uses no
 * host: it swaps GuildInfo's static board list and restores it in a finally block.
 */
using Xunit;

// The guild from the main title at level 17 (GAME_START_EXP=14000): the create popup's messages, a create that
// makes the user the guild's master, its board, buffs and teamwork, and a joined guild's battle.
public class GuildTests
{
	/// <summary>
	/// Returns a new array of the fixed prefix followed by more, leaving both inputs as they were.
	/// </summary>
	static string[] ToCreatePopup(params string[] more)
	{
		string[] start = { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_btnGuild", "wait 300", "escape", "wait 300" };
		string[] all = new string[start.Length + more.Length];
		start.CopyTo(all, 0);
		more.CopyTo(all, start.Length);
		return all;
	}

	[Fact]
	public void Create_EmptyNameThenTooLittleGold_ShowsTheirMessages()
	{
		// The first yes is pressed with the name field empty; the script then presses m_buttonYes
		// 2, types a name and presses yes again with only 100,000 gold at start.
		string output = HostSession.Play(4500, new[] { "GAME_START_EXP=14000", "GAME_START_GOLD=100000" }, ToCreatePopup(
			"press UITab_Btn", "wait 50", "press m_buttonYes", "wait 150", "look", "press m_buttonYes 2", "wait 100",
			"type m_txtfd_GuildName Anglers", "press m_buttonYes", "wait 300", "look"));
		string empty = HostSession.After(output, "pressed UITab_Btn");
		// The empty-name attempt shows the unlocalised error key for FishingResGuildCreate with
		// -4.
		Assert.Contains("#ErrorMsg_FishingResGuildCreate-4", empty);
		string poor = HostSession.After(output, "pressed m_buttonYes 2");
		Assert.Contains("text: Not Enough Gold", poor);
		Assert.Contains("text: 100,000", poor);
	}

	[Fact]
	public void SearchListsTwoGuilds_JoinMakesTheUserAMember()
	{
		// With no GAME_START_GOLD, the script searches and joins a listed guild rather than
		// creating one.
		string output = HostSession.Play(5500, new[] { "GAME_START_EXP=14000" }, ToCreatePopup(
			"press m_buttonYes", "wait 100", "press m_btnYes", "wait 300", "look", "press m_btnBG", "wait 200",
			"press m_buttonYes 2", "wait 300", "press m_buttonYes", "wait 400", "press UITab_Btn 1", "wait 100", "look"));
		string found = HostSession.After(output, "pressed m_btnYes");
		Assert.Contains("text: 1 / 100", found);
		// The trailing newline keeps this from failing on a line that merely starts with 1 / 0,
		// such as 1 / 00.
		Assert.DoesNotContain("text: 1 / 0\n", found);
		string joined = HostSession.After(output, "pressed m_buttonYes 2");
		Assert.Contains("popup: PopupGuildMgrV2Camera", joined);
		// A joining user shows grade 200, while a guild's creator shows 400 in the next test.
		Assert.Contains("text: MEMBER GRADE 200", joined);
	}

	[Fact]
	public void Create_WithEnoughGold_MakesTheUserItsMaster()
	{
		string output = HostSession.Play(5000, new[] { "GAME_START_EXP=14000", "GAME_START_GOLD=6000000" }, ToCreatePopup(
			"press UITab_Btn", "wait 50", "type m_txtfd_GuildName Anglers", "press m_buttonYes", "wait 400", "look",
			"press m_buttonClose", "wait 400", "escape", "wait 300", "press UITab_Btn 1", "wait 100", "look"));
		string created = HostSession.After(output, "pressed m_buttonYes");
		Assert.Contains("text: GUILD CREATE COMPLETE", created);
		Assert.Contains("text: 1,000,000", created);
		// The slice starts at the close press, so the look after UITab_Btn 1 supplies the grade.
		Assert.Contains("text: MEMBER GRADE 400", HostSession.After(output, "pressed m_buttonClose"));
	}

	[Fact]
	public void Board_TwoPostsShow()
	{
		string output = HostSession.Play(6000, new[] { "GAME_START_EXP=14000", "GAME_START_GOLD=6000000" }, ToCreatePopup(
			"press UITab_Btn", "wait 50", "type m_txtfd_GuildName Anglers", "press m_buttonYes", "wait 400",
			"press m_buttonClose", "wait 400", "escape", "wait 300", "press UITab_Btn 5", "wait 100",
			"press m_guildBoardEditBtn", "wait 200", "type m_tfContents Hello", "press m_objBtnLeft", "wait 200",
			"press m_guildBoardEditBtn", "wait 200", "type m_tfContents Second", "press m_objBtnLeft", "wait 200", "look"));
		string board = HostSession.After(output, "pressed m_objBtnLeft");
		// Skips to the first scene dump after the last post's press.
		board = board.Substring(board.IndexOf("== scene"));
		// Searching from index 1 finds where the next dump starts, so the slice holds exactly one
		// dump; if there is no second dump, IndexOf gives -1 and Substring throws.
		board = board.Substring(0, board.IndexOf("== scene", 1));
		// Splitting on the marker yields one more piece than it has occurrences, so two posts give
		// three pieces.
		Assert.Equal(2, board.Split("button: m_msgAreaBtn").Length - 1);
	}

	[Fact]
	public void Buffs_TwoBoughtWithTheGuildsGold_ThenTooLittleShowsItsMessage()
	{
		// Each buff takes four presses: the list item, the guild gold button, then m_buttonYes 2
		// twice. A look follows the second buff, and then a third item is tried.
		string output = HostSession.Play(5600, new[] { "GAME_START_EXP=14000", "GAME_START_GOLD=6000000" }, ToCreatePopup(
			"press UITab_Btn", "wait 50", "type m_txtfd_GuildName Anglers", "press m_buttonYes", "wait 400",
			"press m_buttonClose", "wait 400", "escape", "wait 300", "press UITab_Btn 2", "wait 200",
			"press m_imgBGListItem", "wait 200", "press m_btnGuildGold", "wait 100", "press m_buttonYes 2", "wait 300", "press m_buttonYes 2", "wait 100",
			"press m_imgBGListItem 2", "wait 200", "press m_btnGuildGold", "wait 100", "press m_buttonYes 2", "wait 300", "press m_buttonYes 2", "wait 100", "look",
			"press m_imgBGListItem 3", "wait 200", "press m_btnGuildGold", "wait 100", "look"));
		string bought = HostSession.After(output, "pressed m_buttonYes 2");
		// The slice runs from the second buff's final confirm to the third item's press, so only
		// the look between them is checked.
		bought = bought.Substring(0, bought.IndexOf("pressed m_imgBGListItem 3"));
		Assert.Equal(2, bought.Split("text: In Use").Length - 1);
		Assert.DoesNotContain("text: 5,000,000", bought);
		Assert.Contains("text: Not Enough Guild Gold", HostSession.After(output, "pressed m_imgBGListItem 3"));
	}

	[Fact]
	public void Battle_AJoinedGuildsRunningBattle_ShowsItsStateAndRivalWithItsInfo()
	{
		string output = HostSession.Play(5800, new[] { "GAME_START_EXP=14000" }, ToCreatePopup(
			"press m_buttonYes", "wait 100", "press m_btnYes", "wait 300", "press m_btnBG", "wait 200",
			"press m_buttonYes 2", "wait 300", "press m_buttonYes", "wait 400", "escape", "wait 100",
			"press m_buttonGo", "wait 700", "press m_btnOK", "wait 200", "press m_btnOK", "wait 200", "escape", "wait 30",
			"press m_btnBotGuildBattle", "wait 300", "look", "press m_btnRivalGuildInfo", "wait 300", "look"));
		string battle = HostSession.After(output, "pressed m_btnBotGuildBattle");
		// The slice is cut at the rival info press, so the battle popup's look is checked alone.
		battle = battle.Substring(0, battle.IndexOf("pressed m_btnRivalGuildInfo"));
		Assert.Contains("popup: PopupGuildBattleCamera", battle);
		Assert.Contains("text: Guild Battle State 2 Time", battle);
		Assert.Contains("text: Bluefin", battle);
		Assert.Contains("text: Riverside", battle);
		string rival = HostSession.After(output, "pressed m_btnRivalGuildInfo");
		Assert.Contains("popup: PopupGuildInfoV2Camera", rival);
		Assert.Contains("text: Calm waters", rival);
	}

	[Fact]
	public void Teamwork_ShowsTheOpenRoundAndTheMembersTries()
	{
		string output = HostSession.Play(4000, new[] { "GAME_START_EXP=14000", "GAME_START_GOLD=6000000" }, ToCreatePopup(
			"press UITab_Btn", "wait 50", "type m_txtfd_GuildName Anglers", "press m_buttonYes", "wait 400",
			"press m_buttonClose", "wait 400", "escape", "wait 300", "press m_tmBtnGuildShop", "wait 300", "look"));
		string teamwork = HostSession.After(output, "pressed m_tmBtnGuildShop");
		Assert.Contains("popup: PopupGuildTeamworkCamera", teamwork);
		Assert.Contains("text: Try Count", teamwork);
		Assert.Contains("text: /5", teamwork);
		// The remaining time must read 00:MM:SS with minutes 00 to 49; for example, 00:47:12
		// passes and 00:52:00 fails.
		Assert.Matches("text: 00:[0-4][0-9]:[0-5][0-9]", teamwork);
	}

	// Two catches in the round fill the guild's chest (33 of its first level's 50, then its second level) and the
	// member's points, which the next start's teamwork popup shows on its point tab.
	[Fact]
	public void TeamworkRound_CatchesFillTheChestUpItsLevelsAndTheMembersPoints()
	{
		var first = new System.Collections.Generic.List<string>(ToCreatePopup("press UITab_Btn", "wait 50", "type m_txtfd_GuildName Anglers",
			"press m_buttonYes", "wait 400", "press m_buttonClose", "wait 400", "escape", "wait 300", "press m_tmBtnGuildShop", "wait 300",
			"press m_buttonYes 2", "wait 1500"));
		// Each of the two casts reels with 14 short holds and 6 longer ones, then sells the catch
		// and looks.
		for (int cast = 0; cast < 2; cast++)
		{
			first.AddRange(new[] { "press CastingBtn", "wait 250" });
			for (int i = 0; i < 14; i++) first.AddRange(new[] { "hold ReelSpool", "wait 30", "release ReelSpool", "wait 20" });
			for (int i = 0; i < 6; i++) first.AddRange(new[] { "hold ReelSpool", "wait 60", "release ReelSpool", "wait 5" });
			first.AddRange(new[] { "press m_btnSell", "wait 300", "look" });
		}
		// The second start runs on the same save folder, skips guild creation and opens the
		// teamwork popup's tab 8.
		string[] starts = HostSession.PlayStarts(11000, new[] { "GAME_START_EXP=14000", "GAME_START_GOLD=6000000" }, first.ToArray(),
			new[] { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200", "press m_btnGuild", "wait 300",
				"press m_tmBtnGuildShop", "wait 300", "press UITab_Btn 8", "wait 100", "look" });
		// Taken from the last sell press, this slice holds the second catch's look.
		string caught = HostSession.After(starts[0], "pressed m_btnSell");
		Assert.Contains("text: Gc_0001_02\ntext: 36/100", caught);
		// Cutting starts[0] at its length minus the slice's length leaves everything before the
		// last sell, which is where the first catch's look is.
		Assert.Contains("text: Gc_0001_01\ntext: 33/50", starts[0].Substring(0, starts[0].Length - caught.Length));
		Assert.Contains("text: Lv 17\n  text: 86", HostSession.After(starts[1], "pressed UITab_Btn 8"));
	}

	[Fact]
	public void TeamworkRound_EnteredFromTheGuild_IsFishedAndItsCatchSold()
	{
		var commands = new System.Collections.Generic.List<string> { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1",
			"wait 200", "press m_btnGuild", "wait 300", "escape", "wait 300", "press UITab_Btn", "wait 50", "type m_txtfd_GuildName Anglers",
			"press m_buttonYes", "wait 400", "press m_buttonClose", "wait 400", "escape", "wait 300", "press m_tmBtnGuildShop",
			"wait 300", "press m_buttonYes 2", "wait 1500", "press CastingBtn", "wait 250" };
		for (int i = 0; i < 14; i++) commands.AddRange(new[] { "hold ReelSpool", "wait 30", "release ReelSpool", "wait 20" });
		for (int i = 0; i < 6; i++) commands.AddRange(new[] { "hold ReelSpool", "wait 60", "release ReelSpool", "wait 5" });
		commands.AddRange(new[] { "look", "press m_btnSell", "wait 300", "look" });
		string output = HostSession.Play(7800, new[] { "GAME_START_EXP=14000", "GAME_START_GOLD=6000000" }, commands.ToArray());
		// Nothing printed after the round is entered may name an exception.
		Assert.DoesNotContain("Exception", HostSession.After(output, "pressed m_buttonYes 2"));
		Assert.Contains("gateway: FishingReqGuildGoldenTry", output);
		string landed = HostSession.After(output, "pressed CastingBtn");
		Assert.Contains("text: Guild Teamwork Try Count", landed);
		Assert.Contains("popup: PopupLandingSuccessCamera", landed);
		Assert.Contains("text: Fi_0001_01", landed);
		// At landing the try counter still reads 5 of 5, and after the sale it reads 4.
		Assert.Contains("text: Guild Teamwork Try Count\ntext: 5\ntext: /5", landed);
		Assert.Contains("text: 1,000,006", HostSession.After(output, "pressed m_btnSell"));
		Assert.Contains("text: Guild Teamwork Try Count\ntext: 4\ntext: /5", HostSession.After(output, "pressed m_btnSell"));
	}

	// The board's new mark (GuildInfo.IsNewBoard): posts newer than the last index the user saw (none seen yet)
	// are new.
	[Fact]
	public void Board_PostsNewerThanTheSavedIndex_AreNew()
	{
		// ListGuildBoard is static and shared, so the test keeps the original and works on an
		// empty list of its own.
		System.Collections.Generic.List<FishingGuildBoardData> board = GuildInfo.ListGuildBoard;
		GuildInfo.ListGuildBoard = new System.Collections.Generic.List<FishingGuildBoardData>();
		try
		{
			foreach (int index in new[] { 1, 2 })
			{
				FishingGuildBoardData post = new FishingGuildBoardData();
				post.m_iIndex = index;
				GuildInfo.ListGuildBoard.Add(post);
			}
			// With no saved BoardIndex, both posts should count as new.
			Assert.Null(UserInfo.GetFirstEnter("BoardIndex"));
			Assert.True(GuildInfo.IsNewBoard());
		}
		finally
		{
			// The list is restored even when an assertion fails, so later tests see the original.
			GuildInfo.ListGuildBoard = board;
		}
	}
}
