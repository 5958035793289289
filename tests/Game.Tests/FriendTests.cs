/*
 * Each test gives a command script to HostSession.Play, which runs the host in its own process and
 * returns everything it printed. The assertions then search slices of that text taken with
 * HostSession.After. Each slice runs from the last occurrence of a marker to the end of the
 * output. The shared sign-in script is extended through After, which copies it and the extra steps
 * into a new array, so the static array itself never changes. Because every slice runs to the end,
 * a check may also match text from later looks, so one test cuts its slice at the next press.
 */
using Xunit;

// Sign-in as a member, friends, the fishing battle and chat, each played from the README's
// start by a person's input.
public class FriendTests
{
	// the start's own steps, then the guest joins from the friend popup and the game starts again as the member
	private static readonly string[] s_signIn =
	{
		"wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
		"press m_btnBotFriend", "wait 200", "press m_btnHub", "wait 600", "press m_btnBackground", "wait 900",
		"press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
	};

	/// <summary>
	/// Returns a new array holding first's commands followed by then's; neither input is changed,
	/// so every test can extend s_signIn without affecting the others.
	/// </summary>
	private static string[] After(string[] first, params string[] then)
	{
		string[] all = new string[first.Length + then.Length];
		first.CopyTo(all, 0);
		then.CopyTo(all, first.Length);
		return all;
	}

	[Fact]
	public void Guest_JoinsAndIsAMemberWithFriends()
	{
		string output = HostSession.Play(4000, After(s_signIn, "press m_btnBotFriend", "wait 300", "look"));
		// The state line is searched across the whole output, not within a slice.
		Assert.Contains("state    : BINDED", output);
		// The slice runs from the friend popup's last dump to the end of the output.
		string shown = HostSession.After(output, "popup: PopupFriendV3Camera");
		Assert.Contains("text: Button OK", shown);
		Assert.Contains("text: Mina", shown);
		Assert.Contains("text: Joon", shown);
		// Once the user is bound, the popup's text carries no join button.
		Assert.DoesNotContain("Button Join", shown);
	}

	[Fact]
	public void Member_SendsAGiftAcceptsAndAsks()
	{
		string output = HostSession.Play(5500, After(s_signIn,
			"press m_btnBotFriend", "wait 300", "press m_objBtnBlue 2", "wait 100", "look",
			"press m_objBtnGray 2", "wait 100", "look", "press m_buttonYes", "wait 100",
			"press m_btnFellowship", "wait 100", "press m_btnAccept", "wait 100", "look", "press m_buttonYes", "wait 100",
			"press m_addFriendItem", "wait 300", "press m_objBtnAdd", "wait 100", "press m_btnAdd 2", "wait 100", "press m_buttonYes", "wait 100", "look"));
		// Each slice runs from its press to the end of the output, so these checks pass if the
		// text shows at that press's look or at any later one.
		Assert.Contains("text: 1/30", HostSession.After(output, "pressed m_objBtnBlue 2"));
		Assert.Contains("text: Friend V 4 Send Complete Renewal 01", HostSession.After(output, "pressed m_objBtnGray 2"));
		Assert.Contains("text: Accept Friend", HostSession.After(output, "pressed m_btnAccept"));
		string asked = HostSession.After(output, "pressed m_btnAdd 2");
		Assert.Contains("text: Tae", asked);
		Assert.Contains("text: Request Invite Friend", asked);
	}

	[Fact]
	public void Member_CatchesABattleFishAndTakesAReward()
	{
		var commands = new System.Collections.Generic.List<string>(After(s_signIn,
			"press m_buttonGo", "wait 600", "escape", "wait 100", "press m_btnBotBattle", "wait 400", "escape", "wait 100",
			"press m_objBtnBattle", "wait 200", "look", "press m_btnStart", "wait 500", "escape", "wait 50",
			"press CastingBtn", "wait 250"));
		for (int i = 0; i < 14; i++) commands.AddRange(new[] { "hold ReelSpool", "wait 30", "release ReelSpool", "wait 20" });
		for (int i = 0; i < 5; i++) commands.AddRange(new[] { "hold ReelSpool", "wait 60", "release ReelSpool", "wait 5" });
		commands.AddRange(new[] { "wait 100", "look", "press m_buttonYes", "wait 300", "look", "press m_objBtnReward", "wait 200", "look" });
		// GAME_START_EXP reaches the host as an environment setting; the overload without env
		// passes null, which adds none.
		string output = HostSession.Play(7800, new string[] { "GAME_START_EXP=12000" }, commands.ToArray());
		string tried = HostSession.After(output, "pressed m_objBtnBattle");
		Assert.Contains("popup: PopupFishingBattleDetailCamera", tried);
		Assert.Contains("text: Fi_0001_01", tried);
		// the battle's fish landed: its result (the relay's second turn, its reward), then the list
		// shows Mina's battle waiting for her turn
		string caught = HostSession.After(output, "pressed CastingBtn");
		// An ordinal search for the result popup's close; a position above zero means the close
		// came after the cast, and cutting there keeps the checks on the result screen alone.
		int closed = caught.IndexOf("pressed m_buttonYes", System.StringComparison.Ordinal);
		Assert.True(closed > 0);
		caught = caught.Substring(0, closed);
		Assert.Contains("popup: PopupBattleResultCamera", caught);
		Assert.Contains("text: 11.8 in", caught);
		Assert.Contains("text: lure_001", caught);
		// After the result closes, the last look shows the battle list's waiting state.
		Assert.Contains("text: Battle Wait", HostSession.After(output, "pressed m_buttonYes"));
		string result = HostSession.After(output, "pressed m_objBtnReward");
		Assert.Contains("popup: PopupBattleResultCamera", result);
		Assert.Contains("text: lure_001", result);
	}

	[Fact]
	public void Chat_TypedMessagesComeBackAndAnEmptyOneIsNotSent()
	{
		// The third type command carries an empty message after the field name.
		string output = HostSession.Play(3000, "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_miniBtn", "wait 200", "type m_textChatField hello there", "wait 100", "type m_textChatField second one", "wait 100",
			"type m_textChatField ", "wait 100", "look");
		string shown = HostSession.After(output, "popup: PopupChatScrollCamera");
		Assert.Contains(" : hello there", shown);
		Assert.Contains(" : second one", shown);
		// Counted over the whole output, two sends for three typed lines shows that the empty one
		// was not sent.
		Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(output, "SendUserChannelChat").Count);
	}

	[Fact]
	public void Chat_AMessageWithAStrayCloseTagIsSent()
	{
		string output = HostSession.Play(3000, "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_miniBtn", "wait 200", "type m_textChatField hi</b> and <b>bold</b> text", "wait 200", "look");
		// The expected text has every tag removed, the stray close tag as well as the matched
		// pair.
		Assert.Contains(" : hi and bold text", HostSession.After(output, "popup: PopupChatScrollCamera"));
	}
}
