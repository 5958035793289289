using UnityEngine;

/// <summary>
/// Per-frame state machine for the practice lure. The current LURE_STATE indexes a handler in
/// m_delUpdateLureFunc, and each handler decides the next state.
/// </summary>
public class SkillLureObject : MonoBehaviour
{
	// Lure's initial position when cast
	Vector3		m_vFixedLurePos;

	Transform   m_tmThis;
		
	// Functions managed per each state
	UpdateLureFunc[]		m_delUpdateLureFunc;
	LURE_STATE  m_eLureState;	
	BCryptFloat				__fParticleTime = new BCryptFloat(true);
	public float			m_fParticleTime { get { return __fParticleTime.val; } set { __fParticleTime.val = value; } }	// Time of continuous emission of fighting particle

	Transform   m_tmLureParticle;
	LoopAnimation m_aniLure = new LoopAnimation(3.5f);

	BCryptFloat __fDistRatio = new BCryptFloat(true);		// Distance ratio between undewater and displayble distance
	public float			m_fDistRatio { get { return __fDistRatio.val; } set { __fDistRatio.val = value; } }

	BCryptFloat __fVirtualDist = new BCryptFloat(true);     // Distance of lure value obtained internally by computation
	public float			m_fVirtualDist { get { return __fVirtualDist.val; } set { __fVirtualDist.val = value; } }

	SpringJoint				m_sjLure;		// Spring Joint for lure casting


	void Start()
	{
		// The eight slots match the eight handlers assigned below. A new LURE_STATE needs a slot
		// and a handler here, or Update indexes past the array.
		m_delUpdateLureFunc = new UpdateLureFunc[8];

		m_delUpdateLureFunc[(int)LURE_STATE.Ready] = UpdateReady;
		m_delUpdateLureFunc[(int)LURE_STATE.Idle] = UpdateIdle;
		m_delUpdateLureFunc[(int)LURE_STATE.Casting] = UpdateCasting;
		m_delUpdateLureFunc[(int)LURE_STATE.PostCasting] = UpdatePostCasting;
		m_delUpdateLureFunc[(int)LURE_STATE.EmitParticle] = UpdateEmitParticle;
		m_delUpdateLureFunc[(int)LURE_STATE.Waiting] = UpdateWaiting;
		m_delUpdateLureFunc[(int)LURE_STATE.StopAnimate] = UpdateStopAnimate;
		m_delUpdateLureFunc[(int)LURE_STATE.Retry] = UpdateRetry;
	}

	void Update()
	{
		// Negative states have no handler and are skipped.
		if((int)m_eLureState < 0) return;
		m_delUpdateLureFunc[(int)m_eLureState]();
	}

	void OnDestroy()
	{
	}

	public void Init()
	{
		m_eLureState = LURE_STATE.InvalidState;

		m_tmThis = transform;

		// Add a collider to each object set without collider to use CheckSphere 
		gameObject.AddComponent<SphereCollider>();

		// Add spring joint which is used while casting
		m_sjLure = gameObject.AddComponent<SpringJoint>();

		// Reset uses m_tmThis and m_sjLure, so it must run after both are assigned.
		Reset();
	}

	/// <summary>
	/// Frees the lure from the end guide (connectedBody null) and kicks it once. Rotating
	/// Vector3.up by 50° about x gives (0, 0.643, 0.766), so the force goes mostly forward along +z
	/// and partly upward.
	/// </summary>
	void CastLure()
	{
		// Initialize the state of the ball
		GetComponent<Rigidbody>().velocity = Vector3.zero;	
		// Mass 0.5 and zero drag, against 0.001 and 7.5 in Reset, let the cast carry instead of
		// being damped at once.
		GetComponent<Rigidbody>().mass = 0.5f;
		GetComponent<Rigidbody>().drag = 0.0f;
		m_sjLure.connectedBody = null;
		
		// Spring Joint is used to move the lure
		m_sjLure.spring = 0.2f;
		m_sjLure.damper = 0.01f;
		m_sjLure.maxDistance = 0.01f;

		// += 강하게 던져서 폭투를 구현한다.
		Vector3 v3Force = Vector3.up;
		Quaternion rotC = Quaternion.Euler(50, 0, 0);
		v3Force = CastingProcData.fCastForceMax * (rotC * v3Force);	
		m_sjLure.GetComponent<Rigidbody>().AddForce(v3Force);
	}
	
	/// <summary>
	/// Puts the lure back on the rod's end guide. The tiny mass and high drag make it hang on the
	/// spring rather than swing.
	/// </summary>
	void Reset()
	{
		m_fVirtualDist = 0f;

		//==========================================================================
		// Attach the lure to the rod's end guide
		InGameSkillProc PTR_inGameSkill = Singleton<InGameSkillProc>.Instance;
		SkillRodObject PTR_skillRod = PTR_inGameSkill.m_RodObject;
		Transform tmEndGuide = PTR_skillRod.GetEndGuide();
		
		// Initialization of lure position and rotation
		m_tmThis.rotation = Quaternion.identity;
		m_tmThis.position = tmEndGuide.position;

		// Set lure's physical properties
		GetComponent<Rigidbody>().useGravity = true;
		GetComponent<Rigidbody>().isKinematic = false;
		// Collisions stay off so the added SphereCollider does not push the hanging lure around.
		GetComponent<Rigidbody>().detectCollisions = false;
		GetComponent<Rigidbody>().mass = 0.001f;
		GetComponent<Rigidbody>().drag = 7.5f;

		// connecting an object for lure
		m_sjLure.connectedBody = tmEndGuide.GetComponent<Rigidbody>();
		m_sjLure.spring = 0.6f;
		m_sjLure.damper = 0.001f;
		m_sjLure.maxDistance = 0.01f;

		RenderEnable(true);
	
		//==========================================================================

	}

	//
	// Setting whether lure should be rendered or not.
	// 
	public void RenderEnable(bool bEnable)
	{
		gameObject.GetComponent<Renderer>().enabled = bEnable;	
	}

	//
	// Make lure the size of fScale.
	// 
	public void SetScale(float fScale)
	{
		m_tmThis.localScale = new Vector3(fScale, fScale, fScale);
	}


	//
	// Move lure to the underwater depth.
	// 
	public void SetUnderWaterPosition()
	{
		Vector3 v3Pos = m_tmThis.position;
		v3Pos.y = InGameData.fUnderWaterDepth;
		m_tmThis.position = v3Pos;
	}

	//
	// Getter
	public Transform GetTransform() { return m_tmThis; }
	public Vector3 GetPosition() { return m_tmThis.position; }
	
	//
	// Setter
	public void SetLurePosition(Vector3 vPos) { m_tmThis.position = vPos; }
	public float  GetVirtualDist() { return m_fVirtualDist; }
	public void SetLureState(LURE_STATE eState) { m_eLureState = eState; }
	
    /// <summary>
    /// Resets once on entry, then moves to Idle so Reset is not repeated every frame.
    /// </summary>
    private void UpdateReady()
	{
		Reset();

		SetLureState(LURE_STATE.Idle);
	}

	private void UpdateIdle()
	{
		
	}
	
	/// <summary>
	/// Runs for a single frame so the cast force is applied once. m_fDistRatio = driving distance /
	/// fCastLureDist, e.g. 60 / 30 = 2, so a lure at z = 10 reads as a virtual distance of 20. A
	/// zero fCastLureDist makes the ratio infinite.
	/// </summary>
	private void UpdateCasting()
	{
		// Cast the lure
		CastLure();	
	
		// Get the ratio between the current lure distance and display distance
		m_fDistRatio = EquipInfo.m_fCurrDrivingDist / TackleData.fCastLureDist;

		//==========================================================================
		// Curve the line
		InGameSkillProc PTR_inGameSkillProc = Singleton<InGameSkillProc>.Instance;
		SkillLineObject PTR_skillLine = PTR_inGameSkillProc.m_FishLineObject;

		PTR_skillLine.SetLineState(LINE_STATE.Curve);	
		//=========================================================================
		
		PTR_inGameSkillProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.CastLookUp);
		PTR_inGameSkillProc.PlayEffectSound(INGAME_EFFECT_SOUND.LureCasting);
		
		// Event: When the tackle is thrown 
		VibrationSingleton.Instance.VibePattern(ViberatorPattern.GetVibePattern(), -1);

		SetLureState(LURE_STATE.PostCasting);
	}

	/// <summary>
	/// Tracks the virtual distance every frame while in flight. y &lt; 0 is taken as hitting the
	/// water.
	/// </summary>
	private void UpdatePostCasting()
	{
		InGameSkillProc PTR_inGameSkillProc = Singleton<InGameSkillProc>.Instance;

		// Calculate a virtual distance of current lure by multiplying the distance that passed the water with the ratio between display distance and distance between both sides
		m_fVirtualDist = m_tmThis.position.z * m_fDistRatio;

		// When lure goes underwater
		if(m_tmThis.position.y < 0.0f)	
		{
			SetUnderWaterPosition();
			// Kinematic stops gravity and the spring from moving the lure further once it is
			// pinned at the underwater depth.
			GetComponent<Rigidbody>().isKinematic = true;
			m_fParticleTime = 0.0f;
			
			// Set the position of lure particle a little bit higher (in y-axis) not to blend with water 
			Vector3 v3Pos = m_tmThis.position;
			// The splash sits 0.05 above the water plane so it does not blend into the surface.
			v3Pos.y = 0.05f;

			m_tmLureParticle = PTR_inGameSkillProc.m_objFightingParticle.transform;
			m_tmLureParticle.position = v3Pos;

			// Play water-fall particle
			PTR_inGameSkillProc.m_FightingParticleSys.startSize = 4.1f;
			PTR_inGameSkillProc.m_FightingParticleSys.Play();

			// Set the main camera for waiting
			PTR_inGameSkillProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.Waiting);
			PTR_inGameSkillProc.PlayEffectSound(INGAME_EFFECT_SOUND.LureFallInto);
			
			PTR_inGameSkillProc.m_uiInGamePanel.SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIWaiting);
			
			// Event: When the tackle drops into water
			VibrationSingleton.Instance.Vibe(50);

			// EmitParticle counts up from the m_fParticleTime reset above.
			SetLureState(LURE_STATE.EmitParticle);
    	}
	}

	private void UpdateEmitParticle()
	{
		m_fParticleTime += Time.deltaTime;
		
		// After 0.3 s of splash, the lure is hidden and the splash is replaced by the line-wave
		// particle.
		if(m_fParticleTime > 0.3f)
		{
			// Hide lure
			gameObject.GetComponent<Renderer>().enabled = false;
			
			InGameSkillProc PTR_inGameSkillProc = Singleton<InGameSkillProc>.Instance;
			PTR_inGameSkillProc.m_FightingParticleSys.Stop();
			PTR_inGameSkillProc.m_LineWaveObject.StartLineWaveParticle();

			SetLureState(LURE_STATE.Waiting);
		}
	}

	private void UpdateWaiting()
	{
		m_aniLure.Update();		
	}

	/// <summary>
	/// Stops the loop animation and snaps the lure back to the fixed underwater depth.
	/// </summary>
	private void UpdateStopAnimate()
	{
		m_aniLure.Stop();
		SetUnderWaterPosition();
		SetLureState(LURE_STATE.Idle);
	}

	/// <summary>
	/// Goes through Ready on the next frame so that Reset runs before Idle.
	/// </summary>
	private void UpdateRetry()
	{
		SetLureState(LURE_STATE.Ready);
	}
	
}
