// The host: does Unity's part here. It registers the scenes with their root scripts, starts the
// servers' stand-ins on this machine and points the game at them, loads FirstScene and runs frames
// until the game quits or the frame count given on the command line is reached.
//   dotnet run --project host -- [FRAMES]
// A person acts through standard input, one command a line:
//   press NAME    presses the shown EZ GUI button NAME ("press NAME N": the N-th one of that name)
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

	// The buttons' methods as the scenes and prefabs set them in the editor (script, button field,
	// method), where the code does not set them itself.
	private static readonly string[,] s_wiring =
	{
		{ "MainTitleScene", "m_buttonGo", "OnGo" },
		{ "MainTitleScene", "m_btnSkip", "OnTutAllSkip" },
		{ "PopupSimpleConfirmCamera", "m_btnYes1", "OnYes1" },
		{ "PopupSimpleConfirmCamera", "m_btnYes2", "OnYes2" },
		{ "MainTitleBottomUI", "m_btnBotShop", "OnShop" },
		{ "MainTitleBottomUI", "m_btnBotMyBag", "OnMyBag" },
		{ "WorldMapBottomUI", "m_btnBotShop", "OnShop" },
		{ "PopupShopV7Item", "m_button", "OnClick" },
		{ "PopupShopQuickSlot", "m_btn", "OnTapButton" },
		{ "PopupShopV7Detail", "m_btnClose", "OnClose" },
		{ "PopupShopV7Detail", "m_btnEquip", "OnEquip" },
		{ "PopupShopV7Detail", "m_btnBuyMore", "OnBuyMore" },
		{ "PopupShopV7Detail", "m_btnGold", "OnBuyGold" },
		{ "PopupShopV7Detail", "m_btnCash", "OnBuyCash" },
		{ "PopupShopV7Detail", "m_btnSell", "OnSell" },
		{ "PopupCamera", "m_buttonYes", "OnYes" },
		{ "PopupCamera", "m_buttonNo", "OnNo" },
		{ "PopupQuestDescV2Camera", "m_btnX", "OnXButton" },
		{ "PopupRodOptionCamera", "m_btnClose", "OnClose" },
		{ "PopupRodOptionCamera", "m_btnYes", "OnYes" },
	};

	public static int Main(string[] args)
	{
		long max_frames = args.Length > 0 ? long.Parse(args[0]) : long.MaxValue;

		string data = Path.Combine(AppContext.BaseDirectory, "data");
		Environment.SetEnvironmentVariable("GAME_GATEWAY_URL", GameServer.Servers.Start(8590, 8591, data));

		EngineLoop.RegisterScene(UnityScene.First, typeof(FirstScene));
		// Besides its root script, a scene holds the named objects its scripts find (GameObject.Find)
		// and its other scripts.
		EngineLoop.RegisterScene(UnityScene.Main, typeof(MainTitleScene), "feb_effect_maintitle_ship", "UI Camera", typeof(MainTitleBottomUI));
		EngineLoop.RegisterScene(UnityScene.World, typeof(WorldMapSceneManager), "UI Camera", typeof(WorldMapUI), typeof(WorldMapBottomUI), typeof(GuideObject),
			"TopbarV2UI/m_tmRightTop/m_imgExpbarBG", typeof(TopbarV2UI));
		EngineLoop.RegisterScene(UnityScene.InGame, typeof(InGameSceneManager), "AchieveMessage", typeof(InGameEquipUI3),
			"TopbarV2UI/m_tmRightTop/m_imgExpbarBG", typeof(TopbarV2UI), "FishingInfoObject/InfoFrame", "FishingInfoObject/InfoFrame_Big");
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
			Wire();
			Console.WriteLine(Press(words.Length > 1 ? words[1].Trim() : string.Empty) ? "pressed " + words[1] : "no shown button " + command.Substring(5).Trim());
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
			Console.WriteLine("commands: press NAME [N], escape, wait N, look, quit");
			break;
		}
		return true;
	}

	/// <summary>
	/// Presses the shown button NAME, or with "NAME N" the N-th shown button of that name (from 1).
	/// </summary>
	private static bool Press(string what)
	{
		string[] parts = what.Split(' ');
		int n;
		if (parts.Length != 2 || !int.TryParse(parts[1], out n)) return EZGUIHost.Press(what);
		foreach (UIButton button in EZGUIHost.VisibleButtons())
		{
			if (button.name == parts[0] && --n == 0) return button.Press();
		}
		return false;
	}

	/// <summary>
	/// Gives each shown button of the wiring table that has no method its method.
	/// </summary>
	private static void Wire()
	{
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			for (int i = 0; i < s_wiring.GetLength(0); i++)
			{
				if (o.GetType().Name != s_wiring[i, 0]) continue;
				System.Reflection.FieldInfo field = o.GetType().GetField(s_wiring[i, 1]);
				UIButton button = field != null ? field.GetValue(o) as UIButton : null;
				if (button == null || !string.IsNullOrEmpty(button.methodToInvoke)) continue;
				button.scriptWithMethodToInvoke = (MonoBehaviour)o;
				button.methodToInvoke = s_wiring[i, 2];
			}
		}
	}

	/// <summary>
	/// Prints the screen: the scene, the texts and buttons shown, and the popups open.
	/// </summary>
	private static void Look()
	{
		Console.WriteLine("== scene " + SceneManager.GetActiveScene().name + " (frame " + Time.frameCount + ")");
		// What each open popup shows is listed under it, after what the scene shows.
		List<string> owners = new List<string> { string.Empty };
		Dictionary<string, List<string>> lines = new Dictionary<string, List<string>> { { string.Empty, new List<string>() } };
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			MonoBehaviour popup = (MonoBehaviour)o;
			if (IsPopup(popup) && popup.gameObject.activeInHierarchy && !lines.ContainsKey(popup.GetType().Name))
			{
				owners.Add(popup.GetType().Name);
				lines[popup.GetType().Name] = new List<string>();
			}
		}
		string last = null;
		foreach (SpriteText text in EZGUIHost.VisibleTexts())
		{
			// a blank text, or the same text again (its shadow), tells nothing more
			if (string.IsNullOrWhiteSpace(text.Text) || text.Text == last) continue;
			last = text.Text;
			Add(lines, text, "text: " + text.Text);
		}
		foreach (UIButton button in EZGUIHost.VisibleButtons())
		{
			Add(lines, button, "button: " + button.name + (string.IsNullOrEmpty(button.Text) ? string.Empty : " \"" + button.Text + "\""));
		}
		foreach (string owner in owners)
		{
			if (owner.Length > 0) Console.WriteLine("popup: " + owner);
			foreach (string line in lines[owner]) Console.WriteLine((owner.Length > 0 ? "  " : string.Empty) + line);
		}
	}

	private static bool IsPopup(MonoBehaviour b)
	{
		string type = b.GetType().Name;
		return type.StartsWith("Popup") && type.EndsWith("Camera");
	}

	// Files the line under the open popup that holds the control, or under the scene.
	private static void Add(Dictionary<string, List<string>> lines, Component control, string line)
	{
		for (Transform t = control.transform; t != null; t = t.parent)
		{
			foreach (Component c in t.gameObject.GetComponents(typeof(MonoBehaviour)))
			{
				MonoBehaviour b = (MonoBehaviour)c;
				if (IsPopup(b) && lines.ContainsKey(b.GetType().Name))
				{
					lines[b.GetType().Name].Add(line);
					return;
				}
			}
		}
		lines[string.Empty].Add(line);
	}
}
