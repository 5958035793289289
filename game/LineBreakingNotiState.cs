/*
 * Notification state that records LineBreakingNoti, pauses the fish and rod, and shows a short NPC
 * dialog for the line-break message key before locking input for 0.5; Execute and Exit are empty.
 */
using UnityEngine;

public sealed class LineBreakingNotiState : FSMState<FishingState>
{
    private InGameProc m_InGameProc;

    public LineBreakingNotiState() {
        DebugUtil.Log( "LineBreakingNotiState Constructor" );
    }

    public override void Enter( FishingState fishingState ) {
        DebugUtil.Log( "LineBreakingNotiState Enter" );
        m_InGameProc = Singleton<InGameProc>.Instance;
        FishingManager.eFishingState = FISHING_STATE.LineBreakingNoti;
        m_InGameProc.m_FishObject.IsPauseForBeginner = true;
        m_InGameProc.m_FishObject.Pause( );
        m_InGameProc.m_RodObject.Pause( );
        // The style asks for a short, left-aligned dialog taking input from another object; its
        // panel is positioned at z = 5 before the key is shown.
        var uiStyle = new NpcDialogUISytle( DialogType.Short, DialogInputType.OtherObject, DescAlignment.Left, NpcType.Rachel_Small, 0f );
        m_InGameProc.m_npcDialog.SetShortPanelPos( new Vector3( 0f, 0f, 5f ) );
        m_InGameProc.m_npcDialog.ShowCustomDialog( "#RealTime_LineBreakNoti", uiStyle );
        PluginManager.LockInputTimer( 0.5f );
    }

    public override void Execute( FishingState fishingState ) {
    }

    public override void Exit( FishingState fishingState ) {
    }
}
