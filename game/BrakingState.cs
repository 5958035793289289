using UnityEngine;

/// <summary>
/// 낚시상태 상태머신 Braking상태: the hooked fish runs away with the line. Tension builds from the
/// reel; the fish object ends the run and moves on to Fighting.
/// </summary>
public sealed class BrakingState : FSMState<FishingState>
{
	private InGameProc m_InGameProc;

	public BrakingState()
	{
		DebugUtil.Log("BrakingState Constructor");
	}

	public override void Enter(FishingState fishingState)
	{
		DebugUtil.Log("BrakingState Enter");
		FishingManager.eFishingState = FISHING_STATE.Braking;

		m_InGameProc = Singleton<InGameProc>.Instance;

		FightingUtil.SetEquipVsTargetFish();
		m_InGameProc.StopAmbientSound();
		m_InGameProc.PlayFightingSound();
	}

	public override void Execute(FishingState fishingState)
	{
		FightingUtil.UpdateTension(m_InGameProc.GetReelRotAngle());
		m_InGameProc.m_InGameTension.SetTension(EquipInfo.m_fCurrTensionRatio);

		// The line also breaks during the run once over-tension lasts past the limit.
		if (EquipInfo.m_fOverTensionTime > InGameData.fLineBreakTime)
		{
			m_InGameProc.ChangeFishingState(FISHING_STATE.LineBreaking);
		}
	}

	public override void Exit(FishingState fishingState)
	{
		DebugUtil.Log("BrakingState Exit");
	}
}
