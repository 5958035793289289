using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Queue of pop-ups that must not open over one another (level up, division, guild battle,
/// mission, ...). A pop-up asks with ShowRequest and stays hidden; Update, called every frame by
/// the scenes and game states, opens the oldest request once no pop-up is open, through its
/// ShowNow (or ShowForce, or Show for the pop-ups that have no ShowNow). A request made over an open
/// pop-up (the shop's follow-ups) waits only for what was opened above that one.
/// </summary>
public static class PopupPriorityManager
{
	static List<IPopupCamera> s_listRequest = new List<IPopupCamera>();
	// the depth of the pop-up stack when each request was made
	static List<int> s_listDepth = new List<int>();
	static IPopupCamera s_current = null;
	static int s_iCurrentDepth = 0;
	static bool s_bCurrentOpened = false;

	static readonly string[] SHOW_METHODS = { "ShowNow", "ShowForce", "Show" };

	public static void ShowRequest(IPopupCamera popup)
	{
		if (popup == null || s_listRequest.Contains(popup))
			return;
		s_listRequest.Add(popup);
		s_listDepth.Add(PopupCameraManager.StackSize);
	}

	public static void Update()
	{
		if (s_current != null)
		{
			MonoBehaviour mb = s_current as MonoBehaviour;
			// the current one is done once destroyed or hidden, or once it was on the pop-up stack
			// and the stack is back to the depth it was asked at
			if (mb != null && mb.gameObject.activeSelf && (s_bCurrentOpened == false || PopupCameraManager.StackSize > s_iCurrentDepth))
			{
				if (PopupCameraManager.StackSize > s_iCurrentDepth)
					s_bCurrentOpened = true;
				return;
			}
			s_current = null;
		}

		// the oldest request that may open now: one asked for over the shop need not wait for
		// one asked for over nothing
		for (int i = 0; i < s_listRequest.Count; )
		{
			IPopupCamera popup = s_listRequest[i];
			int depth = s_listDepth[i];
			if ((popup as MonoBehaviour) != null && PopupCameraManager.StackSize > depth)
			{
				++i;
				continue;
			}
			s_listRequest.RemoveAt(i);
			s_listDepth.RemoveAt(i);
			if ((popup as MonoBehaviour) == null)
				continue;	// destroyed while waiting
			s_current = popup;
			s_iCurrentDepth = depth;
			s_bCurrentOpened = false;
			ShowNow(popup);
			return;
		}
	}

	public static void Reset()
	{
		s_listRequest.Clear();
		s_listDepth.Clear();
		s_current = null;
		s_bCurrentOpened = false;
	}

	public static bool IsExistPopupAshleyStoreCamera()
	{
		return IsExist(typeof(PopupAshleyStoreCamera));
	}

	public static bool IsExistPopupMissionCamera()
	{
		return IsExist(typeof(PopupMissionCamera));
	}

	public static bool IsExistPopupDivisionCamera()
	{
		return IsExist(typeof(PopupDivisionCamera));
	}

	/// <summary>
	/// A pop-up of this type waits in the queue or is the one opened by the queue.
	/// </summary>
	static bool IsExist(Type type)
	{
		if (s_current != null && (s_current as MonoBehaviour) != null && s_current.GetType() == type)
			return true;
		foreach (IPopupCamera popup in s_listRequest)
		{
			if ((popup as MonoBehaviour) != null && popup.GetType() == type)
				return true;
		}
		return false;
	}

	static void ShowNow(IPopupCamera popup)
	{
		foreach (string name in SHOW_METHODS)
		{
			foreach (MethodInfo m in popup.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				if (m.Name != name)
					continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = new object[ps.Length];
				bool bCallable = true;
				for (int i = 0; i < ps.Length; ++i)
				{
					if (ps[i].IsOptional == false) { bCallable = false; break; }
					args[i] = ps[i].DefaultValue;
				}
				if (bCallable == false)
					continue;
				m.Invoke(popup, args);
				return;
			}
		}
		if (D.L) Debug.LogError("PopupPriorityManager: no show method in " + popup.GetType());
	}
}
