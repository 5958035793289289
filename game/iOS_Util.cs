using UnityEngine;
using System.Runtime.InteropServices;

public class iOS_Util{
	#if !UNITY_EDITOR && UNITY_IPHONE
	[DllImportAttribute("__Internal")]
	private static extern void _MessageAlarmFromOS();
	#endif
	
	public static void MessageAlarmFromOS()
	{
		#if !UNITY_EDITOR && UNITY_IPHONE
			_MessageAlarmFromOS();
		#endif
	}
}
