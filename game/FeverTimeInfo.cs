/*
 * Keeps the client-side fever state as one lazily created shared instance. SetFeverInfo loads the
 * server values, and UpdateFeverTime is meant to be called repeatedly: it compares the current
 * clock with the end and reset times and sends a sync request when either has passed. A separate
 * flag for each case keeps a second request from going out while one is pending. The remaining
 * getters turn the stored times and amounts into fractions and display strings. ActiveFever asks
 * the server to start fever once the gauge is full.
 */
using UnityEngine;

public class FeverTimeInfo
{
	public System.DateTime m_FeverStartDate;  	//fever 발동 시간
	public System.DateTime m_FeverEndDate;		//fever 종료시간
	public double m_dKeepTime;					//fever 유지시간 : 종료시간 - 발동시간
	public System.DateTime m_ResetDate;			//reset 시간
	public int m_iCurAmount;					//현재 게이지의 양
	public int m_iAddAmount;					//추가된 게이지의 양
	public int m_iMaxAmount;					//최대 게이지의 양
	/// <summary>
	/// Compared against 1 for on and 0 for off throughout this class.
	/// </summary>
	public int m_iFeverStatus;					//fever 유무
	public float m_fDamagePercent;

	public bool m_bShowDelay = true;


	public FeverTimeInfo()
	{
	}

	private static FeverTimeInfo ms_Instance = null;

	public static FeverTimeInfo instance
	{
		get 
		{
			if( ms_Instance == null ) {
				ms_Instance = new FeverTimeInfo();
			}
			return ms_Instance;
		}
	}

	public float FeverDamagePercent {
		get {
			// Any other status, or battle mode, yields the neutral factor 1.
			if( m_iFeverStatus == 1 && !InGameInfo.IsBattleMode ) {
				return m_fDamagePercent;
			} else {
				return 1;
			}
		}
	}

	private bool m_bResetCall = false;
	private bool m_bEndFeverCall = false;

	/// <summary>
	/// Clears the pending-request flags so UpdateFeverTime can send again even if an earlier
	/// response never arrived.
	/// </summary>
	public void Reset()
	{
		m_bResetCall = false;
		m_bEndFeverCall = false;
	}

	//처음 초기화 할때 셋팅 함수
	public void SetFeverInfo( System.DateTime feverstart, System.DateTime reset, double dkeeptime, int iCurAmount, int iMaxAmout, int iFeverStatus )
	{
		m_FeverStartDate = feverstart;
		m_ResetDate = reset;
		m_dKeepTime = dkeeptime;
		m_iCurAmount = iCurAmount;
		m_iMaxAmount = iMaxAmout;
		m_iFeverStatus = iFeverStatus;
	}

	//현재 fever가 동작 중?
	public bool isActive( )
	{
		if( m_iFeverStatus == 1 && !InGameInfo.IsBattleMode ) //fever impact status / 0:off, 1:on
		{
			return true;
		}

		return false;
	}

	//리셋 타임 체크
	public bool isResetTime(System.DateTime curtime)
	{
		if(m_iFeverStatus != 1 && m_ResetDate <= curtime)
		{
			return true;
		}

		return false;
	}

	//fever 종료 됬는데 fever status값이 아직 on이면
	public bool isEndFever(System.DateTime curtime)
	{
		if(m_iFeverStatus == 1 && m_FeverEndDate <= curtime)
		{
			return true;
		}
		
		return false;
	}

	public bool isMaxFever()
	{
		// Requiring a positive maximum keeps an unloaded 0 of 0 gauge from counting as full.
		if(m_iFeverStatus == 0 && m_iCurAmount == m_iMaxAmount && m_iMaxAmount > 0)
		{
			return true;
		}

		return false;
	}

	//fever의 각종 상태를 서버와 동기화 하는 함수
	public void UpdateFeverTime()
	{
		// A maximum of zero or less is treated as not yet loaded, so no sync is sent.
		if( m_iMaxAmount <= 0 ) {
			return;
		}

		System.DateTime curtime = System.DateTime.Now;

		// The flag is set before sending and cleared only in the callback, so the condition can
		// stay true across many calls without repeated requests.
		if(isEndFever(curtime) && !m_bEndFeverCall)
		{
			m_bEndFeverCall = true;
			FishingReqFeverSync req = new FishingReqFeverSync();
			PhpManager.Instance.SendRequest(req, delegate(FishingResFeverSync res) {
				m_bEndFeverCall = false;
			}); 
		}

		if(isResetTime(curtime) && !m_bResetCall)
		{
			m_bResetCall = true;

			FishingReqFeverSync req = new FishingReqFeverSync();
			PhpManager.Instance.SendRequest(req, delegate(FishingResFeverSync res) {
				m_bResetCall = false;
			}); 
		}
	}

	//fever 남은 시간 체크
	public float GetFeverRemainTimePercent()
	{
		System.DateTime curtime = System.DateTime.Now;

		if(m_iFeverStatus == 1 && m_FeverEndDate > curtime)
		{
			System.TimeSpan span = m_FeverEndDate - curtime;
			
			// Only the hour, minute and second components are used, so whole days and fractions of
			// a second are dropped. For example, 1h 2m 5s gives 3725 seconds, which over a keep
			// time of 7200 gives about 0.517.
			int iSecond = span.Seconds;
			int iMinute = span.Minutes;
			int iHour = span.Hours;
			
			float percend = (iHour*3600+iMinute*60+iSecond)/(float)m_dKeepTime;

			return percend;
		}

		return 0.0f;
	}

	//fever 남은 시간 체크 (화면에출력 남은시간 포멧.)
	public string GetFeverRemainTime()
	{
		System.DateTime curtime = System.DateTime.Now;
		
		if(m_iFeverStatus == 1 && m_FeverEndDate > curtime)
		{
			System.TimeSpan span = m_FeverEndDate - curtime;

			int iSecond = span.Seconds;
			int iMinute = span.Minutes;
			int iHour = span.Hours;

			string strTime = string.Empty;

			// 1h 0m 5s gives "1h5s", while 0h 2m 3s gives "2m 3s", since only the minutes-only
			// branch adds a space.
			if( iHour > 0 ) {
				strTime = iHour + "h";
				if( iMinute > 0 ) {
					strTime += iMinute + "m";
				}
				strTime += iSecond + "s";
			}else {
				if( iMinute > 0 ) {
					strTime = iMinute + "m ";
				}
				strTime += iSecond + "s";
			}

			return strTime;
		}

		return "0s";
	}

	//fever 게이지
	public float GetFeverRemainGaugePercent()
	{
		if( m_iFeverStatus == 0 && m_iMaxAmount > 0 ) {
			// Subtracts the latest added amount, so cur 80, add 20, max 100 shows 0.6.
			float percend = (m_iCurAmount-m_iAddAmount)/(float)m_iMaxAmount;
			return percend;
		}
		return 0.0f;
	}

	//reset time 체크
	public string GetResetTime()
	{
		System.DateTime curtime = System.DateTime.Now;

		if(m_ResetDate <= curtime)
		{
			return "00:00:00";
		}

		System.TimeSpan span = m_ResetDate - curtime;
		
		int iSecond = span.Seconds;
		int iMinute = span.Minutes;
		int iHour = span.Hours;

		// 5h 3m 9s gives "05:03:09".
		string strTime = string.Format("{0:d2}:{1:d2}:{2:d2}",iHour,iMinute,iSecond);

		return strTime;
	}

	public void SetCurAmount( int iAmount ) {
		m_iCurAmount = iAmount;
	}

	//fever 발동시키는 함수
	public bool ActiveFever()
	{
		// Returns true once the request is sent; the status field is not changed here.
		if( m_iCurAmount < m_iMaxAmount ) {
			return false;
		}
		
		if( m_iFeverStatus != 0 ) {
			return false;
		}

		FishingReqFeverStart req = new FishingReqFeverStart();
		PhpManager.Instance.SendRequest(req, delegate(FishingResFeverStart res) {
		});

		return true;
	}
}
