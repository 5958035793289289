using UnityEngine;

/// <summary>
/// First state of the skill practice machine. It holds until the practice scene has loaded and
/// then starts the first round in Ready, of the first practice (the casting one, which an unset type
/// falls back to) until the player picks another.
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
			if (SkillInfo.GetCurrSkillType() == SKILL_TYPE.SKILL_INVALID)
				SkillInfo.SetSkillType(SKILL_TYPE.SKILL_CASTING);
			proc.ChangeSkillState(SKILL_STATE.Ready);
		}
	}

	public override void Exit(SkillState skillState)
	{
		DebugUtil.Log("SkillInitState Exit");
	}
}
