/*
 * State for a broken line: Enter records LineBreaking, swaps fighting sound for ambient sound and
 * calls InGameProc.LineBreaking once, while each Execute frame updates PopupPriorityManager.
 */
using UnityEngine;

public sealed class LineBreakingState : FSMState<FishingState>
{
    public LineBreakingState() {
        DebugUtil.Log( "LineBreakingingState Constructor" );
    }

    public override void Enter( FishingState fishingState ) {
        DebugUtil.Log( "LineBreakingingState Enter" );

        FishingManager.eFishingState = FISHING_STATE.LineBreaking;
        Singleton<InGameProc>.Instance.StopFightingSound( );
        Singleton<InGameProc>.Instance.PlayAmbientSound( );
        Singleton<InGameProc>.Instance.LineBreaking( );
    }

    public override void Execute( FishingState fishingState ) {
        PopupPriorityManager.Update( );
    }

    public override void Exit( FishingState fishingState ) {
    }
}
