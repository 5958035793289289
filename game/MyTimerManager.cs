/*
 * Runs named countdown timers from a lazily created singleton; its Update has to be called from
 * outside each frame for any timer to advance. Create, Start, Stop, Reset and Release find a timer
 * by ID, ignoring case, and act on the first match. Release only queues the timer with an optional
 * callback, and Update removes queued timers after ticking all of them. m_bSafeState starts false
 * and is false while one of these calls runs, so Update does nothing until the first such call has
 * finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyTimer
{
    public delegate void DelegateTimeOver();

    public bool m_bStop;
    public int m_iIdx;
    public string m_strTimerID;
    /// <summary>
    /// Duration in seconds; a timer with 0 never counts and never fires.
    /// </summary>
    public float m_fTimer;
    /// <summary>
    /// Only Reset sets this back to zero.
    /// </summary>
    float m_fElapsedTime;

    public DelegateTimeOver m_delTimeOver;

    public MyTimer()
    {
        m_bStop = false;
        m_iIdx = 0;
        m_strTimerID = string.Empty;
        m_fTimer = 0.0f;
        m_fElapsedTime = 0.0f;
    }

    // Auto Update...
    public void Update()
    {
        if(m_fTimer == 0.0f || m_bStop)
        {
            return;
        }

        // With a duration of 1.0 and a frame time of 0.4, elapsed goes 0.4, 0.8, 1.2, and the
        // callback first runs on the fourth Update.
        if (m_fElapsedTime < m_fTimer)
        {
            m_fElapsedTime += Time.deltaTime;
        }
        else
        {
            // Once expired, the callback runs on every Update until Stop, Reset or removal.
            if(m_delTimeOver != null)
            {
                m_delTimeOver();
            }
        }
    }

    public void Start()
    {
        // Only clears the pause; elapsed time is kept, so an expired timer fires again on its next
        // Update.
        m_bStop = false;
    }

    public void Stop()
    {
        m_bStop = true;
    }

    public void Reset()
    {
        // Restarts the countdown and also unpauses a stopped timer.
        m_fElapsedTime = 0.0f;

        if(m_bStop)
        {
            m_bStop = false;
        }
    }
}

public class MyTimerManager
{
    public delegate void DelegateRemoveTimerAfter();

    private static MyTimerManager s_Instance;
    public static MyTimerManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new MyTimerManager();
            }

            return s_Instance;
        }
    }

    /// <summary>
    /// Cleared at the start of each public mutator and set at its end; Update skips its whole pass
    /// while it is false.
    /// </summary>
    bool m_bSafeState;

    List<MyTimer> m_listTimer = new List<MyTimer>();
    Dictionary<MyTimer, DelegateRemoveTimerAfter> m_dicRemoveTimer =
        new Dictionary<MyTimer, DelegateRemoveTimerAfter>();

    public void CreateTimer(string strTimerID, float fTimer, MyTimer.DelegateTimeOver delTimeOver)
    {
        m_bSafeState = false;

        foreach(MyTimer t in m_listTimer)
        {
            if(string.Compare(t.m_strTimerID, strTimerID, true) == 0)
            {
                // For an existing ID, the timer is only unpaused; the new duration and callback
                // are ignored.
                t.Start();
                m_bSafeState = true;
                return;
            }
        }

        MyTimer timer = new MyTimer();
        // The list count at creation; it is not updated when other timers are removed.
        timer.m_iIdx = m_listTimer.Count;
        timer.m_strTimerID = strTimerID;
        timer.m_fTimer = fTimer;
        timer.m_delTimeOver = delTimeOver;
        m_listTimer.Add(timer);

        m_bSafeState = true;
    }

    public void StartTimer(string strTimerID)
    {
        m_bSafeState = false;

        foreach (MyTimer t in m_listTimer)
        {
            if (string.Compare(t.m_strTimerID, strTimerID, true) == 0)
            {
                t.Start();
                break;
            }
        }

        m_bSafeState = true;
    }

    public void StopTimer(string strTimerID)
    {
        m_bSafeState = false;

        foreach (MyTimer t in m_listTimer)
        {
            if (string.Compare(t.m_strTimerID, strTimerID, true) == 0)
            {
                t.Stop();
                break;
            }
        }

        m_bSafeState = true;
    }

    public void ResetTimer(string strTimerID)
    {
        m_bSafeState = false;

        foreach (MyTimer t in m_listTimer)
        {
            if (string.Compare(t.m_strTimerID, strTimerID, true) == 0)
            {
                if(D.L) { Debug.LogWarning("ResetTimer id : " + strTimerID); }
                t.Reset();
                break;
            }
        }

        m_bSafeState = true;
    }

    // 단순 Remove 하면 안되고, Dictionary 로 날릴 Timer Clear..
    public void ReleaseTimer(string strTimerID, DelegateRemoveTimerAfter delRemoveAfter)
    {
        m_bSafeState = false;

        foreach (MyTimer t in m_listTimer)
        {
            if (string.Compare(t.m_strTimerID, strTimerID, true) == 0)
            {
                if (D.L) { Debug.LogWarning("Remove : " + strTimerID); }
                // Removal is deferred to Update, because removing from m_listTimer while Update
                // iterates it would throw. Releasing the same timer twice before the next Update
                // keeps only the latest callback.
                m_dicRemoveTimer[t] = delRemoveAfter;
                break;
            }
        }

        m_bSafeState = true;
    }

    // Update Timer
    public void Update()
    {
        if (m_bSafeState && m_listTimer != null && m_listTimer.Count > 0)
        {
            // Update..
            foreach (MyTimer t in m_listTimer.ToArray())
            {
                t.Update();
            }

            // Remove..
            List<KeyValuePair<MyTimer, DelegateRemoveTimerAfter>> listRemove =
                new List<KeyValuePair<MyTimer, DelegateRemoveTimerAfter>>(m_dicRemoveTimer);
            // Clearing before the callbacks run means any Release they make is queued for the next
            // Update, not this loop.
            m_dicRemoveTimer.Clear();
            foreach (KeyValuePair<MyTimer, DelegateRemoveTimerAfter> pair in listRemove)
            {
                // Removal comes after the ticks, so a timer released before this Update still
                // ticks once more.
                m_listTimer.Remove(pair.Key);
                if (pair.Value != null) { pair.Value(); }
            }
        }
    }
}
