/*
 * Short lead-in before a named-mode line break. Enter hides the tension and in-game panels, sets
 * the fish and shared cycle state to the third fighting step, stops jump and splash particles and
 * stamps a real-time start. Execute then keeps updating fish distance until one real second
 * passes, then switches to LineBreaking.
 */
using UnityEngine;

public sealed class NamedPreLineBreakingState : FSMState<FishingState>
{
    private InGameProc m_InGameProc;
    private float m_fStart;

    public NamedPreLineBreakingState( ) {
    }

    public override void Enter( FishingState fishingState ) {
        DebugUtil.Log( "NamedPreLineBreakingState Enter" );

        m_InGameProc = Singleton<InGameProc>.Instance;

        // 텐션바 닫기
        m_InGameProc.SetTensionPanelState( TENSION_PANEL_STATE.Dismiss );

        // 인게임 창을 닫기
        m_InGameProc.ActiveInGamePanel( false );

        // 파이팅 3단계 상태로 설정
        TargetFishInfo.m_eCycleState = FIGHTING_CYCLE_STATE.Fighting3StepCycle;

        // 낚시바늘에 물결 파티클 이펙트 재생
        m_InGameProc.m_FishLineObject.EmitParticle( true );

        // 물고기 상태를 3단계로
        m_InGameProc.m_FishObject.SetFishState( FISH_STATE.NamedPreLineBreaking );
        m_InGameProc.m_FishObject.SetFightingCycleState( FIGHTING_CYCLE_STATE.Fighting3StepCycle );

        // 이펙트 초기화
        m_InGameProc.m_JumpParticleSys.Stop( );
        m_InGameProc.m_SplashParticleSys.Stop( );

        // 현재 시간 저장
        m_fStart = Time.realtimeSinceStartup;

        // 네임드 실패 보상 저장(이전에 받은 사실이 없다면)
        if ( !NamedHelper.CheckRewardFirst( ) ) {
            // When CheckRewardFirst returns false, the state switches to LineBreaking at once
            // rather than waiting for the timer.
            m_InGameProc.ChangeFishingState( FISHING_STATE.LineBreaking );
        }
    }

    public override void Execute( FishingState fishingState ) {
        // Real time since startup is used, so time scaling does not stretch the limit; e.g.
        // started at 10.2, the switch happens on the first frame after 11.2.
        float fRealElapsed = Time.realtimeSinceStartup - m_fStart;
        if ( fRealElapsed > 1.0f ) {
            m_InGameProc.ChangeFishingState( FISHING_STATE.LineBreaking );
            return;
        }

        float fTargetCurve = -1f, fPullSpeed = 0.5f;
        FightingUtil.UpdateFishDistance( fTargetCurve, fPullSpeed );
    }

    public override void Exit( FishingState fishingState ) {
    }
}
