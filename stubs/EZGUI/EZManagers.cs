// Stand-in for EZ GUI (managers): UIManager (input lock and UI cameras), UIButtonLockManager, GUICamera,
// GUICollider, UILayer, UILayers, EZCameraSettings; and EZGUIHost, the stand-in's door for a host or a test.
//
// EZGUIHost (nothing is drawn, so a host reads and drives the screen through it):
//   EZGUIHost.VisibleTexts()    SpriteTexts in the scene that are shown (active, not hidden, not scrolled out
//                               of a list's view, not empty)
//   EZGUIHost.VisibleButtons()  UIButtons in the scene that are shown
//   EZGUIHost.Press(name)       taps the first shown button whose object is named 'name' (see UIButton.Press
//                               in EZControls.cs); false when there is none or it refuses the tap
using System.Collections.Generic;
using UnityEngine;

public class EZCameraSettings
{
	public Camera camera;
}

public class UIManager : MonoBehaviour
{
	static UIManager s_instance;
	static int s_lockCount;

	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];

	public static UIManager instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<UIManager>();
				// each scene holds its own, which goes with it
				if (s_instance == null) s_instance = new GameObject("UIManager").AddComponent<UIManager>();
			}
			if (s_instance.uiCameras.Length == 0)
			{
				// The UI has its own camera, never the scene's main camera (the scenes disable the UI
				// camera while they load): the scene's "UI Camera", or one made in the scene.
				GameObject go = GameObject.Find("UI Camera") ?? new GameObject("UI Camera");
				Camera cam = go.GetComponent<Camera>() ?? go.AddComponent<Camera>();
				s_instance.uiCameras = new EZCameraSettings[] { new EZCameraSettings { camera = cam } };
			}
			return s_instance;
		}
	}

	// Input is refused while any lock is held.
	internal static bool InputLocked { get { return s_lockCount > 0; } }

	public bool blockInput { get { return s_lockCount > 0; } }

	public void LockInput() { s_lockCount++; }
	public void UnlockInput() { if (s_lockCount > 0) s_lockCount--; }

	public static void SafeLockInput() { s_lockCount++; }
	public static void SafeUnlockInput() { if (s_lockCount > 0) s_lockCount--; }
	public static int GetLockInputCount() { return s_lockCount; }
}

// Buttons are locked while the UI input is.
public static class UIButtonLockManager
{
	public static bool IsLock { get { return UIManager.InputLocked; } }
}

// Layers the UI cameras draw.
public static class GUICamera
{
	public const int UILayer = 8;
	public const int BackgroundLayer = 9;
	public const int CashShopLayer = 10;
}

public enum GUICollider
{
	EZ_BUTTON_LAYER = 8,
	EZ_BUTTON_IGNORE = 2,
	EZ_BUTTON_GRAY_IGNORE = 13
}

public static class UILayer
{
	public const int World = 0;
	public const int Touchable = 8;
	public const int Popup = 11;
	public const int Lobby_Popup = 12;
}

public enum UILayers
{
	UI = 8,
	UI_3D = 15,
	kLayerNGUIPopup2 = 16,
	kLayerNGUIPopup3 = 17,
	kLayerNGUIPopup4 = 18
}

public static class EZGUIHost
{
	static bool Shown(Component c) { return c != null && c.gameObject.activeInHierarchy; }

	public static List<SpriteText> VisibleTexts()
	{
		List<SpriteText> list = new List<SpriteText>();
		foreach (SpriteText t in Object.FindObjectsOfType(typeof(SpriteText)))
		{
			if (Shown(t) && !t.IsHidden() && !t.IsClippedY() && !string.IsNullOrEmpty(t.Text)) list.Add(t);
		}
		return list;
	}

	public static List<UIButton> VisibleButtons()
	{
		List<UIButton> list = new List<UIButton>();
		foreach (UIButton b in Object.FindObjectsOfType(typeof(UIButton)))
		{
			if (Shown(b) && !b.IsHidden()) list.Add(b);
		}
		return list;
	}

	public static bool Press(string name)
	{
		foreach (UIButton b in VisibleButtons())
		{
			if (b.name == name) return b.Press();
		}
		return false;
	}
}
