/*
 * Schedules callbacks for wall-clock times through one TimerClock component, which TimerUtil
 * creates on demand on a named scene object. TimerClock keeps pending times in a sorted list with
 * a handler per time, polls the earliest one each frame while active, and fires handlers that fall
 * due. A time that has already passed fires at once inside AddTimer. Pausing stops polling, and
 * resuming fires every timer that fell due in the meantime.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TimerHelper;

public static class TimerUtil
{
    private static TimerClock s_instance;

    private static TimerClock Instance
    {
        get
        {
            // The component is created once and cached, and later calls reuse it.
            if (s_instance != null)
                return s_instance;

            GameObject obj = GameObject.Find("@LoaderObject");
            // DontDestroyOnLoad is applied only when the object is created here.
            if(obj == null)
            {
                obj = new GameObject("@LoaderObject");
                GameObject.DontDestroyOnLoad(obj);
            }

            obj.layer = UnityLayer.Hide;
            s_instance = obj.AddComponent<TimerClock>();
            DateTime now = DateTime.Now;

            return s_instance;
        }
    }

    /// <summary>
    /// 설정한 시간에 지정한 이벤드 핸들러를 콜한다.
    /// </summary>
    /// <param name="time">콜할 시간</param>
    /// <param name="handler">콜할 이벤트 핸들러</param>
    public static void AddTimer(DateTime time, EventHandler<TimerEventArgs> handler)
    {
        Instance.AddTimer(time, handler);    
    }

    public static void RemoveTimer(DateTime time, EventHandler<TimerEventArgs> handler)
    {
        Instance.RemoveTimer(time, handler);
    }
}

public class TimerEventArgs : EventArgs
{
    public DateTime m_time;

    public TimerEventArgs(DateTime time)
    {
        m_time = time;
    }
}

namespace TimerHelper
{
    public class TimerClock : MonoBehaviour
    {
        /// <summary>
        /// True while a time is pending and the app is not paused.
        /// </summary>
        private bool m_bIsOn;
        /// <summary>
        /// Earliest pending time, copied from m_listTime[0].
        /// </summary>
        private DateTime m_timeCheck;
        /// <summary>
        /// Sorted ascending with no duplicates, because a time is added only when it is new to the
        /// dictionary.
        /// </summary>
        private List<DateTime> m_listTime;
        private Dictionary<DateTime, EventHandler<TimerEventArgs>> m_dicTimerEvent;
        private bool m_bPause;

        private void Awake()
        {
            m_bIsOn = false;
            m_listTime = new List<DateTime>();
            m_dicTimerEvent = new Dictionary<DateTime, EventHandler<TimerEventArgs>>();
            m_bPause = false;
        }

        private void Update()
        {
            if (m_bIsOn == false)
                return;

            DateTime curTime = DateTime.Now;
            // At most one time fires per frame, so a second time that is already due waits for the
            // next Update.
            if (m_timeCheck <= curTime)
                RaiseEventAndRemoveTime(m_timeCheck);
        }

        public void AddTimer(DateTime time, EventHandler<TimerEventArgs> handler)
        {
            DateTime now = DateTime.Now;

            // Past or current times invoke the handler synchronously and are never stored, so
            // RemoveTimer cannot cancel them.
            if (time <= now)
            {
                handler(this, new TimerEventArgs(time));
                return;
            }

            // Handlers for the same time are combined into one multicast delegate.
            if (m_dicTimerEvent.ContainsKey(time) == true)
                m_dicTimerEvent[time] = (EventHandler<TimerEventArgs>)Delegate.Combine(m_dicTimerEvent[time], handler);
            else
            {
                m_dicTimerEvent.Add(time, handler);
                m_listTime.Add(time);
                m_listTime.Sort();
                m_timeCheck = m_listTime[0];
            }

            // While paused, the time is stored but polling stays off until resume.
            if (m_bPause == false)
                m_bIsOn = true;
        }

        public void RemoveTimer(DateTime time, EventHandler<TimerEventArgs> handler)
        {
            if (m_dicTimerEvent.ContainsKey(time) == false)
                return;

            // Removing the last handler leaves a null entry, and the time stays queued until it
            // falls due and is dropped.
            m_dicTimerEvent[time] = (EventHandler<TimerEventArgs>)Delegate.Remove(m_dicTimerEvent[time], handler);
        }

        private void RaiseEventAndRemoveTime(DateTime time)
        {
            // The time is removed and the next deadline set before the handler runs, so a handler
            // that calls AddTimer sees the updated queue.
            if (m_listTime.Contains(time) == true)
            {
                m_listTime.Remove(time);
                if (0 < m_listTime.Count)
                    m_timeCheck = m_listTime[0];
                else
                    m_bIsOn = false;
            }

            if (m_dicTimerEvent.ContainsKey(time) == true)
            {
                if (m_dicTimerEvent[time] != null)
                    m_dicTimerEvent[time](this, new TimerEventArgs(time));
                m_dicTimerEvent.Remove(time);
            }
        }

        /// <summary>
        /// Unity calls this on pause and on resume.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            m_bPause = pause;
            if (pause == false)
                CheckAllTimeOnResume();
            else
                m_bIsOn = false;
        }

        private void CheckAllTimeOnResume()
        {
            DateTime timeNow = DateTime.Now;
            // Fires due times starting from the earliest and stops at the first future one. For
            // example, with 10:00 and 10:05 pending and a resume at 10:03, only 10:00 fires.
            while (0 < m_listTime.Count)
            {
                DateTime time = m_listTime[0];
                if (time <= timeNow)
                {
                    if (m_dicTimerEvent.ContainsKey(time) == true)
                    {
                        if (m_dicTimerEvent[time] != null)
                            m_dicTimerEvent[time](this, new TimerEventArgs(time));
                        m_dicTimerEvent.Remove(time);
                    }
                    m_listTime.Remove(time);
                }
                else
                    break;
            }

            // Polling restarts only if a time is still pending.
            if (0 < m_listTime.Count)
            {
                m_timeCheck = m_listTime[0];
                m_bIsOn = true;
            }
        }
    }
}
