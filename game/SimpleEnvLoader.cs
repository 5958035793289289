using UnityEngine;
/// <summary>
/// Builds the navigation scene environment: map, water, boat, lights, sky, far objects and the
/// day/night cycle.
/// </summary>
public class SimpleEnvLoader : MonoBehaviour
{
	//==	Public 변수=================================
		
			//	내비게이션 씬을 위한 DayNightCycle로직 		
	DayNightCycleSimple m_DayNightCycle;
		
	public SkillMainCamObject 	m_MainCamObject;	//Skill 카메라
	public SecondCamObject		m_2ndCamObject;		//TouchTeacamera
	public OrthoCamObject		m_OrthoCamObject;	//Ostho 카메라
		
	
	//==	Script이 개입하지 않는다.
	[HideInInspector]	public GameObject 			m_objMap;
	[HideInInspector]	public GameObject 			m_objBoat;
		
	[HideInInspector]	public	SpriteTexObject 	m_SpriteTexObject;

	//==	트랜스폼 변수	
	[HideInInspector]	public	Transform 			m_tmMainLight;
	[HideInInspector]	public	Transform 			m_tm1stLandingLight;
	[HideInInspector]	public	Transform 			m_tm2ndLandingLight;
	[HideInInspector]	public	Transform 			m_tmWaterSurface;
	[HideInInspector]	public	Transform 			m_tmSky;
	[HideInInspector]	public 	Transform			m_tmFarObject;
		
	//==	메인카메라 컴포넌트용 변수
	static int		s_iMainCameraMask;
		
	
	//==	콜백 함수에 대한 참조
	private DelegateLoadMapEnvComplete m_delLoadComplete;
	
	
	//==	Delegate
	public delegate void AfterLoadDelegate(GameObject gameobj);	
	
	public delegate void DelegateLoadMapEnvComplete();
	public delegate void DelegateLoadObjComplete();
	
	//==	Public 메소드

	public static SimpleEnvLoader Instance=null;

		//==	내부 메소드
		/// <summary>
		/// 간단히말하면 초기화
		/// </summary>
		private void Awake () 
		{
			// The most recently awakened loader wins; there is no check for duplicates.
			Instance = this;
		}
		
		/// <summary>
		/// 환경 바뀔 때마다 호출됨
		/// </summary>
		private void Start () 
		{
			Init ();
		}
		
		/// <summary>
		/// 초기화
		/// </summary>
		private void Init () 
		{
			InitCamera();
		}
		
		private void InitCamera()
		{
		}
	
		//==	Public 메소드	
		/// <summary>
		/// MapEnv 초기화
		/// </summary>
		public void LoadMapEnv (DelegateLoadMapEnvComplete delLoadComplete)
		{
			m_delLoadComplete = delLoadComplete;
			
			//==	맵 로드
			if(m_objMap)
			{
				Destroy(m_objMap);
			}
			
			// The map ID is fixed, so the same map and boat are loaded every time.
			string strMap = "M_0001_01";
			
			//==	Load Map
			MapLoader.LoadMap(strMap, delegate(MapLoaderResult result)
			{
				//	멥 생성
				m_objMap = Instantiate(result.goMap);
				// Water and boat loading are asynchronous, but the lights, sky, far objects and
				// cycle below are set up right away, before they finish.
				m_objMap.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				
				// Load후 Script 덧붙이기
				AddWaterScript(strMap,	delegate()
					{
						//	배 가생성
						SetBoat(strMap,	delegate()
						{
							// Only called after both the water textures and the boat have loaded;
							// if the water surface is missing, it is never called.
							delLoadComplete();
						});
					}
				);
					
				UnityUtil.RecoveryShader(this , m_objMap);
				
				//	라이팅 세팅
				SetLight();
				
				//	착륙 라이트
				SetLandingLight();
				
				//	하늘 세팅
				SetSky();
				
				//	멀리보이는 오브젝트 세팅
				SetFarObject();
				
				//	Day Night Cycle
				SetDayNightCycle();
			});
		}
		
		/// <summary>
		/// 물에 Script덧붙이기
		/// </summary>
		void AddWaterScript (string MapId, DelegateLoadObjComplete delLoadObjComplete)
		{
			//	물의 Transform을 얻는다
			if(false == UnityUtil.GetChild(m_objMap.transform, "msh_wave000", out m_tmWaterSurface))
			{
				if(D.L) Debug.Log("Add Water Script FAILED!");
				// Leaving early here skips the completion callback, so delLoadComplete never
				// fires.
				return;
			}
			
			m_tmWaterSurface.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/VertexLit (Only Directional Lights)");

			//	스프라이트 애니메이션 컴포넌의 추가자
			m_SpriteTexObject = m_tmWaterSurface.gameObject.AddComponent<SpriteTexObject>();
			
			//	한가지물만 로딩하지 않는다
			m_SpriteTexObject.m_bUseLoadDefault = false;


			// Digit 4 of the second ID segment selects the water set, e.g. "M_0001_01" gives
			// segment "0001" and digit '1'.
			int iWaterRandom = 1;

			string[] sStages = MapId.Split(new char[] { '_' });
			if (sStages.Length > 1)
			{
				string sStage = sStages[1];
				// Needs a segment of at least 4 characters with a digit at index 3; otherwise this
				// throws.
				iWaterRandom = int.Parse(sStage[3].ToString());
			}
			
			// Unit size times rows or columns stays within the sheet, e.g. 408 × 5 = 2040 ≤ 2048
			// and 204 × 5 = 1020 ≤ 1024.
			switch (iWaterRandom)
			{
			case 0:
			case 2:
				m_SpriteTexObject.m_iTexNum = 1;
				m_SpriteTexObject.m_iTotRowNum = 5;
				m_SpriteTexObject.m_iTotColumnNum = 5;
				m_SpriteTexObject.m_iAniFramePerSec = 30;
				m_SpriteTexObject.m_fTotTexSize = 2048;
				m_SpriteTexObject.m_fUnitTexSize = 408;
				m_SpriteTexObject.m_fPadding = 0;
				break;
			case 3:
				m_SpriteTexObject.m_iTexNum = 4;
				m_SpriteTexObject.m_iTotRowNum = 4;
				m_SpriteTexObject.m_iTotColumnNum = 4;
				m_SpriteTexObject.m_iAniFramePerSec = 33;
				m_SpriteTexObject.m_fTotTexSize = 2048;
				m_SpriteTexObject.m_fUnitTexSize = 512;
				m_SpriteTexObject.m_fPadding = 0;
				break;
			case 4:
				m_SpriteTexObject.m_iTexNum = 1;
				m_SpriteTexObject.m_iTotRowNum = 5;
				m_SpriteTexObject.m_iTotColumnNum = 5;
				m_SpriteTexObject.m_iAniFramePerSec = 30;
				m_SpriteTexObject.m_fTotTexSize = 1024;
				m_SpriteTexObject.m_fUnitTexSize = 204;
				m_SpriteTexObject.m_fPadding = 0;
				break;
			case 1:
				m_SpriteTexObject.m_iTexNum = 3;
				m_SpriteTexObject.m_iTotRowNum = 4;
				m_SpriteTexObject.m_iTotColumnNum = 4;
				m_SpriteTexObject.m_iAniFramePerSec = 30;
				m_SpriteTexObject.m_fTotTexSize = 2048;
				m_SpriteTexObject.m_fUnitTexSize = 512;
				m_SpriteTexObject.m_fPadding = 0;
				break;
			default:
				if(D.L) Debug.LogError("MapWaterId=" + iWaterRandom);
				break;
			}
			
			//리소스가 없어서 대체
			if (iWaterRandom > 4)
			{
				// Values above 4 fall back to water set 1 for loading, even though no sheet layout
				// was set above.
				iWaterRandom = 1;
			}
			
			//== water loading
			FishLoader.Instance.LoadWater(iWaterRandom, delegate(Texture[] water)
			{
				//	물에  텍스쳐를 붙인다
				m_SpriteTexObject.LoadTexture(water);
				m_SpriteTexObject.enabled = true;
				
				// Completion is reported only after the textures are in place and the component is
				// enabled.
				delLoadObjComplete();
			});
    	}
		
		/// <summary>
		/// 배 로딩
		/// </summary>
		/// <param name='strBoatID'>
		/// 해당 Boat
		/// </param>
		/// <param name='delLoadObjComplete'>
		/// 로딩 후 하고자 하는 것
		/// </param>
		void SetBoat (string strBoatID,	DelegateLoadObjComplete delLoadObjComplete)
		{
			if(m_objBoat)
			{
				Destroy(m_objBoat);
			}
			
			// The map ID is passed on; the loader derives the boat asset name from it.
			MapLoader.LoadBoat(strBoatID, delegate(MapLoaderResult result)
			{
				m_objBoat = Instantiate(result.goBoat);
				
				//	스크립트를 붙인다.
				m_objBoat.AddComponent<BoatObject>();

				delLoadObjComplete();
			});
		}


		/// <summary>
		/// 라이트 세팅
		/// </summary>
		void SetLight()
		{
			//	메인라이트 생성
			GameObject objMainLight = new GameObject("MainLight");
			objMainLight.AddComponent<Light>();
			objMainLight.GetComponent<Light>().color = Color.white;
			objMainLight.GetComponent<Light>().type = LightType.Directional;
			// Bitmask of the layers this light affects; the value is kept exactly as set.
			objMainLight.GetComponent<Light>().cullingMask = 524319;
			
			//	트랜스폼 복사자
			m_tmMainLight = objMainLight.transform;
			m_tmMainLight.position = MapEnvData.vLightPos;
			m_tmMainLight.eulerAngles = MapEnvData.vLightRot;
			
			//	착륙1용 라이트가 없다..... -_-;
			//	착륙1용 라이트 생성을 위해 MainLight를 복제
			GameObject objLanding1Light = Instantiate(m_tmMainLight.gameObject);
            objLanding1Light.layer = UnityLayer.Second_Object;
			m_tm1stLandingLight = objLanding1Light.transform;
			//이름을 바꾼다.
			m_tm1stLandingLight.name  = "LandingLight1st";
			//	복사된 라이트의 부모지정
			m_tm1stLandingLight.parent = m_objMap.transform;
			m_tm1stLandingLight.position = Vector3.zero;
			m_tm1stLandingLight.eulerAngles = new Vector3(330.0f, 141.0f, 0.0f);
			
			m_tm1stLandingLight.GetComponent<Light>().type = LightType.Directional;
			m_tm1stLandingLight.GetComponent<Light>().intensity = 1.0f;
			m_tm1stLandingLight.GetComponent<Light>().enabled = true;

			//	컬링마스크의 설정(Layer로 내부적으로 데이터가 필터링 된다)
			m_tm1stLandingLight.GetComponent<Light>().cullingMask  = 262656;
			
			//	착륙2용 라이트 생성을 위해 마찬가지
			GameObject objLanding2Light = Instantiate(m_tmMainLight.gameObject);
            objLanding2Light.layer = UnityLayer.Second_Object;
			m_tm2ndLandingLight = objLanding2Light.transform;
			m_tm2ndLandingLight.name  = "LandingLight2nd";
			m_tm2ndLandingLight.parent = m_objMap.transform;
			m_tm2ndLandingLight.position = Vector3.zero;
			m_tm2ndLandingLight.eulerAngles = new Vector3(33.0f, 330.0f, 0.0f);
			m_tm2ndLandingLight.GetComponent<Light>().type = LightType.Directional;
			m_tm2ndLandingLight.GetComponent<Light>().intensity = 1.0f;
			m_tm2ndLandingLight.GetComponent<Light>().enabled = true;
			m_tm2ndLandingLight.GetComponent<Light>().cullingMask = 262656;
		}

		/// <summary>
		/// 하늘 세팅
		/// </summary>
		void SetSky()
		{
			//	sky오브젝트 찾기 
			if(false == UnityUtil.GetChild(m_objMap.transform, "msh_all_sky001", out m_tmSky))
			{
				if(D.L) Debug.Log("Get Sky Object FAILED!");
				return;
			}
			
			//	해당 포지션 셰이더 변경
			m_tmSky.GetComponent<Renderer>().material.shader = Shader.Find("Custom/WC_Sky");
		}

		/// <summary>
		/// Night Cycle
		/// </summary>
		void SetDayNightCycle()
		{
			m_DayNightCycle = transform.GetComponent<DayNightCycleSimple>();
			// Requires a DayNightCycleSimple on this same object; if it is missing, this line
			// throws.
			m_DayNightCycle.InitCheatDayNightCycle(DAY_NIGHT_CYCLE.StartSunsetTime);
		}

		/// <summary>
		/// 멀리 보이는 오브젝트 세팅
		/// </summary>
		void SetFarObject()
		{
			if(false == UnityUtil.GetChild(m_objMap.transform, "msh_m001_001", out m_tmFarObject))
			{
				if(D.L) Debug.Log("Get Far Object FAILED!");
				return;
			}
			
			GameObject objChildObject;
			
			//	0~3까지 자식이 4개
			for(int i = 0; i < 4; i++)
			{
				objChildObject = m_tmFarObject.GetChild(i).gameObject;
				if (objChildObject)
				{
					objChildObject.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RGB_A_VertexLit");
				}
			}
		}

		/// <summary>
		/// 착륙 라이트 세팅
		/// </summary>
		public void SetLandingLight()
		{
            // Overrides the intensity of 1.0 set in SetLight; the second light takes the main
            // light's color (white).
            m_tm1stLandingLight.GetComponent<Light>().intensity = 6.0f;
            m_tm1stLandingLight.GetComponent<Light>().color = new Color(0.7747f, 0.7747f, 0.7747f, 1.0f);
            m_tm2ndLandingLight.GetComponent<Light>().color = m_tmMainLight.GetComponent<Light>().color;
		}
}
