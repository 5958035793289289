/*
 * Shows the details of one contest: its fish model, grade, level range, weekday, time window,
 * rewards and an enter button. A caller gets the popup from Instantiate, calls Init with the
 * contest and with hour and minute pairs for start and end, then calls Show with the running state
 * and a callback. The popup appears only after the fish model loads: ShowFishLoadAfter pushes it,
 * fades in the backdrop and runs the callback once. Update polls whether the contest is running
 * and rebuilds the enter button when that changes. Entering hides the popup and calls
 * m_delGoFishing, or shows a level-limit message when the license check fails.
 */
using UnityEngine;
using System;

public class PopupContestInfoCamera : MonoBehaviour, IPopupCamera
{
	public UIPanel m_panel = null;

	public GameObject m_objItem = null;
	public GameObject m_objBlueBtn = null;
	public GameObject m_objGrayBtn = null;

	public Transform m_tmFishParent = null;
	public Transform m_tmBtnToolTip = null;

	public UIButton m_btnEnter = null;

	public SpriteRoot   m_imgBlack = null;

	public UIScrollList m_sclReward = null;

	public SpriteText   m_textContestTitle = null;
	public SpriteText   m_textFishName = null;
	public SpriteText   m_textRequireLevel = null;
	public SpriteText   m_textDate = null;
	public SpriteText   m_textContestTime = null;
	public SpriteText   m_textEventName = null;
	public CommonGradeManager m_gradeManager = null;

	private TimeAnimation m_aniBlack = null;

	/// <summary>
	/// This contest is passed to ContestInfo.CheckPlayingContest on every frame.
	/// </summary>
	private FishingContest m_data = null;
	/// <summary>
	/// Result of ContestInfo.CheckLicense, set in LoadFish and again in ShowFishLoadAfter; together
	/// with the running state it decides whether entry is allowed.
	/// </summary>
	private bool m_bLicense = false;
	private bool m_bPlayingContest = false;
	/// <summary>
	/// Running state at the last refresh; Update compares against it, so the button is rebuilt only
	/// when the state changes, not on every frame.
	/// </summary>
	private bool m_bPrevContestState = false;

	/// <summary>
	/// Quest mark attached to the enter button, if any; SetQuestMark destroys it before adding
	/// another.
	/// </summary>
	private GameObject m_objQuestMark = null;

	public bool m_bTestMode = false;

	public delegate void DelegateGoFishing();
	public DelegateGoFishing m_delGoFishing;

	//fish
	FishData m_dataFish = null;
	GameObject m_objFish = null;
	Renderer m_rendererFish = null;

	// for show
	PopupDelegateAction m_funcFishLoadAfter = delegate { return; };

	int[] m_arrRankingTable = new int[13] {1, 2, 3, 4, 11, 31, 61, 101, 151, 251, 301, 501, 1001};

	/// <summary>
	/// Each array holds hour then minute; Init replaces both with the caller's arrays, and
	/// SetInfoUI reads indexes 0 and 1.
	/// </summary>
	int[] m_arrBeginTime = new int[2];
	int[] m_arrEndTime = new int[2];
	//-------------------------------------------------------------------------
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		if (D.L)
			UnityEngine.Debug.Log("OnEscape");
		OnClose();
	}

	void Start()
	{
	}

	void Update()
	{
		if (m_aniBlack != null)
			m_aniBlack.Update();

		// Polled every frame, since the contest can start or end while the popup is open.
		m_bPlayingContest = ContestInfo.CheckPlayingContest(m_data);

		if (m_bPrevContestState != m_bPlayingContest)
		{
			UpdateUI();
			m_bPrevContestState = m_bPlayingContest;
		}
	}

	void UpdateUI()
	{
		// Enter is enabled and blue only when the contest is running and the license check passed;
		// otherwise it is disabled and gray.
		if (m_bPlayingContest && m_bLicense)
		{
			m_btnEnter.controlIsEnabled = true;
			m_objBlueBtn.SetActive(true);
			m_objGrayBtn.SetActive(false);
		}
		else
		{
			m_btnEnter.controlIsEnabled = false;
			m_objBlueBtn.SetActive(false);
			m_objGrayBtn.SetActive(true);
		}
	}
	//-------------------------------------------------------------------------
	// init, show, hide
	public void Init(FishingContest data, int[] arrBeginDate, int[] arrEndDate)
	{
		m_data = data;
		if (m_data == null && D.L)
			UnityEngine.Debug.LogError("m_data null");

		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		UnityUtil.SetButtonScript(this);

		m_arrBeginTime = arrBeginDate;
		m_arrEndTime = arrEndDate;

		SetInfoUI();
	}

	void SetInfoUI()
	{
		AddRewardItem();

		if (m_data == null)
		{
			if (D.L)
				UnityEngine.Debug.LogError("fish_data is not exists");
			return;
		}

		m_dataFish = GameData.GetFish(m_data.m_strFishID);
		if (m_dataFish == null)
		{
			if (D.L)
				UnityEngine.Debug.LogError("fish is not exists: " + m_data.m_strFishID);
			return;
		}

		// Loading is asynchronous; the callback places the model and only then shows the popup. If
		// the contest or fish is not found, the method returns before this point and the popup is
		// never shown.
		FishLoader.LoadFish(m_dataFish, delegate(FishLoaderResult result) {
			LoadFish(result.go);
			ShowFishLoadAfter();
		});

		//평점.
		int grade = m_dataFish.m_iRareRate;
		m_gradeManager.SetGrade(CommonGradeAnchor.Left, grade, false);

		DateTime beginDate = ContestInfo.GetContestBeginDate(m_data);

		// For begin {9, 5} and end {10, 30}, the time text reads 09:05 - 10:30.
		int bh = m_arrBeginTime[0];
		int bm = m_arrBeginTime[1];
		int eh = m_arrEndTime[0];
		int em = m_arrEndTime[1];

		string strFishTag = Localization.Get(m_data.m_strFishID);
		string strEvent = Localization.Get(m_data.m_strFishID + "_Contest");
		string strRule = Localization.Get("#ContestRule" + m_data.m_strRuleID);

		// The weekday number runs from Sunday 0 to Saturday 6, giving a tag from #Day0 to #Day6
		// that is localized later.
		string dayOfWeek = string.Format("#Day{0}", (int)beginDate.DayOfWeek);
		string contestTime = string.Format("{0:00}:{1:00} - {2:00}:{3:00}", bh, bm, eh, em);

		m_textContestTitle.LocalizedText = ContestInfo.WordCombination(strEvent, strRule);
		m_textContestTitle.ResizeByLineCount(1);

		m_textFishName.LocalizedText = strFishTag;
		m_textRequireLevel.LocalizedText = string.Format("Lv {0} - Lv {1}", m_data.m_iLevelMin, m_data.m_iLevelMax);
		m_textDate.LocalizedText = Localization.Get(dayOfWeek);
		m_textContestTime.LocalizedText = contestTime;
		m_textEventName.LocalizedText = m_data.m_strEventName;
		m_btnEnter.LocalizedText = "#PopupGofishingButton";
	}

	void AddRewardItem()
	{
		for (int i = 0; i < m_data.m_listReward.Count; ++i)
		{
			// One entry is cloned from the template per reward, in reward order; the template is
			// hidden afterward so that only the clones show.
			IUIListObject item = m_sclReward.CreateItem(m_objItem);
			PopupContestInfoItem slotReward = item.gameObject.GetComponent<PopupContestInfoItem>();
			slotReward.Init(m_data.m_listReward[i]);
		}
		m_objItem.SetActive(false);
	}

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);
		if (ani == TimeAnimation.Ani.BeginShow) {
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1F);
			m_imgBlack.gameObject.SetActive(true);
		} else if (ani == TimeAnimation.Ani.EndHide) {
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	//-------------------------------------------------------------------------
	// 버튼
	void OnEnterContest()
	{
		if (D.L)
			UnityEngine.Debug.Log("OnEnterContest");

		// Locks input for 0.3 seconds to block repeated presses.
		PluginManager.LockInputTimer(0.3f);

		// 테스트 모드
		if (m_bTestMode)
		{
			Hide();
			m_delGoFishing();
		}

		// 러닝타임 대회
		if (m_bPlayingContest)
		{
			// A running contest without a license plays a sound and shows the level-limit message
			// instead of entering.
			if (!m_bLicense)
			{
				SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
				ShowLevelLimit();
			}
			else
			{
				Hide();
				m_delGoFishing();
			}
		}
	}

	void ShowLevelLimit()
	{
		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_textContents.LocalizedText = "#ContestLevelLimit";
		popup.Show();
		// Either answer only closes the message.
		popup.m_delegateCommand = delegate (PopupCamera p, bool yes)
		{
			p.Hide();
		};
	}

	// 팝업 닫을 때 처리
	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	public void SetQuestMark(bool bQuestMark)
	{
		if (m_objQuestMark != null)
		{
			// Any existing mark is removed first, so repeated calls leave at most one mark;
			// passing false only removes it.
			Destroy(m_objQuestMark);
		}
		if (!bQuestMark)
			return;

		m_objQuestMark = UnityUtil.LoadQuestMark(m_btnEnter.transform, new Vector3(-3.7f, 7.0f, -1.0f));
	}


	public void Show(bool bPlayingContest, PopupDelegateAction funcFishLoadAfter)
	{
		// Seeding both fields with the caller's value keeps Update from rebuilding the UI until
		// the polled state actually differs.
		m_bPlayingContest = bPlayingContest;
		m_bPrevContestState = m_bPlayingContest;

		// Nothing is displayed here; ShowFishLoadAfter displays the popup once the fish has
		// loaded.
		m_funcFishLoadAfter  = funcFishLoadAfter;
	}

	void ShowFishLoadAfter()
	{
		m_aniBlack.Show(true);

		PopupCameraManager.Push(this, GetType().ToString());
		m_panel.BringIn();

		m_bLicense = ContestInfo.CheckLicense(m_data);

		if (m_bPlayingContest)
			m_btnEnter.controlIsEnabled = true;
		else
			m_btnEnter.controlIsEnabled = false;

		if (m_bPlayingContest && m_bLicense)
		{
			m_objBlueBtn.SetActive(true);
			m_objGrayBtn.SetActive(false);
		}
		else
		{
			m_objBlueBtn.SetActive(false);
			m_objGrayBtn.SetActive(true);
		}

		// Test mode enables the button whatever the contest state.
		if (m_bTestMode)
			m_btnEnter.controlIsEnabled = true;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		// The callback runs after the popup is pushed and shown, and is then replaced so it cannot
		// run again.
		m_funcFishLoadAfter();
		m_funcFishLoadAfter = delegate { return; };
	}

	void SetFishShader(Renderer renderer, bool bDiffuseShader)
	{
		if (renderer == null)
			return;
		if (bDiffuseShader)
		{
			// Mobile/Diffuse shows the fish normally; Custom/Black is used when LoadFish finds the
			// user has not got this fish.
			renderer.material.shader = Shader.Find("Mobile/Diffuse");
		}
		else
		{
			renderer.material.shader = Shader.Find("Custom/Black");
		}
	}

	public void Hide()
	{
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		UnityEngine.Object.Destroy(gameObject);
	}
	//-------------------------------------------------------------------------
	static public PopupContestInfoCamera Instantiate()
	{
		UnityEngine.Object o = Resources.Load("UI/PopupPanel/PopupContestInfoCamera");
		GameObject obj = Instantiate(o) as GameObject;
		PopupContestInfoCamera instance = obj.GetComponent<PopupContestInfoCamera>();
		if (null == instance)
		{
			if (D.L)
				UnityEngine.Debug.LogError("Resources.Load(PopupContestInfoCamera) -> GetComponent<PopupContestInfoCamera>() fail");
			Destroy(obj);
			// Returns null when the prefab lacks this component, so callers must check before
			// calling Init.
			return null;
		}
		return instance;
	}
	//-------------------------------------------------------------------------
	// fish
	void LoadFish(UnityEngine.Object obj)
	{
		m_objFish = Instantiate(obj) as GameObject;
		if (m_objFish == null)
			return;

		Animation ani = null;
		// The parent is scaled to 1.2 and moved to x = 2.0, and the model is then attached at
		// scale one, so its final size comes from the parent.
		m_tmFishParent.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		Vector3 tmPos = m_tmFishParent.localPosition;
		tmPos.x = 2.0f;
		m_tmFishParent.localPosition = tmPos;

		m_objFish.transform.parent = m_tmFishParent;
		m_objFish.transform.localScale = Vector3.one;
		UnityUtil.SetLayerRecursively(m_objFish, UnityLayer.Show_NoInput);

		// Fills ani and the renderer from the model; the Swim clip is then looped at 0.7 speed.
		UnityUtil.SetFishUITransform(m_dataFish, m_objFish, out ani, out m_rendererFish);

		ani.Play(FishAni.strAni[(int)FISH_ANI_TYPE.Swim]);
		ani[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]].wrapMode = WrapMode.Loop;
		ani[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]].speed = 0.7f;

		m_bLicense = ContestInfo.CheckLicense(m_data);
		// The shader choice depends on whether the user already has this fish.
		bool bDiffuse = UserInfo.IsGotFish(m_data.m_strFishID);
		SetFishShader(m_rendererFish, bDiffuse);
	}

	//--------------------------------------------------------------------------
	// 툴팁
	void OnToolTipPress()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		// The tag is #ContestRuleHelp plus the rule ID plus _V3, so rule 2 gives
		// #ContestRuleHelp2_V3.
		string strTooltip = string.Format("#ContestRuleHelp{0}", m_data.m_strRuleID);
		strTooltip += "_V3";
		GParticleCamera.ShowToolTip(strTooltip, m_tmBtnToolTip, TextAnchor.MiddleRight);
	}
}
