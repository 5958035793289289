using System.Collections.Generic;
using Xunit;

// Skill practice's records, played from the start as the README's job lines play them.
public class SkillPracticeTests
{
	private static List<string> InPractice()
	{
		return new List<string> { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200", "press m_buttonGo", "wait 600",
			"press LocPractice", "wait 100", "press m_buttonParent", "wait 1000" };
	}

	// What the output shows from the first marker on, up to the first end marker after it.
	private static string Between(string output, string from, string to)
	{
		int start = output.IndexOf(from);
		int end = start < 0 ? -1 : output.IndexOf(to, start);
		return start < 0 ? string.Empty : end < 0 ? output.Substring(start) : output.Substring(start, end - start);
	}

	// A round cast and reeled as the README's practice line, with a swipe after the third stroke.
	private static void Round(List<string> commands, string swipe)
	{
		commands.AddRange(new[] { "press ReelSpool", "wait 300" });
		for (int i = 0; i < 10; i++)
		{
			commands.AddRange(new[] { "hold ReelSpool", "wait 30", "release ReelSpool", "wait 20" });
			if (i == 2 && swipe != null) commands.Add(swipe);
		}
		for (int i = 0; i < 6; i++) commands.AddRange(new[] { "hold ReelSpool", "wait 60", "release ReelSpool", "wait 5" });
		commands.AddRange(new[] { "wait 200", "look" });
	}

	// In the practice, a round whose swipe in the jerk window ends it with its record (0.21ft), looked at.
	private static List<string> Jerked()
	{
		List<string> commands = InPractice();
		commands.AddRange(new[] { "press ReelSpool", "wait 300" });
		for (int i = 0; i < 3; i++) commands.AddRange(new[] { "hold ReelSpool", "wait 30", "release ReelSpool", "wait 20" });
		commands.AddRange(new[] { "wait 480", "swipe 400 360 900 360", "wait 800", "look" });
		return commands;
	}

	// The training fish comes back into the middle and jumps: a swipe its way in the jerk window ends the
	// round with the line reeled in since, the record, which the next round shows as the best; that round's
	// swipe comes outside the window (the tired fish lands) and leaves no record.
	[Fact]
	public void Jerk_SwipedInTheWindowIsTheRecordTheNextRoundShowsAsBest()
	{
		List<string> commands = Jerked();
		commands.AddRange(new[] { "escape", "wait 300" });
		Round(commands, "swipe 400 360 900 360");
		string output = HostSession.Play(9000, commands.ToArray()).Replace("\r", "");
		string first = Between(output, "swiped 400 360 900 360", "PopupCameraManager.Escape");
		Assert.Contains("popup: PopupSkillRecordCamera", first);
		Assert.Contains("  text: My Record Best\n  text: --\n  text: My Record\n  text: 0.21ft", first);
		string next = HostSession.After(output, "release ReelSpool");
		Assert.Contains("  text: My Record Best\n  text: 0.21ft\n  text: My Record\n  text: 0.00ft", next);
		Assert.DoesNotContain("Exception", output);
	}

	// The practice menu lists two practices; a round landed without a jerk leaves no record, and the
	// second practice (free style), its first-time help closed by its button, plays to its record, the
	// time from the hook to the landing, shown as a time (its design table's value type).
	[Fact]
	public void SecondPractice_FromTheMenuPlaysToItsRecord()
	{
		List<string> commands = InPractice();
		Round(commands, null);
		commands.AddRange(new[] { "escape", "wait 300", "press ReelSpool", "wait 100", "escape", "wait 200", "look",
			"press m_btnStart 3", "wait 200", "look", "press m_btnNextSummary", "wait 100", "look" });
		Round(commands, null);
		string output = HostSession.Play(9000, commands.ToArray()).Replace("\r", "");
		string first = Between(output, "popup: PopupSkillRecordCamera", "PopupCameraManager.Escape");
		Assert.Contains("  text: My Record Best\n  text: --\n  text: My Record\n  text: 0.00ft", first);
		string menu = HostSession.After(output, "popup: PopupSkillStartCamera");
		Assert.Contains("  text: Skill Practice Training 1", menu);
		Assert.Contains("  text: Skill Practice Free 4", menu);
		string free = HostSession.After(output, "release ReelSpool");
		Assert.Contains("popup: PopupSkillRecordCamera", free);
		Assert.Matches(@"  text: My Record Best\n  text: --:--\.--\n  text: My Record\n  text: 00:\d\d\.\d\d\n  text: 00:20\.00\n", free);
		Assert.DoesNotContain("  text: My Record\n  text: 00:00.00", free);
		Assert.Contains("  text: Free Desc 01", HostSession.After(output, "pressed m_btnStart 3"));
		Assert.DoesNotContain("popup: PopupNpcDialogCamera", HostSession.After(output, "pressed m_btnNextSummary"));
		Assert.DoesNotContain("Exception", output);
	}

	// The best is kept: a second start's round, with no record, shows it as "My Record Best", and the
	// NPCs' values of the practice's design table (gold, silver, bronze).
	[Fact]
	public void Best_ShownOnASecondStart()
	{
		List<string> second = InPractice();
		Round(second, null);
		string[] starts = HostSession.PlayStarts(9000, null, Jerked().ToArray(), second.ToArray());
		string shown = HostSession.After(starts[1].Replace("\r", ""), "release ReelSpool");
		Assert.Contains("  text: My Record Best\n  text: 0.21ft\n  text: My Record\n  text: 0.00ft\n  text: 3.28ft\n  text: 1.64ft\n  text: 0.16ft", shown);
		Assert.DoesNotContain("Exception", starts[1]);
	}

	// The jerk's record beats the bronze NPC's value alone: its reward (lure_001) is taken once, then shown
	// done; the gold and silver rewards, not reached, are not offered.
	[Fact]
	public void Reward_TakenOnceTheOthersNotOffered()
	{
		List<string> commands = Jerked();
		commands.AddRange(new[] { "press m_listBtnGet2", "wait 100", "look", "press m_btnClose", "wait 100",
			"press m_listBtnGet2", "press m_listBtnGet0", "press m_listBtnGet1", "wait 50", "look" });
		string output = HostSession.Play(6000, commands.ToArray()).Replace("\r", "");
		Assert.Contains("popup: PopupItemDetailCamera\n  text: lure_001", HostSession.After(output, "pressed m_listBtnGet2"));
		Assert.Contains("no shown button m_listBtnGet2\nno shown button m_listBtnGet0\nno shown button m_listBtnGet1", output);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "gateway: FishingReqSkillPracticeReward"));
		string after = HostSession.After(output, "no shown button m_listBtnGet1");
		Assert.Contains("  text: 0.16ft\n  text: Reward Get\n  text: Reward Done", after);
		Assert.DoesNotContain("Exception", output);
	}
}
