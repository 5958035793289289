/*
 * A two-button confirmation popup that draws with its own camera and destroys itself when closed.
 * A caller gets it from Instantiate, sets the button colors and delegates, then calls Show or
 * ShowHighPriority. After a delay the popup registers with PopupCameraManager, fades in a
 * half-transparent black backdrop over 0.2 s and brings its panel in. The yes buttons only report
 * through m_delegateCommand. Close or Escape runs Hide, which on the next frame unregisters the
 * popup, dismisses the panel, calls m_delegateHide and destroys the whole object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



//--------------------------------------------------------
public class PopupCamera2 : MonoBehaviour, IPopupCamera
{
	public UIPanel m_panel;

	public SpriteText m_textTitle;
	public SpriteText m_textContents;

	public PackedSprite m_imgBtnBlue1;
	public PackedSprite m_imgBtnBlue2;
	public PackedSprite m_imgBtnRed1;
	public PackedSprite m_imgBtnRed2;
	public PackedSprite m_imgBtnGreen1;
	public PackedSprite m_imgBtnGreen2;

	public UIButton m_buttonYes1;
	public UIButton m_buttonYes2;
	public UIButton m_buttonNo;

	public SpriteRoot m_imgBlack;

	public delegate void DelegateCommand(PopupCamera2 popup, bool yes1, bool yes2);
	public delegate void DelegateHide(PopupCamera2 popup);
	
	public enum BTN_COLOR
	{
		Blue,
		Red,
		Green,
	}

	/// <summary>
	/// Set by ShowHighPriority before the delayed show starts and read only when ShowAfter pushes,
	/// so it picks which section of the manager's list the popup joins.
	/// </summary>
	private bool m_bHighPriority = false;

	static private DelegateHide s_delegateHide;
	static private DelegateCommand s_delegateCommand;
	/// <summary>
	/// Both public callbacks start as empty delegates, so the buttons and Hide can invoke them
	/// without a null check when the caller assigns nothing.
	/// </summary>
	public DelegateHide m_delegateHide = delegate (PopupCamera2 p) { };
	public DelegateCommand m_delegateCommand = delegate (PopupCamera2 popup, bool yes1, bool yes2) { };

	/// <summary>
	/// Placeholder until Start builds the real 0.2 s fade; Update ticks whichever animation is
	/// current.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	//--------------------------------------------------------
	// Camera
	public Camera GetCamera()
	{
		return gameObject.GetComponent<Camera>();
	}
	
	/// <summary>
	/// Called by PopupCameraManager.Escape when this popup is the last entry; it behaves like the
	/// close button.
	/// </summary>
	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");

		OnClose();
	}

	//----------------------------------------------------------------------
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// v runs from 0 to 1 during the fade, so the backdrop peaks at half opacity; e.g. v = 0.6
		// gives alpha 0.3.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		if (ani == TimeAnimation.Ani.BeginShow)
		{
			// Sized to 1.1 times the full screen before it becomes visible, so its edges stay
			// covered.
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	//--------------------------------------------------------
	void Awake()
	{
		m_textTitle.Text = string.Empty;

		m_buttonYes1.LocalizedText = "#ButtonOK";
		m_buttonYes1.Transitions = UnityUtil.DefaultButtonAnimation();
		m_buttonYes2.LocalizedText = "#ButtonOK";
		m_buttonYes2.Transitions = UnityUtil.DefaultButtonAnimation();
		m_buttonNo.Transitions = UnityUtil.DefaultButtonAnimation();
	}

	void Start()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);

		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		// Jumps straight to the hidden state so the backdrop starts invisible and inactive before
		// any Show.
		m_aniBlack.HideJust();
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	private void OnYes1()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		// Reports which button was pressed but does not hide the popup; the receiver decides
		// whether to call Hide.
		m_delegateCommand(this, true, false);
	}

	private void OnYes2()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		m_delegateCommand(this, false, true);
	}

	private void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();

		Hide();
	}

	//-------------------------------------------------------
	// public method
	private void SetBtnColor(int btnIdx, BTN_COLOR color)
	{
		PackedSprite blue, red, green;
		// Index 0 picks the first button's sprites; any other index picks the second button's.
		if (btnIdx == 0)
		{
			blue = m_imgBtnBlue1;
			red = m_imgBtnRed1;
			green = m_imgBtnGreen1;
		}
		else
		{
			blue = m_imgBtnBlue2;
			red = m_imgBtnRed2;
			green = m_imgBtnGreen2;
		}

		// Exactly one of the three sprites ends up active, and that is how the button shows its
		// color.
		switch (color)
		{
			case BTN_COLOR.Blue:
				blue.gameObject.SetActive(true);
				red.gameObject.SetActive(false);
				green.gameObject.SetActive(false);
				break;
			case BTN_COLOR.Red:
				blue.gameObject.SetActive(false);
				red.gameObject.SetActive(true);
				green.gameObject.SetActive(false);
				break;
			case BTN_COLOR.Green:
				blue.gameObject.SetActive(false);
				red.gameObject.SetActive(false);
				green.gameObject.SetActive(true);
				break;
		}
	}

	public void SetBtnColor(BTN_COLOR color1, BTN_COLOR color2)
	{
		SetBtnColor(0, color1);
		SetBtnColor(1, color2);
	}

	public void ShowHighPriority()
	{
		m_bHighPriority = true;
		// The flag must be set before the coroutine starts, since ShowAfter reads it only after
		// the 0.1 s wait.
		StartCoroutine(ShowAfter(0.1f));
	}

	public void Show()
	{
		StartCoroutine(ShowAfter(0.1f));
	}

	public void Show(float delay)
	{
		StartCoroutine(ShowAfter(delay));
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}

	//-------------------------------------------------------
	IEnumerator ShowAfter(float delay)
	{
		yield return new WaitForSeconds(delay);

		if (m_bHighPriority)
		{
			PopupCameraManager.PushHighPriority(this, GetType().ToString());
		}
		else
		{
			PopupCameraManager.Push(this, GetType().ToString());
		}

		m_aniBlack.Show(true);

		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	IEnumerator HideAfter()
	{
		// Unregistering and destroying happen on the next frame, not inside the button or Escape
		// handler that called Hide.
		yield return null;

		PopupCameraManager.Pop(this);

		m_panel.Dismiss();

		m_aniBlack.Show(false);

		// m_delegateHide runs before Destroy, while the popup object still exists for the
		// callback.
		m_delegateHide(this);
		Destroy(gameObject);
	}

	//-------------------------------------------------------
	// static
	static public PopupCamera2 Instantiate()
	{
		Object prefab = Resources.Load("UI/PopupPanel/PopupCamera2");
		if (null == prefab)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupCamera2) fail");
			return null;
		}

		// Resolves to UnityEngine.Object.Instantiate with the loaded prefab; the parameterless
		// static Instantiate declared here is a different overload.
		GameObject instance = Instantiate(prefab) as GameObject;

		PopupCamera2 script = instance.GetComponent<PopupCamera2>();
		// A prefab without this component is destroyed and null is returned, the same result as a
		// missing prefab.
		if (null == script)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupCamera2) -> GetComponent<PopupCamera2>() fail");
			Destroy(instance);
			return null;
		}

		return script;
	}
}
