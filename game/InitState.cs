/*
 * Initial state of the fishing state machine: entering it only records FISHING_STATE.Init in
 * FishingManager.eFishingState, Execute does nothing and Exit only logs.
 */
using UnityEngine;

/// <summary>
/// 낚시상태 상태머신 Init상태
/// </summary>
public sealed class InitState : FSMState<FishingState>
{
    public InitState( ) {
        DebugUtil.Log( "InitState Constructor" );
    }

    public override void Enter( FishingState fishingState ) {
        DebugUtil.Log( "InitState Enter" );
        FishingManager.eFishingState = FISHING_STATE.Init;            
    }

    public override void Execute( FishingState fishingState ) {
    
    }

    public override void Exit( FishingState fishingState ) {
        DebugUtil.Log( "InitState Exit" );
    }
}
