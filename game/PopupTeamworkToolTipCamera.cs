/*
 * Shows a tooltip with the countdown until the teamwork chest tries reset, closed by a touch
 * anywhere or by Escape. Instantiate loads the prefab, keeps the new instance in a static field
 * and returns it; the caller is expected to call Init and then Show. Show registers the popup with
 * PopupCameraManager and starts the timer, and Hide reverses this: it unregisters, stops the
 * camera rendering and destroys the object one frame later.
 */
using System;
using System.Collections;
using UnityEngine;

public class PopupTeamworkToolTipCamera : MonoBehaviour, IPopupCamera
{
	private static PopupTeamworkToolTipCamera m_popup;

	public UIButton m_btn;
    public TimerUI m_timerUI;
    public InGameDivisionTryToolTip m_tryToolTip;

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		if (D.L)
			Debug.Log("OnEscape");

		Hide();
	}

	void Awake()
	{
	}

	void Start()
	{
	}

	public void Init()
	{
		m_btn.scriptWithMethodToInvoke = this;
		// The button finds its handler by this method name string, so renaming OnTouch also means
		// changing this literal.
		m_btn.methodToInvoke = "OnTouch";

        m_tryToolTip.Init();
        Transform trans = m_tryToolTip.transform;
        Vector3 localPos = trans.localPosition;
        // Raises the tooltip by half its total height; a height of 120 puts its local y at 60.
        localPos.y = m_tryToolTip.GetTotalHeight() * 0.5f;
        trans.localPosition = localPos;
	    
        m_timerUI.SetMode(TimerUI.Mode.CoolTime, TimerUI.ShowType.Hour);
	}

	void OnTouch()
	{
		Hide();
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}


	IEnumerator HideAfter()
	{
		PopupCameraManager.Pop(this);

		// Disabling the camera hides the popup at once, while Destroy waits one frame.
		GetCamera().enabled = false;
		yield return null;

		Destroy(gameObject);
	}

	public void Show()
	{
		PopupCameraManager.Push(this, GetType().ToString());

		m_btn.scriptWithMethodToInvoke = this;
		// A full-screen button 1.1 times the screen size with zero alpha catches a touch anywhere,
		// and that touch closes the popup.
		UnityUtil.SetFullSizeMore(m_btn, 1.1f);
		m_btn.Color = new Color(1f, 1f, 1f, 0f);

	    if (GuildInfo.Teamwork.ChestData != null)
	    {
            m_timerUI.SetTime(GuildInfo.Teamwork.ChestData.m_timeTryReset, true);
            // When the countdown ends, the callback clears itself and restarts the timer only if
            // the reset time is still in the future, and the restarted timer then runs without any
            // callback.
            m_timerUI.SetDelegateTimeOver(() =>
            {
				m_timerUI.SetDelegateTimeOver(null);
				if (GuildInfo.Teamwork.ChestData.m_timeTryReset > DateTime.Now)
					m_timerUI.SetTime(GuildInfo.Teamwork.ChestData.m_timeTryReset, true);
	        });
	    }
	}

	public static PopupTeamworkToolTipCamera Instantiate()
	{
		UnityEngine.Object prefab = Resources.Load("UI/PopupPanel/PopupTeamworkToolTipCamera");
		if (null == prefab)
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupTeamworkToolTipCamera) fail");
			return null;
		}

		GameObject go = (GameObject)Instantiate(prefab);
		m_popup = go.GetComponent<PopupTeamworkToolTipCamera>();
		if (null == m_popup)
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupTeamworkToolTipCamera) -> GetComponent<PopupTeamworkToolTipCamera>() fail");

			Destroy(go);
			return null;
		}
		return m_popup;
	}
}
