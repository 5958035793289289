/*
 * Shows a popup listing which equipment pieces caused a casting failure. Instantiate loads the
 * prefab and sets m_show, and the caller sets the fail flags before Start runs. Start builds one
 * reason line per flag. When exactly one flag is set, closing the popup jumps to that equipment
 * piece. ShowAfter waits one frame, then pushes the popup onto PopupCameraManager and fades in a
 * black overlay. OnClose runs the close delegate, pops the popup, dismisses the panel and destroys
 * the object after one second.
 */
using UnityEngine;
using System.Collections;

public class PopupCastingFailCamera : MonoBehaviour, IPopupCamera
{
	public SpriteRoot m_imgBlack;
    public UIPanel m_panel;
	public SpriteText m_textCastingFail;
    public SpriteText m_textCastingFailReason;
	public UIButton m_btnClose;

	private bool m_show = false;
	public bool m_rod_fail = false;
	public bool m_reel_fail = false;
	public bool m_line_fail = false;
	public bool m_lure_fail = false;

    private TimeAnimation m_aniBlack = TimeAnimation.Empty;
    
    /// <summary>
    /// Defaults to a no-op so OnClose can always call it. Start replaces it only when exactly one
    /// flag is set.
    /// </summary>
    public PopupDelegateClose m_delegateClose = new PopupDelegateClose(() => {});

    private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
		// The alpha is v scaled by 0.5, so the fully shown overlay is half transparent.
		m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);
        if (ani == TimeAnimation.Ani.BeginShow)
        {
            // At the start of showing, the overlay is sized to 1.1 times full size.
            UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
            m_imgBlack.gameObject.SetActive(true);
        }
        else if (ani == TimeAnimation.Ani.EndHide)
            m_imgBlack.gameObject.SetActive(false);
    }

	public Camera GetCamera()
    {
		return GetComponent<Camera>();
    }

	public void OnEscape()
	{
		OnClose();
	}

    private void Awake()
    {
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);
		m_btnClose.Transitions = UnityUtil.DefaultButtonAnimation();

        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);

        m_aniBlack.HideJust();
    }

	private void Start()
	{
		// An instance created without the static Instantiate helper has m_show false and destroys
		// itself.
		if (m_show == false)
		{
			if (D.L)
				Debug.LogWarning("PopupCastingFailCamera is not show: destroy");

            Destroy(gameObject);
			return;
		}

        string sPopupSugestion = "";
		int iGoEquipmentCheck = 0;
		
		m_textCastingFail.LocalizedText = "#CheckEquip";

		// Each set flag appends a line and increments the count. Trim then removes the trailing
		// newline. For example, rod and line failures give two lines and a count of 2, so the
		// button reads Done.
		if (m_rod_fail)
		{
			sPopupSugestion += Localization.Get("#CheckEquipRod") + "\n";
			iGoEquipmentCheck++;
		}
		if (m_reel_fail)
		{
			sPopupSugestion += Localization.Get("#CheckEquipReel") + "\n";
			iGoEquipmentCheck++;
		}
		if (m_line_fail)
		{
			sPopupSugestion += Localization.Get("#CheckEquipLine") + "\n";
			iGoEquipmentCheck++;
		}
		if (m_lure_fail)
		{
			sPopupSugestion += Localization.Get("#CheckEquipLure") + "\n";
			iGoEquipmentCheck++;
		}

		m_textCastingFailReason.LocalizedText = sPopupSugestion.Trim();
		if (D.L) Debug.LogError("m_reel_fail=" + m_reel_fail);
		if (D.L) Debug.LogError("iGoEquipmentCheck=" + iGoEquipmentCheck);
		// With a count of 1, exactly one of the following ifs assigns the delegate.
		if(iGoEquipmentCheck == 1)
		{
			m_btnClose.LocalizedText = "#Error_Casting";

			if (m_rod_fail)
				m_delegateClose = () =>
				{
					InGameSceneManager.Instance.DelegateInGameEquipEvent(EQUIP_UI_EVENT.TapRod);
				};

			if (m_reel_fail)
				m_delegateClose = () =>
				{
					InGameSceneManager.Instance.DelegateInGameEquipEvent(EQUIP_UI_EVENT.TapReel);
				};

			if (m_line_fail)
				m_delegateClose = () =>
				{
					InGameSceneManager.Instance.DelegateInGameEquipEvent(EQUIP_UI_EVENT.TapLine);
				};

			if (m_lure_fail)
				m_delegateClose = () =>
				{
					InGameSceneManager.Instance.DelegateInGameEquipEvent(EQUIP_UI_EVENT.TapLure);
				};
		}
		else
		{
			m_btnClose.LocalizedText = "#Error_Done";
		}

		StartCoroutine(ShowAfter());
	}

	private void Update()
	{
        m_aniBlack.Update();
	}

	void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);

		// The delegate runs before the hide coroutine starts, so the equipment event fires while
		// the popup is still on the camera stack.
		m_delegateClose();
		StartCoroutine(HideAfter());
	}

	private IEnumerator ShowAfter()
	{
		yield return null;

        PopupCameraManager.Push(this, GetType().ToString());
		
        m_aniBlack.Show(true);
		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	private IEnumerator HideAfter()
	{
		yield return null;
		
		PopupCameraManager.Pop(this);
		
		m_panel.Dismiss();
        m_aniBlack.Show(false);
		
		// The one-second delay leaves time for the dismiss and fade to play.
		Destroy(gameObject, 1.0f);
	}

    #region PopupAPI

	public static PopupCastingFailCamera Instantiate()
	{
		Object go = Resources.Load("UI/PopupPanel/PopupCastingFailCamera");
        GameObject popup = Instantiate(go) as GameObject;
		PopupCastingFailCamera fail_popup = popup.GetComponent<PopupCastingFailCamera>();

		// This is set before Start runs, which is what keeps Start from destroying the popup.
		fail_popup.m_show = true;
		
		return fail_popup;
	}
	
    #endregion
}
