/*
 * A scene-procedure state whose Enter, Execute and Exit hooks all have empty bodies, so running it
 * changes nothing on the SceneProcedure.
 */
using UnityEngine;


public sealed class AquariumProc : FSMState<SceneProcedure>
{
	public AquariumProc()
    {
    }
    
    public override void Enter(SceneProcedure SceneProc)
    {
	}
    
    public override void Execute(SceneProcedure SceneProc)
    {
	}
    
    public override void Exit(SceneProcedure SceneProc)
    {
	}
	
}
