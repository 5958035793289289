//------------------------------------------------------------------------------
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
//------------------------------------------------------------------------------

public class IntroMovie : MonoBehaviour
{
  /// <summary>
  /// Seconds accumulated since the Casting step zeroed it. Only UpdateWaiting adds to it, so the
  /// 4.5 second wait counts from the last time Casting ran.
  /// </summary>
  private float m_AccumTime = 0;

  public GameObject m_objIntroRod = null;
  public IntroRodObject m_IntroRodObject = null;
  //--------------------------------------------------------------------
  public GameObject m_objIntroReel = null;
  public IntroReelObject m_IntroReelObject = null;
  //--------------------------------------------------------------------
  public GameObject m_objIntroLure = null;
  public IntroLureObject m_IntroLureObject = null;
  //--------------------------------------------------------------------
  public GameObject m_objIntroFish = null;
  public IntroFishObject m_IntroFishObject = null;
  //--------------------------------------------------------------------
  public GameObject m_objIntroFishLine = null;
  public IntroFishLineObject m_IntroFishLineObject = null;
  //--------------------------------------------------------------------
  public GameObject m_objJumpParticle = null;
  public ParticleSystem m_JumpParticleSys = null;
  //--------------------------------------------------------------------
  public IntroMainCamObject m_IntroMainCam = null;
  //--------------------------------------------------------------------
  public IntroTwinkleObject m_IntroTwinkleObject = null;
  //--------------------------------------------------------------------
  public IntroLineWaveObject m_IntroLineWaveObject = null;
  //--------------------------------------------------------------------
  public GameObject m_objLineParticle = null;
  public ParticleSystem m_LineParticleSys = null;
  //--------------------------------------------------------------------
  public GameObject m_objFightingParticle = null;
  public ParticleSystem m_FightingParticleSys = null;
  //--------------------------------------------------------------------
  public SpriteTexObject m_SpriteTexObject = null;
  //--------------------------------------------------------------------
  public SoundObject m_SoundObject = null;
  //--------------------------------------------------------------------
  private GameObject m_objIntroMap = null;
  //--------------------------------------------------------------------
  private GameObject m_objIntroBoat = null;
  //--------------------------------------------------------------------
  public IntroWaterRipple m_IntroWaterRipple = null;
  //--------------------------------------------------------------------
  public Transform m_tmMainLight = null;
  public Transform m_tm1stLandingLight = null;
  public Transform m_tm2ndLandingLight = null;
  //--------------------------------------------------------------------
  public Transform m_tmWaterSurface = null;
  public Transform m_tmSky = null;
  public Transform m_tmFarObject = null;
  //--------------------------------------------------------------------
  public DayNightCycle m_DayNightCycle = null;
  //--------------------------------------------------------------------
  public INTRO_STATE m_eIntroState = INTRO_STATE.Idle;
  /// <summary>
  /// Per-state update handlers, indexed by the integer value of INTRO_STATE. Update calls exactly
  /// one of them each frame, so each mapped state's value must fall below the array length of 8.
  /// </summary>
  private UpdateIntroFunc[] m_delIntroFunc;
  //--------------------------------------------------------------------
  private GameObject m_objParent = null;
  //--------------------------------------------------------------------
  private bool m_bLoad = false;
  /// <summary>
  /// Set from the SoundObject init callback, at the same moment the ambient sound starts.
  /// </summary>
  public bool m_bLoadSound = false;
  //--------------------------------------------------------------------
  private UpdateIntroFunc m_delegateEnd = () => { };
  //------------------------------------------------------------------------------
  private void Start()
  {
    // Every loaded object is parented under this container, so the two-second cleanup can remove
    // the whole intro with one Destroy. The null check keeps a second Start from creating another
    // container. Init and the loaders read its transform, so LoadStart expects Start to have run
    // first.
    if (m_objParent == null)
    {
      m_objParent = new GameObject();
      m_objParent.name = "IntroLoadingData";
      m_objParent.transform.position = new Vector3( 0, 0, 0 );
    }

    m_eIntroState = INTRO_STATE.Idle;
    // Eight slots, one for each state wired below. A state with no handler here would be a null
    // delegate when Update invokes it.
    m_delIntroFunc = new UpdateIntroFunc[8];
    m_delIntroFunc[(int)INTRO_STATE.Idle] = this.UpdateIdle;
    m_delIntroFunc[(int)INTRO_STATE.Ready] = this.UpdateReady;
    m_delIntroFunc[(int)INTRO_STATE.Casting] = this.UpdateCasting;
    m_delIntroFunc[(int)INTRO_STATE.Waiting] = this.UpdateWaiting;
    m_delIntroFunc[(int)INTRO_STATE.Hooking] = this.UpdateHooking;
    m_delIntroFunc[(int)INTRO_STATE.Braking] = this.UpdateBraking;
    m_delIntroFunc[(int)INTRO_STATE.Fighting] = this.UpdateFighting;
    m_delIntroFunc[(int)INTRO_STATE.Ending] = this.UpdateEnding;

    // Deactivating the object stops Update from running, so the state machine stays still until
    // LoadStart turns the object back on.
    gameObject.SetActive( false );
  }
  //------------------------------------------------------------------------------
  public delegate void LoadIntroFunc(GameObject gameobj);
  //------------------------------------------------------------------------------
  public void LoadStart( UpdateIntroFunc func )
  {
    // Stored callback, invoked by UpdateEnding when the intro finishes. Before this call it holds
    // an empty lambda, so UpdateEnding can invoke it without a null check.
    m_delegateEnd = func;

    // Activation must come before Init, because Init starts coroutines through StartCoroutine,
    // which needs an active object.
    gameObject.SetActive( true );
    this.Init();
  }
  //------------------------------------------------------------------------------
  public void ShowStart()
  {
    // This writes the field directly instead of calling SetIntroMovieState. UpdateReady then waits
    // frame by frame until loading has finished.
    m_eIntroState = INTRO_STATE.Ready;
  }
  //------------------------------------------------------------------------------
  public void ShowStop()
  {
    SetIntroMovieState( INTRO_STATE.Idle );
  }
  //------------------------------------------------------------------------------
  private void Update()
  {
    // Values ordered below Idle skip dispatch entirely. Every other value is used as an index into
    // the handler array.
    if( m_eIntroState < INTRO_STATE.Idle )
    {
      return;
    }

    m_delIntroFunc[(int)m_eIntroState]();
  }
  //------------------------------------------------------------------------------
  private void Init()
  {
    // Camera and sound are set up at once. The map loads in its own coroutine. The rod starts a
    // chain of loads: rod, reel, lure, then effects, line and fish, ending in LoadEtc. The map
    // load and that chain run side by side.
    LoadCamera();
    LoadSound();
    LoadMapEnv();
    LoadRod();
  }
  //------------------------------------------------------------------------------
  private void LoadCamera()
  {
    // The camera is found by the MainCamera tag. The camera component is needed later by
    // SetDayNightCycle, LoadEtc and every state change.
    GameObject objIntroMainCam = GameObject.FindWithTag("MainCamera");
    m_IntroMainCam = objIntroMainCam.GetComponent<IntroMainCamObject>();
    m_IntroMainCam.SetCamState(MAIN_CAM_STATE.Idle);
  }
  //------------------------------------------------------------------------------
  private void LoadSound()
  {
    // A dummy object under the loading container carries the SoundObject component. This ties the
    // sound object's lifetime to the container's cleanup.
    GameObject soundDummy = new GameObject();
    soundDummy.transform.parent = m_objParent.transform;
    soundDummy.name = "SoundDummyObject";
    UnityUtil.SetTag(soundDummy.transform, soundDummy.name, "Sound");
    m_SoundObject = soundDummy.AddComponent<SoundObject>();
    // The callback ignores bResult and always starts the ambient sound once SoundObject reports
    // back.
    m_SoundObject.Init(SCENE_PROC.Intro, 
      (bool bResult) =>
      { 
        m_SoundObject.PlayAmbientSound();
        m_bLoadSound = true;
      }
    );
  }
  //------------------------------------------------------------------------------
  private void LoadMapEnv()
  {
    // This drops any map left from an earlier load so that reloading does not stack two copies.
    if( m_objIntroMap )
    {
      Destroy( m_objIntroMap );
    }
    
    // Everything that depends on the map runs inside this callback, because SetLight,
    // AddWaterScript, SetSky and SetFarObject all search or parent under m_objIntroMap. On a
    // failed load none of them runs.
    StartCoroutine( LoadWWW("M_0002_02", (GameObject gameobj) => 
    {
      if( gameobj != null )
      {
        m_objIntroMap = Instantiate(gameobj);
        m_objIntroMap.transform.parent = m_objParent.transform;

        if( m_objIntroMap == null )
        {
          if( D.L )
            Debug.LogError("Default Dtat NOT FOUND, " + "M_0006_01 ");
        }

        // This global is set on every successful map load, before the water and boat setup.
        WorldMapData.nSelMapPage = 2;
        AddWaterScript();
        SetBoat();

        SetLight();
        SetSky();
        SetFarObject();
        SetDayNightCycle();
      }
      else
      {
        if( D.L )
          Debug.LogError("Default Dtat NOT FOUND, " + "M_0006_01 gameobj");
      }
    }));
  }
  //------------------------------------------------------------------------------
  // 로컬에서 asset 번들 파일을 읽기 위한 WWW
  private IEnumerator LoadWWW( string strfilename, LoadIntroFunc func )
  {
    // The local bundle path is built from the default path, the name and an extension. For
    // example, "M_0002_02" becomes the default path plus "/M_0002_02.unity3d".
    string strurl = PatchInfo.WWWFileDefaultPath + "/" + strfilename + ".unity3d";
    WWW www = new WWW(strurl);
    yield return www;

    // On any WWW error the callback still runs, with null. Callers branch on that null, so each
    // load always reports back exactly once.
    if (www.error != null)
    {
      if( D.L )
        Debug.LogError("Default FILE NOT FOUND, " + strurl );
      func(null);
      yield break;
    }

    AssetBundle ab_bundle = www.assetBundle;
    Object asset = UnityUtil.LoadAsset(ab_bundle, strfilename, typeof(GameObject));

    func(asset as GameObject);
    // The bundle is unloaded only after the callback has instantiated the asset. Unload(false)
    // frees the bundle data but keeps objects already loaded from it.
    ab_bundle.Unload(false);
  }
  //------------------------------------------------------------------------------
  private void AddWaterScript()
  {
    // The water surface transform is looked up by child name. If it is missing, the rotation, the
    // shader and the sprite animation are all skipped and m_tmWaterSurface is left as the lookup
    // gave it.
    if( false == UnityUtil.GetChild(m_objIntroMap.transform, "msh_wave000", out m_tmWaterSurface) )
    {
      if( D.L )
        Debug.Log("Add Water Script FAILED!");
      return;
    }

    // water rotation
    Vector3 vRot = m_tmWaterSurface.eulerAngles;
    // Only the X angle is forced to -90. The Y and Z angles from the asset are kept.
    vRot.x = -90f;
    m_tmWaterSurface.eulerAngles = vRot;

    // replace water shader
    m_tmWaterSurface.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/VertexLit (Only Directional Lights)");

    // ripple anplaytexture
    m_SpriteTexObject = m_tmWaterSurface.gameObject.AddComponent<SpriteTexObject>();
    // The sprite sheet is set up as a 5 by 5 grid of 204-unit cells on a 1024 texture, played at
    // 30 frames per second. The five cells span 5 × 204 = 1020, which fits inside 1024.
    m_SpriteTexObject.m_iTexNum = 1;
    m_SpriteTexObject.m_iTotRowNum = 5;
    m_SpriteTexObject.m_iTotColumnNum = 5;
    m_SpriteTexObject.m_iAniFramePerSec = 30;
    m_SpriteTexObject.m_fTotTexSize = 1024.0f;
    m_SpriteTexObject.m_fUnitTexSize = 204.0f;
    m_SpriteTexObject.m_fPadding = 0.0f;
  }
  //------------------------------------------------------------------------------
  private void SetBoat()
  {
    if( m_objIntroBoat )
    {
      Destroy( m_objIntroBoat );
    }
    
    StartCoroutine( LoadWWW("Bo_0002_02", (GameObject gameobj) => 
    {
      if( gameobj != null )
      {
        m_objIntroBoat = Instantiate(gameobj);
        m_objIntroBoat.transform.parent = m_objParent.transform;
        m_objIntroBoat.AddComponent<IntroBoatObject>();
      }
      else
      {
        if( D.L )
          Debug.LogError("Default Dtat NOT FOUND, " + "Bo_0006_01 gameobj");
      }
    }));
  }
  //------------------------------------------------------------------------------
  private void SetLight()
  {
    // The main light takes its position and rotation from MapEnvData. The two landing lights below
    // are cloned from it, so they start with its Light settings before their own overrides are
    // applied.
    GameObject lightObj = new GameObject("MainLight");
    lightObj.transform.parent = m_objParent.transform;

    lightObj.AddComponent<Light>();
    lightObj.GetComponent<Light>().color = Color.white;
    lightObj.GetComponent<Light>().type = LightType.Directional;
    lightObj.GetComponent<Light>().cullingMask = 524319;

    m_tmMainLight = lightObj.transform;
    m_tmMainLight.position = MapEnvData.vLightPos;
    m_tmMainLight.eulerAngles = MapEnvData.vLightRot;


    // 0. LandingLight, LandingLight, LandingLight
    GameObject firstlight = GameObject.Instantiate( m_tmMainLight.gameObject );
    // The clone is first placed under the container and then moved under the map. Its final parent
    // is the map, at the map's origin, with its own fixed rotation.
    firstlight.transform.parent = m_objParent.transform;
    firstlight.layer = UnityLayer.Second_Object;

    m_tm1stLandingLight = firstlight.transform;
    m_tm1stLandingLight.name = "LandingLight1st";
    // Reparenting happens before position is set, so Vector3.zero is applied in world space after
    // the parent change.
    m_tm1stLandingLight.parent = m_objIntroMap.transform;
    m_tm1stLandingLight.position = Vector3.zero;

    m_tm1stLandingLight.eulerAngles = new Vector3(330f, 141f, 0f);

    m_tm1stLandingLight.GetComponent<Light>().type = LightType.Directional;
    m_tm1stLandingLight.GetComponent<Light>().intensity = 7f;
    m_tm1stLandingLight.GetComponent<Light>().range = 3.5f;
    m_tm1stLandingLight.GetComponent<Light>().enabled = true;
    m_tm1stLandingLight.GetComponent<Light>().cullingMask = 512;


    // 1. LandingLight, LandingLight, LandingLight
    GameObject secnlight = GameObject.Instantiate( m_tmMainLight.gameObject );
    // The second landing light mirrors the first, with the same intensity, range and mask but a
    // different rotation.
    secnlight.transform.parent = m_objParent.transform;
    secnlight.layer = UnityLayer.Second_Object;

    m_tm2ndLandingLight = secnlight.transform;
    m_tm2ndLandingLight.name = "LandingLight2nd";
    m_tm2ndLandingLight.parent = m_objIntroMap.transform;
    m_tm2ndLandingLight.position = Vector3.zero;

    m_tm2ndLandingLight.eulerAngles = new Vector3( 33f, 330f, 0f );

    m_tm2ndLandingLight.GetComponent<Light>().type = LightType.Directional;
    m_tm2ndLandingLight.GetComponent<Light>().intensity = 7f;
    m_tm2ndLandingLight.GetComponent<Light>().range = 3.5f;
    m_tm2ndLandingLight.GetComponent<Light>().enabled = true;
    m_tm2ndLandingLight.GetComponent<Light>().cullingMask = 512;
  }
  //------------------------------------------------------------------------------
  private void SetSky()
  {
    // The sky shader is replaced only when the named child exists. Otherwise the asset's own
    // material shader is left in place.
    if( false == UnityUtil.GetChild(m_objIntroMap.transform, "msh_all_sky001", out m_tmSky) )
    {
      if( D.L )
        Debug.Log("Get Sky Object FAILED!");
      return;
    }

    m_tmSky.GetComponent<Renderer>().material.shader = Shader.Find("Custom/WC_Sky");
  }
  //------------------------------------------------------------------------------
  private void SetFarObject()
  {
    // This only records the transform in m_tmFarObject and logs when it is missing.
    if( false == UnityUtil.GetChild(m_objIntroMap.transform, "msh_m001_001", out m_tmFarObject) )
    {
      if( D.L )
        Debug.Log("Get Far Object FAILED!");
      return;
    }
  }
  //------------------------------------------------------------------------------
  // Rod
  public void LoadRod()
  {
    if( m_objIntroRod )
    {
      Destroy( m_objIntroRod );
    }

    // Any rod from an earlier load is destroyed first. The new rod's transform is set from
    // TackleData in the callback.
    string strRodName = "Ro_0013_02";
    ItemLoader.LoadItem( this, strRodName, (ItemLoadResult result) => 
    {
      Quaternion quat = Quaternion.identity;
      quat.eulerAngles = TackleData.vRodInitRot;
      if( result.go )
      {
        m_objIntroRod = result.go;
        m_objIntroRod.transform.position = TackleData.vRodInitPos;
        m_objIntroRod.transform.rotation = quat;
        m_objIntroRod.transform.parent = m_objParent.transform;
        m_IntroRodObject = m_objIntroRod.AddComponent<IntroRodObject>();
        m_IntroRodObject.Init();
      }
      // LoadReel runs whether or not the rod loaded, so a failed item never stops the chain. In
      // that case m_IntroRodObject keeps its previous value.
      LoadReel();
    }, ItemLoader.ModelType.Rod);
  }
  //------------------------------------------------------------------------------
  // Reel
  public void LoadReel()
  {
    if( m_objIntroReel )
    {
      Destroy( m_objIntroReel );
    }

    string strReelName = "Re_0013_02";
    ItemLoader.LoadItem( this, strReelName, (ItemLoadResult result) => 
    {
      if( result.go )
      {
        m_objIntroReel = result.go;
        m_objIntroReel.transform.parent = m_objParent.transform;
        m_IntroReelObject = m_objIntroReel.AddComponent<IntroReelObject>();
        m_IntroReelObject.Init();
      }
      // The chain continues to the lure no matter how the reel load turned out.
      LoadLure();
    }, ItemLoader.ModelType.Reel);
  }
  //------------------------------------------------------------------------------
  // Lure
  public void LoadLure()
  {
    //--------------------------------------------------------
    if( m_objIntroLure )
    {
      Destroy( m_objIntroLure );
    }
    string strLureName = "Ba_0016_01"; 
    ItemLoader.LoadItem( this, strLureName, (ItemLoadResult result) => 
    {
      if( result.go )
      {
        m_objIntroLure = result.go;
        m_objIntroLure.transform.parent = m_objParent.transform;
        m_IntroLureObject = m_objIntroLure.AddComponent<IntroLureObject>();
        m_IntroLureObject.Init();
      }
      // The order matters. LoadFishLine reads the rod guide and the lure transform, so it needs
      // the rod and lure components assigned in the earlier callbacks.
      LoadEffect();
      LoadFishLine();
      LoadFish();
    }, ItemLoader.ModelType.Lure);
  }
  //------------------------------------------------------------------------------
  private void LoadEffect()
  {
    // Three particle prefabs are instantiated from Resources, and each ParticleSystem is cached
    // for later Stop calls.
    string str = "Effect/Prefabs/feb_efj001";
    Object objObj = Resources.Load(str);
    m_objJumpParticle = GameObject.Instantiate(objObj) as GameObject;
    m_objJumpParticle.transform.parent = m_objParent.transform;
    m_JumpParticleSys = m_objJumpParticle.GetComponent<ParticleSystem>();

    str = "Effect/Prefabs/feb_efs001";
    objObj = Resources.Load(str);
    m_objFightingParticle = GameObject.Instantiate(objObj) as GameObject;
    m_objFightingParticle.transform.parent = m_objParent.transform;
    m_FightingParticleSys = m_objFightingParticle.GetComponent<ParticleSystem>();

    str = "Effect/Prefabs/feb_efl001";
    objObj = Resources.Load(str);
    m_objLineParticle = GameObject.Instantiate(objObj) as GameObject;
    m_objLineParticle.transform.parent = m_objParent.transform;
    m_LineParticleSys = m_objLineParticle.GetComponent<ParticleSystem>();

    // The twinkle and line-wave objects already exist in the scene. They are found by tag and
    // initialised rather than instantiated.
    GameObject gameobj = GameObject.FindWithTag("TwinkleObject");
    m_IntroTwinkleObject = gameobj.GetComponent<IntroTwinkleObject>();
    m_IntroTwinkleObject.Init();

    GameObject gameobj2 = GameObject.FindWithTag("LineWaveObject");
    m_IntroLineWaveObject = gameobj2.GetComponent<IntroLineWaveObject>();
    m_IntroLineWaveObject.Init();
  }
  //------------------------------------------------------------------------------
  // FishLine
  public void LoadFishLine()
  {
    // The fish line component sits on the main camera object. Init connects the line between the
    // rod guide and the lure transform.
    GameObject gameobj = GameObject.FindWithTag("MainCamera");
    m_IntroFishLineObject = gameobj.GetComponent<IntroFishLineObject>();
    m_IntroFishLineObject.Init(m_IntroRodObject.GetGuide(), m_IntroLureObject.GetTransform());
  }
  //------------------------------------------------------------------------------
  // Fish
  public void LoadFish()
  {
    if( m_objIntroFish )
    {
      Destroy( m_objIntroFish );
    }
    
    // The fish bundle loads through the same WWW coroutine as the map and boat.
    StartCoroutine( LoadWWW("feb_fi_0026_01", (GameObject gameobj) => 
    {
      if( gameobj != null )
      {
        m_objIntroFish = Instantiate(gameobj);

        if( m_objIntroFish == null )
        {
          if( D.L )
            Debug.LogError("Default Dtat NOT FOUND, " + "feb_fi_0181_01 ");
        }
        m_objIntroFish.transform.parent = m_objParent.transform;
        m_IntroFishObject = m_objIntroFish.AddComponent<IntroFishObject>();
        // The fish is initialised at the origin. This assignment also fills m_IntroFishObject,
        // which UpdateReady later uses.
        m_IntroFishObject.Init( Vector3.zero, true ) ;
      }
      else
      {
        if( D.L )
          Debug.LogError("Default Dtat NOT FOUND, " + "feb_fi_0181_01 gameobj");
      }
      // LoadEtc runs on both branches, so the m_bLoad flag is set even when the fish bundle failed
      // to load.
      LoadEtc();
    }));
  }
  //------------------------------------------------------------------------------
  private void LoadEtc()
  {
    // The ripple effect lives on the main camera. It is reset and switched off here, at the end of
    // the load chain.
    m_IntroWaterRipple = m_IntroMainCam.GetComponent<IntroWaterRipple>();
    m_IntroWaterRipple.Reset();
    m_IntroWaterRipple.SetEnableWaterRipple(false);

    // This is the final step of the rod, reel, lure and fish chain, and it releases UpdateReady.
    m_bLoad = true;
  }
  //------------------------------------------------------------------------------
  private void SetDayNightCycle()
  {
    // The cycle component is taken from the camera, inside the map callback.
    m_DayNightCycle = m_IntroMainCam.GetComponent<DayNightCycle>();
  }
  //------------------------------------------------------------------------------
  //------------------------------------------------------------------------------
  public void SetIntroMovieState(INTRO_STATE eState)
  {
    // An assignment to the current state is ignored. Apart from Start and ShowStart, every state
    // change goes through this method.
    if( m_eIntroState == eState )
    {
      return;
    }

    m_eIntroState = eState;
  }
  //------------------------------------------------------------------------------
  private void UpdateIdle()
  {
    // do nothing
  }
  //------------------------------------------------------------------------------
  private void UpdateReady()
  {
    // UpdateReady polls once per frame until LoadEtc sets m_bLoad.
    if( false == m_bLoad )
    {
      return;
    }

    // The rod, lure, line, camera and fish are all put into their Ready states in a single frame.
    m_IntroRodObject.SetRodState(ROD_STATE.Ready);
    m_IntroLureObject.SetLureState(LURE_STATE.Ready);
    m_IntroFishLineObject.SetLineState(LINE_STATE.Ready);
    m_IntroMainCam.SetCamState(MAIN_CAM_STATE.Ready);
    m_IntroFishObject.SetFishState(FISH_STATE.Ready);

    // The day-night cycle starts at the sunset setting for the Intro scene.
    m_DayNightCycle.InitCheatDayNightCycle(SCENE_PROC.Intro, DAY_NIGHT_CYCLE.StartSunsetTime);

    FightingInfo.Reset();

    // Because the state moves on at once, this setup runs once per ShowStart.
    SetIntroMovieState( INTRO_STATE.Casting );
  }
  //------------------------------------------------------------------------------
  private void UpdateCasting()
  {
    // The timer is zeroed here so that UpdateWaiting counts from this cast.
    m_AccumTime = 0;
    
    m_IntroRodObject.SetRodState(ROD_STATE.WindUp);

    // After the wind-up has been started, the machine returns to Idle. Nothing in this class moves
    // it to Waiting, so that step needs an outside call to SetIntroMovieState.
    SetIntroMovieState( INTRO_STATE.Idle );
  }
  //------------------------------------------------------------------------------
  private void UpdateWaiting()
  {
    // Waiting holds for 4.5 seconds of frame time. At 60 frames per second that is about 270
    // frames.
    m_AccumTime += Time.deltaTime;
    if (m_AccumTime < 4.5f)
    {
      return;
    }

    // The fish is switched to the Fish layer only after the wait has finished.
    UnityUtil.SetLayerRecursively(m_objIntroFish, UnityLayer.Fish);
    
    SetIntroMovieState( INTRO_STATE.Hooking );
  }
  //------------------------------------------------------------------------------
  private void UpdateHooking()
  {
    // Every component switches to its hook and chase behaviour in a single frame. The ambient
    // sound then stops and the fighting sound starts.
    m_IntroFishObject.SetFishState(FISH_STATE.BiteLure);
    m_IntroFishLineObject.EmitParticle(true);
    m_IntroFishLineObject.SetLineState(LINE_STATE.CurveToStraight);
    
    m_IntroRodObject.SetRodState(ROD_STATE.Hooking);

    m_IntroLureObject.SetLureState(LURE_STATE.StopAnimate);

    m_IntroMainCam.SetCamState(MAIN_CAM_STATE.FishChase);

    m_IntroLineWaveObject.StopLineWaveParticle();

    PlayEffectSound(INTRO_EFFECT_SOUND.Hooking);

    // The boss-hit flag is cleared for this fight.
    TargetFishInfo.m_bBossHit = false;

    m_SoundObject.StopAmbientSound();
    m_SoundObject.PlayFightingSound();

    // The state goes straight on to Braking. Braking and Fighting do no per-frame work, so they
    // hold until the state is changed from outside.
    SetIntroMovieState(INTRO_STATE.Braking);
  }
  //------------------------------------------------------------------------------
  private void UpdateBraking()
  {
    // do nothing
  }
  //------------------------------------------------------------------------------
  private void UpdateFighting()
  {
    // do nothing
  }
  //------------------------------------------------------------------------------
  private void UpdateEnding()
  {
    // Ending runs once. It returns all components to idle, stops particles and sound, and goes
    // back to the normal background music.
    if( D.L )
      Debug.LogError("UpdateEnding");

    m_IntroMainCam.SetCamState(MAIN_CAM_STATE.Idle);

    m_IntroRodObject.SetRodState(ROD_STATE.Idle);

    m_IntroLureObject.SetLureState(LURE_STATE.Idle);
    
    m_IntroFishLineObject.SetLineState(LINE_STATE.InvalidState);
    m_LineParticleSys.Stop();
    m_FightingParticleSys.Stop();

    m_IntroLineWaveObject.StopLineWaveParticle();

    StopAllSound();
    SoundManager.Instance.PlayBGM();

    // The caller's callback from LoadStart runs before the delayed destruction begins, so the
    // loaded objects still exist while it runs.
    m_delegateEnd();
    // The destruction waits two seconds. The state then drops to Idle so Ending does not repeat on
    // later frames.
    StartCoroutine(DestroyObject());
    SetIntroMovieState(INTRO_STATE.Idle);
  }
  //------------------------------------------------------------------------------
  //------------------------------------------------------------------------------
  public void Clear()
  {
    // Both ends of the line are moved to this transform before teardown, which collapses the line
    // to a single point.
    m_IntroFishLineObject.SetStartPoint(this.transform);
    m_IntroFishLineObject.SetEndPoint(this.transform);

    StopAllSound();
  
    // The same two-second delayed destruction is used here as at the end of the intro.
    StartCoroutine(DestroyObject());
    SetIntroMovieState(INTRO_STATE.Idle);
  }
  //------------------------------------------------------------------------------
  private IEnumerator DestroyObject()
  {
    // The destruction waits two seconds of scaled time.
    yield return new WaitForSeconds(2);

    // Only the line component is destroyed, not the camera it is attached to. Destroying the
    // container then removes every object that was parented under it.
    Destroy(m_IntroFishLineObject);
    Destroy(m_objParent);
  }
  //------------------------------------------------------------------------------
  public void PlayEffectSound(INTRO_EFFECT_SOUND eSound)
  {
    // This passes straight through to the SoundObject created in LoadSound.
    m_SoundObject.PlayEffectSound(eSound);
  }
  //------------------------------------------------------------------------------
  public void StopEffectSound(INTRO_EFFECT_SOUND eSound)
  {
    m_SoundObject.StopEffectSound(eSound);
  }
  //------------------------------------------------------------------------------
  private void StopAllSound()
  {
    // This stops the ambient and fighting loops and two specific effects. Other effect sounds are
    // left playing.
    m_SoundObject.StopAmbientSound();
    m_SoundObject.StopFightingSound();
    m_SoundObject.StopEffectSound(INTRO_EFFECT_SOUND.Reeling);
    m_SoundObject.StopEffectSound(INTRO_EFFECT_SOUND.RodSound01);
  }
  //------------------------------------------------------------------------------
}
//------------------------------------------------------------------------------
