/*
 * Runs one fish through a credits fishing sequence using two delegate tables that Update calls
 * every frame. The first table is indexed by the fish's own state. The second is indexed by the
 * shared TargetFishInfo.m_eCycleState. Control moves from bite, to run-away, to fighting with
 * random jumps, to pre-landing and struggling, and then, once the fish's state is set to Landing,
 * to lifting, white-out and a hanging pose the player can touch and drag. The fish's position,
 * direction, virtual distance and jump flags live in TargetFishInfo, and the rod, line, lure,
 * camera, particles and sounds are reached through the CreditProc found in Start. Init(Vector3)
 * has to run before any state handler, because it sets up the fish transform, its animation and
 * the mouth dummy that those handlers read.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Each handler does its work and may switch m_eFishState with SetFishState, so the handler that
/// runs next frame follows from that. Many one-shot states do their setup in a single frame and
/// then move on.
/// </summary>
public class CreditFishObject : MonoBehaviour
{
	/// <summary>
	/// Shared elapsed-time counter. It is reused by back-and-forth movement, PreFighting, Lifting
	/// and PostHanging, and is reset by ResetMovementVariable, UpdateLanding and UpdateHanging.
	/// </summary>
	private int m_iJumpCnt;
	
	private float m_fAccumTime;
	private float m_fAccumRotTime;
		
	/// <summary>
	/// Tracks progress through the x band tested in CheckZoomInZone, going from Outside to
	/// EnterInto to Inside. A zoom-in jump is rolled only on the Outside to EnterInto step.
	/// </summary>
	public ZOOM_IN_ZONE m_eZoomInZone;
	private float m_fZoomInJumpChance;
	
	/// <summary>
	/// True while the fish travels to m_fTargetPos. False while it swings between m_fMoveMin and
	/// m_fMoveMax.
	/// </summary>
	private bool m_bTargetMove;
	
	private float m_fMoveTime;
	private float m_fMoveMin;
	private float m_fMoveMax;
	private float m_fMoveSpeed;
	
	private float m_fTargetPos;
	private float m_fTargetSpeed;
	
	private float m_fTimeScale;
	/// <summary>
	/// Length of the Splash clip, cached in SetFightingFishInfo so UpdateJumping can end a splash
	/// just before the clip finishes.
	/// </summary>
	private float m_fSplashTotTime;
	private float m_fFightingStartTime;
	
	private bool m_bRotCCW;
	
	/// <summary>
	/// Edge flags read by UpdateParticle, so that each particle start and stop fires once rather
	/// than every frame.
	/// </summary>
	private bool m_bAniStart;
	private bool m_bAniEnd;
	
	private bool m_bStruggle;
	private float m_fRandomTime;
	private float m_fStrugglePos;
	private float m_fStruggleTime;
	private float m_fFleeSpeed;
	
	private bool m_bFishTouch;
	private bool m_bFishTouchVib;
	
	private float m_fTouchTime;
	
	/// <summary>
	/// Decaying x swing and z bounce amplitudes, plus the sine phases in degrees, for the wobble
	/// after a touch.
	/// </summary>
	private Vector3 m_vTouchAmp;
	private Vector3 m_vTouchAngle;
	private Vector3 m_vTouchStartPos;
	private Vector3 m_vTouchEndPos;
	
	private Vector2 m_vPrevDragPos;
	
	private Vector3 m_vFishPos;
	
	private Vector3 m_vLandingTarget;
	private Vector3 m_vLiftingTarget;
	/// <summary>
	/// Offset from the fish root to the mouth dummy, recorded when lifting begins.
	/// SetLandingFishPosition uses it to put the mouth at a chosen point.
	/// </summary>
	private Vector3 m_vMouthOffset;
	
	private float m_fLiftTime;
	private float m_fLiftSpeed;
	private float m_fLiftAniSpeed;
	private float m_fLiftCurrAniSpeed;
	private float m_fLiftStartY;
	private float m_fLiftAddZ;
	
	private Animation m_animationFish;
	private GameObject m_objAniFish;
	private GameObject m_objLandingTarget;
	
	private CreditProc m_CreditProc;
	
	private Transform m_tmFish;
	private Transform m_tmLureDummy;
	private Transform m_tmJumpParticle;
	private Transform m_tmSplashParticle;
	
	private FISH_ANI_TYPE m_eAniType;
	private FISH_STATE m_eFishState;
	private FISH_STATE m_eOldFishState;
	
	/// <summary>
	/// Per-state handlers, indexed by the integer value of FISH_STATE.
	/// </summary>
	private UpdateFishFunc[] m_delUpdateFishFunc;
	
	private float m_fRestTime;
	private float m_fCycleTime;
	
	/// <summary>
	/// Per-cycle handlers, indexed by the integer value of FIGHTING_CYCLE_STATE.
	/// </summary>
	private UpdateFightingCycleFunc[] m_delUpdateCycleFunc;
	
	private bool m_bDeviceRotateAniOnce;

	// Use this for initialization
	void Start()
	{
		if(D.L) Debug.Log ("Credit Fish Object Start");
		
		m_eAniType = FISH_ANI_TYPE.Swim;
		
		// Assumes an object tagged MainCamera carries the CreditProc that owns the rod, line,
		// lure, camera and particle systems.
		GameObject obj = GameObject.FindWithTag("MainCamera");
		m_CreditProc = obj.GetComponent<CreditProc>();
		
		m_tmJumpParticle = m_CreditProc.m_objJumpParticle.transform;
		m_tmSplashParticle = m_CreditProc.m_objSplashParticle.transform;
		
		////////////////////////////////////////////////////////////////////////////
		
		m_delUpdateFishFunc = new UpdateFishFunc[16];
		
		m_delUpdateFishFunc[(int)FISH_STATE.Ready] = new UpdateFishFunc(UpdateReady);
		m_delUpdateFishFunc[(int)FISH_STATE.Idle] = new UpdateFishFunc(UpdateIdle);
		m_delUpdateFishFunc[(int)FISH_STATE.BiteLure] = new UpdateFishFunc(UpdateBiteLure);
		m_delUpdateFishFunc[(int)FISH_STATE.RunAway] = new UpdateFishFunc(UpdateRunAway);
		m_delUpdateFishFunc[(int)FISH_STATE.PreFighting] = new UpdateFishFunc(UpdatePreFighting);
		m_delUpdateFishFunc[(int)FISH_STATE.Fighting] = new UpdateFishFunc(UpdateFighting);
		m_delUpdateFishFunc[(int)FISH_STATE.PreJumping] = new UpdateFishFunc(UpdatePreJumping);
		m_delUpdateFishFunc[(int)FISH_STATE.Jumping] = new UpdateFishFunc(UpdateJumping);
		m_delUpdateFishFunc[(int)FISH_STATE.PostJumping] = new UpdateFishFunc(UpdatePostJumping);
		m_delUpdateFishFunc[(int)FISH_STATE.PreLanding] = new UpdateFishFunc(UpdatePreLanding);
		m_delUpdateFishFunc[(int)FISH_STATE.Struggling] = new UpdateFishFunc(UpdateStruggling);
		m_delUpdateFishFunc[(int)FISH_STATE.Landing] = new UpdateFishFunc(UpdateLanding);
		m_delUpdateFishFunc[(int)FISH_STATE.Lifting] = new UpdateFishFunc(UpdateLifting);
		m_delUpdateFishFunc[(int)FISH_STATE.WhiteOut] = new UpdateFishFunc(UpdateWhiteOut);
		m_delUpdateFishFunc[(int)FISH_STATE.Hanging] = new UpdateFishFunc(UpdateHanging);
		m_delUpdateFishFunc[(int)FISH_STATE.PostHanging] = new UpdateFishFunc(UpdatePostHanging);
		
		////////////////////////////////////////////////////////////////////////////
				
		TargetFishInfo.m_eCycleState = FIGHTING_CYCLE_STATE.Invalid;
		
		m_delUpdateCycleFunc = new UpdateFightingCycleFunc[10];
		
		m_delUpdateCycleFunc[(int)FIGHTING_CYCLE_STATE.Fighting1StepCycle] = new UpdateFightingCycleFunc(UpdateFighting1StepCycle);
		m_delUpdateCycleFunc[(int)FIGHTING_CYCLE_STATE.Fighting2StepCycle] = new UpdateFightingCycleFunc(UpdateFighting2StepCycle);
		m_delUpdateCycleFunc[(int)FIGHTING_CYCLE_STATE.Fighting3StepCycle] = new UpdateFightingCycleFunc(UpdateFighting3StepCycle);
		m_delUpdateCycleFunc[(int)FIGHTING_CYCLE_STATE.GroggyCycle] = new UpdateFightingCycleFunc(UpdateGroggyCycle);
		m_delUpdateCycleFunc[(int)FIGHTING_CYCLE_STATE.TempGroggyCycle] = new UpdateFightingCycleFunc(UpdateTempGroggyCycle);
		m_delUpdateCycleFunc[(int)FIGHTING_CYCLE_STATE.StunCycle] = new UpdateFightingCycleFunc(UpdateStunCycle);
		m_delUpdateCycleFunc[(int)FIGHTING_CYCLE_STATE.JerkingFail1Cycle] = new UpdateFightingCycleFunc(UpdateJerkingFail1Cycle);
		m_delUpdateCycleFunc[(int)FIGHTING_CYCLE_STATE.JerkingFail2Cycle] = new UpdateFightingCycleFunc(UpdateJerkingFail2Cycle);
		m_delUpdateCycleFunc[(int)FIGHTING_CYCLE_STATE.RunAwayCycle] = new UpdateFightingCycleFunc(UpdateRunAwayCycle);
		m_delUpdateCycleFunc[(int)FIGHTING_CYCLE_STATE.DirectionalJumpCycle] = new UpdateFightingCycleFunc(UpdateDirectionalJumpCycle);		
	}
	
	void Update()
	{
		// A negative state value skips all per-frame work. The cycle table below is skipped the
		// same way for a negative cycle value.
		if((int)m_eFishState < 0) return;
		
		// The fish handler runs before the cycle handler, so a cycle chosen this frame (for
		// example in UpdateRunAway) first runs in this same frame.
		m_delUpdateFishFunc[(int)m_eFishState]();
		
		if((int)TargetFishInfo.m_eCycleState < 0) return;
		
		m_delUpdateCycleFunc[(int)TargetFishInfo.m_eCycleState]();
	}
	
	public void Init()
	{
		m_eFishState = FISH_STATE.InvalidState;
				
		m_tmFish = transform;
		m_objAniFish = m_tmFish.GetChild(0).gameObject;
	}
	
	/// <summary>
	/// Places the fish at the lure and caches its animated child, the Animation and the mouth dummy
	/// transform (m_tmLureDummy). Most state handlers read these later.
	/// </summary>
	public void Init(Vector3 vLurePos)
	{
		m_eFishState = FISH_STATE.InvalidState;
				
		m_tmFish = transform;
		m_vFishPos = vLurePos;
		m_tmFish.position = vLurePos;
		m_objAniFish = m_tmFish.GetChild(0).gameObject;
		
		m_animationFish = m_objAniFish.GetComponentInChildren<Animation>();
		// Renderer-based culling stops animation while off screen. UpdatePreJumping switches this
		// to AlwaysAnimate once a jump starts.
		m_animationFish.cullingType = AnimationCullingType.BasedOnRenderers;
	
		UnityUtil.SetTag(m_tmFish, "Dummy_mouth", "LureDummy", out m_tmLureDummy);
		
		//////////////
		UnityUtil.SetLayerRecursively(m_tmFish, UnityLayer.Default);
	}
	
	public void SetFishPos(Vector3 vPos)
	{
		m_vFishPos = vPos;
	}
	
	public void SetFightingFishInfo()
	{
		// Forcing scale to 1 makes m_fJumpHeightScale 1 as well, so the jump thresholds below use
		// the unscaled depths from InGameData.
		m_tmFish.localScale = Vector3.one;
		TargetFishInfo.m_fJumpHeightScale = m_tmFish.localScale.y;
		TargetFishInfo.m_fSpeed = 1.0f;
		TargetFishInfo.m_bEnableZoomInJump = true;
		TargetFishInfo.m_bJump = false;
		// Out of 100, compared against Random.Range(0, 100) in TimeToJump. A value of 60 gives
		// roughly a 60% chance on each check, and checks come every 5 to 15 seconds.
		TargetFishInfo.m_fJumpChance = 60.0f;
		TargetFishInfo.m_fJumpTimeMin = 5.0f;
		TargetFishInfo.m_fJumpTimeMax = 15.0f;
		TargetFishInfo.m_iZoomInJumpChance = 70;
		TargetFishInfo.m_bCountLineBreak = false;
		TargetFishInfo.m_fFishLength = 1.0f;
		TargetFishInfo.m_fRunTime = 0.0f;
		
		m_fSplashTotTime = m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Splash]].length;
		
		m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]].wrapMode = WrapMode.Default;
		m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Jump]].wrapMode = WrapMode.Default;
		m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]].wrapMode = WrapMode.Default;
		m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Splash]].wrapMode = WrapMode.Default;
		
		// Picks the first travel target from the fish's current x, so m_vFishPos has to be set
		// before this call.
		ResetMovementVariable();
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
		return m_tmLureDummy.position;
	}

	/// <summary>
	/// Changes only the clip named by the current m_eAniType, so set that type before calling.
	/// </summary>
	public void SetAniSpeed(float fSpeed)
	{
		m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)m_eAniType]].speed = fSpeed;
	}
	
	void PlayAnimation(FISH_ANI_TYPE eType)
	{
		PlayAnimation(eType, WrapMode.Default);
	}
	
	/// <summary>
	/// For Jump and Splash, eMode is not applied. Those two turn the fish to face its movement
	/// direction (90 degrees right, -90 degrees left) and drop it to the jump depth before playing.
	/// Swim turns it and applies eMode. Struggling applies eMode and pushes m_vFishPos to the
	/// transform.
	/// </summary>
	void PlayAnimation(FISH_ANI_TYPE eType, WrapMode eMode)
	{
		switch(eType)
		{
			case FISH_ANI_TYPE.Jump:
			case FISH_ANI_TYPE.Splash:
				if(TargetFishInfo.m_bMoveRight)
				{
					m_tmFish.eulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
				}
				else
				{
					m_tmFish.eulerAngles = new Vector3(0.0f, -90.0f, 0.0f);
				}
				
				m_vFishPos.y = InGameData.fFishJumpDepth * TargetFishInfo.m_fJumpHeightScale;
				m_tmFish.position = m_vFishPos;
			break;
			
			case FISH_ANI_TYPE.Swim:
				if(TargetFishInfo.m_bMoveRight)
				{
					m_tmFish.eulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
				}
				else
				{
					m_tmFish.eulerAngles = new Vector3(0.0f, -90.0f, 0.0f);
				}			
		
				m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)eType]].wrapMode = eMode;
			break;
			
			case FISH_ANI_TYPE.Struggling:
				m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)eType]].wrapMode = eMode;
				m_tmFish.position = m_vFishPos;
			break;
		}
		
		// Recorded before Play so SetAniSpeed, StopAnimation and UpdateParticle act on the clip
		// that was just started.
		m_eAniType = eType;
		
		m_objAniFish.GetComponent<Animation>().Play(FishAni.strAni[(int)eType]);
	}
	
	void StopAnimation()
	{
		m_objAniFish.GetComponent<Animation>().Stop(FishAni.strAni[(int)m_eAniType]);
	}
	
	void UpdateParticle()
	{
		// Jump emits the jump particle at the mouth's x and z on the water surface (y = 0), both
		// when the jump starts and when it ends. Splash plays on start and stops on end, and its
		// emitter follows the mouth every frame.
		switch(m_eAniType)
		{
			case FISH_ANI_TYPE.Jump:
				if(m_bAniStart)
				{
					m_bAniStart = false;
					
					Vector3 vPos = m_tmLureDummy.position;
					vPos.y = 0.0f;
					
					m_tmJumpParticle.position = vPos;
					m_CreditProc.m_JumpParticleSys.startSize = GetParticleSize();
					m_CreditProc.m_JumpParticleSys.Play();
				}
				else if(m_bAniEnd)
				{
					m_bAniEnd = false;
					
					Vector3 vPos = m_tmLureDummy.position;
					vPos.y = 0.0f;
					
					m_tmJumpParticle.position = vPos;
					
					m_CreditProc.m_JumpParticleSys.startSize = GetParticleSize();
					m_CreditProc.m_JumpParticleSys.Play();
				}
			break;
			
			case FISH_ANI_TYPE.Splash:
				if(m_bAniStart)
				{
					m_bAniStart = false;
					m_CreditProc.m_SplashParticleSys.startSize = GetParticleSize();
					m_CreditProc.m_SplashParticleSys.Play();
				}
				else if(m_bAniEnd)
				{
					m_bAniEnd = false;
					m_CreditProc.m_SplashParticleSys.Stop();
				}
				
				Vector3 vPos1 = m_tmLureDummy.position;
				// Held just above the surface and pulled back in z by half the fish scale, so the
				// emitter sits behind the mouth.
				vPos1.y = 0.1f;
				vPos1.z -= 0.5f * m_tmFish.localScale.x;
				
				m_tmSplashParticle.position = vPos1;
			break;
			
			case FISH_ANI_TYPE.Struggling:
				// In Struggling the splash switches on each time the mouth rises above y = 0 and
				// off each time it goes back under, giving one splash per breach.
				if(m_eFishState == FISH_STATE.Struggling)
				{
					if(m_bAniStart)
					{
						if(m_tmLureDummy.position.y > 0.0f)
						{
							m_bAniStart = false;
							m_bAniEnd = true;
							m_CreditProc.m_SplashParticleSys.startSize = 7.0f;
							m_CreditProc.m_SplashParticleSys.Play();
						}
					}
					else if(m_bAniEnd)
					{
						if(m_tmLureDummy.position.y < 0.0f)
						{
							m_bAniEnd = false;
							m_bAniStart = true;
							m_CreditProc.m_SplashParticleSys.Stop();
						}
					}
				}
				
				Vector3 vPos2 = m_tmLureDummy.position;
				vPos2.y = 0.1f;
				vPos2.z -= 0.5f * m_tmFish.localScale.x;
				
				m_tmSplashParticle.position = vPos2;
			break;
		}
	}
	
	float GetParticleSize()
	{
		// Grows linearly with scale. Scale 0.5 gives 4, scale 1 gives 5, scale 1.5 gives 6.
		return 4.0f + 2.0f * (m_tmFish.localScale.x - 0.5f);
	}
	
	void StopParticle()
	{
		switch(m_eAniType)
		{
			case FISH_ANI_TYPE.Jump:
				m_CreditProc.m_JumpParticleSys.Stop();
			break;
			
			case FISH_ANI_TYPE.Splash:
				m_CreditProc.m_SplashParticleSys.Stop();
			break;
			
			case FISH_ANI_TYPE.Struggling:
				m_CreditProc.m_SplashParticleSys.Stop();
			break;
		}
	}
	
	/// <summary>
	/// Runs as a self-rescheduling loop started by name, so StopCoroutine("TimeToJump") in
	/// StopFishJump can end it. If a jump is already in progress, that check is skipped but the
	/// next check is still scheduled.
	/// </summary>
	IEnumerator TimeToJump(float fWaitTime)
	{		
		yield return new WaitForSeconds(fWaitTime);
		
		if(TargetFishInfo.m_bJump == false)
		{
			int nChance = Random.Range(0, 100);
			if(nChance < TargetFishInfo.m_fJumpChance)
			{
				TargetFishInfo.m_bJump = true;
				// Picks one of two camera chase speeds with even odds before the jump animation
				// starts.
				float fVSpeed = Random.Range(0, 2) == 0 ? InGameData.fChaseRoughVSpeed : InGameData.fChaseSoftVSpeed;
				
				m_CreditProc.m_MainCamObject.SetChasingVSpeed(fVSpeed);
				
				PlayAnimation(FISH_ANI_TYPE.Jump);
				SetFishState(FISH_STATE.PreJumping);
				m_CreditProc.m_FishLineObject.SetLineState(LINE_STATE.Curve);
				m_CreditProc.m_RodObject.SetRodState(ROD_STATE.Straighten);
			}
		}
		
		// The delay after the first check comes from m_fJumpTimeMin and m_fJumpTimeMax, which
		// SetFightingFishInfo sets to 5 and 15 seconds.
		float fNextTime = Random.Range(TargetFishInfo.m_fJumpTimeMin, TargetFishInfo.m_fJumpTimeMax);
		StartCoroutine("TimeToJump", fNextTime);
	}
	
	/// <summary>
	/// Moves toward m_fTargetPos at m_fTargetSpeed. On overshoot it snaps to the target and hands
	/// over to back-and-forth movement; the zone check is skipped on that frame.
	/// </summary>
	void MoveTarget()
	{
		if(TargetFishInfo.m_bMoveRight)
		{
			m_vFishPos.x += Time.deltaTime * m_fTargetSpeed;
			if(m_vFishPos.x > m_fTargetPos)
			{
				m_bTargetMove = false;
				m_vFishPos.x = m_fTargetPos;
				return;
			}
		}
		else
		{
			m_vFishPos.x -= Time.deltaTime * m_fTargetSpeed;
			if(m_vFishPos.x < m_fTargetPos)
			{
				m_bTargetMove = false;
				m_vFishPos.x = m_fTargetPos;
				return;
			}
		}
		
		CheckZoomInZone();
	}
	
	/// <summary>
	/// Swings between m_fMoveMin and m_fMoveMax, flipping direction when it passes either end.
	/// After m_fMoveTime seconds it rolls a new target and goes back to target travel.
	/// </summary>
	void MoveBackAndForth()
	{
		m_fAccumTime += Time.deltaTime;
		if(m_fAccumTime > m_fMoveTime)
		{
			m_bTargetMove = true;
			ResetMovementVariable();
		}
		else
		{
			float fDeltaDist = Time.deltaTime * m_fMoveSpeed;
			if(TargetFishInfo.m_bMoveRight)
			{
				m_vFishPos.x += fDeltaDist;
				if(m_vFishPos.x > m_fMoveMax)
				{
					TargetFishInfo.m_bMoveRight = false;
				}
			}
			else
			{
				m_vFishPos.x -= fDeltaDist;
				if(m_vFishPos.x < m_fMoveMin)
				{
					TargetFishInfo.m_bMoveRight = true;
				}
			}	
		}		
	}
	
	void CheckZoomInZone()
	{
		// Leaving the band resets the zone to Outside, so the next entry rolls for a zoom-in jump
		// again.
		if(m_vFishPos.x < -1.179421f || m_vFishPos.x > 0.655578f)
		{
			m_eZoomInZone = ZOOM_IN_ZONE.Outside;
		}
		else
		{
			switch(m_eZoomInZone)
			{
				case ZOOM_IN_ZONE.EnterInto:
					m_eZoomInZone = ZOOM_IN_ZONE.Inside;
				break;
				
				case ZOOM_IN_ZONE.Outside:
					m_eZoomInZone = ZOOM_IN_ZONE.EnterInto;
					if(IsZoomInJump())
					{
						TargetFishInfo.m_bJump = true;
						
						PlayAnimation(FISH_ANI_TYPE.Jump);
						SetFishState(FISH_STATE.PreJumping);
						m_CreditProc.m_FishLineObject.SetLineState(LINE_STATE.Curve);
						m_CreditProc.m_RodObject.SetRodState(ROD_STATE.Straighten);
						
						// After a successful zoom-in jump, the chance for the next entry drops
						// back to 50.
						TargetFishInfo.m_iZoomInJumpChance = 50;
						
						m_CreditProc.m_MainCamObject.PlayZoomInOut();
					}
				break;
				
				default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Each miss raises the chance by 25, so a streak of misses guarantees a hit. For example, 70
	/// misses and becomes 95, misses again and becomes 120, and any roll from 0 to 99 then
	/// succeeds.
	/// </summary>
	bool IsZoomInJump()
	{
		if(TargetFishInfo.m_bEnableZoomInJump == false)
		{
			return false;
		}
		
		int nChance = GetRandomZoomInChance();
		if(nChance < TargetFishInfo.m_iZoomInJumpChance)
		{
			return true;
		}
		
		TargetFishInfo.m_iZoomInJumpChance += 25;
		return false;
	}
	
	int GetRandomZoomInChance()
	{
		int nChance = Random.Range(0, 100);
		
		return nChance;
	}
	
	/// <summary>
	/// Rolls a new target 4 to 6 units left or right, clamped to ±3.9, and a swing range 3 to 5
	/// units around it, also clamped. For example, from x = 2 going right by 5, the target is 7
	/// clamped to 3.9. With a range of 4, min is -0.1 and max is 7.9 clamped to 3.9.
	/// </summary>
	void ResetMovementVariable()
	{
		// Reset variables for target movement
		m_fAccumTime = 0.0f;
		m_bTargetMove = true;
		m_eZoomInZone = ZOOM_IN_ZONE.Outside;
		
		// random target dist (4~6)
		float fTargetDist = Random.Range(4.0f, 6.0f);
		int nRand = Random.Range(0, 2);
		
		if(nRand == 0)
		{
			TargetFishInfo.m_bMoveRight = true;
			m_fTargetPos = m_vFishPos.x + fTargetDist;
		}
		else
		{
			TargetFishInfo.m_bMoveRight = false;
			m_fTargetPos = m_vFishPos.x - fTargetDist;
		}
		
		if(m_fTargetPos > 3.9f)
		{
			m_fTargetPos = 3.9f;
		}
		else if(m_fTargetPos < -3.9f)
		{
			m_fTargetPos = -3.9f;
		}
		
		m_fTargetSpeed = Random.Range(0.5f, 1.5f);
		
		// Reset variables for back & forth movement
		float fMovingDist = Random.Range(3.0f, 5.0f); // Min 3, Max 5
		
		m_fMoveMin = m_fTargetPos - fMovingDist;
		if(m_fMoveMin < -3.9f)
		{
			m_fMoveMin = -3.9f;
		}
		
		m_fMoveMax = m_fTargetPos + fMovingDist;
		if(m_fMoveMax > 3.9f)
		{
			m_fMoveMax = 3.9f;
		}
		
		m_fMoveSpeed = Random.Range(0.75f, 1.5f);
		m_fMoveTime = Random.Range(3.0f, 7.0f);
	}
	
	/// <summary>
	/// Eases y toward fUnderWaterDepth at 0.25 units per second from either side, clamping so it
	/// never overshoots.
	/// </summary>
	void CorrectFishHeight()
	{
		 if(m_vFishPos.y < InGameData.fUnderWaterDepth)
		{
			m_vFishPos.y += Time.deltaTime * 0.25f;
			if(m_vFishPos.y > InGameData.fUnderWaterDepth)
			{
				m_vFishPos.y = InGameData.fUnderWaterDepth;
			}
		}
		else if(m_vFishPos.y > InGameData.fUnderWaterDepth)
		{
			m_vFishPos.y -= Time.deltaTime * 0.25f;
			if(m_vFishPos.y < InGameData.fUnderWaterDepth)
			{
				m_vFishPos.y = InGameData.fUnderWaterDepth;
			}
		}
	}
	
	/// <summary>
	/// Updates only m_vFishPos. Callers pass it on, for example to the line end point.
	/// </summary>
	void UpdateMovement()
	{
		if(m_bTargetMove)
		{
			MoveTarget();
		}
		else
		{
			MoveBackAndForth();
		}
		
		CorrectFishHeight();
	}
	
	/// <summary>
	/// Drifts at 1 unit per second, turning at ±3.9, while the virtual distance shrinks by 1.5 per
	/// second. Going from 10.5 to the Struggling threshold of 9 takes about one second.
	/// </summary>
	void UpdatePreLandingMovement()
	{
		float fDeltaDist = Time.deltaTime;
		
		if(TargetFishInfo.m_bMoveRight)
		{
			m_vFishPos.x += fDeltaDist;
			if(m_vFishPos.x > 3.9f)
			{
				TargetFishInfo.m_bMoveRight = false;
			}
		}
		else
		{
			m_vFishPos.x -= fDeltaDist;
			if(m_vFishPos.x < -3.9f)
			{
				TargetFishInfo.m_bMoveRight = true;
			}
		}
		
		TargetFishInfo.m_fVirtualDist -= Time.deltaTime * 1.5f;
	}
	
	void UpdateStrugglingMovement()
	{
		// Rises at 1 unit per second up to the surface at y = 0.
		m_vFishPos.y += Time.deltaTime;
		if(m_vFishPos.y > 0.0f)
		{
			m_vFishPos.y = 0.0f;
		}
		
		// Pulls x toward -0.25. Closing the virtual distance from 9 to 4.5 at 1.5 per second takes
		// about three seconds.
		m_vFishPos.x = MathUtil.SimpleFeedbackFloat(m_vFishPos.x, -0.25f, 1.5f, Time.deltaTime);
		
		TargetFishInfo.m_fVirtualDist -= Time.deltaTime * 1.5f;
		m_vFishPos.z = TargetFishInfo.m_fVirtualDist;
		
		m_tmFish.position = m_vFishPos;
	}
	
	void ControlFishPosition()
	{
		ControlFishPosition(0.05f);
	}
	
	/// <summary>
	/// The U, J, K and H keys nudge m_vFishPos by fSpeed on every call. The step is per frame, not
	/// scaled by time.
	/// </summary>
	void ControlFishPosition(float fSpeed)
	{
		if(Input.GetKey(KeyCode.U))
		{
			m_vFishPos += new Vector3(0.0f, fSpeed, 0.0f);
		}
		
		if(Input.GetKey(KeyCode.J))
		{
			m_vFishPos += new Vector3(0.0f, -fSpeed, 0.0f);
		}
		
		if(Input.GetKey(KeyCode.K))
		{
			m_vFishPos += new Vector3(fSpeed, 0.0f, 0.0f);
		}
		
		if(Input.GetKey(KeyCode.H))
		{
			m_vFishPos += new Vector3(-fSpeed, 0.0f, 0.0f);
		}
	}

	void StrugglingAfterLanding()
	{
		// Once per second it rerolls the pose: 3 in 10 for a full-speed struggle, otherwise a
		// half-speed swim. Both cross-fade from the current clip.
		if(m_fAccumTime > 1.0f)
		{
			m_fAccumTime = 0.0f;
			int rand = Random.Range(0, 10);
			if(rand < 3)
			{
				m_eAniType = FISH_ANI_TYPE.Struggling;
				m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]].speed = 1.0f;
				m_objAniFish.GetComponent<Animation>().CrossFade(FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]);
			}
			else
			{
				m_eAniType = FISH_ANI_TYPE.Swim;
				m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]].speed = 0.5f;
				m_objAniFish.GetComponent<Animation>().CrossFade(FishAni.strAni[(int)FISH_ANI_TYPE.Swim]);
			}			
		}
		
		// The struggle sound plays only when ActiveWaterRipple reports that a ripple was
		// activated.
		if(m_eAniType == FISH_ANI_TYPE.Struggling && m_fAccumTime > 0.35f)
		{
			if(m_CreditProc.ActiveWaterRipple(true, "LandingWaterDrop"))
			{
				m_CreditProc.PlayEffectSound(INGAME_EFFECT_SOUND.FishStruggling);	
			}
		}
	}
	
	/// <summary>
	/// Only records the state. The matching handler first runs on the next Update.
	/// </summary>
	public void SetFishState(FISH_STATE eState)
	{
		m_eFishState = eState;
	}
	
	public void SetDefaultFishPos()
	{
		m_vFishPos = MapEnvData.vFishDefaultPos;
		m_tmFish.position = m_vFishPos;
	}
	
	/// <summary>
	/// Runs once. It resets the fish and hands over to Idle, which does nothing until another state
	/// is set from outside.
	/// </summary>
	void UpdateReady()
	{
		SetDefaultFishPos();
		
		m_fRestTime = 0.0f;
		m_fCycleTime = 0.0f;
		
		// Assigned directly, so the Groggy guard in SetFightingCycleState does not apply here.
		TargetFishInfo.m_eCycleState = FIGHTING_CYCLE_STATE.RunAwayCycle;
		
		m_CreditProc.m_JumpParticleSys.Stop();
		m_CreditProc.m_SplashParticleSys.Stop();
		
		UnityUtil.SetLayerRecursively(m_tmFish, UnityLayer.Default);
		
		SetFishState(FISH_STATE.Idle);
	}
	
	void UpdateIdle()
	{
	}
	
	/// <summary>
	/// One-frame setup: records the hook time, copies the fight time and starts the virtual
	/// distance at the lure's. It sets Idle while the RunAway coroutine waits 0.03 seconds before
	/// entering RunAway.
	/// </summary>
	void UpdateBiteLure()
	{
		SetDefaultFishPos();
		SetFightingFishInfo();
		
		TargetFishInfo.m_fHookingTime = Time.time;
		TargetFishInfo.m_fCurrFightingTime = TargetFishInfo.m_fFightingTime;
		
		TargetFishInfo.m_fVirtualDist = m_vFishPos.z = m_CreditProc.m_LureObject.GetVirtualDist();
		
		// The distance the fish must run out to before fighting starts. UpdateRunAway raises it to
		// the value reached at that moment.
		TargetFishInfo.m_fRunAwayCurrDist = 25.0f;
		
		StartCoroutine(RunAway());
		SetFishState(FISH_STATE.Idle);
	}
	
	IEnumerator RunAway()
	{
		yield return new WaitForSeconds(0.03f);
	
		TargetFishInfo.m_bMoveRight = false;
		m_vFishPos = m_CreditProc.m_LureObject.GetPosition();
		
		SetFishState(FISH_STATE.RunAway);
	}

	void UpdateRunAway()
	{
		// The virtual distance grows by 10 per second. Starting from, say, 5, it passes 25 after
		// about two seconds, and Fighting begins.
		TargetFishInfo.m_fVirtualDist += Time.deltaTime * 10.0f;
		
		m_vFishPos = m_CreditProc.m_LureObject.GetPosition();
				
		// The visible z is capped at 10.5 while the virtual distance keeps growing past it.
		if(TargetFishInfo.m_fVirtualDist > 10.5f)
		{
			m_vFishPos.z = 10.5f;
		}
		else
		{
			m_vFishPos.z = TargetFishInfo.m_fVirtualDist;
		}
		//////////////////////////////////////
		
		if(TargetFishInfo.m_fVirtualDist > TargetFishInfo.m_fRunAwayCurrDist)
		{
			TargetFishInfo.m_fRunAwayCurrDist = TargetFishInfo.m_fVirtualDist;
			
			SetFishState(FISH_STATE.Fighting);
			
			StartCoroutine("TimeToJump", 3.5f);
			
			m_CreditProc.SetCreditProcState(CREDIT_STATE.Fighting);
			
			// The first fight target is anywhere in ±3.9, and the direction points toward it from
			// the centre line.
			m_fTargetPos = Random.Range(-3.9f, 3.9f);
			TargetFishInfo.m_bMoveRight = m_fTargetPos > 0 ? true : false;
			
			TargetFishInfo.m_bFightingTime = false;
			
			SetFightingStepCycle(FIGHTING_CYCLE_STATE.Fighting2StepCycle);
		}
		else
		{
			m_CreditProc.m_FishLineObject.SetEndPointPosition(m_vFishPos);
		}
	}
	
	void UpdatePreFighting()
	{
		m_fAccumTime += Time.deltaTime;
		if(m_fAccumTime < 3.0f)
		{
			return;
		}
		
		m_fAccumTime = 0.0f;
		
		SetFishState(FISH_STATE.Fighting);
	}
	
	public void StartFishJump()
	{	
		StartCoroutine("TimeToJump", 3.5f);
	}
	
	public void StopFishJump()
	{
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
	
	/// <summary>
	/// Below a virtual distance of 10.5 the fight ends: jumps stop, speed halves and the fish moves
	/// to PreLanding. While a jump runs, the jump states own the position and this handler does
	/// nothing.
	/// </summary>
	void UpdateFighting()
	{
		if(TargetFishInfo.m_fVirtualDist < 10.5f)
		{
			StopFishJump();
			TargetFishInfo.m_fSpeed *= 0.5f;
			SetFishState(FISH_STATE.PreLanding);
			return;
		}
		
		if(TargetFishInfo.m_bJump)
		{
			return;
		}
		
		UpdateMovement();
		
		m_CreditProc.m_FishLineObject.SetEndPointPosition(m_vFishPos);
	}
	
	void UpdatePreJumping()
	{
		if(m_animationFish)
		{
			// Jump thresholds read the mouth dummy, which only moves while the animation runs, so
			// culling must not pause it off screen.
			m_animationFish.cullingType = AnimationCullingType.AlwaysAnimate;
		}
		
		// The jump counts as started once the mouth rises above the water depth scaled by jump
		// height. Until then the fish and line end just follow the mouth.
		if(m_tmLureDummy.position.y > InGameData.fUnderWaterDepth * TargetFishInfo.m_fJumpHeightScale)
		{
			m_bAniStart = true;
			m_bAniEnd = false;
			
			switch(m_eAniType)
			{
				case FISH_ANI_TYPE.Jump:
					m_CreditProc.PlayEffectSound(INGAME_EFFECT_SOUND.FishJump);
				break;
				
				case FISH_ANI_TYPE.Splash:
					m_CreditProc.PlayEffectSound(INGAME_EFFECT_SOUND.FishSplash);
				break;
			}
			
			SetFishState(FISH_STATE.Jumping);
		}
		
		m_vFishPos = m_tmLureDummy.position;
		m_CreditProc.m_FishLineObject.SetEndPointPosition(m_tmLureDummy.position);
	}
	
	void UpdateJumping()
	{
		m_vFishPos = m_tmLureDummy.position;
		m_CreditProc.m_FishLineObject.SetEndPointPosition(m_tmLureDummy.position);
	
		bool bFinishJump = false;
		
		switch(m_eAniType)
		{
			case FISH_ANI_TYPE.Jump:
				// A Jump ends when the mouth drops back under the scaled depth.
				if(m_tmLureDummy.position.y < InGameData.fUnderWaterDepth * TargetFishInfo.m_fJumpHeightScale)
				{
					bFinishJump = true;
					m_CreditProc.m_MainCamObject.SetCameraShaking(true);
					m_CreditProc.PlayEffectSound(INGAME_EFFECT_SOUND.FishDive);
				}
			break;
			
			case FISH_ANI_TYPE.Splash:
				float fAniCurrTime = m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Splash]].time;
				
				// A Splash ends 0.18 seconds before its clip ends, or earlier if the mouth sinks
				// below fSplashJumpDepth.
				if(fAniCurrTime > m_fSplashTotTime - 0.18f || m_tmLureDummy.position.y < InGameData.fSplashJumpDepth)
				{
					bFinishJump = true;
					m_CreditProc.StopEffectSound(INGAME_EFFECT_SOUND.FishSplash);
					m_CreditProc.PlayEffectSound(INGAME_EFFECT_SOUND.FishDive);
				}
			break;
		}

		if(bFinishJump)
		{
			m_bAniEnd = true;
			
			EquipInfo.m_bLoseTension = false;
			m_CreditProc.m_FishLineObject.SetLineState(LINE_STATE.Straight);
			m_CreditProc.m_RodObject.ResetJerkingVariable();
			
			SetFishState(FISH_STATE.PostJumping);
			
			// 다시 w축에 위치시킴
			m_vFishPos.z = 10.5f;
		}
		
		// Runs after bFinishJump may have set m_bAniEnd, so the end-of-jump particle fires in the
		// same frame.
		UpdateParticle();
	}
	
	void UpdatePostJumping()
	{
		CorrectFishHeight();
		
		m_vFishPos = m_tmLureDummy.position;
		m_CreditProc.m_FishLineObject.SetEndPointPosition(m_vFishPos);
		
		// Waits for the whole clip to finish before fighting resumes, so TargetFishInfo.m_bJump
		// stays true and UpdateFighting stays frozen until then.
		if(m_objAniFish.GetComponent<Animation>().isPlaying)
		{
			return;
		}
		
		TargetFishInfo.m_bJump = false;

		m_tmFish.position = Vector3.zero;
		m_objAniFish.GetComponent<Animation>().Play(FishAni.strAni[(int)FISH_ANI_TYPE.Swim]);
		SetFishState(FISH_STATE.Fighting);
	}
	
	/// <summary>
	/// Returns false below a virtual distance of 10.5. Otherwise it restarts the jump timer, drops
	/// the fish to y = -2.75, resets speed and movement, switches to Swim with collisions off and
	/// returns to Fighting.
	/// </summary>
	bool CheckVirtualZone()
	{
		if(TargetFishInfo.m_fVirtualDist < 10.5f)
		{
			return false;
		}
		
		StartCoroutine("TimeToJump", 3.5f);
		
		Vector3 vPos = m_vFishPos;
		vPos.y = -2.75f;
		m_tmFish.position = vPos;
		
		TargetFishInfo.m_fSpeed = 1.0f;
		
		m_bTargetMove = true;
		ResetMovementVariable();
		
		StopParticle();
		PlayAnimation(FISH_ANI_TYPE.Swim);
		m_tmFish.gameObject.GetComponent<Rigidbody>().detectCollisions = false;
		SetFishState(FISH_STATE.Fighting);
		
		return true;
	}
	
	void UpdatePreLanding()
	{
		// 가상거리 9.0f이내면 Struggling으로 기다림.. 9.0 => 4.5
		if(TargetFishInfo.m_fVirtualDist < 9.0f)
		{
			// Heads toward the centre line: a fish on the left moves right.
			TargetFishInfo.m_bMoveRight = m_vFishPos.x < 0 ? true : false;
			
			// Both flags set means the struggling particle logic starts by waiting for the mouth
			// to break the surface.
			m_bAniStart = m_bAniEnd = true;
			PlayAnimation(FISH_ANI_TYPE.Struggling, WrapMode.Loop);
			
			m_CreditProc.m_FishLineObject.SetLineState(LINE_STATE.Straight);
			
			SetFishState(FISH_STATE.Struggling);
		}
		else
		{
			UpdatePreLandingMovement();
				
			m_vFishPos.z = TargetFishInfo.m_fVirtualDist;
			
			m_CreditProc.m_FishLineObject.SetEndPointPosition(m_vFishPos);
		}
	}
	
	void UpdateStruggling()
	{
		// At a virtual distance of 4.5 the fish's own work stops and CreditProc is switched to
		// Landing. The cycle request is ignored while the cycle is Groggy.
		if(TargetFishInfo.m_fVirtualDist < 4.5f)
		{
			StopParticle();
			StopAnimation();
			
			m_CreditProc.SetCreditProcState(CREDIT_STATE.Landing);
			
			SetFightingCycleState(FIGHTING_CYCLE_STATE.Invalid);
		}
		else
		{
			UpdateStrugglingMovement();
			
			m_tmFish.LookAt(m_CreditProc.m_RodObject.GetEndGuide());
			
			m_CreditProc.m_FishLineObject.SetEndPointPosition(m_tmLureDummy.position);
			
			UpdateParticle();
		}
	}
	
	/// <summary>
	/// Places the fish for the lift from the camera's Y rotation. Angles in [0, 180) blend from the
	/// centre landing point toward the right one at 0.2 per degree; other angles blend toward the
	/// left one. For example, 2.5 degrees gives a ratio of 0.5, halfway to the right point; 357.5
	/// gives (360 - 357.5) × 0.2 = 0.5 toward the left. With fFishFightTime fixed at 1,
	/// fFishFightTimeR is 0.5, so lift height, lift speed and animation speed are each the midpoint
	/// of their min and max.
	/// </summary>
	void SetLandingFishScale()
	{
		float fFishFightTime = 1.0f;
		float fFishFightTimeR = fFishFightTime - 0.5f;
		
		m_fLiftAddZ = 1.5f;
		
		// 먼저 낚싯대 낚아챈 각도 구하기
		float fRatio;
		Vector3 vFishPos;
		
		float fPullingAngleX = m_CreditProc.m_MainCamObject.GetCameraRotY();
		if(fPullingAngleX >= 0.0f && fPullingAngleX < 180.0f)
		{
			fRatio = fPullingAngleX * 0.2f;
			vFishPos = FishDefData.vLandFishPosC + (FishDefData.vLandFishPosR - FishDefData.vLandFishPosC) * fRatio;
		}
		else
		{
			if(fPullingAngleX < 0.0f)
			{
				fRatio = fPullingAngleX * -0.2f;
			}
			else
			{
				fRatio = (360.0f - fPullingAngleX) * 0.2f;
			}
			vFishPos = FishDefData.vLandFishPosC + (FishDefData.vLandFishPosL - FishDefData.vLandFishPosC) * fRatio;	
		}
		
		vFishPos.z += fFishFightTime * 0.3f;
		
		m_tmFish.position = vFishPos;
		m_fLiftStartY = vFishPos.y;
		
		m_vLiftingTarget = vFishPos;
		m_vLiftingTarget.y = FishDefData.fLiftHeightLongMin + (FishDefData.fLiftHeightLongMax - FishDefData.fLiftHeightLongMin) * fFishFightTimeR;
		m_fLiftSpeed = FishDefData.fLiftSpeedLongMin + (FishDefData.fLiftSpeedLongMax - FishDefData.fLiftSpeedLongMin) * fFishFightTimeR;
		m_fLiftAniSpeed = FishDefData.fAniSpeedLongMin + (FishDefData.fAniSpeedLongMax - FishDefData.fAniSpeedLongMin) * fFishFightTimeR;
		
		m_tmFish.LookAt(m_vLiftingTarget);
		
		m_fLiftTime = FishDefData.fLiftingLongTime;
		
		Vector3 vMouthPos = m_tmLureDummy.position;
		m_vMouthOffset = vMouthPos - vFishPos;
		
		// Rolled 75 degrees about its own z after LookAt, which sets the starting tilt for the
		// 30-degrees-per-second roll in UpdateLifting.
		m_tmFish.Rotate(0.0f, 0.0f, 75.0f);
	}
	
	/// <summary>
	/// One-frame setup for Lifting. It resets the shared timers and time scale, switches both clips
	/// to looping, ties the line end to the mouth dummy and hides the lure.
	/// </summary>
	void UpdateLanding()
	{
		SetLandingFishScale();
		
		m_bAniStart = false;
		m_bAniEnd = false;
		
		m_fTimeScale = 1.0f;
		m_fAccumTime = 0.0f;
		m_fAccumRotTime = 0.0f;
		m_fLiftCurrAniSpeed = 1.0f;
		
		m_eAniType = FISH_ANI_TYPE.Struggling;
		m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]].wrapMode = WrapMode.Loop;
		m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]].wrapMode = WrapMode.Loop;
		m_objAniFish.GetComponent<Animation>().CrossFade(FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]);
		
		m_CreditProc.m_FishLineObject.SetEndPoint(m_tmLureDummy);
		m_CreditProc.m_FishLineObject.SetLineState(LINE_STATE.Landing);
		
		// Lure 숨기기
		m_CreditProc.m_LureObject.RenderEnable(false);
		
		SetFishState(FISH_STATE.Lifting);
	}
	
	void UpdateLifting()
	{
		// Time.deltaTime is scaled by Time.timeScale, which this state keeps lowering. The lift
		// therefore lasts longer in real time than m_fLiftTime.
		m_fAccumTime += Time.deltaTime;
		if(m_fAccumTime > m_fLiftTime)
		{
			SetAniSpeed(1.0f);
			// Restores normal time before the white-out, since slowed time would also slow
			// everything that follows.
			Time.timeScale = 1.0f;
			
			m_CreditProc.m_UIObject.SetUIObjectState(CREDIT_UI_STATE.WhiteOut);
			m_CreditProc.SetWhiteOutState(WHITE_OUT_STATE.StartWhiteOut);
			
			SetFishState(FISH_STATE.WhiteOut);
			
			m_CreditProc.PlayEffectSound(INGAME_EFFECT_SOUND.FlashBang);
		}
		else
		{
			// Time scale, animation speed and position all ease toward their targets each frame
			// using the feedback rates taken from FishDefData.
			m_fTimeScale = MathUtil.SimpleFeedbackFloat(m_fTimeScale, 0.0f, FishDefData.fLiftTimeSpeed, Time.deltaTime);
			Time.timeScale = m_fTimeScale;
			
			m_tmFish.position = MathUtil.SimpleFeedback(m_tmFish.position, m_vLiftingTarget, m_fLiftSpeed, Time.deltaTime);
			
			m_fLiftCurrAniSpeed = MathUtil.SimpleFeedbackFloat(m_fLiftCurrAniSpeed, 0.0f, m_fLiftAniSpeed, Time.deltaTime);
			
			SetAniSpeed(m_fLiftCurrAniSpeed);
			
			Vector3 vPos2 = m_tmFish.position;
			vPos2.z += Time.deltaTime * m_fLiftAddZ;
			m_tmFish.position = vPos2;
			
			m_tmFish.Rotate(0.0f, 0.0f, Time.deltaTime * 30.0f);
		}
	}
	
	/// <summary>
	/// Keeps the lure and line end on the mouth each frame. Nothing here leaves this state; another
	/// caller has to.
	/// </summary>
	void UpdateWhiteOut()
	{
		// Lure 위치 계속 잡기
		m_CreditProc.m_LureObject.SetLurePosition(m_tmLureDummy.position);
				
		m_CreditProc.m_FishLineObject.SetEndPointPosition(m_tmLureDummy.position);
	}
	
	/// <summary>
	/// With fFishFightTime fixed at 1, the blend factor is (1 - 0.3) / 1.2 ≈ 0.583 between the min
	/// and max mouth points. Subtracting m_vMouthOffset puts the mouth, not the root, at that point
	/// in y and z; x is then set to the point's own x.
	/// </summary>
	void SetLandingFishPosition()
	{
		Vector3 vStartVector = Vector3.zero;
		
		float fFishFightTime = 1.0f;
		
		if(fFishFightTime <= 0.3f)
		{
			vStartVector = FishDefData.vLandMouthPosMin;
		}
		else if(fFishFightTime >= 1.5f)
		{
			vStartVector = FishDefData.vLandMouthPosMax;
		}
		else
		{
			// fFishFightTime [0.3 ~ 1.5]
			vStartVector = FishDefData.vLandMouthPosMin + (FishDefData.vLandMouthPosMax - FishDefData.vLandMouthPosMin) * ((fFishFightTime - 0.3f) / 1.2f);
		}
		
		Vector3 vTargetPos = vStartVector - m_vMouthOffset;
		vTargetPos.x = vStartVector.x;
		
		m_tmFish.position = vTargetPos;
	}
	
	void UpdateHanging()
	{
		Time.timeScale = 1.0f;

		m_bRotCCW = false;
		
		m_fTouchTime = 0.0f;
		
		m_fAccumTime = 0.0f;
		m_fAccumRotTime = 0.0f;
			
		SetLandingFishPosition();
		
		// Random swing phase of 0 or 180 degrees. A bounce phase of 270 degrees makes sin equal
		// -1, so the z offset starts at zero.
		m_vTouchAngle.x = Random.Range(0, 2) > 0 ? 0.0f : 180.0f;
		m_vTouchAngle.z = 270.0f;
		m_vTouchStartPos = m_tmFish.position;
		m_vTouchEndPos.x = m_tmFish.position.x + 0.05f;
		m_vTouchEndPos.z = m_tmFish.position.z + 0.15f;
		
		ResetTouchFish();
		m_fTouchTime = 0.0f;
		m_bFishTouchVib = true;
		
		UnityUtil.SetLayerRecursively(m_tmFish, UnityLayer.Second_Object);		
		
		m_CreditProc.ActiveDOF(true);
		
		m_CreditProc.m_MainCamObject.SetCamState(MAIN_CAM_STATE.Ready);
		m_CreditProc.m_FishLineObject.RenderLine(true);
		
		SetFishState(FISH_STATE.PostHanging);
	}
	
	void SetLandingLineEndPos()
	{
		Vector3 vPos = Vector3.zero;
		
		vPos.x = m_tmLureDummy.position.x + 0.075f;
		vPos.y = 5.0f;
		vPos.z = m_tmLureDummy.position.z;
		
		m_CreditProc.m_FishLineObject.SetFishLandingPoint(vPos);
	}
	
	/// <summary>
	/// Each frame it may re-pick the idle pose, spins the fish about world Y at 30 degrees per
	/// second (reversing direction with 50% odds every 3 seconds) and keeps the line's landing
	/// point over the mouth.
	/// </summary>
	void UpdatePostHanging()
	{
		m_fAccumTime += Time.deltaTime;
		m_fAccumRotTime += Time.deltaTime;
		
		StrugglingAfterLanding();
		
		if(m_fAccumRotTime > 3.0f)
		{
			m_fAccumRotTime = 0.0f;
			
			int rand = Random.Range(0, 10);
			if(rand < 5)
			{
				m_bRotCCW = m_bRotCCW ? false : true;
			}
		}
		
		if(m_bRotCCW)
		{
			m_tmFish.Rotate(0.0f, Time.deltaTime * -30.0f, 0.0f, Space.World);
		}
		else
		{
			m_tmFish.Rotate(0.0f, Time.deltaTime * 30.0f, 0.0f, Space.World);
		}
		
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				
				// A touch counts only if the ray from the first touch passes within half the fish
				// length of the fish root.
				if(MathUtil.IsCollideLineSphere(ray.origin, ray.direction, m_tmFish.position, TargetFishInfo.m_fFishLength * 0.5f))
				{
					ResetTouchFish();
					m_bFishTouch = true;
					
					// Vibration is re-armed only if more than one second has passed since it was
					// last used.
					if(m_fTouchTime > 1.0f)
					{
						m_fTouchTime = 0.0f;
						m_bFishTouchVib = true;
					}
					
					m_vPrevDragPos = Input.GetTouch(0).position;
					
					m_eAniType = FISH_ANI_TYPE.Struggling;
					m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]].speed = 2.0f;
					m_objAniFish.GetComponent<Animation>().CrossFade(FishAni.strAni[(int)FISH_ANI_TYPE.Struggling]);
					
					m_CreditProc.PlayEffectSound(INGAME_EFFECT_SOUND.TouchFish);
				}
			}
		}
		
		m_fTouchTime += Time.deltaTime;
		
		if(m_bFishTouch)
		{
			UpdateTouch();
		}
		
		SetLandingLineEndPos();
	}
	
	/// <summary>
	/// Restores the full wobble amplitudes (0.05 in x, 0.15 in z). An angle between 90 and 270 is
	/// mirrored to 180 minus the angle, which keeps the same sine value; for example, 200 becomes
	/// -20, and both have a sine of about -0.342. A new touch therefore does not make the fish jump
	/// in z.
	/// </summary>
	void ResetTouchFish()
	{
		m_bFishTouch = false;
		
		m_vTouchAmp = Vector3.zero;
		m_vTouchAmp.x = 0.05f;
		m_vTouchAmp.z = 0.15f;
		
		m_vTouchAngle.z %= 360.0f;
		if(m_vTouchAngle.z > 90.0f && m_vTouchAngle.z < 270.0f)
		{
			m_vTouchAngle.z = 180.0f - m_vTouchAngle.z;
		}
	}
	
	/// <summary>
	/// The swing phase turns at 190 degrees per second and the bounce phase at 160 around
	/// m_vTouchStartPos. Both amplitudes decay linearly and reach zero after 5 seconds (0.05 / 0.01
	/// and 0.15 / 0.03), and then the wobble stops and its phases are reset.
	/// </summary>
	void UpdateTouch()
	{
		bool bSwingEnd = false;
		bool bBounceEnd = false;
		
		Vector3 vPos = m_tmFish.position;
		
		m_vTouchAmp.x -= Time.deltaTime * 0.01f;
		m_vTouchAmp.z -= Time.deltaTime * 0.03f;
		
		if(m_vTouchAmp.x < 0.0f)
		{
			bSwingEnd = true;
			m_vTouchAmp.x = 0.0f;
		}
		
		if(m_vTouchAmp.z < 0.0f)
		{
			bBounceEnd = true;
			m_vTouchAmp.z = 0.0f;
		}
		
		m_vTouchAngle.x += Time.deltaTime * 190.0f;
		m_vTouchAngle.z += Time.deltaTime * 160.0f;
		
		vPos.x = m_vTouchStartPos.x + Mathf.Sin(Mathf.Deg2Rad * m_vTouchAngle.x) * m_vTouchAmp.x;
		// Adding 1 to the sine keeps the z offset between 0 and twice the amplitude, so the fish
		// only moves toward +z from its rest position.
		vPos.z = m_vTouchStartPos.z + (Mathf.Sin(Mathf.Deg2Rad * m_vTouchAngle.z) + 1.0f) * m_vTouchAmp.z;
		
		m_tmFish.position = vPos;
		
		if(bSwingEnd && bBounceEnd)
		{
			m_bFishTouch = false;
			m_vTouchAngle.x = Random.Range(0, 2) > 0 ? 0.0f : 180.0f;
			m_vTouchAngle.z = 270.0f;
		}
		
		UpdateFishRotation();
		
		// The vibration flag is used up here only when device vibration is enabled in the options.
		if(m_bFishTouchVib && OptionInfo.bDeviceVib)
		{
			m_fTouchTime = 0.0f;
			m_bFishTouchVib = false;
		}
	}
	
	void UpdateFishRotation()
	{
		float fAngle = 0.0f;
		
		if(Input.touchCount > 0)
		{
			fAngle = Input.GetTouch(0).deltaPosition.x;
		}
		
		// Horizontal drag is turned into a roll about the fish's own z. A 20-pixel drag in one
		// frame gives -7 degrees.
		m_tmFish.Rotate(0.0f, 0.0f, fAngle * -0.35f);
	}
	
	public void SetFightingCycleState(FIGHTING_CYCLE_STATE eState)
	{
		// While the cycle is Groggy, every request is ignored and the rod's jerking variables are
		// reset instead, so this method cannot move the cycle out of Groggy.
		if(TargetFishInfo.m_eCycleState == FIGHTING_CYCLE_STATE.GroggyCycle)
		{
			m_CreditProc.m_RodObject.ResetJerkingVariable();
		}
		else
		{
			TargetFishInfo.m_eCycleState = eState;
		}
	}
	
	void SetFightingStepCycle()
	{
		// Uses the fish's pattern values as cumulative percentages. With pattern 1 at 30 and
		// pattern 2 at 50, rolls 0–29 give step 1, 30–79 give step 2 and 80–99 give step 3.
		int nRand = Random.Range(0, 100);
		FishData fish = TargetFishInfo.currentFish;
		
		if(nRand < fish.m_iFightingPattern1)
		{
			SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting1StepCycle);
		}
		else
		{
			nRand -= fish.m_iFightingPattern1;
			if(nRand < fish.m_iFightingPattern2)
			{
				SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting2StepCycle);
			}
			else
			{
				SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting3StepCycle);
			}
		}
	}
	
	void SetFighting_2_3_StepCycle()
	{
		FishData fish = TargetFishInfo.currentFish;
		
		// Rolls only over what is left after pattern 1. With pattern 1 at 30 the roll is 0–69, and
		// pattern 2 at 50 gives step 2 for rolls 0–49 and step 3 otherwise.
		int nRand = Random.Range(0, 100 - fish.m_iFightingPattern1);
		
		if(nRand < fish.m_iFightingPattern2)
		{
			SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting2StepCycle);
		}
		else
		{
			SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting3StepCycle);
		}
	}
	
	void SetFightingStepCycle(FIGHTING_CYCLE_STATE eCycle)
	{
		SetFightingCycleState(eCycle);
	}
	
	/// <summary>
	/// Runs a cycle that lasts m_fStamina seconds. When the cycle time passes stamina × (1 - currHP
	/// / HP), a new step cycle is rolled once. For example, stamina 10 with 75 of 100 HP rolls at
	/// 2.5 seconds. At the full stamina time the timer and flag clear and the cycle is set to step
	/// 1.
	/// </summary>
	void UpdateFighting1StepCycle()
	{
		m_fCycleTime += Time.deltaTime;
		
		if(m_fCycleTime > TargetFishInfo.m_fStamina)
		{
			m_fCycleTime = 0.0f;
			TargetFishInfo.m_bFightingTime = false;
			
			SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting1StepCycle);
			return;
		}
		
		float fHPTime = TargetFishInfo.m_fStamina - TargetFishInfo.m_fCurrHP / TargetFishInfo.m_fHP * TargetFishInfo.m_fStamina;
		if(m_fCycleTime > fHPTime)
		{
			if(TargetFishInfo.m_bFightingTime)
			{
				return;
			}
			
			SetFightingStepCycle();
			TargetFishInfo.m_bFightingTime = true;
		}
	}
	
	void UpdateFighting2StepCycle()
	{
		// Steps 2 and 3 share the step 1 timing, including its reset to step 1.
		UpdateFighting1StepCycle();
	}
	
	void UpdateFighting3StepCycle()
	{
		UpdateFighting1StepCycle();
	}
	
	void UpdateGroggyCycle()
	{
	}
	
	void UpdateTempGroggyCycle()
	{
	}
	
	/// <summary>
	/// Goes to TempGroggyCycle on its first frame.
	/// </summary>
	void UpdateStunCycle()
	{
		SetFightingCycleState(FIGHTING_CYCLE_STATE.TempGroggyCycle);
	}
	
	void UpdateJerkingFail1Cycle()
	{
		// Adds the fish's jerk-fail run-away distance to the virtual distance every 1.5 seconds,
		// at a steady rate, for as long as this cycle stays active.
		TargetFishInfo.m_fVirtualDist += Time.deltaTime * TargetFishInfo.currentFish.m_fJerkingFail_1_RunAwayDist / 1.5f;
	}
	
	void UpdateJerkingFail2Cycle()
	{
		TargetFishInfo.m_fVirtualDist += Time.deltaTime * TargetFishInfo.currentFish.m_fJerkingFail_2_RunAwayDist / 1.5f;
	}
	
	void UpdateRunAwayCycle()
	{
	}
	
	void UpdateDirectionalJumpCycle()
	{
		// During the jerk window, only a successful jerk acts, moving to TempGroggy. Outside the
		// window, without success, a failure cycle is rolled each frame.
		if(InGameInfo.m_bRodJerkTime)
		{
			if(InGameInfo.m_bRodJerkSuccess)
			{
				StartCoroutine(FishJerkOkGroggyDurationTime());
				SetFightingCycleState(FIGHTING_CYCLE_STATE.TempGroggyCycle);
			}
		}
		else if(!InGameInfo.m_bRodJerkSuccess)
		{
			// Ratios are cumulative out of 100. With fail 1 at 20 and fail 2 at 30, rolls below 20
			// give fail 1, below 50 give fail 2, and the rest give an even random step cycle.
			float nRand = Random.Range(0.0f, 100.0f);
			float fRatio_JF1 = TargetFishInfo.currentFish.m_fJerkingFail_1_Ratio;
			float fRatio_JF2 = TargetFishInfo.currentFish.m_fJerkingFail_2_Ratio;
			
			if(nRand < fRatio_JF1)
			{
				SetFightingCycleState(FIGHTING_CYCLE_STATE.JerkingFail1Cycle);
			}
			else if(nRand < fRatio_JF1 + fRatio_JF2)
			{
				SetFightingCycleState(FIGHTING_CYCLE_STATE.JerkingFail2Cycle);
			}
			else
			{
				SetRandomFightingCycle();
			}			
		}
	}
	
	IEnumerator FishJerkOkGroggyDurationTime()
	{
		yield return new WaitForSeconds(1.5f);
	}
	
	public void SetRandomFightingCycle()
	{
		// Each of the three step cycles has an equal one-in-three chance.
		int nRand = Random.Range(0, 3);
		switch(nRand)
		{
		case 0: SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting1StepCycle); break;
		case 1: SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting2StepCycle); break;
		default: SetFightingCycleState(FIGHTING_CYCLE_STATE.Fighting3StepCycle); break;
		}
	}
}
