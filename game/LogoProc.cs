/*
 * Logo scene state: it logs on entry and exit, and its first Execute switches the scene procedure
 * straight to the main menu state.
 */
using UnityEngine;

public sealed class LogoProc : FSMState<SceneProcedure>
{
	//	설정
	public LogoProc ()
	{
	}
	
	public override void Enter (SceneProcedure SceneProc)
	{
		if(D.L) Debug.Log("LogoProc Enter");
			
	}
	
	
	public override void Execute (SceneProcedure SceneProc)
	{
		SceneProc.ChangeState(Singleton<MainMenuProc>.Instance);
	}
	
	public override void Exit (SceneProcedure SceneProc)
	{
		if(D.L) Debug.Log("LogoProc Exit");
	}
}
