/*
 * Main menu scene state: it logs on entry and exit, and its first Execute switches the scene
 * procedure straight on to the world map state.
 */
using UnityEngine;

public sealed class MainMenuProc : FSMState<SceneProcedure>
{
	//	설정
	public MainMenuProc ()
	{
	}
	
	public override void Enter (SceneProcedure SceneProc)
	{
		if(D.L) Debug.Log("MainTitleProc Enter");
	}
	
	
	public override void Execute (SceneProcedure SceneProc)
	{
		SceneProc.ChangeState(Singleton<WorldMapProc>.Instance);
	}
	
	public override void Exit (SceneProcedure SceneProc)
	{
		if(D.L) Debug.Log("MainTitleProc Exit");
	}
}
