/*
 * Shows a guild title acquisition info popup with a dimmed backdrop and a single OK button. A
 * caller gets an instance from Instantiate and then calls Show, which sets up the labels and the
 * title panel and registers the popup with PopupCameraManager. One frame later the backdrop fades
 * in, and the panel is brought in 0.1 s after that. Hide unregisters the popup, dismisses the
 * panel, fades the backdrop and destroys the object. Instance points at the live popup from Awake
 * until OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class PopupGuildTitleInfoCamera : MonoBehaviour, IPopupCamera
{
	public static PopupGuildTitleInfoCamera Instance;
	public Camera   m_cameraPopup;
	public SpriteBase	m_imgBlack;
	public UIPanel		m_uiPanel;
	
	public SpriteText   m_textTitle;

	public UIButton     m_btnOK;
	public SpriteText   m_textBtn;

	public Transform m_tmTitlePanelPos;
	public GuildBattleTitleInfoUI m_scriptTitleInfo;

	/// <summary>
	/// Init replaces this with a 0.1-second animation bound to DelegateAniBlack, which drives the
	/// backdrop.
	/// </summary>
	TimeAnimation m_aniBlack = new TimeAnimation(1.0f, (float a, TimeAnimation.Ani b) => { });

	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Alpha is half the animation value, so the backdrop is at most half opaque (v = 1 gives
		// 0.5).
		m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			// The backdrop is sized to 1.1 times full screen before it is activated, so its edges
			// stay off screen.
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
		return m_cameraPopup;
	}

	public void OnEscape()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	void Awake()
	{
        Instance = this;
        UnityUtil.CheckRenderCamera(this, m_cameraPopup);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void Show()
	{
		_Show();
	}

	public void Hide()
	{
		_Hide();
    }

    private void _Show()
    {
        Init();
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
        // The popup is registered under its type name; Hide pops the same entry.
        PopupCameraManager.Push(this, this.GetType().ToString());
        StartCoroutine(ShowUIPanelAfter());
    }

    IEnumerator ShowUIPanelAfter()
    {
        // Waiting one frame lets the object finish setting up before the fade starts.
        yield return null;
        m_aniBlack.Show(true);
        yield return new WaitForSeconds(0.1f);
        m_uiPanel.BringIn();
    }

	private void _Hide()
	{
        PopupCameraManager.Pop(this);
        StartCoroutine(HideUIPanelAfter());
    }

    IEnumerator HideUIPanelAfter()
    {
		yield return null;
		m_uiPanel.Dismiss();
        yield return new WaitForSeconds(0.2f);
        m_aniBlack.Show(false);
        // The 0.5 s delay lets the panel dismissal and the backdrop fade play before the object is
        // removed.
        Destroy(this.gameObject, 0.5f);
    }

    /// <summary>
    /// Returns null if the prefab is missing or has no PopupGuildTitleInfoCamera component; in the
    /// second case the new object is destroyed first. The caller must still call Show.
    /// </summary>
    public static PopupGuildTitleInfoCamera Instantiate()
	{
		Object prefab = Resources.Load("UI/PopupPanel/PopupGuildTitleInfoCamera");
		if (null == prefab)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupGuildTitleInfoCamera) fail");
			return null;
		}
		GameObject    objRoot = Instantiate(prefab) as GameObject;
		PopupGuildTitleInfoCamera scriptRoot = objRoot.GetComponent<PopupGuildTitleInfoCamera>();
		if (null == scriptRoot)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupGuildTitleInfoCamera) -> GetComponent<PopupGuildTitleInfoCamera>() fail");
			Destroy(objRoot);
			return null;
		}
		
		return scriptRoot;
	}

	private void Init()
	{
		m_aniBlack = new TimeAnimation(0.1f, new TimeAnimation.DelegateAni(DelegateAniBlack));
		m_aniBlack.HideJust();

		// The OK button finds its handler by name on this script, so renaming OnButton breaks the
		// button.
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnOK.methodToInvoke = "OnButton";
		m_textBtn.LocalizedText = "#ButtonOK";
		m_textTitle.LocalizedText = "#GuildTitleAcquireInfo";

		LoadTitleDescPanel();
		UpdateUI();
	}

	void LoadTitleDescPanel()
	{
		m_scriptTitleInfo.Init(true);
	}

	void UpdateUI()
	{
		
	}



	private void OnButton()
	{
		Hide();
	}

}
