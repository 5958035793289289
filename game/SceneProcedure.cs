/*
 * Drives scene-level flow through an FSM of SceneProcedure states: each Init overload picks a
 * starting state singleton, and Update and ChangeState forward to the machine.
 */
using UnityEngine;

public class SceneProcedure
{
	private FSM<SceneProcedure> m_FSM = new FSM<SceneProcedure>();

	public void Init()
	{
		// Replaces the machine built by the field initializer before starting it at the LogoProc
		// state.
		m_FSM = new FSM<SceneProcedure>();
		m_FSM.Init(this, Singleton<LogoProc>.Instance);
	}

    public void Init(SCENE_PROC eSceneProc)
    {
        // A SCENE_PROC value not listed here starts no state, and unlike Init() this keeps the
        // existing machine instead of creating a new one.
        switch (eSceneProc)
        {
            case SCENE_PROC.InGame:
                m_FSM.Init(this, Singleton<InGameProc>.Instance);
                break;
            case SCENE_PROC.InGameSkill:
                m_FSM.Init(this, Singleton<InGameSkillProc>.Instance);
                break;
            case SCENE_PROC.WorldMap:
                m_FSM.Init(this, Singleton<WorldMapProc>.Instance);
                break;
            case SCENE_PROC.iQuarium:
                m_FSM.Init(this, Singleton<iQuariumProc>.Instance);
                break;
        }
    }

	public void Update()
	{
		m_FSM.Update();
	}

	public void ChangeState(FSMState<SceneProcedure> SceneProc)
	{
		if (D.L)
		{
			Debug.Log("FSM.ChangeState: " + SceneProc);
		}
		m_FSM.ChangeState(SceneProc);
	}
}
