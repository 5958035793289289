using UnityEngine;

/// <summary>
/// 랜딩 튜토리얼: the landing of the in-game tutorial. It lands the fish like Landing but sends
/// nothing to the server; the landing popup marks the landing as received.
/// </summary>
public sealed class TutLandingState : FSMState<FishingState>
{
	public TutLandingState()
	{
		DebugUtil.Log("TutLandingState Constructor");
	}

	public override void Enter(FishingState fishingState)
	{
		DebugUtil.Log("TutLandingState Enter");
		FishingManager.eFishingState = FISHING_STATE.TutLanding;

		if (PopupLandingSuccessCamera.Instance != null)
		{
			PopupLandingSuccessCamera.Instance.m_bReceiveLandingSuccess = true;
		}

		TargetFishInfo.m_fRunTime = Time.time - TargetFishInfo.m_fHookingTime;
		TargetFishInfo.m_fCurrHP = 0.0f;

		InGameProc inGameProc = Singleton<InGameProc>.Instance;
		inGameProc.m_FishLineObject.EmitParticle(false);
		inGameProc.m_RodObject.SetRodState(ROD_STATE.Landing);
		inGameProc.m_FishObject.SetFishState(FISH_STATE.Landing);
		inGameProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.Landing);
		inGameProc.ActiveEquipment(false);
		inGameProc.ActiveInGamePanel(false);
		inGameProc.m_InGameTension.SetStunDamageState(STUN_DAMAGE_STATE.Invalid);
		inGameProc.SetTensionPanelState(TENSION_PANEL_STATE.Dismiss);
		inGameProc.SetTensionWarnState(TENSION_WARNING_STATE.Dismiss);
		inGameProc.m_FightingMessage.DismissAllPanel();

		inGameProc.StopFightingSound();
		inGameProc.PlayAmbientSound();
		InGameProc.SafeStopAllEffectSound();
		inGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.LandingResult);
		inGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.LandingFish001);
	}

	public override void Execute(FishingState fishingState)
	{
	}

	public override void Exit(FishingState fishingState)
	{
		DebugUtil.Log("TutLandingState Exit");
	}
}
