using Xunit;

// The aquarium, gacha and mail box jobs as the README gives them, from the start with the tutorial skipped.
public class AquaGachaMailTests
{
	private static readonly string[] s_start = { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200" };

	private static string[] Start(params string[] commands)
	{
		string[] all = new string[s_start.Length + commands.Length];
		s_start.CopyTo(all, 0);
		commands.CopyTo(all, s_start.Length);
		return all;
	}

	// The welcome gifts are listed and taken: the gold gift raises the gold, the lure goes to the bag; the
	// energy tab shows its (empty) list.
	[Fact]
	public void MailBox_ListsAndTakesTheWelcomeGifts()
	{
		string output = HostSession.Play(5000, Start("press m_btnMailBox", "wait 300", "look",
			"press m_btnTakeItem", "wait 100", "look", "press m_buttonYes", "wait 50",
			"press m_btnTakeItem 2", "wait 100", "press m_buttonYes", "wait 50", "look",
			"press m_btnEnergyTap", "wait 50", "look"));
		Assert.Contains("popup: PopupMailBoxV2Camera", output);
		Assert.Contains("text: 500", output);
		Assert.Contains("text: 5\n", output);
		Assert.Contains("text: ITEM GET", output);
		Assert.Contains("text: 3,500", HostSession.After(output, "pressed m_btnTakeItem 2"));
		Assert.Contains("text: Empty", HostSession.After(output, "pressed m_btnEnergyTap"));
	}

	// The gold (silver) box opens twice for its gold price, each time showing the item drawn; the third
	// open finds too little gold and shows its message.
	[Fact]
	public void Gacha_GoldBoxDrawsTwiceThenTooLittleGold()
	{
		string output = HostSession.Play(5500, Start("press m_btnBotGacha", "wait 300", "press m_btnGachaBoxs1", "wait 200",
			"press m_btnPlayGacha", "wait 800", "look", "press m_btnClose", "wait 100",
			"press m_btnPlayGacha", "wait 800", "look", "press m_btnClose", "wait 100",
			"press m_btnPlayGacha", "wait 200", "look"));
		string first = HostSession.After(output, "pressed m_btnPlayGacha");
		Assert.Contains("popup: PopupItemDetailCamera", output);
		Assert.Contains("text: 1,800", output);
		Assert.Contains("text: 600", first);
		Assert.Contains("text: Not Enough Gold", first);
	}

	// The aquarium list shows the user's aquarium with its fish count; its picture makes it the main
	// aquarium (the gateway keeps it); entering it shows its name, count and fish slots.
	[Fact]
	public void Aquarium_ListSetsTheMainAquariumAndEntersIt()
	{
		string output = HostSession.Play(4000, Start("press m_btnMainAqua", "wait 400", "look",
			"press m_btnMainAqua", "wait 100", "press m_btnEnterAqua", "wait 200", "look"));
		Assert.Contains("popup: PopupAquaListCamera", output);
		Assert.Contains("text: (0/10)", output);
		Assert.Contains("gateway: FishingReqSetMainAqua", HostSession.After(output, "pressed m_btnMainAqua"));
		string shown = HostSession.After(output, "pressed m_btnEnterAqua");
		Assert.Contains("text: Aq_0001_01", shown);
		Assert.Contains("text: Aqua Empty Slot", shown);
		Assert.DoesNotContain("popup: PopupAquaListCamera", shown);
	}
}
