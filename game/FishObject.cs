/*
 * Runs one hooked fish as a per-frame state machine: Update calls the m_delUpdateFishFunc entry
 * for the current FISH_STATE, then the m_delUpdateCycleFunc entry for a non-negative
 * TargetFishInfo.m_eCycleState. A fight goes from the bite and run-away, through fighting with
 * random sideways movement and timed or zoom-in jumps, to struggling at the surface, a slow-motion
 * lift and a hanging fish the player can spin and touch. A broken line leads instead to teasing
 * jumps and a flee. Static TargetFishInfo members hold the shared fight data, and its virtual
 * distance drives the transitions at 10.5, 9 and 4.5. Many states are one-frame setups, and the
 * TimeToJump timer is started and stopped by name.
 */
using System.Collections;
using UnityEngine;

public class FishObject : MonoBehaviour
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
    protected InGameProc m_InGameProc;

    // fish transform component
    protected Transform m_tmFish;

    // touch particle of a fish landed in a dungeon
    protected ParticleSystem m_DungeonParticleSys;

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
    /// Each property in this region keeps its value in a BCrypt wrapper field and reads and writes
    /// it through val. Enum values are stored as their int and cast back, so every ZOOM_IN_ZONE,
    /// FISH_ANI_TYPE or FISH_STATE goes through an int.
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
    private bool m_bTargetMove
    {
        get { return __m_bTargetMove.val; }
        set { __m_bTargetMove.val = value; }
    }

    // Move time
    private BCryptFloat __m_fMoveTime = new BCryptFloat();
    private float m_fMoveTime
    {
        get { return __m_fMoveTime.val; }
        set { __m_fMoveTime.val = value; }
    }

    // move offset min x
    private BCryptFloat __m_fMoveMin = new BCryptFloat();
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
    private float m_fTargetSpeed
    {
        get { return __m_fTargetSpeed.val; }
        set { __m_fTargetSpeed.val = value; }
    }

    // timeScale
    protected BCryptFloat __m_fTimeScale = new BCryptFloat();
    protected float m_fTimeScale
    {
        get { return __m_fTimeScale.val; }
        set { __m_fTimeScale.val = value; }
    }

    // touch fish flag
    public bool m_bFishTouch { get; protected set; }

    // animation type
    private BCryptInt __eAniType = new BCryptInt(true);
    protected FISH_ANI_TYPE m_eAniType
    {
        get { return (FISH_ANI_TYPE)__eAniType.val; }
        set { __eAniType.val = (int)value; }
    }

    // current fish state
    private BCryptInt __eFishState = new BCryptInt(true);
    /// <summary>
    /// m_eFishState is the index Update uses into m_delUpdateFishFunc, so every value assigned to
    /// it must either be negative or have a matching slot in that array.
    /// </summary>
    protected FISH_STATE m_eFishState
    {
        get { return (FISH_STATE)__eFishState.val; }
        set { __eFishState.val = (int)value; }
    }

    // old fish state
    private BCryptInt __eOldFishState = new BCryptInt(true);
    /// <summary>
    /// Holds the state saved by Pause so that Resume can restore it.
    /// </summary>
    private FISH_STATE m_eOldFishState
    {
        get { return (FISH_STATE)__eOldFishState.val; }
        set { __eOldFishState.val = (int)value; }
    }

    // activation time of current cycle
    protected BCryptFloat __m_fCycleTime = new BCryptFloat();
    /// <summary>
    /// Seconds spent in the current fighting step cycle. UpdateFighting1StepCycle adds to it and
    /// resets it when the stamina is reached, and UpdateReady zeroes it between fish.
    /// </summary>
    protected float m_fCycleTime
    {
        get { return __m_fCycleTime.val; }
        set { __m_fCycleTime.val = value; }
    }

    #endregion

    /// <summary>
    /// When false, UpdatePostHanging returns at once. This freezes the landed fish's struggling,
    /// rotation and touch handling without leaving the PostHanging state.
    /// </summary>
    public bool m_bUpdatePostHanging = true;

    public bool IsPauseForBeginner
    {
        set { m_bPauseForBeginner = value; }
        get { return m_bPauseForBeginner; }
    }


    public float m_fModelXSize { get; protected set; }

    private void Start()
    {
        // Swim is the starting animation type, so SetAniSpeed and StopAnimation address the swim
        // clip until another clip is recorded in m_eAniType.
        m_eAniType = FISH_ANI_TYPE.Swim;
        // The jump and splash particle systems belong to the shared InGameProc; this fish only
        // moves them and plays or stops them.
        m_InGameProc = Singleton<InGameProc>.Instance;
        m_tmJumpParticle = m_InGameProc.m_objJumpParticle.transform;
        m_tmSplashParticle = m_InGameProc.m_objSplashParticle.transform;
        // Indexed by (int)FISH_STATE in Update, so the order of these entries must follow the
        // enum's numeric values exactly. Inserting or removing one shifts every later state onto
        // the wrong handler. States that need no per-frame work here map to UpdateIdle.
        m_delUpdateFishFunc = new UpdateFishFunc[]
        {
            new UpdateFishFunc(UpdateReady),
            new UpdateFishFunc(UpdateIdle),
            new UpdateFishFunc(UpdateBiteLure),
            new UpdateFishFunc(UpdateRunAway),
            new UpdateFishFunc(UpdateIdle), // PreFighting: not entered in the fishing scene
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
            new UpdateFishFunc(UpdateIdle), // Retry: not entered in the fishing scene
            new UpdateFishFunc(UpdateIdle), // GiveUp: not entered in the fishing scene
            new UpdateFishFunc(UpdateFlee),
            new UpdateFishFunc(UpdatePostFlee),
            new UpdateFishFunc(UpdateNamedPreLineBreaking)
        };

        // Resets the shared cycle state for the new fish; Update runs a cycle handler only for
        // non-negative cycle states.
        TargetFishInfo.m_eCycleState = FIGHTING_CYCLE_STATE.Invalid;
        // Indexed by (int)FIGHTING_CYCLE_STATE in Update, so these entries must follow that enum's
        // numeric order in the same way as the state table.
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
        // A negative state stops all per-frame work for this fish, including the fighting-cycle
        // handler below.
        if ((int)m_eFishState < 0)
            return;

        // Exactly one state handler runs per frame. A handler that calls SetFishState takes effect
        // on the next frame's dispatch, not this one.
        m_delUpdateFishFunc[(int)m_eFishState]();

        // The cycle handler runs after the state handler, so it sees any state change made this
        // frame; during NamedPreLineBreaking the cycle is frozen.
        if ((int)TargetFishInfo.m_eCycleState >= 0)
        {
            if (m_eFishState != FISH_STATE.NamedPreLineBreaking)
                m_delUpdateCycleFunc[(int)TargetFishInfo.m_eCycleState]();
        }
    }

    /// <summary>
    /// Freezes the fish: the jump timer stops, the current clip's speed drops to zero, and the
    /// state is saved for Resume and parked in Idle. Calling Pause twice overwrites the saved state
    /// with Idle, and Resume then leaves the fish Idle.
    /// </summary>
    public void Pause()
    {
        // StopCoroutine with a string only stops coroutines that were started with the same
        // string, which is why every TimeToJump start in this class uses the string form.
        StopCoroutine("TimeToJump");
        SetAniSpeed(0f);
        m_eOldFishState = m_eFishState;
        m_bPauseState = true;
        SetFishState(FISH_STATE.Idle);
    }

    public void Resume()
    {
        // Resume without a preceding Pause only logs a warning and changes nothing.
        if (!m_bPauseState)
        {
            if (D.L)
                Debug.LogWarning("!PauseState");
            return;
        }

        // Speed 1 applies to whichever clip m_eAniType names, which is the clip Pause froze unless
        // another animation was recorded in between.
        SetAniSpeed(1f);

        // A saved Idle is not restored, because the paused fish is already Idle.
        if (m_eOldFishState != FISH_STATE.Idle)
            SetFishState(m_eOldFishState);

        m_bPauseState = false;

        // Pause stopped the jump timer; it starts again here.
        StartCoroutine("TimeToJump", 3.5f);
    }

    /// <summary>
    /// Init object
    /// </summary>
    public virtual void Init()
    {
        // Clears the named-fail flag and assigns InvalidState, so no state from an earlier fish
        // carries over.
        m_bNamedFailProcess = false;
        m_eFishState = FISH_STATE.InvalidState;

        m_tmFish = transform;
        // The first child is taken as the animated model; every animation call in this class goes
        // through it.
        m_objAniFish = m_tmFish.GetChild(0).gameObject;
    }

    /// <summary>
    /// Init object
    /// </summary>
    protected virtual IEnumerator Init(Vector3 vLurePos)
    {
        // Each yield return 0 waits one frame, so the setup below is spread over five frames and
        // the fish reaches Hooking only at the end. m_tmFish must already be set, which
        // Init(Vector3, Transform) does before starting this coroutine.
        yield return 0;
        m_eFishState = FISH_STATE.InvalidState;
        m_bNamedFailProcess = false;
        m_vFishPos = vLurePos;
        m_objAniFish = m_tmFish.GetChild(0).gameObject;

        // Set camera culling
        yield return 0;
        // BasedOnRenderers lets Unity skip animating the fish while it is not visible; the jump
        // states switch it to AlwaysAnimate.
        m_animationFish = m_objAniFish.GetComponentInChildren<Animation>();
        m_animationFish.cullingType = AnimationCullingType.BasedOnRenderers;

        // Set dummy position
        yield return 0;
	    // m_tmLureDummy is filled here through the out parameter. Every later read of the mouth
	    // position, by jumps, particles and the line end, depends on it.
	    UnityUtil.SetTag(m_tmFish, "Dummy_mouth", "LureDummy", out m_tmLureDummy);

		// Set layer (Layer Change Culling)
		UnityUtil.SetLayerRecursively(m_tmFish, UnityLayer.Fish);

	    yield return 0;
        // Scale, HP, power, run-away and jump parameters must be in TargetFishInfo before Hooking
        // starts, because the following states read them from there.
        SetFightingFishInfo();

        yield return 0;

        // The fish is ready: it bites.
        m_InGameProc.ChangeFishingState(FISHING_STATE.Hooking);
    }


    public virtual void Init(Vector3 vLurePos, Transform tmFish)
    {
        // The transform comes from the caller here instead of from this object, then the rest of
        // the setup runs as a coroutine.
        m_tmFish = tmFish;

        // add for inGameFishActive
        StartCoroutine(Init( vLurePos));
    }

    /// <summary>
    /// Set fish info for scaling
    /// </summary>
    public virtual void SetFightingFishInfo()
    {
        // Derives every per-fight number from the fish's length and its data: model scale, HP, rod
        // power, fighting time, run-away distance, time and speed, and jump settings. It then
        // picks the first movement target. The Init coroutine calls it before Hooking.
        var fFishData = TargetFishInfo.currentFish;

        // fishData에서 최소, 최대길이 불러와서 연산하지 않고 로컬상수로 처리함
        // scale은 길이 0.5 ~ 1.25의 범위에서만 변화되도록 수정함 (24.11.21)
        float scale = TargetFishInfo.m_fFishLength;
        // Example: a length of 0.3 becomes scale 0.5, 2.0 becomes 1.25, and 0.9 stays 0.9.
        if (scale < 0.5f) scale = 0.5f;
        else if (scale > 1.25f) scale = 1.25f;

        // Without a transform, both the scale and the jump height scale are skipped, so
        // m_fJumpHeightScale keeps its previous value.
        if (m_tmFish)
            m_tmFish.localScale = new Vector3(scale, scale, scale);

        // 높이 계수
        if (m_tmFish)
            TargetFishInfo.m_fJumpHeightScale = m_tmFish.localScale.y * fFishData.m_fModelScale;

        // Named fights continue from UserInfo.LastFishRes.m_fFishCurHp; all other fights compute
        // HP from the fish's size.
        if( InGameInfo.IsNamedMode )
            TargetFishInfo.m_fHP = UserInfo.LastFishRes.m_fFishCurHp;
        else
        {
            float _fLengthForHP = TargetFishInfo.m_fFishLengthForHP;

            // 4.1887903 is 4π/3. HP is 4π/3 × (half the HP length) × half-width ratio × (length ×
            // half-height ratio) × 5,000,000, then clamped to 0.01…4,879,909. The upper clamp is
            // the same constant that normalises HP below.
            TargetFishInfo.m_fHP = 4.1887903f * (_fLengthForHP * 0.5f) * fFishData.m_fHalfWidthRatio
                * (TargetFishInfo.m_fFishLength * fFishData.m_fHalfHeightRatio) * 5000000f;

            TargetFishInfo.m_fHP = MathUtil.Clamp(TargetFishInfo.m_fHP, 0.01f, 4.879909E+06f);
        }
        // Current HP starts equal to full HP; UpdateFighting1StepCycle reads the ratio m_fCurrHP /
        // m_fHP.
        TargetFishInfo.m_fCurrHP = TargetFishInfo.m_fHP;

        // HP is normalised to 0…1 and mapped onto a quarter sine, so power rises fast for small
        // fish and flattens for large ones. HP at half the cap gives sin(π/4)·10 ≈ 7.07, and the
        // cap gives 10.
        float rod_lhs_720 = TargetFishInfo.m_fHP / 4.879909E+06f * Mathf.PI * 0.5f;

        TargetFishInfo.m_fPower = Mathf.Sin(rod_lhs_720) * 10f;

        // Power below 1 uses the fixed minimum. Otherwise the share of the maximum follows the
        // power: 7.07 gives 0.707 × fSecPowerMax.
        if (TargetFishInfo.m_fPower < 1f)
            TargetFishInfo.m_fToEquipPower = EquipData.fSecPowerMin;
        else
            TargetFishInfo.m_fToEquipPower = TargetFishInfo.m_fPower / 10f * EquipData.fSecPowerMax;

       
        // Reference HP of the longest fish of this kind, using the maximum length for both length
        // terms and no clamp; it only scales the fighting time.
        float fMaxHP = 4.1887903f * (fFishData.m_fMaxLength * 0.5f) * fFishData.m_fHalfWidthRatio
                                * (fFishData.m_fMaxLength * fFishData.m_fHalfHeightRatio) * 5000000f;

        TargetFishInfo.m_fStamina = fFishData.m_fStamina;
        // Fighting time ranges from half the stamina up to three quarters of it as HP approaches
        // the reference. Stamina 20 with HP at half of fMaxHP gives 10 + 2.5 = 12.5.
        TargetFishInfo.m_fFightingTime = fFishData.m_fStamina * 0.5f + fFishData.m_fStamina * 0.25f * TargetFishInfo.m_fHP / fMaxHP;
        TargetFishInfo.m_fCurrFightingTime = TargetFishInfo.m_fFightingTime;
        // fPercent is about 0 for the smallest HP and 1 at the cap, and it drives the three
        // run-away values linearly. With fPercent 0.5 the distance is 510, the time 50.5 and the
        // speed 105.
        float fPercent = (TargetFishInfo.m_fHP - 0.01f) / 4.879909E+06f;

        TargetFishInfo.m_fRunAwayDist = 20 + 980 * fPercent;
        TargetFishInfo.m_fRunAwayDist = MathUtil.Clamp(TargetFishInfo.m_fRunAwayDist, 20f, 1000f);
        // The inverse distance runs the other way over the same range: 1000 when the distance is
        // 20, and 20 when it is 1000.
        TargetFishInfo.m_fInvRunAwayDist = 1000 - (TargetFishInfo.m_fRunAwayDist - 20);

        TargetFishInfo.m_fRunAwayTime = 1 + 99 * fPercent;
        TargetFishInfo.m_fRunAwayTime = MathUtil.Clamp(TargetFishInfo.m_fRunAwayTime, 1f, 100f);

        TargetFishInfo.m_fRunAwaySpeed = 10 + 190 * fPercent;
        TargetFishInfo.m_fRunAwaySpeed = MathUtil.Clamp(TargetFishInfo.m_fRunAwaySpeed, 10f, 200f);

        #region Zoomin ZoomOut

        // Fight speed starts at 1. UpdateFighting halves it when pre-landing begins, and
        // CheckVirtualZone restores it.
        TargetFishInfo.m_fSpeed = 1.0f;

        // Jumps and zoom-in jumps follow the fish data.
        TargetFishInfo.m_bEnableZoomInJump = true;
        TargetFishInfo.m_fJumpChance = fFishData.m_fJumpPercent;
        // The zoom-in chance is a running value. IsZoomInJump raises it after each failed roll,
        // and CheckZoomInZone puts it back to this base after a zoom-in jump.
        TargetFishInfo.m_iZoomInJumpChance = fFishData.m_iZoomInJumpChance;
        #endregion

        // The fight starts with no jump in progress and no line-break counting.
        TargetFishInfo.m_bJump = false;
        TargetFishInfo.m_fJumpTimeMin = fFishData.m_fMinJumpTime;
        TargetFishInfo.m_fJumpTimeMax = fFishData.m_fMaxJumpTime;
        TargetFishInfo.m_bCountLineBreak = false;

        // Run time is filled in from the hooking time at landing or at a line break.
        TargetFishInfo.m_fRunTime = 0f;

        // total length of AniPlay
        m_fSplashTotTime = m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Splash]].length;

        // Default wrap lets these clips play once and stop, which the jump states rely on when
        // they wait for the clip to stop playing. Landing later switches swim and struggling to
        // Loop.
        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]].wrapMode = WrapMode.Default;
        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Splash]].wrapMode = WrapMode.Default;
        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]].wrapMode = WrapMode.Default;

        // Picks the first movement target of the fight from the current m_vFishPos.
        ResetMovementVariable();
    }

    public Vector3 GetPosition()
    {
        return m_vFishPos;
    }

    /// <summary>
    /// Needs the mouth dummy found by the Init coroutine.
    /// </summary>
    public Vector3 GetLureDummyPosition()
    {
        return m_tmLureDummy.position;
    }

    /// <summary>
    /// Changes the speed of the clip named by m_eAniType. If a clip is cross-faded in without
    /// updating m_eAniType, this may not be the clip that is visibly playing.
    /// </summary>
    public void SetAniSpeed(float fSpeed)
    {
        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)m_eAniType]].speed = fSpeed;
    }

    protected void PlayAnimation(FISH_ANI_TYPE eType)
    {
        PlayAnimation(eType, WrapMode.Default);
    }

    /// <summary>
    /// Sets facing, height and wrap for the given clip, records it as m_eAniType and plays it. Jump
    /// and Splash face +90° or −90° yaw by TargetFishInfo.m_bMoveRight and lift the fish to the
    /// jump depth times the jump height scale. eMode is applied only to Swim and Struggling.
    /// </summary>
    protected void PlayAnimation(FISH_ANI_TYPE eType, WrapMode eMode)
    {
        #region FISH ANI PLAY SETTING
        switch (eType)
        {
            case FISH_ANI_TYPE.Jump:
            case FISH_ANI_TYPE.Splash:
                {
                    if (TargetFishInfo.m_bMoveRight)
                        m_tmFish.eulerAngles = new Vector3(0f, 90f, 0f);
                    else
                        m_tmFish.eulerAngles = new Vector3(0f, -90f, 0f);

                    // The transform is placed at the virtual position with the jump height, so the
                    // jump clip starts from there.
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
                    // Struggling snaps the transform to the virtual position without changing its
                    // rotation.
                    m_tmFish.position = m_vFishPos;
                }
                break;
            default:
                break;
        }
        #endregion

        // m_eAniType is set before Play so that SetAniSpeed, StopAnimation, UpdateParticle and
        // StopParticle all address this clip afterwards.
        m_eAniType = eType;
        m_objAniFish.GetComponent<Animation>().Play(FishAni.strAni[(int)eType]);
    }

    protected void StopAnimation()
    {
        m_objAniFish.GetComponent<Animation>().Stop(FishAni.strAni[(int)m_eAniType]);
    }

    /// <summary>
    /// Drives particles from m_bAniStart and m_bAniEnd, which the jump and struggle states set;
    /// each flag fires once and is cleared here. The else-if handles one flag per call, so when
    /// both are set the start comes first and the end on a later call.
    /// </summary>
    protected virtual void UpdateParticle()
    {
        switch (m_eAniType)
        {
            case FISH_ANI_TYPE.Jump:
                {
                    if (m_bAniStart)
                    {
                        m_bAniStart = false;
                        // The jump particle goes to the water surface (y 0) straight under the
                        // mouth, both when the fish leaves the water and when it re-enters.
                        Vector3 vWaterPos = m_tmLureDummy.position;
                        vWaterPos.y = 0f;
                        m_tmJumpParticle.position = vWaterPos;
                        // The size grows with the fish's scale through GetParticleSize.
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
                    // The splash emitter follows the mouth every frame, just above the surface and
                    // half a scale unit nearer along z, whether or not a flag fired.
                    Vector3 vWaterPos = m_tmLureDummy.position;
                    vWaterPos.y = 0.1f;
                    vWaterPos.z -= 0.5f * m_tmFish.localScale.x;
                    m_tmSplashParticle.position = vWaterPos;
                }
                break;

            case FISH_ANI_TYPE.Struggling:
                {
                    // While struggling, the two flags alternate as the mouth crosses the surface.
                    // Rising above y 0 plays a size-7 splash and arms the end flag; sinking below
                    // 0 stops it and arms the start flag again. UpdatePreLanding sets both flags,
                    // so the first surface break splashes.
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

                    Vector3 vWaterPos = m_tmLureDummy.position;
                    // 네임드 전투 모션 끝나는 시점에서 높이가 있음.
                    if (m_eFishState == FISH_STATE.NamedPreLineBreaking)
                    {
                        // In NamedPreLineBreaking the splash sits at a fixed height of 0.5 and one
                        // unit nearer, instead of following the fish's scale.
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

    /// <summary>
    /// Scale 0.5 gives 4, scale 1.0 gives 5, and the largest fighting scale, 1.25, gives 5.5.
    /// </summary>
    protected float GetParticleSize()
    {
        return 4.0f + 2.0f * (m_tmFish.localScale.x - 0.5f);
    }

    /// <summary>
    /// Stops the emitter tied to the current animation type; Splash and Struggling share the splash
    /// system.
    /// </summary>
    protected void StopParticle()
    {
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

    /// <summary>
    /// Self-rescheduling jump timer. After the wait it may start a jump, then it starts itself
    /// again by name with a random delay between the fish's minimum and maximum jump times, so it
    /// runs until it is stopped by name.
    /// </summary>
    protected virtual IEnumerator TimeToJump(float fWaitTime)
    {
        yield return new WaitForSeconds(fWaitTime);

        // Groggy, temporary groggy and stun cycles suppress the jump roll but not the
        // rescheduling.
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
            // Random.Range with ints excludes the upper bound, so nChance is 0…99 and
            // m_fJumpChance acts as a percentage: a jump chance of 30 jumps on 30 of the 100
            // values.
            int nChance = Random.Range(0, 100);
            if (nChance < TargetFishInfo.m_fJumpChance)
            {
                TargetFishInfo.m_bJump = true;

                nChance = Random.Range(0, 10);
                // Random.Range(0, 2) returns 0 or 1, picking the rough or the soft camera chase
                // speed with equal odds.
                var fVSpeed = Random.Range(0, 2) == 0 ? InGameData.fChaseRoughVSpeed : InGameData.fChaseSoftVSpeed;
                m_InGameProc.m_MainCamObject.SetChasingVSpeed(fVSpeed);

                // The jump clip starts before the state change, so PreJumping can watch the mouth
                // rise; the line curves and the rod straightens for the jump.
                PlayAnimation(FISH_ANI_TYPE.Jump);

                SetFishState(FISH_STATE.PreJumping);
                m_InGameProc.m_FishLineObject.SetLineState(LINE_STATE.Curve);
                m_InGameProc.m_RodObject.SetRodState(ROD_STATE.Straighten);
            }
        }

        float fNextTime = Random.Range(TargetFishInfo.m_fJumpTimeMin, TargetFishInfo.m_fJumpTimeMax);

        StartCoroutine("TimeToJump", fNextTime);
    }

    /// <summary>
    /// Moves the virtual x toward m_fTargetPos at m_fTargetSpeed in the direction of the flag. When
    /// it passes the target, x snaps there and MoveBackAndForth takes over. The zoom-in zone is
    /// checked only during this targeted run. Example: from x 0 to target 2 at speed 4 takes about
    /// half a second.
    /// </summary>
    private void MoveTarget()
    {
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

    /// <summary>
    /// Swings between m_fMoveMin and m_fMoveMax at m_fMoveSpeed, flipping the direction flag at
    /// each bound, until m_fMoveTime has passed; then ResetMovementVariable picks a new target.
    /// Outside ±3.9 it only steps back inward and skips the timer, so the fish first returns to the
    /// band.
    /// </summary>
    private void MoveBackAndForth()
    {
        m_fAccumTime += Time.deltaTime;

        float fOffsetMove = Time.deltaTime * m_fMoveSpeed;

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
            if (m_fAccumTime > m_fMoveTime)
            {
                m_bTargetMove = true;
                ResetMovementVariable();
                return;
            }
        }


        // The bound is checked after the step, so x can pass a bound by one frame's step before
        // the direction flips.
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

    /// <summary>
    /// Tracks the fish entering a fixed x window. Outside it the zone is Outside; the first frame
    /// inside becomes EnterInto and rolls for a zoom-in jump, and the next frame becomes Inside.
    /// This gives only one roll per entry, and leaving the window re-arms it.
    /// </summary>
    private void CheckZoomInZone()
    {
        if (m_vFishPos.x < -1.179421f
            || m_vFishPos.x > 0.655578f)
        {
            m_eZoomInZone = ZOOM_IN_ZONE.Outside;

            return;
        }

        switch (m_eZoomInZone)
        {
            case ZOOM_IN_ZONE.EnterInto:
                m_eZoomInZone = ZOOM_IN_ZONE.Inside;
                break;

            case ZOOM_IN_ZONE.Outside:
                m_eZoomInZone = ZOOM_IN_ZONE.EnterInto;

                // A successful roll starts a jump the same way TimeToJump does, plays the camera
                // zoom, and resets the running chance to the fish's base value.
                if (IsZoomInJump() == true)
                {
                    TargetFishInfo.m_bJump = true;

                    PlayAnimation(FISH_ANI_TYPE.Jump);

                    SetFishState(FISH_STATE.PreJumping);
                    m_InGameProc.m_FishLineObject.SetLineState(LINE_STATE.Curve);
                    m_InGameProc.m_RodObject.SetRodState(ROD_STATE.Straighten);

                    TargetFishInfo.m_iZoomInJumpChance = TargetFishInfo.currentFish.m_iZoomInJumpChance;

                    m_InGameProc.m_MainCamObject.PlayZoomInOut();
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Rolls for a zoom-in jump unless zoom-in jumps are disabled, the cycle is groggy, temporary
    /// groggy or stun, or stun damage applies; those cases return false without touching the
    /// chance. A failed roll raises the chance by m_iZoomInJumpChanceUp: base 10 and step 15 give
    /// 10, 25, 40 on successive misses.
    /// </summary>
    private bool IsZoomInJump()
    {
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
        return Random.Range(0, 100);
    }

    /// <summary>
    /// Starts a new targeted run: a random offset and direction from the current x, with the target
    /// clamped to ±3.9. Around the target goes a back-and-forth band of ± a random offset, clamped
    /// the same way, plus random speeds and a stay time from the fish data. Example: x 1 with
    /// offset 2 to the right gives target 3; band offset 1.5 gives min 1.5 and max 3.9.
    /// </summary>
    protected void ResetMovementVariable()
    {
        m_fAccumTime = 0f;
        m_bTargetMove = true;
        m_eZoomInZone = ZOOM_IN_ZONE.Outside;
        FishData fFishData = TargetFishInfo.currentFish;

        float offset_pos = Random.Range(fFishData.m_fCenterOffsetMin, fFishData.m_fCenterOffsetMax);
        // 0 or 1 with equal odds: right or left.
        int rand = Random.Range(0, 2);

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

 

    /// <summary>
    /// Follows the same target and band rules as ResetMovementVariable, but picks the direction
    /// from where the jump ended. Beyond −2.5 the fish heads right, beyond 2.5 it heads left, and
    /// in between it keeps its direction with a 25% chance of reversing. m_fAccumTime,
    /// m_bTargetMove and the zoom-in zone are left unchanged.
    /// </summary>
    private void ResetMovementVariableAfterJump()
    {
        FishData fFishData = TargetFishInfo.currentFish;
        int rand = 0;
        float offset_pos = Random.Range(fFishData.m_fCenterOffsetMin, fFishData.m_fCenterOffsetMax);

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
            // rand2 is 0…99, so values 0–24 flip the direction: 25 of 100.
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

    /// <summary>
    /// Brings y back to the underwater depth without overshoot, rising at 0.5 per second and
    /// sinking at 0.25 per second. Starting 0.5 below the depth, it takes one second.
    /// </summary>
    private void CorrectFishHeight()
    {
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

    /// <summary>
    /// One step of fighting movement: the targeted run or the back-and-forth swing, then the height
    /// correction.
    /// </summary>
    private void UpdateMovement()
    {
        if (m_bTargetMove)
            MoveTarget();
        else
            MoveBackAndForth();

        CorrectFishHeight();
    }

    /// <summary>
    /// Pre-landing drift of one unit per second, bouncing at ±3.9; the caller sets the distance to
    /// the player.
    /// </summary>
    private void UpdatePreLandingMovement()
    {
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

    /// <summary>
    /// While the reel turns forward, the fish rises at 0.5 per second, but only while the mouth is
    /// below 0.15, so reeling holds it near the surface. Without reeling it sinks at the same rate,
    /// down to −0.7. x is fed toward −0.25, z follows the virtual distance, and then the transform
    /// is set.
    /// </summary>
    protected virtual void UpdateStrugglingMovement()
    {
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

    /// <summary>
    /// Keys U and J move the virtual position up and down, and K and H move it along x, by fSpeed
    /// per frame regardless of frame time.
    /// </summary>
    private void ControlFishPosition(float fSpeed)
    {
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
        // Runs once m_fAccumTime, which the caller advances, passes one second. In 30% of cases
        // (0–2 of 0…9) the fish cross-fades into a struggle at normal speed, otherwise into a
        // half-speed swim. The timer restarts after each choice.
        if (m_fAccumTime > 1f)
        {
            m_fAccumTime = 0;

            int nChance = Random.Range(0, 10);
            if (nChance < 3)
            {
                m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]].speed = 1f;
                // That one fish ID stops its clip instead of struggling or swimming.
                if (string.Compare("Ie_2001_01", TargetFishInfo.currentFish.m_strID, true) == 0)
                    StopAnimation();
                else
                {
                    // m_eAniType is updated here because CrossFade does not go through
                    // PlayAnimation.
                    m_eAniType = FISH_ANI_TYPE.Struggling;
                    m_objAniFish.GetComponent<Animation>().CrossFade(FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]);
                }

                if (TargetFishInfo.IsFish) { 
                    m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.FishStruggling);
                }


                // Within a struggle, 2 of the 10 values also show a water ripple.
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

    /// <summary>
    /// Takes effect on the next frame, since Update has already dispatched this frame's handler.
    /// </summary>
    public void SetFishState(FISH_STATE eState)
    {
        m_eFishState = eState;
    }

    /// <summary>
    /// m_tmFish may still be null before Init; in that case only the virtual position is set.
    /// </summary>
    public void SetDefaultFishPos()
    {
        m_vFishPos = MapEnvData.vFishDefaultPos;
        if (m_tmFish != null)
            m_tmFish.position = m_vFishPos;
    }


    /// <summary>
    /// One-frame reset between fish: default position, cycle time zeroed, particles and splash
    /// sound stopped, Fish layer restored, then Idle. The cycle is written directly to RunAwayCycle
    /// instead of going through SetFightingCycleState, so a GroggyCycle left over from the last
    /// fight is cleared too.
    /// </summary>
    private void UpdateReady()
    {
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

    /// <summary>
    /// Clearing the flag here lets UpdateNamedPreLineBreaking run its one-time setup again the next
    /// time that state is entered.
    /// </summary>
    private void UpdateIdle()
    {
        m_bNamedFailProcess = false;
    }

    /// <summary>
    /// One-frame bite setup. It records the hooking time used for run time, refills the fighting
    /// time, takes the virtual distance from the lure and sets the run-away limit. RunAway switches
    /// to the RunAway state after 0.03 seconds, and Idle holds meanwhile so this setup runs only
    /// once.
    /// </summary>
    private void UpdateBiteLure()
    {
        SetDefaultFishPos();
        TargetFishInfo.m_fHookingTime = Time.time;
        TargetFishInfo.m_fCurrFightingTime = TargetFishInfo.m_fFightingTime;
        TargetFishInfo.m_fVirtualDist = m_vFishPos.z = m_InGameProc.m_LureObject.GetVirtualDist();

        SetRunAwayCurrDist();

        StartCoroutine(RunAway());
        SetFishState(FISH_STATE.Idle);
    }

    /// <summary>
    /// The run ends m_fRunAwayDist beyond the point where the fish bit: a bite at 30 with a
    /// distance of 510 gives a limit of 540.
    /// </summary>
    private void SetRunAwayCurrDist()
    {
        TargetFishInfo.m_fRunAwayCurrDist = TargetFishInfo.m_fRunAwayDist + TargetFishInfo.m_fVirtualDist;
    }

    private IEnumerator RunAway()
    {
        yield return new WaitForSeconds(0.03f);
        SetFishState(FISH_STATE.RunAway);
        // The cycle change goes through SetFightingCycleState, so it does not apply while the
        // cycle is GroggyCycle.
        SetFightingCycleState(FIGHTING_CYCLE_STATE.RunAwayCycle);
    }

    /// <summary>
    /// The virtual distance grows at m_fRunAwaySpeed while the drawn fish follows the lure with z
    /// capped at 10.5; at speed 105, a run of 510 takes about 4.9 seconds. Past the limit, the
    /// fight starts: jump timer after 3.5 s, fishing state Fighting or TutFighting, a random target
    /// within ±3.9, and the 2-step cycle unless stun damage is set.
    /// </summary>
    private void UpdateRunAway()
    {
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

        // The limit follows the distance once the run is over.
        if (TargetFishInfo.m_fVirtualDist > TargetFishInfo.m_fRunAwayCurrDist)
        {
            TargetFishInfo.m_fRunAwayCurrDist = TargetFishInfo.m_fVirtualDist;

            if (D.L)
                Debug.LogError("FISH_STATE.Fighting");
            
            SetFishState(FISH_STATE.Fighting);
            StartCoroutine("TimeToJump", 3.5f);
            // The run ends the braking: the tutorial braking goes on to its own fighting state.
            if (m_InGameProc.m_eFishingState == FISHING_STATE.TutBraking)
                m_InGameProc.ChangeFishingState(FISHING_STATE.TutFighting);
            else
                m_InGameProc.ChangeFishingState(FISHING_STATE.Fighting);

            // randomization
            m_fTargetPos = Random.Range(-3.9f, 3.9f);

            // The direction points to the side where the random target lies.
            TargetFishInfo.m_bMoveRight = m_fTargetPos > 0.0 ? true : false;
            TargetFishInfo.m_bFightingTime = false;

            if (InGameInfo.m_bStunDamaged == false)
                SetFightingStepCycle(FIGHTING_CYCLE_STATE.Fighting2StepCycle);
        }
        else
        {
            // During the run, the line end tracks the drawn position every frame.
            m_InGameProc.m_FishLineObject.SetEndPointPosition(m_vFishPos);
        }
    }

    /// <summary>
    /// Stops the timer by name and clears the jump flag, so movement in UpdateFighting resumes.
    /// </summary>
    public void StopFishJump()
    {
        StopCoroutine("TimeToJump");
        TargetFishInfo.m_bJump = false;
    }

    // in this state, we will check if distance is under training distance
    private void UpdateFighting()
    {
        // Below 10.5 the fish leaves the virtual zone: jumps stop, speed halves and pre-landing
        // begins. CheckVirtualZone undoes this if the distance grows back to 10.5.
        if (TargetFishInfo.m_fVirtualDist < 10.5f)
        {
            StopFishJump();
            TargetFishInfo.m_fSpeed *= 0.5f;
            SetFishState(FISH_STATE.PreLanding);
            return;
        }

        if (TargetFishInfo.m_bJump) // Stop moveMent when fish is jumping
            return;

        // Movement and the line end update only while no jump is in progress.
        UpdateMovement();
        m_InGameProc.m_FishLineObject.SetEndPointPosition(m_vFishPos);
    }

    private void UpdatePreJumping()
    {
        // AlwaysAnimate keeps the jump clip running even when the fish leaves the camera view,
        // since this state and the next read the mouth dummy's position every frame.
        if (m_animationFish != null)
            m_animationFish.cullingType = AnimationCullingType.AlwaysAnimate;

        // The jump counts as started once the mouth rises above the underwater depth times the
        // jump height scale; until then the state waits and follows the mouth.
        if (m_tmLureDummy.position.y > InGameData.fUnderWaterDepth * TargetFishInfo.m_fJumpHeightScale)
        {
            // m_bAniStart makes the next UpdateParticle call, in the Jumping state, play the
            // particle for leaving the water.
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

        m_vFishPos = m_tmLureDummy.position;
        m_InGameProc.m_FishLineObject.SetEndPointPosition(m_tmLureDummy.position);
    }

    private void UpdateJumping()
    {
        m_vFishPos = m_tmLureDummy.position;
        m_InGameProc.m_FishLineObject.SetEndPointPosition(m_tmLureDummy.position);

        // The jump ends when the mouth of a Jump clip drops back under the scaled underwater
        // depth. For Splash it ends when the clip is within 0.18 s of its length or the mouth is
        // below the splash depth.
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
            // m_bAniEnd lets UpdateParticle play the re-entry particle.
            m_bAniEnd = true;
            EquipInfo.m_bLoseTension = false;
            m_InGameProc.m_FishLineObject.SetLineState(LINE_STATE.Straight);

            // The rod's jerking state is kept only after a successful jerk.
            if (InGameInfo.m_bRodJerkSuccess == false)
                m_InGameProc.m_RodObject.ResetJerkingVariable();

            SetFishState(FISH_STATE.PostJumping);

            // burst prevention
            m_vFishPos.z = 10.5f;
        }

        // Runs on every Jumping frame, handling the start flag on the first frame and the end flag
        // after the jump ends.
        UpdateParticle();
    }

    /// <summary>
    /// Waits for the clip to finish while the height is corrected. Then it clears the jump flag,
    /// starts swimming, chooses movement from the landing point and returns to Fighting.
    /// </summary>
    private void UpdatePostJumping()
    {
        CorrectFishHeight();
        m_InGameProc.m_FishLineObject.SetEndPointPosition(m_vFishPos);

        if (m_objAniFish.GetComponent<Animation>().isPlaying)
            return;

        TargetFishInfo.m_bJump = false;

        // While fighting, only the line end follows m_vFishPos; the transform is not moved.
        m_tmFish.position = Vector3.zero;
        m_objAniFish.GetComponent<Animation>().Play(FishAni.strAni[(int)FISH_ANI_TYPE.Swim]);
    
        ResetMovementVariableAfterJump();
        SetFishState(FISH_STATE.Fighting);
    }

    /// <summary>
    /// Returns false while the virtual distance is under 10.5. At 10.5 or more the fish goes back
    /// to fighting: the jump timer restarts, the transform drops to y −2.75, speed returns to 1, a
    /// new target is chosen, particles stop and the swim clip plays. Callers return at once when
    /// this is true.
    /// </summary>
    protected bool CheckVirtualZone()
    {
        // 현실 존이면 종료
        if (TargetFishInfo.m_fVirtualDist < 10.5f)
        {
            return false;
        }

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
        if (CheckVirtualZone())
            return;

        // Under 9 the struggle begins; between 9 and 10.5 the fish drifts with
        // UpdatePreLandingMovement at the virtual distance.
        if (TargetFishInfo.m_fVirtualDist < 9f)
        {
            // A groggy fish scales down the fishing info panel.
            if (TargetFishInfo.m_eCycleState == FIGHTING_CYCLE_STATE.GroggyCycle)
                m_InGameProc.m_InGameFishingInfo.SetFishingInfoState(FISHING_INFO_STATE.ScaleDown);

            // The direction points back toward x 0.
            TargetFishInfo.m_bMoveRight = m_vFishPos.x < 0.0 ? true : false;

            // Both flags are set, so UpdateParticle's struggle branch starts from the start flag
            // and splashes at the first surface break.
            m_bAniStart = m_bAniEnd = true;

            PlayAnimation(FISH_ANI_TYPE.Struggling, WrapMode.Loop);

            m_InGameProc.m_FishLineObject.SetLineState(LINE_STATE.Straight);

            SetFishState(FISH_STATE.Struggling);
        }
        else
        {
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

        // Under 4.5 landing begins: particles and clip stop, the info panel is dismissed, the
        // fishing state goes to Landing or TutLanding, the cycle is cleared unless groggy, and the
        // reel sound and boost effect end. The movement below still runs this frame.
        if (TargetFishInfo.m_fVirtualDist < 4.5f)
        {
            StopParticle();
            StopAnimation();

            m_InGameProc.m_InGameFishingInfo.SetFishingInfoState(FISHING_INFO_STATE.Dismiss);
            if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
                m_InGameProc.ChangeFishingState(FISHING_STATE.TutLanding);
            else
                m_InGameProc.ChangeFishingState(FISHING_STATE.Landing);
            SetFightingCycleState(FIGHTING_CYCLE_STATE.Invalid);

            m_InGameProc.StopEffectSound(INGAME_EFFECT_SOUND.Reeling);

            m_InGameProc.m_uiInGamePanel.ActiveReelBoostEffect(false);
        }

        UpdateStrugglingMovement();
        // The fish faces the rod's end guide, and the line end follows the mouth.
        m_tmFish.LookAt(m_InGameProc.m_RodObject.GetEndGuide());
        m_InGameProc.m_FishLineObject.SetEndPointPosition(m_tmLureDummy.position);

        UpdateParticle();
    }

    /// <summary>
    /// Prepares the lift. The scale comes from the length clamped to 0.3…1.5, and the start
    /// position lies between the centre and left or right landing spot by camera yaw. Lift target,
    /// speeds and duration come from the short or long ranges, and the mouth offset is kept for the
    /// hanging position.
    /// </summary>
    protected virtual void SetLandingFishScale()
    {
        float scale = TargetFishInfo.m_fFishLength;

        if (scale < 0.3f)
            scale = 0.3f;
        else if (scale > 1.5f)
            scale = 1.5f;

        m_tmFish.localScale = new Vector3(scale, scale, scale);

        // The jump height ratio is clamped to 0.5…1.5, and fLiftbuf maps it to 0…1 for the
        // interpolations below; a ratio of 1.0 gives 0.5, halfway between each Min and Max.
        float heightRatio = TargetFishInfo.m_fJumpHeightScale;

        if (heightRatio < 0.5f)
            heightRatio = 0.5f;
        else if (heightRatio > 1.5f)
            heightRatio = 1.5f;

        float fLiftbuf = heightRatio - 0.5f;

        // After the clamp only two bands apply: ratios under 1 add 0.5 z per second during
        // lifting, and the rest add 1.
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

        // Yaw 0…180 blends from the centre spot toward the right one at 0.2 per degree, so 2.5° is
        // halfway and 5° reaches it. Negative yaw, or yaw past 180 taken as 360 − yaw, blends
        // toward the left spot the same way.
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

        // Larger height ratios start farther away, by 0.3 per unit of ratio.
        vInitPos.z += heightRatio * 0.3f;

        m_tmFish.position = vInitPos;

        // pure lifting value

        m_fLiftStartY = vInitPos.y;

        m_vLiftingTarget = vInitPos;

        // Special hits use the long height, speed and animation ranges and the long lift time; all
        // other fish use the short ones.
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

        m_fLiftTime = TargetFishInfo.m_bSpecialHit ? FishDefData.fLiftingLongTime : FishDefData.fLiftingShortTime;

        Vector3 vMouth = m_tmLureDummy.position;
        // The mouth offset is taken before the 75° roll below; SetLandingFishPosition subtracts it
        // to put the mouth at the hanging spot.
        m_vMouthOffset = vMouth - vInitPos;
        m_tmFish.Rotate(0f, 0f, 75f);
    }

    /// <summary>
    /// One-frame landing setup. It sets the lift parameters and run time, resets flags and timers,
    /// loops swim and struggle with struggling cross-faded in, attaches the line to the mouth in
    /// landing mode, shows the lure, starts the lens coroutine and goes to Lifting.
    /// </summary>
    private void UpdateLanding()
    {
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

        // Real time is recorded because Lifting slows Time.timeScale; the five-second real-time
        // cap there depends on it.
        m_fBeginLiftingTime = Time.realtimeSinceStartup;
        SetFishState(FISH_STATE.Lifting);        
    }

    protected virtual void UpdateLifting()
    {
        // m_fAccumTime uses scaled time, which shrinks as the slow motion deepens, so in real time
        // the lift can run past m_fLiftTime. The realtimeSinceStartup check ends it after 5 real
        // seconds in any case.
        m_fAccumTime += Time.deltaTime;

        if (m_fAccumTime > m_fLiftTime || Time.realtimeSinceStartup - m_fBeginLiftingTime > 5.0f)
        {
            // Clip speed and time scale go back to 1 before the white-out starts.
            SetAniSpeed(1.0f);
            Time.timeScale = 1.0f;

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
            // Time.timeScale is global, so every scaled timer and WaitForSeconds slows with it
            // until it is restored.
            Time.timeScale = m_fTimeScale;

            // The fish moves toward the lift target, its clip slows toward a stop, it creeps along
            // z by m_fLiftAddZ per second, and it rolls 30° per second.
            m_tmFish.position = MathUtil.SimpleFeedback(m_tmFish.position, m_vLiftingTarget, m_fLiftSpeed, Time.deltaTime);
            m_fLiftCurrAniSpeed = MathUtil.SimpleFeedbackFloat(m_fLiftCurrAniSpeed, 0f, m_fLiftAniSpeed, Time.deltaTime);
            SetAniSpeed(m_fLiftCurrAniSpeed);

            Vector3 vFishPos = m_tmFish.position;
            vFishPos.z += Time.deltaTime * m_fLiftAddZ;
            m_tmFish.position = vFishPos;

            m_tmFish.Rotate(0f, 0f, Time.deltaTime * 30f);
        }
    }

    /// <summary>
    /// WaitForSeconds follows Time.timeScale, so during the lift's slow motion the one-second wait
    /// lasts longer in real time. Motion blur is for boss, special and named fish; the lens effect
    /// also covers hidden hits.
    /// </summary>
    protected virtual IEnumerator CameraLensEffect()
    {
        yield return new WaitForSeconds(0.03f);
        if (TargetFishInfo.m_bBossHit || TargetFishInfo.m_bSpecialHit || InGameInfo.IsNamedMode)
            m_InGameProc.ActiveMotionBlur(true);

        yield return new WaitForSeconds(1.0f);
        if (TargetFishInfo.m_bBossHit || TargetFishInfo.m_bHiddenHit || TargetFishInfo.m_bSpecialHit || InGameInfo.IsNamedMode)
            m_InGameProc.m_LensEffectObject.SetLensEffState(LENS_EFF_STATE.StartLensEffect);
    }

    /// <summary>
    /// The lure and the line end follow the mouth every frame while the white-out plays.
    /// </summary>
    protected virtual void UpdateWhiteOut()
    {
        m_InGameProc.m_LureObject.SetLurePosition(m_tmLureDummy.position);
        m_InGameProc.m_FishLineObject.SetEndPointPosition(m_tmLureDummy.position);
    }

    /// <summary>
    /// Places the hanging fish so its mouth sits at a spot interpolated by length between
    /// vLandMouthPosMin (0.3 and below) and vLandMouthPosMax (1.5 and above); length 0.9 is
    /// halfway. y and z are shifted back by the mouth offset from SetLandingFishScale, while x is
    /// taken as is.
    /// </summary>
    protected void SetLandingFishPosition()
    {
        Vector3 vPos = Vector3.zero;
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

        Vector3 vHangingPos = vPos - m_vMouthOffset;
        vHangingPos.x = vPos.x;

        m_tmFish.position = vHangingPos;
    }

    protected virtual void UpdateHanging()
    {
        // One-frame setup for the caught fish: normal time, reset timers and touch state, the
        // hanging position, presentation effects and the success popup, then PostHanging.
        Time.timeScale = 1.0f;

        m_bRotCCW = false;
        m_fTouchTime = 0f;
        m_fAccumTime = 0f;
        m_fAccumRotTime = 0f;

        SetLandingFishPosition();

        // touch movement
        m_vTouchAngle.x = 0 < Random.Range(0, 2) ? 0f : 180f;
        // The x phase is 0° or 180° at random, which flips the side of the first sideways swing. A
        // z phase of 270° makes sin + 1 zero, so the forward offset starts at the rest position.
        m_vTouchAngle.z = 270f;
        m_vTouchStartPos = m_tmFish.position;

        m_vTouchEndPos.x = m_tmFish.position.x + 0.05f;
        m_vTouchEndPos.z = m_tmFish.position.z + 0.15f;

        ResetTouchFish();

        // calculate first touch
        m_fTouchTime = 0f;
        // The first touch always vibrates.
        m_bFishTouchVib = true;

		UnityUtil.SetLayerRecursively(m_tmFish, UnityLayer.Second_Object);

        if (!UserInfo.LowPerformanceDevice)
            m_InGameProc.ActiveDOF(true);
        else
            m_InGameProc.ActiveDOF(false);

        // Only fish shorter than 5 set the main camera back to Ready.
        if (TargetFishInfo.m_fFishLength < 5.0f)
        {
            m_InGameProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.Ready);
        }
        m_InGameProc.m_FishLineObject.RenderLine(true);
        m_InGameProc.ActiveMotionBlur(false);
        ShowLandingSuccess();
        m_InGameProc.ActiveWaterRipple(true, "LandingWaterDrop");
        SetFishState(FISH_STATE.PostHanging);
    }

    /// <summary>
    /// The line's landing point is set straight above the mouth at height 5, shifted 0.075 to the
    /// side.
    /// </summary>
    protected virtual void SetLandingLineEndPos()
    {
        Vector3 vPos = Vector3.zero;
        vPos.x = m_tmLureDummy.position.x + 0.075f;
        vPos.y = 5f;
        vPos.z = m_tmLureDummy.position.z;

        m_InGameProc.m_FishLineObject.SetFishLandingPoint(vPos);
    }

    /// <summary>
    /// Runs while the caught fish is shown, unless another popup is stacked or m_bUpdatePostHanging
    /// is false. It handles timed struggling, a possible direction change every 3 seconds, the
    /// finger-driven roll, the idle spin, the touch wobble and the line's landing point.
    /// </summary>
    protected virtual void UpdatePostHanging()
    {
        if (PopupCameraManager.StackSize > 1 || !m_bUpdatePostHanging)
            return;

        m_fAccumTime += Time.deltaTime;
        m_fAccumRotTime += Time.deltaTime;
        StrugglingAfterLanding();

        if (m_fAccumRotTime > 3.0f)
        {
            m_fAccumRotTime = 0f;

            // To make fish's rotation differently
            int nChance = Random.Range(0, 10);
            // Values 0–4 of 0…9 flip the spin direction: even odds.
            if (nChance < 5)
                m_bRotCCW = m_bRotCCW ? false : true;
        }

        UpdateFishRotation();

        // With no touches, the fish spins about world Y at 30° per second, scaled by 1 +
        // m_fTouchDeltaX.
        if (Input.touchCount == 0)
        {
            if (m_bRotCCW)
                m_tmFish.Rotate(0f, Time.deltaTime * -30f * (1f + m_fTouchDeltaX), 0f, Space.World);
            else
                m_tmFish.Rotate(0f, Time.deltaTime * 30f * (1f + m_fTouchDeltaX), 0f, Space.World);
        }

        if (Input.touchCount > 0)
        {
            // A new touch counts only if the ray from the touch point passes within half the fish
            // length of the fish's position.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

                if (MathUtil.IsCollideLineSphere(ray.origin, ray.direction, m_tmFish.position, TargetFishInfo.m_fFishLength * 0.5f))
                {
                    ResetTouchFish();
                    m_bFishTouch = true;

                    // Vibration re-arms only if 1.5 s have passed since the last vibration reset
                    // m_fTouchTime.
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
                        // Touching doubles the struggle clip's speed; StrugglingAfterLanding sets
                        // it back to 1 on its next struggle.
                        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]].speed = 2f;
                        m_objAniFish.GetComponent<Animation>().CrossFade(FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]);
                    }

                    m_InGameProc.ActiveWaterRipple(true, "LandingWaterDrop");
                    m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.TouchFish);
                }
            }
        }

        // m_fTouchTime runs all the time; UpdateTouch zeroes it when it vibrates.
        m_fTouchTime += Time.deltaTime;

        if (m_bFishTouch)
            UpdateTouch();

        SetLandingLineEndPos();
    }

    protected void ResetTouchFish()
    {
        // Restarts the wobble at full amplitude, 0.05 sideways and 0.15 forward, and keeps the
        // current phase.
        m_bFishTouch = false;
        m_vTouchAmp = Vector3.zero;
        m_vTouchAmp.x = 0.05f;
        m_vTouchAmp.z = 0.15f;

        // touch한 상태에서 계속 방향이 붙어있어서 추가 (24.11.14)
        m_vTouchAngle.z %= 360f;
        // A phase in the falling half (90°–270°) is mirrored to 180° − z, which has the same sine
        // but lies in the rising half: 200° becomes −20°, both with sine −0.342. The forward
        // offset keeps its value and moves outward again instead of continuing down.
        if (m_vTouchAngle.z > 90f && m_vTouchAngle.z < 270f)
        {
            m_vTouchAngle.z = 180f - m_vTouchAngle.z;
        }
    }

    protected virtual void UpdateTouch()
    {
        // Animates one touch wobble. The amplitudes shrink by 0.01 and 0.03 per second, so both
        // reach zero after 5 seconds, while the phases advance 190° and 160° per second.
        bool bAmpX_Zero, bAmpZ_Zero;
        bAmpX_Zero = bAmpZ_Zero = false;

        Vector3 vFishPos = m_tmFish.position;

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

        // x swings both ways around the start. z adds (sin + 1) × amplitude, which is 0 to twice
        // the amplitude, so the fish only moves forward of its rest position.
        vFishPos.x = m_vTouchStartPos.x + Mathf.Sin(Mathf.Deg2Rad * m_vTouchAngle.x) * m_vTouchAmp.x;
        vFishPos.z = m_vTouchStartPos.z + (Mathf.Sin(Mathf.Deg2Rad * m_vTouchAngle.z) + 1) * m_vTouchAmp.z;

        m_tmFish.position = vFishPos;

        // Once both amplitudes are zero, the wobble ends and the phases are reset as in
        // UpdateHanging.
        if (bAmpX_Zero && bAmpZ_Zero)
        {
            m_bFishTouch = false;
            m_vTouchAngle.x = 0 < Random.Range(0, 2) ? 0f : 180f;
            m_vTouchAngle.z = 270f;
        }

        // Vibrates for 200 ms once per armed touch, and only when the device vibration option is
        // on.
        if (m_bFishTouchVib && OptionInfo.bDeviceVib)
        {
            VibrationSingleton.Instance.Vibe(200); // For 0.2sec
            m_fTouchTime = 0f;
            m_bFishTouchVib = false;
        }
    }

    /// <summary>
    /// While touching, the first finger's horizontal movement this frame rolls the fish by −45 ×
    /// that movement × Time.deltaTime degrees. Afterwards m_fTouchDeltaX decays toward zero each
    /// frame by a Lerp with factor Time.deltaTime.
    /// </summary>
    protected virtual void UpdateFishRotation()
    {
        if (Input.touchCount > 0)
        {
            m_fTouchDeltaX = Input.touches[0].deltaPosition.x;
            m_fTouchOldDeltaX = Input.touches[0].deltaPosition.x;

            m_tmFish.Rotate(Vector3.Lerp(Vector3.zero, new Vector3(0f, 0f, m_fTouchDeltaX * -45f), Time.deltaTime));
        }
        else
        {
            m_fTouchDeltaX = 0f;
            m_fTouchOldDeltaX = 0f;
        }

        m_fTouchDeltaX = Vector3.Lerp(new Vector3(0f, 0f, m_fTouchDeltaX), Vector3.zero, Time.deltaTime * 1f).z;
        m_fTouchOldDeltaX = m_fTouchDeltaX;
    }

    /// <summary>
    /// One-frame line-break setup: the fail popup, the run time, the jump timer and both particles
    /// stopped, then the teasing sequence.
    /// </summary>
    private void UpdateLineBreaking()
    {
        ShowLandingFailCamera();
        TargetFishInfo.m_fRunTime = Time.time - TargetFishInfo.m_fHookingTime;

        StopCoroutine("TimeToJump");
        m_InGameProc.m_JumpParticleSys.Stop();
        m_InGameProc.m_SplashParticleSys.Stop();
        SetFishState(FISH_STATE.Teasing);
    }

    /// <summary>
    /// The setup runs once per visit, and UpdateIdle clears the flag. Setting m_eAniType to
    /// Struggling makes UpdateParticle keep the splash at the named position, and Update skips the
    /// cycle handler in this state.
    /// </summary>
    private void UpdateNamedPreLineBreaking()
    {
        if (!m_bNamedFailProcess)
        {
            m_bNamedFailProcess = true;

            StopCoroutine("TimeToJump");

            m_eAniType = FISH_ANI_TYPE.Struggling;
        }

        UpdateParticle();
    }

    private void ShowLandingFailCamera()
    {
        if (D.L)
            Debug.Log("ShowLandingFailCamera");

        // Nothing happens when no fail popup instance exists. bRetry is captured by the callback,
        // so the value set by a Retry event is still seen when the later Hide event arrives.
        if (PopupLandingFailCamera.Instance != null)
        {
            m_InGameProc.m_FightingMessage.DismissAllPanel(); // Retry버튼 다시 활성화 하기 위해서 //우측 패널 Dismiss
            PopupLandingFailCamera popup = PopupLandingFailCamera.Instance;
            popup.m_strFishID = TargetFishInfo.currentFish.m_strID;
            popup.m_fFishLen = TargetFishInfo.m_fFishLength;
            popup.m_iFishStar = TargetFishInfo.currentFish.m_iRareRate;
            popup.m_bRetry = InGameInfo.IsRetry();
            // Retry fights the same fish again once the popup has gone; every other choice hides it
            // and returns to Ready. The shop opens over the scene from the retry offer.
            bool bRetry = false;
            popup.Show(evt =>
            {
                switch (evt)
                {
                    case LandingFailEvent.Retry:
                    case LandingFailEvent.RetryExperience:
                        bRetry = true;
                        popup.Hide();
                        break;
                    case LandingFailEvent.Shop:
                        InGameSceneManager.Instance.OnShopFromRetry();
                        break;
                    case LandingFailEvent.GiveUp:
                    case LandingFailEvent.SkipWithNoRetry:
                        popup.Hide();
                        break;
                    case LandingFailEvent.Hide:
                        if (bRetry)
                            m_InGameProc.ChangeFishingState(FISHING_STATE.Retry);
                        else
                            ChangeToReady();
                        break;
                }
            });
        }
    }

    /// <summary>
    /// Teasing jumps reuse the normal jump clip with a random camera chase speed.
    /// </summary>
    private void SetNormalTeasing()
    {
        float fVSpeed = Random.Range(0, 2) == 0 ? InGameData.fChaseRoughVSpeed : InGameData.fChaseSoftVSpeed;
        m_InGameProc.m_MainCamObject.SetChasingVSpeed(fVSpeed);

        PlayAnimation(FISH_ANI_TYPE.Jump);
    }

    /// <summary>
    /// The first teasing jump is centred at x 0 and plays the camera zoom.
    /// </summary>
    private void SetZoomInTeasing()
    {
        m_vFishPos.x = 0;
        PlayAnimation(FISH_ANI_TYPE.Jump);
        m_InGameProc.m_MainCamObject.PlayZoomInOut();
    }

    /// <summary>
    /// Entry to the teasing sequence after a line break. While a splash clip plays, the fish
    /// follows the mouth. With a zoom-in chance under 1 there is no teasing, and outside a retry
    /// AfterLineBreake returns to Ready after 3.5 s. A jump already running goes to
    /// TeasingPostJump; otherwise a zoom-in jump starts with the counter reset.
    /// </summary>
    private void UpdateTeasing()
    {
        if (m_objAniFish.GetComponent<Animation>().IsPlaying(FishAni.strAni[(int)FISH_ANI_TYPE.Splash]))
        {
            m_vFishPos = m_tmLureDummy.position;
            return;
        }

        if (TargetFishInfo.m_iZoomInJumpChance < 1f)
        {
            if (InGameInfo.IsRetry() == false)
                StartCoroutine("AfterLineBreake", 3.5f);

            m_tmFish.position = Vector3.zero;
            SetFishState(FISH_STATE.Idle);
            return;
        }

        if (TargetFishInfo.m_bJump)
        {
            m_InGameProc.m_MainCamObject.SetCameraShaking(true);
            SetFishState(FISH_STATE.TeasingPostJump);
            return;
        }

        m_iJumpCnt = 0;
        TargetFishInfo.m_bJump = true;
        SetZoomInTeasing();
        SetAniSpeed(1f);
        SetFishState(FISH_STATE.TeasingPreJump);
    }

    /// <summary>
    /// Each further teasing jump first turns back from beyond ±3.9, then starts a normal jump.
    /// </summary>
    private void UpdateTeasingRecursive()
    {
        if (m_objAniFish.GetComponent<Animation>().IsPlaying(FishAni.strAni[(int)FISH_ANI_TYPE.Splash]))
        {
            m_vFishPos = m_tmLureDummy.position;
            return;
        }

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

    /// <summary>
    /// Same trigger as UpdatePreJumping, but it moves on to TeasingJump and follows the mouth from
    /// the first frame.
    /// </summary>
    private void UpdateTeasingPreJump()
    {
        m_vFishPos = m_tmLureDummy.position;

        if (m_animationFish != null)
            m_animationFish.cullingType = AnimationCullingType.AlwaysAnimate;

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

        if (InGameInfo.IsNamedMode)
        {
            // In named mode, time scale eases toward 0.7 with rate 1 until the jump begins, then
            // snaps to 0.7.
            Time.timeScale = MathUtil.SimpleFeedbackFloat(Time.timeScale, 0.7f, 1f, Time.deltaTime);
            // while teasing jump slow motion
            if (m_eFishState == FISH_STATE.TeasingJump)
                Time.timeScale = 0.7f;
        }
    }

    /// <summary>
    /// Ends on the same conditions as UpdateJumping, with a 0.8-second vibration when a Jump clip
    /// dives, then moves on to TeasingPostJump.
    /// </summary>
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

            // The fish is pushed 3 units farther after each teasing jump, capped at 10.5: z 5
            // becomes 8, and z 9 becomes 10.5.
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
        // Waits for the splash clip to finish while correcting the height and, in named mode,
        // easing time back toward 1. Retry and named fights then flee; other fights count the jump
        // and either start another or go Idle and return to Ready after 1.5 s.
        CorrectFishHeight();

        if (InGameInfo.IsNamedMode)
        {
            Time.timeScale = MathUtil.SimpleFeedbackFloat(Time.timeScale, 1f, 10f, Time.deltaTime);
        }

        if (m_objAniFish.GetComponent<Animation>().IsPlaying(FishAni.strAni[(int)FISH_ANI_TYPE.Splash]))
            return;

        TargetFishInfo.m_bJump = false;

        m_objAniFish.GetComponent<Animation>().Play(FishAni.strAni[(int)FISH_ANI_TYPE.Swim]);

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
                // Trace: UpdateTeasing sets the counter to 0, so the first, second and third jumps
                // leave it at 1, 2 and 3, and only the third ends the sequence.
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

    /// <summary>
    /// Hides the fail popup after the wait, waits one more second and returns to Ready; both waits
    /// follow Time.timeScale.
    /// </summary>
    private IEnumerator AfterLineBreake(float fWaitTime)
    {
        yield return new WaitForSeconds(fWaitTime);

        if (PopupLandingFailCamera.Instance != null)
        {
            PopupLandingFailCamera.Instance.Hide();
        }

        yield return new WaitForSeconds(1f);

        ChangeToReady();
    }

    /// <summary>
    /// One-frame setup of the escape. The fish goes to the UnderWater layer, swims in a loop and is
    /// placed on the side opposite its direction flag; the longer it is, the farther, deeper along
    /// z and faster it starts. Length 0.8 gives x ∓3.5, z 0.7 and speed 3. The struggle timers
    /// start at zero, so the first underwater struggle can begin at once.
    /// </summary>
    private void UpdateFlee()
    {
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
        m_bStruggle = true;
        m_fRandomTime = 0;
        m_fStruggleTime = 0;
        // The struggle point is random in −0.7…0.7 and is mirrored for fish moving left.
        m_fStrugglePos = Random.Range(-0.7f, 0.7f);
        SetFishState(FISH_STATE.PostFlee);
    }

    /// <summary>
    /// The fish swims in its direction at m_fFleeSpeed; once it is past the struggle point, each
    /// frame also runs UnderWaterAnimation.
    /// </summary>
    private void UpdatePostFlee()
    {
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

    /// <summary>
    /// Alternates two phases. When m_bStruggle is set, the struggle clip plays once; after it
    /// finishes, the swim loop resumes and a wait of 1 to 1.7 seconds starts before the next
    /// struggle. Time accumulates only while the fish is past the struggle point.
    /// </summary>
    private void UnderWaterAnimation()
    {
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

    /// <summary>
    /// While the cycle is GroggyCycle, every request is refused and the rod's jerking state is
    /// reset instead. In this class only direct writes to TargetFishInfo.m_eCycleState, as in
    /// UpdateReady, leave GroggyCycle.
    /// </summary>
    public void SetFightingCycleState(FIGHTING_CYCLE_STATE eState)
    {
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
        // Weighted pick from the fish data: the first m_iFightingPattern1 of 100 values give the
        // 1-step cycle, the next m_iFightingPattern2 give the 2-step, and the rest give the
        // 3-step. With 30 and 50, the ranges are 0–29, 30–79 and 80–99.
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
        m_fCycleTime += Time.deltaTime;

        if (m_fCycleTime > TargetFishInfo.m_fStamina)   // fishData.m_fStamina
        {
            m_fCycleTime = 0f;
            TargetFishInfo.m_bFightingTime = false;
            SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting1StepCycle);
            return;
        }

        // A new step cycle is picked once per cycle, after stamina × (1 − current HP / HP)
        // seconds. Stamina 20 at 75% HP picks after 5 s, and at full HP it picks at once. Cycle
        // time keeps running until the stamina restarts it in the 1-step cycle and allows a new
        // pick.
        float fHPPercentage = TargetFishInfo.m_fStamina - (TargetFishInfo.m_fCurrHP / TargetFishInfo.m_fHP) * TargetFishInfo.m_fStamina;

        if (m_fCycleTime > fHPPercentage)
        {
            if (TargetFishInfo.m_bFightingTime == true)
                return;

            SetFightingStepCycle();
            TargetFishInfo.m_bFightingTime = true;
        }
    }

    /// <summary>
    /// The 2-step and 3-step cycles share this timing and differ only in the cycle state value.
    /// </summary>
    private void UpdateFighting2StepCycle()
    {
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

    /// <summary>
    /// Stun lasts one frame here and turns into the temporary groggy cycle.
    /// </summary>
    private void UpdateStunCycle()
    {
        SetFightingCycleState(FIGHTING_CYCLE_STATE.TempGroggyCycle);
    }

    /// <summary>
    /// The virtual distance grows by the data's run-away distance per 1.5 seconds, which matches
    /// the 1.5-second FishJerkFailDurationTime: a distance of 3 adds 2 per second and 3 in total.
    /// </summary>
    private void UpdateJerkingFail1Cycle()
    {
        TargetFishInfo.m_fVirtualDist += Time.deltaTime * TargetFishInfo.currentFish.m_fJerkingFail_1_RunAwayDist / 1.5f;
    }

    private void UpdateJerkingFail2Cycle()
    {
        TargetFishInfo.m_fVirtualDist += Time.deltaTime * TargetFishInfo.currentFish.m_fJerkingFail_2_RunAwayDist / 1.5f;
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

        // Inside the jerk window, a successful jerk gives 1.5 s of temporary groggy, and an
        // unsuccessful one waits. Outside the window, without success, the fish picks a fail cycle
        // by the data ratios or else a random fighting cycle, and a 1.5 s timer ends the fail
        // cycle.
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
            float fNext = Random.Range(0f, 100f);
            float fPercent1 = TargetFishInfo.currentFish.m_fJerkingFail_1_Ratio;
            float fPercent2 = TargetFishInfo.currentFish.m_fJerkingFail_2_Ratio;

            // Ratios 20 and 30 give fail 1 below 20, fail 2 from 20 to 50, and a random cycle
            // above that.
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

    /// <summary>
    /// After the groggy window, jerking and reel effects are reset, and a random cycle follows
    /// unless the tension's stun is active, in which case the cycle is left to the stun.
    /// </summary>
    private IEnumerator FishJerkOkGroggyDurationTime()
    {
        yield return new WaitForSeconds(1.5f);

        m_InGameProc.m_RodObject.ResetJerkingVariable();
        m_InGameProc.m_InGameFishingInfo.SetLineDistEffect(LINE_DIST_EFFECT.End);
        m_InGameProc.m_uiInGamePanel.ActiveReelBoostEffect(false);

        if (!m_InGameProc.m_InGameTension.IsStunActive)
            SetRandomFightingCycle();
        else if (D.L)
            Debug.Log("FishJerkOkGroggyDurationTime. Skip");
    }

    /// <summary>
    /// Only the two fail cycles are ended here; a cycle changed meanwhile by another path stays as
    /// it is.
    /// </summary>
    private IEnumerator FishJerkFailDurationTime()
    {
        yield return new WaitForSeconds(1.5f);

        // jerking이 실패했을때만..
        switch (TargetFishInfo.m_eCycleState)
        {
            case FIGHTING_CYCLE_STATE.JerkingFail1Cycle:
            case FIGHTING_CYCLE_STATE.JerkingFail2Cycle:
                SetRandomFightingCycle();
                break;

            default:
                break;
        }

        m_InGameProc.m_uiInGamePanel.ActiveReelBoostEffect(false);
    }

    /// <summary>
    /// Each of the three step cycles has a one-in-three chance; the request is refused while the
    /// cycle is groggy.
    /// </summary>
    public void SetRandomFightingCycle()
    {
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

    /// <summary>
    /// Shows the landing success popup for the landed fish. Hiding it returns to Ready.
    /// </summary>
    private void ShowLandingSuccess()
    {
        // In a dungeon the touch particle of the landed fish is made here; touching the fish plays it.
        if (InGameInfo.IsDungeonMode && m_DungeonParticleSys == null)
        {
            // The particle is loaded once per fish object and reused, at a fixed world position.
            GameObject objParticle = UnityUtil.LoadDungeonParticle(TargetFishInfo.IsNewFish, new Vector3(0.03f, 1.0f, 2.26f), Quaternion.identity, Vector3.one);
            m_DungeonParticleSys = objParticle.GetComponent<ParticleSystem>();
        }

        // A battle's fish ends the turn: the catch is reported and the battle's result shown.
        if (InGameInfo.IsBattleMode)
        {
            ShowBattleResult();
            return;
        }

        // The tutorial flag only changes how the popup is shown; the Hide event checks the
        // tutorial again itself.
        bool bInTutorial = (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd);

        // 성공 다이얼로그 팝업.
        PopupLandingSuccessCamera popup = PopupLandingSuccessCamera.Instance;
        popup.m_strSetFishID = TargetFishInfo.currentFish.m_strID;
        popup.m_fSetFishLen = TargetFishInfo.m_fFishLength;
        popup.m_fSetPoint = TargetFishInfo.m_iFishPoint;
        popup.m_iSetExp = TargetFishInfo.m_iFishExp;
        popup.m_iSetExpBefore = TargetFishInfo.m_iFishExpBefore;
        popup.m_iSetPxp = TargetFishInfo.m_iFishPxp;
        popup.m_iSetPxpBefore = TargetFishInfo.m_iFishPxpBefore;
        popup.m_iSetGold = TargetFishInfo.m_iFishGold;
        popup.m_iSetGoldBefore = TargetFishInfo.m_iFishGoldBefore;
        popup.m_iSetStarCount = TargetFishInfo.currentFish.m_iRareRate;

        // Without a fish result, the ranking rows are cleared and the new-fish and new-record
        // stamps come from TargetFishInfo; with a result, these fields are left as the popup has
        // them.
        if (UserInfo.LastFishRes == null)
        {
            popup.m_bRankChange = false;
            popup.m_bMakeBait = false;

            popup.m_rankdataWorld1.Set(null);
            popup.m_rankdataWorld2.Set(null);
            popup.m_rankdataWorld3.Set(null);
            popup.m_rankdataFriend1.Set(null);
            popup.m_rankdataFriend2.Set(null);
            popup.m_rankdataFriend3.Set(null);

            popup.m_bStampNewfish   = TargetFishInfo.IsNewFish;
            popup.m_bStampNewrecord = TargetFishInfo.IsNewRecord;
        }

        popup.m_bStampBoss      = TargetFishInfo.m_bBossHit;
        popup.m_bStampBig       = TargetFishInfo.m_bBigHit;
        popup.m_bStampSpecial   = TargetFishInfo.m_bSpecialHit;

        AchievementInfo.UpdateAchievementRarityOver();

        // The callback handles each popup event. NextFish shows the top bar. Show gives a
        // first-time guide dialog for key items, recorded so it appears only once. Sell and Aqua
        // send the reward with a last argument of 2 or 1. Hide returns to TutReady or Ready. A
        // contest time-over shows an error and then leaves for the world scene.
        popup.Show(bInTutorial, 0.0f,
            (LandingSuccessEvent evt) =>
        {
            if (D.L) Debug.Log("ShowWithTargetFish: evt=" + evt);

            if (evt == LandingSuccessEvent.NextFish)
            {
                TopbarV2UI.Show(true);
            }
            else if (evt == LandingSuccessEvent.Show)
            {
                if (GameData.IsKey(TargetFishInfo.m_strFishItemID))
                {
                    if (UserInfo.GetFirstEnter("gacha_experience") == null)
                    {
                        UserInfo.Instance.AppendFirstEnter("gacha_experience");

                        NpcDialogUISytle dialogUIStyle = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Rachel_Large, 0.75f);
                        PopupNpcDialogCamera popupNpcDialogCamera = PopupNpcDialogCamera.Instantiate();
                        popupNpcDialogCamera.ShowCustomDialog("#Experience_Gacha", dialogUIStyle);

                        EventInfo.bShowGachaArrow = true;

                        popupNpcDialogCamera.m_delegateClose =
                            delegate ()
                            {
                            };
                    }
                    else
                    {
                        if (D.L) Debug.LogWarning("Already complete(Gacha link)");
                    }
                }
            }
            else if (evt == LandingSuccessEvent.Sell)
            {
                popup.SendFishReward(string.Empty, 0, 2);
            }
            else if (evt == LandingSuccessEvent.Aqua)
            {
                int nLeftCount;
                // The aquarium and the remaining count come from UserInfo for this fish.
                FishingAquarium aqua = UserInfo.Instance.GetAquaForLandingFish(out nLeftCount);

                popup.SendFishReward(aqua.m_strAquariumID, nLeftCount, 1);

                AchievementInfo.UpdateAchievementAddAquaFish();
            }
            else if (evt == LandingSuccessEvent.Hide)
            {
                if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
                {
                    Singleton<InGameProc>.Instance.ChangeFishingState(FISHING_STATE.TutReady);
                }
                else
                {
                    Singleton<InGameProc>.Instance.ChangeFishingState(FISHING_STATE.Ready);
                    // Outside the tutorial, the equipment change after landing is applied together
                    // with Ready.
                    InGameSceneManager.Instance.LandingAfterEquipChange();
                }
            }
            else if (evt == LandingSuccessEvent.ContestTimeover)
            {
                var popupError = PopupCamera.InstantiateSimple("#ErrorMsg_FishingResfishReward_ContestTimeover");
                popupError.m_delegateHide = (_popup) =>
                    {
                        UnityScene.GoWorld();
                    };
            }
            else
            {
                if (D.L) Debug.LogError("PopupLandingSuccessCamera: evt=" + evt);
            }
        });
    }

    /// <summary>
    /// The battle's fish landed: reported as a "success" with the friend's hub and the relay count
    /// (as leaving the battle reports a "fail"); the result popup shows the fish and its reward,
    /// and closing it goes back to the battle scene.
    /// </summary>
    private void ShowBattleResult()
    {
        // Input stays locked from the request until the reply arrives. A failed reply shows the
        // protocol error and returns to the battle scene; a good one shows the result popup, whose
        // hide resets the retry count and loads the battle scene.
        FishingReqBattleReward req = new FishingReqBattleReward();
        req.m_nFriendHubUID = BattleInfo.Instance.GetFriendHubUID();
        req.m_iCount = BattleInfo.Instance.GetRelayCnt();
        req.m_strAction = BattleInfo.ACTION_SUCCESS;

        UIManager.instance.LockInput();
        PhpManager.Instance.SendRequest(req, delegate (FishingResBattleReward res)
        {
            UIManager.instance.UnlockInput();
            if (res.IsReturnFail)
            {
                PopupCamera.ShowProtocolErrorMsg(res, () => UnityScene.GoBattle());
                return;
            }

            PopupBattleResultCamera popup = PopupBattleResultCamera.Instantiate();
            popup.Init(res);
            popup.m_delegateHide = delegate (PopupBattleResultCamera camera)
            {
                InGameInfo.ResetRetryCnt();
                LoadingCamera.BringIn(false);
                LoadingCamera.UpdateProgress(0.0f);
                UnityScene.GoBattle();
            };
            popup.Show();
        });
    }

    /// <summary>
    /// Back to the ready state of the current mode: the tutorial has its own.
    /// </summary>
    private void ChangeToReady()
    {
        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
            m_InGameProc.ChangeFishingState(FISHING_STATE.TutReady);
        else
            m_InGameProc.ChangeFishingState(FISHING_STATE.Ready);
    }
}
