/*
 * Drives the fishing scene's tension panel. Each frame, Update shakes the gauge frame according to
 * TargetFishInfo.m_eCycleState, animates the stun sparkle, and runs the stun step chosen from a
 * delegate table by m_eStunDamageState; SetTension is pushed in by the caller. The stun values
 * live in FightingInfo: m_fCurrStunDamage is the target, and m_fPrevStunDamage is the shown value
 * that chases it. When the gauge is full it waits for an upward swipe, tracked by a small drag
 * state machine, then puts the fish in StunCycle until Active drains the value to zero. Init must
 * run first, and the code reaches InGameProc through its singleton for UI, sounds and the fish.
 */
using UnityEngine;

/// <summary>
/// The tension panel of the fishing scene: tension gauge, stamina bar and the stun (power)
/// gauge with its state machine. Filled, unlocked by a drag and ignited, the stun gauge makes the
/// fish attackable (IsStunActive).
/// </summary>
public class InGameTension : MonoBehaviour
{
	// tension gage
	public UIPanel				m_panelTension			= null;
	public UIProgressBar		m_barTension			= null;
	public UIProgressBar		m_barPowerZoneTension	= null;
	public UIProgressBar		m_barPowerZone			= null;
	public PackedSprite			m_spriteGageFrame		= null;
	public PackedSprite			m_spriteReelIcon		= null;
	public PackedSprite			m_spriteReelBG			= null;
	public PackedSprite			m_spriteStunLight		= null;
	
	// stun damage, skill gauge
	public UIProgressBar		m_barStunDamage			= null;
	public UIProgressBar		m_barStunDamageCover	= null;
	public PackedSprite			m_spriteStunSparkle		= null;
	public PackedSprite			m_spriteStunIcon		= null;
	
	// power skill zone gauge
	public PackedSprite			m_spriteStaminaBar		= null;
	public UIPanel				m_panelStaminaInfo		= null;

	/// <summary>
	/// m_fAccumTime times the 0.15 s gauge blinking, and m_fDelayTime times the 3 s ignition wait.
	/// </summary>
	float					m_fAccumTime;			// for stun damage effect
	float					m_fDelayTime;
	float					m_fInvScreenWidth;
	bool					m_bSparkleEffect;
	bool					m_bSparkleScaleUp;
	
	bool					m_bVibUp;				// for tension gage effect
	float					m_fVibration;
	
	/// <summary>
	/// Rest positions captured in Init. Shake offsets are added to them, and ChangeTensionState
	/// snaps back to them.
	/// </summary>
	Vector3					m_vReelIconPos;
	Vector3					m_vFrameBasePos;
	

	// for stun gage position
	Vector3					m_vOrgPos;
	
	/// <summary>
	/// The light starts at minus half the gauge width and moves right by width times the gauge
	/// value, so it tracks the fill edge.
	/// </summary>
	float					m_fStunGageWidth;
	Vector3					m_vStunLightOrg;
	Transform				m_tmStunLight;
	Transform				m_tmStunSprakle;
	
	/// <summary>
	/// Shake angles in degrees. Init sets the increments to 69 and 83, times 45 per second, so x
	/// turns about 3105°/s and y about 3735°/s and the frame traces a wobbling curve rather than a
	/// line.
	/// </summary>
	Vector3					m_vAngle;
	Vector3					m_vAngleIncVal;
	
	/// <summary>
	/// Swipe sample buffer. BeginDrag and DragJudge compare movement against its m_vWhichDir, and
	/// the Full step resets its count and threshold.
	/// </summary>
	DragInfo				m_DragInfo = new DragInfo(0.05f, Vector2.up);
	/// <summary>
	/// Invalid after Init, so the first Update always applies the cycle's colour and reset.
	/// </summary>
	FIGHTING_CYCLE_STATE	m_ePrevCycleState;

	// state of stun damage gage
	BCryptInt			__eStunDamageState	= new BCryptInt(true);
	public STUN_DAMAGE_STATE	m_eStunDamageState
	{
		get { return (STUN_DAMAGE_STATE)__eStunDamageState.val; }
		set { __eStunDamageState.val = (int)value; }
	}
	
	StunDamageFunc[]		m_delStunDamageFunc;
	
	// input drag state for unlocking stun gage
	BCryptInt			__eInputDragState		= new BCryptInt(true);
	public INPUT_DRAG_STATE		m_eInputDragState
	{
		get { return (INPUT_DRAG_STATE)__eInputDragState.val; }
		set { __eInputDragState.val = (int)value; }
	}
	
	// attackable when true
	public bool IsStunActive
	{
		get
		{
			// True only in the Active state, while the fish is in the stun cycle.
			return (this.m_eStunDamageState == STUN_DAMAGE_STATE.Active) ? true : false;
		}
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		// Nothing runs until Init has built the table.
		if (m_delStunDamageFunc == null) return;

		UpdateTensionGage();
		UpdateSparkleEffect();
		
		// A negative state skips the table, since states are indices into m_delStunDamageFunc.
		if ((int)m_eStunDamageState < 0) return;
		
		m_delStunDamageFunc[(int)(m_eStunDamageState)]();

    }
	
	// When begin fishing, init color and vertor value
	public void Init()
    {
        UnityUtil.SetRenderCamera(this);
		m_bVibUp = true;
		m_fVibration = 0f;
		
		m_ePrevCycleState	= FIGHTING_CYCLE_STATE.Invalid;
		m_eInputDragState	= INPUT_DRAG_STATE.Invalid;
		
		m_vAngle			= Vector3.zero;
		m_vAngleIncVal		= Vector3.zero;
		
		m_vAngleIncVal.x	= 69f;
		m_vAngleIncVal.y	= 83f;		

		m_vReelIconPos		= m_spriteReelIcon.transform.localPosition;
		m_vFrameBasePos		= m_spriteGageFrame.transform.localPosition;
		
		m_tmStunSprakle		= m_spriteStunSparkle.transform;



		GameObject objCamera	= GameObject.FindWithTag("UICamera");
		m_fInvScreenWidth		= 1.0f / objCamera.GetComponent<Camera>().pixelWidth;
		
		m_bSparkleEffect		= false;
		m_bSparkleScaleUp		= false;
		
		// set to default state
		InGameInfo.m_bStunDamaged	= false;
		m_vOrgPos		= transform.position;
		
		// The power zone is the top 7%. VibrateTensionBar caps the main bar at 0.93, and the
		// power-zone bar is cropped to the remaining 0.07.
		InGameData.fPowerZoneRatio	= 1f - 0.07f;		// skill/power zone
		SetPowerZoneRatio(1f - InGameData.fPowerZoneRatio);
		
		m_tmStunLight	= m_spriteStunLight.transform;			
		m_vStunLightOrg	= m_tmStunLight.localPosition;
		// Anchors the light at the gauge's left edge.
		m_vStunLightOrg.x = -(m_barStunDamage.width * 0.5f);
		
		m_fStunGageWidth = m_barStunDamage.width;

		m_barStunDamage.Value		= 0f;
		m_barStunDamageCover.Value	= 0f;
		
		// init stun damage gage
		m_eStunDamageState	= STUN_DAMAGE_STATE.Idle;		
		// Sized by STUN_DAMAGE_STATE.Max, with the machine starting in Idle.
		m_delStunDamageFunc	= new StunDamageFunc[(int)(STUN_DAMAGE_STATE.Max)];
		
		m_delStunDamageFunc[(int)STUN_DAMAGE_STATE.Idle]				= UpdateStunDamageIdle;
		m_delStunDamageFunc[(int)STUN_DAMAGE_STATE.Increase]			= UpdateStunDamageIncrease;
		m_delStunDamageFunc[(int)STUN_DAMAGE_STATE.Decrease]			= UpdateStunDamageDecrease;
		m_delStunDamageFunc[(int)STUN_DAMAGE_STATE.Full]				= UpdateStunDamageFull;
		m_delStunDamageFunc[(int)STUN_DAMAGE_STATE.WaitForUnlock]		= UpdateStunDamageWaitForUnlock;
		m_delStunDamageFunc[(int)STUN_DAMAGE_STATE.WaitForIgnition]		= UpdateStunDamageWaitForIgnition;
		m_delStunDamageFunc[(int)STUN_DAMAGE_STATE.Ignition]			= UpdateStunDamageIgnition;
		m_delStunDamageFunc[(int)STUN_DAMAGE_STATE.Active]				= UpdateStunDamageActive;
		m_delStunDamageFunc[(int)STUN_DAMAGE_STATE.End]					= UpdateStunDamageEnd;

		// init tension panel
		SetTensionPanelState(TENSION_PANEL_STATE.Dismiss);

		// 스턴 데미지 아이콘 & 게이지 눈치게이지로 사용
		m_barPowerZoneTension.Value = 1f;


		// 릴 보너스 스프라이트는 끔
		m_spriteReelIcon.gameObject.SetActive(false);
	}

	/// <summary>
	/// Fills the bar and then crops it to fRatio from the right at half alpha, so only the top
	/// fRatio slice shows. It needs InGameProc's misc UI to exist.
	/// </summary>
	public void SetPowerZoneRatio(float fRatio)
	{
		m_barPowerZone.Value = 1f;
		UnityUtil.CropImage(m_barPowerZone, CropAnchor.Right, CropAnchor.Center, fRatio, 1f);
		Color	clrBar	= m_barPowerZone.Color;
		clrBar.a	= 0.5f;
		m_barPowerZone.Color = clrBar;

		// 파워존 연출용 풀 사이즈 게이지 위치 설정
		Singleton<InGameProc>.Instance.m_InGameMiscUI.SetEffectPos();
	}
	void UpdateTensionGage()
	{
		// tension gage
		FIGHTING_CYCLE_STATE	eCurrCycleState	= TargetFishInfo.m_eCycleState;
		// Colours and positions are reset only on a cycle change, not every frame.
		if (m_ePrevCycleState != eCurrCycleState)
		{
			ChangeTensionState();
		}

		// Harder fight steps shake more. Other cycles leave the frame at the rest position
		// ChangeTensionState restored.
		switch (TargetFishInfo.m_eCycleState)
		{
			case FIGHTING_CYCLE_STATE.Fighting1StepCycle:
				VibrateGageFrame(0.19f, 0.07f);
				break;
			
			case FIGHTING_CYCLE_STATE.Fighting2StepCycle:
				VibrateGageFrame(0.35f, 0.13f);
				break;
			
			case FIGHTING_CYCLE_STATE.Fighting3StepCycle:
				VibrateGageFrame(0.75f, 0.3f);
				break;
			
			case FIGHTING_CYCLE_STATE.JerkingFail1Cycle:
			case FIGHTING_CYCLE_STATE.JerkingFail2Cycle:
			case FIGHTING_CYCLE_STATE.RunAwayCycle:
				VibrateGageFrame(1.5f, 0.7f);
				break;
			
			default:
				break;
		}
		
		m_ePrevCycleState	= eCurrCycleState;
	}
	
	void ChangeTensionState()
	{
		// Restarting the angle makes each new cycle's shake begin from zero offset.
		m_vAngle = Vector3.zero;
		
		m_spriteReelIcon.transform.localPosition = m_vReelIconPos;
		
		// Reset frame position
		{
			m_spriteGageFrame.transform.localPosition = m_vFrameBasePos;
		}
		
		// BG color of reel icon
		switch (TargetFishInfo.m_eCycleState)
		{
			case FIGHTING_CYCLE_STATE.Fighting1StepCycle:
				m_spriteReelBG.Color = new Color(0.541f, 0.996f, 0.521f);
				break;
			case FIGHTING_CYCLE_STATE.Fighting2StepCycle:
				m_spriteReelBG.Color = new Color(1f, 0.47f, 0.05f);
				break;
			case FIGHTING_CYCLE_STATE.Fighting3StepCycle:
				m_spriteReelBG.Color = new Color(1f, 0.153f, 0.133f);
				break;
			
			case FIGHTING_CYCLE_STATE.JerkingFail1Cycle:
			case FIGHTING_CYCLE_STATE.JerkingFail2Cycle:
			case FIGHTING_CYCLE_STATE.RunAwayCycle:
				m_spriteReelBG.Color = new Color(1f, 0f, 0f);
				break;
			
			case FIGHTING_CYCLE_STATE.GroggyCycle:
			case FIGHTING_CYCLE_STATE.TempGroggyCycle:
			case FIGHTING_CYCLE_STATE.StunCycle:
				m_spriteReelBG.Color = new Color(0.361f, 0.553f, 0.576f);
				break;
			
			case FIGHTING_CYCLE_STATE.DirectionalJumpCycle:
				m_spriteReelBG.Color = new Color(0.639f, 0.463f, 1f);
				break;
			
			default:
				break;
		}
	}
	
	public void SetTensionPanelState(TENSION_PANEL_STATE eState)
	{
		switch (eState)
		{
			// Brings in an empty gauge in Idle, with the icon, light, sparkle and cover hidden.
			// FightingInfo's values are not reset here.
			case TENSION_PANEL_STATE.BringIn:
				m_panelTension.BringIn();
				m_barStunDamage.Value = 0f;
				m_barStunDamage.Hide(false);									// 전력(=스턴 데미지) 게이지 보이기

				m_spriteStunIcon.Hide(true);
				m_spriteStunLight.Hide(true);
				m_spriteStunSparkle.Hide(true);
				
				// 반사신경 게이지도 끔
				m_barStunDamageCover.Hide(true);

				m_eStunDamageState = STUN_DAMAGE_STATE.Idle;
				break;
		
			case TENSION_PANEL_STATE.Dismiss:
				m_panelTension.Dismiss();
				
				// hide active gage & show stun_dir when fight finishes
				Singleton<InGameProc>.Instance.ShowUI(MAIN_PANEL_CTRL.StunDir, false);

				break;
		}
	}

	/// <summary>
	/// The bar is updated before the same ratio is passed on to the vibration input.
	/// </summary>
	public void SetTension(float fTension)
	{
		// gage depends on frame position
		VibrateTensionBar(fTension);
		
		// Input tension
		VibrationSingleton.InputTension(fTension);
	}

	// update movement of reel picture
	void VibrateTensionBar(float fTension)
	{
		// A triangle wave of ±0.007 moving 0.15 per second, about 0.19 s for a full swing. A
		// tension of 0.5 shows between 0.493 and 0.507.
		if (m_bVibUp)
		{
			m_fVibration += (Time.deltaTime * 0.15f);
		}
		else
		{
			m_fVibration -= (Time.deltaTime * 0.15f);
		}

		if (m_fVibration > 0.007f)
		{
			m_bVibUp		= false;
			m_fVibration	= 0.007f;
		}
		else if (m_fVibration < -0.007f)
		{
			m_bVibUp		= true;
			m_fVibration	= -0.007f;
		}

		float	fTemp = fTension + m_fVibration;
		
		// The main bar stops at the power-zone line. The overlay below is cropped at the uncapped
		// value, so a tension of 0.95 fills the main bar to 0.93 and the overlay to 0.95.
		if (fTemp > InGameData.fPowerZoneRatio)
		{
			m_barTension.Value = InGameData.fPowerZoneRatio;
		}
		else
		{
			m_barTension.Value = fTemp;
		}

		UnityUtil.CropImage(m_barPowerZoneTension, CropAnchor.Left, CropAnchor.Center, fTemp, 1f);
	}
	
	// update movement of reel picture
	void VibrateReelIcon()
	{
		m_vAngle	+= m_vAngleIncVal * Time.deltaTime * 45f;
		
		Vector3	vOfs	= Vector3.zero;
		vOfs.x	= Mathf.Sin(m_vAngle.x * Mathf.Deg2Rad) * 0.9f;
		vOfs.y	= Mathf.Sin(m_vAngle.y * Mathf.Deg2Rad) * 0.9f;
		
		vOfs	+= m_vReelIconPos;
		
		m_spriteReelIcon.transform.localPosition	= vOfs;
	}
	
	// update movement of gage frame
	void VibrateGageFrame(float fVibX, float fVibY)
	{
		m_vAngle	+= m_vAngleIncVal * Time.deltaTime * 45f;
		
		Vector3	vOfs	= Vector3.zero;
		vOfs.x	= Mathf.Sin(m_vAngle.x * Mathf.Deg2Rad) * fVibX;
		vOfs.y	= Mathf.Sin(m_vAngle.y * Mathf.Deg2Rad) * fVibY;
		
		vOfs	+= m_vFrameBasePos;
		
		m_spriteGageFrame.transform.localPosition	= vOfs;
	}
	
	/// <summary>
	/// Damage is added only in Idle, Increase, Decrease and End; every other state drops it.
	/// Negative damage lowers the value, never below 0.
	/// </summary>
	public void SetStunDamage(float fDamage)
	{
		switch (m_eStunDamageState)
		{
		case STUN_DAMAGE_STATE.Idle:
		case STUN_DAMAGE_STATE.Increase:
		case STUN_DAMAGE_STATE.Decrease:
		case STUN_DAMAGE_STATE.End:
			FightingInfo.m_fCurrStunDamage += fDamage;
			break;
		
		case STUN_DAMAGE_STATE.Full:
		case STUN_DAMAGE_STATE.Active:
			break;
		}
		
		// check negative vale
		if (FightingInfo.m_fCurrStunDamage < 0f)
		{
			FightingInfo.m_fCurrStunDamage = 0f;
		}
	}
	
	public STUN_DAMAGE_STATE GetStunDamageState()
	{
		return m_eStunDamageState;
	}
	
	// force to change state for experience in tutorial
	public void SetStunDamageState(STUN_DAMAGE_STATE eState)
	{
		m_eStunDamageState = eState;
	}

	// State-machine of stun damage
	void UpdateStunDamageIdle()
	{
		// Values run from 0 to 100, and the bar shows value × 0.01. A rise starts the sparkle and
		// the climb. A fall sets the bar to the lower value at once and lets the shown value catch
		// down.
		if (FightingInfo.m_fCurrStunDamage > FightingInfo.m_fPrevStunDamage)
		{
			m_bSparkleEffect = true;
			m_bSparkleScaleUp = true;
			m_spriteStunIcon.Hide(false);
			m_spriteStunSparkle.Hide(false);
			SetStunDamageState(STUN_DAMAGE_STATE.Increase);
		}
		else if (FightingInfo.m_fCurrStunDamage < FightingInfo.m_fPrevStunDamage)
		{
			m_barStunDamage.Value = FightingInfo.m_fCurrStunDamage * 0.01f;
			SetStunDamageState(STUN_DAMAGE_STATE.Decrease);
		}
	}
	
	void UpdateStunDamageIncrease()
	{
		// The shown value climbs 75 per second, so an empty gauge with a maximum of 100 fills in
		// about 1.33 s.
		FightingInfo.m_fPrevStunDamage += (Time.deltaTime * 75f);
		if (FightingInfo.m_fPrevStunDamage > FightingInfo.m_fStunDamageMax)
		{
			// Both values are pinned just past the maximum. Full is entered only outside rod-jerk
			// time or while groggy; otherwise the climb holds at the maximum.
			FightingInfo.m_fPrevStunDamage = FightingInfo.m_fCurrStunDamage = FightingInfo.m_fStunDamageMax + 0.001f;
			
			if (!InGameInfo.m_bRodJerkTime ||
				(TargetFishInfo.m_eCycleState == FIGHTING_CYCLE_STATE.GroggyCycle))
			{
				m_barStunDamage.Value	= FightingInfo.m_fPrevStunDamage * 0.01f;
				
				SetStunDamageState(STUN_DAMAGE_STATE.Full);
				return;
			}
		}
		else if (FightingInfo.m_fPrevStunDamage > FightingInfo.m_fCurrStunDamage)
		{
			FightingInfo.m_fPrevStunDamage = FightingInfo.m_fCurrStunDamage;
			m_barStunDamage.Value	= FightingInfo.m_fPrevStunDamage * 0.01f;
			SetStunDamageState(STUN_DAMAGE_STATE.Idle);
			return;
		}
		
		m_barStunDamage.Value	= FightingInfo.m_fPrevStunDamage * 0.01f;
	}
	
	void UpdateStunDamageDecrease()
	{
		// The bar already shows the lower value set in Idle. Only the shown value falls here, at
		// 25 per second, before Idle accepts new changes.
		FightingInfo.m_fPrevStunDamage -= (Time.deltaTime * 25f);
		if (FightingInfo.m_fPrevStunDamage < FightingInfo.m_fCurrStunDamage)
		{
			FightingInfo.m_fPrevStunDamage	= FightingInfo.m_fCurrStunDamage;
			m_barStunDamage.Value	= FightingInfo.m_fPrevStunDamage * 0.01f;

			SetStunDamageState(STUN_DAMAGE_STATE.Idle);
		}
	}
	
	void UpdateStunDamageFull()
	{
		InGameProc	proc	= Singleton<InGameProc>.Instance;
		// A line break during the full-gauge phases drops the gauge back to Idle.
		if (proc.m_eFishingState == FISHING_STATE.LineBreaking)
		{
			SetStunDamageState(STUN_DAMAGE_STATE.Idle);
			return;
		}

		// initialize variables for unlock operation
		m_fAccumTime					= 0f;
		m_DragInfo.m_iCnt			= 0;
		m_DragInfo.m_fThreshold		= 1f;
		m_eInputDragState			= INPUT_DRAG_STATE.Begin;
	
		// prepare unlock operation
		m_barStunDamage.Value		= 1.0f;
		m_barStunDamageCover.Value	= 1.0f;
		
		m_barStunDamage.Hide(false);
		m_barStunDamageCover.Hide(false);

		// show 'StunDir' UI
		proc.ShowUI(MAIN_PANEL_CTRL.StunDir, true);
		proc.m_uiInGamePanel.SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIActive);
		
		SetStunDamageState(STUN_DAMAGE_STATE.WaitForUnlock);
	}
	
	void UpdateStunDamageWaitForUnlock()
	{
		InGameProc	proc	= Singleton<InGameProc>.Instance;
		if (proc.m_eFishingState == FISHING_STATE.LineBreaking)
		{
			SetStunDamageState(STUN_DAMAGE_STATE.Idle);
			return;
		}
		
		// On a successful swipe, extra health damage is added: rod base × rod stun option + reel
		// base × (reel stun option + booster bonus). For example, 100 × 0.1 + 80 × (0.05 + 0.05) =
		// 18.
		if (IsStunDamageUnlock())
		{
			m_fAccumTime			= 0f;
			m_fDelayTime			= 0f;

			// hide active gage & show active gage when they'll attack
			proc.ShowUI(MAIN_PANEL_CTRL.StunDir, false);

			proc.m_InGameLineEffect.PlayLineEffect(1.0f);

			// add stun option damage
			EquipAbilityInfo	sEquipAbility = EquipInfo.currentAbility;
			float fStunOptionDamage = 0f;
			fStunOptionDamage += sEquipAbility.BaseRodDamageNoUpgrade * sEquipAbility.RodOptionDamageStun;
			fStunOptionDamage += sEquipAbility.BaseReelDamageNoUpgrade * sEquipAbility.ReelOptionDamageStun;

			// 부스트 각성 옵션 적용
			fStunOptionDamage += sEquipAbility.BaseReelDamageNoUpgrade * sEquipAbility.BoosterStrunDamageBonus;

			FightingUtil.DecreaseHealth(fStunOptionDamage);
			if (D.L) Debug.LogError("fStunOptionDamage=" + fStunOptionDamage);

			// reset total angle
			proc.m_uiInGamePanel.ResetTotalAngle();
	
			// 임시로 다른 사운드로 준비
			int	iRand = Random.Range(0, 4);
			switch (iRand)
			{
			case 0:		proc.PlayEffectSound(INGAME_EFFECT_SOUND.Excellent01);		break;
			case 1:		proc.PlayEffectSound(INGAME_EFFECT_SOUND.Excellent02);		break;
			case 2:		proc.PlayEffectSound(INGAME_EFFECT_SOUND.Excellent03);		break;
			case 3:		proc.PlayEffectSound(INGAME_EFFECT_SOUND.Excellent04);		break;
			}
			proc.PlayEffectSound(INGAME_EFFECT_SOUND.Slash);

			SetStunDamageState(STUN_DAMAGE_STATE.Ignition);
		}

		// The bar and cover blink every 0.15 s while waiting, including on the frame the swipe
		// succeeds.
		m_fAccumTime += Time.deltaTime;
		if (m_fAccumTime > 0.15f)
		{
			m_fAccumTime = 0f;
			
			if (m_barStunDamage.IsHidden())
			{
				m_barStunDamage.Hide(false);
				m_barStunDamageCover.Hide(false);
			}
			else
			{
				m_barStunDamage.Hide(true);
				m_barStunDamageCover.Hide(true);
			}
		}
	}
	
	void UpdateStunDamageWaitForIgnition()
	{
		InGameProc	proc	= Singleton<InGameProc>.Instance;
		if (proc.m_eFishingState == FISHING_STATE.LineBreaking)
		{
			SetStunDamageState(STUN_DAMAGE_STATE.Idle);
			return;
		}

		m_fDelayTime += Time.deltaTime;

		// update stun gage until timeout(3 sec)
		if (m_fDelayTime > 3.0f)
		{
			SetStunDamageState(STUN_DAMAGE_STATE.Ignition);
			return;
		}

		m_fAccumTime += Time.deltaTime;
		
		if (m_fAccumTime > 0.15f)
		{
			m_fAccumTime = 0f;
			
			if (m_barStunDamage.IsHidden())
			{
				m_barStunDamage.Hide(false);
				m_barStunDamageCover.Hide(false);
			}
			else
			{
				m_barStunDamage.Hide(true);
				m_barStunDamageCover.Hide(true);
			}
		}
	}
	
	// effect of ignition
	void UpdateStunDamageIgnition()
	{
		// Lasts one frame: it shows the gauge and light, moves the fish to StunCycle, enters
		// Active and vibrates for 800 ms.
		m_fDelayTime	= 0f;
		m_fAccumTime	= 0f;
		
		m_barStunDamage.Hide(false);
		m_barStunDamageCover.Hide(false);
		
		m_spriteStunLight.Hide(false);

		InGameProc	proc	= Singleton<InGameProc>.Instance;
		proc.m_FishObject.SetFightingCycleState(FIGHTING_CYCLE_STATE.StunCycle);
		
		SetStunDamageState(STUN_DAMAGE_STATE.Active);
		
		// 스턴 게이지 차면 진동 들어감
		VibrationSingleton.Instance.Vibe(800L);
	}
	
	void UpdateStunDamageActive()
	{
		// 입력 잠금 상태일 때는 전력(=스턴) 데미지 값을 갱신하지 않는다.(씬 넘어갈 때와 관계 있음)
		if (InGameData.bInputLock == true) return;

		// decrease stun damage
		FightingInfo.m_fCurrStunDamage -= (Time.deltaTime * 50f);
		if (FightingInfo.m_fCurrStunDamage < 0f)
		{
			FightingInfo.m_fPrevStunDamage = FightingInfo.m_fCurrStunDamage	= 0f;

			Singleton<InGameProc>.Instance.m_FishObject.SetRandomFightingCycle();
			SetStunDamageState(STUN_DAMAGE_STATE.End);
		}
		
		// Still runs on the frame End was set, so the gauge ends drawn empty.
		UpdateStunDamage();
		
		// Only the cover blinks here; the bar stays visible.
		m_fAccumTime += Time.deltaTime;
		if (m_fAccumTime > 0.15f)
		{
			m_fAccumTime = 0f;
			
			if (m_barStunDamageCover.IsHidden())
			{
				m_barStunDamageCover.Hide(false);
			}
			else
			{
				m_barStunDamageCover.Hide(true);
			}
		}
	}
	
	void UpdateStunDamageEnd()
	{
		// Clears the stun visuals and flag, resets the reel UI and booster, and then waits in Idle
		// for the next fill.
		m_spriteStunIcon.Hide(true);
		m_spriteStunLight.Hide(true);
		
		m_barStunDamageCover.Hide(true);
		m_barStunDamageCover.Value = 0f;
		
		InGameInfo.m_bStunDamaged		= false;
		
		InGameProc	proc	= Singleton<InGameProc>.Instance;
		proc.m_InGameFishingInfo.SetLineDistEffect(LINE_DIST_EFFECT.End);
		
		// set animation of stun damage end
		proc.m_uiInGamePanel.SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIStunEnd);

		// 부스트 끄기
		proc.m_uiInGamePanel.ActiveReelBoostEffect(false);

		SetStunDamageState(STUN_DAMAGE_STATE.Idle);
	}
	
	void UpdateStunDamage()
	{
		// With a width of 200 and a value of 40, the bar is at 0.4 and the light x is -100 + 80 =
		// -20.
		m_barStunDamage.Value		= FightingInfo.m_fCurrStunDamage * 0.01f;
		m_barStunDamageCover.Value	= m_barStunDamage.Value;
		
		Vector3			vTemp		= m_vStunLightOrg;
		vTemp.x		= m_vStunLightOrg.x + (m_fStunGageWidth * m_barStunDamage.Value);
		m_tmStunLight.localPosition	= vTemp;
	}
	
	// check if there is an input to clear stun damage gage
	bool IsStunDamageUnlock()
	{
		// A pause resets the drag to Begin, so a swipe interrupted by a pause has to start over.
		if (InGameData.bInputLock == true) return false;
		if (InGameInfo.m_bGamePause == true)
		{
			m_eInputDragState = INPUT_DRAG_STATE.Begin;
			return false;
		}
		
		// The count wraps after 99, so written indices stay between 0 and 99.
		if (m_DragInfo.m_iCnt > 99)
		{
			m_DragInfo.m_iCnt = 0;
		}
		
		// check touch phase
		if (Input.touchCount < 1) return false;
		Touch	touch	= Input.GetTouch(0);
		
		switch (touch.phase)
		{
		// Touch started movement from last frame
		case TouchPhase.Began:
			m_DragInfo.m_vDragPos[m_DragInfo.m_iCnt++] = Input.GetTouch(0).position;
			if (UpdateInputDrag())
			{
				return true;
			}
			break;
		
		// Touch moving play
		case TouchPhase.Moved:
			m_DragInfo.m_vDragPos[m_DragInfo.m_iCnt++] = Input.GetTouch(0).position;
			if (UpdateInputDrag())
			{
				return true;
			}
			break;
		
		// Touch ended
		case TouchPhase.Ended:
			// After a completed unlock the drag state is Invalid, so later Ended touches are not
			// recorded.
			if (m_eInputDragState != INPUT_DRAG_STATE.Invalid)
			{
				m_DragInfo.m_vDragPos[m_DragInfo.m_iCnt++] = Input.GetTouch(0).position;
				if (UpdateInputDrag())
				{
					return true;
				}
			}
			break;
		}
		
		return false;
	}
	
	// update the state of drag operation
	bool UpdateInputDrag()
	{
		// Advances one step per recorded sample. It returns true only on the call that runs
		// EndDrag, which is the sample after DragJudge accepted.
		switch (m_eInputDragState)
		{
		case INPUT_DRAG_STATE.Begin:
			BeginDrag();
			break;
		
		case INPUT_DRAG_STATE.Dragging:
			Dragging();
			break;
		
		case INPUT_DRAG_STATE.Judge:
			DragJudge();
			break;
		
		case INPUT_DRAG_STATE.End:
			EndDrag();
			return true;
		}
		
		return false;
	}
	
	void BeginDrag()
	{
		// Uses the first two samples and clears the buffer whether or not they pass. Measured from
		// straight up, a move of (10, 20) is 26.6° and passes, while (30, 10) is 71.6° and fails.
		if (m_DragInfo.m_iCnt < 2)	return;
		
		m_DragInfo.m_iCnt = 0;
		Vector2			vDir = m_DragInfo.m_vDragPos[1] - m_DragInfo.m_vDragPos[0];
		if (vDir.y < m_DragInfo.m_fThreshold)	return;
		
		float			fAngle = Vector2.Angle(vDir, m_DragInfo.m_vWhichDir);
		if (fAngle > 45f)		return;

		m_DragInfo.m_vStartPos	= m_DragInfo.m_vDragPos[1];
		m_eInputDragState		= INPUT_DRAG_STATE.Dragging;
	}
	
	void Dragging()
	{
		// Waits until the latest sample is at least 3 pixels above the start point, then records
		// that sample as the end point.
		int	iIndex = m_DragInfo.m_iCnt - 1;
		float	fDragAmount	= m_DragInfo.m_vDragPos[iIndex].y - m_DragInfo.m_vStartPos.y;
		if (fDragAmount < 3.0f)	return;
		
		m_DragInfo.m_iCnt		= 0;
		m_DragInfo.m_vEndPos	= m_DragInfo.m_vDragPos[iIndex];
		m_eInputDragState		= INPUT_DRAG_STATE.Judge;
	}
	
	void DragJudge()
	{
		// The movement after the end point must stay within 45° of the swipe direction. If it does
		// not, the swipe restarts from Begin.
		int	iIndex = m_DragInfo.m_iCnt - 1;
		Vector2			vDir = m_DragInfo.m_vDragPos[iIndex] - m_DragInfo.m_vEndPos;
		float			fAngle = Vector2.Angle(vDir, m_DragInfo.m_vWhichDir);
		if (fAngle > 45f)
		{
			m_DragInfo.m_iCnt		= 0;
			m_eInputDragState	= INPUT_DRAG_STATE.Begin;
			return;
		}

		m_DragInfo.m_iCnt		= 0;
		m_eInputDragState	= INPUT_DRAG_STATE.End;
	}
	
	bool EndDrag()
	{
		// Marks the fish as stunned, plays the fire animation and 500 ms vibration, and sets the
		// drag to Invalid. A beginner pause on the fish and rod is also lifted.
		InGameInfo.m_bStunDamaged = true;
		
		InGameProc	proc	= Singleton<InGameProc>.Instance;

		// set animation of stun damage active
		proc.m_uiInGamePanel.SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIStunFire);

		// 어체버먼트
		AchievementInfo.UpdateAchievementStun();

		// 스턴 게이지 모두 쌓이고 난 후 타격 시 울리는 진동
		VibrationSingleton.Instance.Vibe(500L);

		m_eInputDragState	= INPUT_DRAG_STATE.Invalid;
		
		if (proc.m_FishObject.IsPauseForBeginner)
		{
			proc.m_FishObject.Resume();
			proc.m_RodObject.Resume();
			proc.m_FishObject.IsPauseForBeginner	= false;
		}

		return true;
	}

	void UpdateSparkleEffect()
	{
		// The sparkle grows at 5 per second up to 1.2, then shrinks at 1 per second to zero while
		// turning -360°/s. Starting from 0, that is about 0.24 s up and 1.2 s down, after which
		// the icon and sparkle hide.
		if (m_bSparkleEffect == false) return;
		
		if (m_bSparkleScaleUp)
		{
			UpdateSparkleScaleUp(1.2f, 5f);
		}
		else
		{
			UpdateSparkleScaleDown(1f);
		}
		UpdateSparkleRotate(-360f);
	}

	void UpdateSparkleScaleUp(float fScaleMax, float fScalePerSec)
	{
		Vector3	vScale = m_tmStunSprakle.localScale;
		vScale += Vector3.one * (Time.deltaTime * fScalePerSec);

		if (vScale.x > fScaleMax)
		{
			vScale = new Vector3(fScaleMax, fScaleMax, 1f);
			m_bSparkleScaleUp = false;
		}

		m_tmStunSprakle.localScale = vScale;
	}
	
	void UpdateSparkleScaleDown(float fScalePerSec)
	{
		Vector3	vScale = m_tmStunSprakle.localScale;
		vScale -= Vector3.one * (Time.deltaTime * fScalePerSec);

		if (vScale.x < 0f)
		{
			vScale = Vector3.zero;
			m_bSparkleEffect = false;
			m_bSparkleScaleUp = false;
			
			m_spriteStunIcon.Hide(true);
			m_spriteStunSparkle.Hide(true);
		}
			
		m_tmStunSprakle.localScale = vScale;
	}
	
	void UpdateSparkleRotate(float fRotPerSec)
	{
		m_tmStunSprakle.Rotate(0f, 0f, Time.deltaTime * fRotPerSec);
	}


	/// <summary>
	/// Stamina used up in the fight, 0 (full) to 1 (spent): the bar shrinks as the value grows.
	/// </summary>
	public void SetStaminaValue(float fValue)
	{
		if (m_spriteStaminaBar == null)
			return;
		// A value of 0.25 crops the bar to 0.75. Values outside 0 to 1 are clamped, and a missing
		// sprite is ignored.
		UnityUtil.CropImage(m_spriteStaminaBar, CropAnchor.Left, CropAnchor.Center, 1f - Mathf.Clamp01(fValue), 1f);
	}

	public void ShowStaminaInfoBar()
	{
		if (m_panelStaminaInfo != null)
			m_panelStaminaInfo.BringIn();
	}

	/// <summary>
	/// The tutorial sets the stun gauge outright instead of adding to it.
	/// </summary>
	public void SetTutStunDamage(float fDamage)
	{
		// Negative input is stored as 0.
		FightingInfo.m_fCurrStunDamage = Mathf.Max(0f, fDamage);
	}
}
