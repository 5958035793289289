// The host: does Unity's part here. It registers the scenes with their root scripts, starts the
// servers' stand-ins on this machine and points the game at them, loads FirstScene and runs frames
// until the game quits or the frame count given on the command line is reached.
//   dotnet run --project host -- [FRAMES]
// A person acts through standard input, one command a line:
//   press NAME    presses the shown EZ GUI button NAME
//   escape        sends the Escape key (the device's back key)
//   wait N        runs N frames
//   look          prints the screen: the scene, its texts, its buttons, the open popups
//   quit          ends the run
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	private static readonly BlockingCollection<string> s_commands = new BlockingCollection<string>();

	public static int Main(string[] args)
	{
		long max_frames = args.Length > 0 ? long.Parse(args[0]) : long.MaxValue;

		string data = Path.Combine(AppContext.BaseDirectory, "data");
		Environment.SetEnvironmentVariable("GAME_GATEWAY_URL", GameServer.Servers.Start(8590, 8591, data));

		EngineLoop.RegisterScene(UnityScene.First, typeof(FirstScene));
		// Besides its root script, a scene holds the named objects its scripts find (GameObject.Find).
		EngineLoop.RegisterScene(UnityScene.Main, typeof(MainTitleScene), "feb_effect_maintitle_ship", "UI Camera");
		EngineLoop.RegisterScene(UnityScene.World, typeof(WorldMapSceneManager), "UI Camera");
		EngineLoop.RegisterScene(UnityScene.InGame, typeof(InGameSceneManager));
		EngineLoop.RegisterScene(UnityScene.InGameSkill, typeof(SkillSceneManager));
		EngineLoop.RegisterScene(UnityScene.Option, typeof(OptionSceneManager));
		EngineLoop.RegisterScene(UnityScene.Aquarium, typeof(iQuariumSceneManager));
		EngineLoop.RegisterScene(UnityScene.Gacha, typeof(GachaSceneManager));
		EngineLoop.RegisterScene(UnityScene.MailBox, typeof(MailBoxSceneManager));
		EngineLoop.RegisterScene(UnityScene.Achievement, typeof(AchievementSceneManager));
		EngineLoop.RegisterScene(UnityScene.Credit, typeof(CreditProc));
		EngineLoop.RegisterScene(UnityScene.Battle, typeof(FishingBattleSceneManager));

		new Thread(ReadCommands) { IsBackground = true }.Start();

		SceneManager.LoadScene(UnityScene.First);
		string scene = string.Empty;
		long wait = 0;
		for (long frame = 0; frame < max_frames && !EngineLoop.QuitRequested; frame++)
		{
			string command;
			if (wait <= 0 && s_commands.TryTake(out command))
			{
				if (!Act(command.Trim(), ref wait)) break;
			}
			EngineLoop.Frame();
			EngineLoop.SetKey(KeyCode.Escape, false);
			if (wait > 0) wait--;
			if (SceneManager.GetActiveScene().name != scene)
			{
				scene = SceneManager.GetActiveScene().name;
				Look();
			}
			// The web answers come in real time: the frames keep near it.
			Thread.Sleep(4);
		}
		Look();
		return 0;
	}

	private static void ReadCommands()
	{
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			s_commands.Add(line);
		}
	}

	/// <summary>
	/// Carries out one command; false ends the run.
	/// </summary>
	private static bool Act(string command, ref long wait)
	{
		string[] words = command.Split(new char[] { ' ' }, 2);
		switch (words[0])
		{
		case "press":
			Console.WriteLine(EZGUIHost.Press(words.Length > 1 ? words[1] : string.Empty) ? "pressed " + words[1] : "no shown button " + command.Substring(5).Trim());
			wait = 30;
			break;
		case "escape":
			EngineLoop.SetKey(KeyCode.Escape, true);
			wait = 30;
			break;
		case "wait":
			wait = words.Length > 1 ? long.Parse(words[1]) : 60;
			break;
		case "look":
			Look();
			break;
		case "quit":
			return false;
		case "":
			break;
		default:
			Console.WriteLine("commands: press NAME, escape, wait N, look, quit");
			break;
		}
		return true;
	}

	/// <summary>
	/// Prints the screen: the scene, the texts and buttons shown, and the popups open.
	/// </summary>
	private static void Look()
	{
		Console.WriteLine("== scene " + SceneManager.GetActiveScene().name + " (frame " + Time.frameCount + ")");
		string last = null;
		foreach (SpriteText text in EZGUIHost.VisibleTexts())
		{
			// a blank text, or the same text again (its shadow), tells nothing more
			if (string.IsNullOrWhiteSpace(text.Text) || text.Text == last) continue;
			last = text.Text;
			Console.WriteLine("text: " + text.Text);
		}
		foreach (UIButton button in EZGUIHost.VisibleButtons())
		{
			Console.WriteLine("button: " + button.name + (string.IsNullOrEmpty(button.Text) ? string.Empty : " \"" + button.Text + "\""));
		}
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			MonoBehaviour popup = (MonoBehaviour)o;
			string type = popup.GetType().Name;
			if (type.StartsWith("Popup") && type.EndsWith("Camera") && popup.gameObject.activeInHierarchy)
			{
				Console.WriteLine("popup: " + type);
			}
		}
	}
}
