// Stand-in for EZ GUI (panels and animation): EZAnimation (easing), EZAnimator (runs tweens on the frame
// loop's Time.deltaTime), EZTransition, EZTransitionList, AnimParams, UIPanelBase, UIPanel, UIPanelManager,
// PCEventArgs/PCEventType (the panel's popup events), EZScreenPlacement.
// A panel's BringIn shows it and plays its bring-in transition, Dismiss plays the dismiss transition and
// then hides it; with a zero duration (the default) both finish at once. The panel reports each step to
// PopupComponentEvent, and IsShown/IsTransitioning give its state.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A punch-scale animation; the scripts only hold one.</summary>
public class PunchScale
{
}

public class EZAnimation
{
	/// <summary>
	/// Only two kinds here, and only they can play. EZ GUI's enum also has fades, rotation and
	/// other kinds, which this stub cannot name.
	/// </summary>
	public enum ANIM_TYPE
	{
		Scale,
		Translate     // a panel's default bring-in/dismiss slide
	}

	public enum ANIM_MODE
	{
		To,
		By
	}

	public enum EASING_TYPE
	{
		Linear, Default = Linear,
		QuadraticIn,
		QuadraticOut,
		QuadraticInOut,
		CubicIn,
		CubicOut,
		CubicInOut,
		CubicOutIn,
		QuarticIn,
		QuarticOut,
		QuarticInOut,
		QuinticIn,
		QuinticOut,
		SinusIn,
		SinusOut,
		SinusInOut,
		ExponentialIn,
		ExponentialOut,
		CircularOut,
		CircularInOut,
		ElasticIn,
		ElasticOut,
		BackIn,
		BackOut,
		BackInOut,
		BounceOut,
		BounceInOut,
		Spring,
		Punch,
		dampstep1
	}

	public delegate float Interpolator(float time, float start, float delta, float duration);
	public delegate double InterpolatorD(double time, double start, double delta, double duration);

	// The curves on a 0..1 ratio.
	static float Ease(EASING_TYPE type, float r)
	{
		const float PI = Mathf.PI;
		switch (type)
		{
			case EASING_TYPE.QuadraticIn: return r * r;
			case EASING_TYPE.QuadraticOut: return -r * (r - 2f);
			case EASING_TYPE.QuadraticInOut: return r < 0.5f ? 2f * r * r : -2f * r * r + 4f * r - 1f;
			case EASING_TYPE.CubicIn: return r * r * r;
			case EASING_TYPE.CubicOut: return 1f + Mathf.Pow(r - 1f, 3f);
			case EASING_TYPE.CubicInOut: return r < 0.5f ? 4f * r * r * r : 1f + 4f * Mathf.Pow(r - 1f, 3f);
			case EASING_TYPE.CubicOutIn: return r < 0.5f ? 0.5f * (1f + Mathf.Pow(2f * r - 1f, 3f)) : 0.5f + 0.5f * Mathf.Pow(2f * r - 1f, 3f);
			case EASING_TYPE.QuarticIn: return Mathf.Pow(r, 4f);
			case EASING_TYPE.QuarticOut: return 1f - Mathf.Pow(1f - r, 4f);
			case EASING_TYPE.QuarticInOut: return r < 0.5f ? 8f * Mathf.Pow(r, 4f) : 1f - 8f * Mathf.Pow(1f - r, 4f);
			case EASING_TYPE.QuinticIn: return Mathf.Pow(r, 5f);
			case EASING_TYPE.QuinticOut: return 1f - Mathf.Pow(1f - r, 5f);
			case EASING_TYPE.SinusIn: return 1f - Mathf.Cos(r * PI / 2f);
			case EASING_TYPE.SinusOut: return Mathf.Sin(r * PI / 2f);
			case EASING_TYPE.SinusInOut: return 0.5f - 0.5f * Mathf.Cos(r * PI);
			case EASING_TYPE.ExponentialIn: return r <= 0f ? 0f : Mathf.Pow(2f, 10f * (r - 1f));
			case EASING_TYPE.ExponentialOut: return r >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * r);
			case EASING_TYPE.CircularOut: return Mathf.Sqrt(1f - (r - 1f) * (r - 1f));
			case EASING_TYPE.CircularInOut: return r < 0.5f ? 0.5f * (1f - Mathf.Sqrt(1f - 4f * r * r)) : 0.5f * (1f + Mathf.Sqrt(1f - 4f * (1f - r) * (1f - r)));
			case EASING_TYPE.ElasticIn: return 1f - Ease(EASING_TYPE.ElasticOut, 1f - r);
			case EASING_TYPE.ElasticOut: return r <= 0f || r >= 1f ? r : Mathf.Pow(2f, -10f * r) * Mathf.Sin((r - 0.075f) * 2f * PI / 0.3f) + 1f;
			case EASING_TYPE.BackIn: return r * r * (2.70158f * r - 1.70158f);
			case EASING_TYPE.BackOut: return 1f - Ease(EASING_TYPE.BackIn, 1f - r);
			case EASING_TYPE.BackInOut: return r < 0.5f ? 0.5f * Ease(EASING_TYPE.BackIn, 2f * r) : 0.5f + 0.5f * Ease(EASING_TYPE.BackOut, 2f * r - 1f);
			case EASING_TYPE.BounceOut:
				if (r < 1f / 2.75f) return 7.5625f * r * r;
				if (r < 2f / 2.75f) { r -= 1.5f / 2.75f; return 7.5625f * r * r + 0.75f; }
				if (r < 2.5f / 2.75f) { r -= 2.25f / 2.75f; return 7.5625f * r * r + 0.9375f; }
				r -= 2.625f / 2.75f; return 7.5625f * r * r + 0.984375f;
			case EASING_TYPE.BounceInOut: return r < 0.5f ? 0.5f * (1f - Ease(EASING_TYPE.BounceOut, 1f - 2f * r)) : 0.5f + 0.5f * Ease(EASING_TYPE.BounceOut, 2f * r - 1f);
			case EASING_TYPE.Spring: return (Mathf.Sin(r * PI * (0.2f + 2.5f * r * r * r)) * Mathf.Pow(1f - r, 2.2f) + r) * (1f + 1.2f * (1f - r));
			case EASING_TYPE.Punch: return punch(1f, r);
			case EASING_TYPE.dampstep1: return r * r * (3f - 2f * r);
			default: return r;
		}
	}

	static float Ratio(double time, double duration) { return duration <= 0 ? 1f : (float)(time / duration); }

	public static Interpolator GetInterpolator(EASING_TYPE type)
	{
		return (t, b, c, d) => b + c * Ease(type, Ratio(t, d));
	}

	public static InterpolatorD GetInterpolatorD(EASING_TYPE type)
	{
		return (t, b, c, d) => b + c * Ease(type, Ratio(t, d));
	}

	public static float backOut(float t, float b, float c, float d) { return b + c * Ease(EASING_TYPE.BackOut, Ratio(t, d)); }
	public static float bounceIn(float t, float b, float c, float d) { return b + c * (1f - Ease(EASING_TYPE.BounceOut, 1f - Ratio(t, d))); }
	public static float circularIn(float t, float b, float c, float d) { float r = Ratio(t, d); return b + c * (1f - Mathf.Sqrt(1f - r * r)); }
	public static float cubicIn(float t, float b, float c, float d) { return b + c * Ease(EASING_TYPE.CubicIn, Ratio(t, d)); }
	public static float exponentialOut(float t, float b, float c, float d) { return b + c * Ease(EASING_TYPE.ExponentialOut, Ratio(t, d)); }
	public static float quadraticOut(float t, float b, float c, float d) { return b + c * Ease(EASING_TYPE.QuadraticOut, Ratio(t, d)); }
	public static float quarticOut(float t, float b, float c, float d) { return b + c * Ease(EASING_TYPE.QuarticOut, Ratio(t, d)); }
	public static float sinusIn(float t, float b, float c, float d) { return b + c * Ease(EASING_TYPE.SinusIn, Ratio(t, d)); }
	public static float sinusOut(float t, float b, float c, float d) { return b + c * Ease(EASING_TYPE.SinusOut, Ratio(t, d)); }

	// A decaying shake of the given amplitude: zero at the start and at the end (value 0..1).
	public static float punch(float amplitude, float value)
	{
		if (value <= 0f || value >= 1f) return 0f;
		return amplitude * Mathf.Sin(value * 4f * Mathf.PI) * (1f - value);
	}
}

// A running tween: step(ratio 0..1) each frame, then done() once.
class EZTween
{
	internal GameObject target;
	internal float duration;
	internal float elapsed;
	internal Action<float> step;
	internal Action done;

	internal bool Done { get; private set; }

	internal void Advance(float dt)
	{
		if (Done) return;
		elapsed += dt;
		float r = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		if (step != null) step(r);
		if (r >= 1f) Finish();
	}

	internal void Finish()
	{
		if (Done) return;
		Done = true;
		if (done != null) done();
	}

	internal void Cancel() { Done = true; }
}

public class EZAnimator : MonoBehaviour
{
	static EZAnimator s_instance;
	readonly List<EZTween> m_tweens = new List<EZTween>();

	public static bool Exists() { return s_instance != null; }

	public static EZAnimator instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("EZAnimator");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<EZAnimator>();
			}
			return s_instance;
		}
	}

	// Starts a tween on target; a zero duration runs it to its end at once.
	internal EZTween Run(GameObject target, float duration, Action<float> step, Action done)
	{
		EZTween t = new EZTween { target = target, duration = duration, step = step, done = done };
		if (duration <= 0f) t.Advance(0f);
		else m_tweens.Add(t);
		return t;
	}

	void Update()
	{
		foreach (EZTween t in m_tweens.ToArray())
		{
			if (t.target == null) t.Cancel();
			else t.Advance(Time.deltaTime);
		}
		m_tweens.RemoveAll(t => t.Done);
	}

	// Ends the target's tweens at their end values, with their completion calls.
	public void Stop(GameObject target)
	{
		foreach (EZTween t in m_tweens.ToArray())
		{
			if (t.target != target || t.Done) continue;
			if (t.step != null) t.step(1f);
			t.Finish();
		}
		m_tweens.RemoveAll(t => t.Done);
	}

	// Drops the target's tweens where they are, without completion calls.
	public void Cancel(GameObject target)
	{
		foreach (EZTween t in m_tweens) if (t.target == target) t.Cancel();
		m_tweens.RemoveAll(t => t.Done);
	}
}

// One animation's settings. To: to vec. By: from vec to vec2 (the program places its sliding panels so).
// An animation whose vectors were never set leaves its object where it is.
public class AnimParams
{
	public EZAnimation.EASING_TYPE easing = EZAnimation.EASING_TYPE.Linear;
	public EZAnimation.ANIM_MODE mode = EZAnimation.ANIM_MODE.To;
	public float duration;
	Vector3 m_vec, m_vec2;
	internal bool m_set;
	internal EZTransition m_owner;

	public AnimParams(EZTransition owner) { m_owner = owner; }

	public Vector3 vec { get { return m_vec; } set { m_vec = value; m_set = true; } }
	public Vector3 vec2 { get { return m_vec2; } set { m_vec2 = value; m_set = true; } }

	internal AnimParams Copy(EZTransition owner)
	{
		AnimParams p = new AnimParams(owner);
		p.easing = easing; p.mode = mode; p.duration = duration; p.m_vec = m_vec; p.m_vec2 = m_vec2; p.m_set = m_set;
		return p;
	}
}

// A set of animations (animationTypes[i] with animParams[i]) played on an object; the end delegates run
// when they have all finished.
public class EZTransition
{
	public delegate void OnTransitionEndDelegate(EZTransition transition);

	public string name;
	public EZAnimation.ANIM_TYPE[] animationTypes = new EZAnimation.ANIM_TYPE[0];
	public AnimParams[] animParams = new AnimParams[0];
	OnTransitionEndDelegate m_end;
	OnTransitionEndDelegate m_once;
	int m_running;

	public EZTransition(string name) { this.name = name; }

	public void AddTransitionEndDelegate(OnTransitionEndDelegate del) { m_end += del; }

	internal void Start(GameObject go) { Start(go, null); }

	// 'once' runs at this play's end only.
	internal void Start(GameObject go, OnTransitionEndDelegate once)
	{
		m_once = once;
		int n = Mathf.Min(animationTypes.Length, animParams.Length);
		m_running = n;
		if (n == 0) { Ended(); return; }
		for (int i = 0; i < n; i++)
		{
			AnimParams p = animParams[i];
			EZAnimation.Interpolator f = EZAnimation.GetInterpolator(p.easing);
			Transform tm = go.transform;
			Action<float> step = null;
			bool by = p.mode == EZAnimation.ANIM_MODE.By;
			if (!p.m_set) { }
			else if (animationTypes[i] == EZAnimation.ANIM_TYPE.Scale)
			{
				Vector3 from = by ? p.vec : tm.localScale, to = by ? p.vec2 : p.vec;
				step = r => tm.localScale = Lerp(f, r, from, to);
			}
			else if (animationTypes[i] == EZAnimation.ANIM_TYPE.Translate)
			{
				Vector3 from = by ? p.vec : tm.localPosition, to = by ? p.vec2 : p.vec;
				step = r => tm.localPosition = Lerp(f, r, from, to);
			}
			EZAnimator.instance.Run(go, p.duration, step, () => { if (--m_running == 0) Ended(); });
		}
	}

	static Vector3 Lerp(EZAnimation.Interpolator f, float r, Vector3 from, Vector3 to)
	{
		return new Vector3(f(r, from.x, to.x - from.x, 1f), f(r, from.y, to.y - from.y, 1f), f(r, from.z, to.z - from.z, 1f));
	}

	void Ended()
	{
		OnTransitionEndDelegate once = m_once;
		m_once = null;
		if (m_end != null) m_end(this);
		if (once != null) once(this);
	}
}

public class EZTransitionList
{
	public EZTransition[] list;

	public EZTransitionList(EZTransition[] list) { this.list = list; }

	internal EZTransition Find(string name)
	{
		foreach (EZTransition t in list) if (t != null && t.name == name) return t;
		return null;
	}

	// Gives every other transition of the list the animations of list[src].
	public void CloneAll(int src)
	{
		EZTransition s = list[src];
		for (int i = 0; i < list.Length; i++)
		{
			if (i == src) continue;
			EZTransition t = list[i];
			t.animationTypes = (EZAnimation.ANIM_TYPE[])s.animationTypes.Clone();
			t.animParams = new AnimParams[s.animParams.Length];
			for (int j = 0; j < s.animParams.Length; j++) t.animParams[j] = s.animParams[j].Copy(t);
		}
	}
}

public enum PCEventType
{
	BeforeBringIn,
	BringIn,
	AfterBringIn,
	BeforeDismiss,
	AfterDismiss,
	PopupDestroy
}

public class PCEventArgs : EventArgs
{
	public PCEventType Type { get; private set; }
	public PCEventArgs(PCEventType type) { Type = type; }
}

public class UIPanelManager : MonoBehaviour
{
	/// <summary>
	/// Only BringInForward exists here. EZ GUI's enum also has BringInBack, DismissForward and
	/// DismissBack.
	/// </summary>
	public enum SHOW_MODE
	{
		BringInForward
	}
}

public class UIPanelBase : MonoBehaviour, IUIContainer
{
	readonly List<GameObject> m_children = new List<GameObject>();
	bool m_transitioning;

	public void BringIn() { Show(true); }
	public void Dismiss() { Show(false); }

	public bool IsShown { get { return gameObject.activeSelf && !m_dismissing; } }
	// Brought in and not dismissed since: what a person sees of a panel that slides in (a popup's).
	public bool BroughtIn { get; private set; }
	public bool IsTransitioning { get { return m_transitioning; } }
	bool m_dismissing;

	protected virtual EZTransition TransitionFor(bool bringIn) { return null; }
	protected virtual void Raise(PCEventType type) { }

	void Show(bool bringIn)
	{
		Raise(bringIn ? PCEventType.BeforeBringIn : PCEventType.BeforeDismiss);
		m_dismissing = !bringIn;
		BroughtIn = bringIn;
		if (bringIn) gameObject.SetActive(true);
		if (bringIn) Raise(PCEventType.BringIn);
		EZTransition t = TransitionFor(bringIn);
		m_transitioning = true;
		EZTransition.OnTransitionEndDelegate end = null;
		end = tr =>
		{
			m_transitioning = false;
			if (!bringIn && m_dismissing) { m_dismissing = false; gameObject.SetActive(false); }
			Raise(bringIn ? PCEventType.AfterBringIn : PCEventType.AfterDismiss);
		};
		if (t == null) { end(null); return; }
		t.Start(gameObject, end);
	}

	public void AddChild(GameObject go) { if (!m_children.Contains(go)) m_children.Add(go); }
	public void RemoveChild(GameObject go) { m_children.Remove(go); }
}

public class UIPanel : UIPanelBase
{
	// Slots: bring in forward, bring in back, dismiss forward, dismiss back; BringIn plays 0, Dismiss 2.
	public EZTransitionList transitions = new EZTransitionList(new EZTransition[] {
		DefaultSlide("Bring In Forward"), DefaultSlide("Bring In Back"), DefaultSlide("Dismiss Forward"), DefaultSlide("Dismiss Back") });
	public event EventHandler<PCEventArgs> PopupComponentEvent;

	readonly List<GameObject> m_subjects = new List<GameObject>();

	static EZTransition DefaultSlide(string name)
	{
		EZTransition t = new EZTransition(name);
		t.animationTypes = new EZAnimation.ANIM_TYPE[] { EZAnimation.ANIM_TYPE.Translate };
		t.animParams = new AnimParams[] { new AnimParams(t) };
		return t;
	}

	public EZTransition GetTransition(UIPanelManager.SHOW_MODE mode)
	{
		// The mode is ignored here, and the first slot is always given back. EZ GUI picks the
		// transition by the mode.
		return transitions.list.Length > 0 ? transitions.list[0] : null;
	}

	protected override EZTransition TransitionFor(bool bringIn)
	{
		int i = bringIn ? 0 : 2;
		return i < transitions.list.Length ? transitions.list[i] : null;
	}

	protected override void Raise(PCEventType type)
	{
		if (PopupComponentEvent != null) PopupComponentEvent(this, new PCEventArgs(type));
	}

	// Other objects that go with the panel (kept for the program; they follow it as its children do).
	public void AddSubject(GameObject go) { if (!m_subjects.Contains(go)) m_subjects.Add(go); }
	public void RemoveSubject(GameObject go) { m_subjects.Remove(go); }

	void OnDestroy() { Raise(PCEventType.PopupDestroy); }
}

// Keeps an object placed relative to the screen through its camera.
public class EZScreenPlacement : MonoBehaviour
{
	public Camera renderCamera;
	public Camera RenderCamera { get { return renderCamera; } set { renderCamera = value; } }
	/// <summary>
	/// Does nothing in this stub, so the object never moves. EZ GUI's UpdateCamera places the
	/// object again for the camera.
	/// </summary>
	public void UpdateCamera() { }
}
