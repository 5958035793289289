/*
 * Provides three animators that the caller ticks by calling Update each frame. Each one reports a
 * normalized progress (elapsed time divided by Max) to a callback. TimeAnimation moves toward 1 on
 * Show(true) and toward 0 on Show(false), and reports begin, moving and end phases. LoopAnimation
 * goes 0 to 1 to 0, waits a delay, then repeats. RepeatAnimation ramps 0 to 1 and wraps to 0. Each
 * class keeps its current phase as the method held in an update delegate, and measures time with
 * Time.realtimeSinceStartup, so Time.timeScale does not slow it.
 */
using UnityEngine;

public class TimeAnimation
{
  public enum Ani
  {
    BeginShow,
    EndShow,
    BeginHide,
    EndHide,
    Moving
  }

  public delegate void DelegateAni(float v, Ani ani);
  public delegate void DelegateUpdate();
  /// <summary>
  /// Holds the current phase handler (UpdateStable, UpdateShow or UpdateHide); Update just invokes
  /// it, and IsShowing tests which one is held.
  /// </summary>
  DelegateUpdate m_delegateUpdate;
  DelegateAni m_delegateAni;

  bool m_stable;
  bool m_show;
  float m_time_cur;
  float m_time_max;
  /// <summary>
  /// Wall-clock time of the previous tick; each tick adds or subtracts the gap since then to
  /// m_time_cur.
  /// </summary>
  float m_time_last;

  TimeAnimation(float time_max)
  {
    m_stable = true;
    m_show = false;
    m_time_cur = 0.0f;
    m_time_max = time_max;
    m_delegateAni = delegate(float a, Ani b) { };
    m_delegateUpdate = UpdateStable;
  }

  public TimeAnimation(float time_max, DelegateAni func)
  {
    m_stable = true;
    m_show = false;
    m_time_cur = 0.0f;
    m_time_max = time_max;
    m_delegateAni = func;
    m_delegateUpdate = UpdateStable;
  }

  public bool IsShow 
  {
    get{ return m_show;}
  }
  public bool IsShowComplete
  {
    get {return m_show && m_stable;}
  }
  public bool IsHideComplete
  {
    get { return !m_show && m_stable; }
  }

  public float Max { get{ return m_time_max;} set{ m_time_max = value;} }
    
  public bool IsShowing
  {
    get{return m_delegateUpdate == UpdateShow;}
  }
  /// <summary>
  /// Builds a fresh instance on every read, with a one-second duration and a callback that does
  /// nothing.
  /// </summary>
  public static TimeAnimation Empty
  {
    get { return new TimeAnimation(1.0f); }
  }

  public void Update()
  {
    m_delegateUpdate();
  }

  public void Show(bool b)
  {
    // Asking for the state already targeted does nothing, so no callbacks are sent twice.
    if (m_show == b)
      return;

    // 如果在动画过程中，立即更改状态  有回调
    float midle = m_time_cur / m_time_max;
    // Reversing mid-animation first closes the opposite phase at the current fraction, then
    // continues from m_time_cur rather than restarting; e.g. with Max 2, calling Show(false) at
    // m_time_cur 0.5 sends EndShow and BeginHide with 0.25, and the hide lasts 0.5 seconds.
    if (!m_stable)
    {
      m_delegateAni(midle, b ? Ani.EndHide : Ani.EndShow);
    }

    m_show = b;
    m_stable = false;
    // Starting the clock here makes the first tick measure only the time since this call.
    m_time_last = Time.realtimeSinceStartup;

    m_delegateAni(midle, b ? Ani.BeginShow : Ani.BeginHide);
    if (b)
    {
      m_delegateUpdate = UpdateShow;
    }
    else
    {
      m_delegateUpdate = UpdateHide;
    }
  }

  /// <summary>
  /// Jumps straight to hidden with no tween, firing BeginHide and EndHide back to back.
  /// </summary>
  public void HideJust()
  {
    m_stable = true;
    m_show = false;
    m_time_cur = 0.0f;
    m_delegateAni(1.0f, Ani.BeginHide);
    m_delegateAni(0.0f, Ani.EndHide);
    m_delegateUpdate = UpdateStable;
  }

  /// <summary>
  /// Jumps straight to shown: progress is set to Max, and BeginShow and EndShow fire in one call.
  /// </summary>
  public void ShowJust()
  {
    m_stable = true;
    m_show = true;
    m_time_cur = m_time_max;
    m_delegateAni(0.0f, Ani.BeginShow);
    m_delegateAni(1.0f, Ani.EndShow);
    m_delegateUpdate = UpdateStable;
  }

  /// <summary>
  /// Restarts the show tween from progress 0 even if already shown, bypassing Show's same-state
  /// check.
  /// </summary>
  public void ForcedShow()
  {
    m_stable = true;
    m_show = true;
    m_time_cur = 0;
    m_delegateAni(0.0f, Ani.BeginShow);
    m_delegateUpdate = UpdateShow;
  }

  void UpdateStable()
  {
    // 动画已经静止了
  }

  void UpdateShow()
  {
    float now = Time.realtimeSinceStartup;
    m_time_cur += now - m_time_last;
    m_time_last = now;

    // Uses a strict comparison and clamps the overshoot: with Max 1, m_time_cur 0.9 and a 0.2 s
    // frame, the total 1.1 is clamped to 1 and EndShow is sent with 1; landing exactly on Max
    // sends Moving with 1 and ends on the next tick.
    if (m_time_cur > m_time_max)
    {
      m_time_cur = m_time_max;
      m_stable = true;
      m_delegateUpdate = UpdateStable;
      m_delegateAni(1.0f, Ani.EndShow);
    }
    else
    {
      m_delegateAni(m_time_cur / m_time_max, Ani.Moving);
    }
  }

  void UpdateHide()
  {
    float now = Time.realtimeSinceStartup;
    m_time_cur -= now - m_time_last;
    m_time_last = now;

    // Mirror of UpdateShow: once the time passes below zero it clamps to 0, goes stable and sends
    // EndHide with 0.
    if (m_time_cur < 0.0f)
    {
      m_time_cur = 0.0f;
      m_stable = true;
      m_delegateUpdate = UpdateStable;
      m_delegateAni(0.0f, Ani.EndHide);
    }
    else
    {
      m_delegateAni(m_time_cur / m_time_max, Ani.Moving);
    }
  }
}

public class LoopAnimation
{
  public delegate void DelegateAni(float v);
  public delegate void DelegateLoopAfter();
  public delegate void DelegateUpdate();
  DelegateUpdate m_delegateUpdate;
  DelegateAni m_delegateAni;
  DelegateLoopAfter m_delegateLoopAfter;

  bool m_play;
  float m_time_cur;
  float m_time_max;
  float m_time_last;
  float m_time_delay;

  public LoopAnimation(float max)
  {
    m_play = false;
    m_time_cur = 0.0f;
    m_time_max = max;
    m_delegateAni = delegate(float a) { };
    m_delegateLoopAfter = delegate() { };
    m_delegateUpdate = UpdateInc;
  }

  public LoopAnimation(float max,DelegateAni func)
  {
    m_play = false;
    m_time_cur = 0.0f;
    m_time_delay = 0.0f;
    m_time_max = max;
    m_delegateAni = func;
    m_delegateLoopAfter = delegate { };
    m_delegateUpdate = UpdateInc;
  }

  public static LoopAnimation Empty
  {
    get { return new LoopAnimation(1.0f); }
  }

  /// <summary>
  /// Ticks are skipped until Play is called; Play resumes from the current progress but always in
  /// the rising direction.
  /// </summary>
  public void Update()
  {
    if (m_play)
      m_delegateUpdate();
  }

  public void Play()
  {
    m_play = true;
    m_time_last = Time.realtimeSinceStartup;
    m_delegateUpdate = UpdateInc;
  }

  public void Stop()
  {
    m_play = false;
    m_delegateUpdate = UpdateStop;
  }

  public void Reset()
  {
    m_time_cur = 0.0f;
  }

  public void SetAni(DelegateAni func)
  {
    m_delegateAni = func;
  }

  public void SetAni(DelegateAni func1,DelegateLoopAfter func2) 
  {
    m_delegateAni = func1;
    m_delegateLoopAfter = func2;
  }

  public void SetDelay(float fDelay)
  {
    m_time_delay = fDelay;
  }

  void UpdateStop()
  {
    // 不播放
  }

  void UpdateInc()
  {
    float now = Time.realtimeSinceStartup;
    m_time_cur += now - m_time_last;
    m_time_last = now;

    if (m_time_cur >= m_time_max)
    {
      m_time_cur = m_time_max;
      m_delegateUpdate = UpdateDec;
    }
    m_delegateAni(m_time_cur / m_time_max);
  }

  void UpdateDec()
  {
    float now = Time.realtimeSinceStartup;
    m_time_cur -= now - m_time_last;
    m_time_last = now;

    if (m_time_cur <= 0.0f)
    {
      m_time_cur = 0.0f;
      m_delegateUpdate = UpdateDelay;
    }
    m_delegateAni(m_time_cur / m_time_max);
  }

  /// <summary>
  /// The delay is counted in m_time_cur from 0 without calling the value callback, so Value
  /// meanwhile reads elapsed delay over Max; afterwards progress restarts at 0 and the loop-after
  /// callback runs.
  /// </summary>
  void UpdateDelay()
  {
    float now = Time.realtimeSinceStartup;
    m_time_cur += now - m_time_last;
    m_time_last = now;

    if (m_time_cur >= m_time_delay)
    {
      m_time_cur = 0.0f;
      m_delegateUpdate = UpdateInc;
      m_delegateLoopAfter();
    }
  }
  public float Value { get { return m_time_cur / m_time_max; } }
  public float Max { get{ return m_time_max;} set{ m_time_max = value;} }
  public bool IsPlay { get { return m_play; } }
}

public class RepeatAnimation
{
  public delegate void DelegateAni(float v);
  public delegate void DelegateResetAfter();
  public delegate void DelegateUpdate();

  DelegateResetAfter m_delegateResetAfter;
  DelegateUpdate m_delegateUpdate;
  DelegateAni m_delegateAni;

  bool m_play;
  float m_time_cur;
  float m_time_max;
  float m_time_last;
  float m_time_delay;
      

  public RepeatAnimation(float max)
  {
    m_time_cur = 0.0f;
    m_time_max = max;
    m_time_delay = 0.0f;
    m_delegateAni = delegate(float a) { };
    m_delegateResetAfter = delegate() { };
    m_delegateUpdate = UpdateInc;
  }

  public RepeatAnimation(float max,DelegateAni func)
  {
    m_play = false;
    m_time_cur = 0.0f;
    m_time_max = max;
    m_time_delay = 0.0f;
    m_delegateAni = func;
    m_delegateUpdate = UpdateInc;
    m_delegateResetAfter = delegate { };
  }

  public static RepeatAnimation Empty
  {
    get { return new RepeatAnimation(1.0f); }
  }

  public void Update()
  {
    if (m_play)
      m_delegateUpdate();
  }

  public void Play()
  {
    m_play = true;
    m_time_last = Time.realtimeSinceStartup;
    m_delegateUpdate = UpdateInc;
  }

  public void Stop()
  {
    m_play = false;
    m_delegateUpdate = UpdateStop;
  }

  /// <summary>
  /// Also restarts the clock, so the next tick's delta is measured from this call.
  /// </summary>
  public void Reset()
  {
    m_time_last = Time.realtimeSinceStartup; 
    m_time_cur = 0.0f; 
  }

  public void SetDelay(float fDelay)
  {
    m_time_delay = fDelay;
  }

  public void SetAni(DelegateAni func)
  {
    m_delegateAni = func;
  }

  public void SetAni(DelegateAni func1,DelegateResetAfter func2) 
  {
    m_delegateAni = func1;
    m_delegateResetAfter = func2;
  }
  void UpdateStop()
  {
    // 不播放
  }

  void UpdateInc()
  {
    float now = Time.realtimeSinceStartup;
    m_time_cur += now - m_time_last;
    m_time_last = now;

    // On reaching Max, progress wraps to 0 and any overshoot is dropped, so this tick reports 0;
    // with no delay the reset callback fires at once, otherwise UpdateDelay waits first.
    if (m_time_cur >= m_time_max)
    {
      m_time_cur = 0.0f;
      if (m_time_delay > 0.0f)
      {
        m_delegateUpdate = UpdateDelay;
      }
      else
      {
        m_delegateResetAfter();
      }
    }
    m_delegateAni(m_time_cur / m_time_max);
  }

  void UpdateDelay()
  {
    float now = Time.realtimeSinceStartup;
    m_time_cur += now - m_time_last;
    m_time_last = now;
    
    if (m_time_cur >= m_time_delay)
    {
      m_time_cur = 0.0f;
      m_delegateUpdate = UpdateInc;
      m_delegateResetAfter();
    }
  }
}
