using System.Collections.Generic;
using Xunit;

// The fish book's fish infos, from the README's start: each fish's info opens and its button closes
// it; a caught fish's info shows the user's best catch and the world's.
public class FishBookTests
{
	private static readonly string[] s_book = { "press m_btnMenu", "wait 200", "press m_buttons0", "wait 300", "press m_btnEnter", "wait 300" };

	// fish_001 and fish_002 (the first book's first two fish, with their model patches) open their
	// infos; the info's close button closes it.
	[Fact]
	public void FishBook_EachFishOpensItsInfoAndItsButtonClosesIt()
	{
		List<string> commands = new List<string> { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200" };
		commands.AddRange(s_book);
		commands.AddRange(new[] { "press m_btn 1", "wait 300", "look", "press m_btnClose", "wait 100", "look", "press m_btn 2", "wait 300", "look" });
		string output = HostSession.Play(3000, commands.ToArray());
		Assert.DoesNotContain("NullReferenceException", output);
		string first = HostSession.After(output, "pressed m_btn 1");
		Assert.Contains("popup: PopupFishBookInfoCamera", first);
		Assert.Contains("text: habitat_fish_001", first);
		string closed = HostSession.After(output, "pressed m_btnClose");
		Assert.DoesNotContain("popup: PopupFishBookInfoCamera", closed.Substring(0, closed.IndexOf("pressed m_btn 2")));
		Assert.Contains("text: habitat_fish_002", HostSession.After(output, "pressed m_btn 2"));
	}

	// A fish landed and sold (the README's fishing presses), then from the in-game pause its info
	// shows the user's best, the catch's length (the server's best record, top_fish_record), and the
	// world's best, the longest of the other users' records (Tae's 0.6 m).
	[Fact]
	public void ACaughtFish_InfoShowsTheUsersBestAndTheWorlds()
	{
		List<string> commands = new List<string> { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_buttonGo", "wait 600", "press Loc01", "wait 100", "press m_buttonParent", "wait 1500", "press CastingBtn", "wait 250" };
		for (int i = 0; i < 14; i++) commands.AddRange(new[] { "hold ReelSpool", "wait 30", "release ReelSpool", "wait 20" });
		for (int i = 0; i < 6; i++) commands.AddRange(new[] { "hold ReelSpool", "wait 60", "release ReelSpool", "wait 5" });
		commands.AddRange(new[] { "press m_btnSell", "wait 300", "press m_btnBack", "wait 100", "press m_buttons7", "wait 300",
			"press m_btnEnter", "wait 300", "press m_btn 3", "wait 300", "look" });
		string output = HostSession.Play(9000, commands.ToArray());
		string info = HostSession.After(output, "pressed m_btn 3");
		Assert.Contains("gateway: top_fish_record", info);
		Assert.Contains("text: Total Best Record\n  text: 1.97 ft", info);
		Assert.Matches("text: My Best Record\n  text: [0-9.]+ (ft|in)\n", info);
	}
}
