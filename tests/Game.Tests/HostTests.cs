using Xunit;

// The start, as the README gives it: FirstScene through patch, data load and guest login to the main title,
// the tutorial skipped, the world map, and a buy in the shop, whose gold shown drops by the price.
public class HostTests
{
	[Fact]
	public void Start_ReachesTheWorldMapAndBuysInTheShop()
	{
		string output = HostSession.Play(5000, "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_buttonGo", "wait 600", "press m_btnBotShop", "wait 200", "press m_btn 3", "wait 200", "press m_btnGold", "wait 300", "look");
		Assert.Contains("== scene WorldMapScene", output);
		Assert.Contains("pressed m_btnGold", output);
		Assert.Contains("text: 2,990", HostSession.After(output, "pressed m_btnGold"));
	}
}
