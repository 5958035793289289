/*
 * On entering, marks the skill state as line breaking, swaps fight sound for ambient, runs the
 * line-break routine and hides the panels; each frame it updates popup priorities.
 */
using UnityEngine;

public sealed class SkillLineBreakingState : FSMState<SkillState>
{
	/// <summary>
	/// Set in Enter from the singleton; only Enter uses it.
	/// </summary>
	InGameSkillProc		m_InGameSkillProc;

	public SkillLineBreakingState()
	{
		DebugUtil.Log("SkillLineBreakingingState Constructor");
	}

	public override void Enter( SkillState skillState )
	{
		DebugUtil.Log("SkillLineBreakingingState Enter");

		SkillManager.eSkillState = SKILL_STATE.LineBreaking;

		m_InGameSkillProc = Singleton<InGameSkillProc>.Instance;
		m_InGameSkillProc.StopFightingSound();
		m_InGameSkillProc.PlayAmbientSound();

		m_InGameSkillProc.LineBreaking();

		m_InGameSkillProc.HidePanelUIAll();
		m_InGameSkillProc.m_uiInGamePanel.HidePanel();
		m_InGameSkillProc.m_uiInGamePanel.HideRecordObject();
	}

	public override void Execute( SkillState skillState )
	{
		// Runs every frame for as long as this state stays active.
		PopupPriorityManager.Update();
	}

	public override void Exit( SkillState skillState )
	{

	}
}
