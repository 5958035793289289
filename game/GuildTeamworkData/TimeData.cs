/*
 * Holds one teamwork time window read from JSON and tracks whether it is NotStart, Normal or End.
 * It registers a timer at the end time if that time is still ahead. When the state changes, it
 * raises EventTimeDataChanged.
 */
using UnityEngine;
using System;

namespace GuildTeamworkData
{
	public class TimeDataChangeArgs : System.EventArgs
	{
		public TimeDataState m_eState;

		public TimeDataChangeArgs(TimeDataState state) : base()
		{
			m_eState = state;
		}
	}

	public class TimeData
	{
		public long m_nUID;
		public DateTime m_timeStart;
		public DateTime m_timeEnd;
		public bool m_bEvent;
		public string m_strMapID;

		TimeDataState m_eState;
		public TimeDataState State
		{
			get
			{
				return m_eState;
			}
		}

		/// <summary>
		/// Starts with an empty handler, so raising the event never needs a null check.
		/// </summary>
		public event EventHandler<TimeDataChangeArgs> EventTimeDataChanged = delegate (object a, TimeDataChangeArgs b) { };

		public TimeData(JSONObject jtime)
		{
			if(jtime == null)
			{
				if(D.L)
				{
					Debug.LogError("TimeData() - jtime is null.");
				}
				// A null input leaves every field at its default.
				return;
			}

			DateTime timeCurrent = DateTime.Now;
			string strKey;

			strKey = "uid";
			if(jtime.IsExists(strKey))
			{
				m_nUID = jtime[strKey].safeLong;
			}

			strKey = "left_base_start";
			if(jtime.IsExists(strKey))
			{
				// A missing end key leaves m_timeEnd at DateTime.MinValue, and CheckState then
				// reports End.
				m_timeStart = UnityUtil.GetLeftTimeDate(jtime[strKey].safeInt);
			}

			strKey = "left_base_end";
			if(jtime.IsExists(strKey))
			{
				m_timeEnd = UnityUtil.GetLeftTimeDate(jtime[strKey].safeInt);
				if(m_timeEnd > timeCurrent)
				{
					TimerUtil.AddTimer(m_timeEnd, OnTimeOver);
				}
			}
			
			strKey = "is_event";
			if(jtime.IsExists(strKey))
			{
				m_bEvent = jtime[strKey].safeBool;
			}

			strKey = "map_id";
			if(jtime.IsExists(strKey))
			{
				m_strMapID = jtime[strKey].safeStr;
			}

			// Sets the state without raising the event, since nobody can be subscribed yet.
			CheckState(false);
		}

		/// <summary>
		/// End is tested first, so a window whose end is not after its start is End. With
		/// bTriggerEvent false the field is set silently.
		/// </summary>
		public void CheckState(bool bTriggerEvent = true)
		{
			TimeDataState eState = m_eState;
			DateTime timeCurrent = DateTime.Now;
			if(timeCurrent >= m_timeEnd)
			{
				eState = TimeDataState.End;
			}
			else if(timeCurrent >= m_timeStart)
			{
				eState = TimeDataState.Normal;
			}
			else
			{
				eState = TimeDataState.NotStart;
			}
			if(bTriggerEvent)
			{
				SetState(eState);
			}
			else
			{
				m_eState = eState;
			}
		}

		public void Print()
		{
		}

		/// <summary>
		/// Puts nulls last, then orders by ascending UID.
		/// </summary>
		public static int SortFunc( TimeData a, TimeData b )
		{
			if( a == null && b == null )
			{
				return 0;
			}
			
			if( a == null && b != null )
			{
				return 1;
			}
			
			if( a != null && b == null )
			{
				return -1;
			}
			
			return a.m_nUID.CompareTo( b.m_nUID );
		}

		public void OnTimeOver(object obj, TimerEventArgs args)
		{
			// Only the firing whose time equals this window's end changes the state.
			if(args.m_time == m_timeEnd)
			{
				SetState(TimeDataState.End);
			}
		}

		/// <summary>
		/// Undoes the timer registration from the constructor. ClearTimeData calls it before it
		/// drops the list.
		/// </summary>
		public void UnsetTimer()
		{
			TimerUtil.RemoveTimer(m_timeEnd, OnTimeOver);
		}

		void SetState(TimeDataState eState)
		{
			// An unchanged state raises no event.
			if(m_eState == eState)
			{
				return;
			}
			m_eState = eState;
			EventTimeDataChanged(this, new TimeDataChangeArgs(m_eState));
		}
	}
}
