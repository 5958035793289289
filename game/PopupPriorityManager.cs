using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Queue of pop-ups that must not open over one another (level up, division, guild battle,
/// mission, ...). A pop-up asks with ShowRequest and stays hidden; Update, called every frame by
/// the scenes and game states, opens the oldest request once no pop-up is open but those that were
/// open when it asked (the one it was asked from stays under it), through its ShowNow (or ShowForce,
/// or Show for the pop-ups that have no ShowNow).
/// </summary>
public static class PopupPriorityManager
{
	static List<IPopupCamera> s_listRequest = new List<IPopupCamera>();
	// the number of pop-ups open when each request was made, and when the current one was
	static List<int> s_listOpenBefore = new List<int>();
	static int s_iCurrentOpenBefore = 0;
	static IPopupCamera s_current = null;
	static bool s_bCurrentOpened = false;

	static readonly string[] SHOW_METHODS = { "ShowNow", "ShowForce", "Show" };

	public static void ShowRequest(IPopupCamera popup)
	{
		if (popup == null || s_listRequest.Contains(popup))
			return;
		s_listRequest.Add(popup);
		s_listOpenBefore.Add(PopupCameraManager.StackSize);
	}

	public static void Update()
	{
		if (s_current != null)
		{
			MonoBehaviour mb = s_current as MonoBehaviour;
			// the current one is done once destroyed or hidden, or once it was on the pop-up stack
			// and the stack is empty again
			if (mb != null && mb.gameObject.activeSelf && (s_bCurrentOpened == false || PopupCameraManager.StackSize > s_iCurrentOpenBefore))
			{
				if (PopupCameraManager.StackSize > s_iCurrentOpenBefore)
					s_bCurrentOpened = true;
				return;
			}
			s_current = null;
		}

		while (s_listRequest.Count > 0 && PopupCameraManager.StackSize <= s_listOpenBefore[0])
		{
			IPopupCamera popup = s_listRequest[0];
			int iOpenBefore = s_listOpenBefore[0];
			s_listRequest.RemoveAt(0);
			s_listOpenBefore.RemoveAt(0);
			if ((popup as MonoBehaviour) == null)
				continue;	// destroyed while waiting
			s_current = popup;
			s_iCurrentOpenBefore = iOpenBefore;
			s_bCurrentOpened = false;
			ShowNow(popup);
			return;
		}
	}

	public static void Reset()
	{
		s_listRequest.Clear();
		s_listOpenBefore.Clear();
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
