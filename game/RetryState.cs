using UnityEngine;

/// <summary>
/// Fishing state entered to reset the scene so the player can cast again.
/// </summary>
public sealed class RetryState : FSMState<FishingState>
{
	private float			m_fTimer;

	public RetryState()
	{
		DebugUtil.Log("RetryState Constructor");
	}
	public override void Enter(FishingState fishingState)
	{
		DebugUtil.Log("RetryState Enter");

		// Set the global state first, so the calls below already see Retry.
		FishingManager.eFishingState = FISHING_STATE.Retry;

		InGameProc inGameComp = Singleton<InGameProc>.Instance;

		// 잠시 낚시대 비활성
		inGameComp.m_RodObject.SetRodState(ROD_STATE.Retry);

		// 루어 원래 모양으로
		inGameComp.m_LureObject.SetLureState(LURE_STATE.Retry);
			
		// 낚시줄 원래 상태로
		inGameComp.m_FishLineObject.SetLineState(LINE_STATE.Retry);

		// 카메라 원래 위치로
		inGameComp.m_MainCamObject.SetCamState(MAIN_CAM_STATE.Retry);
		
		// 물고기 상태 준비 상태로
		inGameComp.m_FishObject.SetFishState(FISH_STATE.Ready);

		// 줄 떨어트리기 파티클 발생
		inGameComp.m_LineWaveObject.StartLineWaveParticle();

		// 릴UI 처음 상태로
		inGameComp.m_uiInGamePanel.SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIRetry);

		// Puts the casting UI back into its retry success state.
		inGameComp.m_InGameCastingUI.SetSuccessStateRetry();

		// 힘 초기화
		FightingInfo.Reset();

		// Tension warning, panel and stun damage are reset together so no warning from the last
		// fight stays on screen.
		inGameComp.SetTensionWarnState(TENSION_WARNING_STATE.Safe);
		inGameComp.SetTensionPanelState(TENSION_PANEL_STATE.Dismiss);
		inGameComp.m_InGameTension.SetStunDamageState(STUN_DAMAGE_STATE.Idle);

		// 물 파동 비활성
		inGameComp.ActiveWaterRipple(false, null);

		// 초수 시작
		inGameComp.m_CountingObject.StartCounting();
	}
	/// <summary>
	/// Retry does no per-frame work. Leaving it depends on code outside this class.
	/// </summary>
	public override void Execute(FishingState fishingState)
	{
	}
	public override void Exit(FishingState fishingState)
	{
		DebugUtil.Log("RetryState Exit");
	}
}
