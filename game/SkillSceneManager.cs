/*
 * Runs the skill-mode scene: it publishes itself as the static Instance, builds a SceneProcedure
 * started in the InGameSkill state and advances it every frame, and sends escape and
 * application-pause events to the practice UI's pause only when no popup camera is stacked.
 */
using UnityEngine;

public class SkillSceneManager : MonoBehaviour
{
	public static SkillSceneManager Instance;
	public SceneProcedure m_SceneProc;
	/// <summary>
	/// Static, so a value set through eSceneProc is shared by every instance and outlives this
	/// object.
	/// </summary>
	private static SCENE_PROC m_eSceneProc;
	public TwinkleObject m_objTwinkle;
	public LineWaveObject m_objLineWave;
	public InGameFishingInfoV2 m_InGameFishingInfo;
	private InGameSkillProc m_InGameProc;
	private bool m_bPauseShow;
	public static SCENE_PROC eSceneProc
	{
		get
		{
			return SkillSceneManager.m_eSceneProc;
		}
		set
		{
			SkillSceneManager.m_eSceneProc = value;
		}
	}
	public bool IsInGamePause
	{
		get
		{
			return this.m_bPauseShow;
		}
	}
	public void OnSceneEscape()
	{
		if (D.L)
		{
			Debug.Log("Scene Escape");
		}
		this.OnPause();
	}
	private void Awake()
	{
		UnityUtil.RemoveResourceMatAll();
		SkillSceneManager.Instance = this;
	}
	private void OnDestroy()
	{
		// Moves the procedure to EndProc before Instance is cleared, while the scene's objects
		// still exist.
		this.m_SceneProc.ChangeState(Singleton<EndProc>.Instance);
		SkillSceneManager.Instance = null;
	}
	private void Start()
	{
		if (D.L)
		{
			Debug.Log("SkillSceneManager Start");
		}
		// Calls HideLoading once for each counted loading show; a count of zero hides nothing.
		for (int i = 0; i < PluginManager.Instance.m_nLoadingcount; i++)
		{
			PluginManager.Instance.HideLoading();
		}
		this.m_SceneProc = new SceneProcedure();
		this.m_SceneProc.Init(SCENE_PROC.InGameSkill);
		PopupSkillLandingFailCamera.Create();
		PopupSkillRecordCamera.Instantiate();
		this.m_InGameProc = Singleton<InGameSkillProc>.Instance;
		InGameData.bInputLock = false;
		if (D.L)
		{
			Debug.Log("InGameScenManager End");
		}
	}
	private void Update()
	{
		// Depends on Start having created m_SceneProc first.
		this.m_SceneProc.Update();
	}
	private void OnApplicationPause(bool isPause)
	{
		if (isPause)
		{
			this.OnPause();
		}
	}
	public void OnPause()
	{
		// Pause is shown only when no popup camera is open, so an open popup is left as it is.
		if (PopupCameraManager.StackSize == 0)
		{
			SkillPanelManager.Instance.m_PracticeTopUI.OnPause();
		}
	}
}
