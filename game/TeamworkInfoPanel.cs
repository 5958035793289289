/*
 * Shows a guild teamwork summary: a difficulty combo box, the current reward chest with its level
 * and experience bar, the daily try count with a countdown gauge, and the remaining time of the
 * current period. Init builds the UI once through LoadUI and then fills chest and time data from
 * GuildInfo.Teamwork for the current time. When a TimerGaugeUI runs out it calls back, and a
 * coroutine refreshes that section one frame later with a fresh DateTime.Now. A New mark on the
 * combo box shows until the box is first opened, which starts the EV_TUT_TW_DIFF event that the
 * mark checks.
 */
using UnityEngine;
using System.Collections;
using System;

public class TeamworkInfoPanel : MonoBehaviour
{
	/// <summary>
	/// Clip name on the chosen chest's first child; SetChest samples it at time 0.
	/// </summary>
	private const string strAni = "ani_open";
	private const string EV_KEY_DIFF_NEW = "EV_TUT_TW_DIFF";

	public ComboBoxHelper m_comboBoxDifficulty;
	public SpriteText m_textDifficulty;
	public GameObject[] m_arrChestObj;
	public SpriteRoot m_imgChestExpGauge;
	public SpriteText m_textChestLevel;
	public SpriteText m_textChestExpPct;
	public SpriteText m_textChestExpPctShadow;
	public SpriteText m_textTitleTryCount;
	public SpriteText m_textTryCount;
	public SpriteText m_textTryCountMax;
	public Transform m_tmTimerGaugeTry;
	public SpriteText m_textTitleRemainTime;
	public Transform m_tmTimerGaugeRemain;
	public SpriteRoot m_imgBoxGlow;

	private bool m_bLoaded;
	private TimerGaugeUI m_timerTry;
	private TimerGaugeUI m_timerRemain;
	private Animation m_aniCurrentBox;
	private UIMarkProxy m_proxyDifficulty;
	private UIMarkProxyData m_newMarkData;

	#region Unity Callback
	/// <summary>
	/// Stays empty until LoadUI starts the two-second loop; Update drives it every frame.
	/// </summary>
	private LoopAnimation m_aniBoxGlow = LoopAnimation.Empty;

	void Awake()
	{
		// The proxy must exist before LoadUI calls UpdateMark, which asks UpdateDifficultyNewMark
		// for the current mark state.
		m_proxyDifficulty = new UIMarkProxy(m_comboBoxDifficulty.transform);
		m_proxyDifficulty.SetDelegateUpdateMark(UIMarkProxy.MarkType.New, UpdateDifficultyNewMark);
	}
	#endregion

	private UIMarkProxyData DifficultyNewMarkData
	{
		get
		{
			// Built once and then reused, so only bShow changes between updates.
			if (m_newMarkData == null)
			{
				m_newMarkData = new UIMarkProxyData();
				m_newMarkData.Type = UIMarkProxy.MarkType.New;
				m_newMarkData.vPos = new Vector3(19f, 4f, -8f);
				m_newMarkData.vScale = Vector3.one;
			}
			return m_newMarkData;
		}
	}

	private UIMarkProxyData UpdateDifficultyNewMark()
	{
		// The New mark stays visible as long as the event has not been started.
		DifficultyNewMarkData.bShow = !EventInfo.IsExistEvent(EV_KEY_DIFF_NEW);
		return DifficultyNewMarkData;
	}

	public void Init()
	{
		// m_bLoaded is set only at the end of a successful LoadUI, so a failed prefab load is
		// retried on the next Init.
		if (!m_bLoaded) LoadUI();

		m_textTitleTryCount.LocalizedText = "#GuildTeamwork_TryCount";

		DateTime now = DateTime.Now;
		SetChestData(now);
		SetTimeData(now);
	}	

	private void LoadUI()
	{
		// The same prefab is instantiated twice, once for the try gauge and once for the
		// remaining-time gauge.
		GameObject prefab = Resources.Load("UI/Common/TimerGaugeUI") as GameObject;
		GameObject go = GameObject.Instantiate(prefab);
		if (!go)
		{
			if (D.L) Debug.LogError("TimerGaugeUI loading fail.");
			return;
		}
		Transform tm = go.transform;
		tm.parent = m_tmTimerGaugeTry;
		tm.localPosition = Vector3.zero;
		m_timerTry = go.GetComponent<TimerGaugeUI>();

		go = GameObject.Instantiate(prefab);
		tm = go.transform;
		tm.parent = m_tmTimerGaugeRemain;
		tm.localPosition = Vector3.zero;
		m_timerRemain = go.GetComponent<TimerGaugeUI>();
		m_timerRemain.SetMode(TimerGaugeUI.Mode.CoolTime);
		m_textTitleRemainTime.LocalizedText = "#GuildTeamwork_Remaintime";
		m_textTitleRemainTime.Color = Color.white;

		string[] arrDifficult = new string[]{ "#GuildTeamworkGrade0", "#GuildTeamworkGrade1", "#GuildTeamworkGrade2" };
		m_textDifficulty.LocalizedText = "#GuildTeamworkGradeTitle";
		m_textDifficulty.SetCharacterSize(5f);
		m_textDifficulty.ResizeByLineCount(2);
		for (int i = 0; i < arrDifficult.Length; ++i)
		{
			m_comboBoxDifficulty.CreateItem(arrDifficult[i], OnSelectDifficulty);
		}
		// The combo box selection starts from the stored GuildInfo.Teamwork.Difficulty, and
		// OnSelectDifficulty writes the new index back to it.
		m_comboBoxDifficulty.SetCurSelectedText(GuildInfo.Teamwork.Difficulty);
		m_comboBoxDifficulty.m_delOpenCombobox = () => {
			// Only the first opening starts the event and refreshes the mark, which then hides;
			// later openings change nothing.
			if (!EventInfo.IsExistEvent(EV_KEY_DIFF_NEW))
			{
				EventInfo.StartEvent(EV_KEY_DIFF_NEW, true);
				m_proxyDifficulty.UpdateMark(UIMarkProxy.MarkType.New);
			}
		};
		m_proxyDifficulty.UpdateMark(UIMarkProxy.MarkType.New);

		m_bLoaded = true;

		m_aniBoxGlow = new LoopAnimation(2f, DelegateAniBoxGlowLoop);
		m_aniBoxGlow.Play();
	}

	private void DelegateAniBoxGlowLoop(float v)
	{
		Color c = m_imgBoxGlow.Color;
		// Alpha pulses between half and full: v = 0 gives 0.5 and v = 1 gives 1.
		c.a = 0.5f + v * 0.5f;
		m_imgBoxGlow.Color = c;
	}

	public void OnSelectDifficulty(int index)
	{
		if (D.L) Debug.Log("OnSelectDifficulty() - " + index);
		GuildInfo.Teamwork.Difficulty = index;
	}

	private void SetChest(int idx)
	{
		// An index outside the array logs an error and leaves the chests as they were.
		if (idx < 0 || idx >= m_arrChestObj.Length)
		{
			if (D.L) Debug.LogError("SetChest() - idx range is invalid.");
			return;
		}

		for (int i = 0; i < m_arrChestObj.Length; ++i)
		{
			if (idx == i)
			{
				m_arrChestObj[i].SetActive(true);
				m_aniCurrentBox = m_arrChestObj[i].transform.GetChild(0).GetComponent<Animation>();
			}
			else
			{
				m_arrChestObj[i].SetActive(false);
			}
		}

		if (m_aniCurrentBox != null)
		{
			m_aniCurrentBox.Play(strAni);
			m_aniCurrentBox[strAni].normalizedTime = 0f;
			m_aniCurrentBox[strAni].enabled = true;
			m_aniCurrentBox.Sample();
			m_aniCurrentBox[strAni].enabled = false;
		}
	}

	private void SetChestData(DateTime now)
	{
		GuildTeamworkData.ChestData chestData = GuildInfo.Teamwork.ChestData;
		if (chestData != null)
		{
			// The reward row is chosen by level minus one, so level 1 uses the first entry.
			GuildTeamworkData.ChestInfoData chestInfo = GuildInfo.Teamwork.ListRewardData[chestData.m_iLevel - 1];
			SetChest(chestInfo.m_iChestModel);
			m_textChestLevel.LocalizedText = GuildInfo.Teamwork.ChestName;

			string strExp = string.Empty;
			float ratio = 0f;
			if (chestData.m_iLevel < GuildInfo.Teamwork.ChestMaxLevel)
			{
				// Below the max level the text shows grouped current/max experience, for example
				// 1234 and 5000 as "1,234/5,000". At the max level it shows the #MaxLevel text and
				// a full bar.
				strExp = string.Format("{0:n0}/{1:n0}", chestData.m_iExp, chestData.m_iMaxExp);
				ratio = chestData.m_fExpPercent;
			}
			else
			{
				strExp = Localization.Get("#MaxLevel");
				ratio = 1f;
			}
			m_textChestExpPct.TextSP = strExp;
			m_textChestExpPctShadow.TextSP = strExp;
			m_imgChestExpGauge.SetCustomMeshResizeBar(ratio);

			m_textTryCount.Text = chestData.m_iTryLeft.ToString();
			m_textTryCountMax.Text = "/" + chestData.m_iTryMax;
			m_timerTry.SetMode(TimerGaugeUI.Mode.CoolTime);
			// The gauge runs from one interval before the reset to the reset itself. With an
			// interval of 86400 seconds it spans the day before the reset.
			m_timerTry.SetTime(chestData.m_timeTryReset.AddSeconds(-chestData.m_iTryIntervalSec), chestData.m_timeTryReset, true);
		}
		else
		{
			// Without chest data the first chest model, "---", an empty bar and 0/5 tries are
			// shown, with a gauge running from now to one day later.
			SetChest(0);

			string strExp = "---";
			m_textChestExpPct.TextSP = strExp;
			m_textChestExpPctShadow.TextSP = strExp;
			m_imgChestExpGauge.SetCustomMeshResizeBar(0f);

			m_textTryCount.Text = "0";
			m_textTryCountMax.Text = "/5";
			m_timerTry.SetMode(TimerGaugeUI.Mode.CoolTime);
			m_timerTry.SetTime(now, now.AddDays(1), true);
		}

		// The time-over callback is set on every refresh, and on running out it calls
		// DailyTryTimeOver, which calls this method again.
		m_timerTry.SetDelegateTimeOver(DailyTryTimeOver);
	}

	private void SetTimeData(DateTime now)
	{
		GuildTeamworkData.TimeData timeData = GuildInfo.Teamwork.CurrentTimeData;
		if (timeData != null)
		{
			m_timerRemain.SetTime(timeData.m_timeStart, timeData.m_timeEnd, true);
			m_timerRemain.SetDelegateTimeOver(RemainTimeOver);
		}
		else
		{
			// Without period data the remaining gauge runs from now to seven days ahead.
			m_timerRemain.SetTime(now, now.AddDays(7), true);
			m_timerRemain.SetDelegateTimeOver(RemainTimeOver);
		}
	}

	private void Update()
	{
		m_aniBoxGlow.Update();
	}

	private void DailyTryTimeOver()
	{
		StartCoroutine(UpdateDailyTryTime());
	}

	private void RemainTimeOver()
	{
		StartCoroutine(UpdateRemainTime());
	}

	/// <summary>
	/// The refresh waits one frame, so SetChestData and SetTimeData run after the gauge's own
	/// time-over call has returned.
	/// </summary>
	private IEnumerator UpdateDailyTryTime()
	{
		yield return null;
		SetChestData(DateTime.Now);
	}

	private IEnumerator UpdateRemainTime()
	{
		yield return null;
		SetTimeData(DateTime.Now);
	}

	#region Button
	void OnToolTip()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		string msg = Localization.Get("#GuildTeamwork_Condition_Tooltip");
		// Shows the localized condition tooltip anchored middle-right at this panel's transform.
		GParticleCamera.ShowToolTip(msg, this.transform, TextAnchor.MiddleRight);
	}
	#endregion
}
