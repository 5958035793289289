/*
 * Runs a scene's sky, main light, far-object tint, water mesh and landing lights through a
 * repeating day, sunset and night cycle, with ten-second blends between phases. Outside cheat
 * mode, UpdateCycle reads the wall clock's minute and second each frame, shifts them by a per-map
 * offset, and picks a phase from the thresholds in m_iTimeTotal. Update then calls the handler
 * stored in a delegate table for the current state. Each "Start" handler calls SetDayNightCycle
 * once to swap meshes, sky textures and light indices, then moves to the matching steady state,
 * which either does nothing or blends over m_fChangeTime seconds. Cheat mode skips the clock, so
 * states advance only through ChangeNextState, and a second delegate table holds the handlers of a
 * lightning flash sequence.
 */
using UnityEngine;

public class DayNightCycleSimple : MonoBehaviour {
    /// <summary>
    /// Set by InitSkyTexture so that the next LoadSkyTexture call returns without shifting
    /// textures; this keeps the freshly loaded current and next pair intact for one phase change.
    /// </summary>
    private bool m_bInitSkyTexture;

    private DAY_NIGHT_CYCLE m_eDNState;
    private DAY_NIGHT_CYCLE m_ePrevDNState;
    /// <summary>
    /// Indexed by the integer value of DAY_NIGHT_CYCLE; Start fills all 12 slots, so every state
    /// that Update dispatches must map into 0..11.
    /// </summary>
    private UpdateDNCycleFunc[] m_delUpdateDNFunc;
    private float m_fRestSec;
    /// <summary>
    /// Blend factor in 0..1 shared by every Interpolate method; SetDayNightCycle resets it to 0,
    /// and UpdateInterpolation raises it over m_fChangeTime seconds.
    /// </summary>
    private float m_fLerpT;
    /// <summary>
    /// Seconds elapsed in the current blend; it is reset to 0 by each transition "Start" handler
    /// and by InitCheatSetting.
    /// </summary>
    private float m_fAccumTime;

    // StartDayTime, DayTime, StartDayToSunsetTime, DayToSunsetTime
    // StartSunsetTime, SunsetTime, StartSunsetToNightTime, SunsetToNightTime 
    // StartNightTime, NightTime, StartNightToNextDayTime, NightToNextDayTime
    private enum TIME_TOTAL {
        EndDayTime = 0,
        EndDayToSunset,
        EndSunsetTime,
        EndSunsetToNight,
        EndNightTime,
        EndNightToNextDay,
        
        Max,
    }
    /// <summary>
    /// Per-map offset in seconds that is subtracted from the clock's minute-and-second so that
    /// different maps sit at different points of the cycle.
    /// </summary>
    private int m_iStartSec;
    /// <summary>
    /// When true, UpdateCycle ignores the clock and states advance only through ChangeNextState.
    /// </summary>
    private bool m_bCheat;
    /// <summary>
    /// True while a clock-driven transition is blending; UpdateCycle returns early until
    /// UpdateInterpolation clears it, so a started blend always runs its full m_fChangeTime.
    /// </summary>
    private bool m_bChangeTime;
    private float m_fChangeTime;
    /// <summary>
    /// Sized by TIME_TOTAL.Max; filled by InitSetting or InitCheatSetting, and one of them must run
    /// before any clock check reads it.
    /// </summary>
    private int[] m_iTimeTotal;

    //@ Sprite
    private SpriteTexObject m_SpriteTexObj;

    //@ Water Surface
    private int m_iMeshNum;
    /// <summary>
    /// Water mesh index last applied; -1 makes the first comparison in SetDayNightCycle differ, so
    /// the first mesh is always assigned.
    /// </summary>
    private int m_iOldMeshIdx;
    private Mesh[] m_meshWater;
    private MeshFilter m_meshfilterWater;

    //@ Light
    private int m_iLitTransNum;
    /// <summary>
    /// Light table index for the current phase: 0 during day, 1 during sunset and 2 during night,
    /// set in SetDayNightCycle.
    /// </summary>
    private int m_iLitIdx;
    private Transform m_tmMainLight;
    private Transform m_tm1stLandingLight;
    private Transform m_tm2ndLandingLight;
    /// <summary>
    /// Written only by InterpolateLotusLightClr.
    /// </summary>
    public Color m_clrLotus;

    //@ FarObject
    private int m_iFarMtrlNum;
    private Transform m_tmFarObject;
    private Material[] m_mtrlFarObject;

    //@ Sky
    private Material m_mtrlSky;
    private Texture2D m_texCurrSky;
    private Texture2D m_texNextSky;

    //@ Lightning
    private InGameProc m_InGameProc;
    private Color m_colorLightning;
    /// <summary>
    /// Main light colour from the last InterpolateLightColor call; the lightning fade returns the
    /// light to this colour.
    /// </summary>
    private Color m_colorMainLight;
    private float m_fLightningTime;
    private float m_fLightningAccum;
    /// <summary>
    /// Reciprocal of the fade length in seconds, so the elapsed time multiplied by this reaches 1
    /// when the flash has faded.
    /// </summary>
    private float m_fLightningDecay;
    private LIGHTNING_STATE m_eLightningState;
    private UpdateLightningFunc[] m_delUpdateLightningFunc;

    
    /// <summary>
    /// Builds both dispatch tables. Each array slot is addressed by the integer value of its enum,
    /// so the array sizes (12 and 5) must cover the highest state used.
    /// </summary>
    private void Start() {
        m_eDNState = DAY_NIGHT_CYCLE.Invalid;
        m_ePrevDNState = DAY_NIGHT_CYCLE.Invalid;
        m_delUpdateDNFunc = new UpdateDNCycleFunc[12];
        m_delUpdateDNFunc[ (int)DAY_NIGHT_CYCLE.StartDayTime ] = UpdateStartDayTime;
        m_delUpdateDNFunc[ (int)DAY_NIGHT_CYCLE.DayTime ] = UpdateDayTime;
        m_delUpdateDNFunc[ (int)DAY_NIGHT_CYCLE.StartDayToSunset ] = UpdateStartDayToSunset;
        m_delUpdateDNFunc[ (int)DAY_NIGHT_CYCLE.DayToSunset ] = UpdateDayToSunset;
        m_delUpdateDNFunc[ (int)DAY_NIGHT_CYCLE.StartSunsetTime ] = UpdateStartSunsetTime;
        m_delUpdateDNFunc[ (int)DAY_NIGHT_CYCLE.SunsetTime ] = UpdateSunsetTime;
        m_delUpdateDNFunc[ (int)DAY_NIGHT_CYCLE.StartSunsetToNight ] = UpdateStartSunsetToNight;
        m_delUpdateDNFunc[ (int)DAY_NIGHT_CYCLE.SunsetToNight ] = UpdateSunsetToNight;
        m_delUpdateDNFunc[ (int)DAY_NIGHT_CYCLE.StartNightTime ] = UpdateStartNightTime;
        m_delUpdateDNFunc[ (int)DAY_NIGHT_CYCLE.NightTime ] = UpdateNightTime;
        m_delUpdateDNFunc[ (int)DAY_NIGHT_CYCLE.StartNightToNextDay ] = UpdateStartNightToNextDay;
        m_delUpdateDNFunc[ (int)DAY_NIGHT_CYCLE.NightToNextDay ] = UpdateNightToNextDay;

        //@ Lightning
        m_eLightningState = LIGHTNING_STATE.Invalid;
        m_delUpdateLightningFunc = new UpdateLightningFunc[5];
        m_delUpdateLightningFunc[( int )LIGHTNING_STATE.Idle] = UpdateIdle;
        m_delUpdateLightningFunc[( int )LIGHTNING_STATE.StartBolt] = UpdateStartBolt;
        m_delUpdateLightningFunc[( int )LIGHTNING_STATE.StartLightning] = UpdateStartLightning;
        m_delUpdateLightningFunc[( int )LIGHTNING_STATE.Lightning] = UpdateLightning;
        m_delUpdateLightningFunc[( int )LIGHTNING_STATE.EndLightning] = UpdateEndLightning;
    }

    /// <summary>
    /// Maps the raw clock minute and second to a phase start state without applying m_iStartSec.
    /// Example: 21:05 gives 1265 seconds, which is at least 1210 and below 2400, so StartSunsetTime
    /// is chosen. m_bChangeTime is not touched here.
    /// </summary>
    private void InitCurrDayNightState() {
        System.DateTime dtCurr = System.DateTime.Now;
        int iTotalSec = dtCurr.Minute * 60 + dtCurr.Second;

        if (iTotalSec < m_iTimeTotal[(int)TIME_TOTAL.EndDayTime] ) {
            SetDayNightState( DAY_NIGHT_CYCLE.StartDayTime );
        } else if (iTotalSec < m_iTimeTotal[(int)TIME_TOTAL.EndDayToSunset]) {
            SetDayNightState( DAY_NIGHT_CYCLE.StartDayToSunset );
        } else if (iTotalSec < m_iTimeTotal[(int)TIME_TOTAL.EndSunsetTime]) {
            SetDayNightState( DAY_NIGHT_CYCLE.StartSunsetTime );
        } else if (iTotalSec < m_iTimeTotal[(int)TIME_TOTAL.EndSunsetToNight]) {
            SetDayNightState( DAY_NIGHT_CYCLE.StartSunsetToNight );
        } else if (iTotalSec < m_iTimeTotal[(int)TIME_TOTAL.EndNightTime]) {
            SetDayNightState( DAY_NIGHT_CYCLE.StartNightTime );
        } else {
            SetDayNightState(DAY_NIGHT_CYCLE.StartNightToNextDay);
        }
    }
    #region Cheat Func
    /// <summary>
    /// Sets the clock-driven timings. Day ends at 1200 s, sunset at 2400 s and night at 3590 s,
    /// each followed by a 10-second transition that matches m_fChangeTime. The scene references
    /// used during updates are assigned in InitCheatDayNightCycle, not here.
    /// </summary>
    public void InitSetting() {
        m_bCheat = false;
        m_bInitSkyTexture = false;
        m_bChangeTime = false;
        m_fChangeTime = 10.0f;

        m_eDNState = DAY_NIGHT_CYCLE.Max;
        
        // Example: map page 3 gives (3 * 15 % 60) * 60 = 2700 s, and page 5 gives (75 % 60) * 60 =
        // 900 s. Pages 0 to 6 therefore cycle through offsets of 0, 15, 30, 45, 0, 15 and 30
        // minutes.
        m_iStartSec = ((WorldMapData.nSelMapPage % 7) * 15 % 60) * 60;
        m_iTimeTotal = new int[(int)TIME_TOTAL.Max]; 
        m_iTimeTotal[ (int) TIME_TOTAL.EndDayTime ] = 20 * 60;
        m_iTimeTotal[ (int) TIME_TOTAL.EndDayToSunset ] = 20 * 60 + 10;
        m_iTimeTotal[ (int) TIME_TOTAL.EndSunsetTime ] = 40 * 60;
        m_iTimeTotal[ (int) TIME_TOTAL.EndSunsetToNight ] = 40 * 60 + 10;
        m_iTimeTotal[ (int) TIME_TOTAL.EndNightTime ] = 59 * 60 + 50;
        m_iTimeTotal[ (int) TIME_TOTAL.EndNightToNextDay ] = 60 * 60;
    }

    /// <summary>
    /// Puts the component into manual stepping. Every threshold is 100000, which is beyond any
    /// second of an hour, and m_bCheat makes UpdateCycle return before the clock is read.
    /// </summary>
    public void InitCheatSetting(){
        m_bCheat = true;
        m_bInitSkyTexture = false;
        m_fAccumTime = 0.0f;

        m_bChangeTime = false;
        m_fChangeTime = 10.0f;

        m_iTimeTotal = new int[(int)TIME_TOTAL.Max];
        m_iTimeTotal[(int)TIME_TOTAL.EndDayTime] = 100000;
        m_iTimeTotal[(int)TIME_TOTAL.EndDayToSunset] = 100000;
        m_iTimeTotal[(int)TIME_TOTAL.EndSunsetTime] = 100000;
        m_iTimeTotal[(int)TIME_TOTAL.EndSunsetToNight] = 100000;
        m_iTimeTotal[(int)TIME_TOTAL.EndNightTime] = 100000;
        m_iTimeTotal[(int)TIME_TOTAL.EndNightToNextDay] = 100000;
    }

    /// <summary>
    /// Gathers scene references from the SimpleEnvLoader on the same object, then initialises with
    /// the cheat timings and starts at eCycle. InitSkyTexture must run before SetDayNightState: its
    /// flag makes the first SetDayNightCycle skip LoadSkyTexture, so the textures chosen for eCycle
    /// are kept.
    /// </summary>
    public void InitCheatDayNightCycle(DAY_NIGHT_CYCLE eCycle){
        SimpleEnvLoader p3EnvLoader = transform.GetComponent<SimpleEnvLoader>();
        m_mtrlSky = p3EnvLoader.m_tmSky.GetComponent<Renderer>().material;
        m_tmMainLight = p3EnvLoader.m_tmMainLight;

        //@ Sprite
        m_SpriteTexObj = p3EnvLoader.m_SpriteTexObject;

        //@ Water surface
        m_meshfilterWater = p3EnvLoader.m_tmWaterSurface.GetComponent<MeshFilter>();

        //@ FarObject - Mounting rock
        m_tmFarObject = p3EnvLoader.m_tmFarObject;

        //@ Light
        m_tm1stLandingLight = p3EnvLoader.m_tm1stLandingLight;
        m_tm2ndLandingLight = p3EnvLoader.m_tm2ndLandingLight;

        // 첫화면에는 energy 수치를 높여준다.
        m_tm1stLandingLight.GetComponent<Light>().intensity = 6.0f;
        m_tm1stLandingLight.GetComponent<Light>().color = new Color(0.7747f, 0.7747f, 0.7747f, 1.0f);
        
        //@ Init Setting
        InitCheatSetting();

        //@ Init
        InitSky();
        InitLight();
        // Needs m_tmFarObject, which is assigned above, because the materials are built from its
        // children.
        InitFarObject();
        InitWaterSurface();

        //@ Set Day Night Cycle
        InitSkyTexture(eCycle);
        SetDayNightState(eCycle);
    }

    #endregion

    /// <summary>
    /// Everything from the sunset-to-night transition through the night-to-day transition counts as
    /// night. Any state outside the 12 listed, such as Invalid, returns false.
    /// </summary>
    public bool IsNightTime() {
        bool bNight = false;
        switch (m_eDNState) {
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

    #region Sky 
    private void InitSky() {
        m_texCurrSky = null;
        m_texNextSky = null;
    }
    #endregion

    #region Lighting
    private void InitLight() {
        m_iLitTransNum = 3;
    }
    #endregion

    #region Water Surface    
    /// <summary>
    /// Loads wave meshes from resource paths such as "Map/WaterSurface/msh_wave000" to
    /// "msh_wave004". Each instantiated object is deactivated, so only its mesh is kept for
    /// swapping onto the water's MeshFilter.
    /// </summary>
    private void InitWaterSurface() {
        m_iMeshNum = 5;
        m_iOldMeshIdx = -1;

        GameObject objMesh = null;
        string strMeshName = "Map/WaterSurface/msh_wave";
        m_meshWater = new Mesh[m_iMeshNum];
        for (int idx = 0; idx < m_iMeshNum; ++idx) {
            strMeshName = string.Format("{0}{1:000}", "Map/WaterSurface/msh_wave", idx);

            objMesh = Instantiate(Resources.Load(strMeshName)) as GameObject;
            if (objMesh) {
                m_meshWater[idx] = objMesh.GetComponent<MeshFilter>().mesh;
                objMesh.gameObject.SetActive(false);
            } else {
                m_meshWater[idx] = null;
            }
        }
    }
    #endregion

    #region FarObject
    /// <summary>
    /// Takes one material per child of the far object and switches its shader. Accessing
    /// Renderer.material gives each child its own material, so later colour changes affect only
    /// these renderers.
    /// </summary>
    private void InitFarObject() {
        m_iFarMtrlNum = m_tmFarObject.childCount;
        m_mtrlFarObject = new Material[m_iFarMtrlNum];
        GameObject objMesh = null;
        for (int idx = 0; idx < m_iFarMtrlNum; ++idx){
            objMesh =  m_tmFarObject.GetChild(idx).gameObject;

            if (objMesh) {
                m_mtrlFarObject[idx] = objMesh.GetComponent<Renderer>().material;
                m_mtrlFarObject[idx].shader = Shader.Find("Custom/RGB_A_VertexLit");
            } else {
                m_mtrlFarObject[idx] = null;
            }
        }
    }
    #endregion

    /// <summary>
    /// A negative state means the cycle has not been started, so nothing is dispatched. UpdateCycle
    /// runs first so that a phase change made this frame is handled by the new state's handler in
    /// the same frame.
    /// </summary>
    void Update() {
        if ((int)m_eDNState < 0) { return; }

        UpdateCycle();
        m_delUpdateDNFunc[(int)m_eDNState]();
    }

    /// <summary>
    /// Example: with m_iStartSec 2700 at 10:00 on the clock, 600 - 2700 is negative, so 3600 - 2700
    /// + 600 = 1500 s is used. That falls between 1210 and 2400, so the sunset phase is selected.
    /// Each branch returns if its steady state is already running. Otherwise it reloads both sky
    /// textures unless m_ePrevDNState (which SetDayNightState sets equal to the new state) is the
    /// phase that normally comes before. It then sets m_bChangeTime and enters the Start state.
    /// </summary>
    private void UpdateCycle(){
        if (m_bCheat || m_bChangeTime) { return; }

        System.DateTime dtCurr = System.DateTime.Now;
        int iTotalSec = dtCurr.Minute * 60 + dtCurr.Second;

        int iCurrSec = iTotalSec - m_iStartSec;
        if (iCurrSec < 0) {
            iCurrSec = 3600 - m_iStartSec + iTotalSec;
        }

        if (iCurrSec < m_iTimeTotal[(int)TIME_TOTAL.EndDayTime]) {
            if (m_eDNState == DAY_NIGHT_CYCLE.DayTime) { return; }
            if (m_ePrevDNState != DAY_NIGHT_CYCLE.NightToNextDay) {
                InitSkyTexture(DAY_NIGHT_CYCLE.StartDayTime);
            }            

            m_bChangeTime = false;
            SetDayNightState(DAY_NIGHT_CYCLE.StartDayTime);
        } else if (iCurrSec < m_iTimeTotal[(int)TIME_TOTAL.EndDayToSunset]) {
            if (m_eDNState == DAY_NIGHT_CYCLE.DayToSunset) { return; }
            if (m_ePrevDNState != DAY_NIGHT_CYCLE.DayTime) {
                InitSkyTexture(DAY_NIGHT_CYCLE.StartDayToSunset);
            }            

            m_bChangeTime = true;
            SetDayNightState(DAY_NIGHT_CYCLE.StartDayToSunset);
        } else if (iCurrSec < m_iTimeTotal[(int)TIME_TOTAL.EndSunsetTime]) {
            if (m_eDNState == DAY_NIGHT_CYCLE.SunsetTime) { return; }
            if (m_ePrevDNState != DAY_NIGHT_CYCLE.DayToSunset) {
                InitSkyTexture(DAY_NIGHT_CYCLE.StartSunsetTime);
            }

            m_bChangeTime = false;
            SetDayNightState(DAY_NIGHT_CYCLE.StartSunsetTime);
        } else if (iCurrSec < m_iTimeTotal[(int)TIME_TOTAL.EndSunsetToNight]) {
            if (m_eDNState == DAY_NIGHT_CYCLE.SunsetToNight) { return; }
            if (m_ePrevDNState != DAY_NIGHT_CYCLE.SunsetTime) {
                InitSkyTexture(DAY_NIGHT_CYCLE.StartSunsetToNight);
            }
            
            m_bChangeTime = true;
            SetDayNightState(DAY_NIGHT_CYCLE.StartSunsetToNight);
        } else if (iCurrSec < m_iTimeTotal[(int)TIME_TOTAL.EndNightTime]) {
            if (m_eDNState == DAY_NIGHT_CYCLE.NightTime) { return; }
            if (m_ePrevDNState != DAY_NIGHT_CYCLE.SunsetToNight) {
                InitSkyTexture(DAY_NIGHT_CYCLE.StartNightTime);
            }
            
            m_bChangeTime = false;
            SetDayNightState(DAY_NIGHT_CYCLE.StartNightTime);
        } else {
            if (m_eDNState == DAY_NIGHT_CYCLE.NightToNextDay) { return; }
            if (m_ePrevDNState != DAY_NIGHT_CYCLE.NightTime) {
                InitSkyTexture(DAY_NIGHT_CYCLE.StartNightToNextDay);
            }
            
            m_bChangeTime = true;
            SetDayNightState(DAY_NIGHT_CYCLE.StartNightToNextDay);
        }
    }

    #region Fish Landing
    /// <summary>
    /// The second landing light first copies the main light colour; the sunset and night phases
    /// then replace that colour, while the day phases keep the copy. Any other state sets both
    /// lights to 0.7.
    /// </summary>
    public void UpdateFishLight() {
        m_tm2ndLandingLight.GetComponent<Light>().color = m_tmMainLight.GetComponent<Light>().color;
        switch(m_eDNState) {
            case DAY_NIGHT_CYCLE.StartDayTime:
            case DAY_NIGHT_CYCLE.DayTime:
                m_tm1stLandingLight.GetComponent<Light>().intensity = 3.5f;
                m_tm2ndLandingLight.GetComponent<Light>().intensity = 0.77f;
                break;
            case DAY_NIGHT_CYCLE.StartDayToSunset:
            case DAY_NIGHT_CYCLE.DayToSunset:
                m_tm1stLandingLight.GetComponent<Light>().intensity = 3.5f;
                m_tm2ndLandingLight.GetComponent<Light>().intensity = 0.75f;
                break;
            case DAY_NIGHT_CYCLE.StartSunsetTime:
            case DAY_NIGHT_CYCLE.SunsetTime:
                m_tm1stLandingLight.GetComponent<Light>().intensity = 5.0f;
                m_tm2ndLandingLight.GetComponent<Light>().intensity = 0.75f;
                m_tm2ndLandingLight.GetComponent<Light>().color = new Color(0.82352f, 0.58823f, 0.58823f, 1.0f);
                break;
            case DAY_NIGHT_CYCLE.StartSunsetToNight:
            case DAY_NIGHT_CYCLE.SunsetToNight:
                m_tm1stLandingLight.GetComponent<Light>().intensity = 5.5f;
                m_tm2ndLandingLight.GetComponent<Light>().intensity = 0.75f;
                m_tm2ndLandingLight.GetComponent<Light>().color = new Color(0.72352f, 0.58823f, 0.58823f, 1.0f);
                break;
            case DAY_NIGHT_CYCLE.StartNightTime:
            case DAY_NIGHT_CYCLE.NightTime:
                m_tm1stLandingLight.GetComponent<Light>().intensity = 6.5f;
                m_tm2ndLandingLight.GetComponent<Light>().intensity = 0.95f;
                m_tm2ndLandingLight.GetComponent<Light>().color = new Color(0.58823f, 0.58823f, 0.82352f, 1.0f);
                break;
            case DAY_NIGHT_CYCLE.StartNightToNextDay:
            case DAY_NIGHT_CYCLE.NightToNextDay:
                m_tm1stLandingLight.GetComponent<Light>().intensity = 5.0f;
                m_tm2ndLandingLight.GetComponent<Light>().intensity = 0.85f;
                m_tm2ndLandingLight.GetComponent<Light>().color = new Color(0.58823f, 0.58823f, 0.72352f, 1.0f);
                break;
            default:
                m_tm1stLandingLight.GetComponent<Light>().intensity = 0.7f;
                m_tm2ndLandingLight.GetComponent<Light>().intensity = 0.7f;
                break;
        }
    }
    #endregion

    #region Day Night Cycle
    public DAY_NIGHT_CYCLE GetDayNightState() {
        return m_eDNState;
    }
    /// <summary>
    /// Both fields end up holding eState.
    /// </summary>
    public void SetDayNightState(DAY_NIGHT_CYCLE eState) {
        m_eDNState = eState;
        m_ePrevDNState = m_eDNState;
    }

    /// <summary>
    /// Each "Start" handler runs for one frame: it applies the phase's assets, then switches to the
    /// steady state so that SetDayNightCycle is not repeated.
    /// </summary>
    private void UpdateStartDayTime() {
        SetDayNightCycle();
        SetDayNightState(DAY_NIGHT_CYCLE.DayTime);
    }
    private void UpdateDayTime() {}

    /// <summary>
    /// m_fAccumTime must be reset before the steady handler starts blending; without this, a
    /// leftover value would end the blend at once.
    /// </summary>
    private void UpdateStartDayToSunset() {
        m_fAccumTime = 0.0f;
        SetDayNightCycle();
        SetDayNightState(DAY_NIGHT_CYCLE.DayToSunset);
    }
    private void UpdateDayToSunset() {
        UpdateInterpolation();
    }
    
    private void UpdateStartSunsetTime() {
        SetDayNightCycle();
        SetDayNightState(DAY_NIGHT_CYCLE.SunsetTime);
    }
    private void UpdateSunsetTime() { }

    private void UpdateStartSunsetToNight() {
        m_fAccumTime = 0.0f;
        SetDayNightCycle();
        SetDayNightState(DAY_NIGHT_CYCLE.SunsetToNight);
    }
    private void UpdateSunsetToNight() {
        UpdateInterpolation();
    }

    private void UpdateStartNightTime() {
        SetDayNightCycle();
        SetDayNightState(DAY_NIGHT_CYCLE.NightTime);

        // Arms the lightning sequence at its idle step whenever night begins.
        m_eLightningState = LIGHTNING_STATE.Idle;
    }
    private void UpdateNightTime() {
        if ((int)m_eLightningState < 0) { return; }
    }

    private void UpdateStartNightToNextDay() {
        m_fAccumTime = 0.0f;
        SetDayNightCycle();
        SetDayNightState(DAY_NIGHT_CYCLE.NightToNextDay);
    }
    private void UpdateNightToNextDay() {
        UpdateInterpolation();
    }

    /// <summary>
    /// Blends sky, light and far objects by m_fAccumTime / m_fChangeTime. Example: 2.5 s into a 10
    /// s change gives t = 0.25. Once the time passes m_fChangeTime, the method returns before
    /// interpolating, so the last values stay. It clears m_bChangeTime so that UpdateCycle reads
    /// the clock again, and in cheat mode it advances the state.
    /// </summary>
    private void UpdateInterpolation() {       
        m_fAccumTime += Time.deltaTime;
        if (m_fAccumTime > m_fChangeTime) {
            m_bChangeTime = false;
            if (m_bCheat) {
                ChangeNextState();
            }            
            return;
        }

        m_fLerpT = m_fAccumTime / m_fChangeTime;
        m_fLerpT = Mathf.Clamp(m_fLerpT, 0.0f, 1.0f);

        InterpolateSky();
        InterpolateLightColor();
        InterpolateLightIntensity();
        // This call must come after InterpolateLightColor, because it copies the light's current
        // colour onto the far materials.
        InterpolateFarObject();
    }

    /// <summary>
    /// Chooses the water mesh, the light table index and the sky texture to blend towards for the
    /// current state, then applies everything at t = 0. Steady phases pass a null texture, so
    /// LoadSkyTexture moves the previous blend target into both slots; transitions load the new
    /// target. Example: for the day-to-sunset transition, the current texture becomes the day
    /// texture that was the last target, and the next becomes "Map/Sky/tex_sunset_000" or
    /// "..._001".
    /// </summary>
    public void SetDayNightCycle() {
        int iMeshIdx = 0;
        // The integer Random.Range excludes its upper bound, so this yields 0 or 1, and the
        // following line leaves it unchanged.
        int iTexIdx = Random.Range(0, 2);
        iTexIdx = (iTexIdx >= 2) ? 1 : iTexIdx;

        string strTexture = null;
        switch (m_eDNState) {
            case DAY_NIGHT_CYCLE.StartDayTime:
            case DAY_NIGHT_CYCLE.DayTime:
                iMeshIdx = 0;
                m_iLitIdx = 0;                
                strTexture = null;
                break;
            case DAY_NIGHT_CYCLE.StartDayToSunset:
            case DAY_NIGHT_CYCLE.DayToSunset:
                iMeshIdx = 1;
                m_iLitIdx = 0;
                strTexture = string.Format("{0}{1:000}", "Map/Sky/tex_sunset_", iTexIdx);
                break;
            case DAY_NIGHT_CYCLE.StartSunsetTime:
            case DAY_NIGHT_CYCLE.SunsetTime:
                iMeshIdx = 2;
                m_iLitIdx = 1;   
                strTexture = null;
                break;
            case DAY_NIGHT_CYCLE.StartSunsetToNight:
            case DAY_NIGHT_CYCLE.SunsetToNight:
                iMeshIdx = 3;
                m_iLitIdx = 1;
                strTexture = string.Format("{0}{1:000}", "Map/Sky/tex_night_", 0);
                break;
            case DAY_NIGHT_CYCLE.StartNightTime:
            case DAY_NIGHT_CYCLE.NightTime:
                iMeshIdx = 4;
                m_iLitIdx = 2;
                strTexture = null;
                break;
            case DAY_NIGHT_CYCLE.StartNightToNextDay:
            case DAY_NIGHT_CYCLE.NightToNextDay:
                iMeshIdx = 2;
                m_iLitIdx = 2;
                strTexture = string.Format("{0}{1:000}", "Map/Sky/tex_day_", iTexIdx);
                break;
            default:
                iMeshIdx = 0;
                m_iLitIdx = 0;
                strTexture = null;
                break;
        }
                
        // The mesh is swapped only when the index changes and that mesh loaded; the sprite UVs are
        // remapped only together with a swap.
        if (m_iOldMeshIdx != iMeshIdx && m_meshWater[iMeshIdx]) {
            m_meshfilterWater.mesh = m_meshWater[iMeshIdx];

            //@ Use UV Animation Sprite
            m_SpriteTexObj.RemapSpriteUV();

            m_iOldMeshIdx = iMeshIdx;
        }

        LoadSkyTexture(strTexture);

        m_fLerpT = 0.0f;
        InterpolateSky();
        InterpolateLightColor();
        InterpolateLightIntensity();
        InterpolateFarObject();

        UpdateFishLight();
    }
    #endregion


    #region Init Sky Texture    
    /// <summary>
    /// Loads a matching current and next sky pair for eCycle, so a cycle can start at any phase
    /// without relying on the previous target. Steady phases use one texture for both slots; if the
    /// names match (ignoring case), the loaded texture is reused instead of being loaded again.
    /// </summary>
    private void InitSkyTexture(DAY_NIGHT_CYCLE eCycle) {
        string strCurrSky, strNextSky;

        //@ Random(0~1)
        int iTexIdx = Random.Range(0, 2);
        iTexIdx = (iTexIdx >= 2) ? 1 : iTexIdx;
        switch(eCycle) {
            case DAY_NIGHT_CYCLE.StartDayTime:
            case DAY_NIGHT_CYCLE.DayTime:
                strCurrSky = string.Format("{0}{1:000}", "Map/Sky/tex_day_", iTexIdx);
                strNextSky = strCurrSky;
                break;
            case DAY_NIGHT_CYCLE.StartDayToSunset:
            case DAY_NIGHT_CYCLE.DayToSunset:
                strCurrSky = string.Format("{0}{1:000}", "Map/Sky/tex_day_", iTexIdx);
                strNextSky = string.Format("{0}{1:000}", "Map/Sky/tex_sunset_", iTexIdx);
                break;
            case DAY_NIGHT_CYCLE.StartSunsetTime:
            case DAY_NIGHT_CYCLE.SunsetTime:
                strCurrSky = string.Format("{0}{1:000}", "Map/Sky/tex_sunset_", iTexIdx);
                strNextSky = strCurrSky;
                break;
            case DAY_NIGHT_CYCLE.StartSunsetToNight:
            case DAY_NIGHT_CYCLE.SunsetToNight:
                strCurrSky = string.Format("{0}{1:000}", "Map/Sky/tex_sunset_", iTexIdx);
                strNextSky = string.Format("{0}{1:000}", "Map/Sky/tex_night_", 0);
                break;
            case DAY_NIGHT_CYCLE.StartNightTime:
            case DAY_NIGHT_CYCLE.NightTime:
                strCurrSky = string.Format("{0}{1:000}", "Map/Sky/tex_night_", 0);
                strNextSky = strCurrSky;
                break;
            case DAY_NIGHT_CYCLE.StartNightToNextDay:
            case DAY_NIGHT_CYCLE.NightToNextDay:
                strCurrSky = string.Format("{0}{1:000}", "Map/Sky/tex_night_", 0);
                strNextSky = string.Format("{0}{1:000}", "Map/Sky/tex_day_", iTexIdx);
                break;
            default:
                strCurrSky = null;
                strNextSky = null;
                break;
        }

        m_texCurrSky = Resources.Load(strCurrSky) as Texture2D;
        if (string.Compare(strCurrSky, strNextSky, true) == 0) {
            m_texNextSky = m_texCurrSky;            
        } else {
            m_texNextSky = Resources.Load (strNextSky) as Texture2D;
        }
        m_mtrlSky.SetTexture("_MainTex", m_texCurrSky);
        m_mtrlSky.SetTexture("_Texture2", m_texNextSky);

        m_bInitSkyTexture = true;
    }

    /// <summary>
    /// Normal phase change: the previous target becomes the current texture, and a non-null name
    /// loads the new target. When InitSkyTexture has just run, the call is consumed without change,
    /// because the pair is already correct.
    /// </summary>
    private void LoadSkyTexture(string strNextSky) {
        if (m_bInitSkyTexture) {
            m_bInitSkyTexture = false;
            return;
        }

        m_texCurrSky = m_texNextSky;
        if (strNextSky != null) {
            m_texNextSky = Resources.Load(strNextSky) as Texture2D;
        }

        // Property Binding
        m_mtrlSky.SetTexture("_MainTex", m_texCurrSky);
        m_mtrlSky.SetTexture("_Texture2", m_texNextSky);
    }
    #endregion

    #region Interpolation
    /// <summary>
    /// The sky shader mixes _MainTex and _Texture2 by this factor: 0 shows the current texture, 1
    /// shows the next.
    /// </summary>
    private void InterpolateSky() {
        m_mtrlSky.SetFloat("_Blend", m_fLerpT);
    }

    /// <summary>
    /// Blends linearly from table entry m_iLitIdx to the next entry, wrapping around. Example:
    /// night (2) blends towards entry 0 during the night-to-day change. In steady phases t stays at
    /// 0, so the colour is exactly the phase's entry.
    /// </summary>
    private void InterpolateLightColor() {
        int iCurrIdx = (m_iLitIdx + 1) % m_iLitTransNum;

        Color clrMainLight = MapEnvData.vMainLightColor[m_iLitIdx] + (MapEnvData.vMainLightColor[iCurrIdx] - MapEnvData.vMainLightColor[m_iLitIdx]) * m_fLerpT;
        m_colorMainLight = clrMainLight;
        m_tmMainLight.GetComponent<Light>().color = clrMainLight;
    }

    /// <summary>
    /// Same wrap-around blend as InterpolateLightColor, applied to the lotus colour table.
    /// </summary>
    private void InterpolateLotusLightClr() {
        int iCurrIdx = (m_iLitIdx + 1) % m_iLitTransNum;
        m_clrLotus = MapEnvData.vLotusLightColor[m_iLitIdx] + (MapEnvData.vLotusLightColor[iCurrIdx] - MapEnvData.vLotusLightColor[m_iLitIdx]) * m_fLerpT;
    }

    private void InterpolateLightIntensity() {
        int iCurrIdx = (m_iLitIdx + 1) % m_iLitTransNum;

        float flMainLightIntensity = MapEnvData.fMainLightIntensity[m_iLitIdx] + (MapEnvData.fMainLightIntensity[iCurrIdx] - MapEnvData.fMainLightIntensity[m_iLitIdx]) * m_fLerpT;
        m_tmMainLight.GetComponent<Light>().intensity = flMainLightIntensity;
    }

    private void InterpolateFarObject() {
        for(int idx = 0; idx < m_iFarMtrlNum; ++idx) {
            if (m_mtrlFarObject[idx]) {
                m_mtrlFarObject[idx].SetColor("_Color", m_tmMainLight.GetComponent<Light>().color);
            }
        }
    }

    /// <summary>
    /// Picks a water mesh from the blend factor: below 0.33 nothing changes, below 0.66 gives mesh
    /// 2, below 1 gives mesh 1, and exactly 1 gives mesh 0. Example: t = 0.5 selects mesh 2.
    /// </summary>
    private void InterpolateNightToDayWaterSurface() {
        if (m_fLerpT < 0.33f) { return; }
        int iMeshIdx;
        if (m_fLerpT < 0.66f) {
            iMeshIdx = 2;
        } else if (m_fLerpT < 1.0f) {
            iMeshIdx = 1;
        } else {
            iMeshIdx = 0;
        }

        if (m_iOldMeshIdx != iMeshIdx && m_meshWater[iMeshIdx]) {
            m_meshfilterWater.mesh = m_meshWater[iMeshIdx];

            //@ Use UV Animation Sprite
            m_SpriteTexObj.RemapSpriteUV();

            m_iOldMeshIdx = iMeshIdx;
        }
    }
    #endregion

    #region Lightning 
    public void SetLightningState(LIGHTNING_STATE eState) {
        m_eLightningState = eState;
    }

    /// <summary>
    /// Schedules the next flash. The delay is 0.5 to 7 s while the in-game tutorial is unfinished,
    /// and up to 25 s afterwards. Example: a fade length of 0.5 s gives a decay of 2, so
    /// UpdateLightning reaches t = 1 after 0.5 s. Map pages 0 to 3 pick their own flash colour;
    /// other pages use entry 0.
    /// </summary>
    private void SetLightningFlash() {
        m_fLightningAccum = 0.0f;
        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd) {
            m_fLightningTime = Random.Range(0.5f, 7.0f);
        } else {
            m_fLightningTime = Random.Range(0.5f, 25.0f);
        }        
        m_fLightningDecay = 1.0f / Random.Range(0.45f, 0.75f);

        m_colorLightning = Color.white;
        switch(WorldMapData.nSelMapPage) {
            case 0:
                m_colorLightning = MapEnvData.vLightningColor[0];
                break;
            case 1:
                m_colorLightning = MapEnvData.vLightningColor[1];
                break;
            case 2:
                m_colorLightning = MapEnvData.vLightningColor[2];
                break;
            case 3:
                m_colorLightning = MapEnvData.vLightningColor[3];
                break;
            default:
                m_colorLightning = MapEnvData.vLightningColor[0];
                break;
        }
    }

    /// <summary>
    /// Caches the InGameProc instance that the later lightning steps depend on, so this step must
    /// run before UpdateStartBolt. During the tutorial a flash is always scheduled; afterwards, a
    /// flash is scheduled only when the weather object reports one.
    /// </summary>
    private void UpdateIdle() {
        m_InGameProc = Singleton<InGameProc>.Instance;        
        
        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd) {
            SetLightningFlash();
            m_eLightningState = LIGHTNING_STATE.StartBolt;
        } else if (m_InGameProc.m_WeatherObject.IsLightningFlash()) {
            SetLightningFlash();
            m_eLightningState = LIGHTNING_STATE.StartBolt;
        }        
    }
    /// <summary>
    /// After the delay, the bolt object is moved to a random x in -3.5..3.5 and y in 0..0.95, and
    /// its particles are played. If the object is inactive, the timer restarts and the whole delay
    /// is waited again.
    /// </summary>
    private void UpdateStartBolt() {
        m_fLightningAccum += Time.deltaTime;
        if (m_fLightningAccum > m_fLightningTime) {
            m_fLightningAccum = 0.0f;

            if (m_InGameProc.m_objLightning.activeSelf) {
                Vector3 vecPosition = m_InGameProc.m_objLightning.transform.position;
                vecPosition.x = Random.Range(-3.5f, 3.5f);
                vecPosition.y = Random.Range(0.0f, 0.95f);
                m_InGameProc.m_objLightning.transform.position = vecPosition;
                m_InGameProc.m_LightningParticleSys.Play();

                m_eLightningState = LIGHTNING_STATE.StartLightning;
            }
        }
    }
    /// <summary>
    /// Holds for 0.215 s between the bolt and the light flash.
    /// </summary>
    private void UpdateStartLightning() {
        m_fLightningAccum += Time.deltaTime;
        if (m_fLightningAccum > 0.215f) {
            m_fLightningAccum = 0.0f;
            m_eLightningState = LIGHTNING_STATE.Lightning;
        }
    }
    /// <summary>
    /// Fades the main light from the flash colour back to m_colorMainLight, and fades the far
    /// objects from white to that colour. On the frame t reaches 1, the final colours are still
    /// applied, the thunder sound plays once, and the sequence moves to its end step.
    /// </summary>
    private void UpdateLightning() {
        m_fLightningAccum += Time.deltaTime;
        float fTime = m_fLightningAccum * m_fLightningDecay;
        if (fTime > 1.0f) {
            fTime = 1.0f;
            m_InGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.Thunder01);
            m_eLightningState = LIGHTNING_STATE.EndLightning;
        }
                
        Color clrFarObject = Color.Lerp(Color.white, m_colorMainLight, fTime);
        for (int idx = 0; idx < m_iFarMtrlNum; ++idx) {
            if (m_mtrlFarObject[idx]) {
                m_mtrlFarObject[idx].SetColor("_Color", clrFarObject);
            }
        }
        Color clrMainLight = Color.Lerp(m_colorLightning, m_colorMainLight, fTime);        
        m_tmMainLight.GetComponent<Light>().color = clrMainLight;
    }
    /// <summary>
    /// Returning to Idle lets UpdateIdle schedule another flash.
    /// </summary>
    private void UpdateEndLightning() {        
        m_eLightningState = LIGHTNING_STATE.Idle;
    }
    #endregion

    #region Test Code
    /// <summary>
    /// Releasing T switches to manual stepping and advances one phase.
    /// </summary>
    private void TestCode() {
        if (Input.GetKeyUp(KeyCode.T)) {
            m_bCheat = true;
            ChangeNextState();
        }        
    }
    #endregion

    /// <summary>
    /// Steps to the "Start" state of the next phase: each transition leads to its steady phase, and
    /// night-to-day wraps to day. The default case assigns m_eDNState directly, so m_ePrevDNState
    /// is left as it was.
    /// </summary>
    public void ChangeNextState() {
        switch(m_eDNState) {
            case DAY_NIGHT_CYCLE.StartDayTime:
            case DAY_NIGHT_CYCLE.DayTime:
                SetDayNightState(DAY_NIGHT_CYCLE.StartDayToSunset);
                break;
            case DAY_NIGHT_CYCLE.StartDayToSunset:
            case DAY_NIGHT_CYCLE.DayToSunset:
                SetDayNightState(DAY_NIGHT_CYCLE.StartSunsetTime);
                break;
            case DAY_NIGHT_CYCLE.StartSunsetTime:
            case DAY_NIGHT_CYCLE.SunsetTime:
                SetDayNightState(DAY_NIGHT_CYCLE.StartSunsetToNight);
                break;
            case DAY_NIGHT_CYCLE.StartSunsetToNight:
            case DAY_NIGHT_CYCLE.SunsetToNight:
                SetDayNightState(DAY_NIGHT_CYCLE.StartNightTime);
                break;
            case DAY_NIGHT_CYCLE.StartNightTime:
            case DAY_NIGHT_CYCLE.NightTime:
                SetDayNightState(DAY_NIGHT_CYCLE.StartNightToNextDay);
                break;
            case DAY_NIGHT_CYCLE.StartNightToNextDay:
            case DAY_NIGHT_CYCLE.NightToNextDay:
                SetDayNightState(DAY_NIGHT_CYCLE.StartDayTime);
                break;
            default:
                m_eDNState = DAY_NIGHT_CYCLE.StartDayToSunset;
                break;
        }
    }
}
