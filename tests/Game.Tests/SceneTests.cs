using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game's screens started on the engine stand-in, as the host starts them.
[Collection("engine")]
public class SceneTests
{
	// What a missing or empty class of the program throws when it runs (the other exceptions come
	// from missing data or scene art).
	static readonly string[] MissingCode = {
		"System.NotImplementedException", "System.MissingMethodException", "System.MissingFieldException",
		"System.MissingMemberException", "System.TypeLoadException", "System.TypeInitializationException" };

	// Runs start, then frames at about the host's pace (the game's timers read the real clock), and
	// returns the error log, where the engine stand-in writes a script's exception as
	// "Exception: <type>: <message>".
	static string RunFrames(Action start, int frames)
	{
		TextWriter old = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try
		{
			start();
			for (int i = 0; i < frames; ++i)
			{
				EngineLoop.Frame();
				Thread.Sleep(5);
			}
		}
		finally
		{
			Console.SetError(old);
		}
		return log.ToString();
	}

	static void AssertNoMissingCode(string log)
	{
		foreach (string line in log.Split('\n'))
		{
			if (!line.StartsWith("Exception: ")) continue;
			string type = line.Substring(11).Split(':')[0];
			Assert.DoesNotContain(type, MissingCode);
		}
	}

	[Theory]
	[InlineData(UnityScene.First, typeof(FirstScene))]
	[InlineData(UnityScene.Main, typeof(MainTitleScene))]
	public void Scene_StartsWithoutAnExceptionFromMissingCode(string scene, Type root)
	{
		Fresh.Engine();
		EngineLoop.RegisterScene(UnityScene.First, typeof(FirstScene));
		// as the host registers it: with the objects and scripts the scene holds besides its root
		EngineLoop.RegisterScene(UnityScene.Main, typeof(MainTitleScene), "feb_effect_maintitle_ship", "UI Camera", typeof(MainTitleBottomUI));
		string log = RunFrames(() => SceneManager.LoadScene(scene), 30);
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
		UnityEngine.Object awoken = (UnityEngine.Object)root.GetField("Instance").GetValue(null);	// set in Awake
		Assert.True(awoken != null);
		AssertNoMissingCode(log);
		Fresh.Engine();
	}

	[Fact]
	public void Popup_OpensThroughTheManagerWithoutAnExceptionFromMissingCode()
	{
		Fresh.Engine();
		string log = RunFrames(() => PopupCamera.InstantiateSimple("#Error_Done"), 30);
		Assert.Equal(1, PopupCameraManager.StackSize);
		AssertNoMissingCode(log);
		Fresh.Engine();
	}
}
