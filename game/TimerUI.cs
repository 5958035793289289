/*
 * Counts down to a single target time, with an optional name label and shadow copies of both
 * labels. Under ShowType.Hour, Update writes HH:MM:SS every frame. Under ShowType.Day it shows "nD
 * mH" and moves the icons left of the text while a day or more remains, otherwise HH:MM:SS with
 * the icons at a fixed x. In Day mode it rewrites only when the whole-second count changes,
 * compared against m_prevSpan, which SetTime resets. As in the gauge timer, SetTime starts
 * updating and a stop-on-time timeout stops it and calls the callback.
 */
using UnityEngine;
using System;

public class TimerUI : MonoBehaviour
{
	public GameObject	m_goIconTimer;
	public GameObject	m_goIconCoolTimer;
	public SpriteText	m_textTimer;
	public SpriteText	m_textTimerName;
	public SpriteText	m_textTimerShadow;
	public SpriteText	m_textTimerNameShadow;

	public DateTime	m_dateTime;
	/// <summary>
	/// The remaining span from the last Day-mode frame, compared at whole-second precision to skip
	/// redundant redraws.
	/// </summary>
	TimeSpan	m_prevSpan;

	SpriteBase m_imgIconTimer;
	SpriteBase m_imgIconCoolTimer;

	Mode		m_eMode;
	ShowType	m_eShowType;
	bool		m_bSetTime;
	bool		m_bStopOnTime;
	bool		m_bUpdate;

	public delegate void	DelegateTimeOver();
	DelegateTimeOver m_delTimeOver;

	public enum Mode { Timer = 0, CoolTime };
	public enum ShowType { Hour = 0, Day };

	void Awake() {
		// 타이머 상태를 All Diable
		m_bSetTime = false;
		m_bStopOnTime = true;
		m_bUpdate = false;

		// Cached for the width and transform used when placing icons in Day mode; stays null if
		// the object is unassigned or lacks the component, and every use checks for that.
		if(m_goIconTimer != null) m_imgIconTimer = m_goIconTimer.GetComponent<SpriteBase>();
		if(m_goIconCoolTimer != null) m_imgIconCoolTimer = m_goIconCoolTimer.GetComponent<SpriteBase>();

		// Awake always starts in Hour display; Day has to be picked by a later SetMode call.
		SetMode(m_eMode, ShowType.Hour);
	}

	// Use this for initialization
	void Start()
	{
	}

	void Update()
	{		
		if(false == m_bUpdate)
			return;

		// True means the whole second is unchanged, so the text is left as it is.
		bool bUpdate = false;
		// 타이머 관련 업데이트
		System.DateTime	curTime = System.DateTime.Now;
		System.TimeSpan	spanTimer = m_dateTime - curTime;

		// 타이머가 마지막에 멈추는 옵션이 있고 마지막 시간에 도달했을 경우
		if(m_bStopOnTime == true && spanTimer < System.TimeSpan.Zero) {
			m_textTimer.Text = "00:00:00";
			if(m_textTimerShadow != null) m_textTimerShadow.Text = "00:00:00";
			m_bUpdate = false;

			// 타이머가 끝났을 때 수행될 델리게이트가 있다면 player
			if(m_delTimeOver != null)
				m_delTimeOver();
		} else {
			// Negative once the target has passed with stop-on-time off: half a day late floors to
			// -1, which takes the HH:MM:SS path.
			int days = (int)System.Math.Floor(spanTimer.TotalDays);
			int hours = 0;
			string strTimer = string.Empty;

			switch(m_eShowType)
			{
			case ShowType.Day:
				// 초단위로 출력이 되고 이전 시간과 동일하다면 continue
				bUpdate = (System.Math.Floor(spanTimer.TotalSeconds) == System.Math.Floor(m_prevSpan.TotalSeconds));

				if(!bUpdate) {
					// 일 수가 있을 경우엔 D H만 뿌림
					if(days > 0) {
						// Hours is the 0 to 23 part left over after whole days: 2 d 5 h 30 m shows
						// "2D 5H", and exactly 3 days shows "3D".
						hours = (int)System.Math.Floor((double)spanTimer.Hours);

						if(hours > 0)	strTimer = string.Format("{0}D {1}H", days, hours);
						else			strTimer = string.Format("{0}D", days);
						m_textTimer.LocalizedText = strTimer;
						if(m_textTimerShadow != null) m_textTimerShadow.LocalizedText = strTimer;

						// Icon x is the text x minus the text width, half the icon width and a 2.5
						// gap. Text at 100 with width 40 and an icon 20 wide puts the icon at
						// 47.5.
						if(m_imgIconTimer != null) 
							TransformUtil.LocalPositionX(m_imgIconTimer.transform, m_textTimer.transform.localPosition.x - 
								m_textTimer.Size.x - (m_imgIconTimer.width / 2.0f) - 2.5f);
						if(m_imgIconCoolTimer != null) 
							TransformUtil.LocalPositionX(m_imgIconCoolTimer.transform, m_textTimer.transform.localPosition.x - 
								(m_textTimerShadow != null ? m_textTimerShadow : m_textTimer).Size.x - (m_imgIconCoolTimer.width / 2.0f) - 2.5f);
					}
					else {
						hours = (int)System.Math.Floor(spanTimer.TotalHours);
						strTimer = string.Format("{0:00}:{1:00}:{2:00}", hours, spanTimer.Minutes, 
							spanTimer.Seconds);
						m_textTimer.Text = strTimer;
						if(m_textTimerShadow != null) m_textTimerShadow.Text = strTimer;

						if(m_imgIconTimer != null) 
							TransformUtil.LocalPositionX(m_imgIconTimer.transform, -10.0f);
						if(m_imgIconCoolTimer != null) 
							TransformUtil.LocalPositionX(m_imgIconCoolTimer.transform, -10.0f);
					}
				}
				
				// Updated on every Day-mode frame, skipped or not, so the next comparison is
				// always against the latest span.
				m_prevSpan = spanTimer;
				break;

			case ShowType.Hour:
			default:
				// Hour mode has no change check and counts all hours, so 1 day 2 h reads 26:xx:xx.
				hours = (int)System.Math.Floor(spanTimer.TotalHours);
				strTimer = string.Format("{0:00}:{1:00}:{2:00}", hours, spanTimer.Minutes, 
					spanTimer.Seconds);
				m_textTimer.Text = strTimer;
				if(m_textTimerShadow != null) m_textTimerShadow.Text = strTimer;
				break;
			}
		}
	}

	//-------------------------------------------------------------------------	
	public void SetAnchor(SpriteText.Anchor_Pos anchor)
	{
		SpriteText.Anchor_Pos cur = m_textTimer.Anchor;
		SpriteText.Anchor_Pos fromCenter = SpriteText.Anchor_Pos.Middle_Center;
		SpriteText.Anchor_Pos toRight = SpriteText.Anchor_Pos.Middle_Right;

		// Only the Middle_Center to Middle_Right change is handled; any other request leaves the
		// anchor as it is.
		if(cur == anchor) return;
		if(cur == fromCenter && anchor == toRight) {
			m_textTimer.Anchor = anchor;
			// Shifting by half the width keeps the text in place. A 60-wide label at x 0 moves to
			// x 30, where its right edge already was.
			TransformUtil.LocalPositionX(m_textTimer.transform, m_textTimer.transform.localPosition.x + m_textTimer.Size.x / 2.0f);

			if(m_textTimerShadow != null) {
				m_textTimerShadow.Anchor = anchor;
				TransformUtil.LocalPositionX(m_textTimerShadow.transform, m_textTimerShadow.transform.localPosition.x + m_textTimerShadow.Size.x / 2.0f);
			}
		}
	}

	//-------------------------------------------------------------------------	
	public void SetMode(Mode mode, ShowType showType = ShowType.Hour)
	{
		m_eMode = mode;
		m_eShowType = showType;
		switch(m_eMode)
		{
		case Mode.Timer:
			if(m_goIconTimer != null) m_goIconTimer.SetActive(true);
			if(m_goIconCoolTimer != null) m_goIconCoolTimer.SetActive(false);
			break;

		case Mode.CoolTime:
			if(m_goIconTimer != null) m_goIconTimer.SetActive(false);
			if(m_goIconCoolTimer != null) m_goIconCoolTimer.SetActive(true);
			break;

		default:		
			if(m_goIconTimer != null) m_goIconTimer.SetActive(true);
			if(m_goIconCoolTimer != null) m_goIconCoolTimer.SetActive(false);			
			break;
		}
	}

	//-------------------------------------------------------------------------	
	public void SetTextShadow(bool bUse)
	{
		// Both shadow labels follow the same flag.
		if(m_textTimerNameShadow != null)
			m_textTimerNameShadow.gameObject.SetActive(bUse);
		if(m_textTimerShadow != null)
			m_textTimerShadow.gameObject.SetActive(bUse);
	}

	//-------------------------------------------------------------------------	
	public void SetName(string strTimerName, SpriteTextProperty property=null) {
		if(m_textTimerName != null) {
			m_textTimerName.LocalizedText = strTimerName;
			if(property != null) {
				m_textTimerName.UpdateProperty(property);
			}
		}

		if(m_textTimerNameShadow != null) {
			m_textTimerNameShadow.LocalizedText = strTimerName;
			if(property != null) {
				// This writes black into the caller's own property object after the name label has
				// already taken the original colour, so the order of these two updates matters.
				property.color = Color.black;
				m_textTimerNameShadow.UpdateProperty(property);
			}
		}
	}
	public SpriteTextProperty	GetNameProperty()
	{
		// Null when there is no name label.
		return m_textTimerName != null ? m_textTimerName.GetProperty() : null;
	}
	
	//-------------------------------------------------------------------------	
	public void SetTime(string targetTime, bool bStopOnTime=true) {
		DateTime dateTime = UnityUtil.SafeDateParse(targetTime);
		
		SetTime(dateTime, bStopOnTime);
	}

	//-------------------------------------------------------------------------	
	public void SetTime(DateTime targetTime, bool bStopOnTime=true) {
		m_dateTime = targetTime;

		m_bSetTime = true;
		m_bUpdate = true;
		m_bStopOnTime = bStopOnTime;
		// Zeroing this makes the first Day-mode frame redraw, except when less than one whole
		// second is left.
		m_prevSpan = TimeSpan.Zero;
	}

	//-------------------------------------------------------------------------	
	public void SetTextColor(Color color)
	{
		m_textTimer.SetColor(color);
	}

	//-------------------------------------------------------------------------	
	public void SetDelegateTimeOver(DelegateTimeOver delTimeOver)
	{
		m_delTimeOver = delTimeOver;
	}
}
