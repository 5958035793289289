/*
 * Runs the in-game fishing scene as one state of the scene procedure. Enter sets up the UI and a
 * table of loading handlers. Each Execute call runs the handler for the current loading state;
 * once loading reaches PostLoadComplete, each call updates the FishingManager state machine
 * instead. A loading step moves on either at once or from the callback of an asynchronous map,
 * water, model, sound or server request, and an empty handler fills in while that callback is
 * pending. After loading, the fishing states reach this object through Instance for models,
 * effects, sounds, UI and post-effects, and Exit tears down what loading built.
 */
using UnityEngine;
// The procedure is no MonoBehaviour; Destroy and Instantiate are Object's.
using static UnityEngine.Object;

public sealed class InGameProc : FSMState<SceneProcedure>
{	// class
	#region Declaration Public.
	// The states reach the procedure as InGameProc.Instance as well as through Singleton.
	public static InGameProc Instance { get { return Singleton<InGameProc>.Instance; } }

	// Field
	public GameObject m_objRod; // 낚시대
	/// <summary>
	/// Component added to the rod model by LoadRod. m_objRod holds the model itself, which is
	/// destroyed and replaced on each successful reload.
	/// </summary>
	public RodObject m_RodObject;

	public GameObject m_objReel; // 릴
	/// <summary>
	/// Added to each newly loaded reel model by LoadReel. A failed load keeps the previous reel and
	/// its component.
	/// </summary>
	public ReelObject m_ReelObject;

	public GameObject m_objLure; // 루어
	/// <summary>
	/// LoadLure replaces this on each successful load. LoadFishLine and LoadFishComplete read its
	/// transform, so they need a lure loaded first.
	/// </summary>
	public LureObject m_LureObject;

	public GameObject m_objFish; // 물고기
	/// <summary>
	/// Starts as a FishObject added to the boat in LoadingFishReq. For fish of length 5.0 or more,
	/// LoadFishComplete replaces it with a BigFishObject on the fish model.
	/// </summary>
	public FishObject m_FishObject;

	public GameObject m_objFishLine; // 낚시줄
	/// <summary>
	/// Taken from the second camera in LoadFishLine, so it is null until the LoadLine step. For
	/// that reason LoadLure only touches it once loading is complete.
	/// </summary>
	public FishLineObject m_FishLineObject;

	public GameObject m_objCastPoint; // 캐스팅 최대 위치
	public CastPointObject m_CastPointObject;

	public GameObject m_objJumpParticle; // 점프 할때 사용하는 파티클
	public ParticleSystem m_JumpParticleSys;

	public GameObject m_objSplashParticle; // 스플래쉬 파티클 (줄)
	/// <summary>
	/// The splash and fighting particles are two separate instances made from the same loaded
	/// prefab in LoadEffect.
	/// </summary>
	public ParticleSystem m_SplashParticleSys;

	public GameObject m_objSplashParticleGof; // 스플래쉬 파티클 (구피)
	public ParticleSystem m_SplashParticleSysGof;

	public GameObject m_objLineParticle; // 라인 나갔을 시 아래 있는 파티클
	public ParticleSystem m_LineParticleSys;

	public GameObject m_objFightingParticle; // 파이팅 시 떠오르는 파티클
	public ParticleSystem m_FightingParticleSys;

	public GameObject m_objLightning; // 캐스팅 성공 시 번개 파티클.
	/// <summary>
	/// Instantiated inactive by LoadEffect. The particle system is taken from its children, not
	/// from the root object.
	/// </summary>
	public ParticleSystem m_LightningParticleSys;

	/// <summary>
	/// Created only when the device supports Metal and is not flagged low-performance; otherwise it
	/// stays null.
	/// </summary>
	public GameObject m_objCriticalDistort;

	public CountingObject m_CountingObject;
	public TwinkleObject m_TwinkleObject;

	public LineWaveObject m_LineWaveObject;

	public AdBalloonObject m_AdBalloonObject;

	public UnderWaterObject m_UnderWaterObject;

	public AchieveMsg m_AchieveMsgObject;

	public SpriteTexObject m_SpriteTexObject;

	public StrikeObject m_StrikeObject;

	public LensEffectObject m_LensEffectObject;

	public WeatherObject m_WeatherObject;

	public SoundObject m_SoundObject;

	public MainCamObject m_MainCamObject;
	public SecondCamObject m_2ndCamObject;
	public OrthoCamObject m_OrthoCamObject;

	public GameObject m_objMap;
	/// <summary>
	/// Set by the boat load callback in SetBoat. Fish components may be added to it, and Exit
	/// destroys it.
	/// </summary>
	private GameObject m_objBoat;

	/// <summary>
	/// Instantiated inactive by LoadEffect. ActiveRain needs that step to have run first.
	/// </summary>
	private GameObject m_objRain;

	/// <summary>
	/// Both are recreated by SetBigFishEnv on each map environment load, then toggled against the
	/// boat by ShowBigFishEnv and HideBigFishEnv.
	/// </summary>
	private GameObject m_objCrane;
	private GameObject m_objShip;

	/// <summary>
	/// A directional light created by SetLight. The two landing lights are clones of it, parented
	/// to the map.
	/// </summary>
	public Transform m_tmMainLight;
	public Transform m_tm1stLandingLight;
	public Transform m_tm2ndLandingLight;

	/// <summary>
	/// Found by child name inside the instantiated map and rotated to -90 on x. The water sprite
	/// animation component is added to it.
	/// </summary>
	public Transform m_tmWaterSurface;
	public Transform m_tmSky;
	public Transform m_tmFarObject;

	/// <summary>
	/// Taken from the main camera object in SetDayNightCycle.
	/// </summary>
	public DayNightCycle m_DayNightCycle;

	public GameObject m_objMainPanel;
	public InGamePanel m_uiInGamePanel;
	public InGameMiscUI2 m_InGameMiscUI;
	public InGameCastingUI m_InGameCastingUI; // 캐스팅 게이지 라인 관련 UI
	public InGameWhiteOut m_InGameWhiteOut;
	public InGameLineEffect m_InGameLineEffect;
	/// <summary>
	/// Found by tag in InitUI, like most UI references here. A missing tag leaves GetComponent
	/// called on null.
	/// </summary>
	public InGameFishingInfoV2 m_InGameFishingInfo;

	public InGameTension m_InGameTension;
	public InGameTensionWarning m_InGameTensionWarning;
	public InGameTensionFever m_InGameTensionFever;

	public TutorialObject m_TutorialObject;

	public JerkingEffect m_JerkingEffect;

	public NPC_Dialog m_npcDialog;

	public FightingMessage m_FightingMessage;

	// Property
	public FISHING_STATE m_ePrevFishingState
	{
		// Both fishing-state properties keep their value as an int inside a BCryptInt and cast on
		// every read and write, so callers only ever see the enum.
		get { return (FISHING_STATE)__ePrevFishingState.val; }
		set { __ePrevFishingState.val = (int)value; }
	}

	/// <summary>
	/// Within this class it is written by ChangeFishingState and by LoadingEtc, which resets it to
	/// Init directly.
	/// </summary>
	public FISHING_STATE m_eFishingState
   {
	  get { return (FISHING_STATE)__eFishingState.val; }
	  set { __eFishingState.val = (int)value; }
   }

	/// <summary>
	/// Indexes m_delLoadingFunc on every Execute call. Handlers and asynchronous callbacks write it
	/// to move the loading sequence forward.
	/// </summary>
	public LOADING_STATE m_eLoadingState;

	/// <summary>
	/// True only once the last step, PostLoadComplete, is reached; earlier waiting states such as
	/// LoadWaiting give false.
	/// </summary>
	public bool IsLoadComplete
	{
		get
		{
			if (m_eLoadingState == LOADING_STATE.PostLoadComplete)
				return true;
			return false;
		}
	}
	#endregion

	#region Declaration Private.
	/// <summary>
	/// Indexed by (int)LOADING_STATE, so every enum value below Max must have an entry.
	/// Otherwise Execute calls a null delegate.
	/// </summary>
	private LoadingFunc[] m_delLoadingFunc; // 로딩 순서 관련 함수 포인터

	private System.DateTime m_DateTime;

	/// <summary>
	/// True while this object holds the UIManager input lock taken in Enter. UpdateProgressRate
	/// clears it so the unlock happens only once.
	/// </summary>
	private bool m_bLockInput;

	/// <summary>
	/// Static holder for the main camera's culling mask. Enter saves the mask here before zeroing
	/// it, and LoadingEtc restores it.
	/// </summary>
	private static int s_iMainCameraMask = 0;

	/// <summary>
	/// Backing fields for the two fishing-state properties.
	/// </summary>
	private BCryptInt __ePrevFishingState = new BCryptInt(true);
	private BCryptInt __eFishingState = new BCryptInt(true);

   /// <summary>
   /// One-shot flags. m_bLoadMap and m_bLoadBoat stop a request from being sent again on later
   /// Execute calls. m_bLoadSound and m_bLoadEndBoad are set by load callbacks and polled by
   /// LoadingMissionData and LoadMapEnv.
   /// </summary>
   private bool m_bLoadMap;
   private bool m_bLoadSound;
   private bool m_bLoadBoat;
   private bool m_bLoadEndBoad;

   /// <summary>
   /// Created in LoadingMissionReq and destroyed in Exit.
   /// </summary>
   private GameObject m_goDummyTextMesh;
	#endregion

	#region Unity Functions.
	/// <summary>
	/// Runs when the instance is created, so FishingManager is initialised before any fishing state
	/// is set.
	/// </summary>
	public InGameProc()
	{
		DebugUtil.Log("TutInGameProc Constructor");

		Singleton<FishingManager>.Instance.Init();
	}

	/// <summary>
	/// Execute and the loading handlers rely on the table and the flag resets below, so these must
	/// run before the first Execute.
	/// </summary>
	public override void Enter(SceneProcedure SceneProc) // SoundObject.Init 나오기 전에, 리턴되어지면 안된다.
	{
		// 순차적으로 실행이 원할해서 사용하지만, 2계단 뛰어서 실행 될 경우도 있으니 Enum의 순서는 중요하지 않다~!
		m_eLoadingState = LOADING_STATE.LoadMissionReq;
		// The array is sized by LOADING_STATE.Max and filled slot by slot. A handler may jump the
		// state past the next enum value, so the table is looked up by value and not walked in
		// order.
		m_delLoadingFunc = new LoadingFunc[(int)LOADING_STATE.Max];
		m_delLoadingFunc[(int)LOADING_STATE.LoadMissionReq] = LoadingMissionReq;
		m_delLoadingFunc[(int)LOADING_STATE.LoadMissionReqWait] = LoadingMissionReqWait;
		m_delLoadingFunc[(int)LOADING_STATE.LoadInGameCamera] = LoadingInGameCamera;
		m_delLoadingFunc[(int)LOADING_STATE.LoadSound] = LoadingSound;
		m_delLoadingFunc[(int)LOADING_STATE.LoadWaterReq] = LoadingWaterReq;
		m_delLoadingFunc[(int)LOADING_STATE.LoadWaterWaiting] = LoadingWaterWaiting;
		m_delLoadingFunc[(int)LOADING_STATE.LoadMap] = LoadingMap;
		m_delLoadingFunc[(int)LOADING_STATE.LoadRod] = LoadingRod;
		m_delLoadingFunc[(int)LOADING_STATE.LoadReel] = LoadingReel;
		m_delLoadingFunc[(int)LOADING_STATE.LoadCastingBar] = LoadingCastingBar;
		m_delLoadingFunc[(int)LOADING_STATE.LoadLure] = LoadingLure;
		m_delLoadingFunc[(int)LOADING_STATE.LoadEffect] = LoadingEffect;
		m_delLoadingFunc[(int)LOADING_STATE.LoadLine] = LoadingLine;
		m_delLoadingFunc[(int)LOADING_STATE.LoadFishReq] = LoadingFishReq;
		m_delLoadingFunc[(int)LOADING_STATE.LoadFishWaiting] = LoadingFishWaiting;
		m_delLoadingFunc[(int)LOADING_STATE.LoadEtc] = LoadingEtc;
		m_delLoadingFunc[(int)LOADING_STATE.LoadMissionData] = LoadingMissionData;
		m_delLoadingFunc[(int)LOADING_STATE.PostLoadComplete] = PostLoadingComplete;
		// The shared do-nothing slot for the rod, reel and lure steps while their load callbacks
		// are pending.
		m_delLoadingFunc[(int)LOADING_STATE.LoadWaiting] = delegate () { };

		// Clears the previous catch results so that no stale result carries into this session.
		UserInfo.LastFishRes = null;
		UserInfo.LastDungeonFishRes = null;
		UserInfo.LastTeamworkFishRes = null;

		DebugUtil.Log("InGameProc Enter");

		m_bLoadMap = false;
		m_bLoadSound = false;
		m_bLoadBoat = false;
		m_bLoadEndBoad = false;

		// InitUI must run before Resume, because Resume reads the UI panels it finds.
		InitUI();
		// Resume sets the time scale back to 1 and clears the pause flag, in case the previous
		// scene left the game paused.
		Resume();

		EquipInfo.ResetAbility();
		EquipUtil.SetEquipInfo();

		// The lock lasts until UpdateProgressRate first computes a rate of 1.0 or more.
		m_bLockInput = true;
		UIManager.instance.LockInput();

		// 로드완료전까지 백버튼 방지
		s_iMainCameraMask = UnityEngine.Camera.main.cullingMask;
		// A culling mask of 0 draws nothing from the main camera while loading runs. Together with
		// disabling the first UI camera, this keeps the scene hidden until LoadingEtc restores
		// both.
		UnityEngine.Camera.main.cullingMask = 0;
		UIManager.instance.uiCameras[0].camera.enabled = false;

		DebugUtil.Log("InGameProc Enter End");

		// In battle mode, Execute also updates MyTimerManager on every call.
		if (InGameInfo.IsBattleMode)
		{
			SetBattleFightingTimer();
		}

		SendGetFriendMainPearl();
	}

	/// <summary>
	/// Called repeatedly by the scene procedure. While loading it runs the handler for the current
	/// state; after loading, the PostLoadComplete handler forwards each call to
	/// FishingManager.Update.
	/// </summary>
	public override void Execute(SceneProcedure SceneProc)
	{
		// 게임 Update
		if (InGameInfo.IsBattleMode)
		{
			MyTimerManager.Instance.Update();
		}

		// Handlers that wait, such as LoadingMissionReqWait, return at once and are called again
		// next time, so the state moves only when a callback changes m_eLoadingState.
		m_delLoadingFunc[(int)m_eLoadingState]();
	}

	public override void Exit(SceneProcedure SceneProc) // Resources에 필요한 정보를 불러 오고, 로딩 해제를 진행하자.
	{
		// 마지막 정보들 해제
		// 마지막 정보들 해제
		// 마지막 정보들 해제
		DebugUtil.Log("InGameProc Exit");

		UserInfo.LastFishRes = null;
		UserInfo.LastDungeonFishRes = null;

		// Post effects are switched off while the cameras still exist, before the destroy calls
		// below.
		ActiveDOF(false);
		ActiveWaterRipple(false, null); // 추가 작업 때문에 사용

		// Putting the panel in Ready and the FishingManager in InitState first lets their own
		// teardown run before the objects they use are destroyed.
		m_uiInGamePanel.Ready(); // 다른 이펙트를 튀겨내게 일단 진행함 (Vibe, 캐스팅 그레이모드 풀기)
		Singleton<FishingManager>.Instance.SetState(Singleton<InitState>.Instance); // 캐스팅 바 해제를 위해서 진행

		// Destroys the particle objects made in LoadEffect and the cast point object.
		Destroy(m_objJumpParticle);
		Destroy(m_objSplashParticle);
		Destroy(m_objSplashParticleGof);
		Destroy(m_objLineParticle);
		Destroy(m_objFightingParticle);
		Destroy(m_objCastPoint);

		Destroy(m_objFish);
		Destroy(m_objFishLine);
		Destroy(m_objLure);
		Destroy(m_objReel);
		Destroy(m_objRod);

		// Destroying the map also removes the two landing lights, which SetLight parents under it.
		Destroy(m_objBoat);
		Destroy(m_objMap);

		// 플래그쉽 관련
		Destroy(m_objCrane);
		Destroy(m_objShip);

		Destroy(m_goDummyTextMesh);
	}

	// The End of FSM.
	#endregion

	#region FishingState Functions.
	public void ChangeFishingState(FISHING_STATE eState)
	{
		// A request for the current state is logged and ignored, with no state change and no
		// update to the previous state.
		if(m_eFishingState == eState)
		{
			DebugUtil.LogError("ChangeFishingState error! Prev : ", m_eFishingState, ", Curr : ", eState);
			return;
		}

		switch (eState)
		{
			case FISHING_STATE.Init: Singleton<FishingManager>.Instance.ChangeState(Singleton<InitState>.Instance); break;
			case FISHING_STATE.FirstReady: Singleton<FishingManager>.Instance.ChangeState(Singleton<FirstReadyState>.Instance); break;
			case FISHING_STATE.TutReady: Singleton<FishingManager>.Instance.ChangeState(Singleton<TutReadyState>.Instance); break;
			case FISHING_STATE.Ready: Singleton<FishingManager>.Instance.ChangeState(Singleton<ReadyState>.Instance); break;
			case FISHING_STATE.Casting: Singleton<FishingManager>.Instance.ChangeState(Singleton<CastingState>.Instance); break;
			case FISHING_STATE.Waiting: Singleton<FishingManager>.Instance.ChangeState(Singleton<WaitingState>.Instance); break;
			case FISHING_STATE.Loading: Singleton<FishingManager>.Instance.ChangeState(Singleton<LoadingState>.Instance); break;
			case FISHING_STATE.Hooking: Singleton<FishingManager>.Instance.ChangeState(Singleton<HookingState>.Instance); break;
			case FISHING_STATE.TutBraking: Singleton<FishingManager>.Instance.ChangeState(Singleton<TutBrakingState>.Instance); break;
			case FISHING_STATE.Braking: Singleton<FishingManager>.Instance.ChangeState(Singleton<BrakingState>.Instance); break;
			case FISHING_STATE.TutFighting: Singleton<FishingManager>.Instance.ChangeState(Singleton<TutFightingState>.Instance); break;
			case FISHING_STATE.Fighting: Singleton<FishingManager>.Instance.ChangeState(Singleton<FightingState>.Instance); break;
			case FISHING_STATE.TutLanding: Singleton<FishingManager>.Instance.ChangeState(Singleton<TutLandingState>.Instance); break;
			case FISHING_STATE.Landing: Singleton<FishingManager>.Instance.ChangeState(Singleton<LandingState>.Instance); break;
			case FISHING_STATE.PostLanding: Singleton<FishingManager>.Instance.ChangeState(Singleton<PostLandingState>.Instance); break;
			case FISHING_STATE.LineBreaking: Singleton<FishingManager>.Instance.ChangeState(Singleton<LineBreakingState>.Instance); break;
			case FISHING_STATE.LineBreakingNoti: Singleton<FishingManager>.Instance.ChangeState(Singleton<LineBreakingNotiState>.Instance); break;
			case FISHING_STATE.LooseTension: Singleton<FishingManager>.Instance.ChangeState(Singleton<LooseTensionState>.Instance); break;
			case FISHING_STATE.Retry: Singleton<FishingManager>.Instance.ChangeState(Singleton<RetryState>.Instance); break;
			case FISHING_STATE.NamedPreLineBreaking: Singleton<FishingManager>.Instance.ChangeState(Singleton<NamedPreLineBreakingState>.Instance); break;
			default: DebugUtil.LogError("Not Defined Fishing State."); break;

		} // switch

		// The previous and current states are recorded after the switch, so states entered through
		// ChangeState read the old values of both.
		m_ePrevFishingState = m_eFishingState;
		m_eFishingState = eState;
   }
	#endregion

	#region Loading Functions.
	/// <summary>
	/// The fever UI is shown only when a panel exists and the fishing state is Ready; otherwise the
	/// call does nothing.
	/// </summary>
	public void ShowFeverUI()
	{
		if (m_uiInGamePanel == null)
			return;

		// 대기 중에만 사용할수 있다.
		if (m_eFishingState != FISHING_STATE.Ready)
			return;

		m_uiInGamePanel.ShowFeverUI();
	}

	private void UpdateProgressRate()
	{
		// Progress is the state's ordinal divided by (Max - 2). For example, with Max 19,
		// state 9 gives 9 / 17 = 0.53. Any state whose ordinal reaches Max - 2 gives 1.0 or
		// more.
		float fProgressRate = (int)m_eLoadingState / (float)((int)LOADING_STATE.Max - 2);
		LoadingCamera.UpdateProgress(fProgressRate);

		// The unlock runs on the first call that reaches 1.0 while the lock is held; later calls
		// skip it.
		if (fProgressRate >= 1.0f && m_bLockInput)
		{
			m_bLockInput = false;
			UIManager.instance.UnlockInput();
		}
	}

	/// <summary>
	/// First loading step. It moves to the waiting state before starting the requests, so a
	/// callback that fires at once sets LoadInGameCamera and that value is not overwritten.
	/// </summary>
	private void LoadingMissionReq() // 로딩이 늦어지면 안되니, 최대한 상단부에 배치해서 처리 하자
	{
		// nextState
		m_eLoadingState = LOADING_STATE.LoadMissionReqWait;
		UpdateProgressRate();

		// The mission request runs first, then a fever sync request. Only the fever reply moves
		// loading on to the camera step, whatever the fever response contains.
		LoadingMissionReq2(delegate ()
		{
			// fever
			PhpManager.Instance.SendRequest(new FishingReqFeverSync(), delegate (FishingResFeverSync res)
			{
				// nextState
				m_eLoadingState = LOADING_STATE.LoadInGameCamera;
				UpdateProgressRate();
			});
		});

		// Builds a hidden-layer TextMesh at 0.1 scale that shows FishingChatData.CacheLocalText
		// through the dynamic font loader. Exit destroys it.
		m_goDummyTextMesh = new GameObject("DummyTextMesh");
		m_goDummyTextMesh.layer = UnityLayer.Hide;
		m_goDummyTextMesh.transform.localScale = Vector3.one * 0.1f;
		TextMesh textMesh = m_goDummyTextMesh.AddComponent<TextMesh>();
		DynamicFontLoader.Link(textMesh);
		textMesh.text = FishingChatData.CacheLocalText;
	}

	/// <summary>
	/// Empty while the mission and fever requests are pending; their callbacks set the next state.
	/// </summary>
	private void LoadingMissionReqWait()
	{

	}

	/// <summary>
	/// Every path ends in funcComplete, at once or from the server reply. The MissionInfo flags it
	/// leaves are read later by LoadingMissionData.
	/// </summary>
	private void LoadingMissionReq2(PopupDelegateAction funcComplete)
	{
		// Modes other than default skip mission loading and leave the MissionInfo flags as they
		// were.
		if (InGameInfo.IsDefaultMode == false)
		{
			funcComplete();
			return;
		}

		FishingReqMissionFish req = new FishingReqMissionFish();
		req.m_strMapID = MapInfo.currentMap.m_strID;

		// Both flags are cleared before the request. m_bLoadComplete turns true only on a valid
		// reply, and m_bLoadSkip marks a failed or unusable reply.
		MissionInfo.m_bLoadComplete = false;
		MissionInfo.ResetMissionInfo();
		// When the mission event is off or the map is locked, no request is sent and the mission
		// UI is set from the reset data.
		if (MissionFishEventInfo.Enable == false || MissionInfo.m_bLockMissionMap)
		{
			MissionInfo.m_bLoadSkip = false;
			InGameEquipUI3.Instance.SetMission();
			funcComplete();
			return;
		}

		// The reply sets the flags; funcComplete then runs whether the reply failed or succeeded.
		PhpManager.Instance.SendRequest(req, delegate (FishingResMissionFish res)
		{
			if (res.IsReturnFail)
			{
				DebugUtil.LogError("FishingResMissionFish fail");
				MissionInfo.m_bLoadSkip = true;

				#region Protocol Error.
				// Only return code -3 shows an error popup, and confirming it goes to the world
				// scene. Other failures only set m_bLoadSkip.
				if (res.m_iReturnCode == -3)
				{
					PopupCamera.ShowProtocolErrorMsg(res, "#ErrorMsg", delegate()
					{
						UnityScene.GoWorld();
					});
				}
				#endregion
			}
			else
			{
				// A do-while(false) block, so break can leave early. A mission ID with no entry in
				// GameData marks the reply as skipped.
				do {
					if (GameData.GetMissionData(res.m_strMissionID) == null)
					{
						MissionInfo.m_bLoadSkip = true;
						break;
					}

					MissionInfo.Data = res;
					MissionInfo.m_bNewMission = res.m_bNewMission;
					InGameEquipUI3.Instance.SetMission();
					MissionInfo.m_bLoadComplete = true;
					DebugUtil.Log("Async LoadingMissionReq OK");
				} while (false);
			}

			funcComplete();
		});
	}

	/// <summary>
	/// Runs in one step: it finds the camera components and moves on to the sound step.
	/// </summary>
	private void LoadingInGameCamera()
	{
		LoadCamera();

		// nextState
		m_eLoadingState = LOADING_STATE.LoadSound;
		UpdateProgressRate();

		DebugUtil.Log("LoadingInGameCamera OK");
	}

	/// <summary>
	/// Starts the sound setup and moves on at once. The sound's completion is checked later by
	/// LoadingMissionData through m_bLoadSound.
	/// </summary>
	private void LoadingSound()
	{
		LoadSound();

		// nextState
		m_eLoadingState = LOADING_STATE.LoadWaterReq;
	}

	/// <summary>
	/// Called on every Execute call until the map callback changes the state. The m_bLoadMap guard
	/// makes sure only one map load is ever requested.
	/// </summary>
	private void LoadingWaterReq()
	{
		if (m_bLoadMap == true)
			return;

		m_bLoadMap = true;
		if (m_objMap)
		{
			Destroy(m_objMap);
		}

		MapLoader.LoadMap(MapInfo.currentMap.m_strFileName,
			delegate (MapLoaderResult result)
		{
			// Instantiates a copy of the loaded map prefab at the origin. The water surface,
			// lights, sky and environment scripts are all looked up under this object later.
			m_objMap = Instantiate(result.goMap);
			m_objMap.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			// The water surface is looked up by child name. If it is not found, the callback
			// returns before any water setup or state change.
			if (false == UnityUtil.GetChild(m_objMap.transform, "msh_wave000", out m_tmWaterSurface))
			{
				DebugUtil.LogError("Add Water Script FAILED!");
				return;
			}
			else
			{
				Vector3 currEulerAngles = m_tmWaterSurface.eulerAngles;
				currEulerAngles.x = -90.0f;
				m_tmWaterSurface.eulerAngles = currEulerAngles;
			}
			// Swaps the surface material to a built-in mobile vertex-lit shader found by name.
			m_tmWaterSurface.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/VertexLit (Only Directional Lights)");

			// Water SpriteTex Setting
			m_SpriteTexObject = m_tmWaterSurface.gameObject.AddComponent<SpriteTexObject>();

			// The water ID picks the frame layout for the sprite animation. An ID not listed here
			// leaves the component's own defaults in place.
			int iWaterID = MapInfo.GetCurrentWaterID();

			// With the values below, Dark and Yellow use 4 × 512 = 2048, matching their total
			// size; Red uses 5 × 408 = 2040 of 2048, and Blue 5 × 204 = 1020 of 1024.
			switch(iWaterID)
			{
				case (int)eWater.Dark:
				{
					m_SpriteTexObject.m_iTexNum = 3;
					m_SpriteTexObject.m_iTotRowNum = 4;
					m_SpriteTexObject.m_iTotColumnNum = 4;
					m_SpriteTexObject.m_iAniFramePerSec = 30;
					m_SpriteTexObject.m_fTotTexSize = 2048.0f;
					m_SpriteTexObject.m_fUnitTexSize = 512.0f;
					m_SpriteTexObject.m_fPadding = 0.0f;
				} break;

				case (int)eWater.Red:
				{
					m_SpriteTexObject.m_iTexNum = 1;
					m_SpriteTexObject.m_iTotRowNum = 5;
					m_SpriteTexObject.m_iTotColumnNum = 5;
					m_SpriteTexObject.m_iAniFramePerSec = 30;
					m_SpriteTexObject.m_fTotTexSize = 2048.0f;
					m_SpriteTexObject.m_fUnitTexSize = 408.0f;
					m_SpriteTexObject.m_fPadding = 0.0f;
				} break;

				case (int)eWater.Yellow:
				{
					m_SpriteTexObject.m_iTexNum = 4;
					m_SpriteTexObject.m_iTotRowNum = 4;
					m_SpriteTexObject.m_iTotColumnNum = 4;
					m_SpriteTexObject.m_iAniFramePerSec = 33;
					m_SpriteTexObject.m_fTotTexSize = 2048.0f;
					m_SpriteTexObject.m_fUnitTexSize = 512.0f;
					m_SpriteTexObject.m_fPadding = 0.0f;
				} break;

				case (int)eWater.Blue:
				{
					m_SpriteTexObject.m_iTexNum = 1;
					m_SpriteTexObject.m_iTotRowNum = 5;
					m_SpriteTexObject.m_iTotColumnNum = 5;
					m_SpriteTexObject.m_iAniFramePerSec = 30;
					m_SpriteTexObject.m_fTotTexSize = 1024.0f;
					m_SpriteTexObject.m_fUnitTexSize = 204.0f;
					m_SpriteTexObject.m_fPadding = 0.0f;
				} break;

				default:
				{

				} break;
			}
			// Animation stays disabled until LoadWater delivers the textures; the water callback
			// then enables it and moves to LoadMap.
			m_SpriteTexObject.m_bUseLoadDefault = false;

			m_SpriteTexObject.enabled = false;
			FishLoader.Instance.LoadWater(
				iWaterID,
				delegate (Texture[] waters)
				{
					m_SpriteTexObject.LoadTexture(waters);
					m_SpriteTexObject.enabled = true;

					// nextState
					m_eLoadingState = LOADING_STATE.LoadMap;
					UpdateProgressRate();
				}
			);

			// While the water textures load, the state rests on the empty LoadWaterWaiting
			// handler.
			m_eLoadingState = LOADING_STATE.LoadWaterWaiting;
			UpdateProgressRate();
			DebugUtil.Log("LoadingWaterReq OK");

		});
	}

	private void LoadingWaterWaiting()
	{
	}

	/// <summary>
	/// Called on every Execute call until LoadMapEnv reports that the boat has arrived; only then
	/// does the rest of the environment get built and the state move on.
	/// </summary>
	private void LoadingMap()
	{
		// LoadMapEnv returns false while the boat load is pending, and this step is simply retried
		// on the next call.
		if(LoadMapEnv() == false)
			return;

		// nextState
		m_eLoadingState = LOADING_STATE.LoadRod;
		UpdateProgressRate();

		DebugUtil.Log("LoadingMap OK");
	}

	private void LoadingRod()
	{
		// Waits for the load callback, which sets the next state; set first, since a model
		// already loaded answers at once.
		m_eLoadingState = LOADING_STATE.LoadWaiting;
		LoadRod(delegate()
		{
			// nextState
			m_eLoadingState = LOADING_STATE.LoadReel;
			UpdateProgressRate();
			DebugUtil.Log("LoadingRod OK");
		});
	}

	private void LoadingReel()
	{
		// Waits for the load callback, which sets the next state; set first, since a model
		// already loaded answers at once.
		m_eLoadingState = LOADING_STATE.LoadWaiting;
		LoadReel(delegate ()
		{
			// nextState
			m_eLoadingState = LOADING_STATE.LoadCastingBar;
			UpdateProgressRate();
			DebugUtil.Log("LoadingReel OK");
		});
	}

	private void LoadingCastingBar()
	{
		LoadCastingBar();

		// nextState
		m_eLoadingState = LOADING_STATE.LoadLure;
		UpdateProgressRate();

		DebugUtil.Log("LoadingCastingBar OK");
	}

	private void LoadingLure()
	{
		// Waits for the load callback, which sets the next state; set first, since a model
		// already loaded answers at once.
		m_eLoadingState = LOADING_STATE.LoadWaiting;
		LoadLure(delegate ()
		{
			// nextState
			m_eLoadingState = LOADING_STATE.LoadEffect;
			UpdateProgressRate();
			DebugUtil.Log("LoadingLure OK");
		});
	}

	private void LoadingEffect()
	{
		LoadEffect();

		// nextState
		m_eLoadingState = LOADING_STATE.LoadLine;
		UpdateProgressRate();

		DebugUtil.Log("LoadingEffect OK");
	}

	private void LoadingLine()
	{
		LoadFishLine();

		// nextState
		m_eLoadingState = LOADING_STATE.LoadFishReq;
		UpdateProgressRate();
		DebugUtil.Log("LoadingLine OK");
	}

	/// <summary>
	/// Adds a FishObject to the boat so that m_FishObject exists before any fish model is loaded,
	/// then moves straight on to LoadEtc.
	/// </summary>
	private void LoadingFishReq()
	{
		m_eLoadingState = LOADING_STATE.LoadFishWaiting;

		DebugUtil.Log("LoadingFishReq OK");

		// m_objBoat is set by the SetBoat callback, which LoadingMap waited for, so it exists at
		// this point.
		m_FishObject = m_objBoat.AddComponent<FishObject>();
		// nextState
		m_eLoadingState = LOADING_STATE.LoadEtc;
		UpdateProgressRate();

		DebugUtil.Log("LoadingFish OK");
	}

	private void LoadingFishWaiting()
	{
	}

	/// <summary>
	/// Runs once after all models are loaded. It wires the remaining scene objects, picks the first
	/// fishing state, restores the cameras and attaches preloaded popup parts.
	/// </summary>
	private void LoadingEtc()
	{
		DebugUtil.Log("LoadingEtc()");

		// The FightingMessage and AdBalloonObject tags, and the AchieveMessage object name, must
		// exist in the scene, since their components are read without null checks.
		GameObject objFightingMessage = GameObject.FindWithTag("FightingMessage");
		m_FightingMessage = objFightingMessage.GetComponent<FightingMessage>();

		GameObject objAdBalllonObject = GameObject.FindWithTag("AdBalloonObject");
		m_AdBalloonObject = objAdBalllonObject.GetComponent<AdBalloonObject>();
		m_AdBalloonObject.Init();

		m_UnderWaterObject = InGameSceneManager.Instance.m_UnderWaterObject;
		m_UnderWaterObject.ActiveUnderWater(false);

		GameObject objAchieveMessage = GameObject.Find("AchieveMessage");
		m_AchieveMsgObject = objAchieveMessage.GetComponent<AchieveMsg>();

		ChangeSoundVolume();

		// Setting Init directly, without ChangeFishingState, makes sure each ChangeFishingState
		// call below names a different state, so none is rejected as a repeat. It also makes Init
		// the recorded previous state.
		m_eFishingState = FISHING_STATE.Init;

		if (InGameInfo.IsTutorialMode)
		{
			ChangeFishingState(FISHING_STATE.TutReady);
		}
		else
		{
			if( InGameInfo.IsDungeonMode )
			{
				InGameEquipUI3.Instance.InitDungeonInfo() ;
			}

			// The map counts as already introduced if its ID is in the first-enter list (compared
			// ignoring case), or if no intro text exists for it.
			bool bInTutorial = false;
			string strCurrMap = MapInfo.currentMap.m_strID;
			foreach (FishingKeyValue data in UserInfo.Data.m_listFirstEnter)
			{
				// The third argument, true, makes the comparison ignore case, so "m01" matches
				// "M01".
				if (string.Compare(data.m_strID, strCurrMap, true) == 0)
					bInTutorial = true;
			}

			// 튜토리얼 있을때만 튜토리얼을 완료한 것으로 instFirstEnter에 값을 추가한다.
			string defaultTutorial = StringUtil.Format("{0}_DESC_01", strCurrMap);
			// The intro text key is the map ID plus "_DESC_01", for example "M01_DESC_01". With no
			// such key, the map is recorded as entered and treated as introduced.
			if (Localization.IsExists(defaultTutorial) == false)
			{
				UserInfo.Instance.AppendFirstEnter(strCurrMap);
				bInTutorial = true;
			}

			// Introduced maps start in Ready. Otherwise contest mode starts in Ready with the
			// cheer popup enabled, default mode starts in FirstReady, and any other mode starts in
			// Ready.
			if (bInTutorial)
			{
				ChangeFishingState(FISHING_STATE.Ready);
			}
			else
			{						
				if (InGameInfo.IsContestMode)
				{
					ContestInfo.IsCheerPopupEnable = true;
					ChangeFishingState(FISHING_STATE.Ready);
				}
				else if (InGameInfo.IsDefaultMode)
				{
					ChangeFishingState(FISHING_STATE.FirstReady);
				}
				else
				{
					ChangeFishingState(FISHING_STATE.Ready);
				}
			}
		}

		TargetFishInfo.m_bRetry = false;
		// Post effects start off; ActivePostEffect(false) also resets the ortho, second and main
		// cameras to their non-render-texture setup.
		ActivePostEffect(false);

		// nextState
		m_eLoadingState = LOADING_STATE.LoadMissionData;
		UpdateProgressRate();

		// 로드완료전까지 백버튼 방지, 복원
		UnityEngine.Camera.main.cullingMask = s_iMainCameraMask;
		// Restores the main camera mask and the UI camera that Enter turned off for the loading
		// period.
		UIManager.instance.uiCameras[0].camera.enabled = true;

		// Stores the current map and location as zero-based values, converted the same way
		// SetEnvScript converts them.
		WorldMapData.nPrevMapPage = MapInfo.GetCurrentMapIdx() - 1;
		WorldMapData.nPrevLocIdx = MapInfo.GetCurrentLocIdx() - 1;

		FishBookInfo.Instance.SetCurrentMapFishInfo();

		// Moves each preloaded popup part under the scene object named in its attach entry. A part
		// whose parent object is missing only loses its attach component.
		PopupJsonPreload preload = DynamicFontLoader.GetPreloadInGame();
		if (preload != null)
		{
			PopupJsonPreloadAttach[] attachList = preload.transform.GetComponentsInChildren<PopupJsonPreloadAttach>();
			foreach (PopupJsonPreloadAttach item in attachList)
			{
				GameObject goAttachParent = GameObject.Find(item.m_parent_name);
				if (goAttachParent == null)
				{
					DebugUtil.LogError("Preload attch fail, parent=" + item.m_parent_name + ", name=" + item.name);
					Destroy(item);
					// A missing parent skips only this entry; the remaining entries are still attached.
					continue;
				}
				else
				{
					// Setting transform.parent keeps the world pose, so the local pose is saved
					// first and written back afterwards; the part then keeps its prefab layout
					// under the new parent.
					Vector3 vPos = item.transform.localPosition;
					Quaternion qRot = item.transform.localRotation;
					Vector3 vScale = item.transform.localScale;
					item.transform.parent = goAttachParent.transform;
					item.transform.localPosition = vPos;
					item.transform.localRotation = qRot;
					item.transform.localScale = vScale;
					// Destroys only the PopupJsonPreloadAttach component; the reparented
					// GameObject stays in the scene.
					Destroy(item);
				}
			}
		}
		DebugUtil.Log("LoadingEtc OK");
	}

	/// <summary>
	/// Waits, retrying on each call, until the sound Init callback has set m_bLoadSound; then it
	/// moves to PostLoadComplete.
	/// </summary>
	private void LoadingMissionData()
	{
		if (m_bLoadSound == false)
			return;
		SoundManager.Instance.StopBGM();

		// Each branch ends in PostLoadComplete. Only the skip branch also sets the mission UI
		// again, and the other branches differ only in their log text.
		if (MissionFishEventInfo.Enable)
		{
			if (MissionInfo.m_bLoadComplete)
			{
				m_eLoadingState = LOADING_STATE.PostLoadComplete;
				UpdateProgressRate();
				DebugUtil.Log("LoadingMissionData OK1");
			}
			else if (MissionInfo.m_bLoadSkip)
			{
				InGameEquipUI3.Instance.SetMission();

				m_eLoadingState = LOADING_STATE.PostLoadComplete;
				UpdateProgressRate();
				DebugUtil.Log("LoadMission fail. LoadingMissionData OK2");
			}
			else
			{
				m_eLoadingState = LOADING_STATE.PostLoadComplete;
				UpdateProgressRate();
				DebugUtil.Log("LoadMission fail.");
			}
		}
		else
		{
			// nextState
			m_eLoadingState = LOADING_STATE.PostLoadComplete;
			UpdateProgressRate();
			DebugUtil.Log("LoadingMissionData OK3");
		}

		// Frees assets no longer referenced now that loading is done.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// From here on, every Execute call drives the FishingManager's current fishing state.
	/// </summary>
	private void PostLoadingComplete()
	{
		Singleton<FishingManager>.Instance.Update();
	}

	/// <summary>
	/// The main camera must carry a MainCamObject, and objects tagged SecondCamera and OrthoCamera
	/// must exist with their components, because none of these is null-checked.
	/// </summary>
	private void LoadCamera()
	{
		m_MainCamObject = Camera.main.GetComponent<MainCamObject>();
		m_MainCamObject.SetCamState(MAIN_CAM_STATE.Idle);
		GameObject objSecondCamera = GameObject.FindWithTag("SecondCamera");
		m_2ndCamObject = objSecondCamera.GetComponent<SecondCamObject>();
		GameObject objOrthoCamera = GameObject.FindWithTag("OrthoCamera");
		m_OrthoCamObject = objOrthoCamera.GetComponent<OrthoCamObject>();
		// Loads the two water-drop textures through Resources but does not keep the returned
		// objects.
		Resources.Load("Texture/LandingWaterDrop");
		Resources.Load("Texture/LineBreakWaterDrop");
	}

	/// <summary>
	/// Public, so sound can be reloaded later. m_bLoadSound is cleared first, and
	/// LoadingMissionData waits until the Init callback sets it again.
	/// </summary>
	public void LoadSound()
	{
		m_bLoadSound = false;
		GameObject obj = new GameObject();
		obj.name = "SoundDummyObject";
		// The dummy object gets the name "SoundDummyObject" and the tag "Sound" before the
		// SoundObject is added.
		UnityUtil.SetTag(obj.transform, obj.name, "Sound");
		m_SoundObject = obj.AddComponent<SoundObject>();
		// The callback plays the ambient sound and refreshes the progress bar whatever bResult
		// says, then marks sound as loaded.
		m_SoundObject.Init(SCENE_PROC.InGame, (bool bResult)=>
		{
			PlayAmbientSound();

			UpdateProgressRate();
			m_bLoadSound = true;
			DebugUtil.Log("LoadingSound OK");
		});
	}

	/// <summary>
	/// Returns false while the boat is still loading. Once the boat is in, it builds the remaining
	/// environment in one pass.
	/// </summary>
	private bool LoadMapEnv()
	{
		// Safe to call on every retry, because SetBoat sends the boat request only the first time.
		SetBoat();
		if(m_bLoadEndBoad == false)
			return false;

		SetBigFishEnv(); // 대어 조우 환경, 먼바다로 나갈 때의 환경을 총괄한다.
		SetLight();
		SetSky();
		SetFarObject();
		SetDayNightCycle();
		SetEnvScript();
		SetDynamicObject(); // 동적으로 오브젝트 구성할 때 사용

		return true;
	} // LoadMapEnv

	/// <summary>
	/// Rebuilds the crane and ship from Resources at fixed positions. A missing prefab makes
	/// Instantiate throw; the error is caught and logged, and that field is left empty.
	/// </summary>
	private void SetBigFishEnv()
	{
		if (m_objCrane)
		{
			Destroy(m_objCrane);
		}
		if (m_objShip)
		{
			Destroy(m_objShip);
		}
		string strCrane = "Item/Crane/feb_baji";
		string strShip = "Item/Crane/feb_oboat01";
		try
		{
			m_objCrane = Instantiate(Resources.Load(strCrane)) as GameObject;
			m_objCrane.transform.position = new Vector3(0.74f, 0.14f, 3.0f);
			m_objCrane.transform.localEulerAngles = new Vector3(0.0f, 358.0f, 0.0f);
			m_objCrane.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			// The crane starts hidden, and ShowBigFishEnv later swaps it in for the boat.
			m_objCrane.gameObject.SetActive(false);
		}
		catch (System.Exception) { DebugUtil.LogError(strCrane + "does not exist"); }

		try
		{
			m_objShip = Instantiate(Resources.Load(strShip)) as GameObject;
			m_objShip.transform.position = new Vector3(0.066f, 0.11f, 0.06f);
			m_objShip.transform.localEulerAngles = new Vector3(-3.4f, 341.6f, -2.1f);
			m_objShip.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		catch (System.Exception) { DebugUtil.LogError(strShip + "does not exist"); }
	}

	/// <summary>
	/// Hides the boat if it exists and shows the crane and ship. Both must have loaded in
	/// SetBigFishEnv.
	/// </summary>
	public void ShowBigFishEnv() // 보트 숨기기
	{
		if (m_objBoat)
		{
			m_objBoat.gameObject.SetActive(false);
		}

		m_objCrane.gameObject.SetActive(true);
		m_objShip.gameObject.SetActive(true);
	}

	/// <summary>
	/// The reverse of ShowBigFishEnv: shows the boat again and hides the crane and ship.
	/// </summary>
	public void HideBigFishEnv() // 보트 부활
	{
		if (m_objBoat)
		{
			m_objBoat.gameObject.SetActive(true);
		}

		m_objCrane.gameObject.SetActive(false);
		m_objShip.gameObject.SetActive(false);
	}

	public void HideBoat() // 보트 숨기기
	{
		if (m_objBoat)
		{
			m_objBoat.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Requests the boat model once. LoadMapEnv keeps polling m_bLoadEndBoad until the callback
	/// sets it.
	/// </summary>
	private void SetBoat()
	{
		if (m_bLoadBoat == true)
			return;
		m_bLoadBoat = true;

		if (m_objBoat)
		{
			Destroy(m_objBoat);
		}

		// Boat File Name -> Romoval "_0X"
		string strBoatFileName = MapInfo.currentMap.m_strFileName;
		// In teamwork mode, and for location index 3 in other modes, "_04" in the map file name
		// becomes "_01"; for example "map_04" loads boat "map_01". Locations 0 to 2 use the name
		// unchanged.
		if (InGameInfo.IsTeamworkMode)
			strBoatFileName = strBoatFileName.Replace("_04", "_01");
		else
		{
			switch (WorldMapData.nSelLocIndex)
			{
				case 0:
				case 1:
				case 2:
					break;
				case 3:
					strBoatFileName = strBoatFileName.Replace("_04", "_01");
					break;
			}
		}

		// The loaded boat prefab is copied, a BoatObject is added, and only then is the end flag
		// set, so LoadMapEnv never sees the flag before m_objBoat is assigned.
		MapLoader.LoadBoat(strBoatFileName, delegate (MapLoaderResult result)
		{
			m_objBoat = Instantiate(result.goBoat);
			m_objBoat.AddComponent<BoatObject>();
			m_bLoadEndBoad = true;
		});
	}

	/// <summary>
	/// Adds animated scene components to the map depending on page and location, then may add
	/// fireworks. Tutorial mode adds none.
	/// </summary>
	private void SetEnvScript()
	{
		if (InGameInfo.IsTutorialMode)
			return;

		// Converts the map and location indices to zero-based values, which is what the switch
		// cases below use.
		int iPage = MapInfo.GetCurrentMapIdx() - 1;
		int iLoc = MapInfo.GetCurrentLocIdx() - 1;
		switch (iPage)
		{
			case 0:
			{
				switch (iLoc)
				{
					case 0: m_objMap.AddComponent<NightTexAniObject>(); break;
					case 1: break;
					case 2: break;
					case 3: break;

					default: break;
				}
			} break;

			case 1:
			{
				switch (iLoc)
				{
					case 0: break;
					case 1: break;
					case 2: break;
					case 3: m_objMap.AddComponent<TrainObject>(); break;
					case 4: m_objMap.AddComponent<FireWorkObject>(); m_objMap.AddComponent<NightTexAniObject>(); break;
					default: break;
				}
			} break;

			case 2:
			{
				switch (iLoc)
				{
					case 0: m_objMap.AddComponent<VesselObject>(); break;
					case 1: break;
					case 2: break;
					case 3: break;
					case 4: break;
					default: break;
				}
			} break;

			case 3:
			{
				switch (iLoc)
				{
					case 4: m_objMap.AddComponent<FireWorkObject>(); break;
				}
			} break;

			case 4:
			{

			} break;

			case 5:
			{
				switch (iLoc)
				{
					case 1: m_objMap.AddComponent<VesselObject>(); break;
					case 4: m_objMap.AddComponent<NightTexAniObject>(); break;
				}
			} break;

			case 6:
			{
				switch (iLoc)
				{
					case 0: m_objMap.AddComponent<NightTexAniObject>(); break;
					case 2: m_objMap.AddComponent<NightTexAniObject>(); break;
					case 3: m_objMap.AddComponent<NightTexAniObject>(); break;
				}
			} break;

			default:
			{

			} break;
		}

		// Outside dungeon mode, location 3 always gets fireworks and location 2 never does. Every
		// other location gets them when Random.Range(0, 10) returns 0 to 4, which is 5 of 10
		// values, or half the time.
		if (!InGameInfo.IsDungeonMode) {
			if (iLoc == 3) {
				m_objMap.AddComponent<FireWorkObject>();
			}
			else if (iLoc != 2) {
				int iRandom;
				iRandom = Random.Range(0, 10);
				if (iRandom < 5) {
					m_objMap.AddComponent<FireWorkObject>();
				}
			}
		}
	}

	/// <summary>
	/// Creates the main directional light from map environment data, then clones it twice for the
	/// landing view.
	/// </summary>
	private void SetLight()
	{
		GameObject mainLight = new GameObject("MainLight");
		mainLight.AddComponent<Light>();
		mainLight.GetComponent<Light>().color = Color.white;
		mainLight.GetComponent<Light>().type = LightType.Directional;
		mainLight.GetComponent<Light>().cullingMask = 524319;
		m_tmMainLight = mainLight.transform;
		m_tmMainLight.position = MapEnvData.vLightPos;
		m_tmMainLight.eulerAngles = MapEnvData.vLightRot;

		// Instantiate copies the configured main light, so each clone only overrides its layer,
		// parent, pose, intensity, enabled state and culling mask.
		GameObject landing1stLight = Instantiate(m_tmMainLight.gameObject);
		landing1stLight.layer = UnityLayer.Second_Object;
		m_tm1stLandingLight = landing1stLight.transform;
		m_tm1stLandingLight.name = "LandingLight1st";
		// Parenting the clones to the map means they are destroyed along with it.
		m_tm1stLandingLight.parent = m_objMap.transform;
		m_tm1stLandingLight.position = new Vector3(0f, 0f, 0f);
		m_tm1stLandingLight.eulerAngles = new Vector3(330f,141f,0f);
		m_tm1stLandingLight.GetComponent<Light>().type = LightType.Directional;
		m_tm1stLandingLight.GetComponent<Light>().intensity = 1f;
		m_tm1stLandingLight.GetComponent<Light>().enabled = true;
		m_tm1stLandingLight.GetComponent<Light>().cullingMask = 262656;


		GameObject landing2ndLight = Instantiate(m_tmMainLight.gameObject);
		landing2ndLight.layer = UnityLayer.Second_Object;
		m_tm2ndLandingLight = landing2ndLight.transform;
		m_tm2ndLandingLight.name = "LandingLight2nd";
		m_tm2ndLandingLight.parent = m_objMap.transform;
		m_tm2ndLandingLight.position = new Vector3(0f, 0f, 0f);
		m_tm2ndLandingLight.eulerAngles = new Vector3(33f, 330f, 0f);
		m_tm2ndLandingLight.GetComponent<Light>().type = LightType.Directional;
		m_tm2ndLandingLight.GetComponent<Light>().intensity = 1f;
		m_tm2ndLandingLight.GetComponent<Light>().enabled = true;
		m_tm2ndLandingLight.GetComponent<Light>().cullingMask = 262656;
	}

	/// <summary>
	/// A map without a child named "msh_all_sky001" only logs the miss and keeps its own sky
	/// material.
	/// </summary>
	private void SetSky()
	{
		if (false == UnityUtil.GetChild(m_objMap.transform, "msh_all_sky001", out m_tmSky))
		{
			DebugUtil.Log("Get Sky Object FAILED!");
		}
		else
		{
			m_tmSky.GetComponent<Renderer>().material.shader = Shader.Find("Custom/WC_Sky");
		}
	}

	/// <summary>
	/// Only records the far-object transform; a missing child is logged and m_tmFarObject stays
	/// unset.
	/// </summary>
	private void SetFarObject()
	{
		if (false == UnityUtil.GetChild(m_objMap.transform, "msh_m001_001", out m_tmFarObject))
		{
			DebugUtil.Log("Get Far Object FAILED!");
			return;
		}
	}

	/// <summary>
	/// Depends on the main camera component found in LoadCamera, which runs several steps earlier.
	/// </summary>
	private void SetDayNightCycle()
	{
		m_DayNightCycle = m_MainCamObject.GetComponent<DayNightCycle>();
		// Once the in-game tutorial is finished the normal cycle runs. Before that, the cycle is
		// pinned to its day-start state and is advanced only through NextDayNightCycle.
		if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd)
		{
			m_DayNightCycle.InitDayNightCycle(true);
		}
		else
		{
			m_DayNightCycle.InitCheatDayNightCycle(SCENE_PROC.InGame, DAY_NIGHT_CYCLE.StartDayTime);
		}

		m_WeatherObject = m_MainCamObject.GetComponent<WeatherObject>();
		m_WeatherObject.Init();
	}

	/// <summary>
	/// Adds a DayNightMapObject to the map and initialises it.
	/// </summary>
	private void SetDynamicObject()
	{
		DayNightMapObject dayNightMapObject = m_objMap.AddComponent<DayNightMapObject>();
		dayNightMapObject.Init();
	}

	/// <summary>
	/// Advances the day-night cycle only while the in-game tutorial is unfinished.
	/// </summary>
	public void NextDayNightCycle()
	{
		if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
			m_DayNightCycle.ChangeNextState();
	}

	public void ActiveRain(bool bActive)
	{
		m_objRain.SetActive(bActive);
	}

	public void EnableInGameLight(bool bEnable)
	{
		m_tmMainLight.GetComponent<Light>().enabled = bEnable;
	}

	public void LoadRod()
	{
		LoadRod(null);
	}

	/// <summary>
	/// With no rod equipped it loads the default rod model; otherwise it loads the name from
	/// GetRodNameDirection. The completion delegate runs after both success and failure, so loading
	/// moves on either way.
	/// </summary>
	public void LoadRod(System.Action delLoadRodComplete)
	{
		string strRod = null;
		if (EquipInfo.currentRod == null)
			strRod = "Ro_0000_01";
		else
			strRod = GetRodNameDirection();

		// The rotation is built before the request so that the callback can place the new rod at
		// the initial pose from TackleData.
		Quaternion qRot = Quaternion.identity;
		qRot.eulerAngles = TackleData.vRodInitRot;

		ItemLoader.LoadItem(null, strRod, delegate (ItemLoadResult result)
		{
			if (result.go)
			{
				// The old rod is destroyed only when a new model has arrived, so a failed load
				// keeps the current rod.
				if (m_objRod)
				{
					Destroy(m_objRod);
				}

				m_objRod = result.go;
				m_objRod.transform.position = TackleData.vRodInitPos;
				m_objRod.transform.rotation = qRot;
				m_RodObject = m_objRod.AddComponent<RodObject>();
				m_RodObject.Init();

				DebugUtil.Log("Resources Rod Load : ", EquipInfo.currentRod != null ? EquipInfo.currentRod.m_strModel : strRod);
			}
			else
			{
				DebugUtil.LogError("ItemLoader.LoadItem fail id=", strRod);
			}

			// The delegate is optional; the parameterless overload passes null for reloads made
			// outside the loading sequence.
			if(delLoadRodComplete != null)
				delLoadRodComplete();
		}, ItemLoader.ModelType.Rod);
	}

	public void LoadReel()
	{
		LoadReel(null);
	}

	/// <summary>
	/// Loads the equipped reel model, or a default one, and then loads the reel button from the
	/// reel's ID. The button load and the completion delegate run whether or not the model loaded.
	/// </summary>
	public void LoadReel(System.Action delLoadReelComplete)
	{
		ItemReelData reel = EquipInfo.currentReel;
		string strReel = null;
		if (reel == null)
			strReel = "Re_0000_01";
		else
			strReel = EquipInfo.currentReel.m_strReelModel;

		Quaternion qRot = Quaternion.identity;
		qRot.eulerAngles = TackleData.vRodInitRot;
		ItemLoader.LoadItem(null, strReel, delegate (ItemLoadResult result)
		{
			if (result.go)
			{
				if (m_objReel)
				{
					Destroy(m_objReel);
				}

				m_objReel = result.go;
				m_ReelObject = m_objReel.AddComponent<ReelObject>();
				m_ReelObject.Init();
			}
			else
			{
				DebugUtil.LogError("ItemLoader.LoadItem fail: id=", strReel);
			}

			// With no reel equipped, the button is loaded from the fixed ID shown; otherwise it
			// uses the equipped reel's m_strID.
			if (reel == null)
				m_uiInGamePanel.LoadReelButton("Ro_0001_01");
			else
				m_uiInGamePanel.LoadReelButton(EquipInfo.currentReel.m_strID);

			DebugUtil.Log("Resources Reel Load : ", strReel);

			if(delLoadReelComplete != null)
				delLoadReelComplete();
		}, ItemLoader.ModelType.Reel);
	}

	public void LoadCastingBar()
	{
		m_InGameCastingUI.Init();
	}

	public void LoadLure()
	{
		LoadLure(null);
	}

	/// <summary>
	/// Loads the equipped lure model, or a default one. After loading is complete, the fishing line
	/// is held in a waiting state for the swap and set back to Ready on success.
	/// </summary>
	public void LoadLure(System.Action delLoadLureComplete)
	{
		string strLure = null;
		if (EquipInfo.currentLure == null)
			strLure = "Ba_0000_01";
		else
			strLure = EquipInfo.currentLure.m_strModel;

		// During the first load the lure step runs before LoadLine, so m_FishLineObject is not set
		// yet; the loading-state check keeps these calls away from it until then.
		if (m_eLoadingState == LOADING_STATE.PostLoadComplete)
		{
			m_FishLineObject.SetLineState(LINE_STATE.LoadModelWating);
		}

		ItemLoader.LoadItem(null, strLure, delegate (ItemLoadResult result)
		{
			if (result.go)
			{
				if (m_objLure)
				{
					Destroy(m_objLure);
				}

				m_objLure = result.go;
				m_LureObject = m_objLure.AddComponent<LureObject>();
				m_LureObject.Init();

				if (m_eLoadingState == LOADING_STATE.PostLoadComplete)
				{
					m_FishLineObject.SetLineState(LINE_STATE.Ready);
				}
			}
			else
			{
				DebugUtil.LogError("ItemLoader.LoadItem fail: id=", strLure);
			}

			if(delLoadLureComplete != null)
				delLoadLureComplete();
		}, ItemLoader.ModelType.Lure);
	}

	/// <summary>
	/// Instantiates the particle prefabs from Resources and starts the twinkle and line-wave
	/// objects found by tag. Any prefab or tag that is missing stops the step with an exception.
	/// </summary>
	private void LoadEffect()
	{
		string strSquid = "Effect/Prefabs/feb_godfish001";
		m_objSplashParticleGof = Instantiate(Resources.Load(strSquid)) as GameObject;
		m_SplashParticleSysGof = m_objSplashParticleGof.GetComponent<ParticleSystem>();

		string str = StringUtil.StringCopy("Effect/Prefabs/", "feb_efj001");
		m_objJumpParticle = Instantiate(Resources.Load(str)) as GameObject;
		m_JumpParticleSys = m_objJumpParticle.GetComponent<ParticleSystem>();

		str = StringUtil.StringCopy("Effect/Prefabs/", "feb_efs001");
		// This prefab is loaded once and instantiated twice, for the splash and fighting
		// particles.
		UnityEngine.Object objParticle = Resources.Load(str);
		m_objSplashParticle = Instantiate(objParticle) as GameObject;
		m_SplashParticleSys = m_objSplashParticle.GetComponent<ParticleSystem>();
		m_objFightingParticle = Instantiate(objParticle) as GameObject;
		m_FightingParticleSys = m_objFightingParticle.GetComponent<ParticleSystem>();

		str = StringUtil.StringCopy("Effect/Prefabs/", "feb_efl001");
		m_objLineParticle = Instantiate(Resources.Load(str)) as GameObject;
		m_LineParticleSys = m_objLineParticle.GetComponent<ParticleSystem>();

		GameObject objTwinkleObject = GameObject.FindWithTag("TwinkleObject");
		m_TwinkleObject = objTwinkleObject.GetComponent<TwinkleObject>();
		m_TwinkleObject.Init();

		GameObject objLineWaveObject = GameObject.FindWithTag("LineWaveObject");
		m_LineWaveObject = objLineWaveObject.GetComponent<LineWaveObject>();
		m_LineWaveObject.Init();

		string strRain = StringUtil.StringCopy("Effect/Prefabs/", "feb_rain");
		m_objRain = Instantiate(Resources.Load(strRain)) as GameObject;
		m_objRain.SetActive(false);

		string strLightning = StringUtil.StringCopy("Effect/Prefabs/", "feb_spark");
		m_objLightning = Instantiate(Resources.Load(strLightning)) as GameObject;
		m_LightningParticleSys = m_objLightning.GetComponentInChildren<ParticleSystem>();
		m_objLightning.SetActive(false);

		// The fractal camera and critical distortion effect are created only when Metal is
		// supported and the device is not low-performance. The camera instance is not kept in a
		// field.
		if (UserInfo.NotSupportMetalAPI == false && UserInfo.LowPerformanceDevice == false)
		{
			// CriticalDistort
			string strFractalDistort = StringUtil.StringCopy("Effect/Prefabs/", "FractalCamera");
			GameObject objCriticalCamera = Instantiate(Resources.Load(strFractalDistort)) as GameObject;

			string strCriticalDistort = StringUtil.StringCopy("Effect/Prefabs/", "feb_eff_critical");
			m_objCriticalDistort = Instantiate(Resources.Load(strCriticalDistort)) as GameObject;
			m_objCriticalDistort.SetActive(false);
		}
	}

	/// <summary>
	/// Needs the rod and lure components already loaded, since it passes in the rod guide and the
	/// lure transform; the loading order runs the rod and lure steps before the line step.
	/// </summary>
	public void LoadFishLine()
	{
		m_FishLineObject = m_2ndCamObject.GetComponent<FishLineObject>();
		m_FishLineObject.Init(m_RodObject.GetGuide(), m_LureObject.GetTransform());
	}

	/// <summary>
	/// Re-links the existing line to the current rod guide and lure after one of them has been
	/// reloaded.
	/// </summary>
	public void ChangeFishLine()
	{
		m_FishLineObject.ChangeFishLine(m_RodObject.GetGuide(), m_LureObject.GetTransform());
	}

	/// <summary>
	/// Destroys the current fish model and loads the target fish. The callback does nothing if the
	/// scene is no longer in-game, and it shows an error popup when the model or its copy is null.
	/// </summary>
	public void LoadFishAsync()  // 물고기 새꺼 불러오기.
	{
		if (m_objFish)
		{
			Destroy(m_objFish);
		}
		m_objFish = null;

		string model = TargetFishInfo.currentFish.m_strModel;

		FishLoader.LoadFish(TargetFishInfo.currentFish, delegate (FishLoaderResult result)
		{
			// The load may finish after the player has left the scene, when the objects used by
			// LoadFishComplete may already be gone.
			if (UnityScene.IsInGame == false)
			{
				DebugUtil.LogError("Error! current scene is not 'InGameScene'");
				return;
			}
			if (result.go == null)
			{
				DebugUtil.LogError("Error! result.go == null, model=" + model);

				PopupCamera.InstantiateSimpleTitle("Error", "Fish obj null.");
			}
			else
			{
				GameObject objNewFish = Instantiate(result.go);
				if (objNewFish == null)
				{
					DebugUtil.LogError("Error! objNewFish == null");

					PopupCamera.InstantiateSimpleTitle("Error", "Fish instantiate fail.");
				}
				else
				{
					LoadFishComplete(objNewFish);
				}
			}
		});
	}

	/// <summary>
	/// Picks the fish controller for the new model and initialises it at the lure's position.
	/// </summary>
	private void LoadFishComplete(GameObject objNewFish)
	{
		// At a length of 5.0 the model's own FishObject is removed and a BigFishObject is added;
		// at 4.9 the current m_FishObject is kept.
		if (TargetFishInfo.m_fFishLength >= 5.0f)
		{
			Destroy(objNewFish.GetComponent<FishObject>());
			m_FishObject = objNewFish.AddComponent<BigFishObject>();
		}

		// 이펙트를 여기서 일단 제어, 이 곳에서 전환 할것
		if (D.L) Debug.Log("LoadFishComplete");
		m_objFish = objNewFish;

		// Unity's null check also reports a destroyed component as null. A BigFishObject destroyed
		// with its previous fish therefore leads to a fresh FishObject on the boat here.
		if (m_FishObject == null)
		{
			m_FishObject = m_objBoat.AddComponent<FishObject>();
		}

		m_FishObject.Init(m_LureObject.GetTransform().position, m_objFish.transform);
	}

	/// <summary>
	/// Creates the NPC dialog only once; later calls return while m_npcDialog is set.
	/// </summary>
	public void InitNpcDialog()
	{
		if (m_npcDialog == null)
		{
			Object dialog = Resources.Load("UI/NPC_DIalogPanel/NPC_DialogUI");
			if (dialog == null)
			{
				DebugUtil.LogError("NPC_Dialog load fail");
			}
			GameObject dialogObj = Instantiate(dialog) as GameObject;
			m_npcDialog = dialogObj.GetComponent<NPC_Dialog>();

			Camera camFirstUI = UIManager.instance.uiCameras[0].camera;
			// The dialog is parented to the first UI camera and placed 2 units in front of it on
			// the local z axis.
			dialogObj.transform.parent = camFirstUI.transform;
			Vector3 v = dialogObj.transform.localPosition;
			v.x = 0.0f;
			v.y = 0.0f;
			v.z = 2.0f;
			dialogObj.transform.localPosition = v;
			m_npcDialog.Init(this.m_uiInGamePanel.gameObject.GetComponent<Camera>());
		}
	}

	/// <summary>
	/// Fetches the UI components by tag or from InGameSceneManager and initialises some of them.
	/// Enter calls it before Resume, which uses these references.
	/// </summary>
	private void InitUI()
	{
		// In-Game panel first: the NPC dialog's Init below reads it
		GameObject objInGamePanel = GameObject.FindWithTag("InGamePanelCtrl");
		m_uiInGamePanel = objInGamePanel.GetComponent<InGamePanel>();

		// NPC Dialog
		GameObject objCamera = GameObject.FindWithTag("UICamera");
		Transform tr;

		// The NPC dialog is built only when the UI camera already has a child named NPC_DialogUI;
		// otherwise it is left to a later InitNpcDialog call.
		if (UnityUtil.GetChild(objCamera.transform, "NPC_DialogUI", out tr))
		{
			DebugUtil.LogWarning("InitUI");
			InitNpcDialog();
		}

		// In-Game UI
		m_InGameMiscUI = InGameSceneManager.Instance.m_InGameMiscUI;
		m_InGameMiscUI.Init();

		GameObject objCastingUI = GameObject.FindWithTag("CastingUI");
		m_InGameCastingUI = objCastingUI.GetComponent<InGameCastingUI>();

		GameObject objWhiteOutObject = GameObject.FindWithTag("WhiteOutObject");
		m_InGameWhiteOut = objWhiteOutObject.GetComponent<InGameWhiteOut>();

		GameObject objLineEffectObject = GameObject.FindWithTag("LineEffectObject");
		m_InGameLineEffect = objLineEffectObject.GetComponent<InGameLineEffect>();
		
		GameObject objStrikeObject = GameObject.FindWithTag("StrikeObject");
		m_StrikeObject = objStrikeObject.GetComponent<StrikeObject>();
		
		GameObject objFishingInfoObject = GameObject.FindWithTag("FishingInfoObject");
		m_InGameFishingInfo = objFishingInfoObject.GetComponent<InGameFishingInfoV2>();
		
		m_InGameTension = InGameSceneManager.Instance.m_InGameTension;
		m_InGameTension.Init();
		GameObject objTensionWarningObject = GameObject.FindWithTag("TensionWarningObject");
		m_InGameTensionWarning = objTensionWarningObject.GetComponent<InGameTensionWarning>();
		// InGameTensionFever는 AnimationWindow에서 여러개 만들어서 넣어줌.

		GameObject objCountingObject = GameObject.FindWithTag("CountingObject");
		m_CountingObject = objCountingObject.GetComponent<CountingObject>();
		m_TutorialObject = InGameSceneManager.Instance.m_TutorialObject;

		GameObject objJerkingEffObject = GameObject.FindWithTag("JerkingEffObject");
		m_JerkingEffect = objJerkingEffObject.GetComponent<JerkingEffect>();

		GameObject objLensEffectObject = GameObject.FindWithTag("LensEffectObject");
		m_LensEffectObject = objLensEffectObject.GetComponent<LensEffectObject>();

		// While the in-game tutorial is unfinished, the tension panel is moved to a fixed x
		// position.
		if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
		{
			Vector3 vPos = m_InGameTension.transform.localPosition;
			vPos.x = -6.479206f;
			m_InGameTension.transform.localPosition = vPos;
		}

	   // A negative map page selection is reset to page 0, location 0.
	   if (WorldMapData.nSelMapPage < 0)
	   {
		  WorldMapData.nSelMapPage = 0;
		  WorldMapData.nSelLocIndex = 0;
	   }

		InGameEquipUI3.Instance.Init();
	}

	// Sound Util.
	public void PlayAmbientSound()
	{
		m_SoundObject.PlayAmbientSound();
	}

	public void StopAmbientSound()
	{
		m_SoundObject.StopAmbientSound();
	}

	public void PlayFightingSound()
	{
		m_SoundObject.PlayFightingSound();
	}

	public void StopFightingSound()
	{
		m_SoundObject.StopFightingSound();
	}

	/// <summary>
	/// Returns quietly before sound has been set up. The ambient, fighting and volume methods have
	/// no such guard and need m_SoundObject assigned.
	/// </summary>
	public void PlayEffectSound(INGAME_EFFECT_SOUND eSound)
	{
		if (m_SoundObject == null)
			return;
		m_SoundObject.PlayEffectSound(eSound);
	}

	public void StopEffectSound(INGAME_EFFECT_SOUND eSound)
	{
		if (m_SoundObject == null)
			return;
		m_SoundObject.StopEffectSound(eSound);
	}

	public void ChangeSoundVolume()
	{
		m_SoundObject.ChangeVolumeBGM();
		m_SoundObject.ChangeVolumeSFX();
	}

	/// <summary>
	/// Stops game time, except in tutorial mode at the equip step, where time keeps running. It
	/// then marks the game paused and stops every effect sound, vibration and camera shake.
	/// </summary>
	public void Pause()
	{
		if (InGameInfo.IsTutorialMode)
		{
			if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameEquip)
				Time.timeScale = 1.0f;
			else
				Time.timeScale = 0.0f;
		}
		else
		{
			Time.timeScale = 0.0f;
		}

		InGameInfo.m_bGamePause = true;
		// Goes through the static helper, so nothing happens if the sound object does not exist
		// yet.
		SafeStopAllEffectSound();

		VibrationSingleton.Instance.VibeCancel();

		m_MainCamObject.SetCameraShaking(false);
	}

	/// <summary>
	/// Restores normal time and clears the pause flag. When the rod is idle it also resets the
	/// casting prompts to match the device-rotation option.
	/// </summary>
	public void Resume()
	{
		Time.timeScale = 1.0f;
		InGameInfo.m_bGamePause = false;

		// m_RodObject is null when Enter calls this for the first time, which skips the panel
		// changes.
		if (m_RodObject != null && m_RodObject.GetRodState() == ROD_STATE.Idle)
		{
			m_uiInGamePanel.m_spriteDeviceRotation.Hide(!OptionInfo.bUseDeviceAccelation);
			m_uiInGamePanel.m_spriteDeviceRotation.PlayAnim(0);

			if (OptionInfo.bUseDeviceAccelation)
			{
				m_uiInGamePanel.m_spriteCast.Hide(true);
				m_uiInGamePanel.m_spritePush.Hide(true);
				m_uiInGamePanel.m_spriteStart.Hide(false);
				m_InGameCastingUI.m_CastingUIPanel.Dismiss();
			}
		}

		// Camera shake is turned back on when a stun was active, undoing the stop in Pause.
		if (InGameInfo.m_bStunDamaged)
			m_MainCamObject.SetCameraShaking(true);
	}

	// InGame UI Util.
	public void InitInGamePanelUI() // 인게임 필요 정보에 대해서 초기화 진행
	{
		// 모든 이펙트 Hide

		ShowUI(MAIN_PANEL_CTRL.StunDir, false);
		ShowUI(MAIN_PANEL_CTRL.LeftDir, false);
		ShowUI(MAIN_PANEL_CTRL.RightDir, false);
		SetTensionPanelState(TENSION_PANEL_STATE.Dismiss);
	}

	public void ResumeInGameCastingUI()
	{
		m_InGameCastingUI.Resume();
	}

	public void PauseInGameCastingUI()
	{
		m_InGameCastingUI.Pause();
	}

	// InGameProc Util.
	// strach-code 역할!!
	public void LineBreaking() // 줄 끊기는 부분 처리
	{
		// Vibrates for 500 through VibrationSingleton only when the vibration option is on.
		if (OptionInfo.bDeviceVib)
		{
			VibrationSingleton.Instance.Vibe(500);
		}

		// The checks run in order: a virtual distance of 120 with 100 of line gives MaxLineLength,
		// even if stamina is also 0. Only when distance is within the line does stamina at or
		// below zero give StaminaLow; anything else counts as TensionHigh.
		if(TargetFishInfo.m_fVirtualDist > EquipInfo.m_fTotalLineLength)
			TargetFishInfo.LastLineBreakReason = TargetFishInfo.LineBreakReason.MaxLineLength;
		else if(FightingAbilityProcData.fStaminaFighitingTime <= 0.0f)
			TargetFishInfo.LastLineBreakReason = TargetFishInfo.LineBreakReason.StaminaLow;
		else
			TargetFishInfo.LastLineBreakReason = TargetFishInfo.LineBreakReason.TensionHigh;
		EquipInfo.m_fCurrTensionRatio = 0.0f;

		// The rod, fish and line all enter their line-breaking states together.
		m_RodObject.SetRodState(ROD_STATE.LineBreaking);
		m_FishObject.SetFishState(FISH_STATE.LineBreaking);
		m_FishLineObject.SetLineState(LINE_STATE.LineBreaking);
		
		m_TwinkleObject.DisableTwinkleEffectAll();

		m_uiInGamePanel.Reset(); // LineBreakingNoti에서 사용하는 카운트 터치 INFO_HIDE_ALL 초기화 때문에 필요함
		SetTensionPanelState(TENSION_PANEL_STATE.Dismiss);

		m_InGameFishingInfo.SetFishingInfoState(FISHING_INFO_STATE.Dismiss); // LineBreakingState에서 LineBreakingNoti로 변경

		m_InGameTensionWarning.SetTensionWarningState(TENSION_WARNING_STATE.Dismiss); // 새줄 끊어져버림. 이 상태에선 텐션 경고를 사라지게 함.

		// Starts the water ripple with the LineBreakWaterDrop bump texture, which LoadCamera
		// loaded through Resources earlier.
		ActiveWaterRipple(true, "LineBreakWaterDrop");
		StopEffectSound(INGAME_EFFECT_SOUND.Reeling);
		StopEffectSound(INGAME_EFFECT_SOUND.ReelReleasing);
		PlayEffectSound(INGAME_EFFECT_SOUND.LineSnapped);
		PlayEffectSound(INGAME_EFFECT_SOUND.FightingFailBG);
	}

	// strach-code 역할!!
	public void LooseTension() // 텐션 잃어버리는 부분 처리
	{
		// Same teardown as LineBreaking, except that the reason is always TensionLow, the
		// vibration uses Handheld.Vibrate, and no water ripple starts.
		if (OptionInfo.bDeviceVib)
		{
			Handheld.Vibrate();
			
		}

		EquipInfo.m_fCurrTensionRatio = 0.0f;
		TargetFishInfo.LastLineBreakReason = TargetFishInfo.LineBreakReason.TensionLow;

		m_RodObject.SetRodState(ROD_STATE.LineBreaking);
		m_FishObject.SetFishState(FISH_STATE.LineBreaking);
		m_FishLineObject.SetLineState(LINE_STATE.LineBreaking);
		
		m_TwinkleObject.DisableTwinkleEffectAll();

		m_uiInGamePanel.Reset(); // LineBreakingNoti에서 사용하는 카운트 터치 INFO_HIDE_ALL 초기화 때문에 필요함
		SetTensionPanelState(TENSION_PANEL_STATE.Dismiss);

		m_InGameFishingInfo.SetFishingInfoState(FISHING_INFO_STATE.Dismiss); // LineBreakingState에서 LineBreakingNoti로 변경

		m_InGameTensionWarning.SetTensionWarningState(TENSION_WARNING_STATE.Dismiss);

		StopEffectSound(INGAME_EFFECT_SOUND.Reeling);
		StopEffectSound(INGAME_EFFECT_SOUND.ReelReleasing);
		PlayEffectSound(INGAME_EFFECT_SOUND.LineSnapped);
		PlayEffectSound(INGAME_EFFECT_SOUND.FightingFailBG);
	}

	/// <summary>
	/// Each part is checked first, so this works before any equipment has loaded.
	/// </summary>
	public void ActiveEquipment(bool bActive)
	{
		if(m_objLure)
		{
			m_objLure.SetActive(bActive);
		}
		if(m_objReel)
		{
			m_objReel.SetActive(bActive);
		}
		if(m_objRod)
		{
			m_objRod.SetActive(bActive);
		}

		// Hides or shows both the line and its guide line together with the tackle models.
		if(m_FishLineObject)
		{
			m_FishLineObject.RenderLine(bActive);
			m_FishLineObject.RenderGuideLine(bActive); // 가이드 라인 해제 기능 추가.
		}
	}

	// strach-code 역할!! UI 하나씩 처리해야지!!
	public void ShowUI(MAIN_PANEL_CTRL eCtrl, bool bShow) // bShow에 따라 UI 보임/숨김 -> UI 내에서 처리
	{
		m_uiInGamePanel.Show(eCtrl, bShow);
	}

	public void ShowMiscUI(MISC_PANEL_CTRL eCtrl, bool bShow) // bShow에 따라 UI 보임/숨김 -> UI 내에서 처리
	{
		m_InGameMiscUI.Show(eCtrl, bShow);
	}

	/// <summary>
	/// Hide and HideAfterDismiss both hide the equip UI at once. BringIn shows it except in
	/// tutorial mode, and any other value is only logged.
	/// </summary>
	public void SetEquipUIState(EQUIP_UI_STATE eState)
	{
		if (eState == EQUIP_UI_STATE.Hide || eState == EQUIP_UI_STATE.HideAfterDismiss)
		{
			InGameEquipUI3.Instance.Show(false);
		}
		else if (eState == EQUIP_UI_STATE.BringIn)
		{
			if (!InGameInfo.IsTutorialMode)
			{
				InGameEquipUI3.Instance.Show(true);
			}
		}
		else
		{
			DebugUtil.LogError("SetEquipUIState fail: unknown eState = ", eState);
		}
	}

	public void InitShopArrowInTutorial() // 상점 튜토리얼 때 들어가는 애니메이션 초기화
	{
		TopbarV2UI.Instance.InitTutArrow();
	}

	public void ShowArrowOntoShopIcon() // 상점 튜토리얼 때 사용하는 애니메이션
	{
		m_npcDialog.Hide();
		TopbarV2UI.Instance.HideTutArrow();
		PopupInGamePauseCamera.Instance.InitTutArrow();
	}

	public void ActiveShopButtonInTutorial()
	{
		InGameEquipUI3.Instance.ActiveShopButtonInTutorial();
	}

	public void ResetShopButtonPosInTutorial()
	{
		InGameEquipUI3.Instance.ResetShopButtonInTutorial();
	}

	public void ShowMapMissionUI(bool bShow)
	{
		// 인게임 진입 팝업 개선 작업에 따라서 사라짐.
	}

	public void SetWhiteOutState(WHITE_OUT_STATE eState)
	{
		m_InGameWhiteOut.SetWhiteOutState(eState);
	}

	public void SetTensionPanelState(TENSION_PANEL_STATE eState)
	{
		m_InGameTension.SetTensionPanelState(eState);
	}

	public void SetTensionWarnState(TENSION_WARNING_STATE eState)
	{
		m_InGameTensionWarning.SetTensionWarningState(eState);
	}

	public void SetTutStunDamage(float fDamage)
	{
		m_InGameTension.SetTutStunDamage(fDamage);
	}

	public void SetStunDamage(float fDamage)
	{
		m_InGameTension.SetStunDamage(fDamage);
	}

	/// <summary>
	/// Sets the active state of every direct child of the InGamePanel-tagged object; the panel
	/// object itself stays as it is.
	/// </summary>
	public void ActiveInGamePanel(bool bActive)
	{
		GameObject objMainPanel = GameObject.FindWithTag("InGamePanel");
		Transform tr = objMainPanel.transform;
		foreach (Transform tmChild in tr)
		{
			tmChild.gameObject.SetActive(bActive);
		}
	}

	public void ResetReelButtonUI()
	{
		m_uiInGamePanel.ResetReelButtonPosition();
	}

   public float GetReelRotAngle()
   {
	  return m_uiInGamePanel.GetReelRotAngle();
   }

	// In-Game Message Function
	public void SendTutFightingMessage(FIGHTING_MSG eMsg)
	{
		m_FightingMessage.ShowTutFightingMessage(eMsg);
	}

	public void SendFightingMessage(FIGHTING_MSG eMsg)
	{
		m_FightingMessage.ShowFightingMessage(eMsg);
	}

	// Effect Util.
	public void ActivePostEffect(bool bActive)
	{
		// The screen-effect option and the low-performance flag override the argument, so a true
		// request can still turn effects off.
		if(OptionInfo.bScreenEffect == false || UserInfo.LowPerformanceDevice)
		{
			bActive = false;
		}

		// bEnable records whether the render-texture camera setup is on; the parameterless
		// ActivePostEffect compares against it.
		PostEffectType.bEnable = bActive;

		if (bActive)
		{
			if (m_OrthoCamObject)
			{
				m_OrthoCamObject.EnableOrthoCamera(true);
				m_OrthoCamObject.SetClearFlag(CameraClearFlags.Depth);
			}
			if (m_2ndCamObject)
			{
				m_2ndCamObject.SetClearFlag(CameraClearFlags.Depth);
				m_2ndCamObject.ActiveRenderTexture(true);
			}
			if (m_MainCamObject)
			{
				m_MainCamObject.ActiveRenderTexture(true);
			}
		}
		else
		{
			m_OrthoCamObject.EnableOrthoCamera(false);
			m_2ndCamObject.SetClearFlag(CameraClearFlags.Skybox);
			m_OrthoCamObject.SetClearFlag(CameraClearFlags.Skybox);
			m_MainCamObject.ActiveRenderTexture(false);
			m_2ndCamObject.ActiveRenderTexture(false);
		}
	}

	/// <summary>
	/// Turns the shared camera setup on when any of DOF, water ripple or motion blur is set, and
	/// off when none is. Cameras change only when the result differs from bEnable, so repeated
	/// calls do nothing.
	/// </summary>
	public void ActivePostEffect()
	{
		// With screen effects off or on a low-performance device, all three effect flags are
		// cleared first, which forces the off branch.
		if(OptionInfo.bScreenEffect == false || UserInfo.LowPerformanceDevice)
		{
			PostEffectType.bMotionBlur = PostEffectType.bWaterRipple = PostEffectType.bDOF = false;
		}

		// For example, turning off the ripple while DOF is still on keeps the setup enabled; only
		// clearing the last of the three flags switches the cameras back to skybox.
		if (PostEffectType.bDOF || PostEffectType.bWaterRipple || PostEffectType.bMotionBlur)
		{
			if (PostEffectType.bEnable == false)
			{
				PostEffectType.bEnable = true;
				m_OrthoCamObject.EnableOrthoCamera(true);
				m_2ndCamObject.SetClearFlag(CameraClearFlags.Depth);
				m_OrthoCamObject.SetClearFlag(CameraClearFlags.Depth);
				m_MainCamObject.ActiveRenderTexture(true);
				m_2ndCamObject.ActiveRenderTexture(true);
			}
		}
		else
		{
			if (PostEffectType.bEnable == true)
			{
				PostEffectType.bEnable = false;
				if (m_OrthoCamObject)
				{
					m_OrthoCamObject.EnableOrthoCamera(false);
					m_OrthoCamObject.SetClearFlag(CameraClearFlags.Skybox);
				}
				if (m_2ndCamObject)
				{
					m_2ndCamObject.ActiveRenderTexture(false);
					m_2ndCamObject.SetClearFlag(CameraClearFlags.Skybox);
				}
				if (m_MainCamObject)
				{
					m_MainCamObject.ActiveRenderTexture(false);
				}
			}
		}
	}

	/// <summary>
	/// Sets the DOF flag, forced off when screen effects are disabled, and lets ActivePostEffect
	/// update the shared camera setup.
	/// </summary>
	public void ActiveDOF(bool bActive)
	{
		if(OptionInfo.bScreenEffect == false)
		{
			bActive = false;
		}

		PostEffectType.bDOF = bActive;
		ActivePostEffect();
	}

	/// <summary>
	/// Returns the ortho camera's own result for the ripple request, then updates the ripple flag
	/// and the shared setup.
	/// </summary>
	public bool ActiveWaterRipple(bool bActive, string strBumpTexName)  // 자동으로 호출 되는 기능 반드시 확인하기
	{
		if(OptionInfo.bScreenEffect == false)
		{
			bActive = false;
		}

		bool bRetValue = m_OrthoCamObject.EnableWaterRipple(bActive, strBumpTexName);

		PostEffectType.bWaterRipple = bActive;
		ActivePostEffect();
		return bRetValue;
	}

	/// <summary>
	/// Turns motion blur on the ortho camera on or off, then updates the blur flag and the shared
	/// setup.
	/// </summary>
	public void ActiveMotionBlur(bool bActive) // // 캐스팅바 이펙트 효과 줄 때 사용
	{
		if(OptionInfo.bScreenEffect == false)
		{
			bActive = false;
		}

		m_OrthoCamObject.EnableMotionBlur(bActive);

		PostEffectType.bMotionBlur = bActive;
		ActivePostEffect();
	}

	// StartFishingUI
	public void ShowDebugInfo(string strText)
	{
		m_uiInGamePanel.m_textDebug.Text = strText;
	}

	public void ShowDebugInfo(string strText1, string strText2, string strText3)
	{
		m_uiInGamePanel.m_textDebug.Text = StringUtil.StringCopy(strText1, "\n", strText2, "\n", strText3);
	}

	public void ShowDebugInfo2(string strText)
	{
		m_uiInGamePanel.m_textDebug2.Text = strText;
	}

	public void ShowDebugInfo(string strText1, string strText2, string strText3, string strText4, string strText5)
	{
		m_uiInGamePanel.m_textDebug.Text = StringUtil.StringCopy(strText1, "\n", strText2, "\n", strText3, "\n", strText4, "\n", strText5);
	}

	public void ShowDebugInfo2(string strText1, string strText2, string strText3, string strText4, string strText5)
	{
		m_uiInGamePanel.m_textDebug2.Text = StringUtil.StringCopy(strText1, "\n", strText2, "\n", strText3, "\n", strText4, "\n", strText5);
	}

	/// <summary>
	/// Builds the rod model name from the rod's model minus its last character plus the reel
	/// model's last character. For example, rod "Ro_0000_01" with reel "Re_0000_02" gives
	/// "Ro_0000_02".
	/// </summary>
	public string GetRodNameDirection()
	{
		ItemReelData reel = EquipInfo.currentReel;
		string strReel;
		if (reel == null)
			strReel = "Re_0000_01";
		else
			strReel = EquipInfo.currentReel.m_strReelModel;
		// Takes the single last character of the reel model name.
		string strCurrReelDir = UnityUtil.SafeSubstring(strReel, strReel.Length - 1, 1);

		string strRod = null;
		if (EquipInfo.currentRod == null)
			strRod = "Ro_0000_01";
		else
			strRod = EquipInfo.currentRod.m_strModel;
		// Defaults stand in for a missing rod or reel, as in LoadRod and LoadReel.
		return UnityUtil.SafeSubstring(strRod, 0, strRod.Length - 1) + strCurrReelDir;
	}

	/// <summary>
	/// Camera depth sets drawing order, so raising the ortho camera from 3 to 6 draws it after
	/// cameras of lower depth during the tutorial. ResetFishInfoInTutorial sets it back to 3.
	/// </summary>
	public void ActiveFishInfoInTutorial()
	{
		m_OrthoCamObject.GetComponent<Camera>().depth = 6;
	}

	public void ResetFishInfoInTutorial()
	{
		m_OrthoCamObject.GetComponent<Camera>().depth = 3;
	}

	#region SoundOnTime.
	// FishObject에서 Update중 전환시 일 경우 시작이 안되는 문제가 있다.
	// 구조가 너무 복잡하니 안에서 처리하기보다, Instance를 가지고 직접 컨트롤 하도록한다.
	// 따르는 경우 발생하니, 리턴시킨다... Banana...
	public static void SafePlayEffectSound(INGAME_EFFECT_SOUND eSound)
	{
		// These static helpers can be called from anywhere. They do nothing when there is no
		// instance or before the sound object exists.
		InGameProc inGameProc = Singleton<InGameProc>.Instance;
		if (inGameProc == null)
			return;
		if (inGameProc.m_SoundObject == null)
			return;
		inGameProc.PlayEffectSound(eSound);
	}

	public static void SafeStopEffectSound(INGAME_EFFECT_SOUND eSound)
	{
		InGameProc inGameProc = Singleton<InGameProc>.Instance;
		if (inGameProc == null)
			return;
		if (inGameProc.m_SoundObject == null)
			return;
		inGameProc.StopEffectSound(eSound);
	}

	public static void SafeStopAllEffectSound()
	{
		InGameProc inGameProc = Singleton<InGameProc>.Instance;
		if (inGameProc == null)
			return;
		if (inGameProc.m_SoundObject == null)
			return;
		// Casts each index from 0 to 53 to INGAME_EFFECT_SOUND and stops that sound.
		for( int i = 0; i < 54; ++ i )
			inGameProc.StopEffectSound((INGAME_EFFECT_SOUND)i);
	}
	#endregion

	/// <summary>
	/// Only logs; Enter calls it in battle mode.
	/// </summary>
	public void SetBattleFightingTimer()
	{
		DebugUtil.Log("SetBattleFightingTimer");
	}
	#endregion

	/// <summary>
	/// Sends the UIDs of all friends in MapFriendV4 except those with UID 0, and handles the rental
	/// pearl reply.
	/// </summary>
	private void SendGetFriendMainPearl()
	{
		FishingReqGetFriendMainPearl req = new FishingReqGetFriendMainPearl();
		foreach (FriendV4Info friend in UserInfo.MapFriendV4.Values)
		{
				if(friend.user_uid == 0)
					continue;

				FishingUID uid = new FishingUID();
				uid.m_nUID = friend.user_uid;

				req.m_friendList.Add(uid);
		}

		PhpManager.Instance.SendRequest(req, delegate(FishingResGetFriendMainPearl res)
		{
			// Rental pearls load first, whether or not the request failed; a failure then shows
			// the protocol error popup.
			InGameEquipUI3.Instance.FirstLoadRentalPearl();

			if (res.IsReturnFail)
			{
				DebugUtil.LogError("FishingReqGetFriendMainPearl fail");
				PopupCamera.ShowProtocolErrorMsg(res);
			}
			else do
			{
				// On success, the rental tutorial moves on only when it is waiting for this step.
				if (PearlTutInfo.Instance.IsRentalTutWait())
				{
					DebugUtil.LogError("PearlTutInfo.Instance.SelectRentalTutState");

					PearlTutInfo.Instance.SelectRentalTutState();
				}
			} while (false);
		});
	}
} // class
