/*
 * Holds per-friend received pearl point records and a lazily created singleton with reset and
 * event-end dates. ReceivePearlPointInfo orders records newest first, and the singleton reports
 * the time left until its two dates.
 */
using System.Collections.Generic;
using System;

public class ReceivePearlPointInfo : IComparable<ReceivePearlPointInfo>
{
	public long m_friendUid;
	public int m_receivePt;
	public string m_representPearlId = string.Empty;
	public DateTime m_lastReceiveTime;
	public int m_mainPearlGrade;

	public int CompareTo(ReceivePearlPointInfo other)
	{
		// Sorts by m_lastReceiveTime descending. Equal times fall back to m_receivePt ascending,
		// so 5 points sorts before 10 at the same time.
		if(m_lastReceiveTime == other.m_lastReceiveTime ){
			return this.m_receivePt.CompareTo(other.m_receivePt);
		}
		
		return other.m_lastReceiveTime.CompareTo(this.m_lastReceiveTime);
	}
}

public class ReceivePearlPointSingleton
{
	private static ReceivePearlPointSingleton s_instance = null;

	public static ReceivePearlPointSingleton Instance
	{
		get
		{
			if (null == s_instance)
				s_instance = new ReceivePearlPointSingleton();
			return s_instance;
		}
	}

	public static bool IsReceiveFriend;
	/// <summary>
	/// Static and null until Reset assigns a new empty dictionary.
	/// </summary>
	public static Dictionary<long, ReceivePearlPointInfo> m_dicReceivePearlPointInfo;
	public DateTime m_dtResetDate = System.DateTime.Now;
	public DateTime m_dtEndEventDate = System.DateTime.Now;
	public int m_iTotalReceivePoint;

	public void Reset()
	{
		IsReceiveFriend = false;
		m_dicReceivePearlPointInfo = new Dictionary<long, ReceivePearlPointInfo>();
	}

	public int GetRemainEndEventDay()
	{
		System.TimeSpan remainDay = (m_dtEndEventDate - System.DateTime.Now);
		// TimeSpan.Days truncates toward zero, so 2 days 23 hours gives 2. The value turns
		// negative once the end date has passed.
		return remainDay.Days;
	}

	public TimeSpan GetRemainTime()
	{
		return m_dtResetDate - System.DateTime.Now;
	}


}
