using UnityEngine;

/// <summary>
/// 낚시상태 상태머신 Casting상태. The rod and the lure carry the cast out themselves; the lure
/// hitting the water (or the camera after a great cast) moves on to Waiting.
/// </summary>
public sealed class CastingState : FSMState<FishingState>
{
	private InGameProc m_InGameProc;

	public CastingState()
	{
		DebugUtil.Log("CastingState Constructor");
	}

	public override void Enter(FishingState fishingState)
	{
		DebugUtil.Log("CastingState Enter");
		FishingManager.eFishingState = FISHING_STATE.Casting;

		m_InGameProc = Singleton<InGameProc>.Instance;

		// The equipment panel and the cast hints go away while the lure flies.
		m_InGameProc.SetEquipUIState(EQUIP_UI_STATE.Hide);
		m_InGameProc.m_uiInGamePanel.m_spriteCast.Hide(true);
		m_InGameProc.m_uiInGamePanel.m_spritePush.Hide(true);
		m_InGameProc.m_uiInGamePanel.m_spriteStart.Hide(true);
		TopbarV2UI.Show(false);
	}

	public override void Execute(FishingState fishingState)
	{
		PopupPriorityManager.Update();
	}

	public override void Exit(FishingState fishingState)
	{
		DebugUtil.Log("CastingState Exit");
	}
}
