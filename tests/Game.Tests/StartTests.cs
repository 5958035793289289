using Xunit;

// After login (the README's start): no quest popup throws and stays on the popup stack, so the title's
// bag opens; a new user starts at level 1 with 3,000 gold, or with the exp and gold of GAME_START_EXP and
// GAME_START_GOLD.
public class StartTests
{
	[Fact]
	public void Login_NoQuestPopupStaysOnTheStackAndTheBagOpens()
	{
		string output = HostSession.Play(2200, "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_btnBotMyBag", "wait 300", "look");
		string title = HostSession.After(output, "pressed m_btnBotMyBag");
		Assert.Contains("== scene MainTitleScene", title);
		Assert.DoesNotContain("popup: PopupQuestDescV2Camera", title);
		Assert.Contains("popup: PopupShopV7Camera", title);
		Assert.Contains("text: Lv1\n", title);
		Assert.Contains("text: 3,000\n", title);
	}

	[Fact]
	public void StartingSetting_GivesTheLevelAndGold_AndABuyWithTooLittleGoldShowsItsMessage()
	{
		string output = HostSession.Play(3000, new[] { "GAME_START_EXP=300", "GAME_START_GOLD=5" },
			"wait 900", "look", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_buttonGo", "wait 600", "press m_btnBotShop", "wait 200", "press m_btn 3", "wait 200", "press m_btnGold", "wait 300", "look");
		Assert.Contains("text: Lv3\n", output.Substring(output.IndexOf("== scene MainTitleScene")));
		string buy = HostSession.After(output, "pressed m_btnGold");
		Assert.Contains("text: Not Enough Gold", buy);
		Assert.Contains("text: 5\n", buy);
	}
}
