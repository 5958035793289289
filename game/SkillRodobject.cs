/*
 * Drives a fishing rod's pose each frame through a state machine: Start fills a handler table
 * indexed by ROD_STATE, and Update reads input, runs the current state's handler, then refreshes
 * the fishing line's guide line. Init must run before Start, because Start reads the bone arrays
 * that Init builds. Handlers move the rod and its seven bones toward TackleData poses, either by
 * easing or by slerping, and switch state themselves once a target is reached within a tolerance.
 * Consecutive states share m_vBoneOrgRot, m_fAccumTime and m_fAmplitude as their baseline, timer
 * and shake strength. No handler here enters Hooking, Straighten or Jerking; those states are
 * reached only through SetRodState.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SkillRodObject : MonoBehaviour
{
    #region Test code
    /// <summary>
    /// Read-only views of m_fPrevFishPosX and m_fRodAngLimit, which no other member exposes.
    /// </summary>
    public float Temp_m_fPrevFishPosX
    {
        get { return m_fPrevFishPosX; }
    }

	public float _TestCode1
	{
		get {
			return m_fRodAngLimit;
		}
	}
	#endregion

    /// <summary>
    /// Slerp fraction per frame in WindUp: each frame closes 30% of the remaining angle to the cast
    /// start pose, so the speed depends on the frame rate.
    /// </summary>
    private float m_fReadyToCastSpeed = 0.3f;

    /// <summary>
    /// The rod state is held in a BCryptInt and read and written as an int through m_eRodState; the
    /// state saved by Pause uses the same pattern.
    /// </summary>
    private BCryptInt __eRodState = new BCryptInt( true ); // true => 원본암호화;
    private ROD_STATE m_eRodState { get { return ( ROD_STATE ) __eRodState.val; } set { __eRodState.val = ( int ) value; } }
    private BCryptInt __eOldRodState = new BCryptInt( true ); // true => 원본암호화;
    private ROD_STATE m_eOldRodState { get { return ( ROD_STATE ) __eOldRodState.val; } set { __eOldRodState.val = ( int ) value; } }
    bool m_bJerkEventReady = false;
    Vector3 m_vOldAccel = Vector3.zero;
    Vector3 m_vOldDiviceAccel = Vector3.zero;
    Vector3 m_vJerkTargetPos = Vector3.zero;
    /// <summary>
    /// Fraction, from 0 to 1, of the pull displacement currently applied. RodPosition raises and
    /// lowers it, and PostJerking sets it to 1.
    /// </summary>
    float m_fPullCurrT = 0f;
    /// <summary>
    /// World distance from the rod to the pull dummy, measured once in Init; a full pull moves the
    /// rod by this length.
    /// </summary>
    float m_fPullMagnitude = 0f;

    /// <summary>
    /// The bone that PostCasting and Vibrating shake; Reset and those states set it to 2.
    /// </summary>
    int m_iVibBoneIdx = 0;
    /// <summary>
    /// Seconds since the last reset. Update adds the frame time before dispatch, and handlers zero
    /// it to time their own steps. m_fAccumTime2nd times Straighten and Vibrating separately.
    /// </summary>
    float m_fAccumTime = 0f;
    float m_fAccumTime2nd = 0f;
    /// <summary>
    /// Shake amplitude in degrees. It starts at 2 and drops in fixed steps until it goes negative.
    /// </summary>
    float m_fAmplitude = 0f;

    /// <summary>
    /// Per-bone local Euler angles used as the current baseline. They are snapshotted after the
    /// cast and when pulling starts, and their z values are moved by RodRotation and Hooking.
    /// </summary>
    Vector3[] m_vBoneOrgRot;
    /// <summary>
    /// Rate passed to the MathUtil feedback helpers when bones and rod return toward their start
    /// pose; states set it to 15 or 11 before pulling.
    /// </summary>
    float m_fReleaseSpeed = 0f;
    float m_fPrevFishPosX = 0f;
    float m_fRodAngLimit = 0f;

    Quaternion m_qInitRot;
    Quaternion m_qInitBoneRot;
    Quaternion m_qCastStartRot;
    Quaternion m_qCastEndRot;
    /// <summary>
    /// Rod rotation on the last WindUp frame, used as the fixed start of the casting slerp.
    /// </summary>
    Quaternion m_qRodObjectRot;

	Vector3 m_vPullEndPos = Vector3.zero;

    /// <summary>
    /// Per-bone pull poses: copies of each bone's local angles with z replaced by TackleData's
    /// start or end value. RodRotation moves the bones between them.
    /// </summary>
    Vector3[] m_vBonePullStartRot; // Start Angle r
    Vector3[] m_vBonePullEndRot; // End Angle r
    
    Transform m_tmThis;
    Transform[] m_tmBone;
    Transform[] m_tmGuide;
    /// <summary>
    /// Child transform that marks where a full pull moves the rod.
    /// </summary>
    Transform m_tmPullDummy;

    InGameSkillProc m_InGameProc;
    /// <summary>
    /// Handlers indexed by the int value of ROD_STATE.
    /// </summary>
    UpdateRodFunc[] m_delUpdateRodFunc;

    // 시작;
    void Start()
    {
        m_fRodAngLimit = TackleData.fReadyRodAngLimit;

        m_qInitRot = Quaternion.identity;
        // Each fixed pose is built once from TackleData Euler angles; Reset and the casting states
        // reuse them.
        m_qInitRot.eulerAngles = TackleData.vRodInitRot;

        // m_vBonePullStartRot is allocated in Init, so Init must already have run.
        m_qInitBoneRot = Quaternion.identity;
        m_qInitBoneRot.eulerAngles = m_vBonePullStartRot[0];

        m_qCastStartRot = Quaternion.identity;
        m_qCastStartRot.eulerAngles = TackleData.vRodCastStartRot;

        m_qCastEndRot = Quaternion.identity;
        m_qCastEndRot.eulerAngles = TackleData.vRodCastEndRot;

        m_InGameProc = Singleton<InGameSkillProc>.Instance;

        // Forcing Ready makes the first Update run UpdateReady, which resets the rod and moves on
        // to Idle.
        m_eRodState = ROD_STATE.Ready;

        // Eighteen slots for eighteen handlers. Every ROD_STATE value Update can reach must lie in
        // 0 to 17, or the lookup throws.
        m_delUpdateRodFunc = new UpdateRodFunc[18];
        m_delUpdateRodFunc[(int)ROD_STATE.Ready] = new UpdateRodFunc(UpdateReady);
        m_delUpdateRodFunc[(int)ROD_STATE.Idle] = new UpdateRodFunc(UpdateIdle);
        m_delUpdateRodFunc[(int)ROD_STATE.WindUp] = new UpdateRodFunc(UpdateWindUp);
        m_delUpdateRodFunc[(int)ROD_STATE.Casting] = new UpdateRodFunc(UpdateCasting);
        m_delUpdateRodFunc[(int)ROD_STATE.PostCasting] = new UpdateRodFunc(UpdatePostCasting);
        m_delUpdateRodFunc[(int)ROD_STATE.Waiting] = new UpdateRodFunc(UpdateWaiting);
        m_delUpdateRodFunc[(int)ROD_STATE.Hooking] = new UpdateRodFunc(UpdateHooking);
        m_delUpdateRodFunc[(int)ROD_STATE.Pulling] = new UpdateRodFunc(UpdatePulling);
        m_delUpdateRodFunc[(int)ROD_STATE.Landing] = new UpdateRodFunc(UpdateLanding);
        m_delUpdateRodFunc[(int)ROD_STATE.LineBreaking] = new UpdateRodFunc(UpdateLineBreaking);
        m_delUpdateRodFunc[(int)ROD_STATE.Straighten] = new UpdateRodFunc(UpdateStraighten);
        m_delUpdateRodFunc[(int)ROD_STATE.Vibrating] = new UpdateRodFunc(UpdateVibrating);
        m_delUpdateRodFunc[(int)ROD_STATE.PostVibrating] = new UpdateRodFunc(UpdatePostVibrating);
        m_delUpdateRodFunc[(int)ROD_STATE.ContinuePulling] = new UpdateRodFunc(UpdateContinuePulling);
        m_delUpdateRodFunc[(int)ROD_STATE.ReleasePulling] = new UpdateRodFunc(UpdateReleasePulling);
        m_delUpdateRodFunc[(int)ROD_STATE.Jerking] = new UpdateRodFunc(UpdateJerking);
        m_delUpdateRodFunc[(int)ROD_STATE.PostJerking] = new UpdateRodFunc(UpdatePostJerking);
        m_delUpdateRodFunc[(int)ROD_STATE.Retry] = new UpdateRodFunc(UpdateRetry);
    }

    void Update()
    {
        // States ordered below Ready have no handler and are skipped entirely, timer included.
        if (m_eRodState < ROD_STATE.Ready)
            return;

        // The timer advances before input and the handler run, so each handler already sees this
        // frame's time.
        m_fAccumTime += Time.deltaTime;

        ProcessInput();
        // A handler may call SetRodState; the new state's handler runs from the next frame.
        m_delUpdateRodFunc[(int)m_eRodState]();

        // The guide line is refreshed after the rod moves so it follows this frame's pose; the
        // refresh is skipped while there is no line object.
        if (m_InGameProc.m_FishLineObject)
        {
            m_InGameProc.m_FishLineObject.UpdateGuideLine();
        }
    }

    #region Pause & Resume
    public void Pause()
	{
        // Saves the state and parks the rod in InvalidState. A second Pause before Resume would
        // save InvalidState itself, so calls must alternate.
        m_eOldRodState = m_eRodState;
        m_eRodState = ROD_STATE.InvalidState;
	}

	public void Resume()
	{
        m_eRodState = m_eOldRodState;
	}
	#endregion

    void ProcessInput()
    {
        bool bEditorMode = false;
        if (bEditorMode == true)
        {
            float Pan = Input.GetAxis("Vertical");
            float Hold = Input.GetAxis("Horizontal");

            m_tmThis.Rotate(Vector3.right * Pan * 10);
            m_tmThis.RotateAround(m_tmThis.position, Vector3.forward, -Hold * 10);
        }
        else
        {
            // Only Idle follows the device tilt; in every other state the handler drives the rod.
            if (m_eRodState == ROD_STATE.Idle)
            {
                Vector3 vCurAccel = Input.acceleration;
                Vector3 vDiffAccel = vCurAccel - m_vOldAccel;
                // Low-pass filter: each frame moves the smoothed value by deltaTime×7 of the gap,
                // about 12% at 60 fps (0.0167×7≈0.117).
                vCurAccel = m_vOldAccel + vDiffAccel * (Time.deltaTime * 7f);
                m_vOldAccel = vCurAccel;

                // Positive z is pushed just below zero, which keeps Atan2 in its negative half
                // instead of wrapping to near +π.
                if (vCurAccel.z > 0f)
                {
                    vCurAccel.z = -0.001f;
                }
                
                // The sideways tilt is halved and negated, then applied below as the roll about
                // forward, in radians.
                vCurAccel.x *= -0.5f;

                float fRad2Ang = 57.324f;
                float fRoll = Mathf.Atan2(vCurAccel.z, vCurAccel.y);

                // Adds (180/57.324)×1.1 ≈ 3.454, then clamps the result to 0.95–1.7. For example,
                // a raw Atan2 of -2.0 gives 1.454 and is kept.
                fRoll += (180f / fRad2Ang) * 1.1f;
                {
                    if (fRoll < 0.95f)
                    {
                        fRoll = 0.95f;
                    }

                    if (fRoll > 1.7f)
                    {
                        fRoll = 1.7f;
                    }
                }
                
                // Rotation restarts from identity each frame so the angles are absolute, not
                // accumulated; RotateAroundLocal takes radians.
                m_tmThis.rotation = Quaternion.identity;
                m_tmThis.RotateAroundLocal(Vector3.right, fRoll);
                m_tmThis.RotateAroundLocal(Vector3.forward, vCurAccel.x);
            }
        }
    }

    #region Helper functions
    void Vibrate(int nBoneIdx, float fAmpZ)
    {
        // Changes only the bone's z, swinging it ±fAmpZ degrees around its saved baseline as
        // Time.time advances.
        float fPower = Mathf.Sin(Time.time * 25f);
        Vector3 vRot = m_vBoneOrgRot[nBoneIdx];
        vRot.z = m_vBoneOrgRot[nBoneIdx].z + fPower * fAmpZ;
        m_tmBone[nBoneIdx].localEulerAngles = vRot;
    }

    /// <summary>
    /// Resolves the named guide and bone children and builds the pull targets. It must run before
    /// Start, which reads these arrays.
    /// </summary>
    public void Init()
    {
        SetRodState(ROD_STATE.Ready);

        m_tmThis = transform;

        int i = 0;
        string[] strGuideLocalName = {
                                   "Dummy_guide001",
                                   "Dummy_guide002",
                                   "Dummy_guide003",
                                   "Dummy_guide004",
                                   "Dummy_guide005",
                                   "Dummy_guide006",
                               };
        string[] strGuideName = {
                                   "Guide01",
                                   "Guide02",
                                   "Guide03",
                                   "Guide04",
                                   "Guide05",
                                   "Guide06",
                               };

        m_tmGuide = new Transform[6];

        for (i = 0; i < 6; ++i)
        {
            // Each local child name is paired with the name at the same index through
            // UnityUtil.SetTag, which fills m_tmGuide[i].
            UnityUtil.SetTag(m_tmThis, strGuideLocalName[i], strGuideName[i], out m_tmGuide[i]);
        }

        // Only the end guide, the one GetEndGuide returns, gets a Rigidbody. It is kinematic with
        // collisions off, so physics forces do not move it.
        m_tmGuide[5].gameObject.AddComponent<Rigidbody>();
        m_tmGuide[5].gameObject.GetComponent<Rigidbody>().isKinematic = true;
        m_tmGuide[5].gameObject.GetComponent<Rigidbody>().detectCollisions = false;

        string[] strBoneLocalName = {
                                   "Bone rod 01",
                                   "Bone rod 02",
                                   "Bone rod 03",
                                   "Bone rod 04",
                                   "Bone rod 05",
                                   "Bone rod 06",
                                   "Bone rod 07",
                               };
        string[] strBoneName = {
                                   "RodBone01",
                                   "RodBone02",
                                   "RodBone03",
                                   "RodBone04",
                                   "RodBone05",
                                   "RodBone06",
                                   "RodBone07",
                               };

        m_tmBone = new Transform[7];
        m_vBoneOrgRot = new Vector3[7];

        m_vBonePullStartRot = new Vector3[7];
        m_vBonePullEndRot = new Vector3[7];

        for (i = 0; i < 7; ++i)
        {
            UnityUtil.SetTag(m_tmThis, strBoneLocalName[i], strBoneName[i], out m_tmBone[i]);
            
            // Both arrays start from a copy of the bone's current local angles, since Vector3 is a
            // value type. Only z is replaced, with TackleData's angle for that bone.
            m_vBonePullStartRot[i] = m_vBonePullEndRot[i] = m_tmBone[i].localEulerAngles;

            m_vBonePullStartRot[i].z = TackleData.fRodBonePullStartRot[i];
            m_vBonePullEndRot[i].z = TackleData.fRodBonePullEndRot[i];
        }

        // The position is set in world space before parenting. Assigning parent keeps that world
        // position, so afterwards the dummy moves and turns with the rod.
        GameObject dummy = new GameObject();
        dummy.name = "PullDummy";
        m_tmPullDummy = dummy.transform;
        m_tmPullDummy.position = TackleData.vRodPullOffset;
        dummy.transform.parent = m_tmThis;

        // Measured once here; RodPosition scales its steps by this length.
        m_fPullMagnitude = (m_tmThis.position - m_tmPullDummy.position).magnitude;

        UnityUtil.SetLayerRecursively(m_tmThis, UnityLayer.Second_Object);
    }

    void Reset()
    {
        // Restores the vibration settings, timers and jerk flags, then the rest pose: rod at
        // TackleData's initial rotation and position, bone 0 at its pull-start angle and bones 1–6
        // straight.
        m_iVibBoneIdx = 2;
        m_fAmplitude = 2f;
        m_fAccumTime = 0f;
        m_fAccumTime2nd = 0f;

        ResetJerkingVariable();

        m_tmThis.rotation = m_qInitRot;
        m_tmThis.position = TackleData.vRodInitPos;
        m_tmBone[0].localRotation = m_qInitBoneRot;

        for (int i = 1; i < 7; ++i)
        {
            m_tmBone[i].localRotation = Quaternion.identity;
        }

    }

    public void ResetJerkingVariable()
    {
        // Re-arms the one-shot jerk prompt in UpdateVibrating and clears the shared jerk flags,
        // the reel button UI and both direction arrows.
        m_bJerkEventReady = true;
        InGameInfo.m_bStartJerk = false;
        InGameInfo.m_bRodJerkTime = false;
        InGameInfo.m_bRodJerkSuccess = false;
        m_InGameProc.ResetReelButtonUI();
        m_InGameProc.m_uiInGamePanel.Show(MAIN_PANEL_CTRL.RightDir, false);
        m_InGameProc.m_uiInGamePanel.Show(MAIN_PANEL_CTRL.LeftDir, false);
    }

    void FishTargetRodRotation()
    {
        // Works on the ground plane: y is zeroed so only the horizontal offset counts.
        Vector3 vFishPos = m_InGameProc.m_FishObject.GetPosition();
        vFishPos.y = 0f;
        Vector3 vThisPos = TackleData.vRodInitPos;
        vThisPos.y = 0f;

        Vector3 vRodToFish = vFishPos - vThisPos;
        // Vector3.Angle is unsigned (0 to 180), so the side is chosen below by comparing x
        // coordinates.
        float angle = Vector3.Angle(Vector3.forward, vRodToFish);

        // Starting from the cast end rotation on each call keeps the yaw from accumulating.
        m_tmThis.rotation = m_qCastEndRot;

        if (vFishPos.x > TackleData.vRodInitPos.x)
        {
            // Yaw is 1.2 times the angle to the fish, so a fish 30 degrees off turns the rod 36
            // degrees.
            m_tmThis.Rotate(0f, (angle * 1.2f), 0f);
        }
        else
        {
            m_tmThis.Rotate(0f, (-angle * 1.2f), 0f);
        }
    }
    #endregion

    private void RodRotation(float fReelRotAng, float fT)
    {
        int i = 0;

        // With a positive reel angle, each bone bends a fraction fT of its remaining way to the
        // pull end angle. Otherwise bones return toward the pull start angle through
        // SimpleFeedbackFloat with m_fReleaseSpeed. Bones within 0.01 degree of their target are
        // left alone.
        if (fReelRotAng > 0f)
        {
            for (i = 0; i < 7; ++i)
            {
                if (!MathUtil.IsFloatValueEqual(m_vBoneOrgRot[i].z, m_vBonePullEndRot[i].z, 0.01f))
                {
                    
                    Vector3 vRot = Vector3.zero;

					// Example: baseline 10, end 30 and fT 0.2 give 14. The bone is then rotated by
					// the difference between 14 and its current z.
					m_vBoneOrgRot[i].z = m_vBoneOrgRot[i].z + ((m_vBonePullEndRot[i].z - m_vBoneOrgRot[i].z) * fT);
					// Transform.Rotate applies a delta in local space, so it is given the
					// difference to the current local z rather than the target angle.
					vRot.z = m_vBoneOrgRot[i].z - m_tmBone[i].localEulerAngles.z;
					m_tmBone[i].Rotate(vRot);
				}
			}
        }
        else
        {
            for (i = 0; i < 7; ++i)
            {
                if (!MathUtil.IsFloatValueEqual(m_vBoneOrgRot[i].z, m_vBonePullStartRot[i].z, 0.01f))
                {
                    Vector3 vRot = Vector3.zero;

                    m_vBoneOrgRot[i].z = MathUtil.SimpleFeedbackFloat(m_vBoneOrgRot[i].z,
                                                                     m_vBonePullStartRot[i].z,
                                                                     Time.deltaTime,
                                                                     m_fReleaseSpeed);
                    vRot.z = m_vBoneOrgRot[i].z - m_tmBone[i].localEulerAngles.z;
                    m_tmBone[i].Rotate(vRot);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors RodRotation for position. Reeling moves m_fPullCurrT a fraction fT of the way to 1
    /// and shifts the rod toward the pull dummy by that step of m_fPullMagnitude. Otherwise both T
    /// and the position feed back toward 0 and TackleData's initial position.
    /// </summary>
    private void RodPosition(float fReelRotAng, float fT)
    {
        if (fReelRotAng > 0f)
        {
            if (!MathUtil.IsFloatValueEqual(m_fPullCurrT, 1f, 0.01f))
            {
                // Example: T 0.5 and fT 0.2 give 0.6, so the rod moves 0.1 of m_fPullMagnitude
                // this frame.
                float fPrevT = m_fPullCurrT + ((1f - m_fPullCurrT) * fT);
                float fDeltaT = fPrevT - m_fPullCurrT;

                // The direction is recomputed each frame because the dummy is a child of the rod
                // and moves with it.
                Vector3 vDir = m_tmPullDummy.position - m_tmThis.position;
                vDir.Normalize();

                m_tmThis.position += vDir * m_fPullMagnitude * fDeltaT; ;

                m_fPullCurrT += fDeltaT;
            }
        }
        else
        {
            if (!MathUtil.IsFloatValueEqual(m_fPullCurrT, 0f, 0.01f))
            {
                m_fPullCurrT = MathUtil.SimpleFeedbackFloat(m_fPullCurrT, 0f, Time.deltaTime, m_fReleaseSpeed);
                m_tmThis.position = MathUtil.SimpleFeedback(m_tmThis.position, TackleData.vRodInitPos, Time.deltaTime, m_fReleaseSpeed);
            }
        }
    }

    #region Get / Set functions
    /// <summary>
    /// Returns the internal array itself; index 0 is the reel guide and index 5 the end guide.
    /// </summary>
    public Transform[] GetGuide()
    {
        return m_tmGuide;
    }

    public Transform GetReelGuide()
    {
        return m_tmGuide[0];
    }

    public Transform GetEndGuide()
    {
        return m_tmGuide[5];
    }

    public ROD_STATE GetRodState()
    {
        return m_eRodState;
    }

    public void SetRodState(ROD_STATE eState)
    {
        // Setting the current state again does nothing.
        if (m_eRodState == eState)
            return;

        m_eRodState = eState;
    }
    #endregion

    #region Update Functions
    /// <summary>
    /// Runs once: resets the pose, restores the ready angle limit and hands over to Idle, where
    /// ProcessInput drives the rod.
    /// </summary>
    private void UpdateReady()
    {
        Reset();
        m_fRodAngLimit = TackleData.fReadyRodAngLimit;
        SetRodState(ROD_STATE.Idle);
        // 점프모드변화3
        m_InGameProc.HideBigFishEnv();
    }
    private void UpdateIdle()
    {
    }

    private void UpdateWindUp()
    {
        // Within 1 degree per axis of the cast start pose, casting begins with a sound, a
        // vibration and the reel UI animation. The timer is zeroed because Casting uses it as its
        // slerp time.
        if (MathUtil.IsVector3ValueEqual(m_tmThis.eulerAngles, m_qCastStartRot.eulerAngles, 1f))
        {
            m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.RodCasting);
            VibrationSingleton.Instance.Vibe(1000L);
            m_InGameProc.m_uiInGamePanel.SetReelUIAniState(REEL_UI_ANI_STATE.ReelUICasting);
            m_fAccumTime = 0f;
            SetRodState(ROD_STATE.Casting);
            return;
        }

        m_tmThis.rotation = Quaternion.Slerp(m_tmThis.rotation, m_qCastStartRot, m_fReadyToCastSpeed);
		
		// Saved every frame so that Casting slerps from the last WindUp rotation.
		m_qRodObjectRot = m_tmThis.rotation;
	}
    private void UpdateCasting()
    {

        if (MathUtil.IsVector3ValueEqual(m_tmThis.eulerAngles, m_qCastEndRot.eulerAngles, 0.1f))
        {
            m_iVibBoneIdx = 2;
            m_fAccumTime = 0f;
            
            SetRodState(ROD_STATE.PostCasting);

            // The bone angles after the cast become the baseline for the post-cast shake and for
            // later pulling.
            for (int i = 0; i < 7; ++i)
            {
                m_vBoneOrgRot[i] = m_tmBone[i].localEulerAngles;
            }

            SkillLureObject lure = m_InGameProc.m_LureObject;

            lure.SetLureState(LURE_STATE.Casting);

            return;
        }

        // t is m_fAccumTime×15, so the rod reaches the end pose after about 0.067 s; Slerp clamps
        // t at 1.
        m_tmThis.rotation = Quaternion.Slerp(m_qRodObjectRot, m_qCastEndRot, m_fAccumTime * 15f);

        if (D.L) Debug.Log( "UnLockSensorInput" );
    }
    private void UpdatePostCasting()
    {
        // Each step longer than 0.035 s lowers the amplitude by 0.17. Starting from 2, it turns
        // negative on the 12th step (2−12×0.17 = −0.04); the bone is then restored and the rod
        // waits.
        if (m_fAccumTime > 0.035f)
        {
            m_fAccumTime = 0f;
            m_fAmplitude -= 0.17f;

            if (m_fAmplitude < 0f)
            {
                m_fAccumTime = 0f;
                m_fAmplitude = 2f;

                EquipInfo.m_bLoseTension = false;
                m_tmBone[m_iVibBoneIdx].localEulerAngles = m_vBoneOrgRot[m_iVibBoneIdx];

                SetRodState(ROD_STATE.Waiting);
                return;
            }
        }

        Vector3 vRot = m_vBoneOrgRot[m_iVibBoneIdx];
        // Shakes only the chosen bone's z around its saved angle.
        vRot.z = m_vBoneOrgRot[m_iVibBoneIdx].z + Mathf.Cos(Time.time * 35f) * m_fAmplitude;
        m_tmBone[m_iVibBoneIdx].localEulerAngles = vRot;
    }
    private void UpdateWaiting()
    {

    }
    private void UpdateHooking()
    {
        // Pulling starts once bone 6 is back at its pull start angle or the reel turns. Until
        // then, every bone eases toward its pull start angle at rate 7.
        bool isRodIniPos = MathUtil.IsFloatValueEqual(m_vBoneOrgRot[6].z,
                                                    m_vBonePullStartRot[6].z,
                                                    0.01f);

        if (isRodIniPos || m_InGameProc.GetReelRotAngle() > 0f)
        {
            m_fAccumTime = 0f;
            m_fPullCurrT = 0f;
            // Snapshots the fish's x position and the bone baseline that RodRotation will move
            // from.
            m_fPrevFishPosX = m_InGameProc.m_FishObject.GetPosition().x;

            for (int i = 0; i < 7; ++i)
            {
                m_vBoneOrgRot[i] = m_tmBone[i].localEulerAngles;
            }

            m_fReleaseSpeed = 15f;

            SetRodState(ROD_STATE.Pulling);
        }
        else
        {
            for (int i = 0; i < 7; ++i)
            {
                if (!MathUtil.IsFloatValueEqual(m_vBoneOrgRot[i].z, m_vBonePullStartRot[i].z, 0.01f))
                {
                    Vector3 vRot = Vector3.zero;

					m_vBoneOrgRot[i].z = MathUtil.SimpleFeedbackFloat(m_vBoneOrgRot[i].z,
																		m_vBonePullStartRot[i].z,
																		Time.deltaTime,
																		7f);
					vRot.z = m_vBoneOrgRot[i].z - m_tmBone[i].localEulerAngles.z;
					m_tmBone[i].Rotate(vRot);
				}
            }
        }
    }
    private void UpdatePulling()
    {
        FishTargetRodRotation();

        float fReelRotAng = m_InGameProc.GetReelRotAngle();
        // Scales the reel angle by 1500 into the per-frame fraction for RodRotation and
        // RodPosition: 300 gives 0.2. A value at or below zero selects their return branch.
        float fIdleToPullRatio = (fReelRotAng) / (1500f);

        RodRotation(fReelRotAng, fIdleToPullRatio);
        RodPosition(fReelRotAng, fIdleToPullRatio);

        if (fReelRotAng > 0f)
        {
            // Shakes bone 3 while reeling and the tip bone 6 otherwise.
            Vibrate(3, 0.6f);
        }
        else
        {
            Vibrate(6, 0.6f);
        }
    }
    private void UpdateLanding()
    {
        // Resets to the rest pose with the landing angle limit, then waits.
        Reset();
        m_fRodAngLimit = TackleData.fLandingRodAngLimit;
        SetRodState(ROD_STATE.Waiting);
    }
    private void UpdateLineBreaking()
    {
        // A line break sends the rod to Ready, which resets it on the next frame.
        SetRodState(ROD_STATE.Ready);
    }
    private void UpdateStraighten()
    {
        FishTargetRodRotation();

        // Bones 1–6 fall linearly from their baseline z to zero within 1/15 s of m_fAccumTime2nd,
        // clamped at 0. When bone 6 reaches 0, tension loss is set to 70% of the current gauge (a
        // gauge of 100 gives 70) and vibration begins.
        if (MathUtil.IsFloatValueEqual(m_tmBone[6].localEulerAngles.z, 0f, 0.01f))
        {
            m_iVibBoneIdx = 2;
            m_fAmplitude = 2f;
            m_fAccumTime = 0f;
            m_fAccumTime2nd = 0f;
            
            EquipInfo.m_bLoseTension = true;
            EquipInfo.m_fLoseTensionVal = EquipInfo.m_fCurrTensionGage * 0.7f;
            
            ResetJerkingVariable();

            for (int i = 1; i < 7; ++i)
            {
                m_tmBone[i].localEulerAngles = Vector3.zero;
            }

            SetRodState(ROD_STATE.Vibrating);
            
        } else
        {
            m_fAccumTime2nd += Time.deltaTime;
            for (int i = 1; i < 7; ++i)
            {
                Vector3 vRot = m_tmBone[i].localEulerAngles;
                // m_vBoneOrgRot is not changed here, so ContinuePulling can later bend the bones
                // back to it.
                vRot.z = m_vBoneOrgRot[i].z - m_vBoneOrgRot[i].z * m_fAccumTime2nd * 15f;

                if (vRot.z < 0f)
                    vRot.z = 0f;

                m_tmBone[i].localEulerAngles = vRot;
            }
        }
    }

    private void UpdateVibrating()
    {
        bool bZoomInSkipFlag = false;
        FishTargetRodRotation();

        m_fAccumTime2nd += Time.deltaTime;
        MAIN_CAM_STATE eCamState = m_InGameProc.m_MainCamObject.GetCamState();

        // The jerk prompt can appear only after 0.3 s of vibration, while the camera is zooming
        // and the fish is inside a zoom zone.
        if (m_fAccumTime2nd > 0.3f && eCamState == MAIN_CAM_STATE.ZoomInOut)
        {
            if (m_InGameProc.m_FishObject.m_eZoomInZone != ZOOM_IN_ZONE.Outside)
            {
                STUN_DAMAGE_STATE eStunState = m_InGameProc.m_InGameTension.GetStunDamageState();

                // The listed stun states, and the temporary groggy cycle below, suppress the
                // prompt.
                switch (eStunState)
                {
                    case STUN_DAMAGE_STATE.Full:
                    case STUN_DAMAGE_STATE.WaitForUnlock:
                    case STUN_DAMAGE_STATE.WaitForIgnition:
                    case STUN_DAMAGE_STATE.Ignition:
                        bZoomInSkipFlag = true;
                        break;
                    case STUN_DAMAGE_STATE.Active:
                        bZoomInSkipFlag = true;
                        break;
                    default:
                        break;
                }

                if (TargetFishInfo.m_eCycleState == FIGHTING_CYCLE_STATE.TempGroggyCycle)
                {
                    bZoomInSkipFlag = true;
                }

                // m_bJerkEventReady lets the prompt fire only once until ResetJerkingVariable
                // re-arms it. Firing starts the directional jump cycle, opens the jerk window and
                // shows the arrow for the fish's direction.
                if (m_bJerkEventReady && !bZoomInSkipFlag && !InGameInfo.m_bRodJerkSuccess)
                {
                    m_bJerkEventReady = false;
                    m_InGameProc.m_uiInGamePanel.SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIActive);
                    m_InGameProc.m_FishObject.SetFightingCycleState(FIGHTING_CYCLE_STATE.DirectionalJumpCycle);

                    InGameInfo.m_bRodJerkTime = true;
                    if (TargetFishInfo.m_bMoveRight)
                    {
                        m_InGameProc.m_uiInGamePanel.Show(MAIN_PANEL_CTRL.RightDir, true);
                    }
                    else
                    {
                        m_InGameProc.m_uiInGamePanel.Show(MAIN_PANEL_CTRL.LeftDir, true);
                    }
                }
            }
        }

        // The amplitude drops by 0.12 each step longer than 0.03 s. Starting from 2, it turns
        // negative after 17 steps; the bone is then straightened and the timers cleared.
        if (m_fAccumTime > 0.03f)
        {
            m_fAccumTime = 0f;
            m_fAmplitude -= 0.12f;

            if (m_fAmplitude < 0f)
            {
                m_fAmplitude = 2f;
                m_fAccumTime = 0f;
                m_fAccumTime2nd = 0f;
                m_tmBone[m_iVibBoneIdx].localEulerAngles = Vector3.zero;
                SetRodState(ROD_STATE.PostVibrating);
                return;
            }
        }

        Vector3 vRot = Vector3.zero;
        // Unlike PostCasting, this shake centres on zero, because Straighten set the bones to
        // zero.
        vRot.z = Mathf.Cos(Time.time * 35f) * m_fAmplitude;
        m_tmBone[m_iVibBoneIdx].localEulerAngles = vRot;
    }
    private void UpdatePostVibrating()
    {
        FishTargetRodRotation();

        // Waits more than 0.25 s after the shake, then branches on the reel. If it is turning, the
        // bones return to the bent pose through ContinuePulling; if not, the baseline of bones 1–6
        // is cleared and the rod releases at rate 11.
        if (m_fAccumTime > 0.25f)
        {
            if (m_InGameProc.GetReelRotAngle() > 0f)
            {
                m_fReleaseSpeed = 15f;
                // 점프모드변화5
                m_InGameProc.m_FishLineObject.SetLineState(LINE_STATE.Straight);
                SetRodState(ROD_STATE.ContinuePulling);
            }
            else
            {
                for (int i = 1; i < 7; ++i)
                {
                    m_vBoneOrgRot[i] = Vector3.zero;
                }

                m_fReleaseSpeed = 11f;

                SetRodState(ROD_STATE.ReleasePulling);
            }

            return;
        }
    }
    private void UpdateContinuePulling()
    {
        FishTargetRodRotation();

        // Done when bone 6 is within 0.1 degree of its saved baseline; until then, bones 1–6 move
        // back toward their baselines at rate 7.
        if (MathUtil.IsFloatValueEqual(m_tmBone[6].localEulerAngles.z,
            m_vBoneOrgRot[6].z,
            0.1f))
        {
            m_fReleaseSpeed = 15f;
            SetRodState(ROD_STATE.Pulling);
        } else
        {
            for (int i = 1; i < 7; ++i)
            {
                Vector3 vRot = m_tmBone[i].localEulerAngles;
                vRot.z = MathUtil.SimpleFeedbackFloat(m_tmBone[i].localEulerAngles.z,
                                                        m_vBoneOrgRot[i].z,
                                                        Time.deltaTime,
                                                        7f);
                m_tmBone[i].localEulerAngles = vRot;
            }
        }
    }
    private void UpdateReleasePulling()
    {
        FishTargetRodRotation();

        // Exits as soon as the pull fraction is within 0.05 of zero.
        if (MathUtil.IsFloatValueEqual(m_fPullCurrT, 0f, 0.05f))
        {
            m_fReleaseSpeed = 15f;
            SetRodState(ROD_STATE.Pulling);
            return;
        }

        // A negative reel angle selects the return branch of both helpers; the fraction 1 is not
        // used in that branch.
        RodRotation(-1, 1);
        RodPosition(-1, 1);
    }
    private void UpdateJerking()
    {
        // 저킹 4단계 - 4. 저킹 중
        if (TargetFishInfo.m_bMoveRight)
        {
            if (MathUtil.IsVector3ValueEqual(m_tmThis.position, TackleData.vRodJerkRightPos, 0.1f))
            {
                // 점프모드변화6
                if( InGameInfo.m_bRodJerkTime && EquipInfo.m_bLoseTension ) {
                    m_InGameProc.m_FishLineObject.SetLineState( LINE_STATE.Curve );
                }

                SetRodState(ROD_STATE.PostJerking);
                return;
            }

            m_tmThis.position = MathUtil.SimpleFeedback(m_tmThis.position,
                                                        TackleData.vRodJerkRightPos,
                                                        Time.deltaTime,
                                                        13f);
        } else
        {
            if (MathUtil.IsVector3ValueEqual(m_tmThis.position, TackleData.vRodJerkLeftPos, 0.1f))
            {
                // 점프모드변화6
                if( InGameInfo.m_bRodJerkTime && EquipInfo.m_bLoseTension ) {
                    m_InGameProc.m_FishLineObject.SetLineState( LINE_STATE.Curve );
                }

                SetRodState(ROD_STATE.PostJerking);
                return;
            }

            m_tmThis.position = MathUtil.SimpleFeedback(m_tmThis.position,
                                                        TackleData.vRodJerkLeftPos,
                                                        Time.deltaTime,
                                                        13f);
        }
    }

    private void UpdatePostJerking()
    {
        // 저킹 4단계 - 5. 저킹이 끝나 느리게 원위치로
        if (MathUtil.IsVector3ValueEqual(m_tmThis.position, TackleData.vRodInitPos, 0.01f))
        {
            // T is set to 1 so that ReleasePulling, which follows, does not exit at once but lets
            // the bones and pull fraction return over several frames.
            m_fPullCurrT = 1;
            m_tmThis.position = TackleData.vRodInitPos;
            SetRodState(ROD_STATE.ReleasePulling);
            return;
        }

        m_tmThis.position = MathUtil.SimpleFeedback(m_tmThis.position,
                                                        TackleData.vRodInitPos,
                                                        Time.deltaTime,
                                                        13f);
    }

    private void UpdateRetry()
    {
        // Resets the pose and winds up for a new cast.
        Reset();
        SetRodState(ROD_STATE.WindUp);
    }
    #endregion
}
