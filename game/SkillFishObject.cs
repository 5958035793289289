/*
 * Runs one hooked fish in the skill minigame as a frame-driven state machine. Start fills two
 * delegate tables, and Update calls the handler indexed by the current FISH_STATE, then the one
 * indexed by TargetFishInfo.m_eCycleState. SetFightingFishInfo turns the fish's length and
 * FishData into HP, power, run-away distance, time and speed, and jump chances, all shared through
 * TargetFishInfo. The movement helpers steer m_vFishPos between x -3.9 and 3.9, and timed or
 * zone-triggered jumps switch the state to PreJumping. Init must have run its frames before the
 * animation, particle and lure-dummy helpers are used.
 */
using System.Collections;
using UnityEngine;

public partial class SkillFishObject : MonoBehaviour
{
    // Before this jump, mouth should already be touched the surface of water
    private int m_iJumpCnt;

    // regular accumulation time
    protected float m_fAccumTime; 

    // rot accumulation time
    protected float m_fAccumRotTime;

    // total time of FISH_ANI_TYPE.Splash
    protected float m_fSplashTotTime;

    // initial state : FISH_STATE.Hanging
    private float m_fFightingStartTime;

    // current counter-clock wise flag
    protected bool m_bRotCCW;

    // animation played only 1 time
    protected bool m_bAniStart;

    // animation played only 1 time
    protected bool m_bAniEnd;

    // struggle flag for under water animation
    private bool m_bStruggle;

    // counter candidate time for under watr struggling
    private float m_fRandomTime;

    // counter candidate position for under watr struggling
    private float m_fStrugglePos;

    // accumulative struggle time
    private float m_fStruggleTime;

    // fish flee speed after loss
    private float m_fFleeSpeed;

    // current touch position
    protected float m_fTouchDeltaX;

    // old touch position
    protected float m_fTouchOldDeltaX;

    // have to vitrate first time of landing success
    protected bool m_bFishTouchVib;

    // normal pull fail process flag
    protected bool m_bNamedFailProcess;

    // total time to changing vibration mode
    protected float m_fTouchTime;

    // local variable for touch fish movement
    private Vector3 m_vTouchAmp;

    // local variable for touch fish movement
    protected Vector3 m_vTouchAngle;

    // local variable for touch fish start landing position
    protected Vector3 m_vTouchStartPos;

    // local variable for touch fish end landing position
    protected Vector3 m_vTouchEndPos;

    // previous drag position
    protected Vector2 m_vPrevDragPos;

    // just store virtual position of fish object
    protected Vector3 m_vFishPos;

    // landing target movement
    private Vector3 m_vLandingTarget;

    // lifting target movement
    protected Vector3 m_vLiftingTarget;

    // fish mouth offset
    protected Vector3 m_vMouthOffset;

    // lifting total time
    protected float m_fLiftTime;

    // lifting speed
    protected float m_fLiftSpeed;

    // lifting animation speed
    protected float m_fLiftAniSpeed;

    // current animation speed
    protected float m_fLiftCurrAniSpeed;

    // fish lifting initial height
    protected float m_fLiftStartY;

    // lifting z assistant value
    protected float m_fLiftAddZ;

    // current tamed flag for soling movement problems while lifting animation
    protected float m_fBeginLiftingTime;

    // fish animation component
    protected Animation m_animationFish;

    // fish animation object
    protected GameObject m_objAniFish;

    // landing line target
    private GameObject m_objLandingTarget;

    // fish animation object
    protected InGameSkillProc m_InGameProc;

    // fish transform component
    protected Transform m_tmFish;

    // lure dummy transform
    protected Transform m_tmLureDummy;

    // jump particle transform
    private Transform m_tmJumpParticle;

    // splash particle transform
    protected Transform m_tmSplashParticle;

    // update fish function array
    private UpdateFishFunc[] m_delUpdateFishFunc;

    // update fishing zone function array
    private UpdateFightingCycleFunc[] m_delUpdateCycleFunc;

    // device rotate animation once
    protected bool m_bDeviceRotateAniOnce;

    // This variable will be used to pause fish's movement when popping a pop up
    private bool m_bPauseForBeginner;

    // PauseState is used to stop when IsRetry method is true
    private bool m_bPauseState;

    #region BCrypt

    // current fish fighting zone
    private BCryptInt __m_eZoomInZone = new BCryptInt(true);
    /// <summary>
    /// Where the fish is relative to the zoom-in band tested by CheckZoomInZone: Outside, then
    /// EnterInto for the single frame on which the jump roll happens, then Inside until the fish
    /// leaves the band again. Enums are stored as int in the wrapper and cast back on read.
    /// </summary>
    public ZOOM_IN_ZONE m_eZoomInZone
    {
        get { return (ZOOM_IN_ZONE)__m_eZoomInZone.val; }
        set { __m_eZoomInZone.val = (int)value; }
    }

    // Fl zooming percentage
    private BCryptFloat __m_fZoomInJumpChance = new BCryptFloat();
    private float m_fZoomInJumpChance
    {
        get { return __m_fZoomInJumpChance.val; }
        set { __m_fZoomInJumpChance.val = value; }
    }

    // Target moving process flag
    private BCryptBool __m_bTargetMove = new BCryptBool();
    /// <summary>
    /// True while MoveTarget is heading for m_fTargetPos. Once the target is reached it becomes
    /// false and UpdateMovement switches to MoveBackAndForth.
    /// </summary>
    private bool m_bTargetMove
    {
        get { return __m_bTargetMove.val; }
        set { __m_bTargetMove.val = value; }
    }

    // Move time
    private BCryptFloat __m_fMoveTime = new BCryptFloat();
    /// <summary>
    /// Seconds of back-and-forth motion, measured by m_fAccumTime, after which MoveBackAndForth
    /// re-rolls the movement outside Training.
    /// </summary>
    private float m_fMoveTime
    {
        get { return __m_fMoveTime.val; }
        set { __m_fMoveTime.val = value; }
    }

    // move offset min x
    private BCryptFloat __m_fMoveMin = new BCryptFloat();
    /// <summary>
    /// Lower and upper edges of the back-and-forth band around m_fTargetPos; the reset methods
    /// clamp each edge into the -3.9 to 3.9 swim range.
    /// </summary>
    private float m_fMoveMin
    {
        get { return __m_fMoveMin.val; }
        set { __m_fMoveMin.val = value; }
    }

    // move offset max x
    private BCryptFloat __m_fMoveMax = new BCryptFloat();
    private float m_fMoveMax
    {
        get { return __m_fMoveMax.val; }
        set { __m_fMoveMax.val = value; }
    }

    // move speed
    private BCryptFloat __m_fMoveSpeed = new BCryptFloat();
    /// <summary>
    /// Speed of the back-and-forth leg, and of the push back inside when the fish is past ±3.9, in
    /// units per second scaled by Time.deltaTime.
    /// </summary>
    private float m_fMoveSpeed
    {
        get { return __m_fMoveSpeed.val; }
        set { __m_fMoveSpeed.val = value; }
    }

    // movement target position
    private BCryptFloat __m_fTargetPos = new BCryptFloat();
    private float m_fTargetPos
    {
        get { return __m_fTargetPos.val; }
        set { __m_fTargetPos.val = value; }
    }

    // movement target speed
    private BCryptFloat __m_fTargetSpeed = new BCryptFloat();
    /// <summary>
    /// Speed of the MoveTarget leg, rolled between the fish's m_fCenterSpeedMin and
    /// m_fCenterSpeedMax.
    /// </summary>
    private float m_fTargetSpeed
    {
        get { return __m_fTargetSpeed.val; }
        set { __m_fTargetSpeed.val = value; }
    }

    // timeScale
    protected BCryptFloat __m_fTimeScale = new BCryptFloat();
    /// <summary>
    /// UpdateLanding sets it to 1, and UpdateLifting eases it toward 0 and copies it into
    /// Time.timeScale each frame to slow the landing down.
    /// </summary>
    protected float m_fTimeScale
    {
        get { return __m_fTimeScale.val; }
        set { __m_fTimeScale.val = value; }
    }

    // touch fish flag
    public bool m_bFishTouch { get; protected set; }

    // animation type
    private BCryptInt __eAniType = new BCryptInt(true);
    /// <summary>
    /// Names the clip that SetAniSpeed, StopAnimation, StopParticle and UpdateParticle act on.
    /// PlayAnimation sets it, and the cross-fade paths set it by hand so these helpers follow the
    /// clip actually playing.
    /// </summary>
    protected FISH_ANI_TYPE m_eAniType
    {
        get { return (FISH_ANI_TYPE)__eAniType.val; }
        set { __eAniType.val = (int)value; }
    }

    // current fish state
    private BCryptInt __eFishState = new BCryptInt(true);
    /// <summary>
    /// Index into m_delUpdateFishFunc, read by Update every frame; a negative value stops all
    /// per-frame work.
    /// </summary>
    protected FISH_STATE m_eFishState
    {
        get { return (FISH_STATE)__eFishState.val; }
        set { __eFishState.val = (int)value; }
    }

    // old fish state
    private BCryptInt __eOldFishState = new BCryptInt(true);
    /// <summary>
    /// State saved by Pause and restored by Resume or ResumeWithOutJump, unless it was Idle.
    /// </summary>
    private FISH_STATE m_eOldFishState
    {
        get { return (FISH_STATE)__eOldFishState.val; }
        set { __eOldFishState.val = (int)value; }
    }

    // activation time of current cycle
    protected BCryptFloat __m_fCycleTime = new BCryptFloat();
    /// <summary>
    /// Seconds into the current fighting step cycle. UpdateFighting1StepCycle wraps it at the
    /// fish's stamina, and UpdateReady resets it to 0.
    /// </summary>
    protected float m_fCycleTime
    {
        get { return __m_fCycleTime.val; }
        set { __m_fCycleTime.val = value; }
    }

    #endregion

    /// <summary>
    /// UpdatePostHanging does nothing while this is false, which freezes the caught fish's spin,
    /// struggling and touch response.
    /// </summary>
    public bool m_bUpdatePostHanging = true;

    public bool IsPauseForBeginner
    {
        set { m_bPauseForBeginner = value; }
        get { return m_bPauseForBeginner; }
    }

    /// <summary>
    /// True from Pause until Resume. ResumeWithOutJump does not clear it, so a later Resume still
    /// passes its guard.
    /// </summary>
    public bool IsPause { get { return m_bPauseState; } }

    public float m_fModelXSize { get; protected set; }

    /// <summary>
    /// Unity calls Start before the first Update, so both tables exist before any dispatch. The
    /// shared cycle state is reset here so that a cycle left over from an earlier fish is not
    /// dispatched.
    /// </summary>
    private void Start()
    {
        m_eAniType = FISH_ANI_TYPE.Swim;
        m_InGameProc = InGameSkillProc.Instance;
        m_tmJumpParticle = m_InGameProc.m_objJumpParticle.transform;
        m_tmSplashParticle = m_InGameProc.m_objSplashParticle.transform;
        // Positional table: entry k must be the handler for the FISH_STATE whose integer value is
        // k, because Update indexes it with (int)m_eFishState. A new state therefore needs its
        // handler inserted at the matching position.
        m_delUpdateFishFunc = new UpdateFishFunc[]
        {
            new UpdateFishFunc(UpdateReady),
            new UpdateFishFunc(UpdateIdle),
            new UpdateFishFunc(UpdateBiteLure),
            new UpdateFishFunc(UpdateRunAway),
            new UpdateFishFunc(UpdatePreFighting),
            new UpdateFishFunc(UpdateFighting),
            new UpdateFishFunc(UpdatePreJumping),
            new UpdateFishFunc(UpdateJumping),
            new UpdateFishFunc(UpdatePostJumping),
            new UpdateFishFunc(UpdatePreLanding),
			new UpdateFishFunc(UpdateStruggling),
            new UpdateFishFunc(UpdateLanding),
            new UpdateFishFunc(UpdateLifting),
            new UpdateFishFunc(UpdateWhiteOut),
            new UpdateFishFunc(UpdateHanging),
            new UpdateFishFunc(UpdatePostHanging),
            new UpdateFishFunc(UpdateLineBreaking),
            new UpdateFishFunc(UpdateTeasing),
            new UpdateFishFunc(UpdateTeasingRecursive),
            new UpdateFishFunc(UpdateTeasingPreJump),
            new UpdateFishFunc(UpdateTeasingJump),
            new UpdateFishFunc(UpdateTeasingPostJump),
            new UpdateFishFunc(UpdateRetry),
            new UpdateFishFunc(UpdateGiveUp),
            new UpdateFishFunc(UpdateFlee),
            new UpdateFishFunc(UpdatePostFlee),
            new UpdateFishFunc(UpdateNamedPreLineBreaking)
        };

        TargetFishInfo.m_eCycleState = FIGHTING_CYCLE_STATE.Invalid;
        // Same positional rule as above: the order must follow the integer values of
        // FIGHTING_CYCLE_STATE, since Update indexes the table with
        // (int)TargetFishInfo.m_eCycleState.
        m_delUpdateCycleFunc = new UpdateFightingCycleFunc[]
        {
            new UpdateFightingCycleFunc(UpdateFighting1StepCycle),
            new UpdateFightingCycleFunc(UpdateFighting2StepCycle),
            new UpdateFightingCycleFunc(UpdateFighting3StepCycle),
            new UpdateFightingCycleFunc(UpdateGroggyCycle),
            new UpdateFightingCycleFunc(UpdateTempGroggyCycle),
            new UpdateFightingCycleFunc(UpdateStunCycle),
            new UpdateFightingCycleFunc(UpdateJerkingFail1Cycle),
            new UpdateFightingCycleFunc(UpdateJerkingFail2Cycle),
            new UpdateFightingCycleFunc(UpdateRunAwayCycle),
            new UpdateFightingCycleFunc(UpdateDirectionalJumpCycle)
        };
    }

    private void Update()
    {
        // Negative states index nothing, so the fish sits still until a caller sets a real state.
        if ((int)m_eFishState < 0)
            return;

        // The state handler runs before the cycle handler, so when a handler changes the cycle, as
        // UpdateRunAway does, the new cycle is dispatched in the same frame.
        m_delUpdateFishFunc[(int)m_eFishState]();

        if ((int)TargetFishInfo.m_eCycleState >= 0)
        {
            // m_eFishState is read again after the handler ran, so a handler that has just
            // switched to NamedPreLineBreaking already suppresses the cycle dispatch this frame.
            if (m_eFishState != FISH_STATE.NamedPreLineBreaking)
                m_delUpdateCycleFunc[(int)TargetFishInfo.m_eCycleState]();
        }
    }

    public void Pause()
    {
        // TimeToJump is always started by name, which is what lets this string-based stop end the
        // self-rescheduling chain.
        StopCoroutine("TimeToJump");
        // Freezes only the clip named by m_eAniType, and the state is saved before Idle overwrites
        // it.
        SetAniSpeed(0f);
        m_eOldFishState = m_eFishState;
        m_bPauseState = true;
        SetFishState(FISH_STATE.Idle);
    }

    public void Resume()
    {
        if (!m_bPauseState)
        {
            if (D.L)
                Debug.LogWarning("!PauseState");
            return;
        }

        SetAniSpeed(1f);

        // If the saved state was Idle, the fish stays in the Idle that Pause already set.
        if (m_eOldFishState != FISH_STATE.Idle)
            SetFishState(m_eOldFishState);

        // The flag is cleared after the state is restored. Pause stopped the jump timer, so
        // Training and Shaking restart it below with the same 3.5 s first delay used when fighting
        // begins.
        m_bPauseState = false;

        // only for skill practice
        if (SkillInfo.GetCurrSkillType() == SKILL_TYPE.Training
           || SkillInfo.GetCurrSkillType() == SKILL_TYPE.Shaking)
            StartCoroutine("TimeToJump", 3.5f);
    }

    /// <summary>
    /// Restores animation speed and the saved state without restarting TimeToJump, and without
    /// checking or clearing m_bPauseState.
    /// </summary>
    public void ResumeWithOutJump()
    {
        SetAniSpeed(1f);

        if (m_eOldFishState != FISH_STATE.Idle)
            SetFishState(m_eOldFishState);
    }

    /// <summary>
    /// Init object
    /// </summary>
    public virtual void Init()
    {
        // Resets the named-fail flag and parks the fish in InvalidState; the first child of this
        // transform is taken as the animated model.
        m_bNamedFailProcess = false;
        m_eFishState = FISH_STATE.InvalidState;

        m_tmFish = transform;
        m_objAniFish = m_tmFish.GetChild(0).gameObject;
    }

    /// <summary>
    /// Init object
    /// </summary>
    protected virtual IEnumerator Init(Vector3 vLurePos)
    {
        // Each yield return 0 waits one frame, spreading the setup over several frames. The caller
        // must have set m_tmFish first, because this reads its first child.
        yield return 0;
        m_eFishState = FISH_STATE.InvalidState;
        m_bNamedFailProcess = false;
        m_vFishPos = vLurePos;
        m_objAniFish = m_tmFish.GetChild(0).gameObject;

        // Set camera culling
        yield return 0;
        // BasedOnRenderers stops animating the model while it is off screen; the jump handlers
        // switch this to AlwaysAnimate.
        m_animationFish = m_objAniFish.GetComponentInChildren<Animation>();
        m_animationFish.cullingType = AnimationCullingType.BasedOnRenderers;

        // Set dummy position
        yield return 0;
	    // The lure dummy transform comes out of this call. It is the mouth point later used for
	    // the line end, the particles and the landing offsets, and GetLureDummyPosition cannot
	    // work until it is set.
	    UnityUtil.SetTag(m_tmFish, "Dummy_mouth", "LureDummy", out m_tmLureDummy);

		// Set layer (Layer Change Culling)
		UnityUtil.SetLayerRecursively(m_tmFish, UnityLayer.Fish);

	    yield return 0;
        // Runs last because it needs m_objAniFish and m_tmFish assigned above.
        SetFightingFishInfo();

        yield return 0;
    }


    public virtual void Init(Vector3 vLurePos, Transform tmFish)
    {
        // The transform must be assigned before the coroutine starts. The coroutine's body begins
        // with a one-frame wait, so the fish is not ready when this method returns.
        m_tmFish = tmFish;

        // add for inGameFishActive
        StartCoroutine(Init( vLurePos));
    }

    /// <summary>
    /// Set fish position
    /// </summary>
    public void SetFishPos(Vector3 vPos)
    {
        m_vFishPos = vPos;
    }

    /// <summary>
    /// Set fish info for scaling
    /// </summary>
    public virtual void SetFightingFishInfo()
    {
        // Derives every fight parameter of the current fish from its length and FishData, writes
        // them into TargetFishInfo, then rolls the first movement. UpdateRetry calls it again, and
        // each call resets m_fCurrHP to full HP.
        var fFishData = TargetFishInfo.currentFish;

        // fishData에서 최소, 최대길이 불러와서 연산하지 않고 로컬상수로 처리함
        // scale은 길이 0.5 ~ 1.25의 범위에서만 변화되도록 수정함 (24.11.21)
        float scale = TargetFishInfo.m_fFishLength;
        // Model scale is the fish length clamped to 0.5–1.25, so a length of 2.0 draws at 1.25 and
        // a length of 0.3 at 0.5. The jump height scale then multiplies that scale by the data's
        // model scale.
        if (scale < 0.5f) scale = 0.5f;
        else if (scale > 1.25f) scale = 1.25f;

        if (m_tmFish)
            m_tmFish.localScale = new Vector3(scale, scale, scale);

        // 높이 계수
        if (m_tmFish)
            TargetFishInfo.m_fJumpHeightScale = m_tmFish.localScale.y * fFishData.m_fModelScale;

        // Named mode takes the HP carried in the last fish result instead of deriving it from
        // size.
        if( InGameInfo.IsNamedMode )
            TargetFishInfo.m_fHP = UserInfo.LastFishRes.m_fFishCurHp;
        else
        {
            float _fLengthForHP = TargetFishInfo.m_fFishLengthForHP;

            // HP grows with the length used for HP, the actual length and the two shape ratios,
            // and is clamped to 0.01–4.879909E+06. That upper bound also normalises power and the
            // run-away values below.
            TargetFishInfo.m_fHP = 4.1887903f * (_fLengthForHP * 0.5f) * fFishData.m_fHalfWidthRatio
                * (TargetFishInfo.m_fFishLength * fFishData.m_fHalfHeightRatio) * 5000000f;

            TargetFishInfo.m_fHP = MathUtil.Clamp(TargetFishInfo.m_fHP, 0.01f, 4.879909E+06f);
        }
        TargetFishInfo.m_fCurrHP = TargetFishInfo.m_fHP;

        // Power maps the HP fraction onto a quarter sine wave scaled to 10. HP at the ceiling
        // gives 10 and half the ceiling gives sin(π/4)·10 ≈ 7.07, so power rises fastest at low
        // HP.
        float rod_lhs_720 = TargetFishInfo.m_fHP / 4.879909E+06f * Mathf.PI * 0.5f;

        TargetFishInfo.m_fPower = Mathf.Sin(rod_lhs_720) * 10f;

        // Below power 1 the equipment power is the fixed minimum. Otherwise it is the same
        // fraction of the maximum, so power 5 gives half of fSecPowerMax.
        if (TargetFishInfo.m_fPower < 1f)
            TargetFishInfo.m_fToEquipPower = EquipData.fSecPowerMin;
        else
            TargetFishInfo.m_fToEquipPower = TargetFishInfo.m_fPower / 10f * EquipData.fSecPowerMax;

       
        // Reference HP for the fish at its maximum length, using the same formula but with
        // m_fMaxLength for both lengths.
        float fMaxHP = 4.1887903f * (fFishData.m_fMaxLength * 0.5f) * fFishData.m_fHalfWidthRatio
                                * (fFishData.m_fMaxLength * fFishData.m_fHalfHeightRatio) * 5000000f;

        TargetFishInfo.m_fStamina = fFishData.m_fStamina;
        // Fighting time is half the stamina plus up to a quarter more, scaled by HP relative to
        // that reference: stamina 20 at half the reference HP gives 10 + 2.5 = 12.5.
        TargetFishInfo.m_fFightingTime = fFishData.m_fStamina * 0.5f + fFishData.m_fStamina * 0.25f * TargetFishInfo.m_fHP / fMaxHP;
        TargetFishInfo.m_fCurrFightingTime = TargetFishInfo.m_fFightingTime;
        // HP fraction of the ceiling, roughly 0 to 1. Each run-away value below is a linear map of
        // it, then clamped.
        float fPercent = (TargetFishInfo.m_fHP - 0.01f) / 4.879909E+06f;

        // For fPercent 0.5 the distance is 510, the time 50.5 and the speed 105. The inverse
        // distance runs the other way: 1000 at the minimum distance of 20, and 20 at the maximum
        // of 1000.
        TargetFishInfo.m_fRunAwayDist = 20 + 980 * fPercent;
        TargetFishInfo.m_fRunAwayDist = MathUtil.Clamp(TargetFishInfo.m_fRunAwayDist, 20f, 1000f);
        TargetFishInfo.m_fInvRunAwayDist = 1000 - (TargetFishInfo.m_fRunAwayDist - 20);

        TargetFishInfo.m_fRunAwayTime = 1 + 99 * fPercent;
        TargetFishInfo.m_fRunAwayTime = MathUtil.Clamp(TargetFishInfo.m_fRunAwayTime, 1f, 100f);

        TargetFishInfo.m_fRunAwaySpeed = 10 + 190 * fPercent;
        TargetFishInfo.m_fRunAwaySpeed = MathUtil.Clamp(TargetFishInfo.m_fRunAwaySpeed, 10f, 200f);

        #region Zoomin ZoomOut

        TargetFishInfo.m_fSpeed = 1.0f;

        // Only Shaking takes jump chances and zoom-in jumps from the fish data. Training and every
        // other type start with zero, so TimeToJump never jumps for them, though CheckZoomInZone
        // turns Training's zoom-in jumps on at 100 once the fish is outside the band.
        if (SkillInfo.GetCurrSkillType() == SKILL_TYPE.Shaking)
        {
            TargetFishInfo.m_bEnableZoomInJump = true;
            TargetFishInfo.m_fJumpChance = fFishData.m_fJumpPercent;
            TargetFishInfo.m_iZoomInJumpChance = fFishData.m_iZoomInJumpChance;
        }
        else if (SkillInfo.GetCurrSkillType() == SKILL_TYPE.Training)
        {
            TargetFishInfo.m_bEnableZoomInJump = false;
            TargetFishInfo.m_fJumpChance = 0.0f;
            TargetFishInfo.m_iZoomInJumpChance = 0;
        }
        else
        {
            TargetFishInfo.m_bEnableZoomInJump = false;
            TargetFishInfo.m_fJumpChance = 0.0f;
            TargetFishInfo.m_iZoomInJumpChance = 0;
        }
        #endregion

        TargetFishInfo.m_bJump = false;
        TargetFishInfo.m_fJumpTimeMin = fFishData.m_fMinJumpTime;
        TargetFishInfo.m_fJumpTimeMax = fFishData.m_fMaxJumpTime;
        TargetFishInfo.m_bCountLineBreak = false;

        TargetFishInfo.m_fRunTime = 0f;

        // total length of AniPlay
        m_fSplashTotTime = m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Splash]].length;

        // Wrap modes go back to Default because landing and flee set Loop or Once on these clips.
        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]].wrapMode = WrapMode.Default;
        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Splash]].wrapMode = WrapMode.Default;
        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]].wrapMode = WrapMode.Default;

        // Rolls the first target and band from m_vFishPos, so the position should be set before
        // this runs.
        ResetMovementVariable();
    }

    public void RecalcRetryCurrentHP()
    {
        // Each retry removes 5% of full HP, floored at 10%: with HP 1000, three retries leave 850,
        // and twenty leave 100.
        TargetFishInfo.m_fCurrHP = TargetFishInfo.m_fHP - TargetFishInfo.m_fHP * InGameInfo.GetRetryCnt() * 0.05f;
        if (TargetFishInfo.m_fCurrHP < TargetFishInfo.m_fHP * 0.1f)
            TargetFishInfo.m_fCurrHP = TargetFishInfo.m_fHP * 0.1f;
    }

    public Transform GetTransform()
    {
        return m_tmFish;
    }

    public Vector3 GetPosition()
    {
        return m_vFishPos;
    }

    public Vector3 GetLureDummyPosition()
    {
        // Reads the mouth dummy found by the Init coroutine, so it needs that coroutine to have
        // finished.
        return m_tmLureDummy.position;
    }

    public void SetAniSpeed(float fSpeed)
    {
        // Changes only the AnimationState of the clip named by m_eAniType, so it must run after
        // m_eAniType names the playing clip.
        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)m_eAniType]].speed = fSpeed;
    }

    protected void PlayAnimation(FISH_ANI_TYPE eType)
    {
        PlayAnimation(eType, WrapMode.Default);
    }

    protected void PlayAnimation(FISH_ANI_TYPE eType, WrapMode eMode)
    {
        #region FISH ANI PLAY SETTING
        // Jump and Splash turn the fish to face its swim direction (+90° yaw right, -90° left),
        // drop it to the jump depth scaled by the jump height scale, and ignore eMode. Swim sets
        // facing and wrap mode; Struggling sets wrap mode and snaps the transform to m_vFishPos.
        switch (eType)
        {
            case FISH_ANI_TYPE.Jump:
            case FISH_ANI_TYPE.Splash:
                {
                    if (TargetFishInfo.m_bMoveRight)
                        m_tmFish.eulerAngles = new Vector3(0f, 90f, 0f);
                    else
                        m_tmFish.eulerAngles = new Vector3(0f, -90f, 0f);

                    m_vFishPos.y = InGameData.fFishJumpDepth * TargetFishInfo.m_fJumpHeightScale;
                    m_tmFish.position = m_vFishPos;
                }
                break;

            case FISH_ANI_TYPE.Swim:
                {
                    if (TargetFishInfo.m_bMoveRight)
                        m_tmFish.eulerAngles = new Vector3(0f, 90f, 0f);
                    else
                        m_tmFish.eulerAngles = new Vector3(0f, -90f, 0f);

                    m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)eType]].wrapMode = eMode;
                }
                break;

            case FISH_ANI_TYPE.Struggling:
                {
                    m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)eType]].wrapMode = eMode;
                    m_tmFish.position = m_vFishPos;
                }
                break;
            default:
                break;
        }
        #endregion

        // m_eAniType is updated before Play so that later speed, stop and particle calls target
        // this clip.
        m_eAniType = eType;
        m_objAniFish.GetComponent<Animation>().Play(FishAni.strAni[(int)eType]);
    }

    /// <summary>
    /// Stops only the clip named by m_eAniType.
    /// </summary>
    protected void StopAnimation()
    {
        m_objAniFish.GetComponent<Animation>().Stop(FishAni.strAni[(int)m_eAniType]);
    }

    protected virtual void UpdateParticle()
    {
        // m_bAniStart and m_bAniEnd are one-shot triggers. The jump handlers set them when the
        // mouth leaves and re-enters the water, and each branch clears its flag after firing so
        // the effect plays once.
        switch (m_eAniType)
        {
            case FISH_ANI_TYPE.Jump:
                {
                    if (m_bAniStart)
                    {
                        m_bAniStart = false;
                        // The jump burst is placed on the water surface (y 0) under the mouth,
                        // both on leaving and on re-entering the water.
                        Vector3 vWaterPos = m_tmLureDummy.position;
                        vWaterPos.y = 0f;
                        m_tmJumpParticle.position = vWaterPos;
                        m_InGameProc.m_JumpParticleSys.startSize = GetParticleSize();
                        m_InGameProc.m_JumpParticleSys.Play();
                    }
                    else if (m_bAniEnd)
                    {
                        m_bAniEnd = false;
                        Vector3 vWaterPos = m_tmLureDummy.position;
                        vWaterPos.y = 0f;
                        m_tmJumpParticle.position = vWaterPos;
                        m_InGameProc.m_JumpParticleSys.startSize = GetParticleSize();
                        m_InGameProc.m_JumpParticleSys.Play();
                    }
                }
                break;

            case FISH_ANI_TYPE.Splash:
                {
                    if (m_bAniStart)
                    {
                        m_bAniStart = false;
                        m_InGameProc.m_SplashParticleSys.startSize = GetParticleSize();
                        m_InGameProc.m_SplashParticleSys.Play();
                    }
                    else if (m_bAniEnd)
                    {
                        m_bAniEnd = false;
                        m_InGameProc.m_SplashParticleSys.Stop();
                    }
                    // The splash follows the mouth on every call, just above the surface and
                    // pulled back along z by half the model scale.
                    Vector3 vWaterPos = m_tmLureDummy.position;
                    vWaterPos.y = 0.1f;
                    vWaterPos.z -= 0.5f * m_tmFish.localScale.x;
                    m_tmSplashParticle.position = vWaterPos;
                }
                break;

            case FISH_ANI_TYPE.Struggling:
                {
                    // In Struggling the two flags alternate with the mouth height. Rising above 0
                    // plays a fixed size-7 splash and arms the end flag; sinking below 0 stops it
                    // and re-arms the start, so each breach of the surface splashes once.
                    if (m_eFishState == FISH_STATE.Struggling)
                    {
                        if (m_bAniStart)
                        {
                            if (m_tmLureDummy.position.y > 0f)
                            {
                                m_bAniStart = false;
                                m_bAniEnd = true;
                                m_InGameProc.m_SplashParticleSys.startSize = 7f;
                                m_InGameProc.m_SplashParticleSys.Play();
                            }
                        }
                        else if (m_bAniEnd)
                        {
                            if (m_tmLureDummy.position.y < 0f)
                            {
                                m_bAniEnd = false;
                                m_bAniStart = true;
                                m_InGameProc.m_SplashParticleSys.Stop();
                            }
                        }
                    }

                    // The named pre-line-breaking pose keeps the fish higher, so its splash uses a
                    // fixed height of 0.5 and a pull-back of 1 instead of the scale-based offset.
                    Vector3 vWaterPos = m_tmLureDummy.position;
                    // 네임드 전투 모션 끝나는 시점에서 높이가 있음.
                    if (m_eFishState == FISH_STATE.NamedPreLineBreaking)
                    {
                        vWaterPos.y = 0.5f;
                        vWaterPos.z -= 1f;
                    }
                    else
                    {
                        vWaterPos.y = 0.1f;
                        vWaterPos.z -= 0.5f * m_tmFish.localScale.x;
                    }
                    m_tmSplashParticle.position = vWaterPos;
                }
                break;

            default:
                break;
        }
    }

    protected float GetParticleSize()
    {
        // Grows linearly with model scale: 0.5 gives 4 and 1.25 gives 5.5.
        return 4.0f + 2.0f * (m_tmFish.localScale.x - 0.5f);
    }

    protected void StopParticle()
    {
        // Stops the system that UpdateParticle drives for the current clip; Splash and Struggling
        // share the splash system.
        switch (m_eAniType)
        {
            case FISH_ANI_TYPE.Jump:
                m_InGameProc.m_JumpParticleSys.Stop();
                break;

            case FISH_ANI_TYPE.Splash:
                m_InGameProc.m_SplashParticleSys.Stop();
                break;

            case FISH_ANI_TYPE.Struggling:
                m_InGameProc.m_SplashParticleSys.Stop();
                break;

            default:
                break;
        }
    }

    protected virtual IEnumerator TimeToJump(float fWaitTime)
    {
        // Uses scaled time, so the wait stretches while Time.timeScale is below 1.
        yield return new WaitForSeconds(fWaitTime);

        // Timed jumps are skipped during groggy, temporary groggy and stun cycles and while a jump
        // is already under way. The timer is rescheduled either way.
        bool bGroggyCycle = false;

        // fish chance is invalid in groggy cycle
        if (TargetFishInfo.m_eCycleState == FIGHTING_CYCLE_STATE.GroggyCycle
            || TargetFishInfo.m_eCycleState == FIGHTING_CYCLE_STATE.TempGroggyCycle
            || TargetFishInfo.m_eCycleState == FIGHTING_CYCLE_STATE.StunCycle)
        {
            bGroggyCycle = true;
        }

        if (TargetFishInfo.m_bJump == false && bGroggyCycle == false)
        {
            // Random.Range with ints excludes the upper bound, giving 0–99. A jump chance of 30
            // therefore jumps on about 30% of checks, and 0 never does.
            int nChance = Random.Range(0, 100);
            if (nChance < TargetFishInfo.m_fJumpChance)
            {
                TargetFishInfo.m_bJump = true;

                nChance = Random.Range(0, 10);
                // The camera's chase speed is picked between rough and soft with equal odds.
                var fVSpeed = Random.Range(0, 2) == 0 ? InGameData.fChaseRoughVSpeed : InGameData.fChaseSoftVSpeed;
                m_InGameProc.m_MainCamObject.SetChasingVSpeed(fVSpeed);

                PlayAnimation(FISH_ANI_TYPE.Jump);

                // PreJumping takes over from Fighting. UpdateFighting also returns early while
                // m_bJump is set, so movement stays frozen until PostJumping clears it.
                SetFishState(FISH_STATE.PreJumping);
                m_InGameProc.m_FishLineObject.SetLineState(LINE_STATE.Curve);
                m_InGameProc.m_RodObject.SetRodState(ROD_STATE.Straighten);
            }
        }

        float fNextTime = Random.Range(TargetFishInfo.m_fJumpTimeMin, TargetFishInfo.m_fJumpTimeMax);

        // Restarts itself by name with a fresh random delay between the fish's minimum and maximum
        // jump time, so the chain runs until StopCoroutine("TimeToJump") ends it.
        StartCoroutine("TimeToJump", fNextTime);
    }

    private void MoveTarget()
    {
        // Moves toward m_fTargetPos. On the overshoot frame it snaps to the target and hands over
        // to MoveBackAndForth; only frames still under way check the zoom-in band.
        if (TargetFishInfo.m_bMoveRight)
        {
            m_vFishPos.x += Time.deltaTime * m_fTargetSpeed;

            if (m_vFishPos.x > m_fTargetPos)
            {
                m_bTargetMove = false;
                m_vFishPos.x = m_fTargetPos;
            }
            else
            {
                CheckZoomInZone();
            }
        }
        else
        {
            m_vFishPos.x -= Time.deltaTime * m_fTargetSpeed;

            if (m_vFishPos.x < m_fTargetPos)
            {
                m_bTargetMove = false;
                m_vFishPos.x = m_fTargetPos;
            }
            else
            {
                CheckZoomInZone();
            }
        }
    }

    private void MoveBackAndForth()
    {
        // Accumulates the time this back-and-forth phase has run, for comparison with m_fMoveTime.
        m_fAccumTime += Time.deltaTime;

        float fOffsetMove = Time.deltaTime * m_fMoveSpeed;

        // Past ±3.9 the fish is only pushed back inside at the back-and-forth speed, and the rest
        // is skipped for this frame.
        if (m_vFishPos.x > 3.9f)
        {
            m_vFishPos.x -= fOffsetMove;
            return;
        }
        else if (m_vFishPos.x < -3.9f)
        {
            m_vFishPos.x += fOffsetMove;
            return;
        }
        else
        {
            // Training sweeps wall to wall: the direction flips and the target becomes the
            // opposite edge, so the next frame runs MoveTarget across the whole range.
            if (SkillInfo.GetCurrSkillType() == SKILL_TYPE.Training)
            {
                m_bTargetMove = true;
                TargetFishInfo.m_bMoveRight = !TargetFishInfo.m_bMoveRight;
                m_fTargetPos = TargetFishInfo.m_bMoveRight ? 3.9f : -3.9f;

                // for shake fish basic guide
                SkillInfo.HideYankingModeGuide(0.5f);
            }
            else if (m_fAccumTime > m_fMoveTime)
            {
                // Other modes stay in the band for m_fMoveTime seconds, then roll a new target,
                // speed and band.
                m_bTargetMove = true;
                ResetMovementVariable();
                return;
            }
        }


        // Bounces inside the band; the direction flips once the fish passes m_fMoveMax or
        // m_fMoveMin.
        if (TargetFishInfo.m_bMoveRight)
        {
            m_vFishPos.x += fOffsetMove;

            if (m_vFishPos.x > m_fMoveMax)
                TargetFishInfo.m_bMoveRight = false;
        }
        else
        {
            m_vFishPos.x -= fOffsetMove;

            if (m_vFishPos.x < m_fMoveMin)
                TargetFishInfo.m_bMoveRight = true;
        }
    }

    private void CheckZoomInZone()
    {
        // The zoom-in band is x between -1.179421 and 0.655578. Any frame outside it resets the
        // zone, and in Training also turns zoom-in jumps on at a chance of 100.
        if (m_vFishPos.x < -1.179421f
            || m_vFishPos.x > 0.655578f)
        {
            m_eZoomInZone = ZOOM_IN_ZONE.Outside;

            if (SkillInfo.GetCurrSkillType() == SKILL_TYPE.Training)
            {
                TargetFishInfo.m_bEnableZoomInJump = true;
                TargetFishInfo.m_iZoomInJumpChance = 100;
            }
            return;
        }

        // A roll happens only on the Outside-to-EnterInto transition. The next frame inside moves
        // on to Inside, so each entry into the band rolls once.
        switch (m_eZoomInZone)
        {
            case ZOOM_IN_ZONE.EnterInto:
                m_eZoomInZone = ZOOM_IN_ZONE.Inside;
                break;

            case ZOOM_IN_ZONE.Outside:
                m_eZoomInZone = ZOOM_IN_ZONE.EnterInto;

                if (IsZoomInJump() == true)
                {
                    TargetFishInfo.m_bJump = true;

                    PlayAnimation(FISH_ANI_TYPE.Jump);

                    SetFishState(FISH_STATE.PreJumping);
                    m_InGameProc.m_FishLineObject.SetLineState(LINE_STATE.Curve);
                    m_InGameProc.m_RodObject.SetRodState(ROD_STATE.Straighten);

                    // After a zoom-in jump the chance drops back to the fish's base value, undoing
                    // the increases from missed rolls.
                    TargetFishInfo.m_iZoomInJumpChance = TargetFishInfo.currentFish.m_iZoomInJumpChance;

                    m_InGameProc.m_MainCamObject.PlayZoomInOut();
                }
                break;

            default:
                break;
        }
    }

    private bool IsZoomInJump()
    {
        // Returns false without raising the chance when zoom-in jumps are off, during groggy,
        // temporary groggy and stun cycles, or after stun damage.
        if (TargetFishInfo.m_bEnableZoomInJump == false)
            return false;

        switch (TargetFishInfo.m_eCycleState)
        {
            case FIGHTING_CYCLE_STATE.GroggyCycle:
            case FIGHTING_CYCLE_STATE.TempGroggyCycle:
            case FIGHTING_CYCLE_STATE.StunCycle:
                return false;
        }

        // disable zoom-in jump after stun damage
        if (FightingInfo.m_fCurrStunDamage > FightingInfo.m_fStunDamageMax)
            return false;

        if (InGameInfo.m_bStunDamaged)
            return false;

        // shloud be call this function only one time

        int nChance = GetRandomZoomInChance();

        // A missed roll raises the chance by the fish's step: base 20 with step 10 gives 20%, then
        // 30%, then 40% on later entries until one hits.
        if (nChance < TargetFishInfo.m_iZoomInJumpChance)
        {
            return true;
        }
        else
        {
            TargetFishInfo.m_iZoomInJumpChance += TargetFishInfo.currentFish.m_iZoomInJumpChanceUp;
            return false;
        }
    }

    private int GetRandomZoomInChance()
    {
        // Integer form, so the result is 0–99 inclusive.
        return Random.Range(0, 100);
    }

    protected void ResetMovementVariable()
    {
        // Full movement reset: it clears the phase timer, restarts target movement and marks the
        // fish Outside so its next entry into the zoom-in band rolls again.
        m_fAccumTime = 0f;
        m_bTargetMove = true;
        m_eZoomInZone = ZOOM_IN_ZONE.Outside;
        FishData fFishData = TargetFishInfo.currentFish;

        float offset_pos = Random.Range(fFishData.m_fCenterOffsetMin, fFishData.m_fCenterOffsetMax);
        int rand = Random.Range(0, 2);

        // Direction is a coin flip, and the target sits a random center offset away from the
        // current x.
        if (rand == 0)
        {
            TargetFishInfo.m_bMoveRight = true;
            m_fTargetPos = m_vFishPos.x + offset_pos;
        }
        else
        {
            TargetFishInfo.m_bMoveRight = false;
            m_fTargetPos = m_vFishPos.x - offset_pos;
        }

        // 마진안넣으면 고기가 가다가 진동되고 괴랄하게 움직여서 여기서 살짝 마진처리함 (24.11.21)
        if (m_fTargetPos > 3.9f)
            m_fTargetPos = 3.9f;
        else if (m_fTargetPos < -3.9f)
            m_fTargetPos = -3.9f;

        m_fTargetSpeed = Random.Range(fFishData.m_fCenterSpeedMin, fFishData.m_fCenterSpeedMax);

        // The band is the target ± a random offset, with each edge clamped to ±3.9. For example, x
        // 3.0 moving right with offset 2 clamps the target to 3.9, and a band offset of 1 then
        // gives 2.9 to 3.9.
        float fOffset = Random.Range(fFishData.m_fMoveOffsetMin, fFishData.m_fMoveOffsetMax);
        m_fMoveMin = m_fTargetPos - fOffset;

        if (m_fMoveMin < -3.9f)
            m_fMoveMin = -3.9f;

        m_fMoveMax = m_fTargetPos + fOffset;

        if (m_fMoveMax > 3.9f)
            m_fMoveMax = 3.9f;

        // Back-and-forth speed and stay time are rolled from the fish's ranges for the next phase.
        m_fMoveSpeed = Random.Range(fFishData.m_fMoveSpeedMin, fFishData.m_fMoveSpeedMax);
        m_fMoveTime = Random.Range(fFishData.m_fMoveStayTimeMin, fFishData.m_fMoveStayTimeMax);
    }

 

    private void ResetMovementVariableAfterJump()
    {
        // Makes the same rolls as ResetMovementVariable, but the direction depends on where the
        // jump left the fish. m_fAccumTime, m_bTargetMove and the zoom zone are left as they were.
        FishData fFishData = TargetFishInfo.currentFish;
        int rand = 0;
        float offset_pos = Random.Range(fFishData.m_fCenterOffsetMin, fFishData.m_fCenterOffsetMax);

        // Beyond x ±2.5 the fish heads back toward the center. Nearer the center it keeps its
        // direction, with a 25% chance to reverse.
        if (m_vFishPos.x < -2.5f)
        {
            rand = 0;
        }
        else if (m_vFishPos.x > 2.5f)
        {
            rand = 1;
        }
        else
        {
            rand = TargetFishInfo.m_bMoveRight ? 0 : 1;
            int rand2 = Random.Range(0, 100);
            if (rand2 < 25)
            {
                rand = rand == 0 ? 1 : 0;
            }
        }

        if (rand == 0)
        {
            TargetFishInfo.m_bMoveRight = true;
            m_fTargetPos = m_vFishPos.x + offset_pos;
        }
        else
        {
            TargetFishInfo.m_bMoveRight = false;
            m_fTargetPos = m_vFishPos.x - offset_pos;
        }

        // 마진안넣으면 고기가 가다가 진동되고 괴랄하게 움직여서 여기서 살짝 마진처리함 (24.11.21)
        if (m_fTargetPos > 3.9f)
            m_fTargetPos = 3.9f;
        else if (m_fTargetPos < -3.9f)
            m_fTargetPos = -3.9f;

        m_fTargetSpeed = Random.Range(fFishData.m_fCenterSpeedMin, fFishData.m_fCenterSpeedMax);

        float fOffset = Random.Range(fFishData.m_fMoveOffsetMin, fFishData.m_fMoveOffsetMax);
        m_fMoveMin = m_fTargetPos - fOffset;

        if (m_fMoveMin < -3.9f)
            m_fMoveMin = -3.9f;

        m_fMoveMax = m_fTargetPos + fOffset;

        if (m_fMoveMax > 3.9f)
            m_fMoveMax = 3.9f;

        m_fMoveSpeed = Random.Range(fFishData.m_fMoveSpeedMin, fFishData.m_fMoveSpeedMax);
        m_fMoveTime = Random.Range(fFishData.m_fMoveStayTimeMin, fFishData.m_fMoveStayTimeMax);
    }

    private void CorrectFishHeight()
    {
        // Eases depth back to fUnderWaterDepth, rising at 0.5 per second and sinking at 0.25,
        // clamped so it never overshoots.
        if (m_vFishPos.y < InGameData.fUnderWaterDepth)
        {
            m_vFishPos.y += Time.deltaTime * 0.5f;

            if (m_vFishPos.y > InGameData.fUnderWaterDepth)
                m_vFishPos.y = InGameData.fUnderWaterDepth;
        }
        else if (m_vFishPos.y > InGameData.fUnderWaterDepth)
        {
            m_vFishPos.y -= Time.deltaTime * 0.25f;

            if (m_vFishPos.y < InGameData.fUnderWaterDepth)
                m_vFishPos.y = InGameData.fUnderWaterDepth;
        }
    }

    private void UpdateMovement()
    {
        // Changes only m_vFishPos. Callers pass it to the line end; the transform is not moved
        // here.
        if (m_bTargetMove)
            MoveTarget();
        else
            MoveBackAndForth();

        CorrectFishHeight();
    }

    private void UpdatePreLandingMovement()
    {
        // Pre-landing drift at a fixed 1 unit per second, bouncing at ±3.9 with no zoom-in checks.
        float fOffsetMove = Time.deltaTime;

        if (TargetFishInfo.m_bMoveRight)
        {
            m_vFishPos.x += fOffsetMove;

            if (m_vFishPos.x > 3.9f)
                TargetFishInfo.m_bMoveRight = false;
        }
        else
        {
            m_vFishPos.x -= fOffsetMove;

            if (m_vFishPos.x < -3.9f)
                TargetFishInfo.m_bMoveRight = true;
        }
    }

    protected virtual void UpdateStrugglingMovement()
    {
        // Reeling (a positive reel angle) lifts the fish at 0.5 per second until the mouth dummy
        // reaches 0.15. Otherwise the fish sinks at the same rate down to -0.7.
        if (m_InGameProc.GetReelRotAngle() > 0f)
        {
            if (m_tmLureDummy.position.y < 0.15f)
                m_vFishPos.y += 0.5f * Time.deltaTime;
        }
        else
        {
            m_vFishPos.y -= 0.5f * Time.deltaTime;

            if (m_vFishPos.y < -0.7f)
                m_vFishPos.y = -0.7f;
        }

        // x is eased toward -0.25 at rate 1.5 and z follows the virtual distance. Unlike the other
        // movement helpers, this one writes the transform directly.
        m_vFishPos.x = MathUtil.SimpleFeedbackFloat(m_vFishPos.x, -0.25f, 1.5f, Time.deltaTime);
        m_vFishPos.z = TargetFishInfo.m_fVirtualDist;

        m_tmFish.position = m_vFishPos;
    }

    /// <summary>
    /// For Test 
    /// </summary>
    private void ControlFishPosition()
    {
        ControlFishPosition(0.05f);
    }

    private void ControlFishPosition(float fSpeed)
    {
        // Keyboard nudges for testing: U and J move up and down, K and H right and left, by fSpeed
        // per frame without deltaTime scaling.
        if (Input.GetKey(KeyCode.U))
            m_vFishPos += new Vector3(0f, fSpeed, 0f);

        if (Input.GetKey(KeyCode.J))
            m_vFishPos += new Vector3(0f, -fSpeed, 0f);

        if (Input.GetKey(KeyCode.K))
            m_vFishPos += new Vector3(fSpeed, 0f, 0f);

        if (Input.GetKey(KeyCode.H))
            m_vFishPos += new Vector3(-fSpeed, 0f, 0f);
    }

    /// <summary>
    /// Struggling process in Landing position
    /// </summary>
    protected void StrugglingAfterLanding()
    {
        // Makes a decision once per second of m_fAccumTime, which UpdatePostHanging accumulates;
        // the timer resets at each decision.
        if (m_fAccumTime > 1f)
        {
            m_fAccumTime = 0;

            int nChance = Random.Range(0, 10);
            // 30% of decisions cross-fade into the struggle clip at speed 1, with its sound for
            // real fish, and 20% of those add a water ripple. The rest play the swim clip at half
            // speed.
            if (nChance < 3)
            {
                m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]].speed = 1f;
                // For the fish whose m_strID matches this literal (compared without case), the
                // current clip is stopped instead of cross-fading.
                if (string.Compare("Ie_2001_01", TargetFishInfo.currentFish.m_strID, true) == 0)
                    StopAnimation();
                else
                {
                    m_eAniType = FISH_ANI_TYPE.Struggling;
                    m_objAniFish.GetComponent<Animation>().CrossFade(FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]);
                }

                if (TargetFishInfo.IsFish) { 
                    m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.FishStruggling);
                }


                nChance = Random.Range(0, 10);
                if (nChance < 2)
                {
                    m_InGameProc.ActiveWaterRipple(true, "LandingWaterDrop");
                }
            }
            else
            {
                if (string.Compare("Ie_2001_01", TargetFishInfo.currentFish.m_strID, true) == 0)
                    StopAnimation();
                else
                {
                    m_eAniType = FISH_ANI_TYPE.Swim;
                    m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]].speed = 0.5f;
                    m_objAniFish.GetComponent<Animation>().CrossFade(FishAni.strAni[(int)FISH_ANI_TYPE.Swim]);
                }

               
            }
        }
    }

    public void SetFishState(FISH_STATE eState)
    {
        // Only stores the state. Update has already indexed this frame's handler, so the new
        // state's handler runs from the next frame.
        m_eFishState = eState;
    }

    /// <summary>
    /// Reset Fish position to zero
    /// </summary>
    public void SetFishPosToZero()
    {
        if (m_tmFish != null)
            m_tmFish.position = Vector3.zero;
    }

    public void SetDefaultFishPos()
    {
        // Sets both the stored position and the transform to the map's default fish position; the
        // transform step is skipped until one is assigned.
        m_vFishPos = MapEnvData.vFishDefaultPos;
        if (m_tmFish != null)
            m_tmFish.position = m_vFishPos;
    }
}
