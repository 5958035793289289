/*
 * Drives one fish in the intro sequence as a per-frame state machine. Start fills a delegate
 * table, and Update calls the entry chosen by the current FISH_STATE, while callers move the fish
 * between states through SetFishState. After biting, the fish runs along x while its virtual
 * distance grows, then pins at the x floor and starts a high jump. PreJumping waits for the mouth
 * dummy to clear a height, Jumping plays splashes for 0.8 seconds, and PostJumping winds the clip
 * down to a stop. Position lives in m_vFishPos and is shared through TargetFishInfo flags and the
 * IntroMovie's line, rod, camera and particle objects.
 */
using System.Collections;
using UnityEngine;

public class IntroFishObject : MonoBehaviour
{
	private int m_iJumpCnt = 0;
	private float m_fAccumTime = 0;
	private float m_fAccumRotTime = 0;

	private enum ZOOM_IN_ZONE
	{
		Inside, Outside, EnterInto
	}
	private ZOOM_IN_ZONE m_eZoomInZone;
	private float m_fZoomInJumpChance = 0;

	private bool m_bTargetFish = false;
	private bool m_bTargetMove = false; 
	private float m_fMoveTime = 1;      
	private float m_fMoveMin = 1;      
	private float m_fMoveMax = 2;		 
	private float m_fMoveSpeed = 2;	 
	private float m_fTargetPos = 8;		 
	private float m_fSplashTotTime = 2f;
	private float m_fFightingStartTime = 0f;
	
	private bool  m_bRotCCW = false;
	
	private bool  m_bAniStart = false;
	private bool  m_bAniEnd = false;
	
	private bool m_bStruggle = false;
	private float m_fRandomTime = 0;
	private float m_fStrugglePos = 0;
	private float m_fStruggleTime= 0;
	
	private float m_fFleeSpeed = 0;
	private float m_fJumpAniSpeed = 0;
	
	private bool m_bFishTouch = false;
	private Vector3 m_vTouchAmp;
	private Vector3 m_vTouchAngle;
	private Vector3 m_vTouchStartPos;
	private Vector3 m_vTouchEndPos;
	private Vector2 m_vPrevDragPos;
	
	private Vector3 m_vFishPos = Vector3.zero;
	private Vector3 m_vLandingTarget;
	private Vector3 m_vLiftingTarget;
	private float m_fLiftingSpeed = 0;
	
	private Animation m_animationFish;
	private GameObject m_objAniFish;
	private GameObject m_objLandingTarget;
	
	private IntroMovie m_IntroMovie;
	private FirstScene m_FirstScene;
	private Transform m_tmFish;
	private Transform m_tmLureDummy;
	private Transform m_tmJumpParticle;
	
	private FISH_ANI_TYPE m_eAniType;
	private FISH_STATE m_eFishState;
	private FISH_STATE m_eOldFishState;
	
	private UpdateFishFunc[] m_delUpdateFishFunc;
	
    /// <summary>
    /// Finds IntroMovie on the object tagged MainCamera and FirstScene on the one tagged UICamera;
    /// a missing tag leaves a null object, and the GetComponent call on it throws.
    /// </summary>
    void Start()
    {
		m_eAniType = FISH_ANI_TYPE.Swim;
		GameObject camera = GameObject.FindWithTag("MainCamera");
		m_IntroMovie = camera.GetComponent<IntroMovie>();
		m_tmJumpParticle = m_IntroMovie.m_objJumpParticle.transform;
		
		GameObject camera2D = GameObject.FindWithTag("UICamera");
		m_FirstScene = camera2D.GetComponent<FirstScene>();

		// Slot order must match the integer values of FISH_STATE, because Update indexes this
		// table with the cast state; for example, a state whose value is 7 runs UpdateJumping.
		m_delUpdateFishFunc = new UpdateFishFunc[9];
		m_delUpdateFishFunc[0] = new UpdateFishFunc(UpdateReady);
		m_delUpdateFishFunc[1] = new UpdateFishFunc(UpdateIdle);
		m_delUpdateFishFunc[2] = new UpdateFishFunc(UpdateBiteLure);
		m_delUpdateFishFunc[3] = new UpdateFishFunc(UpdateRunAway);
		m_delUpdateFishFunc[4] = new UpdateFishFunc(UpdatePreFighting);
		m_delUpdateFishFunc[5] = new UpdateFishFunc(UpdateFighting);
		m_delUpdateFishFunc[6] = new UpdateFishFunc(UpdatePreJumping); 
		m_delUpdateFishFunc[7] = new UpdateFishFunc(UpdateJumping); 
		m_delUpdateFishFunc[8] = new UpdateFishFunc(UpdatePostJumping); 

		TargetFishInfo.m_eCycleState = FIGHTING_CYCLE_STATE.Fighting1StepCycle;
    }

	void Update()
	{
		// Values below zero mean no handler runs this frame.
		if (m_eFishState < 0)
			return;
		m_delUpdateFishFunc[(int)m_eFishState]();
	}
	
	/// <summary>
	/// Freezes the current clip and parks the fish in Idle, which does nothing per frame. Calling
	/// Pause twice overwrites the saved state with Idle.
	/// </summary>
	public void Pause()
	{
		SetAniSpeed(0);
		m_eOldFishState = m_eFishState;
		SetFishState( FISH_STATE.Idle);
	}
	
	/// <summary>
	/// Restores speed 1, not the speed in use before pausing, so a jump slowed to 0.45 comes back
	/// at full speed.
	/// </summary>
	public void Resume()
	{
		SetAniSpeed(1);
		SetFishState( m_eOldFishState);
	}
	
	public void Init()
    {
		m_eFishState = FISH_STATE.InvalidState;
		m_tmFish = transform;
		
		// Set Fish Animation
		m_objAniFish  = m_tmFish.GetChild(0).gameObject;
    }
	
	/// <summary>
	/// Places the fish on the lure and caches its Animation. Renderer-based culling is switched to
	/// AlwaysAnimate later in UpdatePreJumping.
	/// </summary>
	public void Init(Vector3 vLurePos, bool bTargetFish)
    {
		m_bTargetFish = bTargetFish;
		m_eFishState = FISH_STATE.InvalidState;
		m_tmFish = transform;
		m_vFishPos = vLurePos;
		m_tmFish.position = vLurePos;
		
		// Set Fish Animation
		m_objAniFish  = m_tmFish.GetChild(0).gameObject;
		m_animationFish = m_objAniFish.GetComponentInChildren<Animation>();
		m_animationFish.cullingType = AnimationCullingType.BasedOnRenderers;
		// m_tmLureDummy is filled through the out parameter; the jump states and
		// GetLureDummyPosition read it, and the parameterless Init leaves it unset.
		UnityUtil.SetTag(m_tmFish, "Dummy_mouth", "LureDummy", out m_tmLureDummy);
    }

	public void SetFishPos(Vector3 vPos)
	{
		m_vFishPos = vPos;
	}

	public void SetFightingFishInfo()
	{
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
	/// Only the clip recorded in m_eAniType is changed, which is whichever clip PlayAnimation last
	/// started.
	/// </summary>
	public void SetAniSpeed(float fSpeed)
	{
		m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)m_eAniType]].speed = fSpeed;
	}
	
	private void PlayAnimation(FISH_ANI_TYPE eType)
	{
		PlayAnimation( eType, WrapMode.Default);
	}

	/// <summary>
	/// Jump-type clips turn the fish to yaw 90 or -90 by TargetFishInfo.m_bMoveRight and snap it to
	/// the surface at y 0. Swim sets facing and wrap mode, and Struggling sets wrap mode and moves
	/// the transform to m_vFishPos.
	/// </summary>
	private void PlayAnimation(FISH_ANI_TYPE eType, WrapMode eMode)
	{
		switch( eType)
		{
		case FISH_ANI_TYPE.Jump:
		case FISH_ANI_TYPE.Splash:
		case FISH_ANI_TYPE.Jump_high:
			if( TargetFishInfo.m_bMoveRight)
				m_tmFish.eulerAngles = new Vector3( 0, 90, 0);
			else
				m_tmFish.eulerAngles = new Vector3( 0, -90, 0);
			
			m_vFishPos.y = 0;
			m_tmFish.position = m_vFishPos;
			break;
			
		case FISH_ANI_TYPE.Swim:
			if( TargetFishInfo.m_bMoveRight)
				m_tmFish.eulerAngles = new Vector3( 0, 90, 0);
			else
				m_tmFish.eulerAngles = new Vector3( 0, -90, 0);
			m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)eType]].wrapMode = eMode;
			break;

		case FISH_ANI_TYPE.Struggling:
			m_objAniFish.GetComponent<Animation>()[FishAni.strAni[(int)eType]].wrapMode = eMode;
			m_tmFish.position = m_vFishPos;
			break;
		}
		
		// Recorded before Play so that SetAniSpeed and StopAnimation target this clip.
		m_eAniType = eType;
		m_objAniFish.GetComponent<Animation>().Play(FishAni.strAni[(int)eType]);
	}
	
	private void StopAnimation()
	{
		m_objAniFish.GetComponent<Animation>().Stop(FishAni.strAni[(int)m_eAniType]);
	}
	
	/// <summary>
	/// Each flag fires the jump particle once. The start flag is consumed first and the end flag
	/// only on a later call, each time with the emitter under the mouth dummy at water level.
	/// </summary>
	private void UpdateParticle()
	{
		if (m_bAniStart)
		{
            m_bAniStart = false;
			Vector3 vPos = m_tmLureDummy.position;
			vPos.y = 0;
			m_tmJumpParticle.position = vPos;
			m_IntroMovie.m_JumpParticleSys.startSize = GetParticleSize();
			m_IntroMovie.m_JumpParticleSys.Play();
		}
		else if (m_bAniEnd)
		{
			m_bAniEnd = false;
			Vector3 vPos = m_tmLureDummy.position;
			vPos.y = 0;
			m_tmJumpParticle.position = vPos;
			m_IntroMovie.m_JumpParticleSys.startSize = GetParticleSize();
			m_IntroMovie.m_JumpParticleSys.Play();
		}
	}
	
	private float GetParticleSize()
	{
		return 6f;
	}
	
	private void StopParticle()
	{
		m_IntroMovie.m_JumpParticleSys.Stop();
	}

	/// <summary>
	/// Moving left at 0.75 units per second, the fish pins at x 1 and jumps; moving right at 1.75,
	/// it turns back at x 2. From x 3 moving left, the jump comes after about 2.7 seconds.
	/// </summary>
	private void MoveTarget()
	{
		if (!TargetFishInfo.m_bMoveRight)
		{
			m_vFishPos.x -= (Time.deltaTime * 0.75f);
			if (m_vFishPos.x < 1.0f)
			{
				m_vFishPos.x = 1.0f;
				ZoomInJump();
			}
		}
		else
		{
			m_vFishPos.x += (Time.deltaTime * 1.75f);
			if (m_vFishPos.x > 2.0f)
			{
				m_vFishPos.x = 2.0f;
				TargetFishInfo.m_bMoveRight = false;
			}
		}
	}
	
	/// <summary>
	/// The shared jump flag stops UpdateFighting from moving the fish. Only the target fish also
	/// bends the line, straightens the rod, zooms the camera and stops the reeling sound.
	/// </summary>
	private void ZoomInJump()
	{
		TargetFishInfo.m_bJump = true;
		PlayAnimation(FISH_ANI_TYPE.Jump_high);
		SetFishState(FISH_STATE.PreJumping);
		
		if (m_bTargetFish)
		{
			IntroFishLineObject lineObject = m_IntroMovie.m_IntroFishLineObject;
			lineObject.SetLineState(LINE_STATE.Curve);
			m_IntroMovie.m_IntroRodObject.SetRodState(ROD_STATE.Straighten);
			m_IntroMovie.m_IntroMainCam.PlayZoomInOut();		
			m_IntroMovie.StopEffectSound(INTRO_EFFECT_SOUND.Reeling);
		}
	}
	
	private void ResetMovementVariable()
	{
		m_fAccumTime = 0;
		TargetFishInfo.m_bJump = false;
	}

	/// <summary>
	/// Eases y toward the underwater depth at 0.25 units per second from either side, clamped so it
	/// never overshoots; a fish 0.1 above depth arrives in 0.4 seconds.
	/// </summary>
	private void CorrectFishHeight()
	{
		if( m_vFishPos.y < InGameData.fUnderWaterDepth)
		{
			m_vFishPos.y += Time.deltaTime*0.25f;
			if (m_vFishPos.y > InGameData.fUnderWaterDepth)
				m_vFishPos.y = InGameData.fUnderWaterDepth;
		}
		else if( m_vFishPos.y > InGameData.fUnderWaterDepth)
		{
			m_vFishPos.y -= Time.deltaTime*0.25f;
			if (m_vFishPos.y < InGameData.fUnderWaterDepth)
				m_vFishPos.y = InGameData.fUnderWaterDepth;
		}
	}

	private void CorrectFishJumpHeight()
	{
	}

	private void UpdateMovement()
	{
		MoveTarget();
		CorrectFishHeight();
	}
	
	/// <summary>
	/// Sweeps x between about -3.9 and 3.9 at one unit per second. Crossing a bound only reverses
	/// direction, so x can pass it by one frame's step.
	/// </summary>
	private void UpdatePreLandingMovement()
	{
		float fDeltaTime = Time.deltaTime;
		
		// Horizontal Movement
		if( TargetFishInfo.m_bMoveRight)
		{
			m_vFishPos.x +=fDeltaTime;
			
			if (m_vFishPos.x > 3.9f)
			{
				TargetFishInfo.m_bMoveRight = false;
			}
		}
		else
		{
			m_vFishPos.x -=fDeltaTime;
			
			if (m_vFishPos.x < -3.9f)
			{
				TargetFishInfo.m_bMoveRight = true;
			}
		}
	}
	
	private void UpdateStrugglingMovement()
	{
	}
	
	private void StrugglingAfterLanding()
	{
	}

	/// <summary>
	/// Takes effect on the next Update, after the current handler finishes its frame; when D.L is
	/// true the new state name is logged.
	/// </summary>
	public void SetFishState(FISH_STATE eState)
	{
		m_eFishState = eState; 
		
		if (D.L)
		{
			Debug.LogError(m_eFishState.ToString());
		}
	}

	public void SetDefaultFishPos()
	{
		m_vFishPos = MapEnvData.vFishDefaultPos;
		m_tmFish.position = m_vFishPos;
	}

	/// <summary>
	/// One-frame state: resets position and fighting cycle, stops the target fish's jump particle,
	/// then idles.
	/// </summary>
	private void UpdateReady()
	{
		SetDefaultFishPos();
		TargetFishInfo.m_eCycleState = FIGHTING_CYCLE_STATE.Fighting1StepCycle;
		
		if (m_bTargetFish)
		{
			m_IntroMovie.m_JumpParticleSys.Stop();
		}
		
		SetFishState(FISH_STATE.Idle);
	}

	private void UpdateIdle()
	{
	}

	/// <summary>
	/// One-frame state that records hook time and fighting time and takes the lure's virtual
	/// distance as both the shared distance and the fish's z. It idles while RunAway waits 0.03
	/// seconds.
	/// </summary>
	private void UpdateBiteLure()
	{
		SetDefaultFishPos();
		
		TargetFishInfo.m_fHookingTime = Time.time;
		TargetFishInfo.m_fCurrFightingTime = TargetFishInfo.m_fFightingTime;

		TargetFishInfo.m_fVirtualDist = m_vFishPos.z = m_IntroMovie.m_IntroLureObject.GetVirtualDist();
		TargetFishInfo.m_fRunAwayCurrDist =  35f; // 시작 ready 거리로 세팅.

		StartCoroutine(RunAway());
		SetFishState(FISH_STATE.Idle);
	}

	/// <summary>
	/// Starting on the lure and moving right, MoveTarget first carries the fish to x 2 before it
	/// turns back.
	/// </summary>
	private IEnumerator RunAway()
	{
		yield return new WaitForSeconds(0.03f);
		TargetFishInfo.m_bMoveRight = true;
		m_vFishPos = m_IntroMovie.m_IntroLureObject.GetPosition();
		SetFishState(FISH_STATE.RunAway);
	}
	
	/// <summary>
	/// The shared distance grows by 10 per second without limit, but z stops at 10.5; starting from
	/// 5, z reaches the cap after 0.55 seconds.
	/// </summary>
	private void UpdateRunAway()
	{
		TargetFishInfo.m_fVirtualDist += (Time.deltaTime * 10.0f);
		if (TargetFishInfo.m_fVirtualDist > 10.5f)
		{
			m_vFishPos.z = 10.5f;
		}
		else
		{
			m_vFishPos.z = TargetFishInfo.m_fVirtualDist;
		}
		
		MoveTarget();
		m_IntroMovie.m_IntroFishLineObject.SetEndPointPosition(m_vFishPos);
	}
	
	public void StopFishJump()
	{
		StopCoroutine("TimeToJump");
		// Clearing the flag lets UpdateFighting move the fish again.
		TargetFishInfo.m_bJump = false;
	}

	private void UpdatePreFighting()
	{
	}

	private void UpdateFighting()
	{
		if (TargetFishInfo.m_bJump)
			return;
		
		UpdateMovement();

		m_IntroMovie.m_IntroFishLineObject.SetEndPointPosition(m_vFishPos);
	}

	/// <summary>
	/// Follows the mouth dummy until its y exceeds depth times m_fJumpHeightScale, then arms the
	/// start splash, resets the timer and animation speed, and enters Jumping. AlwaysAnimate keeps
	/// the clip running while the height test depends on it.
	/// </summary>
	private void UpdatePreJumping()
	{
		if( m_animationFish)
			m_animationFish.cullingType = AnimationCullingType.AlwaysAnimate;
		
		if (m_tmLureDummy.transform.position.y > InGameData.fUnderWaterDepth * TargetFishInfo.m_fJumpHeightScale)
		{
			m_bAniStart = true;
			m_bAniEnd = false;
			m_fAccumTime = 0;
			m_IntroMovie.PlayEffectSound(INTRO_EFFECT_SOUND.FishJump);
			m_fJumpAniSpeed = 1;
			StartCoroutine(StartTwinkleEffect());
			SetFishState(FISH_STATE.Jumping);
		}

		m_vFishPos = m_tmLureDummy.position;
		m_IntroMovie.m_IntroFishLineObject.SetEndPointPosition(m_tmLureDummy.position);
	}
	
	/// <summary>
	/// Runs 0.3 seconds after take-off: ripples start for any fish, but twinkle only for the
	/// target.
	/// </summary>
	private IEnumerator StartTwinkleEffect()
	{
		yield return new WaitForSeconds(0.3f);
		if (m_bTargetFish)
			m_IntroMovie.m_IntroTwinkleObject.StartTwinkleEffect();
		m_IntroMovie.m_IntroWaterRipple.SetEnableWaterRipple(true);
	}

	/// <summary>
	/// Over 0.8 seconds the speed falls 1 per second to a 0.45 floor, reached after 0.55 seconds,
	/// and the first frame fires the start splash. Afterwards the target fish ends the intro and
	/// the fish enters PostJumping.
	/// </summary>
	private void UpdateJumping()
	{
		m_vFishPos = m_tmLureDummy.position;
		m_IntroMovie.m_IntroFishLineObject.SetEndPointPosition(m_tmLureDummy.position);
		
		m_fAccumTime += Time.deltaTime;

		if (m_fAccumTime > 0.8f)
		{
			if (m_bTargetFish)
				m_IntroMovie.SetIntroMovieState(INTRO_STATE.Ending);
			SetFishState(FISH_STATE.PostJumping);
			return;
		}
		else
		{
			m_fJumpAniSpeed -= (Time.deltaTime * 1.0f);
			if (m_fJumpAniSpeed < 0.45f)
				m_fJumpAniSpeed = 0.45f;
			
			SetAniSpeed(m_fJumpAniSpeed);
			UpdateParticle();
		}
	}

	/// <summary>
	/// Keeps slowing at 0.5 per second from where Jumping stopped; from 0.45 this takes 0.9
	/// seconds, then the speed is pinned at 0 and the fish idles with its clip frozen.
	/// </summary>
	private void UpdatePostJumping()
	{
		m_fJumpAniSpeed -= (Time.deltaTime * 0.5f);
		if (m_fJumpAniSpeed < 0)
		{
			SetFishState(FISH_STATE.Idle);
			m_fJumpAniSpeed = 0;
		}

		SetAniSpeed(m_fJumpAniSpeed);
	}
}
