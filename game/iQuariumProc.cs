/*
 * Runs the aquarium scene as a SceneProcedure state that builds the view, loads the fish of the
 * chosen aquarium and reacts to touches. Enter sets up the camera, the fish parent, sound and
 * bubble particles, and inside the aqua scene also the caustics matrices and textures.
 * ChangeAquarium swaps the background under the background camera and fits it to the view. It then
 * waits for the UI camera callback before loading that aquarium's fish. Fish load asynchronously:
 * m_iLoadCount tracks outstanding loads and LoadFishComplete runs the stored callback once when it
 * reaches zero. Loaded fish are kept by UID in m_dicLoadedFish, which touch handling and unloading
 * walk.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class iQuariumProc : FSMState<SceneProcedure>
{
	/// <summary>
	/// Used both as the uniform scale of every fish and as the local z of the fish parent under the
	/// main camera.
	/// </summary>
	private const float DEF_FISH_SCALE = 3;
	/// <summary>
	/// Depth of the swim centre for the longest fish; shorter fish are placed further away (see
	/// rfishZ in LoadFish).
	/// </summary>
	private const float BIG_FISH_Z = 6;
	private const float REAL_LENGTH_MAX = 6f;
	private const float REAL_LENGTH_MIN = 0.04f;
	private const float MOVE_SPEED_MIN = 0.4f;
	private const float MOVE_SPEED_MAX = 0.7f;
	private const float DEF_MOVE_SPEED = 0.55f;
	private const float VELOCITY_MAX = 4.0f;
	/// <summary>
	/// Besides the escape ratio handed to each fish, this is also the period in seconds at which
	/// UpdateBubbleParticle moves the bubble emitter.
	/// </summary>
	private const float ESCAPE_VELOCITY_RATIO = 2.5f;
	private const float VELOCITY_SMALL_MIN = 0.8f;
	private const float VELOCITY_NORMAL_MIN = 1.0f;
	/// <summary>
	/// Also used as the distance in front of the camera at which the touch bubble particle is
	/// placed.
	/// </summary>
	private const float VELOCITY_BIG_MIN = 1.3f;	
	/// <summary>
	/// With NORMAL_LENGTH_MAX this picks the swim class: base length under 0.15 is Small, under 1.0
	/// is Normal, anything else is Big.
	/// </summary>
	private const float SMALL_LENGTH_MAX = 0.15f;
	private const float NORMAL_LENGTH_MAX = 1.0f;

	public SoundObject m_SoundObject;

	private Transform m_tmFishParent;

	private List<GameObject> m_listMyFishObj;
	private Vector3 m_vCamPos = new Vector3(0, 0.1f, -2.3f);

	/// <summary>
	/// Fish objects keyed by aqua fish UID, filled by the load callbacks and emptied entry by entry
	/// in UnloadFish; for a repeated UID only the first object is stored.
	/// </summary>
	private Dictionary<long, GameObject> m_dicLoadedFish = new Dictionary<long, GameObject>();	
	/// <summary>
	/// The current id selects the fog and ambient entry in SetEnvironment; the base id selects
	/// bubble positions.
	/// </summary>
	private string m_strCurrAquaId = null;
	private string m_strBaseAquaId = null;
	
	// fog
	private bool m_bInitFogValue;
	/// <summary>
	/// Fade state for UpdateFogValue: elapsed time since Init and the target density reached at the
	/// end of the fade.
	/// </summary>
	private float m_fFogValueTimer;
	private float m_fFogValue;

	// bubble particle
	private GameObject m_particleBubble;
	private GameObject m_particleTwinkle;

	// iQuarium BG
	private GameObject m_goIQuariumBgCamera = null;
	private Transform m_tmBubleUp = null;
	
	private int m_iTexAniNum;
	
	// caustics
	private Matrix4x4 m_matMainLPT;
	private Matrix4x4 m_matSubLPT;
	private Texture2D[] m_texCaustics;

	/// <summary>
	/// Stays false until the SoundObject init callback runs; when a SoundObject already exists
	/// LoadSound leaves it unchanged.
	/// </summary>
	private bool m_bLoading = false;	// true : loading all sound initialized flag
	/// <summary>
	/// Holds the number of loads still outstanding: set to the list size, reduced for skipped
	/// entries and by each LoadFishComplete.
	/// </summary>
	private int m_iLoadCount = 0;	// loaded fish count
	private PopupDelegateAction m_funcLoadComplete = null;
	
	public bool isLoading { get { return m_bLoading; } }
	
	/// <summary>
	/// Density is set to 0 so the fog starts invisible and UpdateFogValue fades it in; with no
	/// effect entry for the aquarium the render settings are left untouched.
	/// </summary>
	private void SetEnvironment()
	{
		if (D.L)
		{
			Debug.Log("SetEnvironment");
		}
		
		if (!AquaSceneDataManager.DicAquaEffect.ContainsKey(m_strCurrAquaId))
		{
			return;
		}
		
		RenderSettings.fogColor = AquaSceneDataManager.DicAquaEffect[m_strCurrAquaId].m_fogColor;
		RenderSettings.fogDensity = 0;
		RenderSettings.ambientLight = AquaSceneDataManager.DicAquaEffect[m_strCurrAquaId].m_ambient;
	}
	
	// 어항 변경에 따른 뷰 변경
	public void ChangeAquarium(string strAquaId, PopupDelegateAction func)
	{
		string strBgPrefabPath = null;
		
		foreach (AquariumData data in GameData.ListAquarium)
		{
			if (string.Compare(strAquaId, data.m_strID, true) == 0)
			{
				strBgPrefabPath = string.Format("UI/iQuariumPanel/{0}", data.m_strAquaBgID);
				m_strCurrAquaId = strAquaId;
				m_strBaseAquaId = data.m_strBaseID;
				break;
			}
		}

		// Runs after the ids are updated so it reads the new aquarium's effect entry.
		SetEnvironment();

		// 제거
		if (m_goIQuariumBgCamera != null)
		{
			GameObject.Destroy(m_goIQuariumBgCamera);
			m_goIQuariumBgCamera = null;
		}

		// 새로 생성
		Object objAquaBG = Resources.Load(strBgPrefabPath);
		m_goIQuariumBgCamera = Object.Instantiate(objAquaBG) as GameObject;
		UnityUtil.SetLayerRecursively(m_goIQuariumBgCamera, UnityLayer.Default);

		Vector3 vPos = Vector3.zero;
		vPos.z = 2984.0f;		// back position		

		// 카메라에 연동
		GameObject goAquaBgCamera = GameObject.Find("AquaBackgroundCamera");
		Camera cameraBG = goAquaBgCamera.GetComponent<Camera>();

		float fWidthAspectRatio = 0.666f;
		float fAdjust = cameraBG.aspect / fWidthAspectRatio;		
		m_goIQuariumBgCamera.transform.parent = goAquaBgCamera.transform;

		MeshRenderer meshr = m_goIQuariumBgCamera.GetComponentInChildren<MeshRenderer>();
		// The collider is added only so its bounds give the mesh's world extents for fitting.
		BoxCollider col = meshr.gameObject.AddComponent<BoxCollider>();

		// orthographicSize is half the view height, so this is half the view width, and fAdjust
		// becomes half view width over half mesh width. Example: size 5, aspect 0.5 gives 2.5;
		// extents.x 2 gives a scale of 1.25.
		float frameWidth = cameraBG.orthographicSize * cameraBG.aspect;
		fAdjust = frameWidth / col.bounds.extents.x;

		// Only scales up; a background already wider than the view keeps its size and y offset 0.
		if (fAdjust > 1.0f)
		{
			float edgeCamera = col.bounds.extents.y;

			m_goIQuariumBgCamera.transform.localScale = new Vector3(fAdjust, fAdjust, 1.0f);

			float edgeObject = col.bounds.extents.y;		

			// vPos.y is the collider half-height read after the scale change minus the one read
			// before it.
			vPos.y = edgeObject - edgeCamera;
		}				
		
		m_goIQuariumBgCamera.transform.localPosition = vPos;
		
		// If the child is absent, UpdateBubbleParticle checks for null before moving it.
		UnityUtil.GetChild(meshr.transform, "eff_bubbleup", out m_tmBubleUp);

		// bgPos
		AquaSceneDataManager.UpdateBubblePos(m_strBaseAquaId, meshr.transform);

		// QUI 갱신
		iQuariumV2UICamera.Instance.UpdateIQuariumUICamera(m_strCurrAquaId, delegate()
		{
			BCryptList<FishingAquaFish> bcryptListFish = iQuariumV2UICamera.Instance.GetCurrentAquaFishList();      
			LoadMyFishes(bcryptListFish, func);
		});       
	}

	public override void Enter(SceneProcedure SceneProc)
	{
		if (D.L)
		{
			Debug.Log("iQuariumProc Enter");
		}

		Init();
	}

	public override void Execute (SceneProcedure SceneProc)
	{
		UpdateBubbleParticle();
		UpdateFish();
	}

	/// <summary>
	/// Destroys the loaded fish objects when the state is left.
	/// </summary>
	public override void Exit (SceneProcedure SceneProc)
	{
		UnloadFishes();
	}

	/// <summary>
	/// Places the main camera and puts the fish parent 3 units ahead of it, so fish positions are
	/// relative to the camera.
	/// </summary>
	private void Init()
	{
		AquaSceneDataManager.Init();

		Camera.main.transform.position = m_vCamPos;
		Transform tmMC = GameObject.FindWithTag("MainCamera").transform;
		
		Transform child;
		if (UnityUtil.GetChild(tmMC, "FishParentObj", out child))
		{
			m_tmFishParent = child;
			var pos = Vector3.zero;
			pos.z = DEF_FISH_SCALE;
			m_tmFishParent.localPosition = pos;
		}
		
		LoadSound();
		m_listMyFishObj = new List<GameObject>();

		// fog
		m_particleBubble = GameObject.Find("eff_bubble_fs");
		m_particleTwinkle = GameObject.Find("eff_bubble_fs/twinkle_FS");
		m_bInitFogValue = true;
		m_fFogValueTimer = 0;
		// Target fog density; m_bInitFogValue true makes UpdateFogValue fade towards it.
		m_fFogValue = 0.02f;

		// Caustics matrices and textures are prepared only inside the aqua scene.
		if (UnityScene.IsInAqua)
		{
			SetTextureMatrix();
			LoadCausticsTexture();
		}

	}
	
	/// <summary>
	/// On first entry creates a tagged holder object with a SoundObject whose init callback stops
	/// BGM, starts ambient sound and sets m_bLoading; later entries reuse it and only stop BGM.
	/// </summary>
	private void LoadSound()
	{
		if (m_SoundObject == null)
		{
			m_bLoading = false;
			
			GameObject go = new GameObject();
			go.name = "SoundDummyObject";
			UnityUtil.SetTag(go.transform, go.name, "Sound");
			
			m_SoundObject = go.AddComponent<SoundObject>();
			m_SoundObject.Init(SCENE_PROC.iQuarium, delegate(bool bResult)
				{
					SoundManager.Instance.StopBGM();
					PlayAmbientSound();
					// 초기화 완료
					m_bLoading = true;
				});
		}
		else
		{
			SoundManager.Instance.StopBGM();
		}
	}
	
	/// <summary>
	/// Builds two light-projection matrices from the LightCamera at orthographic sizes 3.0 and
	/// 0.75, leaving the camera at 0.75. The bias matrix maps clip space -1..1 to texture space
	/// 0..1 (x' = 0.5x + 0.5, so -1 goes to 0 and 1 goes to 1).
	/// </summary>
	private void SetTextureMatrix()
	{
		Camera cameraCaustic = GameObject.FindWithTag("LightCamera").GetComponent<Camera>();

		if (null == cameraCaustic)
		{
			if (D.L)
			{
				Debug.LogError("Couldn't Find Light Camera");
			}

			return;
		}

		cameraCaustic.orthographicSize = 3.0f;

		Matrix4x4 TextureMatrix = new Matrix4x4();
		TextureMatrix.SetColumn(0, new Vector4(0.5f, 0, 0, 0));
		TextureMatrix.SetColumn(1, new Vector4(0, 0.5f, 0, 0f));
		TextureMatrix.SetColumn(2, new Vector4(0, 0, 0.5f, 0f));
		TextureMatrix.SetColumn(3, new Vector4(0.5f, 0.5f, 0.5f, 1));

		m_matMainLPT = TextureMatrix * cameraCaustic.projectionMatrix * cameraCaustic.worldToCameraMatrix;

		// Must be set before the second product, because projectionMatrix reflects the current
		// orthographic size.
		cameraCaustic.orthographicSize = 0.75f;

		TextureMatrix.SetColumn(0, new Vector4(0.5f, 0, 0, 0));
		TextureMatrix.SetColumn(1, new Vector4(0, 0.5f, 0, 0f));
		TextureMatrix.SetColumn(2, new Vector4(0, 0, 0.5f, 0f));
		TextureMatrix.SetColumn(3, new Vector4(0.5f, 0.5f, 0.5f, 1));

		m_matSubLPT = TextureMatrix * cameraCaustic.projectionMatrix * cameraCaustic.worldToCameraMatrix;
	}

	public Matrix4x4 GetMainCausticsMatrix()
	{
		return m_matMainLPT;
	}

	public Matrix4x4 GetSubCausticsMatrix()
	{
		return m_matSubLPT;
	}
	
	/// <summary>
	/// Frame names use a 1-based three-digit index: i = 0 loads Caustics_001 and i = 31 loads
	/// Caustics_032. A failed load only logs and leaves a null slot.
	/// </summary>
	private void LoadCausticsTexture()
	{
		m_iTexAniNum = 32;

		string strTexName = string.Empty;
		m_texCaustics = new Texture2D[m_iTexAniNum];

		for (int i = 0; i < m_iTexAniNum; ++i)
		{
			strTexName = string.Format("{0}{1:000}", "Texture/Caustics/Caustics_", (i + 1));

			if (D.L)
			{
				Debug.LogWarning("strTexName : " + strTexName);
			}

			m_texCaustics[i] = Resources.Load(strTexName) as Texture2D;

			if (null == m_texCaustics[i])
			{
				if (D.L)
				{
					Debug.LogError("Caustics Texture Load Failed!");
				}
			}
		}		
	}

	/// <summary>
	/// nIdx must be in 0..31, and only after LoadCausticsTexture has run.
	/// </summary>
	public Texture2D GetCausticsTexture(int nIdx)
	{
		return m_texCaustics[nIdx];
	}

	// UID 로 검색
	public GameObject GetFishObject(long uid)
	{
		if (m_dicLoadedFish.Count == 0 || !m_dicLoadedFish.ContainsKey(uid))
		{
			return null;
		}

		return m_dicLoadedFish[uid];
	}

	// 리스트 번호로 검색
	public GameObject GetFishObject(int idx)
	{
		if (m_listMyFishObj == null || m_listMyFishObj.Count == 0)	
		{
			return null;
		}

		return m_listMyFishObj[idx];
	}

	private void AddTestData(string strFishId)
	{
		FishingAquaFish data = new FishingAquaFish();
		data.m_strFishID = strFishId;
	}
	
	// 어항 변경 시에만 호출해야함
	private void LoadMyFishes(BCryptList<FishingAquaFish> listFish, PopupDelegateAction func)
	{
		if (listFish.Count > 0)
		{
			// 변경어항내 보유한 물고기 수와 같은 양으로 먼저 로드 한다
			PluginManager.Instance.ShowLoading();

			int nLoadOrder = 0;
			m_funcLoadComplete = func;
			m_iLoadCount = listFish.Count;
			// Only the map is cleared here; objects still in it are not destroyed.
			m_dicLoadedFish.Clear();
			
			foreach (FishingAquaFish data in listFish)
			{
				if (GameData.IsFish(data.m_strFishID) == false)
				{
					m_iLoadCount--;
					continue;
				}
				
				LoadFish(nLoadOrder, data);
				nLoadOrder++;
			}
			
			// Covers the case where every fish was skipped before any load started, so no
			// LoadFishComplete call would ever fire the callback. It also runs after a load that
			// completed synchronously only if LoadFishComplete has not already consumed the callback.
			if (m_iLoadCount <= 0 && m_funcLoadComplete != null)
			{
				if (D.L)
				{
					Debug.LogWarning("LoadFish warning. m_iLoadCount : " + m_iLoadCount);
				}
				
				m_funcLoadComplete();
				PluginManager.Instance.HideLoading();
			}
		}
		else
		{
			func();
		}
	}
	
	/// <summary>
	/// Each load attempt that reaches the loader, and each early failure inside LoadFish, calls
	/// this once. The callback is cleared before it is invoked so a re-entrant call cannot run it
	/// twice.
	/// </summary>
	private void LoadFishComplete()
	{
		m_iLoadCount--;
		
		// The count is clamped to zero and the callback is consumed once, so a later extra call
		// only invokes HideLoading again.
		if (m_iLoadCount <= 0)
		{
			m_iLoadCount = 0;
			
			if (m_funcLoadComplete != null)
			{
				PopupDelegateAction funcComplete = m_funcLoadComplete;
				m_funcLoadComplete = null;
				funcComplete();
			}

			PluginManager.Instance.HideLoading();
		}
	}
	
	/// <summary>
	/// The keys are copied first because UnloadFish removes entries, and changing a Dictionary
	/// while enumerating it throws.
	/// </summary>
	public void UnloadFishes()
	{
		if (m_dicLoadedFish == null || m_dicLoadedFish.Count == 0)
		{
			return;
		}

		List<long> listkey = new List<long>();
		foreach (long uid in m_dicLoadedFish.Keys)
		{
			listkey.Add(uid);
		}
		
		foreach (long uid in listkey)
		{
			UnloadFish(uid);	
		}
	}

	public void UnloadFish(int iIdx)
	{
		if (D.L)
		{
			Debug.LogError("UnloadFish error");
		}
	}
	
	// 사용중인 UID로 물고기 삭제
	public void UnloadFish(long nFishUID)
	{
		if (!m_dicLoadedFish.ContainsKey(nFishUID))
		{
			if (D.L)
			{
				Debug.LogError("No fishUID : " + nFishUID);
			}
			
			return;
		}
		
		GameObject goFish = m_dicLoadedFish[nFishUID];
		if (goFish)
		{
			GameObject.Destroy(goFish);
		}
		
		m_dicLoadedFish.Remove(nFishUID);
	}
	
	/// <summary>
	/// Loads with UID 0.
	/// </summary>
	private bool LoadFish(int idx, string strFishID)
	{
		return LoadFish(idx, 0, strFishID, FISH_TYPE.Angle);
	}
	
	private bool LoadFish(int idx, FishingAquaFish data)
	{
		long uid = data.m_nAquaFishUID;
		string fishid = data.m_strFishID;
		return LoadFish(idx, uid, fishid, FISH_TYPE.Angle);
	}
	
	/// <summary>
	/// Returns false after calling LoadFishComplete when data is missing or the id is not a fish;
	/// true only means the request was handed to FishLoader, whose callback finishes the setup.
	/// </summary>
	private bool LoadFish(int loadOrder, long nFishUID, string strFishID, FISH_TYPE fishType)
	{
		FishData fishData = GameData.GetFish(strFishID);
		AquaFishData aquaData = GameData.GetAquaFish(strFishID);

		if (aquaData == null)
		{
			if (D.L)
			{
				Debug.LogWarning("aquaData null : " + strFishID);
			}

			LoadFishComplete();
			return false;
		}

		if (!GameData.IsFish(strFishID))
		{
			LoadFishComplete();
			return false;
		}
		
		FishLoader.LoadFish(nFishUID, fishData, delegate(FishLoaderResult result)
		{
			long uid = result.UID;
			
			if (result.go == null)
			{
				if (D.L)
				{
					Debug.LogError("LoadFishFail(result.go == null) id = " + fishData.m_strID);
				}
				
				LoadFishComplete();
				return;
			}
			
			// Clones the loaded prefab so the loader's object is left as the source.
			GameObject CloneFish = Object.Instantiate(result.go);
			if (CloneFish == null)
			{
				if (D.L)
				{
					Debug.LogError("LoadFishFail(Object.Instantiate fail). id = " + fishData.m_strID);
				}
				
				LoadFishComplete();
				return;
			}
			
			CloneFish.transform.parent = m_tmFishParent;
			
			Transform tmFish = CloneFish.transform;
			tmFish.eulerAngles = Vector3.zero;
			tmFish.position = Vector3.zero;
			
			// The first child holds the animation and gets a capsule collider plus a kinematic,
			// gravity-free rigidbody, so physics does not move it.
			GameObject collisionObject = tmFish.GetChild(0).gameObject;
			Animation tmpAni = collisionObject.GetComponent<Animation>();
			
			if (collisionObject == null || tmpAni == null)
			{
				if (D.L)
				{
					Debug.LogError("LoadFishFail(Not found animation). id = " + fishData.m_strID);
				}
				
				LoadFishComplete();
				return;
			}
			
			bool bAniPlay = tmpAni.Play(FishAni.strAni[(int)FISH_ANI_TYPE.Swim]);
			
			if (bAniPlay == false)
			{
				if (D.L)
				{
					Debug.LogError("LoadFishFail(Play animation fail). id = " + fishData.m_strID);
				}
				
				LoadFishComplete();
				return;
			}
			
			AnimationState aniState = tmpAni[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]];
			
			if (aniState == null)
			{
				if (D.L)
				{
					Debug.LogError("LoadFishFail(Not found AnimationState). id = " + fishData.m_strID);
				}
				
				LoadFishComplete();
				return;
			}
			
			aniState.wrapMode = WrapMode.Loop;
			aniState.speed = MOVE_SPEED_MAX;
			
			collisionObject.AddComponent<CapsuleCollider>();
			collisionObject.AddComponent<Rigidbody>();
			collisionObject.GetComponent<Rigidbody>().useGravity = false;
			collisionObject.GetComponent<Rigidbody>().isKinematic = true;
			
			CloneFish.AddComponent<AquaFishObject>();
			AquaFishObject aquaFish = CloneFish.GetComponent<AquaFishObject>();
			
			if (aquaFish == null)
			{
				if (D.L)
				{
					Debug.LogError("LoadFishFail(GetComponent<AquaFishObject> fail). id = " + fishData.m_strID);
				}
				
				return;
			}
			
			aquaFish.Init();
			
			CloneFish.transform.localScale = new Vector3(DEF_FISH_SCALE, DEF_FISH_SCALE, DEF_FISH_SCALE);
			
			var rfishZ = BIG_FISH_Z;
			const float biggestFishMaxLength = 6f;
			
			// Example: base length 0.5 gives 6 + 5.5 = 11.5; length 6 gives 6.
			rfishZ = BIG_FISH_Z + (biggestFishMaxLength - aquaData.m_fFishBaseLength);

			float scaleWorld = 2.98f;
			
			float fVelocity = DEF_MOVE_SPEED;		
			// Speed falls with length: 0.55 * 2.98 / length, clamped to 0.4..0.7. Length 3 gives
			// about 0.546, length 5 gives 0.328 and is raised to 0.4, length 0.1 is cut to 0.7.
			float velocity = fVelocity * (scaleWorld / aquaData.m_fFishBaseLength);
			velocity = Mathf.Min(velocity, MOVE_SPEED_MAX);
			velocity = Mathf.Max(velocity, MOVE_SPEED_MIN);
			
			aquaData.m_fEscapeVelocityRatio = ESCAPE_VELOCITY_RATIO;
			FISH_SWIM SwimType = FISH_SWIM.Normal;
			float velocityRatio = 0;

			// Besides the swim class, each branch writes the animation speed onto aquaData, which
			// is then copied to the fish.
			if (aquaData.m_fFishBaseLength < SMALL_LENGTH_MAX)
			{
				// 4~15cm	작은잉어
				velocityRatio = VELOCITY_SMALL_MIN;
				SwimType = FISH_SWIM.Small;
				aquaData.m_fAnimationSpeed = MOVE_SPEED_MAX;
			}
			else if (aquaData.m_fFishBaseLength < NORMAL_LENGTH_MAX)
			{
				// 15~100cm	보통잉어
				velocityRatio = VELOCITY_NORMAL_MIN;
				SwimType = FISH_SWIM.Normal;
				aquaData.m_fAnimationSpeed = 0.6f;
			}
			else
			{		
				// 100~600cm	큰잉어
				velocityRatio = VELOCITY_BIG_MIN;
				SwimType = FISH_SWIM.Big;
				aquaData.m_fAnimationSpeed = 0.5f;
			}
			
			aquaFish.SwimType = SwimType;
			aquaFish.Length = aquaData.m_fFishBaseLength;
			aquaFish.CenterPos = new Vector3(0, 0, rfishZ);
			aquaFish.Range = aquaData.m_fRange;
			aquaFish.AnimationSpeed = aquaData.m_fAnimationSpeed;
			aquaFish.DefaultVelocity = velocity;
			aquaFish.SetVelocityRatio(velocityRatio, VELOCITY_MAX);			aquaFish.SetSpeedDurationTime(aquaData.m_fSpeedDurationTimeMin, aquaData.m_fSpeedDurationTimeMax);				
			aquaFish.EscapeVelocityRatio = ESCAPE_VELOCITY_RATIO;
			aquaFish.SetActionRadius(aquaData.m_fRightMin, aquaData.m_fRightMax, aquaData.m_fLeftMin, aquaData.m_fLeftMax);
			aquaFish.SetRandomPlacement();
			
			// Added only after every setup step succeeded, so every stored object has an
			// AquaFishObject for ActionFishEscape.
			if (m_dicLoadedFish.ContainsKey(uid) == false)
			{
				m_dicLoadedFish.Add(uid, CloneFish);				
			}
			
			LoadFishComplete();
		});
		
		return true;
	}
	
	private float m_fElapsedTime = 0;
	
	/// <summary>
	/// Once more than 2.5 s have passed, moves the bubble emitter to one of three positions
	/// (Random.Range with int bounds returns 0, 1 or 2).
	/// </summary>
	private void UpdateBubbleParticle()
	{
		m_fElapsedTime += Time.deltaTime;
		
		if (m_fElapsedTime > ESCAPE_VELOCITY_RATIO)
		{
			m_fElapsedTime = 0;
			int index = Random.Range(0, 3);
			
			if (m_tmBubleUp != null)
			{
				m_tmBubleUp.localPosition = AquaSceneDataManager.GetBubbleUpPos(m_strBaseAquaId, index);
			}
		}
	}
	
	private void UpdateFish()
	{
	}
	
	/// <summary>
	/// Holds density for the first second after Init, then raises it linearly to 0.02 over the next
	/// second. Example: timer 1.5 gives 0.02 * 0.5 = 0.01. After that each call simply reapplies
	/// 0.02.
	/// </summary>
	public void UpdateFogValue()
	{
		if (!m_bInitFogValue)
		{
			RenderSettings.fogDensity = m_fFogValue;
			return;
		}
		
		float fAnimationTime = 1.0f;
		float fSrcTime = 1.0f;
		
		if (m_fFogValueTimer > fSrcTime)
		{
			if (m_fFogValueTimer - fSrcTime < fAnimationTime)
			{
				RenderSettings.fogDensity = m_fFogValue * (m_fFogValueTimer - fSrcTime) / fAnimationTime;	
			}
			else
			{
				RenderSettings.fogDensity = m_fFogValue;
				m_bInitFogValue = false;
			}
		}
		
		// The timer advances after evaluation, so the first call sees 0.
		m_fFogValueTimer += Time.deltaTime;
	}

	// 터치 이벤트
	public void UpdateTouchEvent()
	{
		if (Application.isEditor)
		{
			if (Input.GetMouseButtonUp(0))
			{
				m_SoundObject.PlayEffectSound(AQUA_EFFECT_SOUND.TouchFish);
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				ActionFishEscape(ray);

				m_particleBubble.transform.position = Camera.main.ScreenToWorldPoint(
					new Vector3(Input.mousePosition.x, Input.mousePosition.y, VELOCITY_BIG_MIN));
				
				m_particleBubble.GetComponent<ParticleSystem>().Play();
				m_particleTwinkle.GetComponent<ParticleSystem>().Play();
			}	
		}
		else
		{
			foreach (Touch touch in Input.touches)
			{
				if (D.L)
				{
					Debug.LogWarning("touch.phase In UpdateTouchEvent : " + touch.phase);
				}
				
				if (touch.phase == TouchPhase.Ended)
				{
					m_SoundObject.PlayEffectSound(AQUA_EFFECT_SOUND.TouchFish);
					if (D.L)
					{
						Debug.LogWarning("In UpdateTouchEvent");
					}
					
					Ray ray = Camera.main.ScreenPointToRay(touch.position);
					ActionFishEscape(ray);

					m_particleBubble.transform.position = Camera.main.ScreenToWorldPoint(
						new Vector3(touch.position.x, touch.position.y, VELOCITY_BIG_MIN));
					
					m_particleBubble.GetComponent<ParticleSystem>().Play();
					m_particleTwinkle.GetComponent<ParticleSystem>().Play();
				}
			}
		}
	}

	/// <summary>
	/// Plays the struggling sound once for each fish that reports an escape, so several hits play
	/// it several times.
	/// </summary>
	private void ActionFishEscape(Ray ray)
	{
		foreach (GameObject goFish in m_dicLoadedFish.Values)
		{
			AquaFishObject fishObj = goFish.GetComponent<AquaFishObject>();
			if (fishObj.ActionEscape(ray))
			{
				m_SoundObject.PlayEffectSound(AQUA_EFFECT_SOUND.FishStruggling);
			}
		}
	}

	// 배경음 실행
	public void PlayAmbientSound()
	{
		m_SoundObject.PlayAmbientSound();
	}
	
	// 배경음 종료
	public void StopAmbientSound()
	{
		m_SoundObject.StopAmbientSound();
	}
}
