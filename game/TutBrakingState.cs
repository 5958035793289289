/*
 * Tutorial braking state of the fishing FSM. Enter publishes TutBraking as the global fishing
 * state, caches the controllers, sets equipment against the target fish and swaps ambient sound
 * for fighting sound. Execute then holds tension at 0.5 on every tick.
 */
using UnityEngine;

public sealed class TutBrakingState : FSMState<FishingState>
{
    InGameProc m_InGameProc;
    InGameTension m_InGameTension;

    public TutBrakingState()
    {
        if (D.L) { Debug.Log("TutBrakingState Constructor"); }
    }

    public override void Enter(FishingState fishingState)
    {
        if (D.L) { Debug.Log("TutBrakingState Enter"); }
        FishingManager.eFishingState = FISHING_STATE.TutBraking;

        m_InGameProc = Singleton<InGameProc>.Instance;
        m_InGameTension = m_InGameProc.m_InGameTension;

        FightingUtil.SetEquipVsTargetFish();
        m_InGameProc.StopAmbientSound();
        m_InGameProc.PlayFightingSound();
    }

    public override void Execute(FishingState fishingState)
    {
        m_InGameTension.SetTension(0.5f);
    }

    public override void Exit(FishingState fishingState)
    {
        if (D.L) { Debug.Log("TutBrakingState Exit"); }
    }
}
