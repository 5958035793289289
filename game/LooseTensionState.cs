/*
 * State for loose tension: Enter vibrates the device, records LooseTension, swaps fighting sound
 * for ambient sound and hands over to InGameProc.LooseTension. Execute and Exit do nothing.
 */
using UnityEngine;

public sealed class LooseTensionState : FSMState<FishingState>
{
    public LooseTensionState() {
        DebugUtil.Log( "LooseTensionState Constructor" );
    }

    public override void Enter( FishingState fishingState ) {
        DebugUtil.Log( "LooseTensionState Enter" );

        VibrationSingleton.Instance.Vibe( 500 );

        FishingManager.eFishingState = FISHING_STATE.LooseTension;
        Singleton<InGameProc>.Instance.StopFightingSound( );
        Singleton<InGameProc>.Instance.PlayAmbientSound( );
        Singleton<InGameProc>.Instance.LooseTension( );
    }

    public override void Execute( FishingState fishingState ) {
    }

    public override void Exit( FishingState fishingState ) {
        // Nothing to do
    }
}
