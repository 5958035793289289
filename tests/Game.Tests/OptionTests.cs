using System;
using System.IO;
using Xunit;

// The options, from the README's start through the menu.
public class OptionTests
{
	private static readonly string[] s_start = { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200", "press m_btnMenu", "wait 200", "press m_buttons3", "wait 400" };

	private static string[] Then(params string[] commands)
	{
		string[] all = new string[s_start.Length + commands.Length];
		s_start.CopyTo(all, 0);
		commands.CopyTo(all, s_start.Length);
		return all;
	}

	// The music turned off and the tilt turned on are kept: the next start (same save folder)
	// shows them so.
	[Fact]
	public void Options_TogglesAreKeptOnTheNextStart()
	{
		string save = Path.Combine(Path.GetTempPath(), "option-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(save, "tmp"));
		string[] env = { "XDG_DATA_HOME=" + save, "TMPDIR=" + Path.Combine(save, "tmp") };
		try
		{
			string first = HostSession.Play(3000, env, Then("press m_objBGMOffBtn", "wait 50", "press m_objAccelOnBtn", "wait 50", "look", "escape", "wait 300"));
			Assert.Contains("pressed m_objAccelOnBtn", first);
			string next = HostSession.Play(3000, env, "wait 900", "press m_btnMenu", "wait 200", "press m_buttons3", "wait 400", "look");
			// the last look, once the screen has set its on/off objects
			string shown = HostSession.After(HostSession.After(next, "pressed m_buttons3"), "== scene");
			Assert.Contains("== scene OptionScene", shown);
			Assert.Contains("button: m_objBGMOnBtn", shown);
			Assert.Contains("button: m_objAccelOffBtn", shown);
			Assert.DoesNotContain("button: m_objBGMOffBtn", shown);
		}
		finally
		{
			Directory.Delete(save, true);
		}
	}

	// A language chosen: the server is told, and the option screen's texts come from the new
	// language's table.
	[Fact]
	public void Options_LanguageChangeIsAnsweredAndTextsComeFromTheNewTable()
	{
		string output = HostSession.Play(4000, Then("look", "press m_btnLanguage", "wait 100", "press m_arrLanguageOnOff0", "wait 300", "press m_btnClose", "wait 100", "look"));
		Assert.Contains("text: English", output.Substring(0, output.IndexOf("pressed m_btnLanguage")));
		string after = HostSession.After(output, "pressed m_arrLanguageOnOff0");
		Assert.Contains("gateway: FishingReqChangeLanguage", after);
		Assert.Contains("\"language\":\"KO\"", after);
		Assert.Contains("text: Option Language 1", HostSession.After(output, "pressed m_btnClose"));
		Assert.DoesNotContain("text: English", HostSession.After(output, "pressed m_btnClose"));
	}

	// The account: the hub's sign-in from the options starts the game again as the member, and the
	// options then offer the sign-out.
	[Fact]
	public void Options_HubSignsInAsTheMember()
	{
		string output = HostSession.Play(5000, Then("look", "press m_btnHub", "wait 600", "press m_btnBackground", "wait 900",
			"press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200", "press m_btnMenu", "wait 200", "press m_buttons3", "wait 400", "look"));
		Assert.Contains("button: m_btnHub \"Hub Login\"", output.Substring(0, output.IndexOf("pressed m_btnHub")));
		string member = HostSession.After(output, "pressed m_buttons3");
		Assert.Contains("== scene OptionScene", member);
		Assert.Contains("button: m_btnHub \"Hub Logout\"", member);
	}

	// In game, the pause popup's option button opens the options over the fishing; a toggle changes,
	// and the back key closes them back to the pause popup.
	[Fact]
	public void Options_InGameFromThePauseAndBack()
	{
		string output = HostSession.Play(5000, "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200", "press m_buttonGo", "wait 600",
			"press Loc01", "wait 100", "press m_buttonParent", "wait 1500", "press m_btnBack", "wait 100", "press m_buttons5", "wait 300",
			"press m_objBGMOffBtn", "wait 50", "look", "escape", "wait 200", "look");
		string options = HostSession.After(output, "pressed m_objBGMOffBtn");
		Assert.Contains("== scene InGameScene", options);
		Assert.Contains("popup: PopupOptionV2Camera", options);
		Assert.Contains("button: m_objBGMOnBtn", options);
		string back = HostSession.After(options, "== scene");
		Assert.Contains("popup: PopupInGamePauseCamera", back);
		Assert.DoesNotContain("popup: PopupOptionV2Camera", back);
	}

	// The credits from the options: their blocks, each with all its names, stacked one below the other,
	// roll up to the last line, without a fault, and the back key returns to the options.
	[Fact]
	public void Credits_RollAndTheBackKeyReturnsToOptions()
	{
		string output = HostSession.Play(5000, Then("press m_btnCredit", "wait 1500", "look", "escape", "wait 400", "look"));
		string credits = HostSession.After(output, "pressed m_btnCredit");
		Assert.Contains("== scene CreditScene", credits);
		Assert.Contains("text: Producer", credits);
		// every name of a block, not only its first
		Assert.Contains("text: Corin Ashford", credits);
		Assert.Contains("text: Harper Ashford", credits);
		Assert.Contains("text: GalraRex", credits);
		Assert.Contains("text: Thank you for playing", credits);
		// each block is laid out below the names of the one before it (its names sit under its own object)
		Assert.Contains("Art Director(0.0, -78.0, 0.0)", credits);
		Assert.Contains("Lead Programmer(0.0, -196.0, 0.0)", credits);
		Assert.Contains("Thank you for playing(0.0, -1470.0, 0.0)", credits);
		Assert.DoesNotContain("Exception:", credits);
		Assert.Contains("== scene OptionScene", HostSession.After(output, "OnSceneEscape"));
	}

	// The credits' own back button returns to the options too.
	[Fact]
	public void Credits_BackButtonReturnsToOptions()
	{
		string output = HostSession.Play(3500, Then("press m_btnCredit", "wait 300", "press m_tmBack", "wait 400", "look"));
		Assert.Contains("== scene OptionScene", HostSession.After(output, "pressed m_tmBack"));
	}
}
