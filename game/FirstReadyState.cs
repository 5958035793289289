/*
 * Runs the first ready step of the fishing state machine. On entry it publishes FirstReady as the
 * shared fishing state, resets the fish position if a fish exists, and hides the in-game panel,
 * direction markers and tension displays. It then opens an NPC dialog whose close callback moves
 * the machine on to Ready. Execute is empty, so this state is left only through that dialog.
 */
using UnityEngine;

public sealed class FirstReadyState : FSMState<FishingState>
{
    private bool m_bReadyToCast = false;
    private bool m_bInputDelay = false;
    private float m_fFlipTime = 0f;

    private InGameProc m_InGameProc = null;

    public FirstReadyState()
    {
        DebugUtil.Log("FirstReadyState Constructor");
    }

    public override void Enter(FishingState fishingState)
    {
        DebugUtil.Log("FirstReadyState Enter");

        FishingManager.eFishingState = FISHING_STATE.FirstReady;

        m_InGameProc = InGameProc.Instance;

        // The fish object may be missing, so its position is reset only when it is present.
        if (m_InGameProc.m_FishObject)
        {
            m_InGameProc.m_FishObject.SetDefaultFishPos();
        }

        m_InGameProc.ActiveInGamePanel( false );

        m_InGameProc.ShowUI(MAIN_PANEL_CTRL.StunDir, false);
        m_InGameProc.ShowUI(MAIN_PANEL_CTRL.LeftDir, false);
        m_InGameProc.ShowUI(MAIN_PANEL_CTRL.RightDir, false);

        m_InGameProc.SetTensionWarnState( TENSION_WARNING_STATE.Dismiss );
        m_InGameProc.SetTensionPanelState(TENSION_PANEL_STATE.Dismiss);
        m_InGameProc.m_InGameTension.SetStunDamageState( STUN_DAMAGE_STATE.Idle );

        PopupNpcDialogCamera popup = PopupNpcDialogCamera.Instantiate();

        // This callback is the only way out of this state; it is attached before the dialog is
        // shown.
        popup.m_delegateClose = () =>
        {
            m_InGameProc.ChangeFishingState( FISHING_STATE.Ready );
        };

        popup.ShowFirstReadyDialog();

        // Sets the PluginManager request flag on every map except the one with ID M_0001_01, where
        // the flag is cleared.
        if (MapInfo.currentMap.m_strID != "M_0001_01")
        {
            PluginManager.Instance.m_bRequestReview = true;
        }
        else
        {
            PluginManager.Instance.m_bRequestReview = false;
        }
    }

    public override void Execute(FishingState fishingState)
    {
       
    }

    public override void Exit(FishingState fishingState)
    {
        DebugUtil.Log("FirstReadyState Exit");
    }
    
}
