using Xunit;

// The languages the option list offers, from the README's start through the menu's options.
public class LanguageTests
{
	// Japanese chosen: its table (font6) and bitmap font are there, the gateway is told, and the
	// option screen names the language from the new table.
	[Fact]
	public void Japanese_IsChosenAndTheTextsComeFromItsTable()
	{
		string output = HostSession.Play(3000, "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200", "press m_btnMenu",
			"wait 200", "press m_buttons3", "wait 400", "press m_btnLanguage", "wait 100", "press m_arrLanguageOnOff4", "wait 300",
			"press m_btnClose", "wait 100", "look");
		string after = HostSession.After(output, "pressed m_arrLanguageOnOff4");
		Assert.DoesNotContain("FileNotFoundException", output);
		Assert.Contains("ChangeLanguageSuccess: nu font load ok", output);
		Assert.Contains("\"language\":\"JPN\"", after);
		Assert.Contains("text: Option Language 5", HostSession.After(output, "pressed m_btnClose"));
	}
}
