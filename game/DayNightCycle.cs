/*
 * Drives a scene's sky, main light, landing lights, distant-object tint and water mesh through a
 * day, sunset and night cycle, with a lightning effect at night. An Init method gathers scene
 * references from InGameProc, IntroMovie or CreditProc and resets the timing. Update then maps the
 * wall clock's minute and second, offset by the selected map page, onto six phases of one hour; in
 * cheat mode it instead advances one phase after each ten-second blend. Each phase has a Start
 * state whose handler runs SetDayNightCycle once to swap the water mesh and sky textures and reset
 * the blend, then hands over to a steady or blending state. Blending states raise m_fLerpT from 0
 * to 1 over m_fChangeTime seconds and apply it to the sky, the light and the far-object colour,
 * while the night state also runs a separate lightning state machine.
 */
using UnityEngine;

public class DayNightCycle : MonoBehaviour {
	/// <summary>
	/// Indexes into m_iTimeTotal; each value is the offset in seconds, counted from m_iStartSec
	/// within the hour, at which a phase ends. Max only sizes the array.
	/// </summary>
	private enum TIME_TOTAL
	{
		EndDayTime,//till day value
		EndDayToSunset,//start sunset value
		EndSunsetTime,//till sunset value
		EndSunsetToNight,//start night value
		EndNightTime,//till night value
		EndNightToNextDay,//till next day value (than door open time)
		Max
		
	}
	
	/// <summary>
	/// Set by InitSkyTexture so the next LoadSkyTexture call keeps the freshly loaded pair instead
	/// of shifting next into current; LoadSkyTexture clears it again.
	/// </summary>
	private bool m_bInitSkyTexture = false;
	private float m_fRestSec = 0.0f;
	/// <summary>
	/// Blend factor from 0 to 1 shared by every Interpolate method; SetDayNightCycle resets it to
	/// 0.
	/// </summary>
	private float m_fLerpT = 0.0f;
	/// <summary>
	/// Frame time summed since the current blending phase began, compared against m_fChangeTime.
	/// </summary>
	private float m_fAccumTime = 0.0f;
	
	/// <summary>
	/// Seconds into the hour that count as the start of the cycle, derived from the selected map
	/// page in InitSetting.
	/// </summary>
	private int m_iStartSec = 0;
	
	/// <summary>
	/// When true, UpdateCycle ignores the clock and phases advance only through ChangeNextState.
	/// </summary>
	private bool m_bCheat = false;
	
	/// <summary>
	/// True while a blending phase runs, which makes UpdateCycle skip the clock;
	/// UpdateInterpolation clears it once m_fChangeTime has passed.
	/// </summary>
	private bool m_bChangeTime = false;
	private float m_fChangeTime;
	
	/// <summary>
	/// Phase boundaries in seconds, indexed by TIME_TOTAL. The values must rise in TIME_TOTAL order
	/// because UpdateCycle tests them as an ascending chain.
	/// </summary>
	private int[] m_iTimeTotal;
	
	private SpriteTexObject m_SpriteTexObj;	// Script of WaterSurface
		
	//Water Surface
	private int m_iMeshNum = 0;
	/// <summary>
	/// Index of the mesh last placed on the water filter; -1 after InitWaterSurface so the first
	/// swap always happens.
	/// </summary>
	private int m_iOldMeshIdx;
	private Mesh[] m_meshWater;
	private MeshFilter m_meshfilterWater;
	
	//Light
	private int m_iLitTransNum;	
	/// <summary>
	/// Index into the MapEnvData light tables for the current phase; each blend runs from this
	/// entry to the next one modulo m_iLitTransNum.
	/// </summary>
	private int m_iLitIdx = 0;
	
	/// <summary>
	/// Written only by InterpolateLotusLightClr and public for other components to read.
	/// </summary>
	public Color m_clrLotus;
	private Transform m_tmMainLight = null;	
	private Transform m_tm1stLandingLight = null;
	private Transform m_tm2ndLandingLight = null;
	
	//Mtrl
	private int m_iFarMtrlNum = 0;
	private Transform m_tmFarObject = null;
	private Material[] m_mtrlFarObject;
	
	//Sky Mtrl
	private Material m_mtrlSky = null;
	private Texture2D m_texCurrSky = null;
	private Texture2D m_texNextSky = null;
	
	//In Game Object
	private InGameProc m_InGameProc = null;
	
	//DayTime Cycle
	private DAY_NIGHT_CYCLE m_eDNState;
	/// <summary>
	/// Always written together with m_eDNState by SetDayNightState, so it holds the same value
	/// whenever UpdateCycle reads it.
	/// </summary>
	private DAY_NIGHT_CYCLE m_ePrevDNState;
	
	/// <summary>
	/// Per-state handlers indexed by the DAY_NIGHT_CYCLE value and filled in Start; Update calls
	/// the one for m_eDNState each frame.
	/// </summary>
	private UpdateDNCycleFunc[] m_delUpdateDNFunc;
	
	// Door Nightmare
	private Color m_colorLightning;
	/// <summary>
	/// Main light colour last produced by InterpolateLightColor; the lightning fade returns the
	/// light to this colour.
	/// </summary>
	private Color m_colorMainLight;
	/// <summary>
	/// Random wait before the next bolt, set by SetLightningFlash.
	/// </summary>
	private float m_fLightningTime;
	private float m_fLightningAccum = 0.0f;
	/// <summary>
	/// Rate at which the flash fades, the reciprocal of its duration in seconds.
	/// </summary>
	private float m_fLightningDecay;

	private LIGHTNING_STATE m_eLightningState;
	
	/// <summary>
	/// Handlers indexed by LIGHTNING_STATE, run only from UpdateNightTime.
	/// </summary>
	private UpdateLightningFunc[] m_delUpdateLightningFunc;

	
	// Fish Kill
	public DelegateFadeInOutTiming m_delFadeInOutTiming = delegate( bool bUp ) {};

	// 날짜에 따라, DayNightCycle 정하기
	public void InitDayNightCycle( bool bInGame )
	{
		// In game the scene references come from the InGameProc singleton, otherwise from the
		// IntroMovie on the object tagged MainCamera; both branches assign the same set of fields.
		if( bInGame )
		{
			m_InGameProc = Singleton<InGameProc>.Instance;
			
			m_mtrlSky = m_InGameProc.m_tmSky.GetComponent<Renderer>().material;
			m_tmMainLight = m_InGameProc.m_tmMainLight;
			m_SpriteTexObj = m_InGameProc.m_SpriteTexObject;
			m_meshfilterWater = m_InGameProc.m_tmWaterSurface.GetComponent<MeshFilter>();

			m_tmFarObject = m_InGameProc.m_tmFarObject;
		
			m_tm1stLandingLight = m_InGameProc.m_tm1stLandingLight;
			m_tm2ndLandingLight = m_InGameProc.m_tm2ndLandingLight;                                     
			
			// The first landing light gets a fixed grey at intensity 6 until UpdateFishLight
			// overrides it per phase.
			m_tm1stLandingLight.GetComponent<Light>().intensity = 6.0f;
			m_tm1stLandingLight.GetComponent<Light>().color = new Color(0.7747f, 0.7747f, 0.7747f, 1.0f);
		}
		else	// Intro
		{
			GameObject objCamera = GameObject.FindWithTag( "MainCamera" );
			IntroMovie IntroProc = objCamera.GetComponent<IntroMovie>();
			
			m_mtrlSky = IntroProc.m_tmSky.GetComponent<Renderer>().material;
			m_tmMainLight = IntroProc.m_tmMainLight;
			m_SpriteTexObj = IntroProc.m_SpriteTexObject;
			m_meshfilterWater = IntroProc.m_tmWaterSurface.GetComponent<MeshFilter>();
			
			m_tmFarObject = IntroProc.m_tmFarObject;

			m_tm1stLandingLight = IntroProc.m_tm1stLandingLight;
			m_tm2ndLandingLight = IntroProc.m_tm2ndLandingLight;
			
			m_tm1stLandingLight.GetComponent<Light>().intensity = 6.0f;
			m_tm1stLandingLight.GetComponent<Light>().color = new Color(0.7747f, 0.7747f, 0.7747f, 1.0f);
		}
		
		// InitSetting resets the flags and the time table, and InitFarObject and InitWaterSurface
		// rely on the transforms assigned above. No state is entered here: m_eDNState is left at
		// Max and the first UpdateCycle picks a phase from the clock.
		InitSetting();		
		InitSky();
		InitLight();
		InitFarObject();
		InitWaterSurface();
	}	
	
	// 치트키로 DayNightCycle 설정
	public void InitCheatDayNightCycle( SCENE_PROC eProc, DAY_NIGHT_CYCLE eCycle )
	{
		// Gathers the same references as InitDayNightCycle and adds the Credit scene, whose
		// CreditProc sits on the MainCamera object; any other SCENE_PROC leaves the fields as they
		// were.
		switch( eProc )
		{
		case SCENE_PROC.InGame:
			m_InGameProc = Singleton<InGameProc>.Instance;
			
			m_mtrlSky = m_InGameProc.m_tmSky.GetComponent<Renderer>().material;
			m_tmMainLight = m_InGameProc.m_tmMainLight;
			m_SpriteTexObj = m_InGameProc.m_SpriteTexObject;
			m_meshfilterWater = m_InGameProc.m_tmWaterSurface.GetComponent<MeshFilter>();		
			
			m_tmFarObject = m_InGameProc.m_tmFarObject;

			m_tm1stLandingLight = m_InGameProc.m_tm1stLandingLight;
			m_tm2ndLandingLight = m_InGameProc.m_tm2ndLandingLight;

			m_tm1stLandingLight.GetComponent<Light>().intensity = 6.0f;
			m_tm1stLandingLight.GetComponent<Light>().color = new Color(0.7747f, 0.7747f, 0.7747f, 1.0f);
			break;
		case SCENE_PROC.Intro:
			GameObject objCamera = GameObject.FindWithTag( "MainCamera" );
			IntroMovie IntroProc = objCamera.GetComponent<IntroMovie>();
			
			m_mtrlSky = IntroProc.m_tmSky.GetComponent<Renderer>().material;
			m_tmMainLight = IntroProc.m_tmMainLight;
			m_SpriteTexObj = IntroProc.m_SpriteTexObject;
			m_meshfilterWater = IntroProc.m_tmWaterSurface.GetComponent<MeshFilter>();
			
			m_tmFarObject = IntroProc.m_tmFarObject;

			m_tm1stLandingLight = IntroProc.m_tm1stLandingLight;
			m_tm2ndLandingLight = IntroProc.m_tm2ndLandingLight;
			
			m_tm1stLandingLight.GetComponent<Light>().intensity = 6.0f;
			m_tm1stLandingLight.GetComponent<Light>().color = new Color(0.7747f, 0.7747f, 0.7747f, 1.0f);
			break;
			
		case SCENE_PROC.Credit:
			GameObject objCreditCamera = GameObject.FindWithTag( "MainCamera" );
			CreditProc CreditProc = objCreditCamera.GetComponent<CreditProc>();
			
			m_mtrlSky = CreditProc.m_tmSky.GetComponent<Renderer>().material;
			m_tmMainLight = CreditProc.m_tmMainLight;
			m_SpriteTexObj = CreditProc.m_SpriteTexObject;
			m_meshfilterWater = CreditProc.m_tmWaterSurface.GetComponent<MeshFilter>();
			
			m_tmFarObject = CreditProc.m_tmFarObject;

			m_tm1stLandingLight = CreditProc.m_tm1stLandingLight;
			m_tm2ndLandingLight = CreditProc.m_tm2ndLandingLight;
			
			m_tm1stLandingLight.GetComponent<Light>().intensity = 6.0f;
			m_tm1stLandingLight.GetComponent<Light>().color = new Color(0.7747f, 0.7747f, 0.7747f, 1.0f);
			
			break;
		}
		
		// The cheat setting leaves m_iStartSec and the state untouched; the state is chosen by
		// eCycle below.
		InitCheatSetting();
		InitSky();
		InitLight();
		InitFarObject();
		InitWaterSurface();
		// Loads the sky pair for eCycle and sets m_bInitSkyTexture, so when eCycle is a Start
		// state, its handler's LoadSkyTexture keeps this pair on the next frame.
		InitSkyTexture( eCycle );
		
		SetDayNightState( eCycle );
	}
	
	public bool IsNightTime() // 밤에 순서에 누르면 안된다.
	{
		bool bNight = false;
		
		// 밤 아니고 통상적인 상황 인지 체크
		switch( m_eDNState )
		{
		case DAY_NIGHT_CYCLE.StartDayTime:
		case DAY_NIGHT_CYCLE.DayTime:
		case DAY_NIGHT_CYCLE.StartDayToSunset:
		case DAY_NIGHT_CYCLE.DayToSunset:
		case DAY_NIGHT_CYCLE.StartSunsetTime:
		case DAY_NIGHT_CYCLE.SunsetTime:
			bNight = false;
			break;
		case DAY_NIGHT_CYCLE.StartSunsetToNight:
		case DAY_NIGHT_CYCLE.SunsetToNight:
		case DAY_NIGHT_CYCLE.StartNightTime:
		case DAY_NIGHT_CYCLE.NightTime:
		case DAY_NIGHT_CYCLE.StartNightToNextDay:
		case DAY_NIGHT_CYCLE.NightToNextDay:
			bNight = true;
			break;
		}
		
		return bNight;
	}
	
	private void InitSky()
	{
		m_texCurrSky = null;
		m_texNextSky = null;
	}
	
	private void InitLight()
	{
		// Number of main-light entries the blends cycle through; index 2 wraps back to 0 in the
		// Interpolate methods.
		m_iLitTransNum = 3;
	}
	
	private void InitWaterSurface()
	{
		// Five water meshes, one for each index 0 to 4 used by SetDayNightCycle.
		m_iMeshNum = 5;
		
		m_iOldMeshIdx = -1;
	
		GameObject obj = null;
		string strPath = "Map/WaterSurface/msh_wave";
		
		m_meshWater = new Mesh[m_iMeshNum];
		
		for ( int i = 0; i < m_iMeshNum; ++i )
		{
			// Builds paths with a three-digit suffix, so index 3 gives msh_wave003.
			strPath = string.Format( "{0}{1:000}", "Map/WaterSurface/msh_wave", i );
			
			// Each loaded prefab is instantiated only to take its mesh, and the instance is then
			// deactivated so it is not shown.
			obj = Instantiate(Resources.Load (strPath)) as GameObject;
			if ( obj )
			{
				m_meshWater[i] = obj.GetComponent<MeshFilter>().mesh;
				obj.gameObject.SetActive( false );
			}
			else
				m_meshWater[i] = null;
		}
	}
	
	private void InitFarObject()
	{
		// One material per direct child of the far-object transform; deeper descendants are not
		// included.
		m_iFarMtrlNum = m_tmFarObject.childCount;
		m_mtrlFarObject = new Material[m_iFarMtrlNum];
		
		GameObject obj = null;
		for ( int i = 0; i < m_iFarMtrlNum; ++i )
		{
			obj = m_tmFarObject.GetChild(i).gameObject;
			if ( obj )
			{
				// Renderer.material gives this renderer its own material instance, so setting the
				// shader here and _Color later affects only this child.
				m_mtrlFarObject[i] = obj.GetComponent<Renderer>().material;
				m_mtrlFarObject[i].shader = Shader.Find("Custom/RGB_A_VertexLit");
			}
			else
			{
				m_mtrlFarObject[i] = null;
			}
		}
		
		
	}
	
	void Start()
	{
		// Both states are reset to Invalid here, so any state set by an Init call made before
		// Start runs is replaced.
		m_eDNState = DAY_NIGHT_CYCLE.Invalid;
		m_ePrevDNState = DAY_NIGHT_CYCLE.Invalid;
		
		// Each DAY_NIGHT_CYCLE value from StartDayTime to NightToNextDay gets its handler; Max
		// sizes the array.
		m_delUpdateDNFunc = new UpdateDNCycleFunc[(int)DAY_NIGHT_CYCLE.Max];
		m_delUpdateDNFunc[(int)DAY_NIGHT_CYCLE.StartDayTime] = UpdateStartDayTime;
		m_delUpdateDNFunc[(int)DAY_NIGHT_CYCLE.DayTime] = UpdateDayTime;
		m_delUpdateDNFunc[(int)DAY_NIGHT_CYCLE.StartDayToSunset] = UpdateStartDayToSunset;
		m_delUpdateDNFunc[(int)DAY_NIGHT_CYCLE.DayToSunset] = UpdateDayToSunset;
		m_delUpdateDNFunc[(int)DAY_NIGHT_CYCLE.StartSunsetTime] = UpdateStartSunsetTime;
		m_delUpdateDNFunc[(int)DAY_NIGHT_CYCLE.SunsetTime] = UpdateSunsetTime;
		m_delUpdateDNFunc[(int)DAY_NIGHT_CYCLE.StartSunsetToNight] = UpdateStartSunsetToNight;
		m_delUpdateDNFunc[(int)DAY_NIGHT_CYCLE.SunsetToNight] = UpdateSunsetToNight;
		m_delUpdateDNFunc[(int)DAY_NIGHT_CYCLE.StartNightTime] = UpdateStartNightTime;
		m_delUpdateDNFunc[(int)DAY_NIGHT_CYCLE.NightTime] = UpdateNightTime;
		m_delUpdateDNFunc[(int)DAY_NIGHT_CYCLE.StartNightToNextDay] = UpdateStartNightToNextDay;
		m_delUpdateDNFunc[(int)DAY_NIGHT_CYCLE.NightToNextDay] = UpdateNightToNextDay;

		// lightning
		m_eLightningState = LIGHTNING_STATE.Invalid;

		// Lightning starts at Invalid and becomes Idle only when the night phase begins.
		m_delUpdateLightningFunc = new UpdateLightningFunc[(int)LIGHTNING_STATE.Max];
		
		m_delUpdateLightningFunc[(int)LIGHTNING_STATE.Idle] = UpdateIdle;
		m_delUpdateLightningFunc[(int)LIGHTNING_STATE.StartBolt] = UpdateStartBolt;
		m_delUpdateLightningFunc[(int)LIGHTNING_STATE.StartLightning] = UpdateStartLightning;
		m_delUpdateLightningFunc[(int)LIGHTNING_STATE.Lightning] = UpdateLightning;
		m_delUpdateLightningFunc[(int)LIGHTNING_STATE.EndLightning] = UpdateEndLightning;
	}
	
	void Update () 
	{
		// Skips all cycle work while the state has a negative enum value.
		if( m_eDNState < 0 )
			return;
		
		// DayNight Cycle =================================	
		UpdateCycle();
		// UpdateCycle runs first, so when the clock changes the phase, the new state's handler
		// runs in the same frame.
		m_delUpdateDNFunc[ (int)m_eDNState ]();
	}
	
	// Function of Initializing ======
	public void InitSetting()
	{
		m_bCheat = false;
		m_bInitSkyTexture = false;
		m_bChangeTime = false;
		// Length in seconds of every blend; it matches the 10-second gap between each blending
		// phase's bounds below.
		m_fChangeTime = 10.0f;
		// Max matches none of the states UpdateCycle tests for an early return, so the first
		// UpdateCycle always enters a Start state taken from the clock.
		m_eDNState = DAY_NIGHT_CYCLE.Max;
		
		// Works out as ((page % 7) * 15 % 60) minutes, in seconds. Page 5 gives 5*15=75 and
		// 75%60=15, so 900 seconds; page 4 gives 60%60=0. For a non-negative page the result is
		// always a multiple of 900.
		m_iStartSec = ( WorldMapData.nSelMapPage % 7 * 15 ) % 60 * 60;
		
		m_iTimeTotal = new int[(int)TIME_TOTAL.Max];
		// Within one hour of 3600 seconds: day runs from 0 to 1200, then a 10-second blend to
		// sunset, sunset until 2400, a 10-second blend to night, night until 3590, and a final
		// 10-second blend back to day.
		m_iTimeTotal[(int)TIME_TOTAL.EndDayTime] = 1200;
		m_iTimeTotal[(int)TIME_TOTAL.EndDayToSunset] = 1210;
		m_iTimeTotal[(int)TIME_TOTAL.EndSunsetTime] = 2400;
		m_iTimeTotal[(int)TIME_TOTAL.EndSunsetToNight] = 2410;
		m_iTimeTotal[(int)TIME_TOTAL.EndNightTime] = 3590;
		m_iTimeTotal[(int)TIME_TOTAL.EndNightToNextDay] = 3600;
	}
	
	public void InitCheatSetting()
	{
		m_bCheat = true;
		m_bInitSkyTexture = false;
		m_fAccumTime = 0.0f;
		m_bChangeTime = false;
		m_fChangeTime = 10.0f;
		

		m_iTimeTotal = new int[(int)TIME_TOTAL.Max];
		// These bounds lie far above any clock value, and UpdateCycle returns early in cheat mode
		// anyway, so phases change only through ChangeNextState.
		m_iTimeTotal[(int)TIME_TOTAL.EndDayTime] = 100000;
		m_iTimeTotal[(int)TIME_TOTAL.EndDayToSunset] = 100000;
		m_iTimeTotal[(int)TIME_TOTAL.EndSunsetTime] = 100000;
		m_iTimeTotal[(int)TIME_TOTAL.EndSunsetToNight] = 100000;
		m_iTimeTotal[(int)TIME_TOTAL.EndNightTime] = 100000;
		m_iTimeTotal[(int)TIME_TOTAL.EndNightToNextDay] = 100000;
	}
	
	void InitCurrDayNightState()
	{
		// Picks the Start state for the current minute and second without the m_iStartSec offset
		// that UpdateCycle applies.
		System.DateTime date = System.DateTime.Now;
		int iSecond = date.Minute * 60 + date.Second;
		
		if ( iSecond < m_iTimeTotal[(int)TIME_TOTAL.EndDayTime] )
		{
			SetDayNightState( DAY_NIGHT_CYCLE.StartDayTime );
		}
		else if ( iSecond < m_iTimeTotal[(int)TIME_TOTAL.EndDayToSunset] )
		{
			SetDayNightState( DAY_NIGHT_CYCLE.StartDayToSunset );
		}
		else if ( iSecond < m_iTimeTotal[(int)TIME_TOTAL.EndSunsetTime] )
		{
			SetDayNightState( DAY_NIGHT_CYCLE.StartSunsetTime );
		}
		else if ( iSecond < m_iTimeTotal[(int)TIME_TOTAL.EndSunsetToNight] )
		{
			SetDayNightState( DAY_NIGHT_CYCLE.StartSunsetToNight );
		}
		else if ( iSecond < m_iTimeTotal[(int)TIME_TOTAL.EndNightTime] )
		{
			SetDayNightState( DAY_NIGHT_CYCLE.StartNightTime );
		}
		else
		{
			SetDayNightState( DAY_NIGHT_CYCLE.StartNightToNextDay );
		}
	}
	
	
	void OnDestroy() 
	{
		m_texCurrSky = null;
		m_texNextSky = null;
		
		// Clears both sky slots on the material so it no longer references the loaded textures.
		if( m_mtrlSky != null )
		{
			m_mtrlSky.SetTexture("_MainTex", null);
			m_mtrlSky.SetTexture("_Texture2", null);
		}
	}
	
	// Function of DayNightState ======
	public DAY_NIGHT_CYCLE GetDayNightState()
	{
		return m_eDNState;
	}
	
	public void SetDayNightState( DAY_NIGHT_CYCLE eState )
	{
		// Both fields receive the same value, so m_ePrevDNState never lags behind m_eDNState.
		m_eDNState = eState;
		m_ePrevDNState = m_eDNState;
	}
	
	
	// FSM of DayNightState ======
	private void UpdateStartDayTime()
	{
		// Start handlers run once: they apply the phase's mesh, sky and starting lighting, then
		// move to the steady state, whose handler runs from the next frame.
		SetDayNightCycle();
		SetDayNightState( DAY_NIGHT_CYCLE.DayTime );
	}
	
	/// <summary>
	/// Steady phases do nothing per frame; only UpdateCycle or ChangeNextState moves them on.
	/// </summary>
	private void UpdateDayTime()
	{
	}
	
	private void UpdateStartDayToSunset()
	{
		// Blending Start handlers also restart m_fAccumTime so the blend begins at 0.
		m_fAccumTime = 0.0f;
		SetDayNightCycle();
		SetDayNightState(DAY_NIGHT_CYCLE.DayToSunset);
	}
	
	private void UpdateDayToSunset()
	{
		// Blend states advance the interpolation every frame. After m_fChangeTime they stay here,
		// holding the last applied values, until the clock or cheat mode moves on.
		UpdateInterpolation();
	}
	
	private void UpdateStartSunsetTime()
	{
		SetDayNightCycle();
		SetDayNightState(DAY_NIGHT_CYCLE.SunsetTime);
	}
	
	private void UpdateSunsetTime()
	{
	}
	
	private void UpdateStartSunsetToNight()
	{
		m_fAccumTime = 0.0f;
		SetDayNightCycle();
		SetDayNightState(DAY_NIGHT_CYCLE.SunsetToNight);
	}
	
	private void UpdateSunsetToNight()
	{
		UpdateInterpolation();
	}
	
	private void UpdateStartNightTime()
	{
		SetDayNightCycle();
		SetDayNightState(DAY_NIGHT_CYCLE.NightTime);
		// Entering night arms the lightning state machine.
		m_eLightningState = LIGHTNING_STATE.Idle;
	}
	
	private void UpdateNightTime()
	{
		// 공짜 벼락 
		if ( m_eLightningState < 0 )
			return;
		
		// Runs the lightning handler for the current LIGHTNING_STATE; the check above skips
		// negative values.
		m_delUpdateLightningFunc[(int)m_eLightningState]();
	}
	
	private void UpdateStartNightToNextDay()
	{
		m_fAccumTime = 0.0f;
		SetDayNightCycle();
		SetDayNightState(DAY_NIGHT_CYCLE.NightToNextDay);
	}
	
	private void UpdateNightToNextDay()
	{
		UpdateInterpolation();
	}
	
	// Function of Updating ======
	private void UpdateInterpolation()
	{
		// Frame time keeps accumulating after the blend ends, so every later frame takes the first
		// branch.
		m_fAccumTime = Time.deltaTime + m_fAccumTime;
		
		if( m_fAccumTime > m_fChangeTime )
		{	
			// Lets UpdateCycle consult the clock again from the next frame.
			m_bChangeTime = false;
			
			//치트 전환 ==========================		
			if( m_bCheat == true )
			{
				// In cheat mode the clock is ignored, so the next phase is entered here once the
				// blend has run its full time.
				ChangeNextState();
			}
			
		}
		else
		{
			// Example: 2.5 s into a 10 s blend gives t = 0.25.
			m_fLerpT = m_fAccumTime/m_fChangeTime;
			m_fLerpT = Mathf.Clamp( m_fLerpT, 0.0f, 1.0f );
			
			InterpolateSky();			
			InterpolateLightColor();
			InterpolateLightIntensity();
			InterpolateFarObject();
		}
	}
	
	void UpdateCycle()
	{
		if( m_bCheat == true )
			return;
		
		if( m_bChangeTime == true )
			return;
		
		System.DateTime date = System.DateTime.Now;
		// Seconds into the current wall-clock hour, 0 to 3599. Hours are ignored, so the cycle
		// repeats every hour.
		int iSecond = date.Minute * 60 + date.Second;
		
		int iElapseSec = iSecond - m_iStartSec;
		
		if( iElapseSec < 0 )
		{
			// Wraps across the hour. With m_iStartSec at 900 and the clock at second 300, 300-900
			// is negative, so elapsed becomes 3600-900+300 = 3000, which falls in night time.
			iElapseSec = 3600 - m_iStartSec + iSecond;	
		}
		
		if ( iElapseSec < m_iTimeTotal[(int)TIME_TOTAL.EndDayTime] )
		{		
			// Returning while the phase's steady or blending state is active keeps its Start
			// handler from rerunning every frame.
			if( m_eDNState == DAY_NIGHT_CYCLE.DayTime )
				return;
			
			// Since SetDayNightState writes the same value to both fields, this compares the
			// current state. The sky pair is loaded from scratch only when this phase was not
			// reached from the state that normally precedes it, such as on the first frame or
			// after the clock jumps.
			if ( m_ePrevDNState != DAY_NIGHT_CYCLE.NightToNextDay )
			{
				InitSkyTexture( DAY_NIGHT_CYCLE.StartDayTime );
			}
			
			m_bChangeTime = false;
			SetDayNightState( DAY_NIGHT_CYCLE.StartDayTime );
		}
		else if ( iElapseSec < m_iTimeTotal[(int)TIME_TOTAL.EndDayToSunset] )
		{
			if( m_eDNState == DAY_NIGHT_CYCLE.DayToSunset )
				return;
			
			if( m_ePrevDNState != DAY_NIGHT_CYCLE.DayTime )
			{
				InitSkyTexture( DAY_NIGHT_CYCLE.StartDayToSunset );
			}
			
			// Blending phases set m_bChangeTime so the clock is ignored until UpdateInterpolation
			// has run the full m_fChangeTime.
			m_bChangeTime = true;
			SetDayNightState( DAY_NIGHT_CYCLE.StartDayToSunset );
		}
		else if ( iElapseSec < m_iTimeTotal[(int)TIME_TOTAL.EndSunsetTime] )
		{
			if( m_eDNState == DAY_NIGHT_CYCLE.SunsetTime )
				return;
			
			if( m_ePrevDNState != DAY_NIGHT_CYCLE.DayToSunset )
			{
				InitSkyTexture( DAY_NIGHT_CYCLE.StartSunsetTime );
			}
			
			m_bChangeTime = false;
			SetDayNightState( DAY_NIGHT_CYCLE.StartSunsetTime );
		}
		else if ( iElapseSec < m_iTimeTotal[(int)TIME_TOTAL.EndSunsetToNight] )
		{
			if( m_eDNState == DAY_NIGHT_CYCLE.SunsetToNight )
				return;
			
			if( m_ePrevDNState != DAY_NIGHT_CYCLE.SunsetTime )
			{
				InitSkyTexture( DAY_NIGHT_CYCLE.StartSunsetToNight );
			}
			
			m_bChangeTime = true;			
			SetDayNightState( DAY_NIGHT_CYCLE.StartSunsetToNight );
			
			// Notifies listeners that the night transition has begun; this is the only place the
			// class invokes the delegate.
			m_delFadeInOutTiming( false ); // start to night
		}
		else if ( iElapseSec < m_iTimeTotal[(int)TIME_TOTAL.EndNightTime] )
		{
			if( m_eDNState == DAY_NIGHT_CYCLE.NightTime )
				return;
			
			if( m_ePrevDNState != DAY_NIGHT_CYCLE.SunsetToNight )
			{
				InitSkyTexture( DAY_NIGHT_CYCLE.StartNightTime );
			}
		
			m_bChangeTime = false;	
			SetDayNightState( DAY_NIGHT_CYCLE.StartNightTime );
		}
		else
		{
			if( m_eDNState == DAY_NIGHT_CYCLE.NightToNextDay )
				return;
			
			if( m_ePrevDNState != DAY_NIGHT_CYCLE.NightTime )
			{
				InitSkyTexture( DAY_NIGHT_CYCLE.StartNightToNextDay );
			}
			
			m_bChangeTime = true;
			SetDayNightState( DAY_NIGHT_CYCLE.StartNightToNextDay );
		}
	}
	
	//================================
	
	
	// Function of Setting ======
	// 메뉴용
	public void UpdateFishLight()
	{
		// The second landing light first copies the main light colour, and some phases below then
		// override it with a fixed tint.
		m_tm2ndLandingLight.GetComponent<Light>().color = m_tmMainLight.GetComponent<Light>().color;
		
		switch( m_eDNState )
		{
		case DAY_NIGHT_CYCLE.StartDayTime:
		case DAY_NIGHT_CYCLE.DayTime:
			m_tm1stLandingLight.GetComponent<Light>().intensity = 7.0f;
			m_tm2ndLandingLight.GetComponent<Light>().intensity = 1.54f;
			break;
		case DAY_NIGHT_CYCLE.StartDayToSunset:
		case DAY_NIGHT_CYCLE.DayToSunset:
			m_tm1stLandingLight.GetComponent<Light>().intensity = 7.0f;
			m_tm2ndLandingLight.GetComponent<Light>().intensity = 1.875f;
			break;
		case DAY_NIGHT_CYCLE.StartSunsetTime:
		case DAY_NIGHT_CYCLE.SunsetTime:
			m_tm1stLandingLight.GetComponent<Light>().intensity = 8.0f;			
			m_tm2ndLandingLight.GetComponent<Light>().intensity = 1.875f;
			m_tm2ndLandingLight.GetComponent<Light>().color = new Color(0.82352f, 0.58823f, 0.58823f, 1.0f);

			break;
		case DAY_NIGHT_CYCLE.StartSunsetToNight:
		case DAY_NIGHT_CYCLE.SunsetToNight:
			m_tm1stLandingLight.GetComponent<Light>().intensity = 8.0f;
			m_tm2ndLandingLight.GetComponent<Light>().intensity = 1.875f;
			m_tm2ndLandingLight.GetComponent<Light>().color = new Color(0.72352f, 0.58823f, 0.58823f, 1.0f);
			break;
		case DAY_NIGHT_CYCLE.StartNightTime:
		case DAY_NIGHT_CYCLE.NightTime:
			m_tm1stLandingLight.GetComponent<Light>().intensity = 8.0f;
			m_tm2ndLandingLight.GetComponent<Light>().intensity = 2.375f;
			m_tm2ndLandingLight.GetComponent<Light>().color = new Color(0.58823f, 0.58823f, 0.82352f, 1.0f);
			break;
		case DAY_NIGHT_CYCLE.StartNightToNextDay:
		case DAY_NIGHT_CYCLE.NightToNextDay:
			m_tm1stLandingLight.GetComponent<Light>().intensity = 8.0f;			
			m_tm2ndLandingLight.GetComponent<Light>().intensity = 2.125f;
			m_tm2ndLandingLight.GetComponent<Light>().color = new Color(0.58823f, 0.58823f, 0.72352f, 1.0f);
			break;
		// Any state outside the cycle, such as Max before the first phase, gets these fallback
		// intensities.
		default:
			m_tm1stLandingLight.GetComponent<Light>().intensity = 1.4f;
			m_tm2ndLandingLight.GetComponent<Light>().intensity = 1.75f;
			break;
		}				
		
	}
	
	public void SetDayNightCycle()
	{
		int iMeshIdx = 0;
		// Random.Range with int arguments excludes the upper bound, so this is 0 or 1 and picks
		// one of two sky variants.
		int iRandNum = Random.Range(0, 2);
		
		if( iRandNum > 1 )
			iRandNum = 1;
		
		string strSkyPath = null;
		
		// Each phase chooses a water mesh, a light-table index and the sky texture to blend
		// toward; steady phases pass null so the target sky slot keeps its texture.
		switch( m_eDNState )
		{
		case DAY_NIGHT_CYCLE.StartDayTime:
		case DAY_NIGHT_CYCLE.DayTime:
			iMeshIdx = 0;
			m_iLitIdx = 0;
			strSkyPath =null;
			break;
		case DAY_NIGHT_CYCLE.StartDayToSunset:
		case DAY_NIGHT_CYCLE.DayToSunset:
			iMeshIdx = 1;
			m_iLitIdx = 0;
			strSkyPath = string.Format("{0}{1:000}", "Map/Sky/tex_sunset_", iRandNum );
			break;
		case DAY_NIGHT_CYCLE.StartSunsetTime:
		case DAY_NIGHT_CYCLE.SunsetTime:
			iMeshIdx = 2;
			m_iLitIdx = 1;
			strSkyPath =null;
			break;
		case DAY_NIGHT_CYCLE.StartSunsetToNight:
		case DAY_NIGHT_CYCLE.SunsetToNight:
			iMeshIdx = 3;
			m_iLitIdx = 1;
			strSkyPath = string.Format("{0}{1:000}", "Map/Sky/tex_night_", 0 );
			break;
		case DAY_NIGHT_CYCLE.StartNightTime:
		case DAY_NIGHT_CYCLE.NightTime:
			iMeshIdx = 4;
			m_iLitIdx = 2;
			strSkyPath = null;
			break;
		case DAY_NIGHT_CYCLE.StartNightToNextDay:
		case DAY_NIGHT_CYCLE.NightToNextDay:
			// The night-to-day blend starts from mesh 2, the same mesh as sunset.
			iMeshIdx = 2;
			m_iLitIdx = 2;
			strSkyPath = string.Format( "{0}{1:000}", "Map/Sky/tex_day_", iRandNum );
			break;
		default:
			iMeshIdx = 0;
			m_iLitIdx = 0;
			strSkyPath = null;
			break;
		}
		
		// Initialize Water Surface =================================
		if ( ( m_iOldMeshIdx != iMeshIdx ) &&  ( m_meshWater[iMeshIdx] != null ) )
		{
			m_meshfilterWater.mesh = m_meshWater[iMeshIdx];			
			m_SpriteTexObj.RemapSpriteUV();			
			m_iOldMeshIdx = iMeshIdx;
		}
		
		// Set Afterimage of Ghost and Sky Image of Backgroud ===================
		LoadSkyTexture( strSkyPath );
		
		// Set Interpolation ======================================
		m_fLerpT = 0.0f;
		
		// Applies t = 0 at once so the phase starts from its base colours before any blend frame
		// runs.
		InterpolateSky();			
		InterpolateLightColor();
		InterpolateLightIntensity();
		InterpolateFarObject();
		
		//@ Update Fish Light
		UpdateFishLight();
	}
	
	//====== Sky ======	
	void InitSkyTexture( DAY_NIGHT_CYCLE eCycle )
	{
		string strCurrSky = null;
		string strNextSky = null;
		
		// Unlike LoadSkyTexture, this sets both slots from scratch for the given phase: steady
		// phases get the same texture in both, blending phases get the source and target pair.
		int iRandNum = Random.Range(0, 2);
		
		if( iRandNum > 1 )
			iRandNum = 1;
		
		switch( eCycle )
		{
		case DAY_NIGHT_CYCLE.StartDayTime:
		case DAY_NIGHT_CYCLE.DayTime:
			strCurrSky = string.Format( "{0}{1:000}", "Map/Sky/tex_day_", iRandNum );
			strNextSky = strCurrSky;
			break;

		case DAY_NIGHT_CYCLE.StartDayToSunset:
		case DAY_NIGHT_CYCLE.DayToSunset:
			strCurrSky	= string.Format( "{0}{1:000}", "Map/Sky/tex_day_", iRandNum );
			strNextSky = string.Format("{0}{1:000}", "Map/Sky/tex_sunset_", iRandNum );
			break;

		case DAY_NIGHT_CYCLE.StartSunsetTime:
		case DAY_NIGHT_CYCLE.SunsetTime:
			strCurrSky	= string.Format("{0}{1:000}", "Map/Sky/tex_sunset_", iRandNum );
			strNextSky = strCurrSky;
			break;

		case DAY_NIGHT_CYCLE.StartSunsetToNight:
		case DAY_NIGHT_CYCLE.SunsetToNight:
			strCurrSky	= string.Format("{0}{1:000}", "Map/Sky/tex_sunset_", iRandNum );
			strNextSky = string.Format("{0}{1:000}", "Map/Sky/tex_night_", 0 );
			break;

		//@ 밤이 될 시 data에 따라 해당 밤 하늘 텍스처를 로딩해 놓는다
		case DAY_NIGHT_CYCLE.StartNightTime:
		case DAY_NIGHT_CYCLE.NightTime:
			strCurrSky = string.Format("{0}{1:000}", "Map/Sky/tex_night_", 0 );
			strNextSky = strCurrSky;
			break;
			
		case DAY_NIGHT_CYCLE.StartNightToNextDay:
		case DAY_NIGHT_CYCLE.NightToNextDay:
			strCurrSky	= string.Format("{0}{1:000}", "Map/Sky/tex_night_", 0 );
			strNextSky = string.Format("{0}{1:000}", "Map/Sky/tex_day_", iRandNum );
			break;
			
		default:
			strCurrSky = null;
			strNextSky = null;
			break;
		}
	
		
		// In the default case both paths are null; string.Compare treats two nulls as equal, so
		// the next slot reuses the current one.
		m_texCurrSky = Resources.Load( strCurrSky ) as Texture2D; 
		
		if( string.Compare( strCurrSky, strNextSky, true) == 0 )
		{
			m_texNextSky = m_texCurrSky;
		}
		else
		{
			m_texNextSky = Resources.Load( strNextSky ) as Texture2D; 
		}
		
		m_mtrlSky.SetTexture( "_MainTex", m_texCurrSky );
		m_mtrlSky.SetTexture( "_Texture2", m_texNextSky );
		
		// Tells the next LoadSkyTexture call to keep this pair rather than shift it.
		m_bInitSkyTexture = true;
	}
	
	void LoadSkyTexture( string strNextSky )
	{
		// Consumes the flag once, so the Start handler that follows InitSkyTexture does not
		// overwrite its pair.
		if( m_bInitSkyTexture == true )
		{
			m_bInitSkyTexture = false;
			return;
		}
			
		
		// Otherwise the previous target becomes the current sky and a non-null path replaces the
		// target. With a null path both slots end up holding the same texture, so the blend shows
		// no change.
		m_texCurrSky = m_texNextSky;
		
		if( strNextSky != null )
		{
			m_texNextSky = Resources.Load( strNextSky ) as Texture2D; 
		}
		
		m_mtrlSky.SetTexture( "_MainTex", m_texCurrSky );
		m_mtrlSky.SetTexture( "_Texture2", m_texNextSky );
	}
	
	private void InterpolateSky()
	{
		// Passes t to the material's _Blend property; InitSkyTexture or LoadSkyTexture sets the
		// two textures it works on.
		m_mtrlSky.SetFloat( "_Blend", m_fLerpT );		
	}
	
	
	//====== Light ======
	private void InterpolateLightColor()
	{
		// Example: at night m_iLitIdx is 2, so iNextLit is (2+1)%3 = 0 and the night-to-day blend
		// moves toward the day entry.
		int iNextLit = ( m_iLitIdx + 1 ) % m_iLitTransNum;
		Color outColor = MapEnvData.vMainLightColor[ m_iLitIdx ] + ( MapEnvData.vMainLightColor[ iNextLit ] - MapEnvData.vMainLightColor[ m_iLitIdx ] ) * m_fLerpT;
		
		// Kept for the lightning fade, which restores the main light to this colour.
		m_colorMainLight = outColor;
		m_tmMainLight.GetComponent<Light>().color = outColor;
	}
	
	private void InterpolateLotusLightClr()
	{
		int iNextLit = ( m_iLitIdx + 1 ) % m_iLitTransNum;
		// Same linear blend as the main light colour, applied to the lotus colour table.
		m_clrLotus = MapEnvData.vLotusLightColor[ m_iLitIdx ] + ( MapEnvData.vLotusLightColor[ iNextLit ] - MapEnvData.vLotusLightColor[ m_iLitIdx ] ) * m_fLerpT;
	}
	
	private void InterpolateLightIntensity()
	{
		int iNextLit = ( m_iLitIdx + 1 ) % m_iLitTransNum;
		// Linear blend of intensity; at t = 0.5 the value is the midpoint of the two table
		// entries.
		float outInten = MapEnvData.fMainLightIntensity[ m_iLitIdx ] + ( MapEnvData.fMainLightIntensity[ iNextLit ] - MapEnvData.fMainLightIntensity[ m_iLitIdx ] ) * m_fLerpT;
		
		m_tmMainLight.GetComponent<Light>().intensity = outInten;		
	}
	
	
	//====== Material ======
	private void InterpolateFarObject()
	{
		// Far objects take the main light's current colour directly, so this must run after
		// InterpolateLightColor in the same step.
		for( int i = 0; i < m_iFarMtrlNum; ++i )
		{
			if( m_mtrlFarObject[i] != null )
			{
				// 임시 메인조명 색으로... Far 오브제                
				m_mtrlFarObject[i].SetColor( "_Color", m_tmMainLight.GetComponent<Light>().color );
			}
		}
	}
	
	void InterpolateNightToDayWaterSurface()
	{
		// Steps the water mesh by t: below 0.33 nothing changes, below 0.66 mesh 2 is used, below
		// 1 mesh 1, and at 1 mesh 0. For example, t = 0.5 selects mesh 2.
		if( m_fLerpT < 0.33f )
			return;
			
		int iMeshIdx = 0;
		
		if( m_fLerpT < 0.66f )
		{
			iMeshIdx = 2;
		}
		else if ( m_fLerpT < 1.0f )
		{
			iMeshIdx = 1;
		}
		else
		{
			iMeshIdx = 0;
		}

			
		if( ( m_iOldMeshIdx != iMeshIdx ) &&  ( m_meshWater[iMeshIdx] != null ) )
		{
			m_meshfilterWater.mesh = m_meshWater[iMeshIdx];
			
			m_SpriteTexObj.RemapSpriteUV();
			m_iOldMeshIdx = iMeshIdx;
		}
	}
	
	
	//============================================ Door Nightmare 사용
	// Lighting ================================
	public void SetLightningState( LIGHTNING_STATE eState )
	{
		// Lets other components force a lightning state, which only takes effect while the night
		// state is active.
		m_eLightningState = eState;
	}

	private void SetLightningFlash()
	{
		// Resets the timer shared by the bolt wait, the 0.215-second hold and the fade.
		m_fLightningAccum = 0.0f;

		// Until the in-game tutorial ends, bolts come at shorter random intervals of 0.5 to 7
		// seconds instead of up to 25.
		if ( UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd )
		{
			m_fLightningTime = Random.Range( 0.5f, 7.0f );
		}
		else
		{
			m_fLightningTime = Random.Range( 0.5f, 25.0f );
		}

		// Dividing by a duration of 0.45 to 0.75 seconds gives a rate of about 1.33 to 2.22, so
		// the fade reaches 1 after that duration.
		m_fLightningDecay = 1.0f / Random.Range( 0.45f, 0.75f );

		m_colorLightning = Color.white;

		// Map pages 0 to 3 each use their own colour entry; any other page uses entry 0.
		switch ( WorldMapData.nSelMapPage )
		{
		case 0:
			m_colorLightning = MapEnvData.vLightningColor[ 0 ];
			break;

		case 1:
			m_colorLightning = MapEnvData.vLightningColor[ 1 ];
			break;

		case 2:
			m_colorLightning = MapEnvData.vLightningColor[ 2 ];
			break;

		case 3:
			m_colorLightning = MapEnvData.vLightningColor[ 3 ];
			break;

		default:
			m_colorLightning = MapEnvData.vLightningColor[ 0 ];
			break;
		}
	}
	
	private void UpdateIdle()
	{
		// Fetches InGameProc here because the bolt states below use it without fetching it
		// themselves.
		m_InGameProc = Singleton<InGameProc>.Instance;
		
		// During the tutorial a bolt is always scheduled; afterwards only when the weather object
		// reports a flash. Otherwise the state stays Idle and is polled again next frame.
		if ( UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd )
		{
			SetLightningFlash();
			m_eLightningState = LIGHTNING_STATE.StartBolt;
		}
		else if ( m_InGameProc.m_WeatherObject.IsLightningFlash() == true )
		{
			SetLightningFlash();
			m_eLightningState = LIGHTNING_STATE.StartBolt;
		}
	}

	private void UpdateStartBolt()
	{
		m_fLightningAccum += Time.deltaTime;

		// If the lightning object is inactive, the timer restarts and the same wait is repeated.
		if ( m_fLightningAccum > m_fLightningTime )
		{
			m_fLightningAccum = 0.0f;
			
			if ( m_InGameProc.m_objLightning.activeSelf == true )
			{
				Vector3 posLightning = m_InGameProc.m_objLightning.transform.position;
				
				// Random x between -3.5 and 3.5 and y between 0 and 0.95; z keeps its value.
				posLightning.x = Random.Range ( -3.5f, 3.5f );
				posLightning.y = Random.Range ( 0.0f, 0.95f );
				
				m_InGameProc.m_objLightning.transform.position = posLightning;
				m_InGameProc.m_LightningParticleSys.Play();
				
				m_eLightningState = LIGHTNING_STATE.StartLightning;
			}
		}
	}

	private void UpdateStartLightning()
	{
		m_fLightningAccum += Time.deltaTime;

		// Holds for 0.215 seconds after the particles start before the light flash begins.
		if ( m_fLightningAccum > 0.215f )
		{
			m_fLightningAccum = 0.0f;
			m_eLightningState = LIGHTNING_STATE.Lightning;
		}
	}

	private void UpdateLightning()
	{
		m_fLightningAccum += Time.deltaTime;
		// Fade progress; with a rate of 2 it reaches 1 after 0.5 seconds.
		float fColorDelta = m_fLightningAccum * m_fLightningDecay;

		// At full progress the thunder sound plays once and the machine moves to EndLightning,
		// which returns to Idle on the next frame.
		if( fColorDelta > 1.0f )
		{
			fColorDelta = 1.0f;
			m_InGameProc.PlayEffectSound( INGAME_EFFECT_SOUND.Thunder01 );
			m_eLightningState = LIGHTNING_STATE.EndLightning;
		}
		
		// Far objects jump to white and fade back to the stored main light colour, while the main
		// light fades from the map's flash colour.
		Color colorFarLight = Color.Lerp( Color.white, m_colorMainLight, fColorDelta ); // FarObject ; 보이지 않는 곳
			
		for( int i = 0; i < m_iFarMtrlNum; ++i )
		{
			if( m_mtrlFarObject[i] != null )
			{
				m_mtrlFarObject[i].SetColor( "_Color", colorFarLight );
			}
		}
		
		m_tmMainLight.GetComponent<Light>().color = Color.Lerp( m_colorLightning, m_colorMainLight, fColorDelta );			
	}
	
	private void UpdateEndLightning()
	{
		m_eLightningState = LIGHTNING_STATE.Idle;
	}
	
//====================================================================
	void TestCode()
	{
		// The T key forces cheat mode and steps one phase forward.
		if( Input.GetKeyUp(KeyCode.T) == true )
		{
			m_bCheat = true;
			ChangeNextState();
		}
	}
	
	public void ChangeNextState()
	{
		// Moves to the next phase's Start state in order, wrapping from the night-to-day blend
		// back to day; that Start handler then runs on the next Update.
		switch( m_eDNState )
		{
		case DAY_NIGHT_CYCLE.StartDayTime:
		case DAY_NIGHT_CYCLE.DayTime:
			SetDayNightState( DAY_NIGHT_CYCLE.StartDayToSunset );
			break;
			
		case DAY_NIGHT_CYCLE.StartDayToSunset:
		case DAY_NIGHT_CYCLE.DayToSunset:
			SetDayNightState( DAY_NIGHT_CYCLE.StartSunsetTime );
			break;
		case DAY_NIGHT_CYCLE.StartSunsetTime:
		case DAY_NIGHT_CYCLE.SunsetTime:
			SetDayNightState( DAY_NIGHT_CYCLE.StartSunsetToNight );
			break;		
			
		case DAY_NIGHT_CYCLE.StartSunsetToNight:
		case DAY_NIGHT_CYCLE.SunsetToNight:
			SetDayNightState( DAY_NIGHT_CYCLE.StartNightTime );
			break;
		case DAY_NIGHT_CYCLE.StartNightTime:
		case DAY_NIGHT_CYCLE.NightTime:
			SetDayNightState( DAY_NIGHT_CYCLE.StartNightToNextDay );
			break;
			
		case DAY_NIGHT_CYCLE.StartNightToNextDay:
		case DAY_NIGHT_CYCLE.NightToNextDay:
			SetDayNightState( DAY_NIGHT_CYCLE.StartDayTime );
			break;
			
		default:
			// Any other state goes to the day-to-sunset Start state, written directly so
			// m_ePrevDNState keeps its old value.
			m_eDNState = DAY_NIGHT_CYCLE.StartDayToSunset;
			break;
		}
	}
}
