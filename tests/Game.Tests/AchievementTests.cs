using Xunit;

// Achievements and the fish book, from the README's start through the menu.
public class AchievementTests
{
	private static readonly string[] s_start = { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200", "press m_btnMenu", "wait 200" };

	private static string[] Then(params string[] commands)
	{
		string[] all = new string[s_start.Length + commands.Length];
		s_start.CopyTo(all, 0);
		commands.CopyTo(all, s_start.Length);
		return all;
	}

	// The achievements list both of the game data's achievements, none done yet, with their
	// rewards; the guild tab without a guild tells so.
	[Fact]
	public void Achievements_ListTwoAndTheGuildTabWithoutAGuildShowsItsNotice()
	{
		string output = HostSession.Play(3000, Then("press m_buttons6", "wait 400", "look", "press UITab_Btn", "wait 100", "look"));
		string list = HostSession.After(output, "pressed m_buttons6");
		Assert.Contains("== scene AchievementScene", list);
		Assert.Contains("text: Catch a fish", list);
		Assert.Contains("text: Equip a special item", list);
		Assert.Contains("text: x100", list);
		Assert.Contains("text: 0 / 1", list);
		string guild = HostSession.After(output, "pressed UITab_Btn");
		Assert.Contains("popup: PopupCamera", guild);
		Assert.Contains("text: Achievement Notice", guild);
	}

	// The fish book shows its main book with the fish count of its books, and entering it shows
	// both sub-books.
	[Fact]
	public void FishBook_ShowsTheMainBookAndEntersItsSubBooks()
	{
		string output = HostSession.Play(3000, Then("press m_buttons0", "wait 300", "press m_btnEnter", "wait 300", "look"));
		string book = HostSession.After(output, "pressed m_btnEnter");
		Assert.Contains("text: fb_main", book);
		Assert.Contains("text: [#73EAFF]0[#FFFFFF]/4", book);
		Assert.Contains("text: fb_001", book);
		Assert.Contains("text: fb_002", book);
	}
}
