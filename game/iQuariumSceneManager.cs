/*
 * Drives the aquarium scene: Awake registers the static instance and closes every pending loading
 * indicator. Start dims the ambient light, creates the SceneProcedure in the iQuarium state and
 * either opens the friend's main aquarium in social mode or shows the aquarium list popup, whose
 * hide quits. Update ticks the procedure and popups. OnQuit restores lighting, clears social mode
 * and leaves on the next frame.
 */
using UnityEngine;
using System.Collections;

public class iQuariumSceneManager : MonoBehaviour
{
	public static iQuariumSceneManager Instance;
	public SceneProcedure m_SceneProc;

	private Color m_saveAmbientColor;

	private static SCENE_PROC m_eSceneProc;

	public static SCENE_PROC eSceneProc
	{
		get { return m_eSceneProc; }
		set { m_eSceneProc = value; }
	}

	public void OnSceneEscape()
	{
		if (D.L)
		{
			Debug.Log("iQuariumScene Escape");
		}

		iQuariumV2UICamera.Instance.OnTopbarBack();
	}

	void Awake()
	{
		Instance = this;

		int count = PluginManager.Instance.GetLoadingCount();

		// Hides once per pending show so nested loading indicators all close.
		for (int i = 0; i < count; ++i)
		{
			PluginManager.Instance.HideLoading();
		}
	}
	
	void Start()
	{
		// 터치 감시
		AppQuitCheckObject.On();
		
		SetEnvironment();
		StartCoroutine(LoadingComplete());
		
		m_SceneProc = new SceneProcedure();
		m_SceneProc.Init(SCENE_PROC.iQuarium);
		
		StartCoroutine(StartAfter());
	}
	
	// 인게임 어항 전환 될때 로딩완료 후 처리
	private IEnumerator StartAfter()
	{
		if (AquaInfo.m_bSocialMode)
		{
			Singleton<iQuariumProc>.Instance.ChangeAquarium(
				AquaInfo.m_resFriendAqua.m_strMainAquaID, delegate()
				{
				});
		}
		else
		{
			// 대표어항 팝업 다운 후 이전화면으로 return 처리
			PopupAquaListCamera.Show ();

			PopupAquaListCamera.Instance.m_delegateHide = delegate(PopupAquaListCamera a_popup)
			{
				PopupCameraManager.Pop (a_popup);

                OnQuit();
			};
		}
		
		yield return null;
	}
	
	private IEnumerator LoadingComplete()
	{
		yield return null;
		LoadingCamera.UpdateProgress(1.0f);
	}
	
	void Update()
	{
		m_SceneProc.Update();
		
		// 팝업우선처리
		PopupPriorityManager.Update();
	}
	
	void OnDestroy()
	{
		UnsetEnvironment();
		Instance = null;
		
		if (D.L)
		{
			Debug.Log("iQuaScene Manager Destroy");
		}
	}
	
	private void SetEnvironment()
	{
		RenderSettings.fog = false;
		
		// Restored by UnsetEnvironment, which runs from both OnQuit and OnDestroy.
		m_saveAmbientColor = RenderSettings.ambientLight;		
		RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
	}

	private void UnsetEnvironment()
	{
		RenderSettings.fog = false;		
		RenderSettings.ambientLight = m_saveAmbientColor;	
	}
	
	public void OnQuit()
	{
		if (D.L)
		{
			Debug.Log("OnQuit");
		}
		
		UnsetEnvironment();

		// reset 
		AquaInfo.m_bSocialMode = false;

		StartCoroutine(QuitAfter());
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
	}
	
	/// <summary>
	/// Waits one frame, then returns to the last map left if it is a game map, to the world map for
	/// the WorldMapScene id, and otherwise to the main scene.
	/// </summary>
	private IEnumerator QuitAfter()
	{
		yield return null;
		
		if (GameData.IsMap(MapInfo.m_strLastLeaveMapID))
		{
			LoadingCamera.BringIn(true);
			yield return new WaitForSeconds(0.1f);
			MapInfo.m_strMapID = MapInfo.m_strLastLeaveMapID;
			UnityScene.GoGame();
		}		
		else if("WorldMapScene" == MapInfo.m_strLastLeaveMapID)
		{
			PluginManager.Instance.ShowLoading();
			UnityScene.GoWorld();
		}
		else
		{
			PluginManager.Instance.ShowLoading();
			UnityScene.GoMain();
		}
	}
}
