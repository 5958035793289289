using System.Collections.Generic;
using Xunit;

// Skill practice's records (issue 27), played from the start as the README's job lines play them.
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

	// The training fish comes back into the middle and jumps: a swipe its way in the jerk window ends the
	// round with the line reeled in since, the record, which the next round shows as the best; that round's
	// swipe comes outside the window (the tired fish lands) and leaves no record.
	[Fact]
	public void Jerk_SwipedInTheWindowIsTheRecordTheNextRoundShowsAsBest()
	{
		List<string> commands = InPractice();
		commands.AddRange(new[] { "press ReelSpool", "wait 300" });
		for (int i = 0; i < 3; i++) commands.AddRange(new[] { "hold ReelSpool", "wait 30", "release ReelSpool", "wait 20" });
		commands.AddRange(new[] { "wait 480", "swipe 400 360 900 360", "wait 800", "look", "escape", "wait 300" });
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
	// second practice (free style) plays to its record, the time from the hook to the landing.
	[Fact]
	public void SecondPractice_FromTheMenuPlaysToItsRecord()
	{
		List<string> commands = InPractice();
		Round(commands, null);
		commands.AddRange(new[] { "escape", "wait 300", "press ReelSpool", "wait 100", "escape", "wait 200", "look",
			"press m_btnStart 3", "wait 200" });
		Round(commands, null);
		string output = HostSession.Play(9000, commands.ToArray()).Replace("\r", "");
		string first = Between(output, "popup: PopupSkillRecordCamera", "PopupCameraManager.Escape");
		Assert.Contains("  text: My Record Best\n  text: --\n  text: My Record\n  text: 0.00ft", first);
		string menu = HostSession.After(output, "popup: PopupSkillStartCamera");
		Assert.Contains("  text: Skill Practice Training 1", menu);
		Assert.Contains("  text: Skill Practice Free 4", menu);
		string free = HostSession.After(output, "release ReelSpool");
		Assert.Contains("popup: PopupSkillRecordCamera", free);
		Assert.Contains("  text: My Record Best\n  text: --\n  text: My Record\n", free);
		Assert.DoesNotContain("  text: My Record\n  text: 0.00ft", free);
		Assert.DoesNotContain("Exception", output);
	}
}
