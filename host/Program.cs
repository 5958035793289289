// The host: does Unity's part here. It registers the scenes with their root scripts, starts the
// servers' stand-ins on this machine and points the game at them, loads FirstScene and runs frames
// until the game quits or the frame count given on the command line is reached. What the editor would
// have set in the scenes and prefabs (buttons' methods, lists' lengths, named children) is in its
// tables, in Authored.cs.
//   dotnet run --project host -- [FRAMES]
// A person acts through standard input, one command a line:
//   press NAME       presses the shown EZ GUI button NAME ("press NAME N": the N-th one of that name)
//   hold NAME        puts a finger on the shown button NAME and keeps it there (its PRESS input event)
//   release NAME     lifts that finger (its RELEASE input event)
//   type NAME TEXT   types TEXT into the shown text field or edit box NAME and commits it, as the
//                    device's keyboard does
//   tilt X Y Z       the device's acceleration, held until the next tilt
//   swipe X1 Y1 X2 Y2 [FRAMES]  a finger put down on the screen at X1 Y1 (screen points), moved to X2 Y2
//                    over FRAMES frames (10 by default) and lifted, as Input.touches gives it
//   escape           sends the Escape key (the device's back key)
//   wait N           runs N frames
//   look             prints the screen: the scene, its texts, its gauges, its buttons, the popups shown
//   quit             ends the run
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Program
{
	private static readonly BlockingCollection<string> s_commands = new BlockingCollection<string>();
	// The touches of a swipe under way, one entry a frame.
	private static readonly Queue<Touch[]> s_swipe = new Queue<Touch[]>();

	public static int Main(string[] args)
	{
		long max_frames = args.Length > 0 ? long.Parse(args[0]) : long.MaxValue;

		string data = Path.Combine(AppContext.BaseDirectory, "data");
		Environment.SetEnvironmentVariable("GAME_GATEWAY_URL", GameServer.Servers.Start(8590, 8591, data, GameServer.Servers.KeepFolder()));

		EngineLoop.RegisterScene(UnityScene.First, typeof(FirstScene));
		// Besides its root script, a scene holds the named objects its scripts find (GameObject.Find)
		// and its other scripts.
		EngineLoop.RegisterScene(UnityScene.Main, typeof(MainTitleScene), "feb_effect_maintitle_ship", "UI Camera", typeof(MainTitleBottomUI));
		// The world map's scripts start in this order: its top bar takes the UI camera before the bottom bar's Start
		// may open the level-up event's popup over it.
		EngineLoop.RegisterScene(UnityScene.World, typeof(WorldMapSceneManager), "UI Camera", typeof(WorldMapUI),
			"TopbarV2UI/m_tmRightTop/m_imgExpbarBG", typeof(TopbarV2UI), typeof(WorldMapBottomUI), typeof(GuideObject));
		EngineLoop.RegisterScene(UnityScene.InGame, typeof(InGameSceneManager), "AchieveMessage", typeof(InGameEquipUI3),
			"TopbarV2UI/m_tmRightTop/m_imgExpbarBG", typeof(TopbarV2UI), "FishingInfoObject/InfoFrame", "FishingInfoObject/InfoFrame_Big",
			"OrthoCamera", typeof(PopupInGamePauseCamera));
		EngineLoop.RegisterScene(UnityScene.InGameSkill, typeof(SkillSceneManager), typeof(InGameSkillTension), typeof(InGameMiscUI2), "OrthoCamera",
			typeof(SkillPanelManager));
		EngineLoop.RegisterScene(UnityScene.Option, typeof(OptionSceneManager));
		EngineLoop.RegisterScene(UnityScene.Aquarium, typeof(iQuariumSceneManager), typeof(iQuariumV2UICamera), "AquaBackgroundCamera", typeof(iQuariumFishInfoCamera));
		EngineLoop.RegisterScene(UnityScene.Gacha, typeof(GachaSceneManager), typeof(Gacha3dBoxCamera));
		EngineLoop.RegisterScene(UnityScene.MailBox, typeof(MailBoxSceneManager));
		EngineLoop.RegisterScene(UnityScene.Achievement, typeof(AchievementSceneManager));
		EngineLoop.RegisterScene(UnityScene.Credit, typeof(CreditProc), "tag:MainCamera");
		EngineLoop.RegisterScene(UnityScene.Battle, typeof(FishingBattleSceneManager));

		Author();
		new Thread(ReadCommands) { IsBackground = true }.Start();

		SceneManager.LoadScene(UnityScene.First);
		string scene = string.Empty;
		long wait = 0;
		for (long frame = 0; frame < max_frames && !EngineLoop.QuitRequested; frame++)
		{
			string command;
			// input given ahead (a file or a pipe) is taken on the frame it is due, never later
			if (wait <= 0 && s_commands.TryTake(out command, Console.IsInputRedirected ? Timeout.Infinite : 0))
			{
				if (!Act(command.Trim(), ref wait)) break;
			}
			if (s_swipe.Count > 0) EngineLoop.SetTouches(s_swipe.Dequeue());
			EngineLoop.Frame();
			EngineLoop.SetKey(KeyCode.Escape, false);
			if (wait > 0) wait--;
			if (SceneManager.GetActiveScene().name != scene)
			{
				scene = SceneManager.GetActiveScene().name;
				Look();
			}
			// The chat's messages come in real time: the frames keep near it.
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
		s_commands.CompleteAdding();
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
		case "hold":
		case "release":
			{
				Wire();
				UIButton button = Shown(words.Length > 1 ? words[1].Trim() : string.Empty);
				bool done = button != null && (words[0] == "hold" ? button.Hold() : button.Release());
				Console.WriteLine(done ? words[0] + " " + words[1] : "no shown button " + command.Substring(words[0].Length).Trim());
				wait = 1;
				break;
			}
		case "type":
			{
				string[] parts = command.Split(new char[] { ' ' }, 3);
				UITextField field = parts.Length > 1 ? Field(parts[1]) : null;
				if (field == null)
				{
					Console.WriteLine("no shown text field " + (parts.Length > 1 ? parts[1] : string.Empty));
					break;
				}
				// the keyboard opens on a tap, takes the text and closes on its done key
				field.Press();
				field.Text = parts.Length > 2 ? parts[2] : string.Empty;
				field.Commit();
				Console.WriteLine("typed " + parts[1]);
				wait = 30;
				break;
			}
		case "tilt":
			{
				string[] xyz = command.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				float x, y, z;
				if (xyz.Length != 4 || !float.TryParse(xyz[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
					|| !float.TryParse(xyz[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
					|| !float.TryParse(xyz[3], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
				{
					Console.WriteLine("tilt X Y Z");
					break;
				}
				EngineLoop.SetAcceleration(new Vector3(x, y, z));
				break;
			}
		case "swipe":
			{
				string[] args = command.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				float[] p = new float[4];
				int frames = 10;
				bool ok = args.Length == 5 || args.Length == 6 && int.TryParse(args[5], out frames) && frames > 0;
				for (int i = 0; ok && i < 4; i++) ok = float.TryParse(args[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out p[i]);
				if (!ok)
				{
					Console.WriteLine("swipe X1 Y1 X2 Y2 [FRAMES]");
					break;
				}
				// put down, moved a step each frame, lifted where it ends; the next frame has no finger
				Vector2 from = new Vector2(p[0], p[1]), step = new Vector2((p[2] - p[0]) / frames, (p[3] - p[1]) / frames);
				s_swipe.Enqueue(new Touch[] { new Touch { position = from, phase = TouchPhase.Began } });
				for (int i = 1; i <= frames; i++) s_swipe.Enqueue(new Touch[] { new Touch { position = from + step * i, deltaPosition = step, phase = TouchPhase.Moved } });
				s_swipe.Enqueue(new Touch[] { new Touch { position = from + step * frames, phase = TouchPhase.Ended } });
				s_swipe.Enqueue(new Touch[0]);
				Console.WriteLine("swiped " + string.Join(" ", args, 1, 4));
				wait = s_swipe.Count;
				break;
			}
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
			Console.WriteLine("commands: press NAME [N], hold NAME, release NAME, type NAME TEXT, tilt X Y Z, swipe X1 Y1 X2 Y2 [FRAMES], escape, wait N, look, quit");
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
		if (parts.Length != 2 || !int.TryParse(parts[1], out n)) n = 1;
		foreach (UIButton button in Buttons())
		{
			if (button.name == parts[0] && --n == 0) return button.Press();
		}
		return false;
	}

	// The shown button NAME.
	private static UIButton Shown(string name)
	{
		foreach (UIButton button in Buttons())
		{
			if (button.name == name) return button;
		}
		return null;
	}

	// The buttons a person sees: shown, and not in a popup that is not brought in.
	private static List<UIButton> Buttons()
	{
		return EZGUIHost.VisibleButtons().FindAll(b => Popup(b) != null && b.gameObject.layer != UnityLayer.Hide);
	}

	// The shown text field NAME, or the one of the edit box NAME.
	private static UITextField Field(string name)
	{
		foreach (UITextField field in UnityEngine.Object.FindObjectsOfType(typeof(UITextField)))
		{
			if (!field.gameObject.activeInHierarchy || field.IsHidden() || Popup(field) == null) continue;
			if (field.name == name || field.transform.parent != null && field.transform.parent.name == name && field.transform.parent.gameObject.GetComponent("UIEditBox") != null) return field;
		}
		return null;
	}

	/// <summary>
	/// Prints the screen: the texts, gauges and buttons shown, and the popups shown, each with what it shows.
	/// </summary>
	private static void Look()
	{
		Console.WriteLine("== scene " + SceneManager.GetActiveScene().name + " (frame " + Time.frameCount + ")");
		// What each shown popup shows is listed under it, after what the scene shows.
		List<string> owners = new List<string> { string.Empty };
		Dictionary<string, List<string>> lines = new Dictionary<string, List<string>> { { string.Empty, new List<string>() } };
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			MonoBehaviour popup = (MonoBehaviour)o;
			string owner = IsPopup(popup) && popup.gameObject.activeInHierarchy ? Popup(popup) : null;
			if (!string.IsNullOrEmpty(owner) && !lines.ContainsKey(owner))
			{
				owners.Add(owner);
				lines[owner] = new List<string>();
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
		// the chat rows write to a text mesh of their own
		foreach (CustomTextMesh mesh in UnityEngine.Object.FindObjectsOfType(typeof(CustomTextMesh)))
		{
			string shown = mesh.textMesh != null ? new RichText(mesh.textMesh.text).GetPlainText() : null;
			if (mesh.gameObject.activeInHierarchy && !string.IsNullOrWhiteSpace(shown)) Add(lines, mesh, "text: " + shown);
		}
		foreach (UIProgressBar bar in UnityEngine.Object.FindObjectsOfType(typeof(UIProgressBar)))
		{
			if (bar.gameObject.activeInHierarchy && !bar.IsHidden()) Add(lines, bar, "gauge: " + bar.name + " " + bar.Value.ToString("0.00", CultureInfo.InvariantCulture));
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

	// The type name of the popup that holds the control ("" for none), or null when that popup is not
	// shown: a popup whose panel slides in is shown once brought in, until it is dismissed.
	private static string Popup(Component control)
	{
		for (Transform t = control.transform; t != null; t = t.parent)
		{
			foreach (Component c in t.gameObject.GetComponents(typeof(MonoBehaviour)))
			{
				MonoBehaviour b = (MonoBehaviour)c;
				if (!IsPopup(b)) continue;
				System.Reflection.FieldInfo field = b.GetType().GetField("m_panel") ?? b.GetType().GetField("m_uiPanel") ?? b.GetType().GetField("m_mainPanel");
				UIPanelBase panel = field != null ? field.GetValue(b) as UIPanelBase : null;
				return panel == null || panel.BroughtIn ? b.GetType().Name : null;
			}
		}
		return string.Empty;
	}

	// Files the line under the shown popup that holds the control, or under the scene.
	private static void Add(Dictionary<string, List<string>> lines, Component control, string line)
	{
		// the game hides a control by moving it to the layer no camera draws
		string owner = Popup(control);
		if (owner != null && lines.ContainsKey(owner) && control.gameObject.layer != UnityLayer.Hide) lines[owner].Add(line);
	}
}
