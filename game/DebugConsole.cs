using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The in-game debug console: keeps the logged lines and the watched variables (WatchVar) while
/// IsOpen tells whether it is shown. Each line also goes to the Unity log.
/// </summary>
public static class DebugConsole
{
	public static bool IsOpen = false;

	static List<string> s_listLine = new List<string>();
	static List<WatchVarBase> s_listWatch = new List<WatchVarBase>();

	public static void Log(object message)
	{
		string line = message == null ? "null" : message.ToString();
		s_listLine.Add(line);
		Debug.Log(line);
	}

	public static void RegisterWatch(WatchVarBase watch)
	{
		if (s_listWatch.Contains(watch) == false)
			s_listWatch.Add(watch);
	}
}

/// <summary>
/// A named value shown by the debug console; WatchVar&lt;T&gt; gives it its type.
/// </summary>
public abstract class WatchVarBase
{
	public string Name { get; private set; }
	protected object _value;

	protected WatchVarBase(string name)
	{
		Name = name;
		DebugConsole.RegisterWatch(this);
	}

	protected WatchVarBase(string name, object val) : this(name)
	{
		_value = val;
	}
}
