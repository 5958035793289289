/*
 * Wraps a popup prefab loaded from Resources. Instantiate loads and clones it. Show pushes it on
 * PopupCameraManager, then one frame later activates it, sets its render camera, fades in the
 * black backdrop and brings in the panel. Hide is reached from the close button or OnEscape; one
 * frame later it pops the popup, dismisses the panel, starts the backdrop fade-out, calls
 * m_delegateClose and destroys the object. Update advances the backdrop fade every frame through
 * m_aniBlack.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Guild battle league search popup. The prefab holds a GuildBattleLeagueSearchPanel that does the
/// searching; this camera only brings the panel in and out and reports the close.
/// </summary>
public class PopupLeagueSearchCamera : MonoBehaviour, IPopupCamera
{
	public Camera m_camera;
	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;

	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	public delegate void DelegateClose();
	public DelegateClose m_delegateClose = null;

	public Camera GetCamera()
	{
		if (m_camera == null)
			m_camera = GetComponent<Camera>();
		return m_camera;
	}

	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape. PopupLeagueSearchCamera");
		Hide();
	}

	void Awake()
	{
		UnityUtil.SetButtonScript(this);
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// The backdrop alpha is half the animation value, so a value of 1 gives alpha 0.5 and what
		// is behind stays partly visible.
		m_imgBlack.Color = new Color(1, 1, 1, v * 0.5f);
		if (TimeAnimation.Ani.BeginShow == ani)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			// The backdrop is turned on only at the start of showing and off at the end of hiding,
			// so it is inactive while fully hidden.
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (TimeAnimation.Ani.EndHide == ani)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	public void Show()
	{
		PopupCameraManager.Push(this, GetType().ToString());
		StartCoroutine(ShowAfter());
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}

	IEnumerator ShowAfter()
	{
		yield return null;

		gameObject.SetActive(true);
		UnityUtil.SetRenderCamera(this);
		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	IEnumerator HideAfter()
	{
		yield return null;

		// Popping comes first, so the popup is off the stack before the close delegate runs.
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);

		if (m_delegateClose != null)
			m_delegateClose();

		// The object is destroyed in the same step that starts the fade-out and dismiss, right
		// after the delegate has run.
		Destroy(gameObject);
	}

	public static PopupLeagueSearchCamera Instantiate()
	{
		Object res = Resources.Load("UI/PopupPanel/PopupLeagueSearchCamera");
		if (null == res)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupLeagueSearchCamera) fail");
			return null;
		}

		// A null return means either the resource is missing or the clone lacks this component; in
		// the second case the clone is destroyed before returning.
		GameObject obj = Object.Instantiate(res) as GameObject;
		PopupLeagueSearchCamera ret = obj.GetComponent<PopupLeagueSearchCamera>();
		if (null == ret)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupLeagueSearchCamera) -> GetComponent<PopupLeagueSearchCamera>() fail");
			Destroy(obj);
			return null;
		}
		return ret;
	}
}
