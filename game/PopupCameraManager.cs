/*
 * Keeps a static, ordered list of open popup cameras and decides which camera the UI system draws
 * with, each popup's depth and its position in world space. Normal popups are kept together at the
 * front of the list, and high-priority popups are appended after them. The last entry is therefore
 * the one Escape reaches. Each entry remembers the camera to hand back when it is popped. Push
 * rewires these links and moves the UI camera to the new popup only if it lands last; Pop restores
 * the UI camera or passes the link on. The scene top bar's buttons hide on push and return when
 * the list empties.
 */
using UnityEngine;
using System.Collections.Generic;


//--------------------------------------------------------
[System.Serializable]
public class PopupCameraStack
{
	/// <summary>
	/// 1-based rank among entries of the same priority, one above the highest existing rank; it
	/// also feeds the camera's depth and name.
	/// </summary>
	public int level;
	/// <summary>
	/// Camera handed back to the UI system, or to the entry above, when this entry is popped.
	/// </summary>
	public Camera old_camra;
	public IPopupCamera popup;
	public string name;

	public bool high_priority;
}

//--------------------------------------------------------
public class PopupCameraManager : MonoBehaviour
{
	static private PopupCameraManager s_instance;
	static public PopupCameraManager Instance
	{
		// Created lazily on a GameObject that survives scene loads.
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject();
				GameObject.DontDestroyOnLoad(go);
				s_instance = go.AddComponent<PopupCameraManager>();
				s_instance.name = "@PopupCameraManager";
			}

			return s_instance;
		}
	}

	static private List<PopupCameraStack> s_list = new List<PopupCameraStack>();
	static public int StackSize { get { return s_list.Count; } }

	/// <summary>
	/// Grows by one on every push and resets only in PopAll; it spreads popup cameras apart in
	/// space.
	/// </summary>
	static private int s_popup_pos_index = 0;

	//-------------------------------------------------------
	static public void Escape()
	{
		if (D.L) Debug.Log("PopupCameraManager.Escape");

		// Escape does nothing while the list is empty or while either UI input lock is held.
		if (s_list.Count <= 0)
		{
			if (D.L) Debug.LogError("PopupCameraManager.Escape fail: s_list is empty");
			return;
		}

		if (UIManager.GetLockInputCount() > 0)
		{
			if (D.L) Debug.LogError("PopupCameraManager.Escape fail: ui input lock");
			return;
		}
		
		if (UIButtonLockManager.IsLock)
		{
			if (D.L) Debug.LogError("PopupCameraManager.Escape fail: UIButtonLockManager input lock");
			return;
		}

		// The last entry is the most recently placed popup of the topmost section, whichever
		// priority that is.
		PopupCameraStack stack = s_list[s_list.Count-1];
		stack.popup.OnEscape();
	}

	static public void CheckStack()
	{
	}

	static public bool ExistsHighPriorityPopup
	{
		get
		{
			foreach (PopupCameraStack stack in s_list)
			{
				if(stack.high_priority)
				{
					return true; // 없으면 false가 반환됨.
				}
			}
			return false;
		}
	}

	static public void PushHighPriority(IPopupCamera popup, string name)
	{
		_Push(popup, name, true);
	}

	static public void Push(IPopupCamera popup, string name)
	{
		_Push(popup, name, false);
	}

	static private void _Push(IPopupCamera popup, string name, bool high_priority)
	{
		s_popup_pos_index++;

		PopupCameraStack new_stack = new PopupCameraStack();
		new_stack.popup = popup;
		new_stack.high_priority = high_priority;

		// level/name
		if (high_priority)
		{
			// The rank is one more than the highest rank among existing high-priority entries;
			// e.g. ranks 1 and 3 give 4, and no such entries give 1.
			int level = 0;
			foreach (PopupCameraStack stack in s_list)
			{
				if (false == stack.high_priority) continue;
				if (stack.level <= level) continue;

				level = stack.level;
			}

			new_stack.level = level + 1;
			new_stack.name = "high " + new_stack.level + " " + name;
			popup.GetCamera().name = new_stack.name;
		}
		else
		{
			int level = 0;
			foreach (PopupCameraStack stack in s_list)
			{
				if (stack.high_priority) continue;
				if (stack.level <= level) continue;

				level = stack.level;
			}

			new_stack.level = level + 1;
			new_stack.name = "normal " + new_stack.level + " " + name;
			popup.GetCamera().name = new_stack.name;
		}

		// 리스트에 넣기.
		if (high_priority)
		{
			s_list.Add(new_stack);
		}
		else
		{
			// find_index ends at the last normal entry before the first high-priority one, or -1
			// if there is none, so the new normal entry goes right after the normal section.
			int find_index = -1;
			for (int i=0; i<s_list.Count; ++i)
			{
				if (s_list[i].high_priority) break;

				find_index = i;
			}
			s_list.Insert(find_index + 1, new_stack);

			// 팝업 두개 이상 일 경우에는 팝업 카메라가 메인으로 렌더.
			if (s_list.Count > find_index + 2)
			{
				// The new entry takes over the restore camera of the entry now above it, which
				// then restores to the new camera when popped.
				new_stack.old_camra = s_list[find_index + 2].old_camra;
				s_list[find_index + 2].old_camra = popup.GetCamera();
			}
		}
		PrintList("_Push: " + name);

		// 메인 카메라가 popup이 없었는 경우에는, 현재 카메라가 UIManager가 쓰는 카메라, 
		int popup_count = 0;
		foreach (PopupCameraStack stack in s_list)
		{
			if (stack.high_priority) continue;

			++popup_count;
		}

		// With at most one normal popup, an entry that inherited no restore camera returns to the
		// UI system's current camera.
		if (popup_count <= 1)
		{
			if (new_stack.old_camra == null)
			{
				new_stack.old_camra = UIManager.instance.uiCameras[0].camera;
			}
		}
		else
		{
			// find_index ends one before the new entry's position, so the entry just below it
			// becomes the restore camera, replacing any camera set earlier in this method.
			int find_index = -1;
			for (int i=0; i<s_list.Count; ++i)
			{
				if (s_list[i].popup == popup) break;
				find_index++;
			}
			new_stack.old_camra = s_list[find_index].popup.GetCamera();
		}

		// The UI camera moves to the new popup only if it is last, so a normal popup pushed under
		// high-priority ones leaves them in control.
		if (s_list[s_list.Count - 1].popup == popup)
		{
			UIManager.instance.uiCameras[0].camera = popup.GetCamera();
		}

		// priority는 일반 팝업에게 낮으며 normal 팝업이 여러개 일 경우 깊이는 normla 팝업끼리만 변경.
		popup.GetCamera().depth = (high_priority ? 120 : 20) + new_stack.level;

		// 카메라의 원래 위치를 그대로 두면 안보이도록 설정.
		int xPos = s_popup_pos_index / 1 % 100;
		// Each push gets its own spot far from the scene: x steps 600 units per index within a row
		// of 100, and z steps 300 per row; e.g. index 205 gives x = -39000 and z = -36600.
		int yPos = s_popup_pos_index / 100;

		Vector3 v = popup.GetCamera().transform.localPosition;
		v.z = -36000 - (yPos * 300);
		v.x = -36000 - (xPos * 600);
		v.y = -36000 - (xPos + 300);
		popup.GetCamera().transform.localPosition = v;

		// scene ui
		if (s_list.Count > 0 && null != TopbarV2UI.Instance)
		{
			// The list is never empty right after a push, so the top bar's buttons are hidden
			// whenever TopbarV2UI exists.
			TopbarV2UI.Instance.HideButtons();
		}
		PrintList("push");

		Instance.RefreshList();
	}

	static public void Pop(IPopupCamera popup)
	{
		// Only the first matching entry is removed; an unknown popup leaves the list unchanged.
		for (int i=0; i<s_list.Count; ++i)
		{
			if (s_list[i].popup != popup) continue;

			PopupCameraStack stack = s_list[i];

			if (i == s_list.Count - 1)
			{
				// Popping the last entry hands the UI camera back to the camera it replaced.
				UIManager.instance.uiCameras[0].camera = stack.old_camra;
			}
			else
			{
				// Popping a lower entry passes its restore camera to the entry above it, so the
				// chain stays linked.
				s_list[i+1].old_camra = stack.old_camra;
			}

			s_list.RemoveAt(i);
			break;
		}

		if (s_list.Count <= 0 && null != TopbarV2UI.Instance)
		 {
			TopbarV2UI.Instance.ShowButtons();
		}
		PrintList("pop");

		Instance.RefreshList();
	}

	static public void PopAll()
	{
		// Clears the list and the position index without touching any camera or the UI camera
		// assignment.
		s_list.Clear();
		s_popup_pos_index = 0;
		PopupPriorityManager.Reset();
	}

	//-------------------------------------------------------
	private void RefreshList()
	{ }
	static private void PrintList(string action)
	{ }

	//-------------------------------------------------------
	void OnDestroy()
	{
		// Clears the reference so the next Instance access builds a new manager.
		s_instance = null;
	}

	void Start()
	{
		// Any extra manager, such as one placed in a scene, removes itself so that only the lazily
		// created one stays.
		if (s_instance != this)
		{
			GameObject.Destroy(gameObject);
			return;
		}
	}
}
