/*
 * Most tests give HostSession.Play a frame count, optional starting settings and a script of
 * presses, waits, escapes and looks. They then check the output after a pressed marker through
 * HostSession.After. START with With, and InTheBag, prefix shared routes. The last three tests
 * build engine objects by hand, step frames with EngineLoop.Frame and call Fresh.Engine before and
 * after. The Collection attribute keeps them from running in parallel with the other
 * engine-collection classes.
 */
using UnityEngine;
using Xunit;

// The shop and the equipment: the tabs, buys, the pop-ups that follow a buy over the shop, an upgrade and a lock.
[Collection("engine")]
public class ShopTests
{
	static readonly string[] START = { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
		"press m_buttonGo", "wait 600", "press m_btnBotShop", "wait 200" };

	/// <summary>
	/// Returns a new array of START followed by the given commands, so START stays unchanged for
	/// every test; START ends on the shop opened from the world map, reached with m_buttonGo.
	/// </summary>
	static string[] With(params string[] commands)
	{
		string[] all = new string[START.Length + commands.Length];
		START.CopyTo(all, 0);
		commands.CopyTo(all, START.Length);
		return all;
	}

	/// <summary>
	/// The buy behind m_button 5 costs more than a new user's 3,000 gold, so its gold button
	/// answers Not Enough Gold.
	/// </summary>
	[Fact]
	public void ShopTab_ListsItsItems_TooLittleGoldIsShown()
	{
		string output = HostSession.Play(3200, With("press m_btnTab1", "wait 100", "look",
			"press m_button 5", "wait 100", "press m_btnGold", "wait 200", "look"));
		string rods = HostSession.After(output, "pressed m_btnTab1");
		Assert.Contains("text: rod_001", rods);
		Assert.Contains("text: rod_003", rods);
		Assert.Contains("text: Not Enough Gold", HostSession.After(output, "pressed m_btnGold"));
	}

	/// <summary>
	/// Tab 1's m_button 4 with m_btnYes takes 100 gold (3,000 to 2,900). The upgrade takes 330 more
	/// (2,900 to 2,570): its first screen is escaped, then it is paid through m_btnGoldBuy and
	/// m_tmBtnGold.
	/// </summary>
	[Fact]
	public void BoughtRod_IsEquipped_Upgraded_AndLocked()
	{
		string output = HostSession.Play(7200, With("press m_btnTab1", "wait 100", "press m_button 4", "wait 100",
			"press m_btnGold", "wait 300", "press m_btnYes", "wait 200", "press m_btnRodUpgrade", "wait 200", "escape", "wait 200",
			"press m_btnGoldBuy", "wait 100", "press m_tmBtnGold", "wait 1000", "press m_btnOK", "wait 200", "look",
			"press m_btnRodMatLock", "wait 200", "escape", "wait 200", "press m_btnRodMatLock", "wait 200", "press m_buttonYes", "wait 200", "look"));
		Assert.Contains("\"gold\":2900", output);
		string upgraded = HostSession.After(output, "pressed m_btnOK");
		Assert.Contains("text: 2,570", upgraded);
		// The trailing space keeps a label such as +10 or +11 from passing.
		Assert.Contains("text: +1 ", upgraded);
		// The first lock press is dismissed with escape; only the second, confirmed with
		// m_buttonYes, must leave "lock":true.
		Assert.Contains("\"lock\":true", HostSession.After(output, "pressed m_buttonYes"));
	}

	// Bought in the shop from the main title, not equipped, then opened in the bag.
	static string[] InTheBag(params string[] commands)
	{
		// Never presses m_buttonGo or m_btnYes: the rod is bought from the title, three escapes
		// lead back, then the bag's first tab and its second row are pressed.
		string[] start = { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_btnBotShop", "wait 200", "press m_btnTab1", "wait 100", "press m_button 4", "wait 100", "press m_btnGold", "wait 300",
			"escape", "wait 100", "escape", "wait 100", "escape", "wait 200", "press m_btnBotMyBag", "wait 200", "press m_btnTab1", "wait 100",
			"press m_button 2", "wait 100" };
		string[] all = new string[start.Length + commands.Length];
		start.CopyTo(all, 0);
		commands.CopyTo(all, start.Length);
		return all;
	}

	/// <summary>
	/// Gold reads 2900 after the buy and 2,950 after the sale, so the rod sells back for 50 of the
	/// 100 paid.
	/// </summary>
	[Fact]
	public void BoughtRod_SoldFromTheBag_RaisesTheGold()
	{
		string output = HostSession.Play(4000, InTheBag("press m_btnSell", "wait 100", "press m_btnBuyGold", "wait 600", "look"));
		Assert.Contains("\"gold\":2900", output);
		Assert.Contains("text: 2,950", HostSession.After(output, "pressed m_btnBuyGold"));
	}

	/// <summary>
	/// The negative check covers everything after the confirm, so any later listing of rod_001
	/// fails the test.
	/// </summary>
	[Fact]
	public void BoughtRod_Resolved_LeavesTheBagForAMaterial()
	{
		string output = HostSession.Play(4400, InTheBag("press m_btnDisassembleEquipment", "wait 200", "press m_buttonYes", "wait 600", "look"));
		string after = HostSession.After(output, "pressed m_buttonYes");
		Assert.Contains("text: mat_001", after);
		Assert.DoesNotContain("rod_001", after);
	}

	/// <summary>
	/// Two of the same rod are bought (3,000 to 2,800), then the selected one is evolved with the
	/// other as material. The steps are: the evolution screen's first view escaped, m_btn 5, the
	/// material item, m_btnBottom twice, then m_tmBtnGold. Gold at 2,799 means the evolution itself
	/// cost 1.
	/// </summary>
	[Fact]
	public void BoughtRod_EvolvedWithASecondOne()
	{
		string output = HostSession.Play(5400, "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_btnBotShop", "wait 200", "press m_btnTab1", "wait 100", "press m_button 4", "wait 100", "press m_btnGold", "wait 300",
			"escape", "wait 100", "press m_btnGold", "wait 300", "escape", "wait 100", "escape", "wait 100", "escape", "wait 200",
			"press m_btnBotMyBag", "wait 200", "press m_btnTab1", "wait 100", "press m_button 2", "wait 100",
			"press m_btnRodEvolution", "wait 300", "escape", "wait 200", "press m_btn 5", "wait 200", "press 01_PopupEvolutionMatItem", "wait 50",
			"press m_btnBottom", "wait 200", "press m_btnBottom", "wait 200", "press m_tmBtnGold", "wait 600", "look");
		string after = HostSession.After(output, "pressed m_tmBtnGold");
		Assert.Contains("popup: PopupItemEvolutionResultCamera", after);
		Assert.Contains("rod_002", after);
		Assert.Contains("text: 2,799", after);
		Assert.DoesNotContain("Exception", output);
	}

	/// <summary>
	/// A coupon is bought from the Etc tab's m_button 3, then a rod from tab 1; the reset shows its
	/// pop-up before m_tmBtnGold runs it. Gold at 2,799 means the coupon, the rod and the reset
	/// took 201 in all.
	/// </summary>
	[Fact]
	public void RodOption_ResetWithABoughtCoupon()
	{
		string output = HostSession.Play(4800, "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_btnBotShop", "wait 200", "press m_btnTab5", "wait 100", "press m_button 3", "wait 100", "press m_btnGold", "wait 300",
			"press m_buttonYes", "wait 100", "press m_btnTab1", "wait 100", "press m_button 4", "wait 100", "press m_btnGold", "wait 300",
			"escape", "wait 100", "escape", "wait 100", "escape", "wait 200", "press m_btnBotMyBag", "wait 200", "press m_btnTab1", "wait 100",
			"press m_button 2", "wait 100", "press m_btnResetRodOption", "wait 200", "look", "press m_tmBtnGold", "wait 400", "look");
		Assert.Contains("popup: PopupUpgradeResetV2Camera", HostSession.After(output, "pressed m_btnResetRodOption"));
		string after = HostSession.After(output, "pressed m_tmBtnGold");
		Assert.Contains("popup: PopupUpgradeResetV2ResultCamera", after);
		Assert.Contains("text: 2,799", after);
		Assert.Contains("text: x0", after);
	}

	/// <summary>
	/// The rod is bought and equipped, then one cast at Loc01 wears it from 100 to 99; the rod is
	/// reached from the fishing screen through m_btnBack, m_buttons3 and m_button 2.
	/// </summary>
	[Fact]
	public void EquippedRod_WornByACast_IsRepaired()
	{
		string output = HostSession.Play(6500, "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_btnBotShop", "wait 200", "press m_btnTab1", "wait 100", "press m_button 4", "wait 100", "press m_btnGold", "wait 300",
			"press m_btnYes", "wait 200", "escape", "wait 100", "escape", "wait 200", "press m_buttonGo", "wait 600", "press Loc01", "wait 100",
			"press m_buttonParent", "wait 1500", "press CastingBtn", "wait 500", "press m_btnBack", "wait 100", "press m_buttons3", "wait 200",
			"press m_button 2", "wait 100", "look", "press m_btnRodRepair", "wait 200", "press m_btnBuyGold 2", "wait 400", "look");
		Assert.Contains("text: 99/100", HostSession.After(output, "pressed m_button 2"));
		string after = HostSession.After(output, "pressed m_btnBuyGold 2");
		Assert.Contains("text: 100/100", after);
		Assert.Contains("text: 2,800", after);
	}

	/// <summary>
	/// Gacha box 4 supplies the pearl. In the bag, m_btnBG on the rod opens the pearl list and
	/// 01_PopupPearlEquipItem picks the pearl (Selected). m_btnBottomBlue sets it, and m_btnBG
	/// again shows it Equipped.
	/// </summary>
	[Fact]
	public void PearlFromTheGacha_SetInTheRod()
	{
		string output = HostSession.Play(6400, "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_btnBotGacha", "wait 300", "press m_btnGachaBoxs4", "wait 200", "press m_btnPlayGacha", "wait 800", "press m_btnYes", "wait 100",
			"escape", "wait 600", "press m_btnBotShop", "wait 200", "press m_btnTab1", "wait 100", "press m_button 4", "wait 100", "press m_btnGold", "wait 300",
			"escape", "wait 100", "escape", "wait 100", "escape", "wait 200", "press m_btnBotMyBag", "wait 200", "press m_btnTab1", "wait 100",
			"press m_button 2", "wait 100", "press m_btnBG", "wait 300", "press 01_PopupPearlEquipItem", "wait 100", "look",
			"press m_btnBottomBlue", "wait 300", "press m_btnBG", "wait 300", "look");
		Assert.Contains("text: Sub Title Selected Pearl", HostSession.After(output, "pressed 01_PopupPearlEquipItem"));
		string after = HostSession.After(output, "pressed m_btnBottomBlue");
		Assert.Contains("text: Sub Title Equipped Pearl", after);
		Assert.Contains("text: Je_1001_01", after);
		Assert.DoesNotContain("Exception", output);
	}

	/// <summary>
	/// Nothing here approves a purchase, and StoreTests shows the store failing unapproved buys, so
	/// the second pack's buy is expected to end in Buy Wait Fail.
	/// </summary>
	[Fact]
	public void CashShop_ListsThePacks_ABuyAnswersUnpaid()
	{
		string output = HostSession.Play(2600, "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_buttonGo", "wait 600", "press m_btnBuyCash", "wait 200", "look", "press m_btnBuy 2", "wait 300", "look");
		string shop = HostSession.After(output, "pressed m_btnBuyCash");
		Assert.Contains("text: $1.99", shop);
		Assert.Contains("text: $36.99", shop);
		Assert.Contains("text: Buy Wait Fail", HostSession.After(output, "pressed m_btnBuy 2"));
	}

	// The Acc tab at level 10: a stat's upgrade after its tutorial (Lv.1, gold 3,000 to 1,000), then another
	// stat's with the gold left too little.
	[Fact]
	public void AccTab_AStatUpgraded_AnotherWithTooLittleGoldIsShown()
	{
		// 4500 exp gives level 10; each stat's first m_btnUpgrade press is escaped, and the
		// second, confirmed with m_buttonYes, is the upgrade attempt.
		string output = HostSession.Play(4000, new[] { "GAME_START_EXP=4500" }, "wait 900", "press m_btnSkip", "wait 100",
			"press m_btnYes1", "wait 200", "press m_btnBotShop", "wait 200", "press m_btnTab6", "wait 100",
			"press m_btnUpgrade 2", "wait 200", "escape", "wait 200", "press m_btnUpgrade 2", "wait 200", "press m_buttonYes", "wait 400", "look",
			"press m_btnUpgrade 3", "wait 200", "escape", "wait 200", "press m_btnUpgrade 3", "wait 200", "press m_buttonYes", "wait 300", "look");
		string upgraded = HostSession.After(output, "pressed m_buttonYes");
		Assert.Contains("text: Lv.1", upgraded);
		Assert.Contains("text: 160", upgraded);
		Assert.Contains("text: 1,000", upgraded);
		Assert.Contains("text: Not Enough Gold", HostSession.After(output, "pressed m_btnUpgrade 3"));
	}

	[Fact]
	public void PriorityQueue_ARequestOverAnOpenPopupOpensOverIt()
	{
		Fresh.Engine();
		PopupCamera shop = PopupCamera.Instantiate();
		PopupCamera follow = PopupCamera.Instantiate();
		PopupCameraManager.Push(shop, "shop");
		PopupPriorityManager.ShowRequest(follow);

		// The shop was pushed straight onto the stack while the follow-up was only requested.
		// After Update both are on the stack, with the follow-up's camera at slot 0 of uiCameras.
		// HideForce and another Update must leave the shop alone and in front again.
		PopupPriorityManager.Update();
		Assert.Equal(2, PopupCameraManager.StackSize);
		Assert.Same(follow.GetCamera(), UIManager.instance.uiCameras[0].camera);

		follow.HideForce();
		PopupPriorityManager.Update();
		Assert.Equal(1, PopupCameraManager.StackSize);
		Assert.Same(shop.GetCamera(), UIManager.instance.uiCameras[0].camera);
		Fresh.Engine();
	}

	// A gain of pearl flour (PearlFlourCountUI.PlayDiffFlour, as the accessory upgrade, the pearl
	// disassembly and the dungeon's rewards play it) shows its signed label "+5" while the count runs up.
	[Fact]
	public void FlourCount_AGainShowsItsPlusLabel()
	{
		Fresh.Engine();
		PearlFlourCountUI flour = new GameObject("flour").AddComponent<PearlFlourCountUI>();
		flour.m_textHoldingPearlFlour = new GameObject("holding").AddComponent<SpriteText>();
		flour.m_textPearlFlourCount = new GameObject("count").AddComponent<SpriteText>();
		flour.m_textDiffFlour = new GameObject("diff").AddComponent<SpriteText>();
		flour.m_textDiffFlour.gameObject.AddComponent<MeshRenderer>();
		flour.m_btnBg = new GameObject("bg").AddComponent<UIButton>();
		flour.m_tmImgPearlFlour = new GameObject("icon").transform;
		EngineLoop.Frame();		// Start
		Assert.False(flour.m_textDiffFlour.gameObject.activeSelf);

		flour.PlayDiffFlour(5, null);
		// Ten frames are stepped before the check; by then the diff label must be active and read
		// +5.
		for (int i = 0; i < 10; ++i) EngineLoop.Frame();
		Assert.True(flour.m_textDiffFlour.gameObject.activeSelf);
		Assert.Equal("+5", flour.m_textDiffFlour.Text);
		Fresh.Engine();
	}

	// Two shop rows join StatUpgradeEvent while hidden (each joins at its remover's Start); one row
	// destroyed, the other's handler is still unjoined by RemoveUpgradeEventHandler and gets no more notices.
	[Fact]
	public void StatUpgradeEvent_TwoRowsJoinedHidden_OneDestroyed_TheOtherStillLeaves()
	{
		Fresh.Engine();
		int notices = 0;
		System.EventHandler<StatUpgradeEventArgs> kept = (sender, arg) => notices++;
		GameObject first = new GameObject("first");
		GameObject second = new GameObject("second");
		// Both objects start inactive, so the joins wait for Start, which Unity runs only on an
		// active object, here in the frame after activation.
		first.SetActive(false);
		second.SetActive(false);
		StatusInfo.AddUpgradeEventHandler(first.AddComponent<UIButton>(), kept);
		StatusInfo.AddUpgradeEventHandler(second.AddComponent<UIButton>(), (sender, arg) => { });
		first.SetActive(true);
		second.SetActive(true);
		EngineLoop.Frame();		// Start: both join
		// Unity's Destroy takes effect at the end of the frame, so a frame passes before kept is
		// unjoined.
		Object.Destroy(second);
		EngineLoop.Frame();

		StatusInfo.RemoveUpgradeEventHandler(kept);
		EngineLoop.Frame();
		// Zeroed here so only notices raised by UpdateEvolutionMark after the unjoin can count
		// against kept.
		notices = 0;
		StatusInfo.UpdateEvolutionMark();
		Assert.Equal(0, notices);
		Fresh.Engine();
	}
}
