/*
 * Drives the division popup through one scripted session and checks the apply, the last ranking
 * and the reward tab. Concat joins the shared world-map prefix to the test's own steps.
 */
using Xunit;

// The division league from the world map, played as a person would (README, "Division, contest, dungeon").
public class DivisionTests
{
	static readonly string[] ToWorldMap = { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200", "press m_buttonGo", "wait 600",
		"wait 100", "escape", "wait 30" };

	[Fact]
	public void Division_AppliesAndShowsTheRankingAndTheRewards()
	{
		// With GAME_START_EXP=7800 the user opens the division, confirms, applies and answers yes,
		// then switches to the result and reward tabs. Each look prints the screen that the After
		// cuts below search.
		string output = HostSession.Play(5000, new[] { "GAME_START_EXP=7800" }, Concat(ToWorldMap,
			"press m_btnBotDivision", "wait 300", "press m_btnOK", "wait 200", "escape", "wait 30", "press m_btnApplyCancel", "wait 200", "look",
			"press m_buttonYes", "wait 60", "press BtnResult", "wait 300", "look", "press m_btnClose 2", "wait 60", "press BtnReward", "wait 300", "look"));
		string applied = HostSession.After(output, "pressed m_btnApplyCancel");
		Assert.Contains("popup: PopupDivisionCamera", applied);
		Assert.Contains("text: Guild Battle Cancel Btn", applied);
		Assert.Contains("text: Popup Division Apply Done", applied);
		string ranking = HostSession.After(output, "pressed BtnResult");
		Assert.Contains("text: Last Contest Ranking My Rank", ranking);
		Assert.Contains("text: Tae\n  text: Lv 20\n  text: 90\n", ranking);
		Assert.Contains("text: Mina\n  text: Lv 18\n  text: 60\n", ranking);
		Assert.Contains("text: x300", HostSession.After(output, "pressed BtnReward"));
	}

	static string[] Concat(string[] a, params string[] b)
	{
		// Concat fills a new array, so the shared static prefix is never changed between runs.
		string[] all = new string[a.Length + b.Length];
		a.CopyTo(all, 0);
		b.CopyTo(all, a.Length);
		return all;
	}
}
