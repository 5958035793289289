using Xunit;

// A scene's objects go when the next scene loads, as the README's fishing and aquarium lines play
// it: the fishing scene shows its own top bar only (the world map's pause is gone), and the aquarium entered
// from its pause shows its own, whose back button leaves it for the fishing scene.
public class SceneLoadTests
{
	[Fact]
	public void FishingSceneAndAquarium_ShowTheirOwnTopBar_TheAquariumsBackLeavesIt()
	{
		string output = HostSession.Play(6000, "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_buttonGo", "wait 600", "press Loc01", "wait 100", "press m_buttonParent", "wait 1500", "look",
			"press m_btnBack", "wait 100", "press m_buttons2", "wait 500", "press m_btnEnterAqua", "wait 200", "look",
			"press m_btnBack", "wait 300", "look");
		int fishing = output.IndexOf("pressed m_buttonParent"), pause = output.IndexOf("pressed m_btnBack");
		Assert.DoesNotContain("button: m_btnPause", output.Substring(fishing, pause - fishing));
		int aquarium = output.IndexOf("pressed m_btnEnterAqua"), back = output.LastIndexOf("pressed m_btnBack");
		string entered = output.Substring(aquarium, back - aquarium);
		Assert.Contains("text: Pause V 2 Aquarium", entered);
		Assert.DoesNotContain("button: m_btnPause", entered);
		Assert.Single(entered.Split('\n'), line => line == "button: m_btnBack");
		Assert.Contains("== scene InGameScene", HostSession.After(output, "pressed m_btnBack"));
	}
}
