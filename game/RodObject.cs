/*
 * Drives a fishing rod model through a per-frame state machine, turning device tilt and reel input
 * into rod rotation, position and bone bending. Start fills a delegate table that Update indexes
 * by the current ROD_STATE, so each state's handler runs once per frame and moves to the next
 * state through SetRodState. Init must run first: it finds the guide and bone transforms and
 * builds the pull rotations that Start and the handlers read. The handlers share m_fAccumTime,
 * m_vBoneOrgRot, m_fPullCurrT and m_fReleaseSpeed, which each state resets or seeds for the next.
 * Pause and Resume stash and restore the state so a tutorial dialog can freeze the rod.
 */
using UnityEngine;
using System.Collections;

public class RodObject : MonoBehaviour
{
	/// <summary>
	/// The current and saved states are held in BCryptInt wrappers and read and written only
	/// through the two int-casting properties below.
	/// </summary>
	BCryptInt	__eRodState	= new BCryptInt(true);
	BCryptInt	__eOldRodState = new BCryptInt(true);

	ROD_STATE	m_eRodState
	{
		get { return (ROD_STATE)__eRodState.val; }
		set { __eRodState.val = (int)value; }
	}
	ROD_STATE	m_eOldRodState
	{
		get { return (ROD_STATE)__eOldRodState.val; }
		set { __eOldRodState.val = (int)value; }
	}

	/// <summary>
	/// Fixed Slerp fraction per frame in UpdateWindUp, so the wind-up speed depends on frame rate.
	/// </summary>
	float	m_fReadyToCastSpeed		= 0.3f;

	public float	Temp_m_fPrevFishPosX { get { return m_fPrevFishPosX; } }
	bool			m_bJerkEventReady;
	Vector3			m_vJerkTargetPos;

	float			m_fPullCurrT;	// 당기는 동안 낚시대 각도 비율로 가지고 있는 값(보간점)
	float			m_fPullMagnitude;	// 낚시대 초기 각도에서 최대로 당겼을 때의 각도 차이

	/// <summary>
	/// Index of the bone that UpdatePostCasting and UpdateVibrating oscillate; those states set it
	/// to 2.
	/// </summary>
	int				m_iVibBoneIdx;
	/// <summary>
	/// Added to by Update every frame before the state handler runs; states zero it to time their
	/// own phases.
	/// </summary>
	float			m_fAccumTime;
	/// <summary>
	/// Second timer, used by UpdateStraighten for its flattening ramp and by UpdateVibrating for
	/// its delay before the jerk event.
	/// </summary>
	float			m_fAccumTime2nd;
	/// <summary>
	/// Oscillation amplitude in degrees for the post-cast and vibrating shakes; it starts at 2 and
	/// is stepped down to below zero.
	/// </summary>
	float 			m_fAmplitude;
	/// <summary>
	/// Per-bone base Euler rotation: Vibrate oscillates around it, and the pulling code eases its z
	/// toward the pull start or end values and then rotates the bone to match.
	/// </summary>
	Vector3[]		m_vBoneOrgRot;
	/// <summary>
	/// Rate passed to SimpleFeedback when bones and position ease back; Hooking, ContinuePulling
	/// and ReleasePulling set 15, PostVibrating sets 11.
	/// </summary>
	float			m_fReleaseSpeed;
	
	float			m_fPrevFishPosX;

	float			m_fRodAngLimit;

	Quaternion		m_qInitRot;
	Quaternion		m_qInitBoneRot;
	Quaternion		m_qCastStartRot;
	Quaternion		m_qCastEndRot;
	Quaternion		m_qRodObjectRot;

	Vector3			m_vPullEndPos;
	Vector3[]		m_vBonePullStartRot;
	Vector3[]		m_vBonePullEndRot;

	Transform		m_tmThis;
	Transform[]		m_tmBone;	
	Transform[]		m_tmGuide;
	Transform		m_tmPullDummy;	// 낚시대 당기는 방향을 결정짓는 보조 오브젝트

	InGameProc					m_InGameProc;
	UpdateRodFunc[]				m_delUpdateRodFunc;

    ParticleSystem	m_criticalParticleSys;

    /// <summary>
    /// Smoothed acceleration used only by UpdateDeviceCasting; it is kept apart from m_vOldAccel,
    /// which ProcessInput smooths at a different rate.
    /// </summary>
    Vector3 m_vOldDiviceAccel = new Vector3();

    Vector3 m_vOldAccel = new Vector3();

	public float		_TestCode1 { get { return m_fRodAngLimit; } }
	// 시작

	void Start ()
	{
		// This reads m_vBonePullStartRot, which Init fills, so Init must have run before Start.
		m_fRodAngLimit = TackleData.fReadyRodAngLimit;
		
		m_qInitRot = Quaternion.identity;
		m_qInitRot.eulerAngles = TackleData.vRodInitRot;
		
		m_qInitBoneRot = Quaternion.identity;
		m_qInitBoneRot.eulerAngles = m_vBonePullStartRot[0];
		
		m_qCastStartRot = Quaternion.identity;
		m_qCastStartRot.eulerAngles = TackleData.vRodCastStartRot;
		
		m_qCastEndRot = Quaternion.identity;
		m_qCastEndRot.eulerAngles = TackleData.vRodCastEndRot;
		
		m_InGameProc = Singleton<InGameProc>.Instance;
		
		m_eRodState = ROD_STATE.Ready;
		
		// The table is indexed by (int)m_eRodState, so its order must match the numeric values of
		// ROD_STATE.
		m_delUpdateRodFunc = new UpdateRodFunc[] {
			new UpdateRodFunc(UpdateReady),
			new UpdateRodFunc(UpdateIdle),
			new UpdateRodFunc(UpdateWindUp),
			new UpdateRodFunc(UpdateCasting),
			new UpdateRodFunc(UpdatePostCasting),
			new UpdateRodFunc(UpdateWaiting),
			new UpdateRodFunc(UpdateHooking),
			new UpdateRodFunc(UpdatePulling),
			new UpdateRodFunc(UpdateLanding),
			new UpdateRodFunc(UpdateLineBreaking),
			new UpdateRodFunc(UpdateStraighten),
			new UpdateRodFunc(UpdateVibrating),
			new UpdateRodFunc(UpdatePostVibrating),
			new UpdateRodFunc(UpdateContinuePulling),
			new UpdateRodFunc(UpdateReleasePulling),
			new UpdateRodFunc(UpdateJerking),
			new UpdateRodFunc(UpdatePostJerking),
			new UpdateRodFunc(UpdateRetry)
		};
    }

	// 갱신

	void Update ()
	{
		// Pause sets InvalidState; while the state is negative nothing updates, not even input or
		// the guide line.
		if(m_eRodState<0) return;

		m_fAccumTime += Time.deltaTime;

		ProcessInput();

		// The handler may change the state, and the new handler then runs on the next frame.
		m_delUpdateRodFunc[(int)m_eRodState]();
		
		if(m_InGameProc.m_FishLineObject)
			m_InGameProc.m_FishLineObject.UpdateGuideLine();
	}

	// 일시정지 / 재개

	public void Pause()
	{
		// Resume restores exactly this value, so calling Pause twice in a row would save
		// InvalidState and lose the real state.
		m_eOldRodState	= m_eRodState;
		m_eRodState		= ROD_STATE.InvalidState;
	}

	public void Resume()
	{
		m_eRodState		= m_eOldRodState;
	}

	// 사용자 입력 처리

	void ProcessInput()
	{
		bool	bUseKeyboardInput	= false;

			// Device casting and landing gestures are checked every frame in every state;
			// UpdateDeviceCasting filters by state itself.
			UpdateDeviceCasting();
		if(!bUseKeyboardInput){
			if(m_eRodState == ROD_STATE.Idle){
				Vector3		vInput		= Input.acceleration;	// 입력값

				// Moves the smoothed value toward the raw reading by deltaTime*7 of the gap; at 60
				// fps that is about 0.117 of the distance per frame.
				Vector3 vCorrectionVector = vInput - m_vOldAccel;
				Vector3 newVal = m_vOldAccel + vCorrectionVector * (Time.deltaTime * 7);	// 회전 부드럽게 하기위해골라낸 보간 비율
				m_vOldAccel = newVal; // 보간점	
				
				vInput = newVal;

				// Positive z is pinned just below zero so Atan2 stays on one side.
				if(vInput.z > 0){
					vInput.z = -0.001f;
				}
                
				// Sideways tilt is halved and negated, then used directly as the roll angle in
				// radians.
				vInput.x *= -0.5f;
				
				float fAngleToDegree	= 57.324f;
				float fAngle_rdn		= Mathf.Atan2(vInput.z, vInput.y);	// 라디안 단위	
				// Adds a fixed offset of about 3.45 radians to the pitch, which is then clamped to
				// the range 0.95 to 1.7 radians.
				fAngle_rdn += 180.0f / fAngleToDegree * 1.1f;	// 각도 옵셋
				if(fAngle_rdn < 0.95f) fAngle_rdn = 0.95f;
				if(fAngle_rdn > 1.7f) fAngle_rdn = 1.7f;

				// The rotation is rebuilt from identity each frame, so pitch and roll never build
				// up.
				m_tmThis.rotation = Quaternion.identity;
				m_tmThis.RotateAroundLocal(Vector3.right, fAngle_rdn);
				m_tmThis.RotateAroundLocal(Vector3.forward, vInput.x);
			}
		}else{	// 데스크탑 테스트코드
			float	fInputX	= Input.GetAxis("Vertical");
			float	fInputZ	= Input.GetAxis("Horizontal");

			m_tmThis.Rotate(Vector3.right * fInputX * 10.0f);
			m_tmThis.RotateAround(m_tmThis.position, Vector3.forward, -fInputZ * 10.0f);
		}
	}

	void Vibrate(int nBoneIdx, float fAmpZ)
	{
		// A sine at 25 rad/s, added to the bone's base z, so the shake is centred on m_vBoneOrgRot
		// and has no phase memory of its own.
		float	fSin	= Mathf.Sin(Time.time * 25.0f);
		Vector3	vRot	= m_vBoneOrgRot[nBoneIdx];

		vRot.z			= m_vBoneOrgRot[nBoneIdx].z + fSin * fAmpZ;

		m_tmBone[nBoneIdx].localEulerAngles	= vRot;
	}

	// 초기화

	public void Init()
	{
		// 상태 정보
		SetRodState(ROD_STATE.Ready);
		// 트랜스폼 관련
		m_tmThis	= transform;
	
		// Finds six guide children by name and tags them; guide 0 is returned as the reel guide
		// and guide 5 as the end guide.
		string[]	saGuideObjName	= new string[6] {
			"Dummy_guide001",
			"Dummy_guide002",
			"Dummy_guide003",
			"Dummy_guide004",
			"Dummy_guide005",
			"Dummy_guide006"
		};
		
		string[]	saGuideTagName	= new string[6] {
			"Guide01",
			"Guide02",
			"Guide03",
			"Guide04",
			"Guide05",
			"Guide06"
		};
		
		m_tmGuide	= new Transform[6];
		
		for(int i=0; i<6; i++)
			UnityUtil.SetTag(m_tmThis, saGuideObjName[i], saGuideTagName[i], out m_tmGuide[i]);

        // The end guide gets a kinematic Rigidbody with collisions off, so it can be moved by the
        // rod without physics pushing it.
        m_tmGuide[5].gameObject.AddComponent<Rigidbody>();
        m_tmGuide[5].gameObject.GetComponent<Rigidbody>().isKinematic = true;
        m_tmGuide[5].gameObject.GetComponent<Rigidbody>().detectCollisions = false;

        // The critical-hit effect is parented to the end guide at zero offset, so it follows the
        // rod tip.
        GameObject          critParticle_obj = Instantiate(Resources.Load("Effect/Prefabs/feb_rodef001")) as GameObject;
        critParticle_obj.transform.parent = m_tmGuide[5].transform;
        critParticle_obj.transform.localPosition = Vector3.zero;

        m_criticalParticleSys = critParticle_obj.GetComponent<ParticleSystem>();

		string[]	saBoneObjName	= new string[7] {
			"Bone rod 01",
			"Bone rod 02",
			"Bone rod 03",
			"Bone rod 04",
			"Bone rod 05",
			"Bone rod 06",
			"Bone rod 07"
		};
		
		string[]	saBoneTagName	= new string[7] {
			"RodBone01",
			"RodBone02",
			"RodBone03",
			"RodBone04",
			"RodBone05",
			"RodBone06",
			"RodBone07"
		};

		m_tmBone				= new Transform[7];
		m_vBoneOrgRot			= new Vector3[7];
		m_vBonePullStartRot	= new Vector3[7];
		m_vBonePullEndRot		= new Vector3[7];
		
		for(int i=0; i<7; i++){
			UnityUtil.SetTag(m_tmThis, saBoneObjName[i], saBoneTagName[i], out m_tmBone[i]);

			// Both pull poses start as the bone's current rotation, and only z is replaced from
			// TackleData, so pulling bends bones on z alone.
			m_vBonePullEndRot[i] = m_vBonePullStartRot[i]	= m_tmBone[i].localEulerAngles;
			m_vBonePullStartRot[i].z						= TackleData.fRodBonePullStartRot[i];
			m_vBonePullEndRot[i].z							= TackleData.fRodBonePullEndRot[i];
		}

		// 당기는 방향을 결정짓는 보조 오브젝트 만들기
		GameObject		obj			= new GameObject();
		obj.name					= "PullDummy";
		m_tmPullDummy				= obj.transform;
		// The position is set before parenting, so vRodPullOffset is a world position; once
		// parented, the dummy moves with the rod and keeps the pull direction fixed relative to
		// it.
		m_tmPullDummy.position		= TackleData.vRodPullOffset;
		obj.transform.parent		= m_tmThis;
		// Full pull length: RodPosition moves the rod along the dummy direction by this distance
		// times the change in m_fPullCurrT, so going from 0 to 1 covers this distance.
		m_fPullMagnitude			= (m_tmThis.position - m_tmPullDummy.position).magnitude;

		// 레이어 설정
		UnityUtil.SetLayerRecursively(m_tmThis, UnityLayer.Second_Object);
	}

	// 초기화

	void Reset()
	{
		// Returns shake, timers and jerk flags to their starting values and puts the rod back in
		// its initial pose; used by Ready, Landing and Retry.
		m_iVibBoneIdx 				= 2;
		m_fAmplitude 				= 2.0f;
		m_fAccumTime				= 0.0f;
		m_fAccumTime2nd				= 0.0f;

		ResetJerkingVariable();

		m_tmThis.rotation			= m_qInitRot;
		m_tmThis.position			= TackleData.vRodInitPos;

		// Only the root bone gets a non-identity rotation, the one Start built from bone 0's pull
		// start z; the other six are straightened.
		m_tmBone[0].localRotation	= m_qInitBoneRot;
		
		for(int i=1; i<7; i++)
			m_tmBone[i].localRotation = Quaternion.identity;
	}

	public void ResetJerkingVariable()
	{
		// Re-arms the one-shot jerk event in UpdateVibrating and clears the shared jerk flags, the
		// reel button UI and both direction arrows.
		m_bJerkEventReady			= true;
		InGameInfo.m_bStartJerk		= false;
		InGameInfo.m_bRodJerkTime	= false;
		InGameInfo.m_bRodJerkSuccess = false;
		m_InGameProc.ResetReelButtonUI();
		m_InGameProc.m_uiInGamePanel.Show(MAIN_PANEL_CTRL.RightDir, false);
		m_InGameProc.m_uiInGamePanel.Show(MAIN_PANEL_CTRL.LeftDir, false);
	}
	
	/// <summary>
	/// Points the rod at the fish on the horizontal plane by yawing the cast end rotation by 1.2
	/// times the angle between world forward and the rod-to-fish vector; a fish 30 degrees off
	/// forward gives a 36 degree yaw.
	/// </summary>
	void FishTargetRodRotation()
	{
		Vector3 vFishPos	= m_InGameProc.m_FishObject.GetPosition();
		vFishPos.y			= 0.0f;

		Vector3 vRodInitPos = TackleData.vRodInitPos;
		vRodInitPos.y			= 0.0f;

		Vector3 vFishToRod	= vFishPos - vRodInitPos;
		float fAngleFromForward	= Vector3.Angle(Vector3.forward, vFishToRod);

		m_tmThis.rotation = m_qCastEndRot;

		// Vector3.Angle has no sign, so the side is chosen by comparing x positions.
		if(vFishPos.x > TackleData.vRodInitPos.x){	// 물고기 위치가 포인트 왼쪽일 때
			m_tmThis.Rotate(0.0f, fAngleFromForward * 1.2f, 0.0f);
		}else{										// 물고기 위치가 포인트 오른쪽일 때
			m_tmThis.Rotate(0.0f, - fAngleFromForward * 1.2f, 0.0f);
		}
	}
	
	/// <summary>
	/// With the reel turning in, each bone's base z moves a fraction fT of its remaining gap to the
	/// pull end pose; otherwise it eases back to the pull start pose at m_fReleaseSpeed. Bones
	/// within 0.01 of the target are left alone. The Rotate call applies only the difference from
	/// the bone's current local z.
	/// </summary>
	void RodRotation(float fReelRotAng, float fT)
	{
		int i = 0;
		
		if(fReelRotAng > 0.0f){
			for(i=0; i<7; i++){
				if(!MathUtil.IsFloatValueEqual(m_vBoneOrgRot[i].z, m_vBonePullEndRot[i].z, 0.01f)){
					Vector3	vEuler			= Vector3.zero;
					// For example, with base z at 10, end z at 30 and fT 0.2, the new base z is
					// 14.
					m_vBoneOrgRot[i].z		= m_vBoneOrgRot[i].z + (m_vBonePullEndRot[i].z - m_vBoneOrgRot[i].z) * fT;
					vEuler.z				= m_vBoneOrgRot[i].z - m_tmBone[i].localEulerAngles.z;

					m_tmBone[i].Rotate(vEuler);
				}
			}
		}else{
			for(i=0; i<7; i++){
				if(!MathUtil.IsFloatValueEqual(m_vBoneOrgRot[i].z, m_vBonePullStartRot[i].z, 0.01f)){
					Vector3	vEuler			= Vector3.zero;
					m_vBoneOrgRot[i].z		= MathUtil.SimpleFeedbackFloat(m_vBoneOrgRot[i].z, m_vBonePullStartRot[i].z, Time.deltaTime, m_fReleaseSpeed);
					vEuler.z				= m_vBoneOrgRot[i].z - m_tmBone[i].localEulerAngles.z;

					m_tmBone[i].Rotate(vEuler);
				}
			}
		}
	}
	
	/// <summary>
	/// Moves the rod along the pull direction while reeling in and eases it back to the initial
	/// position otherwise, keeping m_fPullCurrT between 0 and 1. For example, with m_fPullCurrT 0.5
	/// and fT 0.2, the target is 0.6, so the rod moves 0.1 of m_fPullMagnitude and m_fPullCurrT
	/// becomes 0.6.
	/// </summary>
	void RodPosition(float fReelRotAng, float fT)
	{
		if(fReelRotAng > 0.0f){
			if(!MathUtil.IsFloatValueEqual(m_fPullCurrT, 1.0f, 0.01f)){
				float	fTargetT	= m_fPullCurrT + (1.0f - m_fPullCurrT) * fT;
				float	fRate		= fTargetT - m_fPullCurrT;
				Vector3	vDir		= m_tmPullDummy.position - m_tmThis.position;	vDir.Normalize();

				m_tmThis.position	+= vDir * m_fPullMagnitude * fRate;
				m_fPullCurrT		+= fRate;
			}
		}else{
			if(!MathUtil.IsFloatValueEqual(m_fPullCurrT, 0.0f, 0.01f)){
				// In the release branch fT is not used; the release speed alone sets the pace.
				m_fPullCurrT		= MathUtil.SimpleFeedbackFloat(m_fPullCurrT, 0.0f, Time.deltaTime, m_fReleaseSpeed);
				m_tmThis.position	= MathUtil.SimpleFeedback(m_tmThis.position, TackleData.vRodInitPos, Time.deltaTime, m_fReleaseSpeed);
			}
		}
	}

	public Transform[] GetGuide()		{ return m_tmGuide; }
	public Transform GetReelGuide()		{ return m_tmGuide[0]; }
	public Transform GetEndGuide()		{ return m_tmGuide[5]; }
	public ROD_STATE GetRodState()		{ return m_eRodState; }
	
	public void SetRodState(ROD_STATE eState)
	{
		// Setting the same state again does nothing.
		if(m_eRodState == eState)
			return;
		
		m_eRodState	= eState;
	}

    public void PlayCriticalParticle()
    {
        m_InGameProc.m_SoundObject.PlayEffectSound(INGAME_EFFECT_SOUND.RecordStamp);

        m_criticalParticleSys.Play();
        // The second stamp sound follows 0.1 seconds after the first; the coroutine runs only
        // while this object stays active.
        StartCoroutine(PlayCriticalParticleSount());
    }

    IEnumerator PlayCriticalParticleSount()
    {
        yield return new WaitForSeconds(0.1f);
        m_InGameProc.m_SoundObject.PlayEffectSound(INGAME_EFFECT_SOUND.FishStamp);
    }
	////////////////////////////////////////////////////////////////////////////////////
	
	void UpdateReady()
	{
		// Ready runs for one frame only: it resets and then moves straight to Idle.
		Reset();

		m_fRodAngLimit = TackleData.fReadyRodAngLimit;

		SetRodState(ROD_STATE.Idle);
		m_InGameProc.HideBigFishEnv();
	}

	void UpdateIdle()
	{
	}

	void UpdateWindUp()
	{
		// Each Euler component must be within 1 degree of the cast start pose; until then the
		// rotation closes 0.3 of the gap per frame.
		if(MathUtil.IsVector3ValueEqual(m_tmThis.eulerAngles, m_qCastStartRot.eulerAngles, 1.0f)){
			m_InGameProc.PlayEffectSound( INGAME_EFFECT_SOUND.RodCasting );
			VibrationSingleton.Instance.Vibe(1000L);
			m_InGameProc.m_uiInGamePanel.SetReelUIAniState(REEL_UI_ANI_STATE.ReelUICasting);
			SetRodState(ROD_STATE.Casting);
		}else{
			m_tmThis.rotation		= Quaternion.Slerp(m_tmThis.rotation, m_qCastStartRot, m_fReadyToCastSpeed);
			// Stores the wind-up pose as the fixed start for the casting Slerp.
			m_qRodObjectRot			= m_tmThis.rotation;
		}
	}
	
	void UpdateCasting()
	{
		// Once the rod reaches the end pose, the bone rotations are captured as the base for the
		// post-cast shake, and the lure is started.
		if(MathUtil.IsVector3ValueEqual(m_tmThis.eulerAngles, m_qCastEndRot.eulerAngles, 0.1f)){
			m_iVibBoneIdx				= 2;
			m_fAccumTime				= 0.0f;
			SetRodState(ROD_STATE.PostCasting);
			
			for(int i=0; i<7; i++)
				m_vBoneOrgRot[i] = m_tmBone[i].localEulerAngles;

			LureObject		lure		= m_InGameProc.m_LureObject;
			lure.SetLureState(LURE_STATE.Casting);
		}else{
			// Slerp clamps t at 1, so once m_fAccumTime*15 reaches 1 the rod sits on the end pose
			// and the check above passes.
			m_tmThis.rotation = Quaternion.Slerp(m_qRodObjectRot, m_qCastEndRot, m_fAccumTime * 15.0f);

			if(D.L)
				Debug.Log("UnLockSensorInput");
			// This releases the sensor lock that UpdateDeviceCasting takes when it detects a cast
			// gesture.
			InGameSceneManager.Instance.UnLockSensorInput();
		}
	}
	
	void UpdatePostCasting()
	{
		// Every 0.035 seconds the amplitude drops by 0.17, so from 2.0 it goes below zero after 12
		// steps.
		if(m_fAccumTime > 0.035f){
			m_fAccumTime			= 0.0f;
			m_fAmplitude			-= 0.17f;
			
			if(m_fAmplitude < 0.0f){
				m_fAccumTime		= 0.0f;
				m_fAmplitude		= 2.0f;
				EquipInfo.m_bLoseTension = false;

				// Puts the shaken bone back on its base rotation so no offset is left over.
				m_tmBone[m_iVibBoneIdx].localEulerAngles = m_vBoneOrgRot[m_iVibBoneIdx];
			
				SetRodState(ROD_STATE.Waiting);
				return;
			}
		}

		
		Vector3	vRot = m_vBoneOrgRot[m_iVibBoneIdx];
		
		vRot.z = m_vBoneOrgRot[m_iVibBoneIdx].z + Mathf.Cos(Time.time * 35.0f) * m_fAmplitude;

		m_tmBone[m_iVibBoneIdx].localEulerAngles= vRot;
	}
	
	void UpdateWaiting()
	{
	}
	
	void UpdateHooking()
	{
		// Hooking ends once the tip bone has reached the pull start pose, or at once if the reel
		// is already turning in.
		if(MathUtil.IsFloatValueEqual(m_vBoneOrgRot[6].z, m_vBonePullStartRot[6].z, 0.01f) ||	// 당기기 없이 바로 릴의 모터가 동작할 때를 대비
				m_InGameProc.GetReelRotAngle() > 0.0f){
			m_fAccumTime			= 0.0f;
			m_fPullCurrT			= 0.0f;
			// Records the fish's x at the start of pulling; it is read back only through
			// Temp_m_fPrevFishPosX.
			m_fPrevFishPosX			= Singleton<InGameProc>.Instance.m_FishObject.GetPosition().x;
			for(int i=0; i<7; i++)
				m_vBoneOrgRot[i]	= m_tmBone[i].localEulerAngles;

			m_fReleaseSpeed = 15.0f;

			SetRodState(ROD_STATE.Pulling);
		}else{
			for(int i=0; i<7; i++){
				if(!MathUtil.IsFloatValueEqual(m_vBoneOrgRot[i].z, m_vBonePullStartRot[i].z, 0.01f)){
					Vector3	vEuler			= Vector3.zero;
					m_vBoneOrgRot[i].z		= MathUtil.SimpleFeedbackFloat(m_vBoneOrgRot[i].z, m_vBonePullStartRot[i].z, Time.deltaTime, 7.0f);
					vEuler.z				= m_vBoneOrgRot[i].z - m_tmBone[i].localEulerAngles.z;

					m_tmBone[i].Rotate(vEuler);
				}
			}
		}
	}
	
	void UpdatePulling()
	{
		FishTargetRodRotation();

		float	fReelRotAng	= m_InGameProc.GetReelRotAngle();
		// Scales the reel angle so that 1500 maps to a full step; an angle of 300 gives fT 0.2.
		float	fT			 = fReelRotAng / 1500.0f;

		RodRotation(fReelRotAng, fT);	//당길 때 릴 각도에 비례해서 각 본의 회전각 설정
		RodPosition(fReelRotAng, fT);
		if(fReelRotAng > 0.0f){	// 가까워지는 방향
			// The shake moves to bone 3 while reeling in and to bone 6 otherwise.
			Vibrate(3, 0.6f);
		}else{					// 멀어지는 방향
			Vibrate(6, 0.6f);
		}
	}
	
	void UpdateLanding()
	{
		Reset();
		// m_fRodAngLimit is only read back through _TestCode1.
		m_fRodAngLimit = TackleData.fLandingRodAngLimit;
		SetRodState(ROD_STATE.Waiting);
	}
	
	void UpdateLineBreaking()
	{
		SetRodState(ROD_STATE.Ready);
	}
	
	void UpdateStraighten()
	{
		FishTargetRodRotation();

		// Waits until the tip bone's local z is within 0.01 of zero before starting the vibration.
		if(MathUtil.IsFloatValueEqual(m_tmBone[6].localEulerAngles.z, 0.0f, 0.01f)){
			m_iVibBoneIdx				= 2;
			m_fAmplitude 				= 2.0f;
			m_fAccumTime				= 0.0f;
			m_fAccumTime2nd				= 0.0f;

			EquipInfo.m_bLoseTension	= true;
			// Marks line tension as lost and stores 70 percent of the current tension gauge as the
			// lost value.
			EquipInfo.m_fLoseTensionVal = EquipInfo.m_fCurrTensionGage * 0.7f;
			
			ResetJerkingVariable();

			for(int i=1; i<7; i++)
				m_tmBone[i].localEulerAngles = Vector3.zero;
			
			SetRodState(ROD_STATE.Vibrating);
		}else{
			m_fAccumTime2nd	+= Time.deltaTime;

			for(int i=1; i<7; i++){
				Vector3	vRot	= m_tmBone[i].localEulerAngles;

				// The ramp is linear in time: each bone's z falls from its base to zero in 1/15 of
				// a second, and it is clamped so it never goes past zero.
				vRot.z			= m_vBoneOrgRot[i].z - m_vBoneOrgRot[i].z * m_fAccumTime2nd * 15.0f;
				if(vRot.z < 0.0f) vRot.z = 0.0f;

				m_tmBone[i].localEulerAngles	= vRot;
			}
		}
	}
	
	void UpdateVibrating()
	{
		bool			bSkipReorder	= false;

		FishTargetRodRotation();

		m_fAccumTime2nd				+= Time.deltaTime;

		MAIN_CAM_STATE	eMainCamState	= m_InGameProc.m_MainCamObject.GetCamState();
		
		// The jerk prompt may fire only after 0.3 seconds in this state, while the camera is
		// zooming and the fish is inside a zoom zone.
		if(m_fAccumTime2nd > 0.3f &&
			eMainCamState == MAIN_CAM_STATE.ZoomInOut && m_InGameProc.m_FishObject.m_eZoomInZone != ZOOM_IN_ZONE.Outside){
			STUN_DAMAGE_STATE	eStunDamageState	= m_InGameProc.m_InGameTension.GetStunDamageState();
			
			// Every listed stun state, and the temporary groggy cycle below, blocks the jerk
			// prompt; any other stun state lets it through.
			switch(eStunDamageState){
			case STUN_DAMAGE_STATE.Full:
			case STUN_DAMAGE_STATE.WaitForUnlock:
			case STUN_DAMAGE_STATE.WaitForIgnition:
			case STUN_DAMAGE_STATE.Ignition:
				bSkipReorder			= true;
				break;
			case STUN_DAMAGE_STATE.Active:
				bSkipReorder			= true;
				break;
			default:
				break;
			}

			if(TargetFishInfo.m_eCycleState == FIGHTING_CYCLE_STATE.TempGroggyCycle)
				bSkipReorder			= true;
			
			// m_bJerkEventReady makes this a one-shot until ResetJerkingVariable re-arms it; it
			// also stays off after a jerk has already succeeded.
			if(m_bJerkEventReady && !bSkipReorder && !InGameInfo.m_bRodJerkSuccess){
				m_bJerkEventReady		= false;
				m_InGameProc.m_uiInGamePanel.SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIActive);
				m_InGameProc.m_FishObject.SetFightingCycleState(FIGHTING_CYCLE_STATE.DirectionalJumpCycle);
				InGameInfo.m_bRodJerkTime = true;
				if(TargetFishInfo.m_bMoveRight){
					m_InGameProc.m_uiInGamePanel.Show(MAIN_PANEL_CTRL.RightDir, true);
				}else{
					m_InGameProc.m_uiInGamePanel.Show(MAIN_PANEL_CTRL.LeftDir, true);
				}
				ShowDirJumpTutorial();
			}
		}

		// With steps of 0.12 every 0.03 seconds, the amplitude goes below zero after 17 steps, and
		// the state then moves on to PostVibrating.
		if(m_fAccumTime > 0.03f){
			m_fAccumTime			= 0.0f;
			m_fAmplitude			-= 0.12f;
			
			if(m_fAmplitude < 0.0f){
				m_fAmplitude		= 2.0f;
				m_fAccumTime		= 0.0f;
				m_fAccumTime2nd		= 0.0f;

				m_tmBone[m_iVibBoneIdx].localEulerAngles		= Vector3.zero;
				SetRodState(ROD_STATE.PostVibrating);
				return;
			}
		}
		
		
		Vector3	vRot				= Vector3.zero;
		// The shake is around zero rather than a stored base, matching the bones that
		// UpdateStraighten flattened.
		vRot.z						= Mathf.Cos(Time.time * 35.0f) * m_fAmplitude;

		m_tmBone[m_iVibBoneIdx].localEulerAngles= vRot;
	}

	void ShowDirJumpTutorial()
	{
		// Acts only during the jerking tutorial; any other tutorial step returns at once.
		UserInfo.InGameTutorialV2 eTutorial = UserInfo.eCurrInGameTutorial;
		
		if(eTutorial != UserInfo.InGameTutorialV2.InGameJerking)
			return;
		
		if(UserInfo.eCurrInGameJerkingTut == UserInfo.InGameJerkingTutorial.PauseFighting)
		{
			m_InGameProc.m_FishObject.Pause();
			m_InGameProc.m_RodObject.Pause();

			UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.PreSummary;

			m_InGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
			
			// Each hide callback clears itself before it shows the next dialog, so closing the
			// first dialog leads to the summary, and closing that resumes the fish and the rod.
			m_InGameProc.m_npcDialog.m_delHide = delegate() 
			{
				m_InGameProc.m_npcDialog.m_delHide = null;
				
				UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.Summary;
				
				m_InGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
				
				m_InGameProc.m_npcDialog.m_delHide = delegate() 
				{
					m_InGameProc.m_npcDialog.m_delHide = null;
					
					UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.PostSummary;

					m_InGameProc.m_TutorialObject.UpdateTutorialUIState();
					
					m_InGameProc.m_FishObject.Resume();
					m_InGameProc.m_RodObject.Resume();
				};
			};	
			
		}
		else if(UserInfo.eCurrInGameJerkingTut == UserInfo.InGameJerkingTutorial.Fighting)
		{
			// In this branch the fish and rod are paused and nothing here resumes them.
			m_InGameProc.m_FishObject.Pause();
			m_InGameProc.m_RodObject.Pause();
			
			UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.Jerking;
			m_InGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
			
		}
	}
	
	void UpdatePostVibrating()
	{
		FishTargetRodRotation();

		// Waits a quarter second after the shake, then either keeps pulling if the reel is turning
		// in or eases the rod back first.
		if(m_fAccumTime > 0.25f){
			if(m_InGameProc.GetReelRotAngle() > 0.0f){
				m_fReleaseSpeed = 15.0f;

				m_InGameProc.m_FishLineObject.SetLineState(LINE_STATE.Straight);
				SetRodState(ROD_STATE.ContinuePulling);
			}else{
				for(int i=1; i<7; i++)
					m_vBoneOrgRot[i] = Vector3.zero;				// 0 도

				m_fReleaseSpeed = 11.0f;
				SetRodState(ROD_STATE.ReleasePulling);
			}
		}
	}
	
	void UpdateContinuePulling()
	{
		FishTargetRodRotation();

		// The bones ease at rate 7 toward the base rotations captured earlier, and pulling resumes
		// once the tip bone is within 0.1 degrees.
		if(MathUtil.IsFloatValueEqual(m_tmBone[6].localEulerAngles.z, m_vBoneOrgRot[6].z, 0.1f)){
			m_fReleaseSpeed = 15.0f;
			SetRodState(ROD_STATE.Pulling);
		}else{
			for(int i=1; i<7; i++){
				Vector3	vEuler			= m_tmBone[i].localEulerAngles;
				vEuler.z				= MathUtil.SimpleFeedbackFloat(m_tmBone[i].localEulerAngles.z, m_vBoneOrgRot[i].z, Time.deltaTime, 7.0f);
				m_tmBone[i].localEulerAngles= vEuler;
			}
		}
	}
	
	void UpdateReleasePulling()
	{
		FishTargetRodRotation();

			// Pulling resumes once the pull fraction is within 0.05 of zero.
			if(MathUtil.IsFloatValueEqual(m_fPullCurrT, 0.0f, 0.05f)){
				m_fReleaseSpeed = 15.0f;
				SetRodState(ROD_STATE.Pulling);
			}else{
				// The negative reel angle forces the release branch of both helpers; the fT of 1
				// is ignored there.
				RodRotation(-1.0f, 1.0f);
				RodPosition(-1.0f, 1.0f);
			}
	}
	
	void UpdateJerking()
	{
		if(TargetFishInfo.m_bMoveRight){
			if(MathUtil.IsVector3ValueEqual(m_tmThis.position, TackleData.vRodJerkRightPos, 0.1f)){
				// The line curves only if the jerk window is open and tension has already been
				// lost.
				if(InGameInfo.m_bRodJerkTime && EquipInfo.m_bLoseTension)
					m_InGameProc.m_FishLineObject.SetLineState(LINE_STATE.Curve);
				SetRodState(ROD_STATE.PostJerking);
			}
			else
				m_tmThis.position = MathUtil.SimpleFeedback(m_tmThis.position, TackleData.vRodJerkRightPos, Time.deltaTime, 13.0f);
		}else{
			if(MathUtil.IsVector3ValueEqual(m_tmThis.position, TackleData.vRodJerkLeftPos, 0.1f)){
				if(InGameInfo.m_bRodJerkTime && EquipInfo.m_bLoseTension)
					m_InGameProc.m_FishLineObject.SetLineState(LINE_STATE.Curve);
				SetRodState(ROD_STATE.PostJerking);
			}
			else
				m_tmThis.position = MathUtil.SimpleFeedback(m_tmThis.position, TackleData.vRodJerkLeftPos, Time.deltaTime, 13.0f);
		}
	}
	
	void UpdatePostJerking()
	{
	  	if(MathUtil.IsVector3ValueEqual(m_tmThis.position, TackleData.vRodInitPos, 0.01f)){
			// Setting the pull fraction to 1 makes ReleasePulling ease the rod back rather than
			// pass the near-zero check and go straight to Pulling.
			m_fPullCurrT = 1.0f;
			m_tmThis.position = TackleData.vRodInitPos;
			SetRodState(ROD_STATE.ReleasePulling);
 		}else
			m_tmThis.position = MathUtil.SimpleFeedback(m_tmThis.position, TackleData.vRodInitPos, Time.deltaTime, 13.0f);
	}

	void UpdateRetry()
	{
		Reset();
		SetRodState(ROD_STATE.WindUp);
	}    
    
    void UpdateDeviceCasting()
    {
    	if(!OptionInfo.bUseDeviceAccelation)
    		return;

		Vector3		vCorrectionVector	= Input.acceleration - m_vOldDiviceAccel;

		// Smooths the reading at deltaTime*4, more slowly than ProcessInput; the gesture checks
		// use the gap between the raw and smoothed readings.
		Vector3 	vInput			= m_vOldDiviceAccel + vCorrectionVector * (Time.deltaTime * 4);	// 회전 부드럽게 하기위해골라낸 보간 비율
		m_vOldDiviceAccel = vInput; // 보간점

		// A cast fires on a sharp upward jolt of more than 0.3 in y while the rod is Idle, the
		// reel UI is ready to cast, no popup camera is stacked and the sensor is not locked.
		if(GetRodState() == ROD_STATE.Idle &&
				m_InGameProc.m_eFishingState == FISHING_STATE.Ready &&
				m_InGameProc.m_uiInGamePanel.m_eReelUIAniState == REEL_UI_ANI_STATE.ReelUIReadyToCast &&
				PopupCameraManager.StackSize == 0 &&
				vCorrectionVector.y > 0.3f &&
				InGameSceneManager.Instance.isSensorLock == false
				) {
			InGameSceneManager.Instance.LockSensorInput();
			if(D.L)
				Debug.Log("InGameSceneManager.Instance.LockSensorInput()");
			
			if(D.L)
				Debug.Log("GetCastingUIState()" + m_InGameProc.m_InGameCastingUI.GetCastingUIState());
			// Only the sideways tilt, scaled by -0.7, goes into the quaternion's z; the quaternion
			// is not normalised.
			m_InGameProc.m_uiInGamePanel.UpdateAccelationCasting(new Quaternion(0, 0, -(vInput.x * 0.7f), 1f));
			// Zeroing the gap and the smoothed value prevents a landing trigger in the same frame
			// and makes the next reading start again from zero.
			vCorrectionVector = Vector3.zero;
			m_vOldDiviceAccel = Vector3.zero;
		}

    	// A sharp downward jolt below -0.2 while Pulling triggers device landing, but only when
    	// the pause popup exists yet is hidden, the options popup is absent and the popup stack is
    	// empty.
    	if(vCorrectionVector.y < -0.2f &&
    			GetRodState() == ROD_STATE.Pulling &&
    			PopupInGamePauseCamera.Instance &&
    			!PopupOptionV2Camera.Instance &&
    			!PopupInGamePauseCamera.Instance.gameObject.activeSelf &&
    			PopupCameraManager.StackSize == 0
    			){
    		m_InGameProc.m_FishObject.ActivateDeviceLanding();
    	}	
	}
}
