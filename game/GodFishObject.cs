/*
 * Drives a special fish through hooking, fighting, a staged lift out of the water and the landing
 * result screen, by overriding FishObject methods. Init starts a coroutine that places the fish,
 * wires up its animation and mouth dummy, derives fight stats in SetFightingFishInfo, then
 * switches the game to Hooking. During the fight, TimeToJump keeps rescheduling itself to trigger
 * jumps or splashes, and UpdateStruggling ends the fight once the virtual distance drops low
 * enough. SetLandingFishScale sets up the lift; UpdateLifting steps it through fixed camera poses
 * and spawned particle prefabs; UpdateHanging opens the landing popup, whose callback picks the
 * next fishing state.
 */
using UnityEngine;
using System.Collections;


public class GodFishObject : FishObject
{
    /// <summary>
    /// Transform of the in-game splash particle, cached from InGameProc in SetFightingFishInfo;
    /// UpdateParticle moves it to the mouth when a Jump animation starts.
    /// </summary>
    private Transform m_tmSplashGofParticle;
    /// <summary>
    /// Particle instance loaded from Resources and owned by this object. SetLandingFishScale
    /// creates it, the first lift stage change destroys and replaces it, and UpdateHanging destroys
    /// it.
    /// </summary>
    private GameObject m_objSplashGofParticleLanding;

    /// <summary>
    /// Cached in SetFightingFishInfo. UpdateParticleColorChange uses it, so that method needs
    /// SetFightingFishInfo to have run first.
    /// </summary>
    private ParticleSystem m_psSplashGofParticle;
    /// <summary>
    /// ParticleSystem component of m_objSplashGofParticleLanding, refreshed every time that object
    /// is instantiated.
    /// </summary>
    private ParticleSystem m_psSplashGofParticleLanding;
    /// <summary>
    /// Highest-numbered "Bone_spine" transform found by GetLastChildObject. It keeps its value
    /// between calls and acts as the starting best match for the next search.
    /// </summary>
    private Transform m_tmTailDummy;
    /// <summary>
    /// Camera pose applied when the lift is set up in SetLandingFishScale.
    /// </summary>
    private Vector3   m_vec3FirstCameraPos = new Vector3(-0.4f, 3.0f, 1.7f);
    private Vector3 m_vec3FirstCameraRot = new Vector3(71.0f, 7.0f, 7.5f);
    /// <summary>
    /// Camera pose applied when UpdateLifting leaves the LIFTING_READY stage.
    /// </summary>
    private Vector3 m_vec3SecondCameraPos = new Vector3(-0.3f, 1.19f, 0.5f);
    private Vector3 m_vec3SecondCameraRot = new Vector3(12.0f, 357.0f, 360.0f);
    /// <summary>
    /// Camera pose applied when UpdateLifting leaves the LIFTING1 stage, together with the Landing
    /// camera state.
    /// </summary>
    private Vector3 m_vec3ThirdCameraPos = new Vector3(-0.6f, 1.73f, 0.5f);
    private Vector3 m_vec3ThirdCameraRot = new Vector3(28.0f, 7.1f, 0.35f);

    private float m_startLiftingSpeed = 0f;
    /// <summary>
    /// Per-frame eased increment added to m_fLiftSpeed, so the lift speed keeps growing within a
    /// stage; zeroed at each stage change.
    /// </summary>
    private float m_fEasingSpeed      = 0f;
    /// <summary>
    /// Seconds spent in the current lift stage, fed into the easing curves; reset at each stage
    /// change.
    /// </summary>
    private float m_fTime             = 0f;
    /// <summary>
    /// Fraction of m_vLiftingTarget.y the fish must pass to end the current stage: 0.9 at setup,
    /// 0.6 after LIFTING_READY and 1.0 after LIFTING1.
    /// </summary>
    private float m_fUpLimit          = 0f;
    /// <summary>
    /// Total camera roll, in degrees, applied during LIFTING1; once it reaches 15 the per-frame
    /// roll drops to 30 percent.
    /// </summary>
    private float m_fSumRotV          = 0f;

    /// <summary>
    /// One-shot guards for the lens, white-out and motion blur effects in the END_LIFTING stage;
    /// the Init coroutine clears them.
    /// </summary>
    private bool m_bFinishEffectFlag = false;
    private bool m_bMotionBlurEffectFlag = false;

    /// <summary>
    /// Current lift stage. It moves forward by adding one to the enum value, so the stage order is
    /// the declaration order of FISH_LIFTING_TYPE.
    /// </summary>
    protected FISH_LIFTING_TYPE      m_eLiftingType;
    private   FISH_LIFTING_TYPE      m_eGofParticleType;

    //test variable
    private Vector3  v_startLiftingFishPos;
    private Vector3  v_startLiftingCamPos;
    private Vector3  v_startLiftingCamRot;

    public GodFishObject()
    {
    }

    /// <summary>
    /// Minimal setup for this object's own transform; the fish's animated model is expected to be
    /// its first child.
    /// </summary>
    public override void Init()
    {
        m_eFishState = FISH_STATE.InvalidState;

        m_tmFish = transform;
        m_objAniFish = m_tmFish.GetChild(0).gameObject;
    }

    /// <summary>
    /// Stores the fish transform and hands the rest of the setup to the coroutine, so the fish is
    /// not ready when this method returns.
    /// </summary>
    public override void Init(Vector3 vLurePos, Transform tmFish)
    {
        if (D.L)
        {
            Debug.Log(tmFish.gameObject.name);

        }
        m_tmFish = tmFish;
        StartCoroutine(Init(vLurePos));
    }

    /// <summary>
    /// Spreads the setup over several frames, waiting one frame at each yield. SetFightingFishInfo
    /// must come after m_objAniFish is found, because it reads that object's Animation states.
    /// </summary>
    protected override IEnumerator Init(Vector3 vLurePos)
    {
        // Waits one frame before the first step.
        yield return 0;

        //초기 변수 설정.
        m_eFishState = FISH_STATE.InvalidState;
        // UpdateLifting counts up from this stage, so it has to be reset for every new fish.
        m_eLiftingType = FISH_LIFTING_TYPE.LIFTING_READY;    //lifting 단계 초기화
        

        //fish의 초기 위치 지정
        vLurePos.y = InGameData.fFishJumpDepth;
        // The lure's x and z are kept and only the depth is replaced, so the fish appears under
        // the lure.
        m_tmFish.position = vLurePos;

        //fish ani
        m_objAniFish = m_tmFish.GetChild(0).gameObject;

        yield return 0;

        //ani setting
        m_animationFish = m_objAniFish.GetComponentInChildren<Animation>();
        // BasedOnRenderers stops the animation from updating while none of the fish's renderers
        // are visible.
        m_animationFish.cullingType = AnimationCullingType.BasedOnRenderers;

        yield return 0;

        // Finds the mouth dummy under the fish and stores it in m_tmLureDummy, which the particle,
        // line and landing code later use as the mouth position.
        UnityUtil.SetTag(m_tmFish, "Dummy_mouth", "LureDummy", out m_tmLureDummy);
        UnityUtil.SetLayerRecursively(m_tmFish, UnityLayer.Fish);
        
        yield return 0;

        SetFightingFishInfo();
        
        yield return 0;

        //Hooking
        Singleton<InGameProc>.Instance.ChangeFishingState(FISHING_STATE.Hooking);
        
        // Measured after setup so the bone hierarchy and the mouth dummy are in place.
        m_fModelXSize = GetFishModelWidth();
        m_bFinishEffectFlag = false;
        m_bMotionBlurEffectFlag = false;

        if (D.L) Debug.Log("fish boundx : " + GetFishModelWidth());
    }

    /// <summary>
    /// Runs as a self-rescheduling coroutine. After each wait it may start a jump, then starts
    /// itself again by name with a new random delay, so the loop can also be stopped by that name.
    /// </summary>
    protected override IEnumerator TimeToJump(float fWaitTime)
    {
        yield return new WaitForSeconds(fWaitTime);

        bool bGroggyCycle = false;

        // While the fish is groggy, temporarily groggy or stunned, no new jump is allowed.
        if (TargetFishInfo.m_eCycleState == FIGHTING_CYCLE_STATE.GroggyCycle ||
            TargetFishInfo.m_eCycleState == FIGHTING_CYCLE_STATE.TempGroggyCycle ||
            TargetFishInfo.m_eCycleState == FIGHTING_CYCLE_STATE.StunCycle)
        {
            bGroggyCycle = true;
        }

        // Skips the roll while a jump is already flagged; m_bJump is cleared in
        // SetFightingFishInfo.
        if (!(TargetFishInfo.m_bJump || bGroggyCycle))
        {
            //뛰는 가능
            int nChance = UnityEngine.Random.Range(0, 100);

            // Random.Range(0, 100) gives 0 to 99, so a jump chance of 30 passes on 30 of the 100
            // values.
            if (nChance < TargetFishInfo.m_fJumpChance)
            {
                TargetFishInfo.m_bJump = true;

                // After the tutorial, rolls 0 to 9: values 0 to 6 (70 percent) give a Jump and 7
                // to 9 give a Splash. During the tutorial the roll is forced to 0, so it is always
                // a Jump.
                if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd)
                {
                    nChance = UnityEngine.Random.Range(0, 10);
                }
                else
                {
                    if (UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.Appear)
                    {
                        nChance = 0;
                        m_InGameProc.m_MainCamObject.PlayZoomInOut();
                    }
                    else
                    {
                        nChance = 0;
                    }
                }

                if (nChance < 7)
                {
                    // Random.Range(0, 2) returns 0 or 1, so each chase speed is picked half the
                    // time.
                    float fVSpeed = UnityEngine.Random.Range(0, 2) == 0 ? InGameData.fChaseRoughVSpeed : InGameData.fChaseSoftVSpeed;

                    m_InGameProc.m_MainCamObject.SetChasingVSpeed(fVSpeed);
                    PlayAnimation(FISH_ANI_TYPE.Jump);
                }
                else
                {
                    PlayAnimation(FISH_ANI_TYPE.Splash);
                }

                // The line is curved and the rod straightened at the same time the fish enters
                // PreJumping.
                SetFishState(FISH_STATE.PreJumping);

                m_InGameProc.m_FishLineObject.SetLineState(LINE_STATE.Curve);
                m_InGameProc.m_RodObject.SetRodState(ROD_STATE.Straighten);
            }
        }

        // The float Random.Range includes both ends, so the next attempt comes between the fish's
        // min and max jump time.
        float fNextTime = UnityEngine.Random.Range(TargetFishInfo.m_fJumpTimeMin, TargetFishInfo.m_fJumpTimeMax);
        StartCoroutine("TimeToJump", fNextTime);
    }

    /// <summary>
    /// Returns the straight-line distance from the lure dummy of the active fish object to the last
    /// spine bone, or 0 when no bone name contains "Bone_spine".
    /// </summary>
    public float GetFishModelWidth()
    {
        Vector3 lurePos = m_InGameProc.m_FishObject.GetLureDummyPosition();
        GetLastChildObject(transform, "Bone_spine", ref m_tmTailDummy);

        if(m_tmTailDummy != null)
        {
            return (lurePos - m_tmTailDummy.position).magnitude;
        }
        
        return 0.0f;

    }

    /// <summary>
    /// Recursive, depth-first search. For each transform whose name contains strObjName, it cuts
    /// off the name's length plus one separator character and parses the rest as an integer,
    /// keeping the highest. For example, "Bone_spine_12" becomes "12" and replaces a current
    /// "Bone_spine_7".
    /// </summary>
    public void GetLastChildObject(Transform tmObj, string strObjName, ref Transform tm_out)
    {
        if (tmObj.name.Contains(strObjName))
        {
            string objectName = tmObj.name;
            // Requires the matching name to be at least one character longer than strObjName;
            // otherwise String.Remove throws.
            objectName = objectName.Remove(0, strObjName.Length + 1);
            if (D.L) Debug.Log(objectName);

            

            if (tm_out != null)
            {
                string outName = tm_out.name;
                outName = outName.Remove(0, strObjName.Length + 1);

                // Test parse: if either suffix is not an integer, the method returns right away
                // and also skips this transform's children.
                try
                {
                    int testInt = int.Parse(outName);
                    int testInt2 = int.Parse(objectName);
                }
                catch(System.Exception)
                {
                    return;
                }
               
                // The comparison is strict, so on equal numbers the first one found is kept.
                if (int.Parse(outName) < int.Parse(objectName))
                {
                    tm_out = tmObj;
                }
                    
            }
            else
                tm_out = tmObj;
            
        }

        foreach (Transform child in tmObj)
        {
            GetLastChildObject(child, strObjName, ref tm_out);
        }
    }


    /// <summary>
    /// Derives HP, power, fighting time and run-away values for the current fight from the fish
    /// data and the last fish result, then resets jump state and animation wrap modes.
    /// </summary>
    public override void SetFightingFishInfo()
    {
        if (D.L) Debug.Log("GodFishObject SetFightingFishInfo");

        FishData fish = TargetFishInfo.currentFish;
        float fLength = TargetFishInfo.m_fFishLength;

        // The length read above is replaced by 1, so the model is always at unit scale here and
        // the jump height scale equals the data's model scale.
        fLength = 1.0f;
        
        m_tmFish.localScale = new Vector3(fLength, fLength, fLength);
        TargetFishInfo.m_fJumpHeightScale = m_tmFish.localScale.y * fish.m_fModelScale;

        //hp
        float fHalfFishHeight = UserInfo.LastFishRes.m_fFishCurHp;
        // HP multiplies half of the last result's current HP by the width ratio, by the fish
        // length times the height ratio, and by the two constants. The length here is the
        // unmodified TargetFishInfo value, not the 1.0 above.
        TargetFishInfo.m_fHP = 4.1887903f * (fHalfFishHeight * 0.5f) * fish.m_fHalfWidthRatio
                                  * (TargetFishInfo.m_fFishLength * fish.m_fHalfHeightRatio) * 5000000.0f;
        TargetFishInfo.m_fCurrHP = TargetFishInfo.m_fHP;

        //power
        float fWeight = (TargetFishInfo.m_fHP / 4879909.0f) * Mathf.PI * 0.5f;
        // Power is 10 times sin(HP / 4879909 × π/2). For example, HP 2439954.5 gives sin(π/4) ≈
        // 0.707 and power ≈ 7.07, and HP 4879909 gives the peak power of 10.
        TargetFishInfo.m_fPower = Mathf.Sin(fWeight) * 10.0f;

        if (TargetFishInfo.m_fPower < 1.0f)
        {
            TargetFishInfo.m_fToEquipPower = EquipData.fSecPowerMin;
        }
        else
        {
            // Scales the equipment power linearly: power 7.07 gives 70.7 percent of fSecPowerMax.
            // Power below 1 uses fSecPowerMin instead.
            TargetFishInfo.m_fToEquipPower = TargetFishInfo.m_fPower / 10.0f * EquipData.fSecPowerMax;
        }

        // The same HP formula with the species' maximum length in both length slots, used as the
        // reference for fighting time.
        float maxHP = 4.1887903f * (fish.m_fMaxLength * 0.5f) * fish.m_fHalfWidthRatio
                                  * (fish.m_fMaxLength * fish.m_fHalfHeightRatio) * 5000000.0f;

        //stamina
        TargetFishInfo.m_fStamina = fish.m_fStamina;
        // Half of the stamina is always given, plus up to a quarter scaled by HP / maxHP. For
        // example, stamina 40 with HP equal to maxHP gives 20 + 10 = 30.
        TargetFishInfo.m_fFightingTime = fish.m_fStamina * 0.5f + fish.m_fStamina * 0.25f * TargetFishInfo.m_fHP / maxHP;

        TargetFishInfo.m_fCurrFightingTime = TargetFishInfo.m_fFightingTime;

        // Ratio of HP to the same 4879909 reference, shifted by 0.01. Ratio 0 gives run-away
        // distance 20, time 1 and speed 10. Ratio 1 gives about 1000, 100 and 200, and then the
        // inverse distance drops from 1000 to 20.
        float fRatio = (TargetFishInfo.m_fHP - 0.01f) / 4879909.0f;

        TargetFishInfo.m_fRunAwayDist = 20.0f + 980.0f * fRatio;
        TargetFishInfo.m_fInvRunAwayDist = 1000.0f - (TargetFishInfo.m_fRunAwayDist - 20.0f);
        TargetFishInfo.m_fRunAwayTime = 1.0f + 99.0f * fRatio;
        TargetFishInfo.m_fRunAwaySpeed = 10.0f + 190.0f * fRatio;

        TargetFishInfo.m_fSpeed = 1.0f;
        TargetFishInfo.m_bEnableZoomInJump = true;
        TargetFishInfo.m_bJump = false;

        TargetFishInfo.m_fJumpChance = fish.m_fJumpPercent;
        TargetFishInfo.m_fJumpTimeMin = fish.m_fMinJumpTime;
        TargetFishInfo.m_fJumpTimeMax = fish.m_fMaxJumpTime;
        TargetFishInfo.m_iZoomInJumpChance = fish.m_iZoomInJumpChance;

        TargetFishInfo.m_bCountLineBreak = false;
        TargetFishInfo.m_fRunTime = 0.0f;

        // The Splash clip's length sets the total splash time; m_objAniFish must already be set,
        // which the Init coroutine ensures.
        m_fSplashTotTime = m_objAniFish.GetComponent<Animation>()[FishAni.strAni[2]].length;

        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[0]].wrapMode = WrapMode.Default;
        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[1]].wrapMode = WrapMode.Default;
        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[3]].wrapMode = WrapMode.Default;
        m_objAniFish.GetComponent<Animation>()[FishAni.strAni[2]].wrapMode = WrapMode.Default;

        // Caches the splash particle after the movement reset. UpdateParticle's Jump case and
        // UpdateParticleColorChange depend on these two fields.
        ResetMovementVariable();

        m_tmSplashGofParticle = m_InGameProc.m_objSplashParticleGof.transform;
        m_psSplashGofParticle = m_InGameProc.m_SplashParticleSysGof;
        
    }

    void UpdateParticleColorChange()//색상이 바뀌어야 할 경우
    {
        m_psSplashGofParticle.startColor = Color.white;
    }

    public void ChangeEffectParticle(FISH_GOFPATICLE_TYPE eParticleType)
    {
        switch(eParticleType)
        {
            case FISH_GOFPATICLE_TYPE.FIRST_GODFISH:
                {
                }
                break;
            case FISH_GOFPATICLE_TYPE.SECOND_GODFISH:
                {

                }
                break;
            case FISH_GOFPATICLE_TYPE.THIRD_GODFISH:
                {

                }
                break;
        }
    }

    /// <summary>
    /// Each case fires its particle once, on the frame the animation-start flag is seen, then
    /// clears the flag. Splash and Struggling also move the regular splash particle under the mouth
    /// every frame.
    /// </summary>
    protected override void UpdateParticle()
    {
        switch (m_eAniType)
        {
            case FISH_ANI_TYPE.Jump:
                if (m_bAniStart)
                {
                    m_bAniStart = false;
                    //파티클 스피드 조절이 불가능한것 같음....일단 사이즈만 조절
                    m_InGameProc.m_SplashParticleSysGof.startSize = GetParticleSize();
                    m_InGameProc.m_SplashParticleSysGof.Play();

                    Vector3 vParticlePosition = m_tmLureDummy.position;
                    vParticlePosition.y = 0.5f;
                    // Puts the particle 0.5 above y = 0 and behind the mouth by 70 percent of the
                    // fish's z scale; this runs only on the starting frame.
                    vParticlePosition.z -= m_tmFish.localScale.z * 0.7f;
                    m_tmSplashGofParticle.position = vParticlePosition;
                }
                break;
            case FISH_ANI_TYPE.Splash:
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
                Vector3 vParticlePos = m_tmLureDummy.position;
                vParticlePos.y = 0.1f;
                vParticlePos.z -= 0.5f * m_tmFish.localScale.x;
                m_tmSplashParticle.position = vParticlePos;
                break;
            case FISH_ANI_TYPE.Struggling:
                // The start and end flags alternate, so the splash plays each time the mouth rises
                // above y = 0 and stops each time it drops below, for as long as the fish is
                // Struggling.
                if (m_eFishState == FISH_STATE.Struggling)
                {
                    if (m_bAniStart)
                    {
                        if (m_tmLureDummy.position.y > 0.0f)
                        {
                            m_bAniStart = false;
                            m_bAniEnd = true;

                            m_InGameProc.m_SplashParticleSys.startSize = 7.0f;
                            m_InGameProc.m_SplashParticleSys.Play();

                        }
                    }
                    else if (m_bAniEnd)
                    {
                        if (m_tmLureDummy.position.y < 0.0f)
                        {
                            m_bAniEnd = false;
                            m_bAniStart = true;

                            m_InGameProc.m_SplashParticleSys.Stop();
                        }
                    }
                }
                Vector3 vParticlePosS = m_tmLureDummy.position;
                vParticlePosS.y = 0.1f;
                vParticlePosS.z -= 0.5f * m_tmFish.localScale.x;
                m_tmSplashParticle.position = vParticlePosS;
                break;
        }
    }

    /// <summary>
    /// Replaces the base lens effect with a one-second wait and nothing else.
    /// </summary>
    protected override IEnumerator CameraLensEffect()
    {
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Runs once per frame during the lift. While the fish is below m_vLiftingTarget.y × m_fUpLimit
    /// it moves toward the target on an eased, growing speed. When it passes that height, the
    /// stage's camera pose, particles and restart position are applied and the next stage begins.
    /// </summary>
    protected override void UpdateLifting()
    {
        Vector3 gofSize = m_tmFish.localScale;
        gofSize = new Vector3(0.5f,0.5f,0.5f);
        // Forces half scale every frame, overriding the unit scale set in SetFightingFishInfo.
        m_tmFish.localScale = gofSize;

        m_fAccumTime += Time.deltaTime;

        // With the setup target y of, for example, 2 and a limit of 0.9, the first stage ends once
        // the fish rises past 1.8.
        if (m_tmFish.position.y > m_vLiftingTarget.y * m_fUpLimit)
        {
            if (m_eLiftingType == FISH_LIFTING_TYPE.END_LIFTING)
            {
                if (m_objSplashGofParticleLanding != null)
                {
                    m_psSplashGofParticleLanding.startSize = GetParticleSize();
                    m_psSplashGofParticleLanding.Play();

                    Vector3 v3ParticleLanding = m_InGameProc.m_FishObject.transform.position;
                    v3ParticleLanding.y = 0.0f;
                    m_objSplashGofParticleLanding.transform.position = v3ParticleLanding;

                }
                // Restores normal game speed while the fish stays above the threshold in the final
                // stage.
                Time.timeScale = 1.0f;
               
                
            }
            else
            {
                // Stage timers and speed start from zero so the next easing curve starts slowly.
                m_fEasingSpeed = 0.0f;
                m_fTime = 0.0f;
                m_fLiftSpeed = 0.0f;
                if (m_eLiftingType == FISH_LIFTING_TYPE.LIFTING1)
                {
                    
                    m_InGameProc.m_MainCamObject.transform.localPosition = m_vec3ThirdCameraPos;
                    m_InGameProc.m_MainCamObject.transform.localEulerAngles = m_vec3ThirdCameraRot;
                    
                    if (D.L) Debug.Log("m_objAniFish.animation.CrossFade");
                    PlayAnimation(FISH_ANI_TYPE.Swim, WrapMode.Loop);

                    m_InGameProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.Landing);
                    m_InGameProc.m_objMap.transform.localScale = new Vector3(4.0f, 5.5f, 1.0f);

                    SetAniSpeed(1.0f);

                    Vector3 vecFishPos = v_startLiftingFishPos;
                    // Drops the fish back below its saved start position by 5 percent of the model
                    // width, so the next stage lifts it again from just under that point.
                    vecFishPos.y -= m_InGameProc.m_FishObject.m_fModelXSize * 0.05f;
                    m_tmFish.position = vecFishPos;
                    m_fUpLimit = 1.0f;
                }
                else if (m_eLiftingType == FISH_LIFTING_TYPE.LIFTING_READY)
                {


                    PlayAnimation(FISH_ANI_TYPE.Swim, WrapMode.Loop);
                    m_InGameProc.m_MainCamObject.transform.localPosition = m_vec3SecondCameraPos;
                    m_InGameProc.m_MainCamObject.transform.localEulerAngles = m_vec3SecondCameraRot;

                    if (m_objSplashGofParticleLanding != null)
                    {
                        // Replaces the particle created in SetLandingFishScale with a different
                        // prefab.
                        Destroy(m_objSplashGofParticleLanding);
                    }

                    string strPath = "Effect/Prefabs/feb_godfish002";
                    m_objSplashGofParticleLanding = Instantiate(Resources.Load(strPath)) as GameObject;
                    m_psSplashGofParticleLanding = m_objSplashGofParticleLanding.GetComponent<ParticleSystem>();

                    Vector3 v3ParticleLanding = m_InGameProc.m_FishObject.transform.position;
                    Vector3 v3ParticleLandingPos = v3ParticleLanding;
                    v3ParticleLandingPos.y = 0.27f;
                    v3ParticleLandingPos.z = 1.9f;
                    m_objSplashGofParticleLanding.transform.position = v3ParticleLandingPos;

                    // Stop before Play restarts the new system from the beginning.
                    m_psSplashGofParticleLanding.Stop();
                    m_psSplashGofParticleLanding.Play();
                    
                    Vector3 vecFishPos = v_startLiftingFishPos;
                    // Drops the fish back below its saved start position by 35 percent of the
                    // model width before the next rise; the limit of 0.6 makes that stage end
                    // earlier.
                    vecFishPos.y -= m_InGameProc.m_FishObject.m_fModelXSize * 0.35f;
                    m_tmFish.position = vecFishPos;
                    m_fUpLimit = 0.6f;
                }

                
                m_fAccumTime = 0.0f;
                // Moves to the next declared stage.
                m_eLiftingType = (FISH_LIFTING_TYPE)((int)m_eLiftingType + 1);
            }
        }
        else
        {
            m_fTime += Time.deltaTime;

            if (m_eLiftingType == FISH_LIFTING_TYPE.LIFTING_READY)
            {
                m_fEasingSpeed = EasingHelper.EaseIn((m_fTime / 2.0f), EasingType.Cubic);
                m_fLiftSpeed += m_fEasingSpeed;
                // m_fLiftSpeed is the rate passed to SimpleFeedback and rises every frame by the
                // eased value of elapsed time over 2 seconds.
                m_tmFish.position = MathUtil.SimpleFeedback(m_tmFish.position, m_vLiftingTarget, m_fLiftSpeed, Time.deltaTime);
            }
            else if (m_eLiftingType == FISH_LIFTING_TYPE.LIFTING1)
            {
                m_fEasingSpeed = EasingHelper.EaseIn((m_fTime / 3.0f), EasingType.Sine);
                m_fLiftSpeed += m_fEasingSpeed;
                // The target height becomes the model width, and the feedback rate is fixed at 1.
                // The growing m_fLiftSpeed does not affect this stage's movement.
                m_vLiftingTarget.y = m_InGameProc.m_FishObject.m_fModelXSize * 1.0f;
                 m_tmFish.position = MathUtil.SimpleFeedback(m_tmFish.position, m_vLiftingTarget, 1.0f, Time.deltaTime);
                
                // Lerp clamps its t to [0, 1], so this is 22.5 × deltaTime degrees per frame; at
                // 60 fps that is about 0.375.
                float fVar = Mathf.Lerp(0, 15, Time.deltaTime * 1.5f);
                m_fSumRotV += fVar;
                if (m_fSumRotV < 15.0f)
                {
                    m_InGameProc.m_MainCamObject.transform.Rotate(new Vector3(0, 0, -fVar));
                }
                else
                {
                    m_InGameProc.m_MainCamObject.transform.Rotate(new Vector3(0, 0, -fVar * 0.3f));
                }

            }
            else if (m_eLiftingType == FISH_LIFTING_TYPE.END_LIFTING)
            {
                // Aims back at the setup target height saved in SetLandingFishScale, easing over a
                // 10-second curve.
                m_vLiftingTarget.y = m_fLiftStartY;
                m_fEasingSpeed = EasingHelper.EaseInOut((m_fTime / 10.0f), EasingType.Sine);
                m_fLiftSpeed += m_fEasingSpeed;
                m_tmFish.position = MathUtil.SimpleFeedback(m_tmFish.position, m_vLiftingTarget, m_fLiftSpeed, Time.deltaTime);

                if (!m_bMotionBlurEffectFlag)
                {
                    m_bMotionBlurEffectFlag = true;
                    m_InGameProc.ActiveMotionBlur(true);//모션블러 효과 활성.
                }
                
                // The lens effect and white-out start together, once, when the fish passes half
                // the target height.
                if (m_tmFish.position.y > m_vLiftingTarget.y * 0.5f && !m_bFinishEffectFlag)
                {
                    m_bFinishEffectFlag = true;
                    m_InGameProc.m_LensEffectObject.SetLensEffState(LENS_EFF_STATE.StartLensEffect);
                    m_InGameProc.SetWhiteOutState(WHITE_OUT_STATE.BigFishStartWhiteOut);//하얀화면 화밝간 시작
                }

                // m_fAccumTime was reset at the stage change, so the white-out state is requested
                // more than 3 seconds into this stage, with the flash sound.
                if (m_fAccumTime > 3.0f)
                {
                    SetFishState(FISH_STATE.WhiteOut);
                    m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.FlashBang);
                    m_fAccumTime = 0.0f;
                }
            }

            // The orientation is set anew every frame, so the extra spin is only 30 × deltaTime
            // degrees and does not build up over time.
            m_tmFish.localEulerAngles = new Vector3 (270.0f,90.0f,0.0f);
            m_tmFish.Rotate(0.0f, 0.0f, Time.deltaTime * 30);

        }
    }

    /// <summary>
    /// Keeps the lure and the line end fixed to the fish's mouth during the white-out.
    /// </summary>
    protected override void UpdateWhiteOut()
    {
        m_InGameProc.m_LureObject.SetLurePosition(m_tmLureDummy.position);
        m_InGameProc.m_FishLineObject.SetEndPointPosition(m_tmLureDummy.position);
    }

    /// <summary>
    /// Handles the fight's end condition. Under 4.5 virtual distance without accelerometer control
    /// it switches to landing. With the accelerometer on, it shows the rotate-device hint and
    /// builds tension below 1.5.
    /// </summary>
    protected override void UpdateStruggling()
    {
        // When CheckVirtualZone returns true, the whole frame's update is skipped, including
        // movement and particles.
        if (CheckVirtualZone())
        {
            return;
        }

        if (TargetFishInfo.m_fVirtualDist < 4.5f)
        {
            if (!OptionInfo.bUseDeviceAccelation)
            {
                StopParticle();

                m_InGameProc.m_InGameFishingInfo.SetFishingInfoState(FISHING_INFO_STATE.Dismiss);

                // The tutorial and the normal game use different landing states.
                if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
                {
                    m_InGameProc.ChangeFishingState(FISHING_STATE.TutLanding);

                }
                else
                {
                    m_InGameProc.ChangeFishingState(FISHING_STATE.Landing);
                }

                SetFightingCycleState(FIGHTING_CYCLE_STATE.Invalid);

                m_InGameProc.StopEffectSound(INGAME_EFFECT_SOUND.Reeling);
                m_InGameProc.m_uiInGamePanel.ActiveReelBoostEffect(false);

                return;
            }

            // The flag makes the hint animation play only once per approach; the else branch
            // clears it when the fish moves back past 4.5.
            if (!m_bDeviceRotateAniOnce)
            {
                m_InGameProc.m_uiInGamePanel.m_spriteDeviceRotation.Hide(false);
                m_InGameProc.m_uiInGamePanel.m_spriteDeviceRotation.PlayAnimInReverse(0);
                m_bDeviceRotateAniOnce = true;
            }

            if (TargetFishInfo.m_fVirtualDist < 1.5f)
            {
                // Adds 10 tension per second, so half a second below 1.5 adds 5.
                EquipInfo.m_fCurrTensionGage += Time.deltaTime * 10.0f;
            }
        }
        else
        {
            m_InGameProc.m_uiInGamePanel.m_spriteDeviceRotation.Hide(true);
            m_bDeviceRotateAniOnce = false;
        }

        // Movement runs before LookAt so the fish faces the rod tip from its new position.
        UpdateStrugglingMovement();
        m_tmFish.LookAt(m_InGameProc.m_RodObject.GetEndGuide());
        m_InGameProc.m_FishLineObject.SetEndPointPosition(m_tmLureDummy.position);
        UpdateParticle();
    }

    /// <summary>
    /// Eases x toward -0.25, fixes depth at -3 and uses the virtual distance as z, so the fight
    /// distance is shown as the fish's z position.
    /// </summary>
    protected override void UpdateStrugglingMovement()
    {
        m_vFishPos.x = MathUtil.SimpleFeedbackFloat(m_vFishPos.x, -0.25f, 1.5f, Time.deltaTime);
        m_vFishPos.y = -3.0f;
        m_vFishPos.z = TargetFishInfo.m_fVirtualDist;
        m_tmFish.position = m_vFishPos;
    }

    /// <summary>
    /// Sets up the landed state, fills and shows the success popup, and ends by requesting
    /// PostHanging. It also restores the map transform that was changed during lifting and destroys
    /// the landing particle.
    /// </summary>
    protected override void UpdateHanging()
    {
        Time.timeScale = 1.0f;

        m_bRotCCW = false;

        m_fTouchTime = 0.0f;
        m_fAccumTime = 0.0f;
        m_fAccumRotTime = 0.0f;

        SetLandingFishPosition();

        // Random.Range(0, 2) > 0 is true for 1, so the x angle is 0 or 180 with equal odds.
        m_vTouchAngle.x = UnityEngine.Random.Range(0, 2) > 0 ? 0.0f : 180.0f;
        m_vTouchAngle.z = 270.0f;

        m_vTouchStartPos = m_tmFish.position;
        m_vTouchEndPos.x = m_tmFish.position.x + 0.05f;
        m_vTouchEndPos.z = m_tmFish.position.z + 0.15f;

        ResetTouchFish();
        m_fTouchTime = 0.0f;
        m_bFishTouchVib = true;

        UnityUtil.SetLayerRecursively(m_tmFish, UnityLayer.Second_Object);

        if (!UserInfo.LowPerformanceDevice)
        {
            m_InGameProc.ActiveDOF(true);
        }
        else
        {
            m_InGameProc.ActiveDOF(false);
        }

        m_InGameProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.Ready);
        // Ready is set first, then BigFishLookYaw, within the same frame.
        m_InGameProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.BigFishLookYaw);

        m_InGameProc.m_FishLineObject.RenderLine(true);

        m_InGameProc.ActiveMotionBlur(false);//모션블러 효과 비활성화.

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

        // Rank data and the new-fish and new-record stamps are only set here when there is no last
        // fish result; otherwise those popup fields are left as they were.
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

        // The callback reacts to the popup's events: reward sending for Sell and Aqua, the
        // one-time gacha dialog on Show, and the next fishing state on Hide.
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
                    // The "gacha_experience" first-enter key is recorded before the dialog opens,
                    // so the dialog shows only on the first landing of an item fish.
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
                // Sell sends no aquarium ID, a count of 0 and type 2; Aqua sends the chosen
                // aquarium, its remaining count and type 1.
                popup.SendFishReward(string.Empty, 0, 2);
            }
            else if (evt == LandingSuccessEvent.Aqua)
            {
                int nLeftCount;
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
                    // After the tutorial, Hide goes back to Ready and applies any pending
                    // equipment change.
                    Singleton<InGameProc>.Instance.ChangeFishingState(FISHING_STATE.Ready);
                    InGameSceneManager.Instance.LandingAfterEquipChange();
                }
            }
            else if (evt == LandingSuccessEvent.ContestTimeover)
            {
                var popupError = PopupCamera.InstantiateSimple("#ErrorMsg_FishingResfishReward_ContestTimeover");
                // The world scene loads only when the error popup is hidden.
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

        m_InGameProc.ActiveWaterRipple(true, "LandingWaterDrop");//파문 효과  
        SetFishState(FISH_STATE.PostHanging);

        // Restores the map scale set in UpdateLifting and the map position moved in
        // SetLandingFishScale.
        m_InGameProc.m_objMap.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
        m_InGameProc.m_objMap.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        if (m_objSplashGofParticleLanding != null)
        {
            Destroy(m_objSplashGofParticleLanding);
        }
    }

    /// <summary>
    /// Runs each frame after landing while at most one popup is stacked and m_bUpdatePostHanging is
    /// set. It poses the landed fish, handles touch on it and keeps the line attached.
    /// </summary>
    protected override void UpdatePostHanging()
    {
        if (PopupCameraManager.StackSize <= 1 && m_bUpdatePostHanging)
        {
            m_fAccumTime += Time.deltaTime;
            m_fAccumRotTime += Time.deltaTime;

            StrugglingAfterLanding();

            float fFishLengthRatio = TargetFishInfo.m_fFishLength;

            // Clamps the display scale to 0.3–1.5, except that lengths of 5 or more use 0.5. For
            // example, 0.2 gives 0.3, 3 gives 1.5 and 6 gives 0.5.
            if (fFishLengthRatio < 0.3f)
            {
                fFishLengthRatio = 0.3f;
            }
            else if (fFishLengthRatio > 1.5f)
            {
                fFishLengthRatio = 1.5f;
            }

            if (TargetFishInfo.m_fFishLength >= 5.0f)
            {
                fFishLengthRatio = 0.5f;
            }

            if (m_InGameProc.m_FishObject == null)
                return;

            m_InGameProc.m_FishObject.transform.localScale = new Vector3(fFishLengthRatio, fFishLengthRatio, fFishLengthRatio);

            Vector3 vLandMouthPos;

            if (TargetFishInfo.m_fFishLength <= 0.3f)
            {
                vLandMouthPos = FishDefData.vLandMouthPosMin;
            }
            else
            {
                vLandMouthPos = FishDefData.vLandMouthPosMin +
                                (FishDefData.vLandMouthPosMax - FishDefData.vLandMouthPosMin) * ((TargetFishInfo.m_fFishLength - 0.3f) / 1.2f);
            }

            Vector3 hooKingFishPosition = m_InGameProc.m_FishObject.transform.position;
            Vector3 fishMouth = m_InGameProc.m_FishObject.GetLureDummyPosition();
            Vector3 vectorMouthToRoot = fishMouth - hooKingFishPosition;
            hooKingFishPosition.x = -0.25f;
            // The height is inversely proportional to the fish length, so a length of 0 gives an
            // infinite float rather than an exception.
            hooKingFishPosition.y = 50.0f / TargetFishInfo.m_fFishLength * ((FishDefData.vLandMouthPosMax.y - FishDefData.vLandMouthPosMin.y) * -1.55f);
            hooKingFishPosition.z = 4.0f;

            m_InGameProc.m_FishObject.transform.position = hooKingFishPosition;

            // Looks at a point straight above the fish, then forces the local yaw to 70 degrees.
            m_InGameProc.m_FishObject.transform.LookAt(new Vector3(hooKingFishPosition.x,
                hooKingFishPosition.y + 10.0f, hooKingFishPosition.z));
            Vector3 eulerAngles = m_InGameProc.m_FishObject.transform.localEulerAngles;
            eulerAngles.y = 70.0f;
            m_InGameProc.m_FishObject.transform.localEulerAngles = eulerAngles;

            Vector3 mScale = m_tmFish.localScale;
            // This object's fish transform is set to 0.35 every frame, separately from the
            // length-based scale above.
            mScale = new Vector3(0.35f, 0.35f, 0.35f);
            m_tmFish.localScale = mScale;

            if (Input.touchCount > 0)
            {
                // Only the first touch, and only on the frame it begins, is tested, against a
                // sphere at the fish whose radius is half its length.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    if (MathUtil.IsCollideLineSphere(ray.origin, ray.direction, m_tmFish.position, TargetFishInfo.m_fFishLength * 0.5f))
                    {
                        ResetTouchFish();
                        m_bFishTouch = true;

                        // Vibration is re-armed only if more than 1.5 seconds have passed since
                        // the last one, so quick repeated taps do not vibrate again.
                        if (m_fTouchTime > 1.5f)
                        {
                            m_fTouchTime = 0.0f;
                            m_bFishTouchVib = true;
                        }

                        // This fish ID matches case-insensitively and stops its animation instead
                        // of playing Struggling.
                        if (string.Compare("Ie_2001_01", TargetFishInfo.currentFish.m_strID, true) == 0)
                        {
                            StopAnimation();
                        }
                        else
                        {
                            m_eAniType = FISH_ANI_TYPE.Struggling;
                            // The Struggling clip plays at double speed.
                            m_objAniFish.GetComponent<Animation>()[FishAni.strAni[3]].speed = 2.0f;
                            m_objAniFish.GetComponent<Animation>().CrossFade(FishAni.strAni[3]);

                        }

                        m_InGameProc.ActiveWaterRipple(true, "LandingWaterDrop");//파문 효과               
                        m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.TouchFish);
                    }
                }
            }

            m_fTouchTime += Time.deltaTime;

            if (m_bFishTouch)
            {
                UpdateTouch();
            }

            SetLandingLineEndPos();
        }
    }

    /// <summary>
    /// Vibrates for 200 ms when both the trigger flag and the vibration option are set, then
    /// disarms. With the option off, the flag stays armed.
    /// </summary>
    protected override void UpdateTouch()
    {
        if (m_bFishTouchVib)
        {
            if (OptionInfo.bDeviceVib)
            {
                VibrationSingleton.Instance.Vibe(200L);
                m_fTouchTime = 0.0f;
                m_bFishTouchVib = false;
            }
        }
    }

    /// <summary>
    /// The line's landing point follows the mouth in x and z at a fixed height of 5.
    /// </summary>
    protected override void SetLandingLineEndPos()
    {
        Vector3 vEndPos = Vector3.zero;
        vEndPos.x = m_tmLureDummy.position.x;
        vEndPos.y = 5.0f;
        vEndPos.z = m_tmLureDummy.position.z;
        m_InGameProc.m_FishLineObject.SetFishLandingPoint(vEndPos);
    }

    /// <summary>
    /// Sets up the lift. It places the fish from the camera yaw, saves its start pose, switches to
    /// the first camera pose, derives target height, speed and animation speed from the jump height
    /// scale, and spawns the first splash particle.
    /// </summary>
    protected override void SetLandingFishScale()
    {
        float fJumpHeight = TargetFishInfo.m_fJumpHeightScale;

        // After this clamp fXDelta lies in 0–1, so the Long min/max interpolations below never go
        // past their ends.
        if (fJumpHeight < 0.5f)
        {
            fJumpHeight = 0.5f;
        }
        else if (fJumpHeight > 1.5f)
        {
            fJumpHeight = 1.5f;
        }

        float fXDelta = fJumpHeight - 0.5f;

        m_fLiftAddZ = 0.0f;

        // With the clamped range of 0.5–1.5, only two results occur: below 1.0 gives 0.5 (for
        // example 0.8) and 1.0–1.5 gives 1.0.
        if (fJumpHeight < 0.5f)
        {
            m_fLiftAddZ = 0.0f;
        }
        else if (fJumpHeight < 1.0f)
        {
            m_fLiftAddZ = 0.5f;
        }
        else if (fJumpHeight < 2.0f)
        {
            m_fLiftAddZ = 1.0f;
        }
        else if (fJumpHeight < 2.5f)
        {
            m_fLiftAddZ = 1.5f;
        }
        else
        {
            m_fLiftAddZ = 2.0f;
        }

        float fRatioStart;
        Vector3 vLiftingStart;
        float fCamAngleY = m_InGameProc.m_MainCamObject.GetCameraRotY();

        // Yaw in [0, 180) moves the start from the centre toward the right point by yaw × 0.2; yaw
        // 2 gives 40 percent. The ratio is not clamped, so yaw 10 gives 2.0 and goes past the
        // right point.
        if (fCamAngleY >= 0.0f && fCamAngleY < 180.0f)
        {
            fRatioStart = fCamAngleY * 0.2f;
            vLiftingStart = FishDefData.vLandFishPosC +
                            (FishDefData.vLandFishPosR - FishDefData.vLandFishPosC) * fRatioStart;
        }
        else
        {
            // Negative yaws and yaws of 180 or more lean toward the left point; yaw 358 gives (360
            // − 358) × 0.2 = 0.4.
            if (fCamAngleY < 0.0f)
            {
                fRatioStart = fCamAngleY * -0.2f;
            }
            else
            {
                fRatioStart = (360.0f - fCamAngleY) * 0.2f;
            }

            vLiftingStart = FishDefData.vLandFishPosC +
                            (FishDefData.vLandFishPosL - FishDefData.vLandFishPosC) * fRatioStart;
        }

        vLiftingStart.z = 2.3f;

        m_tmFish.position = vLiftingStart;

        // UpdateLifting repositions the fish relative to this saved start at each stage change.
        v_startLiftingFishPos = vLiftingStart;
        v_startLiftingCamPos = m_InGameProc.m_MainCamObject.transform.localPosition;
        v_startLiftingCamRot = m_InGameProc.m_MainCamObject.transform.localEulerAngles;

        
        m_InGameProc.m_MainCamObject.transform.localPosition = m_vec3FirstCameraPos;
        m_InGameProc.m_MainCamObject.transform.localEulerAngles = m_vec3FirstCameraRot;

        m_InGameProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.BigFishReady);

        m_InGameProc.m_objMap.transform.localPosition = new Vector3(0.0f, 0.0f, -0.5f);
        
        m_vLiftingTarget = vLiftingStart;
        // The target height interpolates between the Long min and max by fXDelta, minus 0.5. It is
        // also saved as m_fLiftStartY, which END_LIFTING aims for again.
        m_vLiftingTarget.y = FishDefData.fLiftHeightLongMin + 
            (FishDefData.fLiftHeightLongMax - FishDefData.fLiftHeightLongMin) * fXDelta - 0.5f;

        m_fLiftStartY = m_vLiftingTarget.y;

        m_fLiftSpeed = FishDefData.fLiftSpeedLongMin +
                         (FishDefData.fLiftSpeedLongMax - FishDefData.fLiftSpeedLongMin) * fXDelta;
        // The starting speed is a tenth of the interpolated value; UpdateLifting then adds eased
        // increments to it.
        m_fLiftSpeed *= 0.1f;
        m_startLiftingSpeed = m_fLiftSpeed;
        // The first stage ends at 90 percent of the target height.
        m_fUpLimit = 0.9f;
        m_fLiftAniSpeed = FishDefData.fAniSpeedLongMin + (FishDefData.fAniSpeedLongMax - FishDefData.fAniSpeedLongMin) * fXDelta;
        m_tmFish.LookAt(m_vLiftingTarget);

        m_fLiftTime = FishDefData.fLiftingShortTime;

        Vector3 vMouthPos = m_tmLureDummy.position;
        // Mouth offset is measured after the fish is moved but before the extra rotation below.
        m_vMouthOffset = vMouthPos - vLiftingStart;

        m_tmFish.Rotate(0.0f, 20.0f, 75.0f);

        //보트 가림.
        m_InGameProc.HideBoat();

        // The line effect lasts as long as m_fLiftTime, the short lifting time.
        m_InGameProc.m_InGameLineEffect.PlayLineEffect(m_fLiftTime);//이펙스 재생

        string strPath = "Effect/Prefabs/feb_godfish001_1";
        // Stored in the same field that the first lift stage change destroys and replaces, and
        // that UpdateHanging destroys.
        m_objSplashGofParticleLanding = Instantiate(Resources.Load(strPath)) as GameObject;
        m_psSplashGofParticleLanding = m_objSplashGofParticleLanding.GetComponent<ParticleSystem>();
            m_psSplashGofParticleLanding.startSize = GetParticleSize();
            m_psSplashGofParticleLanding.Play();

            // The splash sits at the water surface, y = 0, just in front of the lift start.
            Vector3 v3ParticleLanding = vLiftingStart;
            v3ParticleLanding.y = 0.0f;
            v3ParticleLanding.z -= 0.3f;
            m_objSplashGofParticleLanding.transform.position = v3ParticleLanding;
    }
}
