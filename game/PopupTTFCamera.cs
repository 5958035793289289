/*
 * Shows a modal text popup with a title, a body and one button. The static Show loads it from a
 * resource prefab, fills in localized texts, swaps the close callback if one is given and widens
 * the button to fit its label. StartAfter, started from Start, locks input and pushes the popup on
 * PopupCameraManager. It then fades in the black backdrop and the texts over the backdrop
 * animation's length, and unlocks input afterwards. OnClose, or OnCancel (which OnEscape also
 * reaches), runs HideAfter: it pops the popup, fades the texts out over 0.3 s, calls the callback
 * with true or false and destroys the object.
 */
using System.Collections;
using UnityEngine;

public class PopupTTFCamera : MonoBehaviour, IPopupCamera
{
	public SpriteRoot m_imgBlack = null;
	public UIPanel m_panel = null;
	public TextMesh m_textTitle = null;
	public TextMesh m_textContents = null;
	public UIButton m_btnX = null;
	public UIButton m_btnClose = null;
	public SpriteRoot m_imgBtn = null;
	public TextMesh m_textBtn = null;
	public bool m_bShowBlack = true;
	/// <summary>
	/// The default is an empty delegate, so closing works even if no callback was set. Show
	/// replaces it only when it is given a callback.
	/// </summary>
	public PopupDelegateReturnBool m_delegateClose = (bool a) => {};

	/// <summary>
	/// Replaced in Start and advanced every frame by Update.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;
	
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Backdrop alpha reaches at most half: v = 1 gives 0.5.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		if(ani == TimeAnimation.Ani.BeginShow)
		{
			// The backdrop is stretched to 1.1 times full size when showing begins, and
			// deactivated once hiding ends.
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}
	
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		OnCancel();
	}
	
	void Awake()
	{
		// Awake runs inside Instantiate, before Show writes the texts, so Show's values replace
		// these defaults.
		m_textTitle.text = string.Empty;
		m_textContents.text = string.Empty;
		m_btnClose.Transitions = UnityUtil.DefaultButtonAnimation();
		m_textBtn.text = Localization.Get("#ButtonOK");
		Vector3 v = m_textBtn.transform.localPosition;
		// z = -2 keeps the label in front of the button sprite.
		v.z = -2f;
		m_textBtn.transform.localPosition = v;
	}

	void Start()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);

		m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);
		m_aniBlack.HideJust();

		StartCoroutine(StartAfter());
	}

	IEnumerator StartAfter()
	{
		UIManager.SafeLockInput();
		PopupCameraManager.Push(this, GetType().ToString());
		// The close button stays hidden for the first frame and appears after BringIn.
		m_btnClose.gameObject.SetActive(false);
		yield return null;

		if(m_bShowBlack)
		{
			m_aniBlack.Show(true);
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		m_panel.BringIn();
		m_btnClose.gameObject.SetActive(true);

		// The text fade lasts as long as the backdrop animation's Max.
		TimeHolder timer = new TimeHolder(m_aniBlack.Max);

		do
		{
			timer.Update();
			Color c = m_textContents.color;
			c.a = timer.Ratio;
			m_textContents.color = c;
			m_btnClose.Color = c;
			m_imgBtn.Color = c;
			m_textBtn.color = c;

			c = m_textTitle.color;
			c.a = timer.Ratio;
			m_textTitle.color = c;

			yield return null;
		}
		while(timer.IsLive);
		// Input stays locked until the fade-in loop ends.
		UIManager.SafeUnlockInput();
	}
	
	void Update()
	{
		m_aniBlack.Update();
	}
	
	void OnClose()
	{
		StartCoroutine(HideAfter(true));
	}

	void OnCancel()
	{
		StartCoroutine(HideAfter(false));
	}

	IEnumerator HideAfter(bool yes)
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		PopupCameraManager.Pop(this);
		yield return null;
		m_panel.Dismiss();

		if(m_bShowBlack)
		{
			m_aniBlack.Show(false);
		}

		TimeHolder timer = new TimeHolder(0.3f);
		
		do
		{
			timer.Update();
			Color c = m_textContents.color;
			c.a = 1f - timer.Ratio;
			m_textContents.color = c;
			m_textBtn.color = c;

			c = m_textTitle.color;
			c.a = 1f - timer.Ratio;
			m_textTitle.color = c;
			
			yield return null;
		}
		while(timer.IsLive);
		// The callback runs after the fade-out and before the object is destroyed. It gets true
		// from OnClose and false from OnCancel or escape.
		m_delegateClose(yes);
		Destroy(gameObject);
	}

	public static PopupTTFCamera Show(string title, string contents, PopupDelegateReturnBool func)
	{
		// A null label makes the button read the localized "#ButtonOK".
		return Show(title, contents, null, func);
	}

	public static PopupTTFCamera Show(string title, string contents, string btn, PopupDelegateReturnBool func)
	{
		Object obj = Resources.Load("UI/PopupPanel/PopupTTFCamera");
		
		if(null == obj)
		{
			if(D.L)
			{
				Debug.LogError("Resources.Load(PopupTTFCamera) fail");
			}
			else
			{
			}
			return null;
		}

		GameObject go = Instantiate(obj) as GameObject;
		PopupTTFCamera script = go.GetComponent<PopupTTFCamera>();
		
		if(null == script)
		{
			if(D.L)
			{
				Debug.LogError("Resources.Load(PopupTTFCamera) -> GetComponent<PopupTTFCamera>() fail");
			}
			else
			{
			}
			Destroy(go);
			return null;
		}

		DynamicFontLoader.Link(script.m_textTitle);
		DynamicFontLoader.Link(script.m_textContents);
		DynamicFontLoader.Link(script.m_textBtn);

		script.m_btnX.gameObject.SetActive(false);
		// With a null func, the default empty delegate stays in place.
		if(null != func)
		{
			script.m_delegateClose = func;
		}
		script.m_textTitle.text = Localization.Get(title);
		script.m_textContents.text = Localization.Get(contents);

		if (btn == null || btn == string.Empty)
		{
			script.m_textBtn.text = Localization.Get("#ButtonOK");
		}
		else
		{
			script.m_textBtn.text = Localization.Get(btn);
		}

		// Any exception while measuring, such as a missing Renderer, is logged, and the popup is
		// still returned at its original button size.
		try
		{
			// resize button width
			Bounds textBound = script.m_textBtn.GetComponent<Renderer>().bounds;
			float btnTextWidth = textBound.max.x - textBound.min.x;
			float btnCurrentWidth = script.m_btnClose.width;
			// The button only grows, never shrinks. For example, text 80 wide with a button 70
			// wide resizes both sprites to 95.
			float btnResizeWidth = btnTextWidth + 15f;

			if (btnResizeWidth > btnCurrentWidth)
			{
				script.m_btnClose.SetSize(btnResizeWidth, script.m_btnClose.height);
				script.m_imgBtn.SetSize(btnResizeWidth, script.m_btnClose.height);
			}
		}
		catch(System.Exception e)
		{
			if(D.L)
			{
				Debug.LogError("PopupTTFCamera, button size change exception, " + e.Message);
			}
			else
			{
			}
		}

		return script;
	}
}
