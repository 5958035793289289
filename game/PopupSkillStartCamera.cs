/*
 * Shows the skill practice start menu: a scrolling list with one row per available practice mode,
 * a button back to the main menu and an optional close button. Callers instantiate it, call Init
 * with a start callback and a hide callback, optionally call SetCloseBtn, and then call Show with
 * a delay. Choosing a row passes its index to the start callback and hides the menu with select
 * mode true, while closing hides it with false. The show and hide delays are measured in real
 * time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupSkillStartCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateHide(bool bSelectMode);
	public delegate void DelegateStartSkill(int startIdx);

	private const int iViewableItemCnt = 5;
	public static PopupSkillStartCamera Instance;

	Camera m_cam = null;
	bool m_destroy = false;

	public UIPanel m_mainPanel;
	public SpriteText m_textTitle;
	public SpriteRoot m_imgBlack;

	public UIButton m_btnGoMain;
	public UIButton m_btnClose;

	public UIScrollList m_list;
	public GameObject m_objScrollSlider;
	public GameObject m_objScrollBG;

	public PopupSkillStartCamera.DelegateHide m_delegateHide = null;
	public PopupSkillStartCamera.DelegateStartSkill m_delegateStartSkill = null;

	private bool m_bShowCloseBtn = false;
	
	public SkillStartListItem m_item;

	List<SkillPracticeData> m_listSource = new List<SkillPracticeData>();

	public Camera GetCamera()
	{
		return m_cam;
	}
	
	void OnDestroy()
	{
		Instance = null;
	}
	
	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The slider is sized to the list's viewable height minus 14.
	/// </summary>
	void Start()
	{
		m_cam = transform.GetComponent<Camera>();
		UnityUtil.CheckRenderCamera(this, m_cam);
		UnityUtil.SetResize3x3(this);

		m_list.slider.SetSize(m_list.viewableArea.y - 14.0f, m_list.slider.height);
		m_list.m_delegateMove = DelegateListMove;
	}

	public void OnEscape()
	{
		if (D.L) { Debug.Log("OnEscape"); }

		if (m_bShowCloseBtn == true)
		{
			OnClose();
		}
	}

	/// <summary>
	/// Must run before Show, because it sets the callbacks and keeps the camera off until ShowAfter
	/// enables it. Practice data IDs 1 through 4 are checked, and only those that exist get a row.
	/// </summary>
	public void Init(PopupSkillStartCamera.DelegateStartSkill funcStart, PopupSkillStartCamera.DelegateHide funcHide)
	{
		m_delegateStartSkill = funcStart;
		m_delegateHide = funcHide;

		UnityUtil.SetButtonScript(this);

		if (m_cam == null)
		{
			m_cam = transform.GetComponent<Camera>();
		}

		m_cam.enabled = false;

		m_textTitle.LocalizedText = "#SkillPractice";

		m_btnGoMain.spriteText.LocalizedText = "#SkillPractice_MainMenu";

		// List
		m_listSource.Clear();
		for (int i = 1; i <= 4; ++i)
		{
			if (GameData.GetSkillPracticeData(i) != null)
			{
				m_listSource.Add(GameData.GetSkillPracticeData(i));
			}
		}

		for (int i = 0; i < m_listSource.Count; ++i)
		{
			IUIListObject itemObject = m_list.CreateItem(m_item.gameObject);
			SkillStartListItem item = itemObject.gameObject.GetComponent<SkillStartListItem>();

			item.Init(m_listSource[i], new SkillStartEventHandler(StartSkillTuto));
		}

		// Each row counts as 32.6 units tall; with 4 rows and a spacing of 2, the list is 4 × 32.6
		// + 3 × 2 = 136.4 units high.
		float fListHeight = 32.6f * m_listSource.Count + m_list.itemSpacing * (m_listSource.Count - 1);
		
		// The list takes input only when the rows do not all fit in the view. When they do fit, the scroll
		// slider and its background are hidden.
		m_list.controlIsEnabled = fListHeight > m_list.viewableArea.y;
		
		if (m_list.controlIsEnabled == true)
		{
			m_list.clipContents = true;
			m_list.clipWhenMoving = true;
		}
		else
		{
			m_objScrollBG.SetActive(false);
			m_objScrollSlider.SetActive(false);
			m_list.slider.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The close button, and with it the escape key, is enabled unless the previous skill state was
	/// FirstReady.
	/// </summary>
	public void SetCloseBtn()
	{
		m_bShowCloseBtn = true;

		SKILL_STATE prevSkillState = Singleton<SkillManager>.Instance.GetPrevSkillState();
		
		if( prevSkillState == SKILL_STATE.FirstReady )
		{
			m_bShowCloseBtn = false;
		}

		if (m_bShowCloseBtn == true)
		{
			UnityUtil.SetLayerRecursively(m_btnClose, UnityLayer.Show_Input);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_btnClose, UnityLayer.Hide);
		}
	}

	public static PopupSkillStartCamera Instantiate()
	{
		UnityEngine.Object Object = Resources.Load("UI/PopupPanel/PopupSkillStartCamera");
		GameObject gameObject = Instantiate(Object) as GameObject;
		PopupSkillStartCamera popupSkillSubjectCamera = gameObject.GetComponent<PopupSkillStartCamera>();
		if (null == popupSkillSubjectCamera)
		{
			if (D.L) { Debug.LogError("Resources.Load(PopupFriendPxpCamera) -> GetComponent<PopupFriendPxpCamera>() fail"); }
			Destroy(gameObject);
			return null;
		}

		return popupSkillSubjectCamera;
	}

	public void Show(float fDelay)
	{
		StartCoroutine(ShowAfter(fDelay));
	}
	
	/// <summary>
	/// Registers with PopupCameraManager at once but shows the panel only after fDelay seconds of
	/// real time.
	/// </summary>
	IEnumerator ShowAfter(float fDelay)
	{
		PopupCameraManager.Push(this, GetType().ToString());
		
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - start < fDelay)
		{
			yield return null;
		}
		
		gameObject.SetActive(true);
		m_cam.enabled = true;
		
		StartCoroutine(AniBlack(0.5f, TimeAnimation.Ani.EndShow));
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		m_mainPanel.BringIn();
	}

	/// <summary>
	/// BeginShow raises the alpha at twice the frame time until it reaches v. EndHide lowers it
	/// from v at the frame time and then deactivates the overlay. EndShow sets alpha v at once.
	/// Show passes EndShow with 0.5 and HideAfter passes EndHide with 0.2, so the fade-out lasts
	/// about 0.2 seconds.
	/// </summary>
	IEnumerator AniBlack(float v, TimeAnimation.Ani ani)
	{
		float timeDelta = 0.0f;
		
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			m_imgBlack.gameObject.SetActive(true);

			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			
			while (timeDelta < v)
			{
				timeDelta += Time.deltaTime * 2.0f;
				m_imgBlack.Color = new Vector4(1, 1, 1, timeDelta);
				yield return null;
			}
			
			yield return null;
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(true);
			
			while (v - timeDelta > 0.0f)
			{
				timeDelta += Time.deltaTime * 1.0f;
				m_imgBlack.Color = new Vector4(1, 1, 1, (v - timeDelta));
				yield return null;
			}
			
			m_imgBlack.gameObject.SetActive(false);
			
			yield return null;
		}
		else if (ani == TimeAnimation.Ani.EndShow)
		{
			m_imgBlack.gameObject.SetActive(true);
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.Color = new Vector4(1, 1, 1, v);

			yield return null;
		}
		
		yield return null;
	}

	void DelegateListMove()
	{
	}

	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide(false);
	}

	public void Hide(bool bSelectMode)
	{
		StartCoroutine(HideAfter(bSelectMode));
	}

	/// <summary>
	/// Waits one frame, unregisters, starts the backdrop fade and dismisses the panel. It then
	/// calls the hide callback with bSelectMode, followed by a half-second real-time wait.
	/// </summary>
	IEnumerator HideAfter(bool bSelectMode)
	{
		float start = 0.0f;
		
		m_destroy = true;
		
		yield return null;

		PopupCameraManager.Pop(this);
		
		StartCoroutine(AniBlack(0.2f, TimeAnimation.Ani.EndHide));
		
		m_mainPanel.Dismiss();
		
		if (m_delegateHide != null)
		{
			m_delegateHide(bSelectMode);
		}
		
		start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - start < 0.5f)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Restores the normal time scale before leaving; the scene exit waits one frame.
	/// </summary>
	public void GoMain()
	{
		Time.timeScale = 1.0f;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		StartCoroutine(GoMainAfter());
	}
	
	IEnumerator GoMainAfter()
	{
		yield return null;
		SkillInfo.EscapeScene();
	}

	/// <summary>
	/// Passes the chosen row's index to the start callback and then hides with select mode true, so
	/// the hide callback can tell a selection from a close.
	/// </summary>
	public void StartSkillTuto(int modeIdx)
	{
		if (D.L) { Debug.Log("StartSkillTuto  : " + modeIdx.ToString()); }

		if (m_delegateStartSkill != null)
		{
			m_delegateStartSkill(modeIdx);
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		Hide(true);
	}
}
