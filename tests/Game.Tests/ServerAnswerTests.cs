using Xunit;

// What the gateway stand-in answers from the users it keeps, played as the README's lines play it:
// the member's friends ranked by their points and each one's own equipment; the member's points and rank after a
// catch; the level-up event's steps reached at the user's level, their rewards by mail with their items' attributes.
public class ServerAnswerTests
{
	static readonly string[] Start = { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200" };
	static readonly string[] SignIn = { "press m_btnBotFriend", "wait 200", "press m_btnHub", "wait 600", "press m_btnBackground", "wait 900",
		"press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200" };

	static string[] Lines(params string[][] parts)
	{
		System.Collections.Generic.List<string> all = new System.Collections.Generic.List<string>();
		foreach (string[] part in parts) all.AddRange(part);
		return all.ToArray();
	}

	[Fact]
	public void Friends_RankedByTheirPoints_EachInfoShowsTheirOwnEquipment()
	{
		string output = HostSession.Play(8000, Lines(Start, SignIn, new[] { "press m_btnMenu", "wait 200", "press m_buttons5", "wait 200", "look",
			"escape", "wait 100", "escape", "wait 100", "press m_btnBotFriend", "wait 300", "press m_btnSlideArea 2", "wait 300",
			"press m_tmItemParent", "wait 200", "look", "escape", "wait 200", "escape", "wait 200", "press m_btnSlideArea 3", "wait 300",
			"press m_tmItemParent", "wait 200", "look" }));
		Assert.Contains("text: 1. Mina  120\n2. Joon  80\n3. ", HostSession.After(output, "pressed m_buttons5"));
		string mina = HostSession.After(output, "pressed m_btnSlideArea 2");
		Assert.Contains("text: +1 rod_002", mina.Substring(0, mina.IndexOf("pressed m_btnSlideArea 3")));
		string joon = HostSession.After(output, "pressed m_btnSlideArea 3");
		Assert.Contains("popup: PopupEquipDetailCamera\n  text: Button OK\n  text: rod_001\n", joon);
	}

	// A member's catch gives its points: the ranking shows them, the member's rank and the world's list of
	// the users kept and the other users by their points.
	[Fact]
	public void Ranking_AfterACatch_ShowsTheMembersPointsRankAndTheWorldList()
	{
		System.Collections.Generic.List<string> fishing = new System.Collections.Generic.List<string> { "press m_buttonGo", "wait 600", "press Loc01",
			"wait 100", "press m_buttonParent", "wait 1500", "press CastingBtn", "wait 250" };
		for (int i = 0; i < 14; i++) fishing.AddRange(new[] { "hold ReelSpool", "wait 30", "release ReelSpool", "wait 20" });
		for (int i = 0; i < 6; i++) fishing.AddRange(new[] { "hold ReelSpool", "wait 60", "release ReelSpool", "wait 5" });
		string output = HostSession.Play(12000, Lines(Start, SignIn, fishing.ToArray(), new[] { "press m_btnSell", "wait 300", "press m_btnBack", "wait 100",
			"press m_buttons0", "wait 600", "press m_btn1", "wait 100", "press m_btnMenu", "wait 200", "press m_buttons5", "wait 200", "look" }));
		Assert.Contains("text: 5\n  text: 33\n  text: 1. G7004  200\n2. Mina  120\n3. Joon  80\n4. Sora  40\n5. ", HostSession.After(output, "pressed m_buttons5"));
	}

	[Fact]
	public void LevelUpEvent_AtLevel16_StepsReachedAreMailedAndTheNextStepShows()
	{
		string output = HostSession.Play(4000, new[] { "GAME_EVENTS=1", "GAME_START_EXP=12000" }, Lines(Start, new[] { "press m_btnMailBox", "wait 300",
			"look", "escape", "wait 100", "press m_buttonGo", "wait 600", "look" }));
		string mails = HostSession.After(output, "pressed m_btnMailBox");
		Assert.Contains("text: 3\n  text: Day Amount 14\n  text: Popup Level Up Reward", mails.Substring(0, mails.IndexOf("pressed m_buttonGo")));
		Assert.Contains("\"item_id\":\"rod_002\",\"item_attr\":\"\\\\1\"", mails);
		string shown = HostSession.After(output, "pressed m_buttonGo");
		Assert.Contains("popup: PopupLevelUpEvent2Camera", shown);
		Assert.Contains("text: Lv 20", shown);
	}
}
