/*
 * Counts down to a target time, showing the remaining time as HH:MM:SS text (copied to an optional
 * shadow label) and as a bar sized by remaining over total seconds. Nothing moves until SetTime
 * stores the start and target and turns on per-frame updating. Each frame Update measures the
 * remaining time against the local clock, resizes the bar and writes the text. With stop-on-time
 * on, passing the target shows zeros, stops updating and calls the time-over callback once per
 * SetTime. SetMode shows one of two icon objects.
 */
using UnityEngine;
using System;

public class TimerGaugeUI : MonoBehaviour
{
	public GameObject	m_goIconTimer;
	public GameObject	m_goIconCoolTimer;
	public SpriteText	m_textTimer;
	public SpriteText	m_textTimerShadow;
	public SpriteRoot	m_imgGauge;

	DateTime	m_timeTarget;
	DateTime	m_timeStart;
	double		m_totalSeconds;
	/// <summary>
	/// Awake passes whatever this holds to SetMode, so it is Timer (0) unless it was assigned
	/// first.
	/// </summary>
	Mode		m_eMode;
	bool		m_bSetTime;
	bool		m_bStopOnTime;
	/// <summary>
	/// Gates Update; SetTime turns it on and a stop-on-time timeout turns it off.
	/// </summary>
	bool		m_bUpdate;

	public delegate void	DelegateTimeOver();
	DelegateTimeOver m_delTimeOver;

	public enum Mode { Timer = 0, CoolTime };

	void Awake() {
		// 타이머 상태를 All Diable
		m_bSetTime = false;
		m_bStopOnTime = true;
		m_bUpdate = false;

		SetMode(m_eMode);
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if(false == m_bUpdate)
			return;

		System.DateTime	curTime = System.DateTime.Now;
		System.TimeSpan	spanTimer = m_timeTarget - curTime;

		double seconds = spanTimer.TotalSeconds;
		// A negative remaining time is clamped so the bar never sizes below empty.
		if(0.0 > seconds) seconds = 0.0;
		// Example: start 10:00:00 and target 10:01:40 give 100 total seconds, so at 10:01:15 the
		// 25 s left give a bar of 0.25.
		m_imgGauge.SetCustomMeshResizeBar((float)(seconds / m_totalSeconds));
		
		// 타이머가 마지막에 멈추는 옵션이 있고 마지막 시간에 도달했을 경우
		if(m_bStopOnTime == true && spanTimer < System.TimeSpan.Zero) {
			m_textTimer.Text = "00:00:00";
			if(m_textTimerShadow != null) m_textTimerShadow.Text = "00:00:00";
			m_bUpdate = false;

			// 타이머가 끝났을 때 수행될 델리게이트가 있다면 player
			if(m_delTimeOver != null)
				m_delTimeOver();
		} else {
			// Despite the name, this holds the whole hours left, so 1 day 2 h 5 m shows as
			// 26:05:xx.
			int days = (int)System.Math.Floor(spanTimer.TotalHours);
			string strTimer = string.Format("{0:00}:{1:00}:{2:00}", days, spanTimer.Minutes, 
				spanTimer.Seconds);
			m_textTimer.Text = strTimer;
			if(m_textTimerShadow != null) m_textTimerShadow.Text = strTimer;
		}
	}

	//-------------------------------------------------------------------------	
	public void SetMode(Mode mode)
	{
		m_eMode = mode;
		switch(m_eMode)
		{
		case Mode.Timer:
			m_goIconTimer.SetActive(true);
			m_goIconCoolTimer.SetActive(false);
			break;

		case Mode.CoolTime:
			m_goIconTimer.SetActive(false);
			m_goIconCoolTimer.SetActive(true);
			break;

		default:		
			m_goIconTimer.SetActive(true);
			m_goIconCoolTimer.SetActive(false);			
			break;
		}
	}

	//-------------------------------------------------------------------------	
	public void SetTextShadow(bool bUse)
	{
		if(m_textTimerShadow != null)
			m_textTimerShadow.gameObject.SetActive(bUse);
	}

	//-------------------------------------------------------------------------	
	public void SetTime(string strStartTime, string strTargetTime, bool bStopOnTime=true) {
		DateTime timeStart = UnityUtil.SafeDateParse(strStartTime);
		DateTime timeTarget = UnityUtil.SafeDateParse(strTargetTime);

		SetTime(timeStart, timeTarget, bStopOnTime);
	}

	//-------------------------------------------------------------------------	
	public void SetTime(DateTime startTime, DateTime targetTime, bool bStopOnTime=true) {
		m_timeStart = startTime;
		m_timeTarget = targetTime;

		// 최대 시간 계산 (최초 1회와 타겟 시간이 변경될 때만 수행)
		System.TimeSpan spanTotal = m_timeTarget - m_timeStart;
		m_totalSeconds = spanTotal.TotalSeconds;
		// A target at or before the start would give a zero or negative divisor in Update, so the
		// total is forced positive.
		if(0.0 >= m_totalSeconds) m_totalSeconds = .1;

		m_bSetTime = true;
		m_bUpdate = true;
		m_bStopOnTime = bStopOnTime;
	}

	//-------------------------------------------------------------------------	
	public void SetTextColor(Color color)
	{
		m_textTimer.SetColor(color);
	}

	//-------------------------------------------------------------------------	
	public void SetDelegateTimeOver(DelegateTimeOver delTimeOver)
	{
		// Only one callback is held; a later call replaces the earlier one.
		m_delTimeOver = delTimeOver;
	}
}
