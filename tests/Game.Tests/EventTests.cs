/*
 * Plays scripted sessions through the host and checks each event popup and store by the texts and
 * buttons each look prints. Shared prefixes are joined by Lines ahead of each test's own steps.
 * The last test instead fills the holiday store's static table directly and asserts its active
 * rule and row lookup. Timed events are on only in runs that pass GAME_EVENTS=1; the rest use the
 * host's defaults or one setting, such as starting experience or comeback days.
 */
using Xunit;

// The events and limited stores, as the README's lines play them: each opens with its two items; a buy of
// a cash package goes to the store, which answers unpaid; a sold-out package and a closed store show their
// messages.
public class EventTests
{
	/// <summary>
	/// Skips the intro and answers its first dialog; the daily and package store tests press their
	/// buttons right after this, before any world map.
	/// </summary>
	static readonly string[] Start = { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200" };

	/// <summary>
	/// Goes on to the world map without timed events, so no event pop-ups need closing.
	/// </summary>
	static readonly string[] WorldMap = { "press m_buttonGo", "wait 600" };

	// The stand-in's timed events running (GAME_EVENTS=1): to the world map, past the pop-ups its first
	// visit then shows (the level-up event and the in-app event, then the holiday store).
	static readonly string[] Events = { "GAME_EVENTS=1" };
	static readonly string[] WorldMapEvents = { "press m_buttonGo", "wait 600", "escape", "wait 200", "press m_btnOK", "wait 200", "escape", "wait 200" };

	/// <summary>
	/// Returns a new array of first followed by more; nesting two calls joins three parts, as the
	/// event runs do with Start and WorldMapEvents.
	/// </summary>
	static string[] Lines(string[] first, params string[] more)
	{
		string[] all = new string[first.Length + more.Length];
		first.CopyTo(all, 0);
		more.CopyTo(all, first.Length);
		return all;
	}

	[Fact]
	public void HolidayStore_ShowsTwoPackages_BuyIsUnpaid_SoldOutShowsItsMessage()
	{
		// Each After reads the text following its press, so each assertion checks only what that
		// step and the later looks printed.
		string output = HostSession.Play(4500, Events, Lines(Lines(Start, WorldMapEvents), "press m_btnBotHolidayEvent", "wait 300", "look",
			"press m_btnItem", "wait 300", "look", "press m_buttonYes", "wait 100", "press m_btnSoldOutCover", "wait 100", "look"));
		string shown = HostSession.After(output, "pressed m_btnBotHolidayEvent");
		Assert.Contains("popup: PopupHolidayStoreCamera", shown);
		Assert.Contains("text: lure_001 x5", shown);
		Assert.Contains("text: rod_002 x1", shown);
		Assert.Contains("text: Buy Wait Fail", HostSession.After(output, "pressed m_btnItem"));
		Assert.Contains("text: Sold Out", HostSession.After(output, "pressed m_btnSoldOutCover"));
	}

	// Without the timed events, the world map hides their buttons (their groups off).
	[Fact]
	public void WithoutEvents_TheWorldMapHidesTheirButtons()
	{
		// Without GAME_EVENTS the low-price store's button stays on the world map, while the three
		// timed events' buttons are absent.
		string shown = HostSession.After(HostSession.Play(2500, Lines(Lines(Start, WorldMap), "look")), "pressed m_buttonGo");
		Assert.Contains("button: m_btnBotLowPriceEvent", shown);
		Assert.DoesNotContain("button: m_btnBotInappEvent", shown);
		Assert.DoesNotContain("button: m_btnBotHolidayEvent", shown);
		Assert.DoesNotContain("button: m_btnBotLvUpEvent", shown);
	}

	[Fact]
	public void LowPriceStore_ShowsItsItems_BuyIsUnpaid()
	{
		string output = HostSession.Play(4500, Lines(Lines(Start, WorldMap), "press m_btnBotLowPriceEvent", "wait 300", "look",
			"press m_bottomButton", "wait 300", "look"));
		string shown = HostSession.After(output, "pressed m_btnBotLowPriceEvent");
		Assert.Contains("text: $0.99", shown);
		Assert.Contains("text: lure_001", shown);
		Assert.Contains("text: etc_001", shown);
		Assert.Contains("text: Buy Wait Fail", HostSession.After(output, "pressed m_bottomButton"));
	}

	// The world map's first visit keeps its top bar (energy, gold, pause) once the event popups are closed.
	[Fact]
	public void WorldMapFirstVisit_KeepsItsTopBarPastTheEventPopups()
	{
		// The marker is the first scene change, so the check covers every look printed after it,
		// here the one after the event pop-ups are closed.
		string shown = HostSession.After(HostSession.Play(3000, Events, Lines(Lines(Start, WorldMapEvents), "look")), "== scene");
		Assert.Contains("button: m_btnPause", shown);
		Assert.Contains("text: 30/30", shown);
		Assert.Contains("text: 3,000", shown);
	}

	[Fact]
	public void LevelUpEvent_ShowsItsStepAndTwoRewards()
	{
		string output = HostSession.Play(4000, Events, Lines(Lines(Start, WorldMapEvents), "press m_btnBotLvUpEvent", "wait 200", "look"));
		string shown = HostSession.After(output, "pressed m_btnBotLvUpEvent");
		Assert.Contains("popup: PopupLevelUpEvent2Camera", shown);
		Assert.Contains("text: Lv 5", shown);
		// The two rewards are printed in one text, one per line.
		Assert.Contains("lure_001 x5\nrod_002 x1", shown);
	}

	[Fact]
	public void InAppEvent_ShowsTwoBonusProducts_BuyIsUnpaid()
	{
		string output = HostSession.Play(4000, Events, Lines(Lines(Start, WorldMapEvents), "press m_btnBotInappEvent", "wait 300", "look",
			"press m_btnInputArea", "wait 300", "look"));
		string shown = HostSession.After(output, "pressed m_btnBotInappEvent");
		Assert.Contains("popup: PopupInAppCashCamera", shown);
		Assert.Contains("text: lure_001 x2", shown);
		Assert.Contains("text: etc_001 x1", shown);
		// the texts the code fills with the bonus's count show it
		Assert.Contains("text: Event Remain Count 3", shown);
		// The world-map button's label carries the same count of 3.
		Assert.Contains("button: m_btnBotInappEvent \"In App Event 3\"", shown);
		Assert.Contains("text: Buy Wait Fail", HostSession.After(output, "pressed m_btnInputArea"));
	}

	[Fact]
	public void EventBanners_ShowTwo()
	{
		string output = HostSession.Play(4000, Lines(Lines(Start, WorldMap), "press m_btnBotEvent", "wait 300", "look"));
		string shown = HostSession.After(output, "pressed m_btnBotEvent");
		// Cuts the text at the second scene marker after the press, if there is one, so buttons of
		// a later scene are not counted.
		int next = shown.IndexOf("== scene", shown.IndexOf("== scene") + 1);
		shown = next < 0 ? shown : shown.Substring(0, next);
		Assert.Contains("popup: PopupMercuryEventCamera", shown);
		// Splitting around each match gives one more piece than there are matches: two banners
		// give three pieces.
		Assert.Equal(2, shown.Split("button: m_btnInputArea").Length - 1);
	}

	[Fact]
	public void DailyStore_ShowsTwoPackages_BuyIsUnpaid()
	{
		string output = HostSession.Play(2500, Lines(Start, "press m_btnBotDailyStore", "wait 300", "look", "press m_btnItem", "wait 300", "look"));
		string shown = HostSession.After(output, "pressed m_btnBotDailyStore");
		Assert.Contains("popup: PopupLimitStoreV2Camera", shown);
		Assert.Contains("text: lure_001 x3", shown);
		Assert.Contains("text: etc_001 x2", shown);
		Assert.Contains("text: Buy Wait Fail", HostSession.After(output, "pressed m_btnItem"));
	}

	[Fact]
	public void PackageStore_ClosedBelowLevel3()
	{
		// Without a starting experience setting the store stays closed and shows Close instead of
		// its popup.
		string output = HostSession.Play(2500, Lines(Start, "press m_btnBotPackageStore", "wait 300", "look"));
		string shown = HostSession.After(output, "pressed m_btnBotPackageStore");
		Assert.DoesNotContain("popup: PopupLimitPackageCamera", shown);
		Assert.Contains("text: Close", shown);
	}

	[Fact]
	public void PackageStore_AtLevel3_ShowsTwoPackages_BuyIsUnpaid()
	{
		// Starting with 400 experience, the same button opens the package popup.
		string output = HostSession.Play(2500, new[] { "GAME_START_EXP=400" }, Lines(Start, "press m_btnBotPackageStore", "wait 300", "look",
			"press m_btnItem", "wait 300", "look"));
		string shown = HostSession.After(output, "pressed m_btnBotPackageStore");
		Assert.Contains("popup: PopupLimitPackageCamera", shown);
		Assert.Contains("text: rod_002 x1", shown);
		Assert.Contains("text: reel_002 x1", shown);
		Assert.Contains("text: Buy Wait Fail", HostSession.After(output, "pressed m_btnItem"));
	}

	[Fact]
	public void Comeback_ShowsItsTwoDays_FirstDaysGoldIsGiven()
	{
		// A comeback of 20 days shows its popup after the intro wait, before any other step.
		string output = HostSession.Play(1500, new[] { "GAME_COMEBACK_DAYS=20" }, "wait 900", "look", "press m_btnOK", "wait 100", "look");
		Assert.Contains("popup: PopupComebackEventCamera", output);
		Assert.Contains("text: x 1K", output);
		Assert.Contains("text: x 5", output);
		// After OK the gold reads 4,000: the 3,000 the other runs show plus the first day's 1K.
		Assert.Contains("text: 4,000", HostSession.After(output, "pressed m_btnOK"));
	}

	// The holiday store is active while a package in its period has buys left; the popup's rows are the
	// packages in their period, in order.
	[Fact]
	public void HolidayStore_ActiveWhileAPackageHasBuysLeft()
	{
		// The dictionary is static, so it is cleared before and after the test to keep other
		// tests' rows out.
		HolidayStoreData.m_dicDailyStoreInfos.Clear();
		foreach (string id in new[] { "h1", "h2", "h3" })
		{
			DailyStoreInfo info = new DailyStoreInfo();
			info.m_strID = id;
			// Only h1 starts with a count of 1, and h3's period begins tomorrow, so h1 and h2 are
			// the rows in period.
			info.m_iCurBuyCount = id == "h1" ? 1 : 0;
			info.m_dateBegin = System.DateTime.Now.AddDays(id == "h3" ? 1 : -1);
			info.m_dateEnd = System.DateTime.Now.AddDays(7);
			HolidayStoreData.Add(info);
		}
		Assert.True(HolidayStoreData.IsActive());
		// Positions count from 1 over the rows in period: 2 is h2, and 3 finds nothing because h3
		// is not yet in period.
		Assert.Equal("h2", HolidayStoreData.GetCurrentDailStoreData(2).m_strID);
		Assert.Null(HolidayStoreData.GetCurrentDailStoreData(3));
		HolidayStoreData.SetBuyCount("h1", 0);
		// Once h1's count is set to 0, no row in period has a nonzero count, so the store reads
		// inactive.
		Assert.False(HolidayStoreData.IsActive());
		HolidayStoreData.m_dicDailyStoreInfos.Clear();
	}
}
