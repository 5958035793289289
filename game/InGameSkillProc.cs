/*
 * Runs the skill practice scene as a scene procedure. Enter builds a table of loading delegates
 * indexed by SKILL_LOADING_STATE, and Execute calls the delegate for m_eLoadingState once per
 * frame. Each loading step sets the next state itself, and asynchronous steps park in LoadWaiting
 * until their callback moves them on, so the assignments decide the real order rather than the
 * enum. Once PostLoadComplete is reached, every frame updates SkillManager and then runs this
 * class's code for casting, hooking, braking and fighting. The public helpers (line break, post
 * effects, sounds, UI) are shared with the skill state classes, and Exit destroys the spawned
 * scene objects.
 */
using UnityEngine;

/// <summary>
/// Scene procedure of the skill practice scene, beside InGameProc. Enter registers one loading
/// step per SKILL_LOADING_STATE and Execute runs the current step each frame until
/// PostLoadComplete; after that each frame drives the SkillManager state machine and the phases
/// that have no state class of their own (casting, hooking, braking, fighting).
/// </summary>
public sealed class InGameSkillProc : FSMState<SceneProcedure>
{
	/// <summary>
	/// Static access through the shared Singleton; SafeStopAllEffectSound goes through the same
	/// instance.
	/// </summary>
	public static InGameSkillProc Instance
	{
		get { return Singleton<InGameSkillProc>.Instance; }
	}

	public SkillRodObject m_RodObject;
	public SkillLureObject m_LureObject;
	/// <summary>
	/// Nothing in this class assigns it. UpdateCasting holds off hooking while it is null, and Exit
	/// destroys it.
	/// </summary>
	public GameObject m_objFish;
	public SkillFishObject m_FishObject;
	public SkillLineObject m_FishLineObject;

	public GameObject m_objJumpParticle;
	public ParticleSystem m_JumpParticleSys;
	public GameObject m_objSplashParticle;
	public ParticleSystem m_SplashParticleSys;
	public GameObject m_objLineParticle;
	public ParticleSystem m_LineParticleSys;
	public GameObject m_objFightingParticle;
	public ParticleSystem m_FightingParticleSys;

	public SkillMainCamObject m_MainCamObject;
	public InGameSkillPanel m_uiInGamePanel;
	public InGameSkillTension m_InGameTension;
	public InGameTensionWarning m_InGameTensionWarning;
	public InGameFishingInfoV2 m_InGameFishingInfo;
	public InGameMiscUI2 m_InGameMiscUI;
	public InGameLineEffect m_InGameLineEffect;
	public CountingObject m_CountingObject;
	public FightingMessage m_FightingMessage;
	public LineWaveObject m_LineWaveObject;
	public TwinkleObject m_TwinkleObject;
	public LensEffectObject m_LensEffectObject;
	public SoundObject m_SoundObject;

	/// <summary>
	/// Reads the static SkillManager.eSkillState. ChangeSkillState's default branch writes that
	/// static directly, so casting, hooking, braking and fighting change it without
	/// SkillManager.ChangeState.
	/// </summary>
	public SKILL_STATE m_eSkillState
	{
		get { return SkillManager.eSkillState; }
	}

	public bool IsLoadComplete
	{
		// Turns true only when the mission-data response arrives. Only Enter moves the loading
		// state back to the start.
		get { return m_eLoadingState == SKILL_LOADING_STATE.PostLoadComplete; }
	}

	private SKILL_LOADING_STATE m_eLoadingState;
	/// <summary>
	/// Indexed by SKILL_LOADING_STATE. Every value that m_eLoadingState can take needs an entry,
	/// because Execute invokes the slot without a null check.
	/// </summary>
	private SkillLoadingFunc[] m_delLoadingFunc;

	private GameObject m_objRod;
	private GameObject m_objReel;
	private SkillReelObject m_ReelObject;
	private GameObject m_objLure;
	private GameObject m_objMap;
	private GameObject m_objBoat;
	private SecondCamObject m_2ndCamObject;
	private OrthoCamObject m_OrthoCamObject;
	private InGameWhiteOut m_InGameWhiteOut;

	private bool m_bLoadSound;
	private bool m_bLoadMap;
	/// <summary>
	/// Seconds the rod has been waiting during casting. It is cleared whenever the casting
	/// conditions fail and on every state change through the default branch.
	/// </summary>
	private float m_fWaitingTime;

	public InGameSkillProc()
	{
		DebugUtil.Log("InGameSkillProc Constructor");
	}

	public override void Enter(SceneProcedure SceneProc)
	{
		// Re-entering the procedure restarts the whole load from the sound step.
		m_eLoadingState = SKILL_LOADING_STATE.LoadSound;
		m_delLoadingFunc = new SkillLoadingFunc[(int)SKILL_LOADING_STATE.Max];
		m_delLoadingFunc[(int)SKILL_LOADING_STATE.LoadSound] = LoadingSound;
		m_delLoadingFunc[(int)SKILL_LOADING_STATE.LoadMap] = LoadingMap;
		// Parking state: asynchronous steps wait here for their callback.
		m_delLoadingFunc[(int)SKILL_LOADING_STATE.LoadWaiting] = delegate () { };
		m_delLoadingFunc[(int)SKILL_LOADING_STATE.LoadRod] = LoadingRod;
		m_delLoadingFunc[(int)SKILL_LOADING_STATE.LoadReel] = LoadingReel;
		m_delLoadingFunc[(int)SKILL_LOADING_STATE.LoadLure] = LoadingLure;
		m_delLoadingFunc[(int)SKILL_LOADING_STATE.LoadEffect] = LoadingEffect;
		m_delLoadingFunc[(int)SKILL_LOADING_STATE.LoadLine] = LoadingLine;
		m_delLoadingFunc[(int)SKILL_LOADING_STATE.LoadFishReq] = LoadingFishReq;
		m_delLoadingFunc[(int)SKILL_LOADING_STATE.LoadFishWaiting] = delegate () { };
		m_delLoadingFunc[(int)SKILL_LOADING_STATE.LoadEtc] = LoadingEtc;
		m_delLoadingFunc[(int)SKILL_LOADING_STATE.LoadMissionData] = LoadingMissionData;
		m_delLoadingFunc[(int)SKILL_LOADING_STATE.PostLoadComplete] = PostLoadingComplete;

		// Clearing both flags makes LoadingMap issue its request again and makes
		// LoadingMissionData wait for a fresh sound callback.
		m_bLoadSound = false;
		m_bLoadMap = false;

		// Restores normal speed and clears the pause, so the scene runs whatever the previous
		// scene left behind.
		Time.timeScale = 1.0f;
		InGameInfo.m_bGamePause = false;
		EquipInfo.ResetAbilityForSkill();
		EquipUtil.SetEquipInfo();

		// The UI lookups must come before the first Execute, because LoadingReel's callback and
		// the phase code call into m_uiInGamePanel.
		InitUI();
		Singleton<SkillManager>.Instance.Init();
	}

	public override void Execute(SceneProcedure SceneProc)
	{
		// At most one loading step runs per frame; a state set by a step or a callback is acted on
		// in the next Execute.
		m_delLoadingFunc[(int)m_eLoadingState]();
	}

	public override void Exit(SceneProcedure SceneProc)
	{
		DebugUtil.Log("InGameSkillProc Exit");

		// Turning DOF and ripple off goes through ActivePostEffect, which puts the cameras back on
		// skybox clearing once no post effect is left on.
		ActiveDOF(false);
		ActiveWaterRipple(false, null);

		Object.Destroy(m_objJumpParticle);
		Object.Destroy(m_objSplashParticle);
		Object.Destroy(m_objLineParticle);
		Object.Destroy(m_objFightingParticle);
		Object.Destroy(m_objFish);
		Object.Destroy(m_objLure);
		Object.Destroy(m_objReel);
		Object.Destroy(m_objRod);
		Object.Destroy(m_objBoat);
		Object.Destroy(m_objMap);
	}

	#region Loading.
	private void InitUI()
	{
		// Each tagged object must exist in the loaded scene. Otherwise there is nothing to call
		// GetComponent on and Enter fails.
		m_uiInGamePanel = GameObject.FindWithTag("InGamePanelCtrl").GetComponent<InGameSkillPanel>();
		m_InGameWhiteOut = GameObject.FindWithTag("WhiteOutObject").GetComponent<InGameWhiteOut>();
		m_InGameLineEffect = GameObject.FindWithTag("LineEffectObject").GetComponent<InGameLineEffect>();
		m_InGameTensionWarning = GameObject.FindWithTag("TensionWarningObject").GetComponent<InGameTensionWarning>();
		m_CountingObject = GameObject.FindWithTag("CountingObject").GetComponent<CountingObject>();
		m_LensEffectObject = GameObject.FindWithTag("LensEffectObject").GetComponent<LensEffectObject>();
		// Both components are initialised right after lookup, before any loading step runs.
		m_InGameMiscUI = Object.FindObjectOfType<InGameMiscUI2>();
		m_InGameMiscUI.Init();
		m_InGameTension = Object.FindObjectOfType<InGameSkillTension>();
		m_InGameTension.Init();
	}

	private void LoadingSound()
	{
		// The sound loads alongside the rest: the state moves on to LoadMap at once, and only
		// LoadingMissionData waits for m_bLoadSound.
		GameObject obj = new GameObject("SoundDummyObject");
		UnityUtil.SetTag(obj.transform, obj.name, "Sound");
		m_SoundObject = obj.AddComponent<SoundObject>();
		m_SoundObject.Init(SCENE_PROC.InGameSkill, (bool bResult) =>
		{
			// The flag is set whatever bResult says, so a failed sound load still lets loading
			// finish.
			m_SoundObject.PlayAmbientSound();
			m_bLoadSound = true;
		});

		// The cameras are cached here, in the first step. LoadingLine reads the line component
		// from the second camera, and the post-effect methods need the ortho and second cameras.
		m_MainCamObject = Camera.main.GetComponent<SkillMainCamObject>();
		m_MainCamObject.SetCamState(MAIN_CAM_STATE.Idle);
		m_2ndCamObject = GameObject.FindWithTag("SecondCamera").GetComponent<SecondCamObject>();
		m_OrthoCamObject = GameObject.FindWithTag("OrthoCamera").GetComponent<OrthoCamObject>();

		m_eLoadingState = SKILL_LOADING_STATE.LoadMap;
	}

	/// <summary>
	/// Practice takes place on the current map, from the boat of its location.
	/// </summary>
	private void LoadingMap()
	{
		// One-shot guard, so the map request is issued only once per Enter.
		if (m_bLoadMap)
			return;
		m_bLoadMap = true;

		// The map and then the boat load in nested callbacks. LoadRod is set only after the boat
		// exists, which LoadingFishReq depends on.
		MapLoader.LoadMap(MapInfo.currentMap.m_strFileName, delegate (MapLoaderResult result)
		{
			m_objMap = Object.Instantiate(result.goMap);
			m_objMap.transform.localPosition = Vector3.zero;

			MapLoader.LoadBoat(MapInfo.currentMap.m_strFileName, delegate (MapLoaderResult boat)
			{
				m_objBoat = Object.Instantiate(boat.goBoat);
				m_objBoat.AddComponent<BoatObject>();
				m_eLoadingState = SKILL_LOADING_STATE.LoadRod;
			});
		});
		// Execute now idles until the boat callback sets LoadRod.
		m_eLoadingState = SKILL_LOADING_STATE.LoadWaiting;
	}

	private void LoadingRod()
	{
		// Default model names are used when nothing is equipped.
		string strRod = EquipInfo.currentRod == null ? "Ro_0000_01" : EquipInfo.currentRod.m_strModel;
		// As in the fishing scene, the rod model ends with the reel's direction character.
		string strReel = EquipInfo.currentReel == null ? "Re_0000_01" : EquipInfo.currentReel.m_strReelModel;
		// Replaces the rod model's last character with the reel model's last character. For
		// example, "Ro_0000_01" with a reel model ending in "2" becomes "Ro_0000_02".
		strRod = UnityUtil.SafeSubstring(strRod, 0, strRod.Length - 1) + UnityUtil.SafeSubstring(strReel, strReel.Length - 1, 1);
		Quaternion qRot = Quaternion.identity;
		qRot.eulerAngles = TackleData.vRodInitRot;

		ItemLoader.LoadItem(null, strRod, delegate (ItemLoadResult result)
		{
			// On a failed load the error is logged and loading still advances to the reel, leaving
			// m_objRod and m_RodObject unset.
			if (result.go)
			{
				m_objRod = result.go;
				m_objRod.transform.position = TackleData.vRodInitPos;
				m_objRod.transform.rotation = qRot;
				m_RodObject = m_objRod.AddComponent<SkillRodObject>();
				m_RodObject.Init();
			}
			else
			{
				DebugUtil.LogError("ItemLoader.LoadItem fail id=", strRod);
			}
			m_eLoadingState = SKILL_LOADING_STATE.LoadReel;
		}, ItemLoader.ModelType.Rod);
		m_eLoadingState = SKILL_LOADING_STATE.LoadWaiting;
	}

	private void LoadingReel()
	{
		string strReel = EquipInfo.currentReel == null ? "Re_0000_01" : EquipInfo.currentReel.m_strReelModel;
		ItemLoader.LoadItem(null, strReel, delegate (ItemLoadResult result)
		{
			if (result.go)
			{
				m_objReel = result.go;
				m_ReelObject = m_objReel.AddComponent<SkillReelObject>();
				m_ReelObject.Init();
			}
			else
			{
				DebugUtil.LogError("ItemLoader.LoadItem fail: id=", strReel);
			}
			// The reel button is loaded by item ID, not model name, and even when the reel model
			// failed to load.
			m_uiInGamePanel.LoadReelButton(EquipInfo.currentReel == null ? "Ro_0001_01" : EquipInfo.currentReel.m_strID);
			m_eLoadingState = SKILL_LOADING_STATE.LoadLure;
		}, ItemLoader.ModelType.Reel);
		m_eLoadingState = SKILL_LOADING_STATE.LoadWaiting;
	}

	private void LoadingLure()
	{
		string strLure = EquipInfo.currentLure == null ? "Ba_0000_01" : EquipInfo.currentLure.m_strModel;
		ItemLoader.LoadItem(null, strLure, delegate (ItemLoadResult result)
		{
			if (result.go)
			{
				m_objLure = result.go;
				m_LureObject = m_objLure.AddComponent<SkillLureObject>();
				m_LureObject.Init();
			}
			else
			{
				DebugUtil.LogError("ItemLoader.LoadItem fail: id=", strLure);
			}
			m_eLoadingState = SKILL_LOADING_STATE.LoadEffect;
		}, ItemLoader.ModelType.Lure);
		m_eLoadingState = SKILL_LOADING_STATE.LoadWaiting;
	}

	private void LoadingEffect()
	{
		// Particle prefabs come from Resources and are instantiated once per Enter; Exit destroys
		// them.
		m_objJumpParticle = Object.Instantiate(Resources.Load("Effect/Prefabs/feb_efj001")) as GameObject;
		m_JumpParticleSys = m_objJumpParticle.GetComponent<ParticleSystem>();

		// One prefab serves both the splash and the fighting particles.
		Object objParticle = Resources.Load("Effect/Prefabs/feb_efs001");
		m_objSplashParticle = Object.Instantiate(objParticle) as GameObject;
		m_SplashParticleSys = m_objSplashParticle.GetComponent<ParticleSystem>();
		m_objFightingParticle = Object.Instantiate(objParticle) as GameObject;
		m_FightingParticleSys = m_objFightingParticle.GetComponent<ParticleSystem>();

		m_objLineParticle = Object.Instantiate(Resources.Load("Effect/Prefabs/feb_efl001")) as GameObject;
		m_LineParticleSys = m_objLineParticle.GetComponent<ParticleSystem>();

		// These three come ready-made from the SkillSceneManager scene object rather than being
		// loaded.
		m_TwinkleObject = SkillSceneManager.Instance.m_objTwinkle;
		m_TwinkleObject.Init();
		m_LineWaveObject = SkillSceneManager.Instance.m_objLineWave;
		m_LineWaveObject.Init();
		m_InGameFishingInfo = SkillSceneManager.Instance.m_InGameFishingInfo;

		m_eLoadingState = SKILL_LOADING_STATE.LoadLine;
	}

	private void LoadingLine()
	{
		// Needs the rod's guide and the lure's transform, so the rod and lure steps must complete
		// before this one.
		m_FishLineObject = m_2ndCamObject.GetComponent<SkillLineObject>();
		m_FishLineObject.Init(m_RodObject.GetGuide(), m_LureObject.GetTransform());
		m_eLoadingState = SKILL_LOADING_STATE.LoadFishReq;
	}

	/// <summary>
	/// The fish controller sits on the boat; SkillReadyState loads a practice fish for it.
	/// </summary>
	private void LoadingFishReq()
	{
		// Uses the boat instantiated in LoadingMap's callback.
		m_FishObject = m_objBoat.AddComponent<SkillFishObject>();
		m_eLoadingState = SKILL_LOADING_STATE.LoadEtc;
	}

	private void LoadingEtc()
	{
		m_FightingMessage = GameObject.FindWithTag("FightingMessage").GetComponent<FightingMessage>();
		m_eLoadingState = SKILL_LOADING_STATE.LoadMissionData;
	}

	private void LoadingMissionData()
	{
		// Waits for the sound callback, then for the practices' records and design table (SkillInfo).
		if (m_bLoadSound == false)
			return;
		// Parks before sending, so the request goes out once rather than every frame.
		m_eLoadingState = SKILL_LOADING_STATE.LoadWaiting;
		PhpManager.Instance.SendRequest(new FishingReqSkillPractice(), delegate(FishingResSkillPractice res)
		{
			// The response itself is not read here. Reaching PostLoadComplete makes IsLoadComplete
			// true, and then assets left over from loading are released.
			m_eLoadingState = SKILL_LOADING_STATE.PostLoadComplete;
			Resources.UnloadUnusedAssets();
		});
	}

	private void PostLoadingComplete()
	{
		// SkillManager updates first, so the switch sees any state change a state class made this
		// frame.
		Singleton<SkillManager>.Instance.Update();

		switch (m_eSkillState)
		{
			case SKILL_STATE.Casting: UpdateCasting(); break;
			// Hooking lasts a single frame: EnterHooking ran when it was set, and the next frame
			// moves straight to Braking.
			case SKILL_STATE.Hooking: ChangeSkillState(SKILL_STATE.Braking); break;
			// Braking and Fighting share the same reeling logic.
			case SKILL_STATE.Braking:
			case SKILL_STATE.Fighting: UpdateFighting(); break;
		}
	}
	#endregion

	#region Phases without a state class.
	/// <summary>
	/// The practice fish always bites: once the rod has settled after the cast and the fish is
	/// loaded, it hooks after the first waiting time.
	/// </summary>
	private void UpdateCasting()
	{
		// The timer restarts from zero whenever the rod leaves Waiting or no fish is loaded.
		if (m_RodObject.GetRodState() != ROD_STATE.Waiting || m_objFish == null)
		{
			m_fWaitingTime = 0f;
			return;
		}

		m_fWaitingTime += Time.deltaTime;
		// For example, if the first entry is 2, the hook comes about 120 frames after the rod
		// settles at 60 fps.
		if (m_fWaitingTime >= WaitingProcData.fNormalWaitingTime[0])
			ChangeSkillState(SKILL_STATE.Hooking);
	}

	/// <summary>
	/// Runs once, from ChangeSkillState, and puts the fish, line, rod, lure, camera and UI into the
	/// hooked setup with tension starting at 0.
	/// </summary>
	private void EnterHooking()
	{
		EquipInfo.ResetAbility();
		m_FishObject.SetFishState(FISH_STATE.BiteLure);
		m_FishLineObject.EmitParticle(true);
		m_FishLineObject.SetLineState(LINE_STATE.CurveToStraight);
		m_RodObject.SetRodState(ROD_STATE.Hooking);
		m_LureObject.SetLureState(LURE_STATE.StopAnimate);
		m_MainCamObject.SetCamState(MAIN_CAM_STATE.FishChase);
		m_LineWaveObject.StopLineWaveParticle();
		PlayEffectSound(INGAME_EFFECT_SOUND.Hooking);

		m_InGameFishingInfo.SetFishingInfoState(FISHING_INFO_STATE.BringIn);
		m_InGameTension.SetTension(0f);
		m_uiInGamePanel.SetReelUIAniState(REEL_UI_ANI_STATE.ReelUIHooking);
		SetTensionPanelState(TENSION_PANEL_STATE.BringIn);
		FightingUtil.SetEquipVsTargetFish();
	}

	/// <summary>
	/// Reeling against the fish: health, tension and distance follow the reel, and the line breaks
	/// once over-tension lasts past the limit.
	/// </summary>
	private void UpdateFighting()
	{
		// Health drops only while the reel angle is positive. Tension and distance update for any
		// angle, including zero or negative.
		float fReelAngle = GetReelRotAngle();
		// Whole turns held weigh the distance reeled in, from 3 turns on (as in the fishing's fight).
		float fRotAngWeight = Mathf.Max(1f, Mathf.Floor(m_uiInGamePanel.GetReelTotRotAngle() * MathUtil.m_fInv360) * 0.5f);
		if (fReelAngle > 0f)
			FightingUtil.UpdateHealth(fReelAngle);
		FightingUtil.UpdateTension(fReelAngle);
		FightingUtil.UpdateFishDistance(fReelAngle, fRotAngWeight);
		m_InGameTension.SetTension(EquipInfo.m_fCurrTensionRatio);

		// The tired fish stops its runs and jumps and is drawn in.
		if (TargetFishInfo.m_fCurrHP <= 0.001f && TargetFishInfo.m_eCycleState != FIGHTING_CYCLE_STATE.GroggyCycle)
		{
			m_FishObject.StopFishJump();
			m_FishObject.SetFightingCycleState(FIGHTING_CYCLE_STATE.GroggyCycle);
		}

		// Goes through SkillManager.ChangeState into SkillLineBreakingState.
		if (EquipInfo.m_fOverTensionTime > InGameData.fLineBreakTime)
			ChangeSkillState(SKILL_STATE.LineBreaking);
	}
	#endregion

	/// <summary>
	/// States that have their own class are entered through SkillManager.ChangeState with their
	/// singletons. Any other value is written straight into the static state and handled by
	/// PostLoadingComplete.
	/// </summary>
	public void ChangeSkillState(SKILL_STATE eState)
	{
		SkillManager manager = Singleton<SkillManager>.Instance;
		switch (eState)
		{
			case SKILL_STATE.Init: manager.ChangeState(Singleton<SkillInitState>.Instance); break;
			case SKILL_STATE.Ready: manager.ChangeState(Singleton<SkillReadyState>.Instance); break;
			case SKILL_STATE.Landing: manager.ChangeState(Singleton<SkillLandingState>.Instance); break;
			case SKILL_STATE.Reward: manager.ChangeState(Singleton<SkillRewardState>.Instance); break;
			case SKILL_STATE.LineBreaking: manager.ChangeState(Singleton<SkillLineBreakingState>.Instance); break;
			case SKILL_STATE.LooseTension: manager.ChangeState(Singleton<SkillLooseTensionState>.Instance); break;
			case SKILL_STATE.Select: manager.ChangeState(Singleton<SkillSelectState>.Instance); break;
			default:
				// Casting, hooking, braking and fighting run in PostLoadingComplete.
				SkillManager.eSkillState = eState;
				m_fWaitingTime = 0f;
				if (eState == SKILL_STATE.Hooking)
					EnterHooking();
				// The free style practice is timed from the fight's start (and on from its total after a pause).
				if (eState == SKILL_STATE.Fighting && SkillInfo.GetCurrSkillType() == SKILL_TYPE.Shaking)
					SkillInfo.StartFreeStylePractice();
				break;
		}
	}

	#region Utilities.
	/// <summary>
	/// Differs from LooseTension only in the 500 ms vibration instead of Handheld.Vibrate and in
	/// the water-drop ripple. Both zero the tension ratio and put the rod, fish and line into the
	/// breaking state.
	/// </summary>
	public void LineBreaking()
	{
		if (OptionInfo.bDeviceVib)
			VibrationSingleton.Instance.Vibe(500);

		EquipInfo.m_fCurrTensionRatio = 0.0f;
		m_RodObject.SetRodState(ROD_STATE.LineBreaking);
		m_FishObject.SetFishState(FISH_STATE.LineBreaking);
		m_FishLineObject.SetLineState(LINE_STATE.LineBreaking);
		m_TwinkleObject.DisableTwinkleEffectAll();
		m_uiInGamePanel.Reset();

		ActiveWaterRipple(true, "LineBreakWaterDrop");
		StopEffectSound(INGAME_EFFECT_SOUND.Reeling);
		StopEffectSound(INGAME_EFFECT_SOUND.ReelReleasing);
		PlayEffectSound(INGAME_EFFECT_SOUND.LineSnapped);
		PlayEffectSound(INGAME_EFFECT_SOUND.FightingFailBG);
	}

	public void LooseTension()
	{
		if (OptionInfo.bDeviceVib)
			Handheld.Vibrate();

		EquipInfo.m_fCurrTensionRatio = 0.0f;
		m_RodObject.SetRodState(ROD_STATE.LineBreaking);
		m_FishObject.SetFishState(FISH_STATE.LineBreaking);
		m_FishLineObject.SetLineState(LINE_STATE.LineBreaking);
		m_TwinkleObject.DisableTwinkleEffectAll();
		m_uiInGamePanel.Reset();

		StopEffectSound(INGAME_EFFECT_SOUND.Reeling);
		StopEffectSound(INGAME_EFFECT_SOUND.ReelReleasing);
		PlayEffectSound(INGAME_EFFECT_SOUND.LineSnapped);
		PlayEffectSound(INGAME_EFFECT_SOUND.FightingFailBG);
	}

	/// <summary>
	/// Hides every fight display: direction arrows, tension panel and warning, fishing info.
	/// </summary>
	public void HidePanelUIAll()
	{
		ShowUI(MAIN_PANEL_CTRL.StunDir, false);
		ShowUI(MAIN_PANEL_CTRL.LeftDir, false);
		ShowUI(MAIN_PANEL_CTRL.RightDir, false);
		SetTensionPanelState(TENSION_PANEL_STATE.Dismiss);
		SetTensionWarnState(TENSION_WARNING_STATE.Dismiss);
		m_InGameFishingInfo.SetFishingInfoState(FISHING_INFO_STATE.Dismiss);
	}

	/// <summary>
	/// The practice scene has no big-fish set: the boat stays shown.
	/// </summary>
	public void HideBigFishEnv()
	{
		if (m_objBoat)
			m_objBoat.SetActive(true);
	}

	public void ActiveEquipment(bool bActive)
	{
		// Each object is checked first, so this works before loading has finished or after an item
		// failed to load.
		if (m_objLure) m_objLure.SetActive(bActive);
		if (m_objReel) m_objReel.SetActive(bActive);
		if (m_objRod) m_objRod.SetActive(bActive);
		if (m_FishLineObject)
		{
			m_FishLineObject.RenderLine(bActive);
			m_FishLineObject.RenderGuideLine(bActive);
		}
	}

	public void ShowUI(MAIN_PANEL_CTRL eCtrl, bool bShow)
	{
		m_uiInGamePanel.Show(eCtrl, bShow);
	}

	public float GetReelRotAngle()
	{
		return m_uiInGamePanel.GetReelRotAngle();
	}

	public void ResetReelButtonUI()
	{
		m_uiInGamePanel.ResetReelButtonPosition();
	}

	public void SetTensionPanelState(TENSION_PANEL_STATE eState)
	{
		m_InGameTension.SetTensionPanelState(eState);
	}

	public void SetTensionWarnState(TENSION_WARNING_STATE eState)
	{
		m_InGameTensionWarning.SetTensionWarningState(eState);
	}

	public void SetWhiteOutState(WHITE_OUT_STATE eState)
	{
		m_InGameWhiteOut.SetWhiteOutState(eState);
	}

	public void SendFightingMessage(FIGHTING_MSG eMsg)
	{
		m_FightingMessage.ShowFightingMessage(eMsg);
	}

	public void PlayAmbientSound()
	{
		m_SoundObject.PlayAmbientSound();
	}

	public void StopFightingSound()
	{
		m_SoundObject.StopFightingSound();
	}

	public void PlayEffectSound(INGAME_EFFECT_SOUND eSound)
	{
		// The sound object is created in the first loading step; calls made before it exists are
		// ignored.
		if (m_SoundObject != null)
			m_SoundObject.PlayEffectSound(eSound);
	}

	public void StopEffectSound(INGAME_EFFECT_SOUND eSound)
	{
		if (m_SoundObject != null)
			m_SoundObject.StopEffectSound(eSound);
	}

	public static void SafeStopAllEffectSound()
	{
		// Returns quietly when no procedure instance or no sound object exists.
		InGameSkillProc proc = Singleton<InGameSkillProc>.Instance;
		if (proc == null || proc.m_SoundObject == null)
			return;
		// Same range as InGameProc.SafeStopAllEffectSound.
		for (int i = 0; i < 54; ++i)
			proc.StopEffectSound((INGAME_EFFECT_SOUND)i);
	}

	public void ActiveDOF(bool bActive)
	{
		// DOF stays off unless the screen-effect option is on.
		PostEffectType.bDOF = OptionInfo.bScreenEffect && bActive;
		ActivePostEffect();
	}

	public bool ActiveWaterRipple(bool bActive, string strBumpTexName)
	{
		// Ripple is forced off when screen effects are disabled. The return value is the ortho
		// camera's result, not the requested flag.
		if (OptionInfo.bScreenEffect == false)
			bActive = false;
		bool bRetValue = m_OrthoCamObject.EnableWaterRipple(bActive, strBumpTexName);
		PostEffectType.bWaterRipple = bActive;
		ActivePostEffect();
		return bRetValue;
	}

	public void ActiveMotionBlur(bool bActive)
	{
		if (OptionInfo.bScreenEffect == false)
			bActive = false;
		m_OrthoCamObject.EnableMotionBlur(bActive);
		PostEffectType.bMotionBlur = bActive;
		ActivePostEffect();
	}

	/// <summary>
	/// As in InGameProc: the cameras render through textures while any post effect is on.
	/// </summary>
	private void ActivePostEffect()
	{
		// Low-performance devices and the disabled option clear all three flags, overriding
		// whatever the callers asked for.
		if (OptionInfo.bScreenEffect == false || UserInfo.LowPerformanceDevice)
			PostEffectType.bMotionBlur = PostEffectType.bWaterRipple = PostEffectType.bDOF = false;

		bool bEnable = PostEffectType.bDOF || PostEffectType.bWaterRipple || PostEffectType.bMotionBlur;
		// The camera setup changes only when the combined flag flips. For example, enabling DOF
		// while ripple is already on returns here.
		if (bEnable == PostEffectType.bEnable)
			return;

		PostEffectType.bEnable = bEnable;
		// Depth clearing is used while rendering through textures, and skybox clearing otherwise.
		CameraClearFlags flag = bEnable ? CameraClearFlags.Depth : CameraClearFlags.Skybox;
		m_OrthoCamObject.EnableOrthoCamera(bEnable);
		m_OrthoCamObject.SetClearFlag(flag);
		m_2ndCamObject.SetClearFlag(flag);
		m_2ndCamObject.ActiveRenderTexture(bEnable);
		m_MainCamObject.ActiveRenderTexture(bEnable);
	}
	#endregion
}
