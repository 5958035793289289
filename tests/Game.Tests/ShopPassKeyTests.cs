using Xunit;

// The accessory's limit pass, the way from the shop to fishing, and the gacha's ticket box with its key.
[Collection("engine")]
public class ShopPassKeyTests
{
	// A resolved rod's mat_001 passes the accessory to As_0001_01 (its 500 gold taken, each stat's maximum 10);
	// the next pass, wanting two, is not offered (its materials short, the OK button off).
	[Fact]
	public void AccLimitPass_TakesMaterialAndGold_TheNextRefusedForWantOfMaterials()
	{
		string output = HostSession.Play(7000, new[] { "GAME_START_EXP=4500" }, "wait 900", "press m_btnSkip", "wait 100",
			"press m_btnYes1", "wait 200", "press m_btnBotShop", "wait 200", "press m_btnTab1", "wait 100", "press m_button 4", "wait 100",
			"press m_btnGold", "wait 300", "escape", "wait 100", "escape", "wait 100", "escape", "wait 200", "press m_btnBotMyBag", "wait 200",
			"press m_btnTab1", "wait 100", "press m_button 2", "wait 100", "press m_btnDisassembleEquipment", "wait 200", "press m_buttonYes",
			"wait 600", "escape", "wait 100", "escape", "wait 200", "press m_btnBotShop", "wait 200", "press m_btnTab6", "wait 100",
			"press m_btnUpgrade 1", "wait 200", "escape", "wait 200", "press m_btnOK", "wait 400", "look", "press m_btnOK", "wait 400", "look");
		string passed = HostSession.After(output, "\"level_status\":1");
		Assert.Contains("text: Max.10", passed);
		Assert.Contains("text: 2,400", passed);
		Assert.Contains("text: mat_001 0/2", passed);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "gateway: FishingReqUpgradeAccLevel"));
	}

	// Three rods resolved add up to one mat_001 of 3: the first pass takes one, the second the two left (each stat's
	// maximum 15).
	[Fact]
	public void AccLimitPass_TheSecondTakenWithTheMaterialsHeld()
	{
		System.Collections.Generic.List<string> commands = new System.Collections.Generic.List<string> { "wait 900", "press m_btnSkip", "wait 100",
			"press m_btnYes1", "wait 200", "press m_btnBotShop", "wait 200", "press m_btnTab1", "wait 100" };
		for (int i = 0; i < 3; i++) commands.AddRange(new[] { "press m_button 4", "wait 100", "press m_btnGold", "wait 300", "escape", "wait 100" });
		commands.AddRange(new[] { "escape", "wait 100", "escape", "wait 200", "press m_btnBotMyBag", "wait 200", "press m_btnTab1", "wait 100" });
		for (int i = 0; i < 3; i++) commands.AddRange(new[] { "press m_button 2", "wait 100", "press m_btnDisassembleEquipment", "wait 200", "press m_buttonYes", "wait 600", "escape", "wait 100" });
		commands.AddRange(new[] { "escape", "wait 200", "press m_btnBotShop", "wait 200", "press m_btnTab6", "wait 100", "press m_btnUpgrade 1", "wait 200",
			"escape", "wait 200", "press m_btnOK", "wait 400", "look", "press m_btnOK", "wait 400", "look" });
		string output = HostSession.Play(9000, new[] { "GAME_START_EXP=4500" }, commands.ToArray());
		Assert.Contains("text: mat_001 2/2", HostSession.After(output, "\"level_status\":1"));
		Assert.Contains("text: Max.15", HostSession.After(output, "\"level_status\":2"));
	}

	// The shop's stat rows and Acc tab join StatUpgradeEvent; leaving the title for the world map and fishing unjoins them.
	[Fact]
	public void ShopOpened_ThenFishing_NoException()
	{
		string output = HostSession.Play(4000, "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_btnBotShop", "wait 200", "escape", "wait 200", "escape", "wait 200", "press m_buttonGo", "wait 600",
			"press Loc01", "wait 100", "press m_buttonParent", "wait 1500", "look");
		Assert.Contains("CastingBtn", output);
		Assert.DoesNotContain("Exception", output);
	}

	// A key bought in the Etc tab opens the ticket box once (an item of its rows); without one the draw is refused.
	[Fact]
	public void TicketBox_OpenedWithABoughtKey_RefusedWithout()
	{
		string output = HostSession.Play(5000, "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_btnBotShop", "wait 200", "press m_btnTab5", "wait 100", "press m_button 4", "wait 100", "press m_btnGold", "wait 300",
			"press m_buttonYes", "wait 100", "escape", "wait 100", "escape", "wait 200", "press m_btnBotGacha", "wait 300",
			"press m_btnGachaBoxs2", "wait 200", "press m_btnPlayGacha", "wait 800", "look", "press m_btnClose", "wait 100",
			"press m_btnPlayGacha", "wait 300", "look");
		string drawn = HostSession.After(output, "pressed m_btnGachaBoxs2");
		Assert.Contains("popup: PopupItemDetailCamera", drawn);
		Assert.Matches("text: (lure_001|etc_001)", drawn);
		Assert.Contains("text: Not Enough Ticket", HostSession.After(output, "pressed m_btnClose"));
	}
}
