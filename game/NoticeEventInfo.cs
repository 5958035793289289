/*
 * Tracks timed events and posts countdown and status messages to the fishing chat. NoticeEventItem
 * holds an event's overall period and its daily windows as NoticeTime entries, and answers whether
 * now falls inside a window or its 30-minute lead-in. NoticeEventInfo is a lazily created
 * persistent singleton whose Update runs every frame: a posted contest notice ends the frame,
 * otherwise the first hourly item in its lead-in drives the start countdown and, once started, the
 * end reminders. Sent texts are stored in fields so the same message is not posted twice in a row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


//====================================================================================
// 이벤트 종류...
//====================================================================================
public class NoticeEventItem
{
	/// <summary>
	/// Defaults to a daily event; Init and Reset switch it to hourly when b_isHour is set.
	/// </summary>
	public NOTICE_TYPE			m_NoticeType			= NOTICE_TYPE.NOTICE_TYPE_DAYEVENT;

	public DateTime				m_BeginTimeZone;				// 이벤트가 가능한 시작 시간 / ex) 20 - 24시까지 시간 영역
	public DateTime				m_EndTimeZone;					// 이벤트가 가능한 종료 시간
	public bool					b_isHour;

	public string				str_EventIndex;					// Event Data Index

	public string				str_RemainTime;					// 남은 시간 string값

	public List<int>			array_HourCatch			= new List<int>();			// 어ors 시간에 체크할 거냐?!

	public List<NoticeTime>		m_listNoticeEventTime	= new List<NoticeTime>();	// 시간 경과 계산을 위한 매일 진행될 이벤트 시간을 넣어주는 것!
	
	
	public DateTime				m_CurBeginTimeCache;	//current EventContainer 
	public DateTime				m_CurEndTimeCache;
	
	
	public NoticeEventItem() {}
	
	public void Init() {
		m_NoticeType = NOTICE_TYPE.NOTICE_TYPE_DAYEVENT;
		
		if (b_isHour) {
			m_NoticeType = NOTICE_TYPE.NOTICE_TYPE_HOUREVENT;
		}
	}
	
	public void Reset() {
		// Unlike Init, this also drops every daily window, so none is reported until windows are
		// added again.
		m_listNoticeEventTime.Clear();
		
		m_NoticeType = NOTICE_TYPE.NOTICE_TYPE_DAYEVENT;
		
		if (b_isHour) {
			m_NoticeType = NOTICE_TYPE.NOTICE_TYPE_HOUREVENT;
		}
	}
	
	
	// ================================================================
	// 현재 진행 이벤트 인지
	// ================================================================
	public bool IsNowEvent() {
		
		// 이벤트 시간 범위 체크
		if(InEventTimeZone()) {
			// The first window containing now wins, inclusive at both ends, and its bounds are
			// cached for the caller.
			for (int i = 0; i < m_listNoticeEventTime.Count; ++i)
			{
				DateTime begin = m_listNoticeEventTime[i].m_BeginTimeEvent;
				DateTime end   = m_listNoticeEventTime[i].m_EndTimeEvent;
				
				if (begin <= DateTime.Now && end >= DateTime.Now) {
					m_CurBeginTimeCache = begin;
					m_CurEndTimeCache = end;
					return true;
				}
			}
		}		

		return false;
	}
	
	
	// ================================================================
	// 이벤트 시간 30분 전부터 알림 영역인지
	// ================================================================
	public bool IsInNextEventTimeZone() {
		
		// 이벤트 시간 범위 체크
		if(InEventTimeZone()) {
			for (int i = 0; i < m_listNoticeEventTime.Count; ++i)
			{
				DateTime begin = m_listNoticeEventTime[i].m_BeginTimeEvent;
				DateTime end   = m_listNoticeEventTime[i].m_EndTimeEvent;
				
				// Only the start moves back 30 minutes, and that shifted start is what gets
				// cached; UpdateRemainChatAlarmTime adds the 30 minutes back.
				begin = begin.AddMinutes(-30);
				if (begin <= DateTime.Now && end >= DateTime.Now) {
					
					m_CurBeginTimeCache = begin;
					m_CurEndTimeCache = end;
					
					return true;
				}
			}
		}		
		return false;
	}
	
	
	// ================================================================
	// 다음 오늘 시작하는 이벤트 시간??...
	// ================================================================	
	public string GetNextEventStartTime() {
		
		// NextTime starts at now, which is earlier than any future start, so the first candidate
		// is taken directly rather than compared.
		bool bInit = false;

		DateTime NextTime = DateTime.Now;
		DateTime NowTime = DateTime.Now;
		// 이벤트 시간 범위 체크
		if(InEventTimeZone()) {
			for (int i = 0; i < m_listNoticeEventTime.Count; ++i)
			{
				DateTime begin = m_listNoticeEventTime[i].m_BeginTimeEvent;
				DateTime end   = m_listNoticeEventTime[i].m_EndTimeEvent;
				
				// Keeps the earliest start still ahead; e.g. at hour 17 with windows starting at
				// hours 18 and 21, the result is hour 18.
				if (begin > DateTime.Now && end > DateTime.Now) {
					
					if (!bInit) {
						NextTime = begin;	
						bInit    = true;
					}
					
					if (begin < NextTime)
						NextTime = begin;
				}
			}
		}		
		
		if (bInit == true) {
			return UnityUtil.SafeDateStrEx(NextTime);
		}
		
		// null when no window starts later, or when now lies outside the event period.
		return null;
	}
	
	
	// ================================================================
	// 현재 이벤트 기간인지 검사 (서버 on/off 기준, 1주단위)
	// ================================================================
	public bool InEventTimeZone() { 
		// Outer gate for every query above: inclusive at both ends, and outside it no window
		// counts.
		if(m_BeginTimeZone <= DateTime.Now && m_EndTimeZone >= DateTime.Now)
			return true;	
		
		return false;
	}
	
	
	// ================================================================	
	// yyyymmddHHmmss 형식의 스트링으로부터 날짜 파싱 - 이미 존재하므로. 이 데이터는 시간 문자열을 써야 할 때... 필요할 때 사용할 것
	// ================================================================
	private bool GetDateParsing(string strDate, out int y, out int m, out int d, out int hours, out int min, out int sec) {
		y = m = d = hours = min = sec = 0;
		
		if(strDate.Length < 14)
			return false;
		
		string strYear = strDate.Substring(0, 4);
		string strMonth = strDate.Substring(4, 2);
		string strDay = strDate.Substring(6, 2);
		string strHour = strDate.Substring(8, 2);
		string strMin = strDate.Substring(10, 2);
		string strSec = strDate.Substring(12, 2);		
		
		int.TryParse(strYear, out y);
		int.TryParse(strMonth, out m);
		int.TryParse(strDay, out d);
		int.TryParse(strHour, out hours);
		int.TryParse(strMin, out min);
		int.TryParse(strSec, out sec);
		
		return true;
	}	
}

public class NoticeTime {
	public DateTime				m_BeginTimeEvent;				// 시작 시간
	public DateTime				m_EndTimeEvent;					// 종료 시간
	
	public NoticeTime() {
	}

	public NoticeTime(int beginHour, int endHour) {
		m_BeginTimeEvent = UnityUtil.GetLeftTimeDate(beginHour);
		m_EndTimeEvent   = UnityUtil.GetLeftTimeDate(endHour);
	}
	
	public void ChangeValue(int beginHour, int endHour) {		
		m_BeginTimeEvent = UnityUtil.GetLeftTimeDate(beginHour);
		m_EndTimeEvent   = UnityUtil.GetLeftTimeDate(endHour);		
	}
}




//====================================================================================
// Notice Event Info
//====================================================================================

public class NoticeEventInfo : MonoBehaviour {
	
	// Singleton, global accessible, static persistent instance
	static NoticeEventInfo s_Instance;
	
	public bool				bHideEvent 			= true;
	public bool				bHideTimeBar		= false;

	float					f_timeZoneDelta;
	/// <summary>
	/// Minute floors seen in the previous frame; -1 marks no previous reading, which suppresses
	/// notices on the first frame of a countdown.
	/// </summary>
	int         			OldStartMinute 		= -1;
	int         			OldLastMinute  		= -1;
	/// <summary>
	/// Minutes-left checkpoints that trigger the _Ready message.
	/// </summary>
	int[]       			minuteChecker		= new int[] {30, 10, 5};
	
	public string			strCurEventLocal	= string.Empty;	// text label
	public string			strCurEventLeftTime = string.Empty;	// event time 남은시간 string
	public string           strCurEventStartLeftTime = string.Empty;
	
	
	/// <summary>
	/// Last texts posted, compared before posting so one message is not repeated frame after frame.
	/// </summary>
	string  				str_SaveContestMsg		= string.Empty;	//save text!
	string					str_SaveDoingContestMsg	= string.Empty;
	
	string					str_SaveEventMsg		= string.Empty;	//save text!
	
	public List<NoticeEventItem>	m_listNoticeEventItem = new List<NoticeEventItem>();
	
	#region instance
	
	public static NoticeEventInfo Instance {
		get {
			if( s_Instance == null)
			{
				// Created on first access and kept across scene loads by DontDestroyOnLoad, so its
				// countdown state survives scene changes.
				GameObject go = new GameObject("@NoticeEventInfo");
				go.layer = UnityLayer.Hide;
				s_Instance = go.AddComponent<NoticeEventInfo>();
				DontDestroyOnLoad(go);
			}
			
			return s_Instance;
		}
	}
	
	#endregion

	
	
	// ================================================================
	// 모든 데이터 리셋
	// ================================================================
	public void Reset() {
		bHideEvent = true;
		bHideTimeBar = false;
		
		m_listNoticeEventItem.Clear();
	}
	
	
	//----------------------------------------------------------

	void UpdateRemainChatAlarmTime(DateTime startDate, DateTime endDate) {
		
		// 시작 시간 계산
		long orgStartTicks = startDate.AddMinutes(30).Ticks;
		// The cached begin is 30 minutes early, so adding them back gives the real start; e.g. for
		// a window starting at hour 20 read at 19:45, startTick is 15 minutes.
		long curTime       = DateTime.Now.Ticks;
		long startTick  = orgStartTicks - curTime;
		
		// 종료 시간 계산
		long orgEndTicks = endDate.Ticks;
		long endTick     = orgEndTicks - curTime;
		
		// Before the start only the start countdown runs; once it passes, the end reminders take
		// over until endTick reaches zero.
		if (startTick > 0)
		{
			TimeSpan startDiff = new TimeSpan(startTick);
			CheckEventStartNotify(startDiff.TotalMinutes);
			
			// A floor of 0 means under one minute to the start: the event's own message is posted
			// and the counter reset to -1.
			if (OldStartMinute == 0) {
				
				string str_previewLocal = Localization.Get(strCurEventLocal);
				
				//이전 데이터 체크
				if (str_SaveEventMsg == str_previewLocal)
					return;
				
				//set new message
				str_SaveEventMsg = str_previewLocal;				
				
				// In game the chat post is skipped but the text is still stored as sent, so it is
				// not posted later either.
				if (!UnityScene.IsInGame) {
					FishingChat.ProcessEventMessage (str_previewLocal);
				}
				
				OldStartMinute = -1;
			}
		}
		else if (endTick > 0)
		{	
			TimeSpan endDiff = new TimeSpan(endTick);
			CheckEventEndNotify(endDiff.TotalMinutes);
		}
	}
	
	void CheckEventStartNotify(double lastMinute) {
		if (lastMinute < 0)
			return ;
		
		TimeSpan lastMinutes = TimeSpan.FromMinutes(lastMinute);
		
		for (int i = 0; i < minuteChecker.Length; ++i) {
			
			// Fires once per checkpoint: e.g. with 9.5 minutes left the floor 9 plus 1 matches 10,
			// and it passes only if the previous frame's floor was higher; storing 9 afterwards
			// stops a repeat.
			if ((int)lastMinute + 1 == minuteChecker[i] && (int)lastMinute < OldStartMinute) {
				
				string str_readyLocal = Localization.Get(strCurEventLocal + "_Ready", minuteChecker[i]);
				
				//이전 데이터 체크
				if (str_SaveEventMsg == str_readyLocal)
					return;
				
				//set new message
				str_SaveEventMsg = str_readyLocal;					
				
				if (!UnityScene.IsInGame) {
					FishingChat.ProcessEventMessage (str_readyLocal);
				}
			}
		}
		
		OldStartMinute = (int)lastMinute;
	}
	
	void CheckEventEndNotify(double lastMinute) {
		if (lastMinute < 0)
			return ;
		
		TimeSpan lastMinutes = TimeSpan.FromMinutes(lastMinute);
		
		int lastMin = (int)lastMinute;
		
		//체크시 15분 간격으로 표시...
		if (lastMin > 1 && (lastMin + 1) % 15 == 0 && OldLastMinute != lastMin && OldLastMinute != -1) {
			
			string str_previewLocal = Localization.Get(strCurEventLocal);
			
			//이전 데이터 체크
			if (str_SaveEventMsg == str_previewLocal)
				return;
			
			//set new message
			str_SaveEventMsg = str_previewLocal;	
			
			if (!UnityScene.IsInGame) {
				FishingChat.ProcessEventMessage (str_previewLocal);
			}
		
		} 
		
		
		//이벤트 끝 체크...
		if (lastMinute < 0.01 && OldLastMinute == 0) {
			
			string str_previewLocal = Localization.Get(strCurEventLocal + "_Finish");

			//이전 데이터 체크
			if (str_SaveEventMsg == str_previewLocal)
				return;
			
			//set new message
			str_SaveEventMsg = str_previewLocal;	
			
			if (!UnityScene.IsInGame) {
				FishingChat.ProcessEventMessage (str_previewLocal);
			}
			
			OldLastMinute = -1;
		}
		else
		{
			OldLastMinute = lastMin;
		}
	}	
	//------------------------------------------------------
	public bool UpdateTextOnly(DateTime endDate) {

		// 종료 시간 계산
		long orgEndTicks = endDate.Ticks;
		long curTime     = DateTime.Now.Ticks;
		long endTick     = orgEndTicks - curTime;		
		
		// While the end lies ahead the event is shown and the time bar hidden; afterwards both are
		// hidden.
		if (endTick > 0) {
			strCurEventLeftTime = string.Empty;
			bHideEvent = false;
			bHideTimeBar= true;
			
			return true;
		}
		else {
			bHideEvent = true;
			bHideTimeBar= true;
		}
		
		return false;
	}
	
	// ================================================================
	// 현재 진행 이벤트 리스트 내부의 해당 이벤트 찾기
	// ================================================================	
	public NoticeEventItem GetCurrentEventItem() {
		foreach (NoticeEventItem item in m_listNoticeEventItem) {
			// Only hourly items are considered; IsNowEvent also refreshes the item's cached window
			// bounds.
			if(item.InEventTimeZone() && item.b_isHour) {			
				if(item.IsNowEvent())
					return item;
			}
		}
		
		return null;
	}
	
	
	// ================================================================
	// 예고 할 이벤트 리스트 내부의 해당 이벤트 찾기
	// ================================================================	
	public NoticeEventItem GetReadyEventItem() {
		foreach (NoticeEventItem item in m_listNoticeEventItem) {
			if(item.InEventTimeZone() && item.b_isHour) {			
				if(item.IsInNextEventTimeZone())
					return item;
			}
		}
		
		return null;
	}
	
	// ================================================================
	// 다음 오늘 시작하는 이벤트 찾기
	// ================================================================	
	public string GetNextEventTime() {
		
		for (int i = 0; i < m_listNoticeEventItem.Count; ++i)
		{
			// Only the first hourly item inside its period is asked, so a later item's start time
			// is never returned.
			if (m_listNoticeEventItem[i].InEventTimeZone() && m_listNoticeEventItem[i].b_isHour) {
				return m_listNoticeEventItem[i].GetNextEventStartTime();
			}
		}
		
		return null;
	}
	

	//------------------------------------------------------
	public void Update () {	
		
		// Set to hidden each frame; of the code here, only UpdateTextOnly sets it back to false.
		bHideEvent = true;
		
	    //포현.. 추가..
		if (InGameInfo.IsContestMode == false) {
			/// 해당 이벤트 텍스트가 들어갈 경우... 대체...
			bool bReturnProcess = UpdateContestTimeNotice();
			// A contest notice posted this frame ends the frame, so event notices wait at least
			// one more frame.
			if (bReturnProcess)
				return;
		}
		
		UpdateEventNotice();
	}
	
	
	
	
	// ================================================================
	// 모든 이벤트에 대한 notice log push
	// ================================================================	
	void UpdateEventNotice() {
		
		// Only the last item's index remains after the loop, and it becomes the key for every
		// notice below, even if another item is the ready one.
		for (int i = 0; i < m_listNoticeEventItem.Count; ++i)
		{
			NoticeEventItem pItem = m_listNoticeEventItem[i];
		
			strCurEventLocal	  = pItem.str_EventIndex;
		}
		
		if (m_listNoticeEventItem.Count > 0)
		{
			NoticeEventItem time_item = GetReadyEventItem();
			if (time_item != null) {
				UpdateRemainChatAlarmTime(time_item.m_CurBeginTimeCache, time_item.m_CurEndTimeCache);
			}
		}
	}
	

	
		
	// ================================================================
	// contest 대회 hour EventNotice...(타입별로 너무 다른 이벤트가 되버리기 때문에 별도 관리로 할 수 밖에 없을 듯...)
	// ================================================================
	bool UpdateContestTimeNotice() {

		//score 대회 관련 체크, 우편물 도착 경고창 체크...
		string str_Msg = ContestInfo.GetReadyNoticeMessage();
		
		// The ready message posts once per distinct text; the before-finish message below is
		// deduplicated in its own field.
		if (str_Msg != null && InGameInfo.IsContestMode == false && str_SaveContestMsg != str_Msg) {
			
			//set new message
			str_SaveContestMsg = str_Msg;
			FishingChat.ProcessReadyContestMessage(str_Msg);
			
			return true;
		}
		
		//contest enent before... event finish check!!!
		string str_Msg2 = ContestInfo.GetBeforeFinishMessage();
		
		if (str_Msg2 != null) {
			
			if (str_SaveDoingContestMsg != str_Msg2) {
				
				//set new message
				str_SaveDoingContestMsg = str_Msg2;
				FishingChat.ProcessContestMessage(str_Msg2);
				
				return true;
			}
		}
		
		return false;
	}
}
