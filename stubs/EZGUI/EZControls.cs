// Stand-in for EZ GUI (the controls): POINTER_INFO, the input and value-changed delegates, IUIObject,
// AutoSpriteControlBase, UIButton, UIListButton, UIStateToggleBtn, UISlider, UIProgressBar, UIScrollBar,
// UITextField, IKeyFocusable.
//
// Nothing is drawn and no touch is read; a host or a test drives the controls instead:
//   button.Press()          a tap on an enabled control while input is not locked (UIManager): the input
//                           delegates get PRESS and TAP, the button's state transitions run, then
//                           scriptWithMethodToInvoke.methodToInvoke is called by name and the value-changed
//                           delegates run. A toggle also moves to its next state. Returns false when refused.
//   Hold(), Release()       a finger kept on the control (PRESS), then lifted (RELEASE).
//   slider.Value = v        keeps the value (0..1) and reports it to the value-changed delegates.
//   field.Text = s          keeps the text and reports it; field.Commit() calls the commit delegate.
// EZGUIHost (EZManagers.cs) lists the shown texts and buttons and presses a button by name.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		MOVE,
		MOVE_OFF,
		RELEASE_OFF,
		DRAG
	}

	public INPUT_EVENT evt;
	public IUIObject targetObj;
	public Vector3 devicePos;
	public Vector3 origPos;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);

public interface IUIObject
{
	GameObject gameObject { get; }
	Transform transform { get; }
}

public class AutoSpriteControlBase : SpriteBase, IUIObject
{
	public SpriteText spriteText;
	public EZTransitionList[] transitions = new EZTransitionList[0];

	bool m_controlEnabled = true;
	EZInputDelegate m_inputDelegate;
	EZValueChangedDelegate m_changeDelegate;
	UIScrollList m_inputArea;
	string m_text = "";

	public virtual bool controlIsEnabled
	{
		get { return m_controlEnabled; }
		set { m_controlEnabled = value; }
	}

	public EZTransitionList[] Transitions { get { return transitions; } set { transitions = value; } }

	// The label lives in the control's SpriteText when it has one.
	public string Text
	{
		get { return spriteText != null ? spriteText.Text : m_text; }
		set { m_text = value ?? ""; if (spriteText != null) spriteText.Text = value; }
	}

	public string LocalizedText
	{
		get { return Text; }
		set { if (spriteText != null) spriteText.LocalizedText = value; else Text = value; }
	}

	public override void Hide(bool bHide)
	{
		base.Hide(bHide);
		if (spriteText != null) spriteText.Hide(bHide);
	}

	public void AddInputDelegate(EZInputDelegate del) { m_inputDelegate += del; }
	public void RemoveInputDelegate(EZInputDelegate del) { m_inputDelegate -= del; }
	public void AddValueChangedDelegate(EZValueChangedDelegate del) { m_changeDelegate += del; }

	// The scroll list whose viewable area the control's touches belong to; CheckAreaState tells if one is set.
	public void SetInputArea(UIScrollList list) { m_inputArea = list; }
	public bool CheckAreaState() { return m_inputArea != null; }

	public void UpdateCameraImmediately() { UpdateCamera(); }

	POINTER_INFO Pointer(POINTER_INFO.INPUT_EVENT evt)
	{
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = evt;
		ptr.targetObj = this;
		ptr.devicePos = transform.position;
		ptr.origPos = ptr.devicePos;
		return ptr;
	}

	protected void ValueChanged()
	{
		if (m_changeDelegate != null) m_changeDelegate(this);
	}

	protected bool CanPress()
	{
		return this != null && controlIsEnabled && gameObject.activeInHierarchy && !m_hidden && !UIManager.InputLocked;
	}

	// Runs the transition into 'to' from 'from' (indexes into Transitions: normal, over, active, disabled).
	protected void RunTransition(int to, string from)
	{
		if (transitions == null || to >= transitions.Length || transitions[to] == null) return;
		EZTransition t = transitions[to].Find("From " + from);
		if (t == null) return;
		if (EZAnimator.Exists()) EZAnimator.instance.Cancel(gameObject);   // a new state ends the last one's animation
		t.Start(gameObject);
	}

	// A tap on the control as the toolkit delivers it: PRESS, then TAP. See the top of this file.
	public bool Press()
	{
		if (!CanPress()) return false;
		// while the tap is handled the finger is on the screen where the control is drawn (for a list's
		// item, by the list's camera)
		UIScrollList list = null;
		for (Transform t = transform; t != null && list == null; t = t.parent) list = t.GetComponent<UIScrollList>();
		Camera cam = list != null && list.renderCamera != null ? list.renderCamera : Camera.main;
		Touch touch = new Touch();
		touch.phase = TouchPhase.Ended;
		if (cam != null) touch.position = cam.WorldToScreenPoint(transform.position);
		EngineLoop.SetTouchesNow(touch);
		OnInput(Pointer(POINTER_INFO.INPUT_EVENT.PRESS));
		OnInput(Pointer(POINTER_INFO.INPUT_EVENT.TAP));
		EngineLoop.SetTouchesNow();
		return true;
	}

	// A finger put on the control and kept there (PRESS), and lifted from it (RELEASE).
	public bool Hold()
	{
		if (!CanPress()) return false;
		OnInput(Pointer(POINTER_INFO.INPUT_EVENT.PRESS));
		return true;
	}

	public bool Release()
	{
		if (!CanPress()) return false;
		OnInput(Pointer(POINTER_INFO.INPUT_EVENT.RELEASE));
		return true;
	}

	// One input event for this control: its input delegates get it, a press or release plays the state
	// transition, and a tap does the control's action.
	public void OnInput(POINTER_INFO ptr)
	{
		if (!CanPress()) return;
		if (m_inputDelegate != null) m_inputDelegate(ref ptr);
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.PRESS: RunTransition(2, "Normal"); break;
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF: RunTransition(0, "Active"); break;
			case POINTER_INFO.INPUT_EVENT.TAP: RunTransition(0, "Active"); OnTapped(); break;
		}
	}

	// The control's own action on a tap (a button calls its method, a toggle changes state, ...).
	protected virtual void OnTapped() { }

	// Calls script.method by name as the toolkit does: a method with no parameter, or one taking the control.
	internal static void InvokeByName(MonoBehaviour script, string method, object control)
	{
		if (script == null || string.IsNullOrEmpty(method)) return;
		for (System.Type t = script.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != method) continue;
				ParameterInfo[] ps = m.GetParameters();
				// as in Unity, an exception in the method is logged and the frame goes on
				try
				{
					if (ps.Length == 0) { m.Invoke(script, null); return; }
					if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(control)) { m.Invoke(script, new object[] { control }); return; }
				}
				catch (TargetInvocationException e)
				{
					Debug.LogError("Exception: " + e.InnerException);
					return;
				}
			}
		}
		Debug.LogError("EZ GUI: " + script.GetType().Name + " has no method '" + method + "' to invoke");
	}
}

public class UIButton : AutoSpriteControlBase
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public MonoBehaviour forceTouchScriptWithMethodToInvoke;
	public string forceTouchEnterMethodToInvoke = "";
	public string forceTouchExitMethodToInvoke = "";
	public MonoBehaviour controlNotCareCamera;
	public MonoBehaviour m_handler;
	public string[] States = { "Normal", "Over", "Active", "Disabled" };

	public override bool controlIsEnabled
	{
		get { return base.controlIsEnabled; }
		set
		{
			if (value == base.controlIsEnabled) return;
			base.controlIsEnabled = value;
			if (value) RunTransition(0, "Disabled"); else RunTransition(3, "Normal");
		}
	}

	protected override void OnTapped()
	{
		InvokeByName(scriptWithMethodToInvoke, methodToInvoke, this);
		ValueChanged();
	}
}

public class UIListButton : UIButton, IUIListObject
{
	public UIScrollList GetScrollList() { return UIScrollList.Owning(this); }
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
	public string[] states = { "On", "Off" };
	int m_state;

	public int StateNum { get { return m_state; } }

	public void SetToggleState(int s)
	{
		if (states.Length > 0) m_state = ((s % states.Length) + states.Length) % states.Length;
	}

	protected override void OnTapped()
	{
		SetToggleState(m_state + 1);
		ValueChanged();
	}
}

// The knob's touch area grows by the given factor.
public class UIScrollKnob : UIButton
{
	Vector2 m_colliderSizeFactor = Vector2.one;
	public void SetColliderSizeFactor(Vector2 f) { m_colliderSizeFactor = f; }
}

public class UISlider : AutoSpriteControlBase
{
	public float defaultValue;
	public Vector2 knobSize = new Vector2(1f, 1f);
	float m_value;
	bool m_valueSet;
	UIScrollKnob m_knob;

	// Until a value is set the slider stands at defaultValue.
	public float Value
	{
		get { return m_valueSet ? m_value : Mathf.Clamp01(defaultValue); }
		set
		{
			float v = Mathf.Clamp01(value);
			bool changed = v != Value;
			m_value = v;
			m_valueSet = true;
			if (changed) ValueChanged();
		}
	}

	public UIScrollKnob GetKnob()
	{
		if (m_knob == null)
		{
			GameObject go = new GameObject(name + " - Knob");
			go.transform.parent = transform;
			m_knob = go.AddComponent<UIScrollKnob>();
			m_knob.SetSize(knobSize.x, knobSize.y);
		}
		return m_knob;
	}
}

public class UIScrollBar : UISlider
{
}

public class UIProgressBar : AutoSpriteControlBase
{
	float m_value;

	public float Value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}

public interface IKeyFocusable
{
	string Content { get; }
	string SetInputText(string inputText, ref int insertion);
}

public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);
public delegate void FocusDelegate(UITextField field);

public class UITextField : AutoSpriteControlBase, IKeyFocusable
{
	public int maxLength;
	public TouchScreenKeyboardType type = TouchScreenKeyboardType.Default;

	EZKeyboardCommitDelegate m_commit;
	FocusDelegate m_focus;
	FocusDelegate m_lostFocus;
	bool m_hasFocus;

	public string text { get { return Text; } }
	public string Content { get { return Text; } }
	// The text as typed, before any trimming.
	public string RoughText { get { return Text; } }

	public new string Text
	{
		get { return base.Text; }
		set { SetInputText(value, ref m_caret); }
	}
	int m_caret;

	public void SetCommitDelegate(EZKeyboardCommitDelegate del) { m_commit = del; }
	public void SetFocusDelegate(FocusDelegate del) { m_focus = del; }
	public void SetLostFocusDelegate(FocusDelegate del) { m_lostFocus = del; }

	// Keeps the text (cut at maxLength when set) and reports a change; the caret goes to its end.
	public string SetInputText(string inputText, ref int insertion)
	{
		string s = inputText ?? "";
		if (maxLength > 0 && s.Length > maxLength) s = s.Substring(0, maxLength);
		bool changed = s != base.Text;
		base.Text = s;
		insertion = s.Length;
		if (changed) ValueChanged();
		return s;
	}

	// A tap gives the field the keyboard focus.
	protected override void OnTapped()
	{
		if (m_hasFocus) return;
		m_hasFocus = true;
		if (m_focus != null) m_focus(this);
	}

	public void LostFocus()
	{
		if (!m_hasFocus) return;
		m_hasFocus = false;
		if (m_lostFocus != null) m_lostFocus(this);
	}

	// The keyboard's done key: the commit delegate gets the field.
	public void Commit()
	{
		if (m_commit != null) m_commit(this);
		LostFocus();
	}
}
