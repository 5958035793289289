using System;
using UnityEngine;

// The engine tests share the engine's objects and the game's statics: each starts from a clean state,
// with the game's gateway pointed at a closed port of this machine (no test reaches the code's own host).
public static class Fresh
{
	public static void Engine()
	{
		Environment.SetEnvironmentVariable("GAME_GATEWAY_URL", "http://127.0.0.1:9/fs_html/gateway.php");
		EngineLoop.Reset();
		PopupCameraManager.PopAll();
		while (UIManager.GetLockInputCount() > 0) UIManager.SafeUnlockInput();
	}
}
