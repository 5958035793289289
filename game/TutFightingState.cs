using UnityEngine;

/// <summary>
/// 파이팅 튜토리얼: the fight of the in-game tutorial. Reeling works as in Fighting, but stamina
/// does not drain and a line break is not possible; the fish object moves on to TutLanding.
/// </summary>
public sealed class TutFightingState : FSMState<FishingState>
{
	private InGameProc m_InGameProc;

	public TutFightingState()
	{
		DebugUtil.Log("TutFightingState Constructor");
	}

	public override void Enter(FishingState fishingState)
	{
		DebugUtil.Log("TutFightingState Enter");
		FishingManager.eFishingState = FISHING_STATE.TutFighting;
		TargetFishInfo.m_bFightingTime = false;

		m_InGameProc = Singleton<InGameProc>.Instance;
	}

	public override void Execute(FishingState fishingState)
	{
		if (m_InGameProc.m_FishObject.IsPauseForBeginner)
			return;

		float fReelAngle = m_InGameProc.GetReelRotAngle();
		if (fReelAngle > 0.0f)
		{
			FightingUtil.UpdateHealth(fReelAngle);
		}
		FightingUtil.UpdateTension(fReelAngle);
		m_InGameProc.m_InGameTension.SetTension(EquipInfo.m_fCurrTensionRatio);
	}

	public override void Exit(FishingState fishingState)
	{
		DebugUtil.Log("TutFightingState Exit");
	}
}
