using UnityEngine;

/// <summary>
/// The debug log switch. Callers write "if (D.L) ..." before a log line; the other names
/// (m_bEnableLog, POPUP_LOG_ON, logEnable) read the same switch.
/// </summary>
public static class D
{
	public static bool L = true;

	public static bool m_bEnableLog		{ get { return L; } }
	public static bool POPUP_LOG_ON		{ get { return L; } }
	public static bool logEnable		{ get { return L; } }

	/// <summary>
	/// Prefix naming the calling class and method: "[Class.Method] ".
	/// </summary>
	public static string F
	{
		get
		{
			System.Reflection.MethodBase m = new System.Diagnostics.StackFrame(1).GetMethod();
			if (m == null)
				return string.Empty;
			return "[" + (m.DeclaringType != null ? m.DeclaringType.Name + "." : string.Empty) + m.Name + "] ";
		}
	}

	public static void Log(object message)
	{
		if (L) Debug.Log(message);
	}

	public static void LogWarning(object message)
	{
		if (L) Debug.LogWarning(message);
	}

	public static void LogError(object message)
	{
		if (L) Debug.LogError(message);
	}

	/// <summary>
	/// D.debug.Log(...) : the same log calls under the switch.
	/// </summary>
	public static class debug
	{
		public static void Log(object message)			{ D.Log(message); }
		public static void LogWarning(object message)	{ D.LogWarning(message); }
		public static void LogError(object message)		{ D.LogError(message); }
	}
}
