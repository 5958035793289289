/*
 * Pass-through state after landing: Enter records PostLanding, and the first Execute call switches
 * the machine straight to Ready.
 */
using UnityEngine;

/// <summary>
/// 낚시상태 상태머신 PostLanding상태
/// </summary>
public sealed class PostLandingState : FSMState<FishingState>
{
    public PostLandingState( ) {
        DebugUtil.Log( "PostLandingState Constructor" );
    }

    public override void Enter( FishingState fishingState ) {
        DebugUtil.Log( "PostLandingState Enter" );
        FishingManager.eFishingState = FISHING_STATE.PostLanding;
    }

    public override void Execute( FishingState fishingState ) {
        Singleton<InGameProc>.Instance.ChangeFishingState( FISHING_STATE.Ready );
    }

    public override void Exit( FishingState fishingState ) {
        DebugUtil.Log( "PostLandingState Exit" );
    }
}
