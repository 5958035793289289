using UnityEngine;

/// <summary>
/// 월드맵 씬 관리자
/// </summary>
public class WorldMapSceneManager : MonoBehaviour
{
	/// <summary>
	/// Instance of WorldMapSceneManager.
	/// </summary>
	public static WorldMapSceneManager Instance;

	/// <summary>
	/// 낚시터 씬 절차.
	/// </summary>
	public SceneProcedure m_SceneProc;
	/// <summary>
	/// The static scene procedure.
	/// </summary>
	private static SCENE_PROC m_eSceneProc;


	/// <summary>
	/// Gets or sets the static scene procedure.
	/// </summary>
	public static SCENE_PROC eSceneProc
	{
		set
		{
			m_eSceneProc = value;
		}
		get
		{
			return m_eSceneProc;
		}
	}

	/// <summary>
	/// Scene에서 나가면 메인으로 간다.
	/// </summary>
	public void OnSceneEscape()
	{
		if ( D.L )
		{
			Debug.Log( "Scene Escape" );
		}

		// sound check
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );

		UnityScene.GoMain();
	}

	/// <summary>
	/// 게임 오브젝트 초기화, MonoBehaviour의 상속.
	/// </summary>
	private void Awake()
	{
		// This runs before Instance is set or the scene procedure is created.
		UnityUtil.RemoveResourceMatAll();

		if ( D.L )
		{
			Debug.Log( "WorldMapSceneManager Manager Awake" );
		}

		Instance = this;

		// create scene procedure
		this.m_SceneProc = new SceneProcedure();
		// The procedure starts in the WorldMap state here, so Update can drive it from the first
		// frame.
		this.m_SceneProc.Init( SCENE_PROC.WorldMap );
	}

	/// <summary>
	/// When this game object was destroyed.
	/// </summary>
	private void OnDestroy()
	{
		if ( D.L )
		{
			Debug.Log( "WorldMapSceneManager Manager Destroy" );
		}

		// Instance is cleared so the static field does not point to a destroyed manager after the
		// scene unloads.
		Instance = null;
	}

	/// <summary>
	/// 게임 오브젝트 초기화, MonoBehaviour의 상속.
	/// </summary>
	private void Start()
	{
		if ( D.L )
		{
			Debug.Log( "WorldMapSceneManager Manager Start" );
		}

		AppQuitCheckObject.On();

		TopbarV2UI.Show( true );
		TopbarV2UI.ShowRightTop( true );


		// 프리로드된 폰트 적용
		PopupJsonPreload preload = DynamicFontLoader.GetPreloadWorldMap();
		if ( preload != null )
		{
			PopupJsonPreloadAttach[] attachInfos = preload.transform.GetComponentsInChildren<PopupJsonPreloadAttach>();
			foreach ( PopupJsonPreloadAttach attachInfo in attachInfos )
			{
				// GameObject.Find searches active objects by name, so the parent must exist and be
				// active when Start runs.
				GameObject goParent = GameObject.Find( attachInfo.m_parent_name );
				if ( goParent == null )
				{
					if ( D.L )
					{
						Debug.LogError( "Preload attch fail, parent=" + attachInfo.m_parent_name + ", name=" + attachInfo.name );
					}
					Destroy( attachInfo );
					continue;
				}

				Vector3 v3LocalPosition = attachInfo.transform.localPosition;
				Quaternion qLocalRotation = attachInfo.transform.localRotation;
				Vector3 v3LocalScale = attachInfo.transform.localScale;
				// The local position, rotation and scale are saved before reparenting and restored
				// afterwards. Setting parent directly keeps the world transform, which would
				// change these values.
				attachInfo.transform.parent = goParent.transform;
				attachInfo.transform.localPosition = v3LocalPosition;
				attachInfo.transform.localRotation = qLocalRotation;
				attachInfo.transform.localScale = v3LocalScale;

				// Only the attach component is removed. The reparented GameObject stays under its
				// new parent.
				Destroy( attachInfo );
			}
		}


		// WorldMapUI is initialized last, after the preloaded pieces have been reattached to their
		// parents.
		WorldMapUI.Instance.Init();
	}

	/// <summary>
	/// MonoBehaviour의 상속.
	/// </summary>
	private void Update()
	{
		m_SceneProc.Update();
	}
}
