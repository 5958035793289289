/*
 * Runs the credits lure through a per-frame state machine. Init adds a collider and spring joint
 * and hangs the lure from the rod's end guide; SetLureState then chooses the stage. Casting frees
 * the joint and pushes the body forward and up, and PostCasting tracks its z until it drops below
 * y 0. A splash particle then plays for 0.3 seconds, the lure hides, and after a one-second
 * coroutine delay it bobs through m_aniLure on each Waiting frame. Init must have found
 * m_CreditProc before the Ready stage runs Reset.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Lure for the credits. A spring joint holds it at the rod tip, casting releases it, and after the
/// splash it bobs in place.
/// </summary>
public class CreditLureObject : MonoBehaviour
{
	/// <summary>
	/// Seconds since the splash. PostCasting resets it to 0, and EmitParticle moves on once it
	/// passes 0.3.
	/// </summary>
	private float m_fParticleTime = 0f;			// emit particle after 0.3 sec
	/// <summary>
	/// The lure's z while it flies, read through GetVirtualDist; Reset sets it back to 0.
	/// </summary>
	private float m_fVirtualDist = 0f;
	/// <summary>
	/// Splash spot stored when the particle ends. Each bob frame rebuilds the position from it and
	/// changes only y.
	/// </summary>
	private Vector3 m_vFixedLurePos;

	private LoopAnimation m_aniLure = new LoopAnimation(3.5f);
	
	private Transform m_tmThis;
	private Transform m_tmLureParticle;
	private SpringJoint m_sjLure;
	
	private CreditProc m_CreditProc;
	private LURE_STATE m_eLureState;

	private UpdateLureFunc[] m_delUpdateLureFunc;
	
	void Start()
	{
		// The slot order must follow the LURE_STATE numbering, because Update calls
		// m_delUpdateLureFunc[(int)m_eLureState]. A swapped entry runs the wrong stage.
		m_delUpdateLureFunc = new UpdateLureFunc[7];
		m_delUpdateLureFunc[0] = new UpdateLureFunc(UpdateReady);
		m_delUpdateLureFunc[1] = new UpdateLureFunc(UpdateIdle);
		m_delUpdateLureFunc[2] = new UpdateLureFunc(UpdateCasting);
		m_delUpdateLureFunc[3] = new UpdateLureFunc(UpdatePostCasting);
		m_delUpdateLureFunc[4] = new UpdateLureFunc(UpdateEmitParticle);
		m_delUpdateLureFunc[5] = new UpdateLureFunc(UpdateWaiting);
		m_delUpdateLureFunc[6] = new UpdateLureFunc(UpdateStopAnimate);
	}
	
	void Update()
	{
		// Negative states have no slot, so the frame is skipped.
		if (m_eLureState < 0)
			return;
		
		m_delUpdateLureFunc[(int)m_eLureState]();
    }
	
	public void	Init()
	{
		m_eLureState = LURE_STATE.InvalidState;
		m_tmThis = transform;
		
		gameObject.AddComponent<SphereCollider>();
		// In Unity a SpringJoint brings a Rigidbody with it, and the GetComponent<Rigidbody>()
		// calls below rely on that.
		m_sjLure = gameObject.AddComponent<SpringJoint>();

		// camera
		GameObject camera = GameObject.FindWithTag("MainCamera");
		// Reset reads the rod through m_CreditProc, so this lookup must come first.
		m_CreditProc = camera.GetComponent<CreditProc>();

		// reset lure object
		Reset();
	}

	private void CastLure()
	{
		// cast lure by throwing force
		GetComponent<Rigidbody>().velocity		= Vector3.zero;
		GetComponent<Rigidbody>().mass			= 0.5f;		// 0.3<->0.5<->0.7
		GetComponent<Rigidbody>().drag			= 0;		// 0.0<->0.35<->0.7
		// Dropping the rod body and weakening the spring let the throw carry the lure away instead
		// of pulling it back to the tip.
		m_sjLure.connectedBody = null;
		m_sjLure.spring = 0.2f;							// 0.2<->0.45<->0.7		// speed lurebody down
		m_sjLure.damper = 0.01f;						// 0.00<->0.01?<->0.02	// speed reset
		m_sjLure.maxDistance = 0.01f;

		// lure cast by force
		Quaternion rot			= Quaternion.Euler( 50, 0, 0);	// local space
		Vector3 vForce			= Vector3.up;
		// Euler(50,0,0) tips up toward +z, giving about (0, 0.64, 0.77) before scaling, so most of
		// the push goes forward and the rest goes up.
		vForce					= CastingProcData.fCastForceMax * (rot * vForce);
		m_sjLure.GetComponent<Rigidbody>().AddForce( vForce);
	}

	private void Reset()
	{
		m_fVirtualDist = 0;
		CreditRodObject rodObject = m_CreditProc.m_RodObject;
		Transform tmRodEnding = rodObject.GetEndGuide();
		
		m_tmThis.rotation = Quaternion.identity;
		m_tmThis.position = tmRodEnding.position;
		
		// A tiny mass with heavy drag and the stiffer spring below keep the lure hanging at the
		// rod tip, and collisions stay off while it hangs.
		GetComponent<Rigidbody>().useGravity			= true;
		GetComponent<Rigidbody>().isKinematic			= false;
		GetComponent<Rigidbody>().detectCollisions		= false;
		GetComponent<Rigidbody>().mass					= 0.001f;
		GetComponent<Rigidbody>().drag					= 7.5f;
		m_sjLure.connectedBody	 = tmRodEnding.GetComponent<Rigidbody>();
		m_sjLure.spring			 = 0.6f;
		m_sjLure.damper			 = 0.001f;
		m_sjLure.maxDistance	 = 0.01f;

		RenderEnable(true);
	}

	public void RenderEnable(bool bEnable)
	{
		gameObject.GetComponent<Renderer>().enabled = bEnable;
	}

	public void	SetUnderWaterPosition()
	{
		Vector3	vPos = m_tmThis.position;
		vPos.y = InGameData.fUnderWaterDepth;	
		m_tmThis.position = vPos;
	}
	
	public Transform GetTransform()
	{
		return m_tmThis;
	}
	
	public Vector3 GetPosition()
	{
		return m_tmThis.position;
	}

	public void SetLurePosition(Vector3 vPos)
	{
		m_tmThis.position = vPos;
	}

	public float GetVirtualDist()
	{
		return m_fVirtualDist; 
	}

	public void SetLureState(LURE_STATE eState)
	{
		m_eLureState = eState;
	}

	private void UpdateReady()
	{
		Reset();
		SetLureState(LURE_STATE.Idle);
	}

	private void UpdateIdle()
	{
	}

	private void UpdateCasting()
	{
		CastLure();
		CreditFishLineObject lineObject = m_CreditProc.m_FishLineObject;
		lineObject.SetLineState(LINE_STATE.Curve);
		m_CreditProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.CastLookUp);
		m_CreditProc.PlayEffectSound(INGAME_EFFECT_SOUND.LureCasting);
		SetLureState(LURE_STATE.PostCasting);
	}

	private void UpdatePostCasting()
	{
		m_fVirtualDist = m_tmThis.position.z;
		// y 0 is treated as the water surface. On the first frame below it, the lure snaps to the
		// underwater depth, its physics freeze, and the splash is placed just above the surface at
		// y 0.05.
		if (m_tmThis.position.y < 0)
		{
			SetUnderWaterPosition();
			GetComponent<Rigidbody>().isKinematic = true;
			m_fParticleTime = 0;
			
			Vector3 vPos = m_tmThis.position;
			vPos.y = 0.05f;
			m_tmLureParticle = m_CreditProc.m_objFightingParticle.transform;
			m_tmLureParticle.position = vPos;
			
			m_CreditProc.m_FightingParticleSys.startSize = 4.1f;
			m_CreditProc.m_FightingParticleSys.Play();
			
			m_CreditProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.PerfectCasting);
			m_CreditProc.PlayEffectSound(INGAME_EFFECT_SOUND.LureFallInto);
			SetLureState(LURE_STATE.EmitParticle);
		}
	}

	private void UpdateEmitParticle()
	{
		m_fParticleTime += Time.deltaTime;
		// At 60 fps this is about 18 frames, after which the lure hides, the splash stops and the
		// line wave starts.
		if (m_fParticleTime > 0.3f)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			m_CreditProc.m_FightingParticleSys.Stop();
			
			m_CreditProc.m_LineWaveObject.StartLineWaveParticle();
			
			m_vFixedLurePos = m_tmThis.position;
			// The coroutine waits one second before playing the bob, while Waiting keeps ticking
			// m_aniLure.
			StartCoroutine(StartLureAnimate());
			SetLureState(LURE_STATE.Waiting);
		}
	}
	
	private IEnumerator StartLureAnimate()
	{
		yield return new WaitForSeconds(1.0f);
		EZAnimation.EASING_TYPE eType = EZAnimation.EASING_TYPE.BounceOut;
		m_aniLure.Play();
		m_aniLure.SetAni((float fV) => {
			if( fV < 0)
				fV = 0;
			
			// Keeps the splash x and z and replaces y with the eased value, which is written as
			// localPosition.
			Vector3 vScale  = m_vFixedLurePos;
			vScale.y = UnityUtil.Interpolation(eType, fV, 1.0f, -0.3f, -0.55f);
			m_tmThis.localPosition = vScale;
		});		
	}
	
	private void UpdateWaiting()
	{
		m_aniLure.Update();
	}

	private void UpdateStopAnimate()
	{
		// Stopping the loop and resetting the depth leave the lure still and submerged before
		// Idle.
		m_aniLure.Stop();
		SetUnderWaterPosition();
		SetLureState(LURE_STATE.Idle);
	}
}
