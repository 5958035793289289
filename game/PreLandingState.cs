/*
 * State before landing in which the player keeps reeling. Each Execute frame reads reel rotation
 * from the in-game panel, updates the rotation combo, virtual distance, fish health and tension,
 * and shows the tension ratio. It switches to LineBreaking once over-tension time exceeds
 * InGameData.fLineBreakTime. Execute uses the panel and tension objects cached by Enter, so Enter
 * must run first.
 */
using UnityEngine;

/// <summary>
/// 낚시상태 상태머신 PreLanding상태
/// </summary>
public sealed class PreLandingState : FSMState<FishingState> {
    private float m_fStartDist;
    private InGamePanel m_InGamePanel;
    private InGameTension m_InGameTension;

    public PreLandingState() {
        DebugUtil.Log( "PreLandingState Constructor" );
    }

    public override void Enter( FishingState fishingState ) {
        DebugUtil.Log( "PreLandingState Enter" );

        m_InGamePanel       = Singleton<InGameProc>.Instance.m_uiInGamePanel;
        m_InGameTension = Singleton<InGameProc>.Instance.m_InGameTension;
    }

    public override void Execute( FishingState fishingState ) {
        ProcessReeling();
        SendFightingMessage();

        // The strict comparison means reaching exactly fLineBreakTime does not yet break the line.
        if( EquipInfo.m_fOverTensionTime > InGameData.fLineBreakTime ) {
            Singleton<InGameProc>.Instance.ChangeFishingState( FISHING_STATE.LineBreaking );
        }
    }

    public override void Exit( FishingState fishingState ) {
        DebugUtil.Log( "PreLandingState Exit" );
    }

    private void ProcessReeling()
    {
        float fReelAngle = m_InGamePanel.GetReelRotAngle();
        // Total reel angle is scaled by MathUtil.m_fInv360 and floored to whole turns.
        float fCurrCombo = Mathf.Floor( m_InGamePanel.GetReelTotRotAngle() * MathUtil.m_fInv360 );
        int iCurrCombo = (int)fCurrCombo;

        // Turns above m_iRotComboBase become the combo count; e.g. 7 turns with base 5 gives 2.
        // Otherwise both count fields reset to 0.
        if( iCurrCombo > FightingInfo.m_iRotComboBase )
        {
            FightingInfo.m_iRotComboCnt = iCurrCombo - FightingInfo.m_iRotComboBase;
        }
        else
        {
            FightingInfo.m_iRotComboCnt = FightingInfo.m_iRotComboOldCnt = 0;
        }

        if ( fReelAngle > 0.0f ) {
            // While reeling, virtual distance drops by 6 × 0.25 × deltaTime, 1.5 units per second
            // whatever the reel speed.
            float fVirtDist = 6.0f * Time.deltaTime * 0.25f;

            
            TargetFishInfo.m_fVirtualDist -= fVirtDist;

            FightingUtil.UpdateHealth( fReelAngle);        //TargetFishInfo.m_fCurHP 물고기 현재 체력을 계산하여 저장합니다. 릴감기를 하면 서서히 감소합니다.     
        }

        // Health only falls while the reel angle is positive, but tension updates every frame.
        FightingUtil.UpdateTension( fReelAngle);        



        m_InGameTension.SetTension( EquipInfo.m_fCurrTensionRatio );
    }

    private void SendFightingMessage() {
    }
}
