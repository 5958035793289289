using UnityEngine;

/// <summary>
/// 낚시상태 상태머신 Loading상태
/// </summary>
public sealed class LoadingState : FSMState<FishingState>
{
    string m_currentFishModel;

    public LoadingState() {

    }

    public override void Enter( FishingState fishingState ) {
        DebugUtil.Log( "LoadingState Enter()" );
        FishingManager.eFishingState = FISHING_STATE.Loading;

        // 현재 낚시하는 물고기 모델명을 별도 변수에 저장(Load 이후 어딘가에서 겹칠수 있으므로)
        m_currentFishModel = TargetFishInfo.currentFish.m_strModel;

        // 물고기 로드(Async로)
        Singleton<InGameProc>.Instance.LoadFishAsync( );
    }

    public override void Execute( FishingState fishingState ) {
        // Nothing to do
    }

    public override void Exit( FishingState fishingState ) {
        DebugUtil.Log( "LoadingState Exit()" );
    }
}
