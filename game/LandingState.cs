/*
 * Landing state of the fishing state machine. Enter does all the work once: it marks and
 * optionally sends the last fighting log, reports landing success, records run time, and switches
 * rod, fish, camera, tension UI and sounds to their landing forms through the shared InGameProc
 * singleton. It then updates quests. Execute is empty. Exit records the catch in the fish book.
 */
using UnityEngine;

/// <summary>
/// 낚시상태 상태머신 Landing상태
/// </summary>
public sealed class LandingState : FSMState<FishingState> 
{
    public LandingState( ) {
        if ( D.L ) {
            Debug.Log( "LandingState Constructor" );
        }
    }

    public override void Enter( FishingState fishingState ) {
        if ( D.L ) {
            Debug.Log( "LandingState Enter" );
        }
        FishingManager.eFishingState = FISHING_STATE.Landing;

        // 낚시 끝 로그 전송
        if ( TargetFishInfo.m_LastFightingLog.m_strFishID != string.Empty ) {
            TargetFishInfo.m_LastFightingLog.m_bLanding = true;
            if ( UserInfo.IsSendFightingLogWhenLanding ) {
                // The response callback is empty, so nothing here reacts to the reply.
                PhpManager.Instance.SendRequest( new FishingReqLastFightingLog(), ( msg ) => {
                } );
            }
        }

        // 물고기 랜딩 성공 메시지 전송
        if ( !InGameInfo.IsTutorialMode ) {
            PhpManager.Instance.SendRequest( new FishingReqFishLandingSuccess(), ( msg ) => {
            } );
        } else {
            // In tutorial mode no request is sent; the popup's m_bReceiveLandingSuccess flag is
            // set locally instead, guarded against the popup instance being absent.
            if ( PopupLandingSuccessCamera.Instance != null ) {
                PopupLandingSuccessCamera.Instance.m_bReceiveLandingSuccess = true;
            }
        }

        // 채팅 UI 숨김
        FishingMessenger.Instance.GetFishingChatUI( ).SetChatCommonUIState( ChatCommonUIState.Hide );

        // Run time is game time elapsed since hooking; e.g. hooked at 12.0 and landed at 30.5
        // gives 18.5. Current HP is then forced to zero.
        TargetFishInfo.m_fRunTime = Time.time - TargetFishInfo.m_fHookingTime;
        TargetFishInfo.m_fCurrHP = 0.0f;

        InGameProc inGameProc = Singleton<InGameProc>.Instance;
        inGameProc.m_FishLineObject.EmitParticle( false );
        inGameProc.m_RodObject.SetRodState( ROD_STATE.Landing );
        inGameProc.m_FishObject.SetFishState( FISH_STATE.Landing );
        inGameProc.m_MainCamObject.SetCamState( MAIN_CAM_STATE.Landing );
        inGameProc.ActiveEquipment( false );
        inGameProc.ActiveInGamePanel( false );
        inGameProc.m_InGameTension.SetStunDamageState( STUN_DAMAGE_STATE.Invalid );
        inGameProc.SetTensionPanelState( TENSION_PANEL_STATE.Dismiss );
        inGameProc.SetTensionWarnState( TENSION_WARNING_STATE.Dismiss );
        inGameProc.m_FightingMessage.DismissAllPanel( );

        inGameProc.StopFightingSound( );
        inGameProc.PlayAmbientSound( );
        // All effect sounds stop before the landing sound is chosen. Named mode wins over a
        // special hit, and only the ordinary branch updates the common-fish combo, for rare rates
        // of 2 or less.
        InGameProc.SafeStopAllEffectSound( );
        if ( InGameInfo.IsNamedMode ) {
            inGameProc.PlayEffectSound( INGAME_EFFECT_SOUND.LandingNamed );
        }
        else if ( TargetFishInfo.m_bSpecialHit ) {
            inGameProc.PlayEffectSound( INGAME_EFFECT_SOUND.LandingResultBig );
        }
        else {
            inGameProc.PlayEffectSound( INGAME_EFFECT_SOUND.LandingResult );

            // 연속 캐치 팝업 업데이트(잡어 또는 생선인 경우)
            if ( TargetFishInfo.currentFish.m_iRareRate <= 2 ) {
                InAppRecommendation.UpdateCommonFishCombo( );
            }
        }

        // LandingFish001 plays in every case, after the branch-specific sound.
        inGameProc.PlayEffectSound( INGAME_EFFECT_SOUND.LandingFish001 );

        // 퀘스트 조건 체크
        if ( UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd ) {
            // Quest progress is only counted once the in-game tutorial is at its end step.
            QuestInfo.UpdateQuestCatch( );
            QuestInfo.UpdateQuestSkillSuccess( );
            QuestInfo.UpdateQuestSkillInvSuccess( );
        }
    }

    public override void Execute( FishingState fishingState ) {
    }

    public override void Exit( FishingState fishingState ) {
        if ( D.L ) {
            Debug.Log( "LandingState Exit" );
        }

        // 어북 갱신
        if ( TargetFishInfo.IsFish || InGameInfo.IsNamedMode ) {
            // The fish book is updated on exit, only for a regular fish or in named mode, using
            // the current fish ID and length.
            FishBookInfo.Instance.UpdateFishBook( TargetFishInfo.currentFish.m_strID, TargetFishInfo.m_fFishLength );
        }
    }
}
