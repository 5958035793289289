/*
 * Runs a scripted fishing sequence for the credit scene. It loads a map, boat, lights, tackle,
 * effects, fish and sound, then plays casting, hooking and landing through a state machine. Init
 * looks up the cameras, starts the LoadMapEnv coroutine and begins a callback chain from rod to
 * reel to lure, and the lure's callback loads the pieces that need those three.
 * UpdateLoadingProgress moves the state to Ready once fish, boat and sound have all reported.
 * Update then calls the handler in m_delCreditFunc for the current CREDIT_STATE, and most handlers
 * configure the tackle, camera and sound objects in one frame before switching state.
 */
using UnityEngine;
using System.Collections;

public class CreditProc : MonoBehaviour {
	// Timer
	private float			m_AccumTime;
	
	// Rod
	public GameObject		m_objRod			= null;
	/// <summary>
	/// Each GameObject field here is paired with the component added to it or fetched from it
	/// during loading. The state handlers work through the component, while the GameObject is what
	/// a reload destroys or what landing deactivates.
	/// </summary>
	public CreditRodObject	m_RodObject			= null;
	
	// Reel
	public GameObject		m_objReel			= null;
	public CreditReelObject	m_ReelObject		= null;
	
	// Lure
	public GameObject		m_objLure			= null;
	public CreditLureObject	m_LureObject		= null;
	
	// Fish
	public GameObject		m_objFish			= null;
	public CreditFishObject	m_FishObject		= null;
	
	// Fishing Line
	public GameObject		m_objFishLine		= null;
	public CreditFishLineObject	m_FishLineObject	= null;
	
	// Effect
	public GameObject		m_objJumpParticle	= null;
	public ParticleSystem	m_JumpParticleSys	= null;
	
	public GameObject		m_objSplashParticle	= null;
	/// <summary>
	/// m_objSplashParticle and m_objFightingParticle are two separate instances of the same splash
	/// prefab, both created in LoadEffect.
	/// </summary>
	public ParticleSystem	m_SplashParticleSys	= null;
	
	// Camera.
	public CreditMainCamObject	m_MainCamObject;
	/// <summary>
	/// All three camera components are found by tag in LoadCamera, which overwrites any value set
	/// in the Inspector.
	/// </summary>
	public Credit2ndCamObject	m_2ndCamObject;
	public CreditOrthoCamObject m_OrthoCamObject;
	
	// Wave Line
	public LineWaveObject		m_LineWaveObject;
	
	// White Out
	public CreditWhiteOutObject		m_WhiteOutObject;
	
	// UI
	public CreditUIObject			m_UIObject;
	
	// Line Effect
	public GameObject		m_objLineParticle		= null;
	public ParticleSystem	m_LineParticleSys		= null;
	
	// Fighting
	public GameObject		m_objFightingParticle	= null;
	public ParticleSystem	m_FightingParticleSys	= null;
	
	// Sprite Texture
	public SpriteTexObject	m_SpriteTexObject;
	
	// Sound
	public SoundObject		m_SoundObject;
	
	// Map
	private GameObject m_objMap		= null;
	
	// Boat
	private GameObject m_objBoat	= null;
	
	// Light
	public Transform	m_tmMainLight;
	public Transform	m_tm1stLandingLight;
	/// <summary>
	/// Both landing lights are copies of the main light made in SetLight and are parented to the
	/// map.
	/// </summary>
	public Transform	m_tm2ndLandingLight;
	
	// Water Surface
	public Transform	m_tmWaterSurface;
	
	// Sky
	public Transform	m_tmSky;
	
	// Far Object
	public Transform	m_tmFarObject;
	
	// Day Night Cycle
	public DayNightCycle	m_DayNightCycle;
	
	/// <summary>
	/// Update uses this as the index into m_delCreditFunc. The field is public, so other objects
	/// can also change it directly without going through SetCreditProcState.
	/// </summary>
	public CREDIT_STATE m_eCreditState;
	
	/// <summary>
	/// Holds nine handlers, each addressed by the integer value of its CREDIT_STATE. Start fills it
	/// after Init, and Update reads it only once the state is Idle or later.
	/// </summary>
	private UpdateCreditFunc[] m_delCreditFunc;
	
	// 로딩 체크
	private bool	m_bLoadFish;
	/// <summary>
	/// Together with m_bLoadFish, these flags decide when UpdateLoadingProgress reaches Ready.
	/// m_bLoadWater is set by the boat callback in SetBoat, not by the water texture load.
	/// </summary>
	private bool	m_bLoadWater;
	private bool	m_bLoadSound;
	
	void Start () {
		
		// Calls HideLoading once for each count in m_nLoadingcount. With a count of zero it is not
		// called at all.
		for( int i = 0; i < PluginManager.Instance.m_nLoadingcount; ++i )
		{
			PluginManager.Instance.HideLoading();
		}
		
		m_eCreditState = CREDIT_STATE.Invalid;
		
		Init();
		
	
		// Every CREDIT_STATE value used as an index here must lie between 0 and 8 to fit this
		// array.
		m_delCreditFunc = new UpdateCreditFunc[9];
		
		m_delCreditFunc[(int)CREDIT_STATE.Idle]	= UpdateIdle;
		m_delCreditFunc[(int)CREDIT_STATE.Ready]	= UpdateReady;
		m_delCreditFunc[(int)CREDIT_STATE.Casting]	= UpdateCasting;
		m_delCreditFunc[(int)CREDIT_STATE.Waiting]	= UpdateWaiting;
		m_delCreditFunc[(int)CREDIT_STATE.Hooking]	= UpdateHooking;
		m_delCreditFunc[(int)CREDIT_STATE.Braking]	= UpdateBraking;
		m_delCreditFunc[(int)CREDIT_STATE.Fighting]	= UpdateFighting;
		m_delCreditFunc[(int)CREDIT_STATE.Landing]	= UpdateLanding;
		m_delCreditFunc[(int)CREDIT_STATE.Ending]	= UpdateEnding;
	}
	
	/// <summary>
	/// Public entry that reruns Init. The map, boat, rod, reel, lure and fish loaders each destroy
	/// their previous object first, so a second run replaces those objects instead of duplicating
	/// them.
	/// </summary>
	public void			LoadStart()	{ Init(); }
	
	void Update () {
		
		// Nothing is dispatched while the state compares below Idle. The lure callback later sets
		// Idle, and UpdateLoadingProgress sets Ready.
		if ( m_eCreditState < CREDIT_STATE.Idle  )
			return;
		
		// For example, while the state is Waiting, this calls UpdateWaiting every frame until 4.5
		// seconds have accumulated.
		m_delCreditFunc[(int)m_eCreditState]();
		
	}
	
	
	#region Init
	// 초기화
	private void Init()
	{
		// LoadCamera runs first because the lure callback's LoadFishLine and LoadEtc, and
		// SetDayNightCycle at the end of the coroutine, all use the camera components it stores.
		LoadCamera();
		// Started by name as a coroutine, it runs alongside the rod chain. The two finish
		// independently, and both report into UpdateLoadingProgress.
		StartCoroutine("LoadMapEnv");
		LoadRod();
	}
	
	private void LoadCamera()
	{
		GameObject ObjMainCam = GameObject.FindWithTag("MainCamera");
		m_MainCamObject = ObjMainCam.GetComponent<CreditMainCamObject>();
		m_MainCamObject.SetCamState( MAIN_CAM_STATE.Idle );
		
		
		GameObject ObjSecondCam = GameObject.FindWithTag("SecondCamera");
		m_2ndCamObject = ObjSecondCam.GetComponent<Credit2ndCamObject>();
		
		GameObject ObjOrthoCam = GameObject.FindWithTag("OrthoCamera");
		m_OrthoCamObject = ObjOrthoCam.GetComponent<CreditOrthoCamObject>();
		
		// 수중 타일링 텍스쳐 (물결 효과 위에 반짝이게 출력.) - 절대 지우지 마시요.
		Resources.Load("Texture/LandingWaterDrop");
	}
	
	/// <summary>
	/// Stops the current background music, then creates a fresh holder object for SoundObject. The
	/// ambient sound starts and m_bLoadSound is set only when the Init callback runs.
	/// </summary>
	private		void	LoadSound()
	{
		SoundManager.Instance.StopBGM();
		GameObject ObjSound = new GameObject();
		ObjSound.name = "SoundDummyObject";
		UnityUtil.SetTag( ObjSound.transform, ObjSound.name, "Sound" );
		
		m_SoundObject = ObjSound.AddComponent<SoundObject>();
		m_SoundObject.Init( SCENE_PROC.InGame, delegate( bool bResult ) {
			m_SoundObject.PlayAmbientSound();	// Ambient는 Loading씬에서만 걸렸다가 해제한다. 여기서 다시 걸어준다.
			
			m_bLoadSound = true;
			UpdateLoadingProgress();
		});
	}
	
	private IEnumerator LoadMapEnv()
	{
		// Set only inside the water-texture callback, so the wait loop below holds the rest of
		// this coroutine until the water textures are applied.
		bool bMapLoadFinish = false;
		
		// Destroying the previous map lets a rerun of Init replace it.
		if( m_objMap )
			Destroy( m_objMap );
		
		string strMapName = "M_0002_02";
		
		MapLoader.LoadMap( strMapName, delegate( MapLoaderResult result ) {
			m_objMap = GameObject.Instantiate( result.goMap );
			m_objMap.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			
			//------------------------------------------------------------
			// 물 표면.
			
			if( UnityUtil.GetChild( m_objMap.transform, "msh_wave000", out m_tmWaterSurface ) )
			{
				// 에셋 툴에서 눕혀 놓은 각도와 원래 지오메트리의 각도를 동기화 해주자.
				
				// 이렇게 안 하면 렌더링 상에서는 문제가 없으나
				// 트랜스폼 자체의 각도가 이상해진다.
				// 후에 월드 맵 등에서 이 각도가 정확해야 함으로 잘 맞추어 주자.
				Vector3 vRot = m_tmWaterSurface.eulerAngles;
				vRot.x = -90.0f;
				m_tmWaterSurface.eulerAngles = vRot;
				
                m_tmWaterSurface.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/VertexLit (Only Directional Lights)");
				
				m_SpriteTexObject = m_tmWaterSurface.gameObject.AddComponent<SpriteTexObject>();
                m_tmWaterSurface.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/VertexLit (Only Directional Lights)");
				// SpriteTexObject animates the water as a 5 by 5 grid of cells at 30 frames per
				// second. Default loading is turned off so that the textures come from
				// FishLoader.LoadWater instead.
				m_SpriteTexObject.m_iTexNum			= 1;
				m_SpriteTexObject.m_iTotRowNum		= 5;
				m_SpriteTexObject.m_iTotColumnNum	= 5;
				m_SpriteTexObject.m_iAniFramePerSec	= 30;
				m_SpriteTexObject.m_fTotTexSize		= 1024.0f;
				m_SpriteTexObject.m_fUnitTexSize	= 204.0f;
				m_SpriteTexObject.m_fPadding		= 0.0f;
				
				m_SpriteTexObject.m_bUseLoadDefault = false;
				// The textures are applied before the component is enabled, and only after that is
				// the map counted as finished.
				FishLoader.Instance.LoadWater( 2, delegate( Texture[] waters ){
					m_SpriteTexObject.LoadTexture( waters );
					m_SpriteTexObject.enabled = true;
					
					bMapLoadFinish = true;
				
					// No load flag is set here, so this call only refreshes the bar with whatever
					// fish, boat and sound have already reported.
					UpdateLoadingProgress();
				});
			}
			else
			{
				DebugUtil.LogError( "Add Water Script FAILED!" );
			}
			
		});
		
		// Yields one frame at a time until bMapLoadFinish turns true.
		while ( !bMapLoadFinish )
		yield return null;
		
		//------------------------------------------------------------
		WorldMapData.nPrevMapPage = WorldMapData.nSelMapPage;
		// Records the previous page before selecting page 1.
		WorldMapData.nSelMapPage = 1;
		
		AddWaterScript();
		
		SetBoat();	// 보트는 양식장 맵에 있다.
		
		// The steps from here on need m_objMap from the callback: SetLight parents its landing
		// lights to it, and SetSky and SetFarObject search its children.
		SetLight();
		
		// 스카이.
		SetSky();
		
		// 배경.
		SetFarObject();
		
		// Reads the DayNightCycle component from the main camera found in LoadCamera.
		SetDayNightCycle();
	}
	
	private void AddWaterScript()
	{
	}
	
	// 보트.
	private void SetBoat()
	{
		// m_bLoadWater is set in this callback once the boat is instantiated and has its
		// BoatObject. It is one of the three flags UpdateLoadingProgress needs.
		if ( m_objBoat != null )
			Destroy( m_objBoat );
		
        string strBoatName = "M_0002_02";
		MapLoader.LoadBoat( strBoatName, delegate (MapLoaderResult result){
			m_objBoat = Instantiate( result.goBoat );
			m_objBoat.AddComponent<BoatObject>();
			
			m_bLoadWater = true;
			UpdateLoadingProgress();
		});
	}
	
	// 라이트.
	private void SetLight()
	{
		// This light stays at the scene root. The two landing lights below are parented to the
		// map, so they are destroyed along with it.
		GameObject ObjMainLight = new GameObject("MainLight");
		ObjMainLight.AddComponent<Light>();
		ObjMainLight.GetComponent<Light>().color			= Color.white;
		ObjMainLight.GetComponent<Light>().type			= LightType.Directional;
		ObjMainLight.GetComponent<Light>().cullingMask	= 524319;
		
		
		
		//--------------------------------------------------------
		// 메인 라이트.
		m_tmMainLight				= ObjMainLight.transform;
		m_tmMainLight.position			= MapEnvData.vLightPos;
		m_tmMainLight.eulerAngles		= MapEnvData.vLightRot;
		
		//--------------------------------------------------------
		// 낚시 라이트 (정)
		GameObject ObjLandingLight1st = Instantiate( ObjMainLight );
		// Instantiating the main light copies its Light component, so only layer, transform,
		// intensity, range and culling mask are changed below.
		ObjLandingLight1st.layer	= UnityLayer.Second_Object;
		m_tm1stLandingLight			= ObjLandingLight1st.transform;
		m_tm1stLandingLight.name = "LandingLight1st";
		m_tm1stLandingLight.parent	= m_objMap.transform;
		m_tm1stLandingLight.position = Vector3.zero;
		m_tm1stLandingLight.eulerAngles = new Vector3( 330.0f, 141.0f, 0.0f );
		
		m_tm1stLandingLight.GetComponent<Light>().type	= LightType.Directional;
		m_tm1stLandingLight.GetComponent<Light>().intensity = 7.0f;
		m_tm1stLandingLight.GetComponent<Light>().range = 3.5f;
		m_tm1stLandingLight.GetComponent<Light>().enabled = true;
		m_tm1stLandingLight.GetComponent<Light>().cullingMask		= 262656;
		
		//--------------------------------------------------------
		// 낚시 라이트 (반)
		GameObject ObjLandingLight2nd = Instantiate( ObjMainLight );
		ObjLandingLight2nd.layer	= UnityLayer.Second_Object;
		m_tm2ndLandingLight			= ObjLandingLight2nd.transform;
		m_tm2ndLandingLight.name = "LandingLight2nd";
		m_tm2ndLandingLight.parent	= m_objMap.transform;
		m_tm2ndLandingLight.position = Vector3.zero;
		m_tm2ndLandingLight.eulerAngles = new Vector3( 33.0f, 330.0f, 0.0f );
		
		m_tm2ndLandingLight.GetComponent<Light>().type		= LightType.Directional;
		m_tm2ndLandingLight.GetComponent<Light>().intensity = 7.0f;
		m_tm2ndLandingLight.GetComponent<Light>().range		= 3.5f;
		m_tm2ndLandingLight.GetComponent<Light>().enabled		= true;
		m_tm2ndLandingLight.GetComponent<Light>().cullingMask	= 262656;
	}
	
	// 스카이.
	private void SetSky()
	{
		// When the child is missing, this logs only if D.L is true and leaves the sky shader
		// untouched.
		if ( !UnityUtil.GetChild( m_objMap.transform, "msh_all_sky001", out m_tmSky ) )
		{
			if( D.L )
			    Debug.Log( "Get Sky Object FAILED!" );
			return;
		}
		
		// 자동으로 추가하는 부분.
        m_tmSky.GetComponent<Renderer>().material.shader				= Shader.Find("Custom/WC_Sky");
		
	}
	
	// 먼 배경.
	private void SetFarObject()
	{
		// Only stores the transform in m_tmFarObject; nothing else on it is changed.
		if ( !UnityUtil.GetChild( m_objMap.transform, "msh_m001_001", out m_tmFarObject ) )
		{
			if( D.L )
			    Debug.Log( "Get Far Object FAILED!" );
			return;
		}
		
	}
	
	
	//--------------------------------------------------------------------
	// 낚시대.
	public void	LoadRod()
	{
		// Continues to LoadReel from the callback whether or not the rod loaded, so the rod, reel
		// and lure load one after another.
		if( m_objRod )
			Destroy( m_objRod );
		
		string strItemCode = "Ro_0014_01";
		ItemLoader.LoadItem(this, strItemCode, (ItemLoadResult result) => {
			if ( result.go )
			{
				Quaternion qRod = Quaternion.identity;
				qRod.eulerAngles = TackleData.vRodInitRot;
				
				m_objRod					= result.go;
				m_objRod.transform.position	= TackleData.vRodInitPos;
				m_objRod.transform.rotation	= qRod;
				
				m_RodObject	= m_objRod.AddComponent<CreditRodObject>();
				m_RodObject.Init();
			}
			else
			{
				if( D.L ) Debug.Log( "Load Rod Object FAILED!" );
			}
			
			LoadReel();
		}, ItemLoader.ModelType.Rod);
	}

	// 릴.
	public void	LoadReel()
	{
		// 혹시 모르니.
		if( m_objReel )
			Destroy( m_objReel );
		
		string strItemCode = "Re_0014_01";
		ItemLoader.LoadItem(this, strItemCode, (ItemLoadResult result) => {
			if ( result.go )
			{
				m_objReel			= result.go;
				m_ReelObject		= m_objReel.AddComponent<CreditReelObject>();
				m_ReelObject.Init();
			}
			else
			{
				if( D.L ) Debug.Log( "Load Reel Object FAILED!" );
			}
			
			LoadLure();
		}, ItemLoader.ModelType.Reel);
	}

	// 루어.
	public void	LoadLure()
	{
		if( m_objLure )
			Destroy( m_objLure );
		
		string strItemCode   = "Ba_0016_01";
		ItemLoader.LoadItem(this, strItemCode, (ItemLoadResult result) => {
			if ( result.go )
			{
				// 인스턴스 생성하고 초기화.
				m_objLure		= result.go;
				m_LureObject	= m_objLure.AddComponent<CreditLureObject>();
				m_LureObject.Init();
			}
			else
			{
				if( D.L ) Debug.Log( "Load Lure Object FAILED!" );
			}
			
			// The remaining loads start only here because LoadFishLine reads the rod guide and the
			// lure transform, which both exist only after the earlier callbacks.
			LoadEffect();
			LoadFishLine();
			LoadFish();
			LoadSound();
			LoadEtc();
			
			// Idle is set here and UpdateLoadingProgress runs straight after. If fish, boat and
			// sound have all reported by now, the state ends as Ready rather than Idle.
			SetCreditProcState(CREDIT_STATE.Idle);
			UpdateLoadingProgress();
		}, ItemLoader.ModelType.Lure);
	}

	// 이펙트.
	private void	LoadEffect()
	{
		//---------------------------------------------
		// 수면 점핑 이펙트.
		string strJumpParticleName = "Effect/Prefabs/feb_efj001";
		
		m_objJumpParticle		= Instantiate(  Resources.Load( strJumpParticleName ) ) as GameObject;
		m_JumpParticleSys 		= m_objJumpParticle.GetComponent<ParticleSystem>();
		
		//---------------------------------------------
		// 수면 출현 이펙트.
		string strSplashParticleName = "Effect/Prefabs/feb_efs001";
		
		// The splash prefab is loaded once and instantiated twice: once for the splash effect and
		// once for the fighting effect below.
		Object objSplashParticle	= Resources.Load( strSplashParticleName );
		
		m_objSplashParticle 		= Instantiate(  objSplashParticle ) as GameObject;
		m_SplashParticleSys			= m_objSplashParticle.GetComponent<ParticleSystem>();;
		
		//---------------------------------------------
		// 물리 싸움 이펙트.
		// 어차피 리소스는 메모리상에 올라가있다.
		// 굳이 추가로 불러서 쓸 필요는 없다.
		
		
		
		m_objFightingParticle 	= Instantiate(  objSplashParticle ) as GameObject;
		m_FightingParticleSys	= m_objFightingParticle.GetComponent<ParticleSystem>();
		
		
		//-----------------------------------
        // 라인 추진 이펙트.
        string strLineParticleName = "Effect/Prefabs/feb_efl001";

		m_objLineParticle 		= Instantiate(  Resources.Load( strLineParticleName ) ) as GameObject;
		m_LineParticleSys	 	= m_objLineParticle.GetComponent<ParticleSystem>();
		
		
		//-----------------------------------
        // 라인 웨이브.
        GameObject ObjWaveLine = GameObject.FindWithTag("LineWaveObject");
		// The line-wave object is found by tag and initialised rather than loaded.
		m_LineWaveObject = ObjWaveLine.GetComponent<LineWaveObject>();
		m_LineWaveObject.Init();
	}
	
	// 라인.
	public void	LoadFishLine()
	{
		if( D.L ) Debug.Log( "Load Fish Line" );
		
		// The line component sits on the second camera, and Init ties it to the rod guide and the
		// lure transform.
		m_FishLineObject = m_2ndCamObject.GetComponent<CreditFishLineObject>();
		m_FishLineObject.Init( m_RodObject.GetGuide(), m_LureObject.GetTransform() );
	}
	
	// 물고기.
	public void LoadFish()
	{
		if( D.L ) Debug.Log( "Load Fish" );
		
		if( m_objFish )
			Destroy( m_objFish );
		
		string strFishName = "Fi_0079_01";	// 동네 잉어.
		
		// m_bLoadFish is set only after the fish is instantiated and its CreditFishObject is
		// initialised with Vector3.zero.
		FishLoader.LoadFish( GameData.GetFish( strFishName ), delegate(FishLoaderResult result)
		{
			m_objFish = Instantiate( result.go );
			m_FishObject = m_objFish.AddComponent<CreditFishObject>();
			m_FishObject.Init( Vector3.zero );
			
			m_bLoadFish = true;	// 로더 체크.
			UpdateLoadingProgress();
		});
	}
	
	private		void	LoadEtc()
	{
		GameObject ObjWhiteOut = GameObject.FindWithTag("WhiteOutObject");
		m_WhiteOutObject = ObjWhiteOut.GetComponent<CreditWhiteOutObject>();
		
		GameObject ObjUIObject = GameObject.FindWithTag("CreditUIObject");
		m_UIObject = ObjUIObject.GetComponent<CreditUIObject>();
		
		// Post effects start switched off. This call needs the ortho, second and main cameras
		// found in LoadCamera.
		ActivePostEffect( false );
	}
	
	private void		SetDayNightCycle()
	{
		m_DayNightCycle = m_MainCamObject.GetComponent<DayNightCycle>();
		m_DayNightCycle.InitCheatDayNightCycle( SCENE_PROC.Credit, DAY_NIGHT_CYCLE.StartSunsetTime );
	}
	#endregion
	
	#region CameraChanger
	//-------------------------------------------------------------------------
	public		void	ActivePostEffect( bool bActive )
	{
		// Option 확인
		if ( OptionInfo.bScreenEffect == false )
			bActive = false;
			
		// PostEffectType.bEnable is shared state. The parameterless overload compares against it
		// to skip camera switches that would change nothing.
		PostEffectType.bEnable = bActive;
		
		// Turning effects on enables the ortho camera, gives the second and ortho cameras
		// solid-colour clears and makes the main and second cameras render to textures. Turning
		// them off reverses each step and sets the clears to Nothing.
		if ( bActive )
		{
			m_OrthoCamObject.EnableOrthoCamera( true );
			
			m_2ndCamObject.SetClearFlag( CameraClearFlags.SolidColor );
			m_OrthoCamObject.SetClearFlag( CameraClearFlags.SolidColor );
			
			// 메인 카메라
			m_MainCamObject.ActiveRenderTexture( true );
			
			// 낚시줄
			m_2ndCamObject.ActiveRenderTexture( true );
		}
		else
		{
			m_OrthoCamObject.EnableOrthoCamera( false );
			
			m_2ndCamObject.SetClearFlag( CameraClearFlags.Nothing );
			m_OrthoCamObject.SetClearFlag( CameraClearFlags.Nothing );
			
			// 메인 카메라
			m_MainCamObject.ActiveRenderTexture( false );
			
			// 낚시줄
			m_2ndCamObject.ActiveRenderTexture( false );
		}
	}
	
	// Option에 의해 강제로 PostEffect를 끄는 버전
	public		void	ActivePostEffect()
	{
		// With the option off, all three effect flags are cleared first, so the check below always
		// takes the off path.
		if( OptionInfo.bScreenEffect == false )
		{
			bool bFalse = false;
			
			PostEffectType.bMotionBlur = bFalse;
			PostEffectType.bWaterRipple = bFalse;
			PostEffectType.bDOF = bFalse;
		}
		
		// Effects stay on while any of DOF, water ripple or motion blur is set. For example,
		// turning DOF off while ripple is on leaves them on. The early returns skip the camera
		// calls when bEnable already matches.
		if( PostEffectType.bDOF || PostEffectType.bWaterRipple || PostEffectType.bMotionBlur )
		{
			if( PostEffectType.bEnable )
				return;
			
			PostEffectType.bEnable = true;
			m_OrthoCamObject.EnableOrthoCamera( true );
			
			m_2ndCamObject.SetClearFlag( CameraClearFlags.SolidColor );
			m_OrthoCamObject.SetClearFlag( CameraClearFlags.SolidColor );
			
			// 메인 카메라
			m_MainCamObject.ActiveRenderTexture( true );
		
			// 낚시줄
			m_2ndCamObject.ActiveRenderTexture( true );
		}
		else
		{
			if( !PostEffectType.bEnable )
				return;
			
			PostEffectType.bEnable = false;
			m_OrthoCamObject.EnableOrthoCamera( false );
			
			m_2ndCamObject.SetClearFlag( CameraClearFlags.Nothing );
			m_OrthoCamObject.SetClearFlag( CameraClearFlags.Nothing );
			
			// 메인 카메라
			m_MainCamObject.ActiveRenderTexture( false );
		
			// 낚시줄
			m_2ndCamObject.ActiveRenderTexture( false );
		}
	}
	
	public	void	ActiveDOF( bool bActive )
	{
		if ( OptionInfo.bScreenEffect == false )
			bActive = false;
		
		PostEffectType.bDOF = bActive;
		
		// This only records the DOF flag; ActivePostEffect() then decides from all three flags
		// whether the cameras change.
		ActivePostEffect();
	}
	
	public	bool	ActiveWaterRipple( bool bActive, string strBumpTexName )
	{
		if ( OptionInfo.bScreenEffect == false )
			bActive = false;
		
		// 함수가 실패하면 false.
		bool bResult = m_OrthoCamObject.EnableWaterRipple( bActive, strBumpTexName );
		
		// The flag records bActive even when EnableWaterRipple reports failure. The caller learns
		// of a failure only through the returned value.
		PostEffectType.bWaterRipple	= bActive;
		ActivePostEffect();
		
		return bResult;
	}
	#endregion
	
	
	// 상태 설정 함수
	public void SetCreditProcState( CREDIT_STATE eState )
	{
		// Setting the current state again is a no-op.
		if( m_eCreditState == eState )
			return;
		
		m_eCreditState = eState;
	}
	
	
	// 상태 업데이트 함수
	private	void	UpdateIdle()		{}
	/// <summary>
	/// Runs for one frame. It moves the rod, lure, line, camera and fish to Ready, clears
	/// FightingInfo, and leaves Casting to be dispatched on the next frame.
	/// </summary>
	private	void	UpdateReady()		
	{ 
		m_RodObject.SetRodState( ROD_STATE.Ready );
		
		m_LureObject.SetLureState( LURE_STATE.Ready );
		
		m_FishLineObject.SetLineState( LINE_STATE.Ready );
		
		m_MainCamObject.SetCamState( MAIN_CAM_STATE.Ready );
		
		m_FishObject.SetFishState( FISH_STATE.Ready );
		
		FightingInfo.Reset();
		
		SetCreditProcState( CREDIT_STATE.Casting );
	}
	
	/// <summary>
	/// Resets m_AccumTime so that a later Waiting state counts its 4.5 seconds from here. It starts
	/// the rod wind-up and then parks in Idle; none of these handlers moves from Idle to Waiting.
	/// </summary>
	private	void	UpdateCasting()		
	{ 
		m_AccumTime = 0.0f;
		
		// 낚시대 캐스팅 모션
		m_RodObject.SetRodState( ROD_STATE.WindUp );
		
		SetCreditProcState( CREDIT_STATE.Idle );
	}
	
	private	void	UpdateWaiting()		
	{ 
		// At 60 frames per second, deltaTime is about 0.0167, so roughly 270 frames pass before
		// Hooking.
		m_AccumTime += Time.deltaTime;
		
		// 4.5초 동안 대기
		if(m_AccumTime < 4.5f)
			return;
		
		// The fish's whole hierarchy is moved to the Fish layer at the moment of the bite.
		UnityUtil.SetLayerRecursively( m_objFish, UnityLayer.Fish);
		
		SetCreditProcState( CREDIT_STATE.Hooking );
	}
	
	/// <summary>
	/// Runs for one frame. It starts the bite on the fish, line, rod, lure and camera, swaps the
	/// ambient sound for the fighting sound, and moves to Braking, whose handler is empty.
	/// </summary>
	private	void	UpdateHooking()		
	{ 
		
		m_FishObject.SetFishState( FISH_STATE.BiteLure );
		
		m_FishLineObject.EmitParticle( true );
		
		m_FishLineObject.SetLineState( LINE_STATE.CurveToStraight );
		
		m_RodObject.SetRodState( ROD_STATE.Hooking );
		
		m_LureObject.SetLureState( LURE_STATE.StopAnimate );
		
		m_MainCamObject.SetCamState( MAIN_CAM_STATE.FishChase );
		
		m_LineWaveObject.StopLineWaveParticle();
		
		PlayEffectSound( INGAME_EFFECT_SOUND.Hooking );
		
		m_SoundObject.StopAmbientSound();						// Ambient사운드 종료
		m_SoundObject.PlayFightingSound();						// Fighting 사운드 재생
		
		
		SetCreditProcState( CREDIT_STATE.Braking );
	}
	
	private	void	UpdateBraking()		
	{ 
	}
	
	private	void	UpdateFighting()	
	{ 
	}
	
	/// <summary>
	/// Hides the line and guide line and stops the line particles. It deactivates the rod and reel,
	/// switches back to ambient sound with the big landing effect, and then returns to Idle.
	/// </summary>
	private	void	UpdateLanding()		
	{ 
		m_FishLineObject.RenderLine( false );
		m_FishLineObject.RenderGuideLine( false );
	    
		m_FishLineObject.EmitParticle( false );
		
	    m_objRod.SetActive(false);
		m_objReel.SetActive(false);
		
		
		m_RodObject.SetRodState( ROD_STATE.Landing );
		
		m_FishObject.SetFishState( FISH_STATE.Landing );
		
		m_MainCamObject.SetCamState( MAIN_CAM_STATE.Landing );
		
		m_SoundObject.StopFightingSound();						// Fighting 사운드 종료
		m_SoundObject.PlayAmbientSound();						// Ambient 사운드 재생
		
		m_SoundObject.PlayEffectSound( INGAME_EFFECT_SOUND.LandingResultBig );
		
		SetCreditProcState( CREDIT_STATE.Idle );
	}
	
	private void		UpdateEnding()
	{
		// Ending only returns the state to Idle.
		SetCreditProcState( CREDIT_STATE.Idle );
	}
	
	
	#region Out Called Function
	/// <summary>
	/// These public wrappers let other objects reach the white-out and sound objects. They rely on
	/// LoadEtc and LoadSound having assigned those fields.
	/// </summary>
	public		void	SetWhiteOutState( WHITE_OUT_STATE eState )
	{
		m_WhiteOutObject.SetWhiteOutState( eState );
	}
	
	public		void	PlayFightingSound()
	{
		m_SoundObject.PlayFightingSound();
	}
	
	public		void	PlayEffectSound( INGAME_EFFECT_SOUND eSound )
	{
		m_SoundObject.PlayEffectSound( eSound );
	}
	
	public		void	StopEffectSound( INGAME_EFFECT_SOUND eSound )
	{
		m_SoundObject.StopEffectSound( eSound );
	}	
	
	
	private		void	StopAllSound()
	{	
		// Stops only the ambient sound.
		m_SoundObject.StopAmbientSound();
	}
	#endregion
	
	
	private	void	UpdateLoadingProgress()
	{
		// Progress starts at 0.33 and adds 0.33 each for the fish and boat flags: fish alone gives
		// 0.66, and fish plus boat gives 0.99. Sound adds nothing by itself. Only when all three
		// flags are set is progress forced to 1.0 and the state moved to Ready.
		float fProgress = 0.33f;
		
		if( m_bLoadFish )
			fProgress += 0.33f;
		
		if( m_bLoadWater )
			fProgress += 0.33f;
		
		if( m_bLoadFish
		 && m_bLoadWater 
		 && m_bLoadSound )
		{
			fProgress = 1.0f;
			
			SetCreditProcState( CREDIT_STATE.Ready );
		}
			
		// The value is sent on every call, including before Ready, so each loader's callback
		// refreshes the bar.
		LoadingCamera.UpdateProgress( fProgress );	
	}
}
