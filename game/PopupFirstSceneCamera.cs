/*
 * Shows a modal notice popup with a title, contents and one close button, opened through ShowSTXT
 * or ShowDTXT. Show loads the prefab, fills in localized texts, widens the button to fit its label
 * and stores the callback. Start then registers the popup with PopupCameraManager, locks input,
 * fades in the backdrop and texts, and unlocks input. Closing runs HideAfter once: it pops the
 * popup, fades it out, calls m_delegateClose with true for the close button or false for cancel or
 * escape, and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupFirstSceneCamera : MonoBehaviour, IPopupCamera
{
    private static PopupFirstSceneCamera sInstance;
    public static PopupFirstSceneCamera Instance
    {
        get { return sInstance; }
    }

    public SpriteRoot m_imgBlack;
    public UIPanel m_panel;
    public SpriteText m_stxtTitle;
    public TextMesh m_dtxtContents;
    public SpriteText m_stxtContents;
    public UIButton m_btnX;
    public UIButton m_btnClose;
    public SpriteRoot m_imgClose;
    public SpriteText m_stxtClose;

    public bool m_bShowBlack = true;
    
    public PopupDelegateReturnBool m_delegateClose = (bool receive) => { };

    TimeAnimation m_aniBlack = TimeAnimation.Empty;

    bool m_bHiding = false;

    /// <summary>
    /// Sets the backdrop alpha to half the animation value, so it is at most 0.5. The backdrop is
    /// resized and enabled when showing begins and disabled when hiding ends.
    /// </summary>
    void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

        if (ani == TimeAnimation.Ani.BeginShow)
        {
            UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
            m_imgBlack.gameObject.SetActive(true);
        }
        else if (ani == TimeAnimation.Ani.EndHide)
        {
            m_imgBlack.gameObject.SetActive(false);
        }
    }

    public Camera GetCamera()
    {
        return GetComponent<Camera>();
    }

    /// <summary>
    /// Escape counts as a cancel, so the callback receives false.
    /// </summary>
    public void OnEscape()
    {
        OnCancel();
    }

    void OnDestroy()
    {
        sInstance = null;
    }

    /// <summary>
    /// Awake runs during Instantiate, before Show fills in the texts, so clearing them here does
    /// not erase Show's values.
    /// </summary>
    void Awake()
    {
        sInstance = this;

        m_stxtTitle.Text = string.Empty;
        m_dtxtContents.text = string.Empty;
        m_stxtContents.Text = string.Empty;
        m_stxtClose.Text = string.Empty;

        m_btnClose.Transitions = UnityUtil.DefaultButtonAnimation();
    }

    /// <summary>
    /// Input stays locked from registration until the fade-in ends. The close button stays hidden
    /// until one frame has passed.
    /// </summary>
    IEnumerator Start()
    {
        UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());

        UnityUtil.SetButtonScript(this);

        m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);
        m_aniBlack.HideJust();

        UIManager.SafeLockInput();
        PopupCameraManager.Push(this, GetType().ToString());

        m_btnClose.gameObject.SetActive(false);

        yield return null;


        if (m_bShowBlack)
        {
            m_aniBlack.Show(true);
        }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        m_panel.BringIn();

        m_btnClose.gameObject.SetActive(true);

        // The text fade-in lasts as long as the backdrop animation.
        TimeHolder timer = new TimeHolder(m_aniBlack.Max);
        do
        {
            timer.Update();

            Color color = m_dtxtContents.color;
            color.a = timer.Ratio;
            m_dtxtContents.color = color;
            m_btnClose.Color = color;
            m_imgClose.Color = color;
            m_stxtClose.Color = color;

            color = m_stxtTitle.Color;
            color.a = timer.Ratio;
            m_stxtTitle.Color = color;

            yield return null;
        } while (timer.IsLive);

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

    /// <summary>
    /// m_bHiding makes repeated close or cancel requests do nothing after the first.
    /// </summary>
    IEnumerator HideAfter(bool yes)
    {
        if (m_bHiding)
        {
            yield break;
        }
        m_bHiding = true;

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        PopupCameraManager.Pop(this);

        yield return null;

        m_panel.Dismiss();

        if (m_bShowBlack)
        {
            m_aniBlack.Show(false);
        }

        // Texts fade out over 0.3 seconds. The callback runs only after the fade, just before the
        // object is destroyed.
        TimeHolder timer = new TimeHolder(0.3f);
        do
        {
            timer.Update();
            Color color = m_dtxtContents.color;
            color.a = 1f - timer.Ratio;
            m_dtxtContents.color = color;
			m_stxtClose.Color = color;

            color = m_stxtTitle.color;
            color.a = 1f - timer.Ratio;
            m_stxtTitle.color = color;

            yield return null;
        } while (timer.IsLive);

        m_delegateClose.Invoke(yes);

        Destroy(gameObject);
    }

	public void HideXBtn()
	{
		UnityUtil.SetLayerRecursively( m_btnX, UnityLayer.Hide );
	}


	/// <summary>
	/// Uses the SpriteText contents field with a width limit; ShowDTXT uses the TextMesh instead.
	/// </summary>
	public static void ShowSTXT(string title, string contents, string btn, PopupDelegateReturnBool func)
    {
        PopupFirstSceneCamera.Show(title, contents, btn, func, true);
    }

    public static void ShowDTXT(string title, string contents, string btn, PopupDelegateReturnBool func)
    {
        PopupFirstSceneCamera.Show(title, contents, btn, func, false);
    }

    /// <summary>
    /// If the prefab or its component is missing, func(false) is called at once and no popup
    /// appears.
    /// </summary>
    static void Show(string title, string contents, string btn, PopupDelegateReturnBool func, bool use_stxt_contents)
    {
        UnityEngine.Object resource = Resources.Load("UI/PopupPanel/PopupFirstSceneCamera");
        if (null == resource)
        {
            if (D.L) { Debug.LogError("Resources.Load(PopupFirstSceneCamera) fail"); }
            func(false);
            return;
        }

        GameObject gameObject = Instantiate(resource) as GameObject;

        PopupFirstSceneCamera component = gameObject.GetComponent<PopupFirstSceneCamera>();
        if (null == component)
        {
            if (D.L) { Debug.LogError("Resources.Load(PopupFirstSceneCamera) -> GetComponent<PopupFirstSceneCamera>() fail"); }
            Destroy(gameObject);
            func(false);
            return;
        }
		
        // A null or empty label falls back to the localized OK text.
        if (null == btn || btn == string.Empty)
        {
            component.m_stxtClose.Text = Localization.Get("#ButtonOK");
        }
        else
        {
            component.m_stxtClose.Text = Localization.Get(btn);
        }

        // width adjust
        try
        {
            float size_text = component.m_stxtClose.TotalWidth;
            float size_button = component.m_btnClose.width;
            // The button only ever grows: a 60-unit label needs 75, so a 70-wide button and its
            // image both become 75 wide and keep the button's height.
            float size_adjust = size_text + 15f;

            if (size_adjust > size_button)
            {
                component.m_btnClose.SetSize(size_adjust, component.m_btnClose.height);
                component.m_imgClose.SetSize(size_adjust, component.m_btnClose.height);
            }
        }
        catch (Exception e)
        {
            if (D.L) { Debug.LogError("PopupFirstSceneCamera, button size change exception, " + e.Message); }
        }

        component.m_stxtTitle.Text = Localization.Get(title);

        if (use_stxt_contents)
        {
            component.m_stxtContents.maxWidth = 77.1f;
            component.m_stxtContents.text = Localization.Get(contents);
        }
        else
        {
            component.m_dtxtContents.text = Localization.Get(contents);
        }

        // The callback is assigned last; the failure paths above never reach this line.
        component.m_delegateClose = func;
    }
}
