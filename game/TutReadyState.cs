using UnityEngine;

/// <summary>
/// 튜토리얼 준비상태: the ready state of the in-game tutorial. It resets the tackle like Ready but
/// shows no mode popups; the rod reaching its casting state starts the cast.
/// </summary>
public sealed class TutReadyState : FSMState<FishingState>
{
	private InGameProc m_InGameProc;

	public TutReadyState()
	{
		DebugUtil.Log("TutReadyState Constructor");
	}

	public override void Enter(FishingState fishingState)
	{
		DebugUtil.Log("TutReadyState Enter");
		UIManager.instance.UnlockInput();

		FishingManager.eFishingState = FISHING_STATE.TutReady;
		EquipInfo.m_fCurrTensionRatio = 0.0f;

		m_InGameProc = Singleton<InGameProc>.Instance;

		m_InGameProc.m_RodObject.SetRodState(ROD_STATE.Ready);
		m_InGameProc.m_LureObject.SetLureState(LURE_STATE.Ready);
		m_InGameProc.m_FishLineObject.SetLineState(LINE_STATE.Ready);
		m_InGameProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.Ready);
		m_InGameProc.ActiveEquipment(true);

		if (m_InGameProc.m_FishObject)
		{
			m_InGameProc.m_FishObject.SetFishState(FISH_STATE.Ready);
		}

		FightingProcData.fDamage = 0.0f;
		FightingInfo.Reset();

		m_InGameProc.ActiveDOF(false);
		m_InGameProc.ActiveWaterRipple(false, null);
		m_InGameProc.m_uiInGamePanel.Ready();
		m_InGameProc.ActiveInGamePanel(true);

		m_InGameProc.ShowUI(MAIN_PANEL_CTRL.StunDir, false);
		m_InGameProc.ShowUI(MAIN_PANEL_CTRL.LeftDir, false);
		m_InGameProc.ShowUI(MAIN_PANEL_CTRL.RightDir, false);
		m_InGameProc.ShowUI(MAIN_PANEL_CTRL.ReelEffect, false);

		m_InGameProc.SetTensionWarnState(TENSION_WARNING_STATE.Safe);
		m_InGameProc.SetTensionPanelState(TENSION_PANEL_STATE.Dismiss);
		m_InGameProc.m_InGameTension.SetStunDamageState(STUN_DAMAGE_STATE.Idle);

		m_InGameProc.InitNpcDialog();
		InGameInfo.ResetRetryCnt();
	}

	public override void Execute(FishingState fishingState)
	{
		// As in Ready, the rod object's state starts the cast.
		if (m_InGameProc.m_RodObject.GetRodState() == ROD_STATE.Casting)
		{
			m_InGameProc.ChangeFishingState(FISHING_STATE.Casting);
		}
	}

	public override void Exit(FishingState fishingState)
	{
		DebugUtil.Log("TutReadyState Exit");
	}
}
