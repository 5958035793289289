/*
 * Asks a yes-or-no question over a half-transparent black overlay that fades in and out over 0.2
 * seconds. Awake fills in the localized texts, limits the scroll area to the height of the text,
 * capped at 70, and sets up the fade animation in its hidden state. Update moves that animation
 * forward every frame. Show waits one frame, then registers with PopupCameraManager, fades in the
 * overlay and brings the panel in. OnYes, OnNo and Escape pass the answer to m_delegateCommand and
 * then hide, which disables the buttons, unregisters, starts the fade-out and destroys the object.
 */
using System.Collections;
using UnityEngine;

public class PopupUpgradeResetV2GoGachaCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateCommand(bool yes);
	/// <summary>
	/// Starts as an empty delegate, so OnYes and OnNo can call it before a caller assigns one.
	/// </summary>
	public DelegateCommand m_delegateCommand = delegate (bool yes) { };
	
	public UIPanel m_panel;
	public SpriteText m_textTitle;
	public SpriteText m_textContents;

	public SpriteText m_textBtnYes;

	public UIButton m_buttonYes;
	public UIButton m_buttonNo;

	public UIListItemContainer m_contents;
	public SpriteRoot m_imgBG;
	public SpriteRoot m_imgBlack;
	public UIScrollList m_scrollList;
	
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// The overlay alpha is half of v, so v = 1 gives an alpha of 0.5.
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

	public void OnEscape()
	{
		if (D.L)
			Debug.Log("OnEscape");

		// Escape is treated as No, so the delegate still receives false.
		OnNo();
	}

	void Awake()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);
		
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();

		m_textTitle.LocalizedText = "#ShopResetItemBuyTitle";
		m_contents.Text = Localization.Get("#ShopResetItemV2_TicketNotEnough");

		float height = m_contents.spriteText.TotalHeight;
		// A text height of 95 is capped to 70 while 40 stays 40, and the scroll list's camera is
		// then refreshed to match.
		if (height > 70f)
			height = 70f;
		m_scrollList.viewableArea = new Vector2(m_scrollList.viewableArea.x, height);
		m_scrollList.UpdateCamera();

		m_buttonYes.LocalizedText = "#ShopResetItemButBtn";
		m_buttonYes.Transitions = UnityUtil.DefaultButtonAnimation();
		m_buttonNo.Transitions = UnityUtil.DefaultButtonAnimation();
	}

	void Start()
	{
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	private void OnYes()
	{
		// The answer is given before hiding starts, while the popup still exists.
		m_delegateCommand(true);

		Hide();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}

	private void OnNo()
	{
		m_delegateCommand(false);

		Hide();

		SoundManager.Instance.PlayXButtonSound();
	}

	public void Show()
	{
		StartCoroutine(ShowAfter());
	}
	
	public void Hide()
	{
		StartCoroutine(HideAfter());
	}

	IEnumerator ShowAfter()
	{
		// Waiting one frame means the registration and fade-in happen on the frame after Show is
		// called.
		yield return null;

		PopupCameraManager.Push(this, GetType().ToString());

		m_aniBlack.Show(true);

		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	IEnumerator HideAfter()
	{
		// Turning the buttons off during the one-frame wait stops a second tap from calling the
		// delegate and Hide again.
		m_buttonYes.controlIsEnabled = false;
		m_buttonNo.controlIsEnabled = false;

		yield return null;

		PopupCameraManager.Pop(this);
		
		m_aniBlack.Show(false);

		Destroy(gameObject);
		yield break;
	}

	public static PopupUpgradeResetV2GoGachaCamera Instantiate()
	{
		UnityEngine.Object prefab = Resources.Load("UI/PopupPanel/PopupUpgradeResetV2GoGachaCamera");
		if (null == prefab)
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupUpgradeResetV2GoGachaCamera) fail");
			return null;
		}

		GameObject go = (GameObject)Instantiate(prefab);
		PopupUpgradeResetV2GoGachaCamera popup = go.GetComponent<PopupUpgradeResetV2GoGachaCamera>();
		if (null == popup)
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupUpgradeResetV2GoGachaCamera) -> GetComponent<PopupUpgradeResetV2GoGachaCamera>() fail");

			Destroy(go);
			return null;
		}

		return popup;
	}
}
