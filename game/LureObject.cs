/*
 * Runs the lure as a state machine. Start fills a delegate table indexed by LURE_STATE, and Update
 * calls the entry for the current state each frame, while other code switches states through
 * SetLureState. Init adds a collider and spring joint and hangs the lure from the rod's end guide.
 * A cast frees the spring and pushes the lure forward and up. When it drops below y zero it is
 * frozen at depth, a splash plays, and the camera and fishing state change. After 0.3 seconds it
 * is hidden, the line wave effect starts, and a coroutine begins a bobbing animation.
 */
using UnityEngine;
using System.Collections;

public class LureObject : MonoBehaviour
{
    /// <summary>
    /// Seconds counted since the lure hit the water; EmitParticle moves on once this passes 0.3.
    /// </summary>
    public float m_fParticleTime { get { return __fParticleTime.val; } set { __fParticleTime.val = value; } }
    BCryptFloat __fParticleTime = new BCryptFloat(true);

    /// <summary>
    /// Set at cast time as driving distance over the maximum cast distance; for example 60 over 120
    /// gives 0.5.
    /// </summary>
    public float m_fDistRatio { get { return __fDistRatio.val; } set { __fDistRatio.val = value; } }
    BCryptFloat __fDistRatio = new BCryptFloat(true);

    /// <summary>
    /// Z position times m_fDistRatio, recomputed every PostCasting frame; with z 40 and ratio 0.5
    /// it is 20. Reset sets it back to zero.
    /// </summary>
    public float m_fVirtualDist { get { return __fVirtualDist.val; } set { __fVirtualDist.val = value; } }
    BCryptFloat __fVirtualDist = new BCryptFloat(true);

    /// <summary>
    /// World position captured when the lure is hidden; the bobbing animation keeps its x and z and
    /// changes only y.
    /// </summary>
    Vector3 m_vFixedLurePos;

    LoopAnimation m_aniLure = new LoopAnimation(3.5f);

    Transform m_tmThis;
    Transform m_tmLureParticle;

    SpringJoint m_sjLure;

    LURE_STATE m_eLureState;

    UpdateLureFunc[] m_delUpdateLureFunc;

    // Use this for initialization
    void Start()
    {
        // The table is sized by State_Num, and Update indexes it directly, so every state that can
        // be set needs a slot filled here.
        m_delUpdateLureFunc = new UpdateLureFunc[(int)LURE_STATE.State_Num];
        m_delUpdateLureFunc[(int)LURE_STATE.Ready] = UpdateReady;
        m_delUpdateLureFunc[(int)LURE_STATE.Idle] = UpdateIdle;
        m_delUpdateLureFunc[(int)LURE_STATE.Casting] = UpdateCasting;
        m_delUpdateLureFunc[(int)LURE_STATE.PostCasting] = UpdatePostCasting;
        m_delUpdateLureFunc[(int)LURE_STATE.EmitParticle] = UpdateEmitParticle;
        m_delUpdateLureFunc[(int)LURE_STATE.Waiting] = UpdateWaiting;
        m_delUpdateLureFunc[(int)LURE_STATE.StopAnimate] = UpdateStopAnimate;
        m_delUpdateLureFunc[(int)LURE_STATE.Retry] = UpdateRetry;
    }

    // Update is called once per frame
    void Update()
    {
        // Negative states are skipped so nothing runs until a real state is set. Any other value
        // must index a filled slot.
        if (m_eLureState < 0)
            return;

        m_delUpdateLureFunc[(int)m_eLureState]();
    }

    void OnDestroy()
    {

    }

    #region Public Funcitons
    /// <summary>
    /// Must run before the other public members, since they use m_tmThis and m_sjLure. Adding a
    /// SpringJoint also makes Unity add a Rigidbody if none exists, which Reset and CastLure rely
    /// on.
    /// </summary>
    public void Init()
    {
        m_eLureState = LURE_STATE.InvalidState;
        m_tmThis = transform;

        gameObject.AddComponent<SphereCollider>();
        m_sjLure = gameObject.AddComponent<SpringJoint>();

        Reset();
    }

    void CastLure()
    {
        // The lure is made heavier and drag-free, and the spring is detached so the applied force
        // sends it flying freely.
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().mass = 0.5f;
        GetComponent<Rigidbody>().drag = 0f;

        m_sjLure.connectedBody = null;
        m_sjLure.spring = 0.2f;
        m_sjLure.damper = 0.01f;
        m_sjLure.maxDistance = 0.01f;

        Vector3 vDir = Vector3.up;

        Quaternion qRot = Quaternion.Euler(50, 0, 0);

        // Rotating up by 50 degrees about x gives roughly (0, 0.64, 0.77): forward and upward,
        // scaled by the maximum cast force.
        vDir = CastingProcData.fCastForceMax * (qRot * vDir);

        m_sjLure.GetComponent<Rigidbody>().AddForce(vDir);
    }

    /// <summary>
    /// Puts the lure back at the rod's end guide as a very light, high-drag body. The spring joint
    /// ties it to the guide so it hangs from the rod, and collisions are off.
    /// </summary>
    void Reset()
    {
        m_fVirtualDist = 0;

        InGameProc insInGameProc = Singleton<InGameProc>.Instance;
        RodObject insRodObject = insInGameProc.m_RodObject;

        Transform tmEndGuide = insRodObject.GetEndGuide();
        m_tmThis.rotation = Quaternion.identity;
        m_tmThis.position = tmEndGuide.position;

        GetComponent<Rigidbody>().useGravity = true;
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().detectCollisions = false;
        GetComponent<Rigidbody>().mass = 0.001f;
        GetComponent<Rigidbody>().drag = 7.5f;

        m_sjLure.connectedBody = tmEndGuide.GetComponent<Rigidbody>();
        m_sjLure.spring = 0.6f;
        m_sjLure.damper = 0.001f;
        m_sjLure.maxDistance = 0.01f;

        RenderEnable(true);
    }

    public void RenderEnable(bool bEnable)
    {
        gameObject.GetComponent<Renderer>().enabled = bEnable;
    }

    public void SetScale(float fScale)
    {
        m_tmThis.localScale = new Vector3(fScale, fScale, fScale);
    }

    public void SetUnderWaterPosition()
    {
        Vector3 vDest = m_tmThis.position;
        // Only the height changes; x and z keep the landing point.
        vDest.y = InGameData.fUnderWaterDepth;
        m_tmThis.position = vDest;
    }

    public Transform GetTransform() { return m_tmThis; }
    public Vector3 GetPosition() { return m_tmThis.position; }
    public void SetLurePosition(Vector3 vPos) { m_tmThis.position = vPos; }

    public float GetVirtualDist() { return m_fVirtualDist; }

    public void SetLureState(LURE_STATE eState)
    {
        m_eLureState = eState;
    }

    #endregion

    #region Private Functions

    /// <summary>
    /// Ready lasts one frame: it resets the lure and goes straight to Idle.
    /// </summary>
    void UpdateReady()
    {
        Reset();
        SetLureState(LURE_STATE.Idle);
    }

    /// <summary>
    /// Idle does nothing; the lure stays put until other code sets a new state.
    /// </summary>
    void UpdateIdle()
    {

    }

    /// <summary>
    /// Casting also lasts one frame: it launches the lure, starts the line curve, camera, sound and
    /// vibration, then hands over to PostCasting.
    /// </summary>
    void UpdateCasting()
    {
        CastLure();

        m_fDistRatio = EquipInfo.m_fCurrDrivingDist / TackleData.fCastLureDist;

        InGameProc insInGameProc = Singleton<InGameProc>.Instance;

        FishLineObject insFishLineObject = insInGameProc.m_FishLineObject;
        insFishLineObject.SetLineState(LINE_STATE.Curve);

        CamObject insMainCamObject = insInGameProc.m_MainCamObject;
        insMainCamObject.SetCamState(MAIN_CAM_STATE.CastLookUp);

        insInGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.LureCasting);

        // Vibration
        VibrationSingleton.Instance.VibePattern(ViberatorPattern.GetVibePattern(), -1);

        SetLureState(LURE_STATE.PostCasting);
    }

    void UpdatePostCasting()
    {
        InGameProc insInGameProc = Singleton<InGameProc>.Instance;

        m_fVirtualDist = m_tmThis.position.z * m_fDistRatio;

        // Flight continues until the lure drops below y zero. It is then pinned at the underwater
        // depth and made kinematic so physics stops moving it.
        if (m_tmThis.position.y < 0)
        {
            SetUnderWaterPosition();

            GetComponent<Rigidbody>().isKinematic = true;

            m_fParticleTime = 0;

            Vector3 vParticlePos = m_tmThis.position;
            // The splash sits just above the surface at the lure's x and z.
            vParticlePos.y = 0.05f;

            m_tmLureParticle = insInGameProc.m_objFightingParticle.transform;
            m_tmLureParticle.position = vParticlePos;

            insInGameProc.m_FightingParticleSys.startSize = 4.1f;
            insInGameProc.m_FightingParticleSys.Play();

            // Normal casts switch fishing to Waiting with the waiting camera. Great and Perfect
            // only change the camera, and other values change neither.
            switch (insInGameProc.m_InGameCastingUI.eSuccessState)
            {
                case SUCCESS_STATE.Normal:
                    insInGameProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.Waiting);
                    if (insInGameProc.m_InGameCastingUI.eSuccessState != SUCCESS_STATE.Retry)
                        Singleton<InGameProc>.Instance.ChangeFishingState(FISHING_STATE.Waiting);
                    break;
                case SUCCESS_STATE.Great:
                case SUCCESS_STATE.Perfect:
                    insInGameProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.PerfectCasting);
                    break;
            }

            insInGameProc.m_uiInGamePanel.SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIHitWater);

            insInGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.LureFallInto);

            VibrationSingleton.Instance.Vibe(50);

            if (FirstBirthDayEventManager.Instance.CheckEventBooster())
            {
                Vector3 vpos = this.transform.localPosition;
                vpos.x = 0;
                // The event particle uses the lure's local z with x 0 and height 2.
                vpos.y = 2;
                FirstBirthDayEventManager.Instance.PlayParticle(vpos);
            }

            SetLureState(LURE_STATE.EmitParticle);
        }
    }

    void UpdateEmitParticle()
    {
        m_fParticleTime += Time.deltaTime;
        // Once 0.3 seconds pass, the splash ends, the lure is hidden and the line wave effect
        // takes over.
        if (m_fParticleTime > 0.3f)
        {
            gameObject.GetComponent<Renderer>().enabled = false;

            InGameProc insInGameProc = Singleton<InGameProc>.Instance;

            insInGameProc.m_FightingParticleSys.Stop();
            insInGameProc.m_LineWaveObject.StartLineWaveParticle();

            m_vFixedLurePos = m_tmThis.position;

            // The coroutine runs apart from the state machine; the animation it starts is advanced
            // only while in Waiting.
            StartCoroutine(StartLureAnimate());

            SetLureState(LURE_STATE.Waiting);
        }
    }

    IEnumerator StartLureAnimate()
    {
        yield return new WaitForSeconds(2.3f);

        EZAnimation.EASING_TYPE eType = default(EZAnimation.EASING_TYPE);
        // The upper bound is exclusive, giving 0 to 5. Cases 0 and 1 are both Linear, so Linear is
        // picked 2 times in 6.
        int nRand = Random.Range(0, 6);

        switch (nRand)
        {
            case 0: eType = EZAnimation.EASING_TYPE.Linear; break;
            case 1: eType = EZAnimation.EASING_TYPE.Linear; break;
            case 2: eType = EZAnimation.EASING_TYPE.BackOut; break;
            case 3: eType = EZAnimation.EASING_TYPE.ElasticOut; break;
            case 4: eType = EZAnimation.EASING_TYPE.ExponentialOut; break;
            default: eType = EZAnimation.EASING_TYPE.QuadraticOut; break;
        }

        m_aniLure.Play();
        m_aniLure.SetAni(delegate (float fV)
        {
            // Negative animation values are clamped to zero before easing.
            if (fV < 0f) fV = 0f;
            Vector3 pos = m_vFixedLurePos;
            pos.y = UnityUtil.Interpolation(eType, fV, 1f, -0.3f, -0.55f);
            m_tmThis.localPosition = pos;
        });
    }

    /// <summary>
    /// Before the coroutine's 2.3 second delay ends, the animation has not been started.
    /// </summary>
    void UpdateWaiting()
    {
        m_aniLure.Update();
    }

    void UpdateStopAnimate()
    {
        // Stops the bob, snaps the lure to the fixed depth and rests in Idle.
        m_aniLure.Stop();

        SetUnderWaterPosition();

        SetLureState(LURE_STATE.Idle);
    }

    void UpdateRetry()
    {
        // Retry goes through Ready, so the next frame resets the lure to the rod.
        SetLureState(LURE_STATE.Ready);
    }

    #endregion
}
