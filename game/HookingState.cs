/*
 * Handles the moment the fish takes the lure. Enter publishes Hooking and switches the fish, line,
 * rod, lure and camera to their hooking states. It plays the hooking sound, vibrates by fish size
 * when vibration is enabled, zeroes tension and stamina, and shows the bring-in panel. Execute
 * then hands off straight away to a braking state, choosing the tutorial variant during the
 * reeling and jerking chapters.
 */
using UnityEngine;

public sealed class HookingState : FSMState<FishingState>
{
    public HookingState()
    {
        DebugUtil.Log("HookingState Constructor");
    }

    public override void Enter(FishingState fishingState)
    {
        DebugUtil.Log("HookingState Enter");

        FishingManager.eFishingState = FISHING_STATE.Hooking;

        EquipInfo.ResetAbility();

        InGameProc InGameProc = InGameProc.Instance;
        InGameProc.m_FishObject.SetFishState(FISH_STATE.BiteLure);
        InGameProc.m_FishLineObject.EmitParticle(true);
        InGameProc.m_FishLineObject.SetLineState(LINE_STATE.CurveToStraight);
        InGameProc.m_RodObject.SetRodState(ROD_STATE.Hooking);
        InGameProc.m_LureObject.SetLureState(LURE_STATE.StopAnimate);
        InGameProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.FishChase);
        InGameProc.m_LineWaveObject.StopLineWaveParticle();

        InGameProc.PlayEffectSound( INGAME_EFFECT_SOUND.Hooking );

        // Vibration grows with the fish length: under 0.15 gives 20, under 0.5 gives 200, between
        // 0.5 and 0.8 gives 800, and above 0.8 gives 1500. For example, a length of 0.3 fails the
        // first test and passes the second, so it gives 200.
        if ( OptionInfo.bDeviceVib )
        {
            if (TargetFishInfo.m_fFishLength < 0.15f)
            {
                VibrationSingleton.Instance.Vibe(20);
            }
            else if ( TargetFishInfo.m_fFishLength < 0.5f )
            {
                VibrationSingleton.Instance.Vibe( 200 );
            }
            else if ( TargetFishInfo.m_fFishLength > 0.5f && TargetFishInfo.m_fFishLength < 0.8f )
            {
                VibrationSingleton.Instance.Vibe( 800 );
            }
            else if (TargetFishInfo.m_fFishLength > 0.8f )
            {
                VibrationSingleton.Instance.Vibe( 1500 );
            }
        }

        InGameProc.m_StrikeObject.ShowStrikeObject();
        InGameProc.m_InGameFishingInfo.SetFishingInfoState( FISHING_INFO_STATE.BringIn );

        // The extra line effect plays only for boss or special hits, or in named mode.
        if (TargetFishInfo.m_bBossHit || TargetFishInfo.m_bSpecialHit || InGameInfo.IsNamedMode)
        {
            InGameProc.m_InGameLineEffect.PlayLineEffect(1f);
        }

        // Tension and stamina both start from zero for the fight that follows.
        InGameProc.m_InGameTension.SetTension(0f);
        InGameProc.m_uiInGamePanel.SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIHooking);
        InGameProc.m_InGameTension.SetStaminaValue(0f);
        InGameProc.m_InGameTension.ShowStaminaInfoBar();
        InGameProc.SetTensionPanelState(TENSION_PANEL_STATE.BringIn);

        // Advances the NPC dialog only in the reeling chapter, which begins with the hook.
        if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameReeling)
        {
            InGameProc.m_npcDialog.NextState();
        }

        FightingAbilityProcData.ResetFightingSeason2();
    }

    public override void Execute(FishingState fishingState)
    {
        DebugUtil.Log("HookingState Execute");

        // Every call requests a state change, so Hooking is left as soon as Execute runs. The
        // reeling and jerking tutorial chapters go to TutBraking and all other cases go to
        // Braking.
        switch (UserInfo.eCurrInGameTutorial)
        {
            case UserInfo.InGameTutorialV2.InGameReeling:
            case UserInfo.InGameTutorialV2.InGameJerking:
                InGameProc.Instance.ChangeFishingState(FISHING_STATE.TutBraking);
                break;
            default:
                InGameProc.Instance.ChangeFishingState(FISHING_STATE.Braking);
                break;
        }        
    }

    public override void Exit(FishingState fishingState)
    {
        DebugUtil.Log("HookingState Exit");
    }
}
