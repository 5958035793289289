/*
 * Handles loose line tension. On entry it vibrates, records LooseTension as the skill state, swaps
 * the fighting sound for ambient sound, calls LooseTension and hides the in-game panels. Each
 * later tick only updates popups.
 */
using UnityEngine;

public sealed class SkillLooseTensionState : FSMState<SkillState>
{
    private InGameSkillProc m_InGameSkillProc;

    public SkillLooseTensionState()
    {
        DebugUtil.Log("SkillLooseTensionState Constructor");
    }

    public override void Enter(SkillState skillState)
    {
        DebugUtil.Log("SkillLooseTensionState Enter");

        VibrationSingleton.Instance.Vibe(500);

        SkillManager.eSkillState = SKILL_STATE.LooseTension;

        m_InGameSkillProc = Singleton<InGameSkillProc>.Instance;

        m_InGameSkillProc.StopFightingSound();
        m_InGameSkillProc.PlayAmbientSound();
        m_InGameSkillProc.LooseTension();

        m_InGameSkillProc.HidePanelUIAll();
        m_InGameSkillProc.m_uiInGamePanel.HidePanel();
        m_InGameSkillProc.m_uiInGamePanel.HideRecordObject();
    }

    public override void Execute(SkillState skillState)
    {
        PopupPriorityManager.Update();
    }

    public override void Exit(SkillState skillState)
    {
    }
}
