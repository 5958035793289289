/*
 * Per-frame fight phase of the fishing state machine. Enter sets the player's stamina time from
 * the fish's attack power. Each Execute then drains stamina, applies reel rotation to combo,
 * tension, distance and fish health, and checks the three failure conditions. Message checks run
 * only after the in-game tutorial has ended. A failure requests a state change on InGameProc and
 * ends that frame's work. State is shared through static classes such as FightingInfo,
 * TargetFishInfo and EquipInfo, which the message checks both read and update.
 */
using UnityEngine;

public sealed class FightingState : FSMState<FishingState>
{
    /// <summary>
    /// 바이패스 체크
    /// </summary>
    private BCryptInt __iRotCombo = new BCryptInt( true );
    private BCryptFloat __fGage = new BCryptFloat( true );
    private BCryptFloat __fRestTime = new BCryptFloat( true );
    private BCryptFloat __fDelayTime = new BCryptFloat( true );
    private BCryptFloat __fPlayerStaminaTime = new BCryptFloat( true );

    private InGameProc m_InGameProc;
    private InGamePanel m_InGamePanel;

    private PopupCamera m_AdviseEquipPopUp;

    public FightingState()
    {
        DebugUtil.Log("FightingState Constructor");
    }

    /// <summary>
    /// Each of these properties reads and writes only the val of its wrapper field.
    /// </summary>
    private int
        m_iRotCombo
    {
        get { return __iRotCombo.val; }
        set { __iRotCombo.val = value; }
    }

    private float
        m_fGage
    {
        get { return __fGage.val; }
        set { __fGage.val = value; }
    }

    private float
        m_fRestTime
    {
        get { return __fRestTime.val; }
        set { __fRestTime.val = value; }
    }

    private float
        m_fDelayTime
    {
        get { return __fDelayTime.val; }
        set { __fDelayTime.val = value; }
    }

    private float
        m_fPlayerStaminaTime
    {
        get { return __fPlayerStaminaTime.val; }
        set { __fPlayerStaminaTime.val = value; }
    }

    /// <summary>
    /// BoosterStaminaAdd is scaled by 0.0001, so a booster value of 1000 raises base stamina by 10%
    /// (factor 1.1).
    /// </summary>
    float GetPlayerStamina()
    {
        return FightingAbilityProcData.fPlayerStamina *
               ( 1.0f + EquipInfo.currentAbility.BoosterStaminaAdd * 0.0001f );
    }

    public override void Enter( FishingState fishingState )
    {
        DebugUtil.Log("FightingState Enter");

        // Clearing m_bFightingTime here means each fight starts with that flag off.
        FishingManager.eFishingState = FISHING_STATE.Fighting;
        TargetFishInfo.m_bFightingTime = false;

        m_InGameProc = Singleton<InGameProc>.Instance;
        m_InGamePanel = m_InGameProc.m_uiInGamePanel;

        // With zero attack power the division is skipped, and the stamina time keeps whatever
        // value this instance already held.
        if( TargetFishInfo.m_fFishNormalAttackPower > 0.0f )
        {
            // Stamina lasts stamina divided by attack power in seconds. For example, stamina 60
            // against attack power 2 gives 30 seconds.
            FightingAbilityProcData.fStaminaFighitingTime = m_fPlayerStaminaTime =
                GetPlayerStamina() / TargetFishInfo.m_fFishNormalAttackPower;
        }
    }

    public override void Execute( FishingState fishingState )
    {
        //계속 PauseForBeginner상태를 배제당하는것을 임시방편 코드
        if( m_InGameProc.m_FishObject.IsPauseForBeginner )
            return;

        // Stamina is not drained while the fish is in its groggy cycle.
        if( TargetFishInfo.m_eCycleState != FIGHTING_CYCLE_STATE.GroggyCycle )
            PlayerStaminaProcess();

        ProcessReeling();

        // A failure has already requested a new state, so the message checks are skipped for that
        // frame.
        if( CheckFightingFail() )
            return;

        if( UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd )
            SendFightingMessage();
    }

    public override void Exit( FishingState fishingState )
    {
        DebugUtil.Log("FightingState Exit");
    }

    public void PlayerStaminaProcess()
    {
        if( TargetFishInfo.m_fFishNormalAttackPower > 0.0f )
        {
            m_fPlayerStaminaTime -= Time.deltaTime;
            FightingAbilityProcData.SetStaminaFightingTime( m_fPlayerStaminaTime );

            // The total is recomputed each frame from the current booster and attack values rather
            // than stored at Enter.
            float fTotalTime = GetPlayerStamina() / TargetFishInfo.m_fFishNormalAttackPower;

            // Without the stamina bar sprite the method stops here. Neither the bar nor the
            // zero-stamina LineBreaking switch is processed.
            if( m_InGameProc.m_InGameTension.m_spriteStaminaBar == null ) return;

            // The bar shows the used fraction. For example, 12 seconds left of 30 gives 0.6.
            m_InGameProc.m_InGameTension.SetStaminaValue( 1.0f - m_fPlayerStaminaTime / fTotalTime );

            if( m_fPlayerStaminaTime <= 0.0f )
            {
                m_InGameProc.ChangeFishingState( FISHING_STATE.LineBreaking );

                // The time is clamped to zero after the switch, so the negative overshoot from
                // this frame's delta is never stored.
                m_fPlayerStaminaTime = 0.0f;
                FightingAbilityProcData.SetStaminaFightingTime( m_fPlayerStaminaTime );
                m_InGameProc.m_InGameTension.SetStaminaValue( 0.0f );
            }
        }
    }

    void ProcessReeling()
    {
        float fRotAng = m_InGamePanel.GetReelRotAngle();
        // The total reel angle is multiplied by MathUtil.m_fInv360 and floored to a whole count.
        // That count drives both the combo value and the distance weight.
        float fTotRotAng = Mathf.Floor( m_InGamePanel.GetReelTotRotAngle() * MathUtil.m_fInv360 );
        float fRotAngWeight = fTotRotAng * 0.5f;

        // The weight is half the count but never below 1. For example, a count of 3 gives 1.5,
        // while a count of 1 gives 0.5, which is raised to 1.
        if( fRotAngWeight < 1.0f )
        {
            fRotAngWeight = 1.0f;
        }

        m_iRotCombo = (int)fTotRotAng;

        UpdateReeling( fRotAng, fRotAngWeight );

        // Fish health is only updated on frames where the reel turned forward.
        if( 0.0f < fRotAng )
        {
            FightingUtil.UpdateHealth( fRotAng );
        }

        m_InGameProc.m_InGameTension.SetTension( EquipInfo.m_fCurrTensionRatio );

        // dEBUG:
        if( Time.timeScale == 1.0f )
        {
            float fDeltaTime = Time.deltaTime;

            if( fDeltaTime > 0.0001f )
            {
                if( fDeltaTime < TargetFishInfo.m_LastFightingLog.m_fDeltaTimeMin )
                {
                    TargetFishInfo.m_LastFightingLog.m_fDeltaTimeMin = fDeltaTime;
                    if( D.L ) Debug.LogError( "InGameTension: min change, deltaTime=" + fDeltaTime );
                }

                if( fDeltaTime > TargetFishInfo.m_LastFightingLog.m_fDeltaTimeMax )
                {
                    TargetFishInfo.m_LastFightingLog.m_fDeltaTimeMax = fDeltaTime;
                    if( D.L ) Debug.LogError( "InGameTension: max change, deltaTime=" + fDeltaTime );
                }
            }
        }
    }


    /// <summary>
    /// Three conditions are checked in order: slack tension below 0.03, over-tension lasting past
    /// fLineBreakTime, and fish distance beyond the total line length. The first match requests a
    /// state change and returns true. In named mode every failure goes to NamedPreLineBreaking
    /// instead.
    /// </summary>
    bool CheckFightingFail()
    {
        //이 조건문은 절대 변경하지 않습니다~!!
        if( EquipInfo.m_fCurrTensionRatio < 0.03f )
        {
            if( InGameInfo.IsNamedMode == true )
            {
                m_InGameProc.ChangeFishingState( FISHING_STATE.NamedPreLineBreaking );
           }
            else
            {
                m_InGameProc.ChangeFishingState( FISHING_STATE.LooseTension );
            }       
            
            return true;
        }

        if( EquipInfo.m_fOverTensionTime > InGameData.fLineBreakTime )
        {
            // While stun damage is active, over-tension does not break the line; the timer is
            // reset instead.
            if( m_InGameProc.m_InGameTension.GetStunDamageState() != STUN_DAMAGE_STATE.Active )
            {
                //? 인게임 튜토리얼 찌합 카운트가 4회 미만이라면...
                if(( string.Compare( MapInfo.currentMap.m_strID, "M_0001_01", true ) == 0 ) &&
                    !m_InGameProc.m_FishObject.IsPauseForBeginner &&
                    (UserInfo.PlayData.m_iCastingCount < 4) && 
                    InGameInfo.IsDefaultMode == true )
                {
                    m_InGameProc.ChangeFishingState( FISHING_STATE.LineBreakingNoti );
                }
                else
                {
                    if( InGameInfo.IsNamedMode == true )
                        m_InGameProc.ChangeFishingState( FISHING_STATE.NamedPreLineBreaking );
                    else
                        m_InGameProc.ChangeFishingState( FISHING_STATE.LineBreaking );
                }

                return true;
            }
            else
            {
                EquipInfo.m_fOverTensionTime = 0.0f;
            }
        }

        if( TargetFishInfo.m_fVirtualDist > EquipInfo.m_fTotalLineLength )
        {
            if( InGameInfo.IsNamedMode == true )
                m_InGameProc.ChangeFishingState( FISHING_STATE.NamedPreLineBreaking );
            else
                m_InGameProc.ChangeFishingState( FISHING_STATE.LineBreaking );

            return true;
        }

        return false;
    }

    void SendFightingMessage()
    {
        // The four checks run in this order every frame; each one decides on its own whether to
        // send its message.
        CheckOverTensionMessage();
        CheckLongRunMessage();
        CheckRotationMessage();
        CheckGroggyMessage();
    }

    void CheckOverTensionMessage()
    {
        // The escape flag is consumed here, so each escape is counted and announced once.
        if( FightingInfo.m_bEscapeLineBreak == true )
        {
            FightingInfo.m_iOverTensionCnt++;
            FightingInfo.m_bEscapeLineBreak = false;
            m_InGameProc.SendFightingMessage( FIGHTING_MSG.OverTensionGage );
        }
    } // End CheckOverTensionMessage
    
    void CheckLongRunMessage()
    {
        // Once the fourth stage has fired, no further long-run checks are made for this fight.
        if( 0 < FightingInfo.m_iLongRun4Cnt )
            return;

        // Run time is measured from the hook moment.
        float fRunTime = Time.time - TargetFishInfo.m_fHookingTime;

        // Stages advance one at a time, each needing the previous stage's count set. At most one
        // stage fires per frame. For example, with a first threshold of 30, LongRun fires at 31
        // seconds, and later frames then wait for m_fLongRun2Time.
        if( 0 < FightingInfo.m_iLongRun3Cnt )
        {
            if( FightingInfo.m_fLongRun4Time < fRunTime )
            {
                FightingInfo.m_iLongRun4Cnt = 1;
                m_InGameProc.SendFightingMessage( FIGHTING_MSG.LongRun4 );
            }
        }
        else if( 0 < FightingInfo.m_iLongRun2Cnt )
        {
            if( FightingInfo.m_fLongRun3Time < fRunTime )
            {
                FightingInfo.m_iLongRun3Cnt = 1;
                m_InGameProc.SendFightingMessage( FIGHTING_MSG.LongRun3 );
            }
        }
        else if( 0 < FightingInfo.m_iLongRunCnt )
        {
            if( FightingInfo.m_fLongRun2Time < fRunTime )
            {
                FightingInfo.m_iLongRun2Cnt = 1;
                m_InGameProc.SendFightingMessage( FIGHTING_MSG.LongRun2 );
            }
        }
        else if( 0 == FightingInfo.m_iLongRunCnt )
        {
            if( FightingInfo.m_fLongRunTime < fRunTime )
            {
                FightingInfo.m_iLongRunCnt = 1;
                m_InGameProc.SendFightingMessage( FIGHTING_MSG.LongRun );
            }
        }
    } // End CheckLongRunMessage

    void CheckRotationMessage()
    {
        // Combos are not counted during the groggy, temporary groggy or stun cycles. The
        // accumulator is also left untouched in those cycles.
        switch( TargetFishInfo.m_eCycleState )
        {
            case FIGHTING_CYCLE_STATE.GroggyCycle:
            case FIGHTING_CYCLE_STATE.TempGroggyCycle:
            case FIGHTING_CYCLE_STATE.StunCycle:
                return;

            default: break;
        }

        //회전수 체크
        float fRotAng = m_InGamePanel.GetReelRotAngle();
        if( 0.0f < fRotAng )
        {
            // Rotation accumulates only across consecutive frames with positive rotation. Any
            // other frame falls to the else branch and resets the streak.
            FightingInfo.m_fCurrRot += fRotAng;

            float fCurrRot = Mathf.Floor( FightingInfo.m_fCurrRot * MathUtil.m_fInv360 );

            // Thresholds are tested in ascending order, and each level fires once per streak. Only
            // one new level can fire per frame. For example, thresholds 5 and 10 with a count of
            // 12 send ReelingCombo01 on one frame and ReelingCombo02 on the next.
            if( fCurrRot < FightingInfo.m_fReelingCombo01 )
                return;

            if( !FightingInfo.m_bReelingCombo01 )
            {
                FightingInfo.m_iReelingCombo01Cnt++;
                FightingInfo.m_bReelingCombo01 = true;
                m_InGameProc.SendFightingMessage( FIGHTING_MSG.ReelingCombo01 );
                QuestInfo.m_arrConsecutiveSpinsSuccess[0]++;
            }
            else if( fCurrRot < FightingInfo.m_fReelingCombo02 )
                return;
            else if( !FightingInfo.m_bReelingCombo02 )
            {
                FightingInfo.m_iReelingCombo02Cnt++;
                FightingInfo.m_bReelingCombo02 = true;
                m_InGameProc.SendFightingMessage( FIGHTING_MSG.ReelingCombo02 );
                QuestInfo.m_arrConsecutiveSpinsSuccess[1]++;

                // Achievement spin updates are made only for the second and third combo levels.
                AchievementInfo.UpdateAchievementSpins( 2 );
            }
            else if( fCurrRot < FightingInfo.m_fReelingCombo03 )
                return;
            else if( !FightingInfo.m_bReelingCombo03 )
            {
                FightingInfo.m_iReelingCombo03Cnt++;
                FightingInfo.m_bReelingCombo03 = true;
                m_InGameProc.SendFightingMessage( FIGHTING_MSG.ReelingCombo03 );
                QuestInfo.m_arrConsecutiveSpinsSuccess[2]++;

                AchievementInfo.UpdateAchievementSpins( 3 );
            }
            else if( fCurrRot < FightingInfo.m_fReelingCombo04 )
                return;
            else if( !FightingInfo.m_bReelingCombo04 )
            {
                FightingInfo.m_iReelingCombo04Cnt++;
                FightingInfo.m_bReelingCombo04 = true;
                m_InGameProc.SendFightingMessage( FIGHTING_MSG.ReelingCombo04 );
                QuestInfo.m_arrConsecutiveSpinsSuccess[3]++;
            }
            else if( fCurrRot < FightingInfo.m_fReelingCombo05 )
                return;
            else if( !FightingInfo.m_bReelingCombo05 )
            {
                FightingInfo.m_iReelingCombo05Cnt++;
                FightingInfo.m_bReelingCombo05 = true;
                m_InGameProc.SendFightingMessage( FIGHTING_MSG.ReelingCombo05 );
                QuestInfo.m_arrConsecutiveSpinsSuccess[4]++;
            }
        }
        else
        {
            // Ending the streak clears the accumulated rotation and all five level flags, so every
            // level can fire again on the next streak.
            FightingInfo.m_fCurrRot = 0.0f;
            FightingInfo.m_bReelingCombo01 = false;
            FightingInfo.m_bReelingCombo02 = false;
            FightingInfo.m_bReelingCombo03 = false;
            FightingInfo.m_bReelingCombo04 = false;
            FightingInfo.m_bReelingCombo05 = false;
        }
    } // End CheckRotationMessage

    void CheckGroggyMessage()
    {
        //그로키
        if( TargetFishInfo.m_fCurrHP > 0.001f ) return;

        // m_bGroggy ensures the stop, cycle change and message happen once. The groggy cycle then
        // halts stamina drain in Execute and suppresses rotation combos.
        if( !FightingInfo.m_bGroggy )
        {
            FightingInfo.m_iGroggyCnt++;
            FightingInfo.m_bGroggy = true;

            m_InGameProc.m_FishObject.StopFishJump();
            m_InGameProc.m_FishObject.SetFightingCycleState( FIGHTING_CYCLE_STATE.GroggyCycle );

            m_InGameProc.SendFightingMessage( FIGHTING_MSG.Groggy );
        }
    } // End CheckGroggyMessage

    void CallAdviseEquipPopUp()
    {
        // The popup shows the localized #AdviseEquipContents text. Its command callback hides it,
        // and its hide callback does nothing.
        PopupCamera PopUp = PopupCamera.Instantiate();
        Localization.SetSpriteText( PopUp.m_textContents, "#AdviseEquipContents" );
        PopUp.m_delegateHide = DelegateAdviseEquipHide;
        PopUp.m_delegateCommand = DelegateHidePopup;
        PopUp.Show();
    }

	void DelegateAdviseEquipHide( PopupCamera PopUp )
	{
	}
	
	void DelegateHidePopup( PopupCamera PopUp , bool yes)
	{
        // The popup is hidden for either answer.
        PopUp.Hide();

        if( yes )
        {		
        }
	}

    void UpdateCombo()
    {
        // The combo counts only rotations above m_iRotComboBase. For example, base 3 with a
        // rotation count of 7 gives 4. At or below the base, both the current and old counts reset
        // to 0.
        if( m_iRotCombo > FightingInfo.m_iRotComboBase )
        {
            FightingInfo.m_iRotComboCnt = m_iRotCombo - FightingInfo.m_iRotComboBase;
        }
        else
        {
            FightingInfo.m_iRotComboCnt = FightingInfo.m_iRotComboOldCnt = 0;
        }
    }

    void UpdateReeling( float fRotAng, float fRotAngWeight )
    {
        // The combo is updated before tension and fish distance, all driven by the same frame's
        // rotation angle.
        UpdateCombo();
        FightingUtil.UpdateTension( fRotAng );
        FightingUtil.UpdateFishDistance( fRotAng, fRotAngWeight );
    }

    void TestFishStateCycleValue()
    {
    }
}
