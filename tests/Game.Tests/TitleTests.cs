/*
 * Most tests give HostSession.Play FromTitle's script and check the output after a pressed marker
 * through HostSession.After. Several use GAME_START_EXP to set the level a mission needs. The last
 * test drives PopupCameraManager and PopupPriorityManager directly between Fresh.Engine calls. The
 * Collection attribute keeps it from running alongside the other engine-collection classes.
 */
using System.Collections.Generic;
using Xunit;

// The main title, played from the README's start (the tutorial skipped): the menu and the
// screens its buttons open, the quest list, the notices, the weekly mission at level 5 whose reward
// completes a daily quest whose reward is then taken, and the daily mission; and the pop-up queue's rule
// that a quest's pop-up asked for from the quest list opens over it.
[Collection("engine")]
public class TitleTests
{
	/// <summary>
	/// Skips the intro and answers the first prompt, leaving the script on the main title without
	/// visiting the world map.
	/// </summary>
	private static string[] FromTitle(params string[] commands)
	{
		List<string> all = new List<string> { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200" };
		all.AddRange(commands);
		return all.ToArray();
	}

	[Fact]
	public void Menu_OpensWithItsNineButtonsAndTheRankingAndQuestsOpenFromIt()
	{
		string output = HostSession.Play(3000, FromTitle("press m_btnMenu", "wait 200", "look",
			"press m_buttons5", "wait 200", "look", "escape", "wait 100", "press m_buttons1", "wait 200", "look"));
		string menu = HostSession.After(output, "pressed m_btnMenu");
		for (int i = 0; i < 9; i++) Assert.Contains("  button: m_buttons" + i, menu);
		Assert.Contains("popup: PopupRankingCamera", HostSession.After(output, "pressed m_buttons5"));
		string quests = HostSession.After(output, "pressed m_buttons1");
		Assert.Contains("popup: PopupQuestV2Camera", quests);
		Assert.Contains("  button: m_daily3", quests);
	}

	[Fact]
	public void QuestList_SwitchesTabsAndADailyRowOpensItsQuest()
	{
		string output = HostSession.Play(3500, FromTitle("press m_btnMenu", "wait 200", "press m_buttons1", "wait 200",
			"press UITab_Btn", "wait 100", "look", "press UITab_Btn", "wait 100", "press m_daily2", "wait 200", "look",
			"press m_btn1", "wait 200", "look"));
		// each tab shows its own rows only
		int main = output.IndexOf("pressed UITab_Btn"), daily = output.LastIndexOf("pressed UITab_Btn");
		// The slice runs from the first tab press up to the second, so mainTab holds only the main
		// tab's view; the daily row and the lure_001 reward must be missing there.
		string mainTab = output.Substring(main, daily - main);
		Assert.Contains("  text: map_001_Name", mainTab);
		Assert.DoesNotContain("  button: m_daily1", mainTab);
		Assert.DoesNotContain("  text: lure_001", mainTab);
		// m_daily2 opens its quest's description at 0 / 100 with no Complete; after the later
		// m_btn1 the description pop-up must be gone.
		string quest = HostSession.After(output, "pressed m_daily2");
		Assert.Contains("  button: m_daily1", quest);
		Assert.DoesNotContain("  text: map_001_Name", quest);
		Assert.DoesNotContain("  text: Complete", quest);
		Assert.Contains("popup: PopupQuestDescV2Camera", quest);
		Assert.Contains("  text: 0 / 100", quest);
		Assert.DoesNotContain("popup: PopupQuestDescV2Camera", HostSession.After(output, "pressed m_btn1"));
	}

	// A map's main quests (the main tab's first row): the quest under way shows "Ing", the next its lock, and
	// none "Complete".
	[Fact]
	public void MapQuests_EachRowShowsOnlyItsState()
	{
		string output = HostSession.Play(3000, FromTitle("press m_btnMenu", "wait 200", "press m_buttons1", "wait 200",
			"press UITab_Btn", "wait 100", "press m_btnBG", "wait 200", "look"));
		string map = HostSession.After(output, "popup: PopupMapQuestCamera");
		Assert.Contains("  text: Quest q_002", map);
		// Assert.Single over the lines demands exactly one Ing row and one Lock row; two of either
		// fail as surely as none.
		Assert.Single(map.Split('\n'), line => line == "  text: Ing");
		Assert.Single(map.Split('\n'), line => line == "  text: Lock");
		Assert.DoesNotContain("  text: Complete", map);
	}

	[Fact]
	public void WeeklyMission_AtLevel5_ItsRewardCompletesTheGoldQuestWhoseRewardRaisesGoldAndExp()
	{
		// 1000 exp gives level 5. Taking the weekly reward with m_button raises gold from 3,000 to
		// 3,100 and fills the gold quest to 100 / 100. m_btn1 then takes that quest's reward,
		// bringing gold to 3,150 and showing 2%.
		string output = HostSession.Play(4000, new[] { "GAME_START_EXP=1000" }, FromTitle("press m_btnWeeklyMissionEvent", "wait 300", "look",
			"press m_buttonYes", "press m_button", "wait 400", "look", "press m_buttonYes", "press m_btn1", "wait 400", "look"));
		string weekly = HostSession.After(output, "pressed m_btnWeeklyMissionEvent");
		Assert.Contains("popup: PopupWeeklyMissionCamera", weekly);
		Assert.Contains("  text: Weekly Mission Type 01", weekly);
		Assert.Contains("  text: 1/1", weekly);
		// The remaining time is either days and hours, 1D to 6D, or an hh:mm:ss countdown; the
		// lookahead rejects 00:00:00, so a finished week fails.
		Assert.Matches(@"text: ([1-6]D \d+H|(?!00:00:00)\d\d:\d\d:\d\d)\n  text: REMAIN TIME", weekly);
		Assert.Contains("  text: Notice Title 01", weekly);
		// The newline keeps this marker from matching the line of the m_buttonYes press.
		string taken = HostSession.After(output, "pressed m_button\n");
		Assert.Contains("text: 3,100", taken);
		Assert.Contains("  text: Notice Title 02", taken);
		Assert.Contains("  text: 100 / 100", taken);
		string rewarded = HostSession.After(output, "pressed m_btn1");
		Assert.Contains("text: 3,150", rewarded);
		Assert.Contains("text: 2%", rewarded);
	}

	[Fact]
	public void DailyMission_AtLevel6_ShowsItsSevenDays()
	{
		string output = HostSession.Play(3000, new[] { "GAME_START_EXP=1500" }, FromTitle("press m_btnDailyMissionEvent", "wait 300", "look"));
		string daily = HostSession.After(output, "pressed m_btnDailyMissionEvent");
		Assert.Contains("popup: PopupDailyMissionCamera", daily);
		Assert.Contains("  text: Daily Mission Type 18", daily);
		Assert.Contains("  text: DAY 7", daily);
		Assert.Contains("  text: x700", daily);
	}

	[Fact]
	public void PopupQueue_ARequestOpensOverThePopupsOpenWhenItWasMadeAndWaitsForLaterOnes()
	{
		Fresh.Engine();
		PopupCamera list = PopupCamera.Instantiate();
		PopupCamera quest = PopupCamera.Instantiate();
		PopupCamera later = PopupCamera.Instantiate();
		PopupCameraManager.Push(list, "list");
		PopupPriorityManager.ShowRequest(quest);
		PopupPriorityManager.Update();
		Assert.Equal(2, PopupCameraManager.StackSize);
		Assert.Same(quest.GetCamera(), UIManager.instance.uiCameras[0].camera);

		quest.HideForce();
		PopupPriorityManager.Update();
		PopupCamera next = PopupCamera.Instantiate();
		PopupPriorityManager.ShowRequest(next);
		PopupCameraManager.Push(later, "later");
		// next was requested while only list was open, and later was then pushed straight onto the
		// stack. This Update leaves two, list and later, with next still waiting. Only after later
		// is popped does next open, again making two with its camera in front.
		PopupPriorityManager.Update();
		Assert.Equal(2, PopupCameraManager.StackSize);
		PopupCameraManager.Pop(later);
		PopupPriorityManager.Update();
		Assert.Equal(2, PopupCameraManager.StackSize);
		Assert.Same(next.GetCamera(), UIManager.instance.uiCameras[0].camera);
		Fresh.Engine();
	}
}
