/*
 * Keeps one static Java object, read from a static field named playgame on the class named by
 * PluginInfo.MainActivity, and forwards achievement calls to it. Start must find that object
 * before the other methods act; until then they log an error when D.L is set and return.
 */
using UnityEngine;

public class PGSUnityPlugin {
	
	private static AndroidJavaObject playgame = null;
	
	public static void Start() {
		// A second Start after a successful lookup returns early, so the Java Start runs once.
		if( null != playgame ) {
            if (D.L) Debug.LogError("PGSUnityPlugin: playgame is exists");
			return;
		}
		
        if (D.L) Debug.Log("PGSUnityPlugin: Start - begin");    
		AndroidJavaClass _playgame = new AndroidJavaClass(PluginInfo.MainActivity);
		playgame = _playgame.GetStatic<AndroidJavaObject>("playgame");
		
		// If the field is null, playgame stays null, and a later Start call tries the lookup
		// again.
		if (null == playgame) {
            if (D.L) Debug.LogError("PGSUnityPlugin: Start, playgame is null");
			return;
		}
		
		playgame.Call("Start");
        if (D.L) Debug.Log("PGSUnityPlugin: Start - end");
	}
	
	public static void ShowAchievement() {
		if( null == playgame ) {
            if (D.L) Debug.LogError("PGSUnityPlugin: ShowAchievement, playgame is null");
			return;
		}

        if (D.L) Debug.Log("PGSUnityPlugin: ShowAchievement - begin");		
		// The int result is only logged; nothing here acts on it.
		int ret = playgame.Call<int>("ShowAchievement");
        if (D.L) Debug.Log("PGSUnityPlugin: ShowAchievement - end, ret=" + ret);
	}

	public static void UnlockAchievement(string id) {
		if( null == playgame ) {
            if (D.L) Debug.LogError("PGSUnityPlugin: UnlockAchievement, playgame is null");
			return;
		}

        if (D.L) Debug.Log("PGSUnityPlugin: UnlockAchievement - begin");		
		playgame.Call("UnlockAchievement", id);
        if (D.L) Debug.Log("PGSUnityPlugin: UnlockAchievement - end");
	}
}
