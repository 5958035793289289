/*
 * Option scene state whose Enter, Execute and Exit are all empty, so it never changes state by
 * itself.
 */
using UnityEngine;

public sealed class OptionProc : FSMState<SceneProcedure>
{
	//	설정
	public OptionProc ()
	{
	}
	
	public override void Enter (SceneProcedure SceneProc)
	{
	}
	

	public override void Execute (SceneProcedure SceneProc)
	{
	}
	
	public override void Exit (SceneProcedure SceneProc)
	{
	}
	
}
