/*
 * Runs the in-game guild teamwork panel. It keeps two snapshots of chest progress from
 * GuildInfo.Teamwork, current and previous, and compares them on each refresh to decide which
 * effects to play. UpdateData shifts the snapshots and queues TimeAnimationData steps for the exp
 * bar. UpdateUI then plays the try-count drop, the first-entry intro, or the exp animation.
 * m_aniProgress, ticked from Update, consumes that queue from its head, and when it empties
 * SyncDataAndUI refreshes again. Init must run first, because it creates m_aniProgress and
 * m_timerUI, and EnableUpdate and DisableUpdate use m_timerUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class InGameTeamworkUI : MonoBehaviour
{
	// 경험치 증가량.
	class TimeAnimationData
	{
		/// <summary>
		/// One queued exp bar step: the level shown while it plays, its duration in seconds, the
		/// exp numbers interpolated from start to end, the max used in the label, and a running
		/// total.
		/// </summary>
		public int m_iLevel = 0;
		public float m_fPlayTime = 0;

		public int m_iStartExp = 0;
		public int m_iEndExp = 0;
		public int m_iMaxExp = 0;
		/// <summary>
		/// Running total of exp gained up to and including this step; PlayExpAnimationAfter shows
		/// the last step's value as "+N".
		/// </summary>
		public int m_iAccumExp = 0;

		/// <summary>
		/// Bar fractions in the range 0..1. A step whose m_fEnd is 1.0 is a level-up step that
		/// fills the bar and hands over to the next step; a smaller end marks the final partial
		/// step.
		/// </summary>
		public float m_fStart = 0;
		public float m_fEnd = 0; //경험치 증가 expPercent

		public void Print() { if (D.L) Debug.Log( "m_iLevel = " + m_iLevel + ", m_fStart = " + m_fStart + ", m_fEnd = " + m_fEnd + ", m_fPlayTime = " + m_fPlayTime); }
	}

	// UI 데이터.
	struct ChestUIData
	{
		/// <summary>
		/// Value-type snapshot, so assigning or copying it never shares state between m_prevData
		/// and m_currData.
		/// </summary>
		private float m_fExpPercent;
		private int m_iMaxExp;
		private int m_iCurrExp;
		private int m_iLevel;
		private int m_iTryLeft;
		private int m_iTryMax;
		private DateTime m_timeTryReset;

		public int GetLevel() { return m_iLevel; }
		public int GetTryLeft() { return m_iTryLeft; }
		public int GetTryMax() { return m_iTryMax; }
		public int GetMaxExp() { return m_iMaxExp; }
		public int GetCurrExp() { return m_iCurrExp; }
		public float GetExpPercent() { return m_fExpPercent; }
		public DateTime GetResetTime() { return m_timeTryReset; }

		/// <summary>
		/// A null source leaves every field unchanged, so the snapshot keeps its last values; the
		/// source's m_iExp maps to m_iCurrExp.
		/// </summary>
		public void CopyUIData(GuildTeamworkData.ChestData data)
		{
			if (null != data)
			{
				m_fExpPercent = data.m_fExpPercent;
				m_iLevel = data.m_iLevel;
				m_iTryLeft = data.m_iTryLeft;
				m_iTryMax = data.m_iTryMax;
				m_iMaxExp = data.m_iMaxExp;
				m_iCurrExp = data.m_iExp;
				m_timeTryReset = data.m_timeTryReset;
			}
		}
		/// <summary>
		/// Used to shift the current snapshot into the previous one before reloading.
		/// </summary>
		public void CopyUIData(ChestUIData data)
		{
			m_fExpPercent = data.m_fExpPercent;
			m_iLevel = data.m_iLevel;
			m_iTryLeft = data.m_iTryLeft;
			m_iTryMax = data.m_iTryMax;
			m_iMaxExp = data.m_iMaxExp;
			m_iCurrExp = data.m_iCurrExp;
			m_timeTryReset = data.m_timeTryReset;
		}
	}
	// 애니메이션 수치조절용.
	[Serializable]
	public struct TeamworkAnimationData
	{
		public float TIME_StartIcon_Punch;
		public float TIME_StartIcon_Particle;
		public float TIME_Strike_Btn;
		public float TIME_Strike_Offset;
		public float TIME_Dec_FadeOut;
		public float TIME_Left_Count_Punch;
		public float TIME_ChangeIcon_Punch;
		public float TIME_Inc_Exp;
		public float TIME_LvUp_Exp;
		public float TIME_ShakeBox;
		public float TIME_DELAY_StartIcon_Punch;
		public float TIME_DELAY_Strike;
		public float TIME_DELAY_Exp_Ani;
		public float TIME_Exp_FadeOut;

		/// <summary>
		/// Default timings in seconds; Awake calls this, so these values replace any set on the
		/// serialized struct in the inspector.
		/// </summary>
		public void Init()
		{
			TIME_StartIcon_Punch		= 0.5f;
			TIME_StartIcon_Particle	= 0.1f;
			TIME_Strike_Btn			= 0.5f;
			TIME_Strike_Offset			= 0.1f;
			TIME_Dec_FadeOut			= 1.0f;
			TIME_Left_Count_Punch		= 0.5f;
			TIME_ChangeIcon_Punch		= 0.7f;
			TIME_Inc_Exp				= 0.8f;
			TIME_LvUp_Exp				= 0.6f;
			TIME_ShakeBox				= 1.5f;
			TIME_DELAY_StartIcon_Punch= 1.5f;
			TIME_DELAY_Strike			= 1.0f;
			TIME_DELAY_Exp_Ani		= 1.0f;
			TIME_Exp_FadeOut			= 0.7f;
		}
	}

	/// <summary>
	/// Values index m_arrParticle; PlayParticle and StopParticle do nothing for an index at or past
	/// the array length.
	/// </summary>
	enum ParticleIdx : int
	{
		Start = 0,
		IncreaseExp,
		ChangeChest,
		ChangeDifficulty,
	}

	/// <summary>
	/// Key under which UserInfo stores the UID of the teamwork period whose intro has already
	/// played.
	/// </summary>
	const string CHECK_NEW_TEAMWORK = "InGameNewTeamwork";

	// Color
	public Color Color_FadeOutTxt_Inner = new Color(0.196f, 0.988f, 0.988f, 1f);
	public Color Color_FadeOutTxt_Outline = Color.black;

	#region [UI]

	// 팀워크 UI
	[HeaderAttribute("[UI]")]
	public SpriteText m_textDifficulty;
	public SpriteText m_textCountTitle;
	public SpriteText m_textTryLeft;
	public SpriteText m_textTryLeftAni;
	public SpriteText m_textTryMax;
	public SpriteText m_textLevelInfo;
	public SpriteText[] m_arrProgress;
	public SpriteRoot m_imgProgressBar;
	public Transform m_tmIconBoxPos;
	public Transform m_tmTimerPos;
	public UIButton m_btnTitle;
	public UIButton m_btnLvOfDifficulty;
	public UIButton m_btnCountInfo;
	public UIButton m_btnBoxLvInfo;
	public UIButton m_btnTimeInfo;
	public GameObject m_objNewTeamworkNotice;
	public GameObject m_objTeamworkInfo;
	public GameObject m_objTitleBtnCover;
	public GameObject m_objDifficultyBtnCover;
	public GameObject m_objCountInfoCover;
	public GameObject m_objBoxLvInfoCover;
	public GameObject m_objTimeInfoCover;
	public ParticleSystem[] m_arrParticle;
	public TextFadeOutAni m_aniTextFadeOut;
	public TextFadeOutAni m_aniExpTextFadeOut;
	public ShakeAni m_aniChestShake;
	public PunchScaleAni m_aniChestPunch;
	public PunchScaleAni m_aniPunchIcon;
	public PunchScaleAni m_aniPunchTryLeft;
	public ButtonStrikeAni[] m_arrStrikeAni;
	/// <summary>
	/// Created once by InitTimerUI; stays null until Init runs.
	/// </summary>
	TimerUI m_timerUI = null;

	#endregion

	[HeaderAttribute("[Animation]")]
	public TeamworkAnimationData m_animData = new TeamworkAnimationData();
	// Data
	ChestUIData m_currData = new ChestUIData();
	/// <summary>
	/// UpdateData copies m_currData into this before reloading, so the pair always differs by
	/// exactly the last refresh.
	/// </summary>
	ChestUIData m_prevData = new ChestUIData();

	/// <summary>
	/// Step queue with its head at index 0; Update ticks m_aniProgress only while the queue is
	/// nonempty.
	/// </summary>
	List<TimeAnimationData> m_listAnimData = new List<TimeAnimationData>();
	TimeAnimation m_aniProgress = TimeAnimation.Empty;

	/// <summary>
	/// Set by the refresh popup callback; once true, Update stops calling CheckResetTime.
	/// </summary>
	bool m_bFinish = false;		// 팀워크 시간 종료.
	/// <summary>
	/// Result of IsFirst, taken in UpdateData and read by UpdateUI to choose the intro path.
	/// </summary>
	bool m_bExistStartAni = false;
	/// <summary>
	/// Icon ID currently shown; SetBoxInfo reloads the icon only when the chest info names a
	/// different one.
	/// </summary>
	string m_strChestIconID = null;

	bool m_bTestStartAni = false; // Sequence 연출 테스트용
	bool m_bTesting = false;

	GameObject m_objBoxIcon = null;

	GuildTeamworkData.TimeData m_timeData = null; // 팀워크 시간 정보.

	PopupCamera m_popupRefresh;

	// 순차적 연출 수행.
	#region System

	private void DelegateProgressAnimation(float v, TimeAnimation.Ani ani)
	{
		// Callback from m_aniProgress with elapsed time v out of Max; hide events and an empty
		// queue are ignored.
		if (m_listAnimData.Count == 0 || ani == TimeAnimation.Ani.BeginHide || ani == TimeAnimation.Ani.EndHide)
			return;

		TimeAnimationData data = m_listAnimData[0];
		// Linear interpolation of the head step; for example v = 0.35 with Max = 0.7 and exp 300
		// to 1000 gives 650.
		int iExp = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, v, m_aniProgress.Max, data.m_iStartExp, data.m_iEndExp );
		float fProgress = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, v, m_aniProgress.Max, data.m_fStart, data.m_fEnd);
		
		// 레벨업. 상황에 따라 진행되는 것이 틀림.
		if (data.m_fEnd < 1.0f)
		{
			// Final partial step. Once the bar reaches m_fEnd, the queue is cleared, the looping
			// count sound stops, and data and UI are resynced.
			string strExp = string.Format("{0}/{1}", iExp, data.m_iMaxExp);
			SetProgressBar(strExp, fProgress, null);

			if( fProgress >= data.m_fEnd )
			{
				m_listAnimData.Clear();
				SoundManager.Instance.StopUISound();
				SyncDataAndUI();

				m_aniProgress.HideJust();
			}
		}
		else
		{
			// Level-up step: the label shows the full max, and SetProgressBar calls
			// DelegateProgressbarFull once the clamped fraction reaches 1.0.
			string strExp = string.Format("{0}/{1}", data.m_iEndExp, data.m_iMaxExp);
			SetProgressBar(strExp, fProgress, DelegateProgressbarFull);
		}
	}

	void DelegateProgressbarFull()
	{
		// Drops the finished step. If another step remains, the chest display switches to its
		// level, Max takes that step's duration, and the animation is reset and shown again.
		m_listAnimData.RemoveAt(0);

		bool bNextAni = m_listAnimData.Count > 0 ? true : false;
		if (bNextAni)
		{
			TimeAnimationData data = m_listAnimData[0];
			SetBoxInfo(data.m_iLevel);
			m_aniProgress.Max = data.m_fPlayTime;
			m_aniProgress.HideJust();
			m_aniProgress.Show(true);

			// A reward earned by the level-up is shown mid-sequence, after the reward info has
			// been redrawn from the current snapshot.
			if( GuildInfo.Teamwork.HasReward )
			{
				UpdateCurrentRewardInfoUI();
				GuildInfo.Teamwork.ShowReward( () => { });
			}
		}
		else
		{
			SoundManager.Instance.StopUISound();
			SyncDataAndUI();

			m_aniProgress.HideJust();
		}
	}
	#endregion

	#region Unity

	/// <summary>
	/// Cancels any icon load that SetBoxInfo registered with this component as owner.
	/// </summary>
	void OnDestroy()
	{
		// iconloader를 cancel 하지 않을 경우 screen change ui가 출력되지 않음
		ItemLoader.CancelLoadIcon(this);
	}

	void Awake()
	{
		m_animData.Init();
	}

	void Start()
	{

	}

	/// <summary>
	/// Nothing runs while the loading camera is shown, so both the bar animation and the time
	/// checks pause there.
	/// </summary>
	void Update()
	{
		if (LoadingCamera.IsShow)
			return;

		if (m_listAnimData.Count > 0)
			m_aniProgress.Update();
		
		if (!m_bFinish)
			CheckResetTime();
	}

	private void CheckResetTime()
	{
		if (null == m_timeData)
			return;

		// Past the period end, the refresh popup is shown unless the shop popup is open. This
		// check repeats every frame until the popup callback sets m_bFinish.
		if (DateTime.Now >= m_timeData.m_timeEnd)
		{
			// 팀워크 시간 종료되었을 때 일시정지.
			if (null != PopupShopV7Camera.Instance && PopupShopV7Camera.Instance.IsShow)
				return;

			GuildInfo.Teamwork.ShowRefreshPopup( () => { m_bFinish = true; } );
		}
		else if(DateTime.Now >= m_currData.GetResetTime() )
		{
			if (D.L) Debug.Log("Reset TryCountUI");
			UpdateData();
			UpdateCurrentTryCountUI();
		}
	}
	#endregion


	public void EnableUpdate()
	{
		// Toggles this component's Update together with the timer's.
		this.enabled = true;
		m_timerUI.enabled = true;
	}
	public void DisableUpdate()
	{
		this.enabled = false;
		m_timerUI.enabled = false;

		// 어차피 종료하는 경우 애니메이션 처리가 필요 없음.
		m_aniProgress.HideJust();
	}

	// 초기화. 외부에서 호출해줌.
	public void Init()
	{
		// Max starts at 0.7 s and is changed only per step in DelegateProgressbarFull, so the
		// first step of a sequence runs with whatever Max was last set.
		m_aniProgress = new TimeAnimation(0.7f, DelegateProgressAnimation);
		m_aniProgress.HideJust();

		// Both snapshots start from the same data, so the first UpdateData compares against this
		// baseline.
		InitData(GuildInfo.Teamwork.ChestData, GuildInfo.Teamwork.CurrentTimeData);
		InitAnimation();
		InitButton();
		InitTimerUI();

		m_btnTitle.LocalizedText = "#GuildTeamworkTitle";
		m_btnLvOfDifficulty.LocalizedText = "#GuildTeamworkGradeTitle";
		m_textCountTitle.LocalizedText = "#GuildTeamworkTryCount";
	}

	void InitData(GuildTeamworkData.ChestData chestData, GuildTeamworkData.TimeData timeData)
	{
		m_prevData.CopyUIData(chestData);
		m_currData.CopyUIData(chestData);
		m_timeData = timeData;
	}

	void InitAnimation()
	{
		// Every strike animation gets a start offset of 50 on x and no extra offset.
		Vector3 v = Vector3.zero;
		Vector3 vOffset = Vector3.zero;
		v.x = 50f;
		for( int i=0; i<m_arrStrikeAni.Length; ++i )
			m_arrStrikeAni[ i ].Init( v, vOffset );


		m_aniTextFadeOut.Init();
		m_aniExpTextFadeOut.Init();

		m_aniTextFadeOut.SetTextColor(Color_FadeOutTxt_Inner, Color_FadeOutTxt_Outline);
		m_aniExpTextFadeOut.SetTextColor(Color_FadeOutTxt_Inner, Color_FadeOutTxt_Outline);

		// When the chest punch finishes playing, the upgrade sound and the ChangeChest particle
		// follow.
		m_aniChestPunch.Init(2f, 0.55f);
		m_aniChestPunch.SetDelegatePlayAfter(()=>
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.StatUpgrade);
			PlayParticle(ParticleIdx.ChangeChest);
		});

		m_aniChestShake.Stop();

		StopAllParticle();
	}

	void InitButton()
	{
		// Covers start active, and each input delegate toggles its cover according to the pointer
		// event.
		m_objTitleBtnCover.SetActive(true);
		m_objDifficultyBtnCover.SetActive(true);
		m_objCountInfoCover.SetActive(true);
		m_objBoxLvInfoCover.SetActive(true);
		m_objTimeInfoCover.SetActive(true);

		m_btnTitle.AddInputDelegate((ref POINTER_INFO ptr) => { UnityUtil.ChangeButtonCover(ptr.evt, m_objTitleBtnCover); });
		m_btnLvOfDifficulty.AddInputDelegate((ref POINTER_INFO ptr) => { UnityUtil.ChangeButtonCover(ptr.evt, m_objDifficultyBtnCover); });
		m_btnCountInfo.AddInputDelegate((ref POINTER_INFO ptr) => { UnityUtil.ChangeButtonCover(ptr.evt, m_objCountInfoCover); });
		m_btnBoxLvInfo.AddInputDelegate((ref POINTER_INFO ptr) => { UnityUtil.ChangeButtonCover(ptr.evt, m_objBoxLvInfoCover); });
		m_btnTimeInfo.AddInputDelegate((ref POINTER_INFO ptr) => { UnityUtil.ChangeButtonCover(ptr.evt, m_objTimeInfoCover); });

		// Click handlers are bound by method name, so renaming OnTitle or the tooltip methods
		// breaks these buttons without a compile error.
		m_btnTitle.scriptWithMethodToInvoke = this;
		m_btnLvOfDifficulty.scriptWithMethodToInvoke = this;
		m_btnCountInfo.scriptWithMethodToInvoke = this;
		m_btnBoxLvInfo.scriptWithMethodToInvoke = this;
		m_btnTimeInfo.scriptWithMethodToInvoke = this;

		m_btnTitle.methodToInvoke = "OnTitle";
		m_btnLvOfDifficulty.methodToInvoke = "OnDifficultyToolTip";
		m_btnCountInfo.methodToInvoke = "OnTryToolTip";
		m_btnBoxLvInfo.methodToInvoke = "OnChestToolTip";
		m_btnTimeInfo.methodToInvoke = "OnTimeInfoToolTip";
	}

	void OnTitle()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		// When the teamwork window calls back, the difficulty label is redrawn and a full data and
		// UI refresh follows.
		GuildInfo.Teamwork.Show(() =>
		{
			UpdateCurrentDifficultyUI();
			UpdateData();
			UpdateUI();
		});
	}

	void OnDifficultyToolTip()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		GParticleCamera.ShowToolTip("#GuildTeamworkDifficultyToolTip", null, TextAnchor.MiddleRight);
	}

	void OnTryToolTip()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PopupTeamworkToolTipCamera popup = PopupTeamworkToolTipCamera.Instantiate();
		popup.Init();
		popup.Show();
	}

	void OnChestToolTip()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		GParticleCamera.ShowToolTip("#GuildTeamworkChestToolTip", null, TextAnchor.MiddleRight);
	}

	void OnTimeInfoToolTip()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		GParticleCamera.ShowToolTip("#GuildTeamworkTimeToolTip", null, TextAnchor.MiddleRight);
	}

	void InitTimerUI()
	{
		// The timer is created only once; later calls return here.
		if (null != m_timerUI)
			return;

		// Loads the timer prefab, styles its name label, and parents it at m_tmTimerPos with zero
		// position and unit scale.
		UnityEngine.Object res = Resources.Load("UI/Common/TimerUI");
		GameObject obj = UnityEngine.Object.Instantiate(res) as GameObject;
		m_timerUI = obj.GetComponent<TimerUI>();

		// name 속성.
		SpriteTextProperty tp = m_timerUI.GetNameProperty();
		tp.color = Color.yellow;
		tp.fCharacterSize = 4.4f;
		tp.fMaxwidth = 40f;
		tp.bMultiline = true;
		m_timerUI.SetName("#GuildTeamworkBonusTime", tp);

		// Transform 설정.
		Transform timerUITransform = obj.transform;
		timerUITransform.parent = m_tmTimerPos;
		timerUITransform.localPosition = Vector3.zero;
		timerUITransform.localScale = Vector3.one;
	}
	#region Data & UI

	public void UpdateData()
	{
		// A stored period whose UID differs from the current one means the period changed: the
		// refresh popup is shown and no data is copied.
		if (null != m_timeData && m_timeData.m_nUID != GuildInfo.Teamwork.CurrentTimeData.m_nUID)
		{
			GuildInfo.Teamwork.ShowRefreshPopup(() => { m_bFinish = true; });
			return;
		}

		// The shift must come before the reload so that m_prevData holds the state the UI last
		// displayed.
		m_prevData.CopyUIData(m_currData);
		m_currData.CopyUIData(GuildInfo.Teamwork.ChestData);
		// Checked against the stored m_timeData, which is replaced only at the end of this method.
		m_bExistStartAni = IsFirst();

		// The queue is rebuilt only when level or percent changed; otherwise it is left as it is.
		if (IsChangedExpData())
			MakeTimeAnimationData(m_bExistStartAni);

		m_timeData = GuildInfo.Teamwork.CurrentTimeData;
	}

	public void UpdateUI()
	{
		UpdateTimeInfoUI();

		// A changed try count is animated; otherwise it is drawn directly.
		if (m_prevData.GetTryLeft() != m_currData.GetTryLeft())
			PlayDecreaseTryCount();
		else
			UpdateCurrentTryCountUI();

		if( m_bExistStartAni )
		{
			// Intro path: the current level is shown with an empty bar, and
			// PlayStartAnimationAfter plays any queued exp steps at its end.
			UpdateRewardInfoUI( m_currData.GetLevel(), 0f, 0, m_currData.GetMaxExp() );
			PlayStartAnimation();
		}
		else
		{
			m_objNewTeamworkNotice.SetActive( false );
			m_objTeamworkInfo.SetActive( true );
			for( int i=0; i<m_arrStrikeAni.Length; ++i )
				m_arrStrikeAni[ i ].ForceEnd();

			if( m_listAnimData.Count > 0 )
			{
				// The previous state is drawn first so the exp animation starts from what the
				// player saw before.
				UpdateRewardInfoUI( m_prevData.GetLevel(), m_prevData.GetExpPercent(), m_prevData.GetCurrExp(), m_prevData.GetMaxExp() );
				PlayExpAnimation();
			}
			else
			{
				UpdateCurrentRewardInfoUI();
				if (GuildInfo.Teamwork.CheckDiffculty) PlayDifficultyEffect();
			}
		}

		UpdateCurrentDifficultyUI();
	}

	//UpdateData -> UpdateUI
	void SyncDataAndUI()
	{
		UpdateData();
		UpdateUI();
	}

	void UpdateTryCountUI(int iLeft, int iMax)
	{
		int iTotal = iLeft;
		int iMaxTry = iMax;
		m_textTryLeft.TextSP = iTotal.ToString();
		m_textTryLeftAni.TextSP = iTotal.ToString();
		m_textTryMax.TextSP = string.Format("/{0}", iMaxTry);

		// 위치 보정.
		Vector3 localPos = m_textTryLeft.transform.localPosition;
		// Right-aligns the count against the "/max" label by shifting it left by that label's
		// width.
		localPos.x = -m_textTryMax.TotalWidth;
		m_textTryLeft.transform.localPosition = localPos;
		m_textTryLeftAni.transform.localPosition = localPos;
		m_aniTextFadeOut.transform.localPosition = localPos;
	}

	void UpdateCurrentDifficultyUI()
	{
		m_textDifficulty.LocalizedText = string.Format("#GuildTeamworkGrade{0}", GuildInfo.Teamwork.Difficulty);
	}

	void UpdateCurrentTryCountUI()
	{
		m_textTryLeftAni.gameObject.SetActive(false);
		m_textTryLeft.gameObject.SetActive(true);
		UpdateTryCountUI(m_currData.GetTryLeft(), m_currData.GetTryMax());
	}

	void UpdateRewardInfoUI(int iLevel, float fExpPercent, int iCurrExp, int iEndExp)
	{
		// Below the max level the label shows "cur/max" with thousands separators; at or above it,
		// the max-level text and a full bar. No full-bar callback is passed, so the queue is never
		// advanced from here.
		if (iLevel < GuildInfo.Teamwork.ChestMaxLevel)
		{
			string strExp = string.Format("{0:n0}/{1:n0}", iCurrExp, iEndExp);
			SetProgressBar(strExp, fExpPercent, null);
		}
		else
		{
			string strMaxLevel = Localization.Get("#MaxLevel");
			SetProgressBar(strMaxLevel, 1f, null);
		}
		SetBoxInfo(iLevel);
	}

	void UpdateCurrentRewardInfoUI()
	{
		UpdateRewardInfoUI(m_currData.GetLevel(), m_currData.GetExpPercent(), m_currData.GetCurrExp(), m_currData.GetMaxExp());
	}

	void SetBoxInfo(int iLevel)
	{
		// 상자 텍스쳐 로드해서 buton에 넣어주기, 상자 이름
		GuildTeamworkData.ChestInfoData data = GuildInfo.Teamwork.GetChestInfo(iLevel);
		// Missing chest info falls back to a plain level text and removes the icon, while
		// m_strChestIconID keeps its old value.
		if (data == null)
		{
			if( D.L ) Debug.LogError("NotFound ChestInfo. level = "+ iLevel);
			m_textLevelInfo.TextSP = Localization.Get("ShopItemLevel", 1);

			if (null != m_objBoxIcon)
				UnityEngine.Object.Destroy(m_objBoxIcon);

			return;
		}
		else
		{
			m_textLevelInfo.LocalizedText = GuildTeamworkInfo.GetChestName(iLevel);

			// The punch effect plays only when an existing icon is being replaced, not on the
			// first load.
			if (m_strChestIconID != data.m_strChestIcon)
			{
				// 이전 아이템이 있는 경우 연출 추가.
				bool bNeedPunchAni = false;
				if ( null != m_objBoxIcon)
				{
					bNeedPunchAni = true;
					UnityEngine.Object.Destroy(m_objBoxIcon);
				}

				m_strChestIconID = data.m_strChestIcon;

				// load icon.
				ItemLoader.CancelLoadIcon(this);
				ItemLoader.LoadIcon(this, m_strChestIconID, (IconLoadResult result) =>
				{
					m_objBoxIcon = result.go;
					if (null == m_objBoxIcon)
					{
						if (D.L) Debug.LogError("Load icon fail. id=" + m_strChestIconID);
						return;
					}

					// 상자 위치 조종
					m_tmIconBoxPos.localScale = Vector3.one * 0.55f;
					m_tmIconBoxPos.localRotation = Quaternion.identity;
					m_objBoxIcon.transform.parent = m_tmIconBoxPos;
					Vector3 v = Vector3.zero;
					v.z = -0.2f;
					m_objBoxIcon.transform.localScale = Vector3.one;
					m_objBoxIcon.transform.localPosition = v;

					if (bNeedPunchAni)
					{
						m_aniChestShake.Stop();
						m_aniChestPunch.Play(m_animData.TIME_ChangeIcon_Punch);
					}
				});
			}
		}
	}

	void SetProgressBar(string strText, float fPercent, System.Action delFullBar)
	{
		// The fraction is clamped, so any input of 1.0 or more counts as full and triggers
		// delFullBar.
		fPercent = Mathf.Min(fPercent, 1.0f);

		foreach (var item in m_arrProgress)
		{
			item.TextSP = strText;
		}

		m_imgProgressBar.SetCustomMeshResizeBar(fPercent);

		if (fPercent == 1.0f && null != delFullBar)
			delFullBar();
	}

	void UpdateTimeInfoUI()
	{
		if (null == m_timeData)
			return;

		// The remaining time is shown only while the period end is still in the future.
		if (m_timeData.m_timeEnd > DateTime.Now)
		{
			SetTotalRemainTimeUI();
		}
	}

	void SetTotalRemainTimeUI()
	{
		Vector3 localPos = m_timerUI.transform.localPosition;
		localPos.y = -3.6f;
		m_timerUI.transform.localPosition = localPos;

		m_timerUI.SetName("#GuildTeamwork_Remaintime", null);
		m_timerUI.SetTime(m_timeData.m_timeEnd);
	}

	void MakeTimeAnimationData(bool bOnlyLastAnimation)
	{
		// 매개변수 .
		// bOnlyLastAnimation : 단순 게이지 상승 애니메이션만 실행됨.

		m_listAnimData.Clear();
		int iTemp = m_prevData.GetCurrExp();
		int iLastExp = 0;
		int iAccumExp = 0;

		float fTemp = 0;
		TimeAnimationData cout = null;

		// 처음엔 숨겨두기 때문에 항상 true여야함.
		if (bOnlyLastAnimation == false)
		{
			iLastExp = m_prevData.GetMaxExp();
			fTemp = m_prevData.GetExpPercent();

			// One step per level crossed, each ending at the previous max exp; only the first step
			// starts at the previous exp. For example, going from level 2 at 300/1000 to level 3
			// at 200/1500 gives step one 300→1000 with accum 700, then a final step 0→200 with
			// accum 900.
			for (int i = m_prevData.GetLevel(); i < m_currData.GetLevel(); ++i)
			{
				if (cout != null)
					iAccumExp = cout.m_iAccumExp;

				cout = new TimeAnimationData();
				cout.m_iLevel = i;
				cout.m_iStartExp = iTemp;
				cout.m_iEndExp = iLastExp;
				cout.m_iMaxExp = iLastExp;
				cout.m_fStart = fTemp;
				cout.m_fEnd = 1.0f;
				cout.m_fPlayTime = m_animData.TIME_LvUp_Exp;
				cout.m_iAccumExp = iLastExp - iTemp + iAccumExp;

				m_listAnimData.Add(cout);

				iTemp = 0;
				fTemp = 0;
			}
		}
		else
		{
			// With only the last animation requested, the single step starts from the previous exp
			// and percent, even if the level changed.
			fTemp = m_prevData.GetExpPercent();
		}

		if (cout != null)
			iAccumExp = cout.m_iAccumExp;

		cout = new TimeAnimationData();
		cout.m_iLevel = m_currData.GetLevel();
		cout.m_iStartExp = iTemp;
		cout.m_iEndExp = m_currData.GetCurrExp();
		// The label max is the larger of the previous and current max exp.
		cout.m_iMaxExp = Mathf.Max(m_prevData.GetMaxExp(), m_currData.GetMaxExp());
		cout.m_fStart = fTemp;
		cout.m_fEnd = m_currData.GetExpPercent();
		cout.m_fPlayTime = m_animData.TIME_Inc_Exp;
		cout.m_iAccumExp = cout.m_iEndExp - cout.m_iStartExp + iAccumExp;
		// A step with no net gain, such as unchanged or lower exp, is not queued.
		if (cout.m_iAccumExp > 0)
		{
			m_listAnimData.Add(cout);
		}
		else if( D.L ) Debug.LogError("Skip. data.m_iAccumExp = " + cout.m_iAccumExp);
	}
	#endregion

	#region helper
	// 첫 입장
	public bool IsFirst()
	{
		// True when the UID stored under the key differs from the current period's UID; false
		// while no time data exists. PlayStartAnimationAfter stores the UID, so later calls return
		// false.
		if (null != m_timeData &&
			UserInfo.GetFirstEnter(CHECK_NEW_TEAMWORK) != m_timeData.m_nUID.ToString())
			return true;
		return false;
	}

	// 경험치 레벨업 애니메이션
	// 첫 입장시에는 연출 x
	bool IsChangedExpData()
	{
		// Exact float comparison of the percent, so any change at all counts.
		if (m_currData.GetLevel() != m_prevData.GetLevel() ||
			m_currData.GetExpPercent() != m_prevData.GetExpPercent())
			return true;
		return false;
	}
	#endregion

	#region Effect

	void PlayParticle(ParticleIdx eIdx)
	{
		int nIdx = (int)eIdx;
		if( nIdx < m_arrParticle.Length )
		{
			// The particle object is activated before it plays; StopAllParticle stops each
			// particle before deactivating it.
			m_arrParticle[nIdx].gameObject.SetActive(true);
			m_arrParticle[nIdx].Play();
		}
	}
	void StopParticle(ParticleIdx eIdx)
	{
		int nIdx = (int)eIdx;
		if (nIdx < m_arrParticle.Length)
		{
			m_arrParticle[nIdx].gameObject.SetActive(false);
			m_arrParticle[nIdx].Stop();
		}
	}

	void StopAllParticle()
	{
		for( int i=0; i<m_arrParticle.Length; ++i )
		{
			m_arrParticle[i].Stop();
			m_arrParticle[i].gameObject.SetActive(false);
		}
	}

	#endregion

	#region Animation

	// 순서대로 연출을 진행 = 코루틴. 
	// 코루틴 내부에서 dataanimation을 돌려도 상관은 없음.
	// 1. 팀워크 적용 숫자 증가
	// 2. 팀워크 경험치 상승, 흔들림 연출
	// 경험치 연출
	void PlayExpAnimation()
	{
		StartCoroutine(PlayExpAnimationAfter());
	}

	IEnumerator PlayExpAnimationAfter()
	{
		// Waits TIME_DELAY_Exp_Ani, then shows the last step's accumulated exp as a floating "+N"
		// with a chest shake. It starts the bar and the count sound, which the bar callbacks stop,
		// and after the shake duration may play the difficulty effect.
		m_aniProgress.HideJust();

		TimeHolder timer = new TimeHolder( m_animData.TIME_DELAY_Exp_Ani );
		do
		{
			timer.Update();
			yield return null;
		} while (timer.IsLive);

		int iLastAniIdx = m_listAnimData.Count - 1;
		if (iLastAniIdx > -1)
		{
			PlayParticle(ParticleIdx.IncreaseExp);
			m_aniChestShake.Play(m_animData.TIME_ShakeBox);
			m_aniExpTextFadeOut.SetAnimationPos(new Vector3(0, 1f, -1f), new Vector3(0, 3.5f, -1f));
			m_aniExpTextFadeOut.SetText("+" + m_listAnimData[iLastAniIdx].m_iAccumExp);
			m_aniExpTextFadeOut.Play(m_animData.TIME_Exp_FadeOut);
		}


		SoundManager.Instance.PlayUISound(UI_SOUND.CountLength);
		m_aniProgress.Show(true);

		timer = new TimeHolder( m_animData.TIME_ShakeBox );
		do
		{
			timer.Update();
			yield return null;
		} while (timer.IsLive);

		if (GuildInfo.Teamwork.CheckDiffculty) PlayDifficultyEffect();
	}

	void PlayDifficultyEffect()
	{
		PlayParticle(ParticleIdx.ChangeDifficulty);
		// Records the difficulty for which the effect was shown.
		GuildInfo.Teamwork.DiffTemp = GuildInfo.Teamwork.Difficulty;
	}
	// 경험치 연출 끝

	// 난이도 연출 시작
	void PlayDecreaseTryCount()
	{
		StartCoroutine(PlayDecreaseTryCountAfter());
	}
	IEnumerator PlayDecreaseTryCountAfter()
	{
		// Redraws the old count, then floats the difference downward 5 units; for example 5 to 4
		// shows "-1". Halfway through the fade, the new count punches in, and after the punch the
		// normal label is restored.
		m_aniPunchTryLeft.gameObject.SetActive(false);
		UpdateTryCountUI(m_prevData.GetTryLeft(), m_prevData.GetTryMax());

		Vector3 posStart = m_textTryLeft.transform.localPosition;
		posStart.z -= 0.2f;
		Vector3 posEnd = posStart;
		posEnd.y = posStart.y - 5;

		m_aniTextFadeOut.SetAnimationPos(posStart, posEnd);
		int iDiff = m_currData.GetTryLeft() - m_prevData.GetTryLeft();
		m_aniTextFadeOut.SetText(iDiff.ToString());
		m_aniTextFadeOut.Play(m_animData.TIME_Dec_FadeOut);

		TimeHolder timer = new TimeHolder(m_animData.TIME_Dec_FadeOut *0.5f);
		do
		{
			timer.Update();
			yield return null;
		} while (timer.IsLive);

		// 도전횟수 증감.
		m_textTryLeftAni.gameObject.SetActive(true);
		m_textTryLeft.gameObject.SetActive(false);
		int iNewCount = m_currData.GetTryLeft();
		m_textTryLeftAni.TextSP = iNewCount.ToString();

		m_aniPunchTryLeft.Init(5f, 1f);
		m_aniPunchTryLeft.Play(m_animData.TIME_Left_Count_Punch);

		timer.Reset(m_animData.TIME_Left_Count_Punch);
		do
		{
			timer.Update();
			yield return null;
		} while (timer.IsLive);

		UpdateCurrentTryCountUI();
	}
	// 난이도 연출 끝

	// 팀워크 시작
	void PlayStartAnimation()
	{
		StartCoroutine(PlayStartAnimationAfter());
	}
	IEnumerator PlayStartAnimationAfter()
	{
		// The UID is stored before any waiting, so the intro will not replay even if the sequence
		// is interrupted.
		UserInfo.Instance.AppendFirstEnter(CHECK_NEW_TEAMWORK, m_timeData.m_nUID.ToString());

		m_objNewTeamworkNotice.SetActive(true);
		m_objTeamworkInfo.SetActive(false);
		m_aniPunchIcon.gameObject.SetActive(false);
		m_aniPunchIcon.Init(5f, 1f);

		// loading camera 존재 시 대기.
		while (LoadingCamera.IsShow)
			yield return null;

		// After loading ends, waits 0.5 s, punches the start icon with its particle, then swaps
		// the notice for the info panel.
		TimeHolder timer = new TimeHolder(0.5f);
		do
		{
			timer.Update();
			yield return null;
		} while (timer.IsLive);

		UpdateTimeInfoUI();

		m_aniPunchIcon.gameObject.SetActive(true);
		m_aniPunchIcon.Play(m_animData.TIME_StartIcon_Punch);
		m_aniPunchIcon.SetNoticeOnce(m_animData.TIME_StartIcon_Particle, () => { PlayParticle(ParticleIdx.Start); });

		timer.Reset(m_animData.TIME_DELAY_StartIcon_Punch);
		do
		{
			timer.Update();
			yield return null;
		} while (timer.IsLive);

		m_objNewTeamworkNotice.SetActive(false);
		m_objTeamworkInfo.SetActive(true);

		float fDelayTime = 0;
		foreach( var item in m_arrStrikeAni )
		{
			item.Ready();
			item.Play(fDelayTime, m_animData.TIME_Strike_Btn);
			// Strikes are staggered by TIME_Strike_Offset; with the defaults they start at 0, 0.1,
			// 0.2 s and so on.
			fDelayTime += m_animData.TIME_Strike_Offset;
		}
		timer.Reset(m_animData.TIME_DELAY_Strike);
		do
		{
			timer.Update();
			yield return null;
		} while (timer.IsLive);

		// 경험치 처리.
		if (m_listAnimData.Count > 0)
			PlayExpAnimation();
		else
		{
			UpdateCurrentRewardInfoUI();
			if (GuildInfo.Teamwork.CheckDiffculty) PlayDifficultyEffect();
		}
	}
	#endregion
}
