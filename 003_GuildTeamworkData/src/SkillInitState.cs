using UnityEngine;

/// <summary>
/// First state of the skill practice machine. It holds until the practice scene has loaded and
/// then starts the first round in Ready.
/// </summary>
public sealed class SkillInitState : FSMState<SkillState>
{
	public SkillInitState()
	{
		DebugUtil.Log("SkillInitState Constructor");
	}

	public override void Enter(SkillState skillState)
	{
		DebugUtil.Log("SkillInitState Enter");
		SkillManager.eSkillState = SKILL_STATE.Init;
	}

	public override void Execute(SkillState skillState)
	{
		InGameSkillProc proc = Singleton<InGameSkillProc>.Instance;
		if (proc.IsLoadComplete)
		{
			proc.ChangeSkillState(SKILL_STATE.Ready);
		}
	}

	public override void Exit(SkillState skillState)
	{
		DebugUtil.Log("SkillInitState Exit");
	}
}
