using UnityEngine;

/// <summary>
/// Last scene procedure state. A scene manager switches to it when its scene is destroyed, so the
/// running procedure's Exit releases the scene's objects; nothing runs after that.
/// </summary>
public sealed class EndProc : FSMState<SceneProcedure>
{
	public EndProc()
	{
	}

	public override void Enter(SceneProcedure SceneProc)
	{
		if (D.L) Debug.Log("EndProc Enter");
	}

	public override void Execute(SceneProcedure SceneProc)
	{
	}

	public override void Exit(SceneProcedure SceneProc)
	{
		if (D.L) Debug.Log("EndProc Exit");
	}
}
