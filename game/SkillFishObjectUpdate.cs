/*
 * Holds the per-frame handlers that Update dispatches by fish state and by fighting cycle. A catch
 * runs Ready, Idle, BiteLure and RunAway, then Fighting with timed jumps through PreJumping,
 * Jumping and PostJumping. Below a virtual distance of 10.5 the fish goes PreLanding, Struggling,
 * Landing, Lifting, WhiteOut, Hanging and PostHanging, while a broken line runs LineBreaking and
 * the Teasing jumps into Idle or Flee. Landing, Hanging, LineBreaking, Retry and GiveUp are not
 * set by any handler here. The cycle handlers pick weighted step cycles and turn jerk results into
 * groggy or run-away cycles.
 */
using System.Collections;
using UnityEngine;

public partial class SkillFishObject : MonoBehaviour
{
    private void UpdateReady()
    {
        // One-frame reset before a new bite: position, cycle timer, particles, splash sound, and,
        // when a transform exists, the Fish layer that Hanging and Flee change. The cycle is
        // written directly, bypassing the groggy guard in SetFightingCycleState.
        SetDefaultFishPos();
        m_fCycleTime = 0f;

        // don't calculate until line distance is under 45.0
        TargetFishInfo.m_eCycleState = FIGHTING_CYCLE_STATE.RunAwayCycle;

        m_InGameProc.m_JumpParticleSys.Stop();
        m_InGameProc.m_SplashParticleSys.Stop();
        m_InGameProc.StopEffectSound(INGAME_EFFECT_SOUND.FishSplash);

        if (m_tmFish != null)
		    UnityUtil.SetLayerRecursively(m_tmFish, UnityLayer.Fish);
	    SetFishState(FISH_STATE.Idle);
    }

    private void UpdateIdle()
    {
        // Clears the named-fail flag on every Idle frame, so the next NamedPreLineBreaking runs
        // its one-time setup again.
        m_bNamedFailProcess = false;
    }

    private void UpdateBiteLure()
    {
        // One-frame setup on a bite: it records the hook time used for the run time at landing or
        // line break, resets the fighting time, and starts the virtual distance at the lure's.
        SetDefaultFishPos();
        TargetFishInfo.m_fHookingTime = Time.time;
        TargetFishInfo.m_fCurrFightingTime = TargetFishInfo.m_fFightingTime;
        TargetFishInfo.m_fVirtualDist = m_vFishPos.z = m_InGameProc.m_LureObject.GetVirtualDist();

        // don't use runaway effect with zoomin skill type
        if (SkillInfo.GetCurrSkillType() == SKILL_TYPE.Shaking)
        {
            // Shaking runs out from the lure's distance by m_fRunAwayDist. Other types jump to 80
            // with a fixed target of 100, so with a run speed of 105 the run lasts 20/105 ≈ 0.19
            // s.
            SetRunAwayCurrDist();
        }
        else
        {
            TargetFishInfo.m_fRunAwayCurrDist = 100f;
            TargetFishInfo.m_fVirtualDist = 80f;
        }

        // RunAway switches to the RunAway state after 0.03 s, so the fish sits in Idle for the
        // frames in between.
        StartCoroutine(RunAway());
        SetFishState(FISH_STATE.Idle);
    }

    private void SetRunAwayCurrDist()
    {
        // Target distance for the run-away phase: the current virtual distance plus the size-based
        // run-away distance.
        TargetFishInfo.m_fRunAwayCurrDist = TargetFishInfo.m_fRunAwayDist + TargetFishInfo.m_fVirtualDist;
    }

    private IEnumerator RunAway()
    {
        yield return new WaitForSeconds(0.03f);
        SetFishState(FISH_STATE.RunAway);
        SetFightingCycleState(FIGHTING_CYCLE_STATE.RunAwayCycle);
    }

    private void UpdateRunAway()
    {
        // The virtual distance grows at the run-away speed while the visible fish sits at the lure
        // with z capped at 10.5, so a long run still draws at the edge of the visible zone.
        TargetFishInfo.m_fVirtualDist += Time.deltaTime * TargetFishInfo.m_fRunAwaySpeed;
        m_vFishPos = m_InGameProc.m_LureObject.GetPosition();
        if (TargetFishInfo.m_fVirtualDist > 10.5f)
        {
            m_vFishPos.z = 10.5f;
        }
        else
        {
            m_vFishPos.z = TargetFishInfo.m_fVirtualDist;
        }

        // Passing the target ends the run. Shaking keeps the overshoot by raising the target; the
        // other types snap the distance back to it.
        if (TargetFishInfo.m_fVirtualDist > TargetFishInfo.m_fRunAwayCurrDist)
        {
            // user speed up 
            if (SkillInfo.GetCurrSkillType() == SKILL_TYPE.Shaking)
                TargetFishInfo.m_fRunAwayCurrDist = TargetFishInfo.m_fVirtualDist;
            else
                TargetFishInfo.m_fVirtualDist = TargetFishInfo.m_fRunAwayCurrDist;

            if (D.L)
                Debug.LogError("FISH_STATE.Fighting");
            
            // Fighting starts with the skill state switched to Fighting and the jump timer's first
            // check 3.5 s later.
            SetFishState(FISH_STATE.Fighting);
            StartCoroutine("TimeToJump", 3.5f);
            m_InGameProc.ChangeSkillState(SKILL_STATE.Fighting);

            // randomization
            if (SkillInfo.GetCurrSkillType() == SKILL_TYPE.Training)
            {
                // Training aims at one wall so MoveTarget sweeps the full width. Other types aim
                // anywhere in ±3.9, and the direction follows the sign of the target.
                m_fTargetPos = Random.Range(0, 2) == 0 ? -3.9f : 3.9f;
            }
            else
            {
                m_fTargetPos = Random.Range(-3.9f, 3.9f);
            }

            TargetFishInfo.m_bMoveRight = m_fTargetPos > 0.0 ? true : false;
            TargetFishInfo.m_bFightingTime = false;

            // The first step cycle is Fighting2StepCycle unless the fish is stun-damaged, in which
            // case the current cycle is left as is.
            if (InGameInfo.m_bStunDamaged == false)
                SetFightingStepCycle(FIGHTING_CYCLE_STATE.Fighting2StepCycle);
        }
        else
        {
            // While the fish is running away, only the line end follows it.
            m_InGameProc.m_FishLineObject.SetEndPointPosition(m_vFishPos);
        }
    }

    private void UpdatePreFighting()
    {
        // Waits 3 s of accumulated time, then resets the timer and enters Fighting.
        m_fAccumTime += Time.deltaTime;

        if (m_fAccumTime < 3f)
            return;

        m_fAccumTime = 0f;
        SetFishState(FISH_STATE.Fighting);
    }

    public void StartFishJump()
    {
        StartCoroutine("TimeToJump", 3.5f);
    }

    public void StopFishJump()
    {
        // Also clears m_bJump, so a jump cut off here no longer freezes UpdateFighting.
        StopCoroutine("TimeToJump");
        TargetFishInfo.m_bJump = false;
    }

    public void StartFishZoomInJump()
    {
        TargetFishInfo.m_bEnableZoomInJump = true;
    }

    public void StopFishZoomInJump()
    {
        TargetFishInfo.m_bEnableZoomInJump = false;
    }

    // in this state, we will check if distance is under training distance
    private void UpdateFighting()
    {
        // Below 10.5 the fish enters the near zone: the jump timer stops, speed halves and
        // PreLanding begins. CheckVirtualZone restores speed 1 if the fish is pulled back out.
        if (TargetFishInfo.m_fVirtualDist < 10.5f)
        {
            StopFishJump();
            TargetFishInfo.m_fSpeed *= 0.5f;
            SetFishState(FISH_STATE.PreLanding);
            return;
        }

        if (TargetFishInfo.m_bJump) // Stop moveMent when fish is jumping
            return;

        UpdateMovement();
        m_InGameProc.m_FishLineObject.SetEndPointPosition(m_vFishPos);
    }

    private void UpdatePreJumping()
    {
        // Keeps the clip animating even off screen, so the mouth dummy this handler reads keeps
        // moving if the model leaves the view.
        if (m_animationFish != null)
            m_animationFish.cullingType = AnimationCullingType.AlwaysAnimate;

        // The jump takes off when the mouth dummy rises above the underwater depth scaled by the
        // jump height scale. The start flag makes UpdateParticle fire its take-off effect on the
        // next Jumping frame.
        if (m_tmLureDummy.position.y > InGameData.fUnderWaterDepth * TargetFishInfo.m_fJumpHeightScale)
        {
            m_bAniStart = true;
            m_bAniEnd = false;

            switch (m_eAniType)
            {
                case FISH_ANI_TYPE.Jump:
                    m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.FishJump);
                    break;
                case FISH_ANI_TYPE.Splash:
                    m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.FishSplash);
                    break;
            }

            SetFishState(FISH_STATE.Jumping);
        }

        // While jumping, the animation drives the fish: its stored position and the line end both
        // follow the mouth dummy.
        m_vFishPos = m_tmLureDummy.position;
        m_InGameProc.m_FishLineObject.SetEndPointPosition(m_tmLureDummy.position);
    }

    private void UpdateJumping()
    {
        m_vFishPos = m_tmLureDummy.position;
        m_InGameProc.m_FishLineObject.SetEndPointPosition(m_tmLureDummy.position);

        bool bPlayAnim = false;
        // A Jump ends when the mouth falls back below the scaled depth. A Splash ends 0.18 s
        // before its clip ends, or when the mouth drops under fSplashJumpDepth.
        switch (m_eAniType)
        {
            case FISH_ANI_TYPE.Jump:
                {
                    if (m_tmLureDummy.position.y < InGameData.fUnderWaterDepth * TargetFishInfo.m_fJumpHeightScale)
                    {
                        bPlayAnim = true;
                        m_InGameProc.m_MainCamObject.SetCameraShaking(true);
                        m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.FishDive);
                    }
                }
                break;
            case FISH_ANI_TYPE.Splash:
                {
                    float fAniPointTime = m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Splash]].time;
                    if (fAniPointTime > m_fSplashTotTime - 0.18f || m_tmLureDummy.position.y < InGameData.fSplashJumpDepth)
                    {
                        bPlayAnim = true;
                        m_InGameProc.StopEffectSound(INGAME_EFFECT_SOUND.FishSplash);
                        m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.FishDive);
                    }
                }
                break;
        }

        if (bPlayAnim)
        {
            m_bAniEnd = true;
            // When the fish is back in the water, line tension returns, the line straightens, and
            // the rod's jerk state resets unless the jerk succeeded.
            EquipInfo.m_bLoseTension = false;
            m_InGameProc.m_FishLineObject.SetLineState(LINE_STATE.Straight);

            if (InGameInfo.m_bRodJerkSuccess == false)
                m_InGameProc.m_RodObject.ResetJerkingVariable();

            SetFishState(FISH_STATE.PostJumping);

            // burst prevention
            m_vFishPos.z = 10.5f;
        }

        // Called after the end flag is set, so the re-entry effect fires on this frame.
        UpdateParticle();
    }

    private void UpdatePostJumping()
    {
        // Settles depth and keeps the line on m_vFishPos until every clip stops. Only then is the
        // jump cleared and a new movement rolled from where the fish came down.
        CorrectFishHeight();
        m_InGameProc.m_FishLineObject.SetEndPointPosition(m_vFishPos);

        if (m_objAniFish.GetComponent<Animation>().isPlaying)
            return;

        TargetFishInfo.m_bJump = false;

        m_tmFish.position = Vector3.zero;
        m_objAniFish.GetComponent<Animation>().Play(FishAni.strAni[(int)FISH_ANI_TYPE.Swim]);
    
        ResetMovementVariableAfterJump();
        SetFishState(FISH_STATE.Fighting);
    }

    protected bool CheckVirtualZone()
    {
        // 현실 존이면 종료
        if (TargetFishInfo.m_fVirtualDist < 10.5f)
        {
            return false;
        }

        // Past 10.5 the fish has been pulled back out of the near zone, for example by the
        // jerk-fail cycles. It returns to Fighting with the jump timer restarted, the transform
        // sunk to y -2.75, speed back to 1 and a fresh movement.
        StartCoroutine("TimeToJump", 3.5f);

        Vector3 vAfterPos = m_vFishPos;
        vAfterPos.y = -2.75f;
        m_tmFish.position = vAfterPos;

        TargetFishInfo.m_fSpeed = 1f;
        m_bTargetMove = true;
        ResetMovementVariable();

        StopParticle();
        PlayAnimation(FISH_ANI_TYPE.Swim);
        SetFishState(FISH_STATE.Fighting);

        return true;
    }

    private void UpdatePreLanding()
    {
        // PreLanding and Struggling both check this first, so a fish driven back past 10.5 resumes
        // Fighting.
        if (CheckVirtualZone())
            return;

        // Below 9 the struggle begins: the fish turns toward the center and both particle flags
        // are set, so the first rise of the mouth above the water splashes.
        if (TargetFishInfo.m_fVirtualDist < 9f)
        {
            if (TargetFishInfo.m_eCycleState == FIGHTING_CYCLE_STATE.GroggyCycle)
                m_InGameProc.m_InGameFishingInfo.SetFishingInfoState(FISHING_INFO_STATE.ScaleDown);

            TargetFishInfo.m_bMoveRight = m_vFishPos.x < 0.0 ? true : false;

            m_bAniStart = m_bAniEnd = true;

            PlayAnimation(FISH_ANI_TYPE.Struggling, WrapMode.Loop);

            m_InGameProc.m_FishLineObject.SetLineState(LINE_STATE.Straight);

            SetFishState(FISH_STATE.Struggling);
        }
        else
        {
            // Between 9 and 10.5 the fish drifts sideways, with z tracking the virtual distance.
            UpdatePreLandingMovement();

            m_vFishPos.z = TargetFishInfo.m_fVirtualDist;
            m_InGameProc.m_FishLineObject.SetEndPointPosition(m_vFishPos);
        }
    }

    /// <summary>
    /// Device landing is for particle and animation position
    /// </summary>     
    public void ActivateDeviceLanding()
    {
    }

    protected virtual void UpdateStruggling()
    {
        if (CheckVirtualZone())
            return;

        // Below 4.5 the fight ends: particles, clip, info panel, reeling sound and boost effect
        // stop, and the skill state becomes Landing. The fish state is not changed here, so these
        // calls repeat each frame until it changes.
        if (TargetFishInfo.m_fVirtualDist < 4.5f)
        {
            StopParticle();
            StopAnimation();

            m_InGameProc.m_InGameFishingInfo.SetFishingInfoState(FISHING_INFO_STATE.Dismiss);
            m_InGameProc.ChangeSkillState(SKILL_STATE.Landing);
            // Goes through SetFightingCycleState, so a groggy cycle is kept and only the rod's
            // jerking values reset.
            SetFightingCycleState(FIGHTING_CYCLE_STATE.Invalid);

            m_InGameProc.StopEffectSound(INGAME_EFFECT_SOUND.Reeling);

            m_InGameProc.m_uiInGamePanel.ActiveReelBoostEffect(false);
        }

        UpdateStrugglingMovement();
        // The fish keeps facing the rod's end guide while the line ends at its mouth.
        m_tmFish.LookAt(m_InGameProc.m_RodObject.GetEndGuide());
        m_InGameProc.m_FishLineObject.SetEndPointPosition(m_tmLureDummy.position);

        UpdateParticle();
    }

    protected virtual void SetLandingFishScale()
    {
        // Landing draws the fish at its length clamped to 0.3–1.5, a wider range than the 0.5–1.25
        // used while fighting.
        float scale = TargetFishInfo.m_fFishLength;

        if (scale < 0.3f)
            scale = 0.3f;
        else if (scale > 1.5f)
            scale = 1.5f;

        m_tmFish.localScale = new Vector3(scale, scale, scale);

        // heightRatio is clamped to 0.5–1.5, and fLiftbuf maps it to 0–1 for the lift
        // interpolations. With that clamp, m_fLiftAddZ comes out as 0.5 below 1 and as 1 from 1
        // up.
        float heightRatio = TargetFishInfo.m_fJumpHeightScale;

        if (heightRatio < 0.5f)
            heightRatio = 0.5f;
        else if (heightRatio > 1.5f)
            heightRatio = 1.5f;

        float fLiftbuf = heightRatio - 0.5f;

        m_fLiftAddZ = 0f;
        if (heightRatio < 0.5f)
            m_fLiftAddZ = 0f;
        else if (heightRatio < 1f)
            m_fLiftAddZ = 0.5f;
        else if (heightRatio < 2f)
            m_fLiftAddZ = 1f;
        else if (heightRatio < 2.5f)
            m_fLiftAddZ = 1.5f;
        else
            m_fLiftAddZ = 2f;

        float fInterpolatedVal;
        Vector3 vInitPos;
        float fCamRotY = m_InGameProc.m_MainCamObject.GetCameraRotY();

        // The start point slides from the center landing point toward the right one by 0.2 per
        // degree of camera yaw. For negative yaw or yaw past 180 it slides toward the left one
        // instead: yaw 2.5 is halfway right, and yaw 357 gives 3 × 0.2 = 0.6 toward the left.
        if (fCamRotY >= 0f && fCamRotY < 180f)
        {
            fInterpolatedVal = fCamRotY * 0.2f;
            vInitPos = FishDefData.vLandFishPosC + (FishDefData.vLandFishPosR - FishDefData.vLandFishPosC) * fInterpolatedVal;
        }
        else
        {
            if (fCamRotY < 0f)
                fInterpolatedVal = fCamRotY * -0.2f;
            else
                fInterpolatedVal = (360f - fCamRotY) * 0.2f;

            vInitPos = FishDefData.vLandFishPosC + (FishDefData.vLandFishPosL - FishDefData.vLandFishPosC) * fInterpolatedVal;
        }

        // Heavier fish start a little farther out in z, by 0.3 per unit of height ratio.
        vInitPos.z += heightRatio * 0.3f;

        m_tmFish.position = vInitPos;

        // pure lifting value

        m_fLiftStartY = vInitPos.y;

        m_vLiftingTarget = vInitPos;

        // Special hits use the long lift ranges and others the short ones. Each value is min +
        // (max − min) × fLiftbuf, so a height ratio of 1.0 lands halfway.
        if (TargetFishInfo.m_bSpecialHit)
        {
            m_vLiftingTarget.y = FishDefData.fLiftHeightLongMin + (FishDefData.fLiftHeightLongMax - FishDefData.fLiftHeightLongMin) * fLiftbuf;
            m_fLiftSpeed = FishDefData.fLiftSpeedLongMin + (FishDefData.fLiftSpeedLongMax - FishDefData.fLiftSpeedLongMin) * fLiftbuf;
            m_fLiftAniSpeed = FishDefData.fAniSpeedLongMin + (FishDefData.fAniSpeedLongMax - FishDefData.fAniSpeedLongMin) * fLiftbuf;
        }
        else
        {
            m_vLiftingTarget.y = FishDefData.fLiftHeightShortMin + (FishDefData.fLiftHeightShortMax - FishDefData.fLiftHeightShortMin) * fLiftbuf;
            m_fLiftSpeed = FishDefData.fLiftSpeedShortMin + (FishDefData.fLiftSpeedShortMax - FishDefData.fLiftSpeedShortMin) * fLiftbuf;
            m_fLiftAniSpeed = FishDefData.fAniSpeedShortMin + (FishDefData.fAniSpeedShortMax - FishDefData.fAniSpeedShortMin) * fLiftbuf;
        }

        m_tmFish.LookAt(m_vLiftingTarget);

        // Long or short lift duration, later compared with game time in UpdateLifting.
        m_fLiftTime = TargetFishInfo.m_bSpecialHit ? FishDefData.fLiftingLongTime : FishDefData.fLiftingShortTime;

        Vector3 vMouth = m_tmLureDummy.position;
        // The mouth offset is taken after LookAt and before the 75° roll. SetLandingFishPosition
        // subtracts it to put the mouth on the landing mouth point.
        m_vMouthOffset = vMouth - vInitPos;
        m_tmFish.Rotate(0f, 0f, 75f);
    }

    private void UpdateLanding()
    {
        // One-frame setup for the catch. It applies the landing scale and pose, the run time since
        // hooking, and the timers, loops the swim and struggle clips, and attaches the line to the
        // mouth in landing mode. It also shows the lure and starts the lens coroutine.
        SetLandingFishScale();

        // fish run time
        TargetFishInfo.m_fRunTime = Time.time - TargetFishInfo.m_fHookingTime;

        m_bAniStart = false;
        m_bAniEnd = false;

        m_fTimeScale = 1.0f;
        m_fAccumTime = 0f;
        m_fAccumRotTime = 0f;
        m_fLiftCurrAniSpeed = 1.0f;

        m_eAniType = FISH_ANI_TYPE.Struggling;
        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]].wrapMode = WrapMode.Loop;
        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]].wrapMode = WrapMode.Loop;
        m_objAniFish.GetComponent<Animation>().CrossFade(FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]);

        m_InGameProc.m_FishLineObject.SetEndPoint(m_tmLureDummy);
        m_InGameProc.m_FishLineObject.SetLineState(LINE_STATE.Landing);
        m_InGameProc.m_LureObject.RenderEnable(true);
        StartCoroutine(CameraLensEffect());

        // The real-time start lets UpdateLifting end within 5 real seconds, even while slow motion
        // shrinks deltaTime.
        m_fBeginLiftingTime = Time.realtimeSinceStartup;
        SetFishState(FISH_STATE.Lifting);        
    }

    protected virtual void UpdateLifting()
    {
        m_fAccumTime += Time.deltaTime;

        // Ends after m_fLiftTime game seconds or 5 real seconds. Time.timeScale is eased toward 0
        // below, so deltaTime shrinks and the game-time test alone might never pass.
        if (m_fAccumTime > m_fLiftTime || Time.realtimeSinceStartup - m_fBeginLiftingTime > 5.0f)
        {
            SetAniSpeed(1.0f);
            Time.timeScale = 1.0f;

            // Boss, special and named catches end the lens effect started by CameraLensEffect.
            if (TargetFishInfo.m_bBossHit || TargetFishInfo.m_bSpecialHit || InGameInfo.IsNamedMode)
                m_InGameProc.m_LensEffectObject.SetLensEffState(LENS_EFF_STATE.EndLensEffect);

            m_InGameProc.SetWhiteOutState(WHITE_OUT_STATE.StartWhiteOut);
            SetFishState(FISH_STATE.WhiteOut);
            m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.FlashBang);
        }
        else
        {
            // slow-motion effect
            m_fTimeScale = MathUtil.SimpleFeedbackFloat(m_fTimeScale, 0f, FishDefData.fLiftTimeSpeed, Time.deltaTime);
            // Slow motion: the time scale eases toward 0 while the fish eases toward the lift
            // target and the clip slows toward a stop. Meanwhile z drifts outward by m_fLiftAddZ
            // per second and the fish rolls 30° per second.
            Time.timeScale = m_fTimeScale;

            m_tmFish.position = MathUtil.SimpleFeedback(m_tmFish.position, m_vLiftingTarget, m_fLiftSpeed, Time.deltaTime);
            m_fLiftCurrAniSpeed = MathUtil.SimpleFeedbackFloat(m_fLiftCurrAniSpeed, 0f, m_fLiftAniSpeed, Time.deltaTime);
            SetAniSpeed(m_fLiftCurrAniSpeed);

            Vector3 vFishPos = m_tmFish.position;
            vFishPos.z += Time.deltaTime * m_fLiftAddZ;
            m_tmFish.position = vFishPos;

            m_tmFish.Rotate(0f, 0f, Time.deltaTime * 30f);
        }
    }

    protected virtual IEnumerator CameraLensEffect()
    {
        // WaitForSeconds counts scaled time, so while Lifting slows time these waits last longer
        // in real time.
        yield return new WaitForSeconds(0.03f);
        if (TargetFishInfo.m_bBossHit || TargetFishInfo.m_bSpecialHit || InGameInfo.IsNamedMode)
            m_InGameProc.ActiveMotionBlur(true);

        yield return new WaitForSeconds(1.0f);
        // The lens effect also starts for hidden hits, which get no motion blur.
        if (TargetFishInfo.m_bBossHit || TargetFishInfo.m_bHiddenHit || TargetFishInfo.m_bSpecialHit || InGameInfo.IsNamedMode)
            m_InGameProc.m_LensEffectObject.SetLensEffState(LENS_EFF_STATE.StartLensEffect);
    }

    protected virtual void UpdateWhiteOut()
    {
        // Keeps the lure and line end on the mouth while the white-out plays; the state is left
        // unchanged.
        m_InGameProc.m_LureObject.SetLurePosition(m_tmLureDummy.position);
        m_InGameProc.m_FishLineObject.SetEndPointPosition(m_tmLureDummy.position);
    }

    protected void SetLandingFishPosition()
    {
        Vector3 vPos = Vector3.zero;
        // Lengths from 0.3 to 1.5 interpolate between the two landing mouth points, so a length of
        // 0.9 gives the midpoint.
        float scale = TargetFishInfo.m_fFishLength;

        if (scale <= 0.3f)
        {
            vPos = FishDefData.vLandMouthPosMin;
        }
        else if (scale >= 1.5f)
        {
            vPos = FishDefData.vLandMouthPosMax;
        }
        else
        {
            vPos = FishDefData.vLandMouthPosMin + (FishDefData.vLandMouthPosMax - FishDefData.vLandMouthPosMin) * ((scale - 0.3f) / (1.5f - 0.3f));
        }

        // Subtracting the mouth offset puts the mouth on vPos, but x is taken from vPos directly.
        Vector3 vHangingPos = vPos - m_vMouthOffset;
        vHangingPos.x = vPos.x;

        m_tmFish.position = vHangingPos;
    }

    protected virtual void UpdateHanging()
    {
        // One-frame setup for the hanging catch: normal time, reset timers, the landing pose, and
        // the start values of the touch wobble.
        Time.timeScale = 1.0f;

        m_bRotCCW = false;
        m_fTouchTime = 0f;
        m_fAccumTime = 0f;
        m_fAccumRotTime = 0f;

        SetLandingFishPosition();

        // touch movement
        m_vTouchAngle.x = 0 < Random.Range(0, 2) ? 0f : 180f;
        // A starting z angle of 270 gives sin = -1, so the z wobble term (sin + 1) × amplitude
        // begins at 0. x starts at 0° or 180° at random.
        m_vTouchAngle.z = 270f;
        m_vTouchStartPos = m_tmFish.position;

        m_vTouchEndPos.x = m_tmFish.position.x + 0.05f;
        m_vTouchEndPos.z = m_tmFish.position.z + 0.15f;

        ResetTouchFish();

        // calculate first touch
        m_fTouchTime = 0f;
        // Arms the vibration for the first touch.
        m_bFishTouchVib = true;

		UnityUtil.SetLayerRecursively(m_tmFish, UnityLayer.Second_Object);

        if (!UserInfo.LowPerformanceDevice)
            m_InGameProc.ActiveDOF(true);
        else
            m_InGameProc.ActiveDOF(false);

        // The camera goes to Ready only for fish shorter than 5.
        if (TargetFishInfo.m_fFishLength < 5.0f)
        {
            m_InGameProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.Ready);
        }
        m_InGameProc.m_FishLineObject.RenderLine(true);
        m_InGameProc.ActiveMotionBlur(false);
        m_InGameProc.ChangeSkillState(SKILL_STATE.Reward);
        m_InGameProc.ActiveWaterRipple(true, "LandingWaterDrop");
        SetFishState(FISH_STATE.PostHanging);
    }

    protected virtual void SetLandingLineEndPos()
    {
        Vector3 vPos = Vector3.zero;
        vPos.x = m_tmLureDummy.position.x + 0.075f;
        vPos.y = 5f;
        vPos.z = m_tmLureDummy.position.z;

        m_InGameProc.m_FishLineObject.SetFishLandingPoint(vPos);
    }

    protected virtual void UpdatePostHanging()
    {
        // Frozen while more than one popup is stacked or the update flag is off.
        if (PopupCameraManager.StackSize > 1 || !m_bUpdatePostHanging)
            return;

        m_fAccumTime += Time.deltaTime;
        m_fAccumRotTime += Time.deltaTime;
        StrugglingAfterLanding();

        // Every 3 s there is a 50% chance to reverse the idle spin.
        if (m_fAccumRotTime > 3.0f)
        {
            m_fAccumRotTime = 0f;

            // To make fish's rotation differently
            int nChance = Random.Range(0, 10);
            if (nChance < 5)
                m_bRotCCW = m_bRotCCW ? false : true;
        }

        UpdateFishRotation();

        // Without touches the fish spins 30° per second around world up. m_fTouchDeltaX is zero
        // then, so the (1 + m_fTouchDeltaX) factor is 1.
        if (Input.touchCount == 0)
        {
            if (m_bRotCCW)
                m_tmFish.Rotate(0f, Time.deltaTime * -30f * (1f + m_fTouchDeltaX), 0f, Space.World);
            else
                m_tmFish.Rotate(0f, Time.deltaTime * 30f * (1f + m_fTouchDeltaX), 0f, Space.World);
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

                // A touch hits when the ray through the finger passes within half the fish length
                // of its position. A hit restarts the wobble, re-arms vibration only if more than
                // 1.5 s have passed, and plays the struggle clip at double speed.
                if (MathUtil.IsCollideLineSphere(ray.origin, ray.direction, m_tmFish.position, TargetFishInfo.m_fFishLength * 0.5f))
                {
                    ResetTouchFish();
                    m_bFishTouch = true;

                    if (m_fTouchTime > 1.5f)
                    {
                        m_fTouchTime = 0f;
                        m_bFishTouchVib = true;
                    }

                    m_vPrevDragPos = Input.GetTouch(0).position;
                    m_fTouchOldDeltaX = Input.GetTouch(0).position.x;

                    if (string.Compare("Ie_2001_01", TargetFishInfo.currentFish.m_strID, true) == 0)
                        StopAnimation();
                    else
                    {
                        m_eAniType = FISH_ANI_TYPE.Struggling;
                        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]].speed = 2f;
                        m_objAniFish.GetComponent<Animation>().CrossFade(FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]);
                    }

                    m_InGameProc.ActiveWaterRipple(true, "LandingWaterDrop");
                    m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.TouchFish);
                }
            }
        }

        // m_fTouchTime counts time since the last vibration or arming, and decides when a new
        // touch may vibrate again.
        m_fTouchTime += Time.deltaTime;

        if (m_bFishTouch)
            UpdateTouch();

        SetLandingLineEndPos();
    }

    protected void ResetTouchFish()
    {
        // Wobble amplitudes start at 0.05 in x and 0.15 in z.
        m_bFishTouch = false;
        m_vTouchAmp = Vector3.zero;
        m_vTouchAmp.x = 0.05f;
        m_vTouchAmp.z = 0.15f;

        // touch한 상태에서 계속 방향이 붙어있어서 추가 (24.11.14)
        m_vTouchAngle.z %= 360f;
        // An angle in (90, 270) is mirrored to 180 − angle, which keeps its sine: 200° becomes
        // −20°, both with sine −0.342. The fish keeps its z offset but continues on the rising
        // part of the wave.
        if (m_vTouchAngle.z > 90f && m_vTouchAngle.z < 270f)
        {
            m_vTouchAngle.z = 180f - m_vTouchAngle.z;
        }
    }

    protected virtual void UpdateTouch()
    {
        bool bAmpX_Zero, bAmpZ_Zero;
        bAmpX_Zero = bAmpZ_Zero = false;

        Vector3 vFishPos = m_tmFish.position;

        // Amplitudes shrink at 0.01 and 0.03 per second, so both reach zero after 5 s and the
        // wobble stops.
        m_vTouchAmp.x -= Time.deltaTime * 0.01f;
        m_vTouchAmp.z -= Time.deltaTime * 0.03f;

        if (m_vTouchAmp.x < 0f)
        {
            bAmpX_Zero = true;
            m_vTouchAmp.x = 0f;
        }

        if (m_vTouchAmp.z < 0f)
        {
            bAmpZ_Zero = true;
            m_vTouchAmp.z = 0f;
        }

        m_vTouchAngle.x += Time.deltaTime * 190f;
        m_vTouchAngle.z += Time.deltaTime * 160f;

        // x swings around the start point at 190° per second. z moves only outward, between 0 and
        // twice its amplitude, at 160° per second.
        vFishPos.x = m_vTouchStartPos.x + Mathf.Sin(Mathf.Deg2Rad * m_vTouchAngle.x) * m_vTouchAmp.x;
        vFishPos.z = m_vTouchStartPos.z + (Mathf.Sin(Mathf.Deg2Rad * m_vTouchAngle.z) + 1) * m_vTouchAmp.z;

        m_tmFish.position = vFishPos;

        // When both amplitudes are zero, the touch ends and the angles return to their start
        // values.
        if (bAmpX_Zero && bAmpZ_Zero)
        {
            m_bFishTouch = false;
            m_vTouchAngle.x = 0 < Random.Range(0, 2) ? 0f : 180f;
            m_vTouchAngle.z = 270f;
        }

        // One 0.2 s vibration per arming, only with the vibration option on; m_fTouchTime restarts
        // from it.
        if (m_bFishTouchVib && OptionInfo.bDeviceVib)
        {
            VibrationSingleton.Instance.Vibe(200); // For 0.2sec
            m_fTouchTime = 0f;
            m_bFishTouchVib = false;
        }
    }

    protected virtual void UpdateFishRotation()
    {
        if (Input.touchCount > 0)
        {
            // Finger movement this frame rolls the fish by deltaX × −45 × deltaTime degrees, since
            // Lerp from zero with t = deltaTime scales the target.
            m_fTouchDeltaX = Input.touches[0].deltaPosition.x;
            m_fTouchOldDeltaX = Input.touches[0].deltaPosition.x;

            m_tmFish.Rotate(Vector3.Lerp(Vector3.zero, new Vector3(0f, 0f, m_fTouchDeltaX * -45f), Time.deltaTime));
        }
        else
        {
            m_fTouchDeltaX = 0f;
            m_fTouchOldDeltaX = 0f;
        }

        // The stored delta then decays by a factor of (1 − deltaTime) per frame.
        m_fTouchDeltaX = Vector3.Lerp(new Vector3(0f, 0f, m_fTouchDeltaX), Vector3.zero, Time.deltaTime * 1f).z;
        m_fTouchOldDeltaX = m_fTouchDeltaX;
    }

    private void UpdateLineBreaking()
    {
        // One-frame reaction to a broken line: it shows the popup, records the run time, stops the
        // jump timer and particles, then enters Teasing.
        ShowLandingFailCamera();
        TargetFishInfo.m_fRunTime = Time.time - TargetFishInfo.m_fHookingTime;

        StopCoroutine("TimeToJump");
        m_InGameProc.m_JumpParticleSys.Stop();
        m_InGameProc.m_SplashParticleSys.Stop();
        SetFishState(FISH_STATE.Teasing);
    }

    private void UpdateNamedPreLineBreaking()
    {
        // First frame only: stops the jump timer and marks the clip as Struggling, so
        // UpdateParticle keeps the splash at the named offset. The flag is cleared in Idle.
        if (!m_bNamedFailProcess)
        {
            m_bNamedFailProcess = true;

            StopCoroutine("TimeToJump");

            m_eAniType = FISH_ANI_TYPE.Struggling;
        }

        UpdateParticle();
    }

    private void ShowTutorialLandingFail()
    {
    }

    private void ShowLandingFailCamera()
    {
        if (D.L)
            Debug.Log("ShowLandingFailCamera");

        // Acts only when the popup exists. The right panels are dismissed first; Hide returns the
        // skill state to Ready, and SkipWithNoRetry hides the popup.
        if (PopupSkillLandingFailCamera.Instance != null)
        {
            m_InGameProc.m_FightingMessage.DismissAllPanel(); // Retry버튼 다시 활성화 하기 위해서 //우측 패널 Dismiss
            PopupSkillLandingFailCamera.Instance.Show(evt =>
            {
                if (evt == LandingFailEvent.Hide)
                {
                    m_InGameProc.ChangeSkillState(SKILL_STATE.Ready);
                }
                else if (evt == LandingFailEvent.SkipWithNoRetry)
                {
                    PopupSkillLandingFailCamera.Instance.Hide();
                }
            });
        }
    }

    private void SetNormalTeasing()
    {
        // Follow-up teasing jumps keep their x and pick a rough or soft chase speed at random.
        float fVSpeed = Random.Range(0, 2) == 0 ? InGameData.fChaseRoughVSpeed : InGameData.fChaseSoftVSpeed;
        m_InGameProc.m_MainCamObject.SetChasingVSpeed(fVSpeed);

        PlayAnimation(FISH_ANI_TYPE.Jump);
    }

    private void SetZoomInTeasing()
    {
        // The first teasing jump is centered at x 0 and plays the camera zoom.
        m_vFishPos.x = 0;
        PlayAnimation(FISH_ANI_TYPE.Jump);
        m_InGameProc.m_MainCamObject.PlayZoomInOut();
    }

    private void UpdateTeasing()
    {
        // While a Splash clip plays, the stored position follows the mouth and the handler waits.
        if (m_objAniFish.GetComponent<Animation>().IsPlaying(FishAni.strAni[(int)FISH_ANI_TYPE.Splash]))
        {
            m_vFishPos = m_tmLureDummy.position;
            return;
        }

        // With a zoom-in chance under 1 there is no teasing. Unless this is a retry, the skill
        // state returns to Ready after a delay, and the fish goes Idle.
        if (TargetFishInfo.m_iZoomInJumpChance < 1f)
        {
            if (InGameInfo.IsRetry() == false)
                StartCoroutine("AfterLineBreake", 3.5f);

            m_tmFish.position = Vector3.zero;
            SetFishState(FISH_STATE.Idle);
            return;
        }

        // A jump still flagged from before the break goes straight to TeasingPostJump with a
        // camera shake, because StopCoroutine does not clear m_bJump.
        if (TargetFishInfo.m_bJump)
        {
            m_InGameProc.m_MainCamObject.SetCameraShaking(true);
            SetFishState(FISH_STATE.TeasingPostJump);
            return;
        }

        // Starts the teasing sequence with the jump count at 0.
        m_iJumpCnt = 0;
        TargetFishInfo.m_bJump = true;
        SetZoomInTeasing();
        SetAniSpeed(1f);
        SetFishState(FISH_STATE.TeasingPreJump);
    }

    private void UpdateTeasingRecursive()
    {
        if (m_objAniFish.GetComponent<Animation>().IsPlaying(FishAni.strAni[(int)FISH_ANI_TYPE.Splash]))
        {
            m_vFishPos = m_tmLureDummy.position;
            return;
        }

        // Beyond ±3.9 the direction turns back toward the center before the next jump.
        if (m_vFishPos.x > 3.9f)
        {
            TargetFishInfo.m_bMoveRight = false;
        }
        else if (m_vFishPos.x < -3.9f)
        {
            TargetFishInfo.m_bMoveRight = true;
        }

        SetNormalTeasing();
        TargetFishInfo.m_bJump = true;
        SetFishState(FISH_STATE.TeasingPreJump);
    }

    private void UpdateTeasingPreJump()
    {
        m_vFishPos = m_tmLureDummy.position;

        if (m_animationFish != null)
            m_animationFish.cullingType = AnimationCullingType.AlwaysAnimate;

        // Same take-off test as UpdatePreJumping, but the line end is not moved.
        if (m_tmLureDummy.position.y > InGameData.fUnderWaterDepth * TargetFishInfo.m_fJumpHeightScale)
        {
            m_bAniStart = true;
            m_bAniEnd = false;

            switch (m_eAniType)
            {
                case FISH_ANI_TYPE.Jump:
                    m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.FishJump);
                    break;
                case FISH_ANI_TYPE.Splash:
                    m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.FishSplash);
                    break;
            }

            SetFishState(FISH_STATE.TeasingJump);
        }

        // Named mode eases time toward 0.7 before take-off and holds it at 0.7 once the jump has
        // started this frame.
        if (InGameInfo.IsNamedMode)
        {
            Time.timeScale = MathUtil.SimpleFeedbackFloat(Time.timeScale, 0.7f, 1f, Time.deltaTime);
            // while teasing jump slow motion
            if (m_eFishState == FISH_STATE.TeasingJump)
                Time.timeScale = 0.7f;
        }
    }

    private void UpdateTeasingJump()
    {
        m_vFishPos = m_tmLureDummy.position;

        bool bPlayAnim = false;
        switch (m_eAniType)
        {
            case FISH_ANI_TYPE.Jump:
                {
                    if (m_tmLureDummy.position.y < InGameData.fUnderWaterDepth * TargetFishInfo.m_fJumpHeightScale)
                    {
                        bPlayAnim = true;
                        m_InGameProc.m_MainCamObject.SetCameraShaking(true);
                        m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.FishDive);

                        // Also vibrates for 0.8 s when the fish dives back in.
                        VibrationSingleton.Instance.Vibe(800); // For 0.8sec
                    }
                }
                break;
            case FISH_ANI_TYPE.Splash:
                {
                    float fAniPointTime = m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Splash]].time;
                    if (fAniPointTime > m_fSplashTotTime - 0.18f || m_tmLureDummy.position.y < InGameData.fSplashJumpDepth)
                    {
                        bPlayAnim = true;
                        m_InGameProc.StopEffectSound(INGAME_EFFECT_SOUND.FishSplash);
                        m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.FishDive);
                    }
                }
                break;
        }

        if (bPlayAnim)
        {
            m_bAniEnd = true;
            SetFishState(FISH_STATE.TeasingPostJump);

            // After the dive the fish is pushed 3 farther out, capped at 10.5: z 6 becomes 9, and
            // z 9 becomes 10.5.
            if (m_vFishPos.z < 10.5f)
            {
                m_vFishPos.z += 3f;
            }

            // burst prevention
            if (m_vFishPos.z > 10.5f)
            {
                m_vFishPos.z = 10.5f;
            }
        }

        UpdateParticle();
    }

    private void UpdateTeasingPostJump()
    {
        CorrectFishHeight();

        if (InGameInfo.IsNamedMode)
        {
            // Named mode eases time back toward 1 at rate 10 while the fish settles.
            Time.timeScale = MathUtil.SimpleFeedbackFloat(Time.timeScale, 1f, 10f, Time.deltaTime);
        }

        // Waits only for the Splash clip, not for every clip as UpdatePostJumping does.
        if (m_objAniFish.GetComponent<Animation>().IsPlaying(FishAni.strAni[(int)FISH_ANI_TYPE.Splash]))
            return;

        TargetFishInfo.m_bJump = false;

        m_objAniFish.GetComponent<Animation>().Play(FishAni.strAni[(int)FISH_ANI_TYPE.Swim]);

        // Retries and named mode flee after one teasing jump. Otherwise the count allows three
        // jumps, and the third ends in Idle with the return to Ready scheduled after 1.5 s.
        if (InGameInfo.IsRetry())
        {
            SetFishState(FISH_STATE.Flee);
        }
        else
        {
            if (InGameInfo.IsNamedMode)
            {
                SetFishState(FISH_STATE.Flee);
                Time.timeScale = 1.0f;
            }
            else
            {
                m_iJumpCnt++;

                if (m_iJumpCnt > 2)
                {
                    SetFishState(FISH_STATE.Idle);
                    StartCoroutine("AfterLineBreake", 1.5f);
                }
                else
                    SetFishState(FISH_STATE.TeasingRecursive);
            }
        }
    }

    private IEnumerator AfterLineBreake(float fWaitTime)
    {
        // Started by name. It hides the landing-fail popup, waits one more second and returns the
        // skill state to Ready.
        yield return new WaitForSeconds(fWaitTime);

        if (PopupLandingFailCamera.Instance != null)
        {
            PopupLandingFailCamera.Instance.Hide();
        }

        yield return new WaitForSeconds(1f);

        m_InGameProc.ChangeSkillState(SKILL_STATE.Ready);
    }

    private void UpdateRetry()
    {
        // Waits for a Splash clip to finish, then plays the closing effect of the last clip.
        if (m_objAniFish.GetComponent<Animation>().IsPlaying(FishAni.strAni[(int)FISH_ANI_TYPE.Splash]))
            return;

        switch (m_eAniType)
        {
            case FISH_ANI_TYPE.Jump:
                Vector3 vWaterPos = m_tmLureDummy.position;
                vWaterPos.y = 0f;
                m_tmJumpParticle.position = vWaterPos;
                m_InGameProc.m_JumpParticleSys.startSize = GetParticleSize();
                m_InGameProc.m_JumpParticleSys.Play();
                break;

            case FISH_ANI_TYPE.Splash:
                m_InGameProc.StopEffectSound(INGAME_EFFECT_SOUND.FishSplash);
                m_InGameProc.m_SplashParticleSys.Stop();
                break;

            default:
                break;
        }

        StopFishJump();

        //Ready에서 length를 지우므로 한번만 들어가게 바꿈.
        if (m_tmFish)
        {
            // SetFightingFishInfo resets current HP to full, so RecalcRetryCurrentHP must follow
            // it to apply the retry loss.
            SetFightingFishInfo();
        }

        RecalcRetryCurrentHP();
        SetFishState(FISH_STATE.Idle);
    }

    private void UpdateGiveUp()
    {
        StopParticle();
        SetFishState(FISH_STATE.Idle);

        m_InGameProc.ChangeSkillState(SKILL_STATE.Ready);
    }

    private void UpdateFlee()
    {
		// The fish moves to the underwater layer and starts on the side it came from: a fish
		// moving right starts at negative x. Longer fish start farther out in x and z and swim
		// faster; for example, length 0.8 gives x ∓3.5, z 0.7 and speed 3.
		UnityUtil.SetLayerRecursively(m_tmFish, UnityLayer.UnderWater);
		PlayAnimation(FISH_ANI_TYPE.Swim, WrapMode.Loop);

        Vector3 vPos = Vector3.zero;

        if( TargetFishInfo.m_fFishLength < 0.5f)
        {
            if (TargetFishInfo.m_bMoveRight)
                vPos.x = -3f;
            else
                vPos.x = 3f;
            vPos.z = 0.5f;
            m_fFleeSpeed = 1.7f;
        }
        else if (TargetFishInfo.m_fFishLength < 1.0f)
        {
            if (TargetFishInfo.m_bMoveRight)
                vPos.x = -3.5f;
            else
                vPos.x = 3.5f;
            vPos.z = 0.7f;
            m_fFleeSpeed = 3f;
        }
        else if (TargetFishInfo.m_fFishLength < 1.5f)
        {
            if (TargetFishInfo.m_bMoveRight)
                vPos.x = -4f;
            else
                vPos.x = 4f;
            vPos.z = 0.9f;
            m_fFleeSpeed = 4f;
        }
        else
        {
            if (TargetFishInfo.m_bMoveRight)
                vPos.x = -5f;
            else
                vPos.x = 5f;
            vPos.z = 1.1f;
            m_fFleeSpeed = 4.7f;
        }

        m_tmFish.position = vPos;
        // The struggle timer starts at 0 with a wait of 0, so the first struggle comes as soon as
        // the fish passes a random point within ±0.7.
        m_bStruggle = true;
        m_fRandomTime = 0;
        m_fStruggleTime = 0;
        m_fStrugglePos = Random.Range(-0.7f, 0.7f);
        SetFishState(FISH_STATE.PostFlee);
    }

    private void UpdatePostFlee()
    {
        // Swims across at m_fFleeSpeed, with −m_fStrugglePos as the mirrored threshold when moving
        // left. The state never changes here.
        Vector3 vPos = m_tmFish.position;

        if (TargetFishInfo.m_bMoveRight)
        {
            vPos.x += Time.deltaTime * m_fFleeSpeed;

            if (vPos.x > m_fStrugglePos)
            {
                UnderWaterAnimation();
            }
        }
        else
        {
            vPos.x -= Time.deltaTime * m_fFleeSpeed;

            if (vPos.x < -m_fStrugglePos)
            {
                UnderWaterAnimation();
            }
        }

        m_tmFish.position = vPos;
    }

    private void UnderWaterAnimation()
    {
        // Alternates a single struggle clip with looped swimming; after a struggle ends, swimming
        // runs 1–1.7 s before the next one.
        m_fStruggleTime += Time.deltaTime;

        if (m_fStruggleTime < m_fRandomTime)
            return;
        if (m_bStruggle)
        {
            m_bStruggle = false;
            m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]].wrapMode = WrapMode.Once;
            m_objAniFish.GetComponent<Animation>().CrossFade(FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]);
        }
        else
        {
            if (m_objAniFish.GetComponent<Animation>().IsPlaying(FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]))
                return;
            m_bStruggle = true;
            m_fRandomTime = Random.Range(1f, 1.7f);
            m_fStruggleTime = 0;
            m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]].wrapMode = WrapMode.Loop;
            m_objAniFish.GetComponent<Animation>().CrossFade(FishAni.strAni[(int)FISH_ANI_TYPE.Swim]);
        }
    }

    public void SetFightingCycleState(FIGHTING_CYCLE_STATE eState)
    {
        // A groggy cycle is sticky: requests made during it are dropped, and the rod's jerking
        // values reset instead. UpdateReady writes the field directly and so does leave it.
        if (TargetFishInfo.m_eCycleState == FIGHTING_CYCLE_STATE.GroggyCycle)
        {
            m_InGameProc.m_RodObject.ResetJerkingVariable();
            return;
        }

        TargetFishInfo.m_eCycleState = eState;
    }

    /// <summary>
    /// 낚시 사이클을 점차 늘려감
    /// </summary> 
    private void SetFightingStepCycle()
    {
        // Weighted pick from the fish's percentages: with pattern values 30 and 50, rolls 0–29
        // give step 1, 30–79 give step 2 and 80–99 give step 3.
        int nPattern = Random.Range(0, 100);

        FishData fFishData = TargetFishInfo.currentFish;

        if (nPattern < fFishData.m_iFightingPattern1)
        {
            SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting1StepCycle);
            return;
        }

        nPattern -= fFishData.m_iFightingPattern1;
        if (nPattern < fFishData.m_iFightingPattern2)
        {
            SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting2StepCycle);
            return;
        }

        SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting3StepCycle);
    }

    /// <summary>
    /// 낚시 사이클을 점차 늘려감
    /// </summary> 
    private void SetTutFightingStepCycle()
    {
        SetFightingStepCycle();
    }

    /// <summary>
    /// 낚시 사이클을 점차 늘려감
    /// </summary> 
    private void SetFighting_2_3_StepCycle()
    {
        FishData fFishData = TargetFishInfo.currentFish;

        // Step 1 is excluded by rolling only over the remaining percent. With 30 and 50 the roll
        // is 0–69, so step 2 has 50 chances in 70 and step 3 the rest.
        int nPattern = Random.Range(0, (100 - fFishData.m_iFightingPattern1));

        if (nPattern < fFishData.m_iFightingPattern2)
        {
            SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting2StepCycle);
            return;
        }

        SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting3StepCycle);
    }

    /// <summary>
    /// 특정 사이클 지정
    /// </summary>
    private void SetFightingStepCycle(FIGHTING_CYCLE_STATE eCycle)
    {
        SetFightingCycleState(eCycle);
    }

    /// <summary>
    /// 무리한 진행으로인한 사이클
    /// </summary>
    private void UpdateFighting1StepCycle()
    {
        // The cycle timer wraps every m_fStamina seconds, and each wrap drops back to step 1.
        m_fCycleTime += Time.deltaTime;

        if (m_fCycleTime > TargetFishInfo.m_fStamina)   // fishData.m_fStamina
        {
            m_fCycleTime = 0f;
            TargetFishInfo.m_bFightingTime = false;
            SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting1StepCycle);
            return;
        }

        // The threshold is stamina × (1 − current HP / HP). Full HP gives 0, so the step cycle is
        // re-rolled at the start of each wrap; at 25% HP with stamina 20 the re-roll waits 15 s.
        // m_bFightingTime limits it to one re-roll per wrap.
        float fHPPercentage = TargetFishInfo.m_fStamina - (TargetFishInfo.m_fCurrHP / TargetFishInfo.m_fHP) * TargetFishInfo.m_fStamina;

        if (m_fCycleTime > fHPPercentage)
        {
            if (TargetFishInfo.m_bFightingTime == true)
                return;

            SetFightingStepCycle();
            TargetFishInfo.m_bFightingTime = true;
        }
    }

    private void UpdateFighting2StepCycle()
    {
        // The three step cycles share the same timing and differ only in the stored enum value.
        UpdateFighting1StepCycle();
    }

    private void UpdateFighting3StepCycle()
    {
        UpdateFighting1StepCycle();
    }

    private void UpdateGroggyCycle()
    {
        // time update in rodobject
    }

    private void UpdateTempGroggyCycle()
    {
    }

    private void UpdateStunCycle()
    {
        // A stun lasts one frame of cycle dispatch and then becomes a temporary groggy cycle.
        SetFightingCycleState(FIGHTING_CYCLE_STATE.TempGroggyCycle);
    }

    private void UpdateJerkingFail1Cycle()
    {
        if (SkillInfo.GetCurrSkillType() == SKILL_TYPE.Training)
        {
            // The fish runs out at m_fJerkingFail_1_RunAwayDist / 1.5 per second, so over the 1.5
            // s of FishJerkFailDurationTime it gains about the whole distance.
            TargetFishInfo.m_fVirtualDist += Time.deltaTime * TargetFishInfo.currentFish.m_fJerkingFail_1_RunAwayDist / 1.5f;
        }
        else
        {
            TargetFishInfo.m_fVirtualDist += Time.deltaTime * TargetFishInfo.currentFish.m_fJerkingFail_1_RunAwayDist / 1.5f;
        }
    }

    private void UpdateJerkingFail2Cycle()
    {
        if (SkillInfo.GetCurrSkillType() == SKILL_TYPE.Training)
        {
            // Same growth, using the second fail distance.
            TargetFishInfo.m_fVirtualDist += Time.deltaTime * TargetFishInfo.currentFish.m_fJerkingFail_2_RunAwayDist / 1.5f;
        }
        else
        {
            TargetFishInfo.m_fVirtualDist += Time.deltaTime * TargetFishInfo.currentFish.m_fJerkingFail_2_RunAwayDist / 1.5f;
        }
    }

    private void UpdateRunAwayCycle()
    {
    }

    private void UpdateDirectionalJumpCycle()
    {
        // if current cycle is FIGHTING_CYCLE_STATE.GroggyCycle, skip ok process 
        if (TargetFishInfo.m_eCycleState == FIGHTING_CYCLE_STATE.GroggyCycle)
        {
            if (D.L)
                Debug.LogError("Skip");

            TargetFishInfo.m_eCycleState = FIGHTING_CYCLE_STATE.GroggyCycle;
            return;
        }

        if (SkillInfo.GetCurrSkillType() == SKILL_TYPE.Training)
        {
            // Training pins the virtual distance to the run-away target each frame.
            TargetFishInfo.m_fVirtualDist = TargetFishInfo.m_fRunAwayCurrDist;
        }

        // Inside the jerk window only success acts, starting the groggy timer and a temporary
        // groggy cycle. Once the window has closed without success, a fail outcome is rolled.
        if (InGameInfo.m_bRodJerkTime == true)
        {
            if (InGameInfo.m_bRodJerkSuccess == true)
            {
                StartCoroutine(FishJerkOkGroggyDurationTime());
                SetFightingCycleState(FIGHTING_CYCLE_STATE.TempGroggyCycle);
            }
        }
        else if (InGameInfo.m_bRodJerkSuccess == false)
        {
            // The fail outcome comes from the fish's ratios. With ratios 40 and 30, rolls below 40
            // go to JerkingFail1Cycle, 40 to 70 go to JerkingFail2Cycle, and the rest go to a
            // random step cycle.
            float fNext = Random.Range(0f, 100f);
            float fPercent1 = TargetFishInfo.currentFish.m_fJerkingFail_1_Ratio;
            float fPercent2 = TargetFishInfo.currentFish.m_fJerkingFail_2_Ratio;

            if (fNext < fPercent1)
            {
                SetFightingCycleState(FIGHTING_CYCLE_STATE.JerkingFail1Cycle);
            }
            else if (fNext < fPercent1 + fPercent2)
            {
                SetFightingCycleState(FIGHTING_CYCLE_STATE.JerkingFail2Cycle);
            }
            else
            {
                SetRandomFightingCycle();
            }

            StartCoroutine(FishJerkFailDurationTime());
        }
    }

    private IEnumerator FishJerkOkGroggyDurationTime()
    {
        if (SkillInfo.GetCurrSkillType() == SKILL_TYPE.Training)
        {
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
        }

        // After 1.5 s of scaled time, the jerk state and effects reset and Training reports
        // success. A random step cycle follows unless the tension stun is active.
        m_InGameProc.m_RodObject.ResetJerkingVariable();
        m_InGameProc.m_InGameFishingInfo.SetLineDistEffect(LINE_DIST_EFFECT.End);
        m_InGameProc.m_uiInGamePanel.ActiveReelBoostEffect(false);

        if (SkillInfo.GetCurrSkillType() == SKILL_TYPE.Training)
            SkillInfo.EndYankingPracticeSuccess();

        if (!m_InGameProc.m_InGameTension.IsStunActive)
            SetRandomFightingCycle();
        else if (D.L)
            Debug.Log("FishJerkOkGroggyDurationTime. Skip");
    }

    private IEnumerator FishJerkFailDurationTime()
    {
        if (SkillInfo.GetCurrSkillType() == SKILL_TYPE.Training)
        {
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
        }

        // SkillType에 구분
        if (SkillInfo.GetCurrSkillType() == SKILL_TYPE.Training)
            SkillInfo.EndYankingPracticeFail();

        // jerking이 실패했을때만..
        switch (TargetFishInfo.m_eCycleState)
        {
            // A cycle changed during the wait, such as a groggy cycle, is kept; only a
            // still-running jerk-fail cycle is replaced.
            case FIGHTING_CYCLE_STATE.JerkingFail1Cycle:
            case FIGHTING_CYCLE_STATE.JerkingFail2Cycle:
                SetRandomFightingCycle();
                break;

            default:
                break;
        }

        m_InGameProc.m_uiInGamePanel.ActiveReelBoostEffect(false);
    }

    public void SetRandomFightingCycle()
    {
        // Integer range 0–2, so each step cycle has a one-in-three chance.
        int nRandInt = Random.Range(0, 3);

        switch (nRandInt)
        {
            case 0:
                SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting1StepCycle);
                break;
            case 1:
                SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting2StepCycle);
                break;
            default:
                SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting3StepCycle);
                break;
        }
    }

    private void TestLiftingValue()
    {
    }
}
