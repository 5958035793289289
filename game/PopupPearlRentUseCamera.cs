/*
 * Shows a popup with one friend's pearl, which the player can pick as the selected friend pearl or
 * clear, or which is only viewed. A caller gets an instance from Instantiate, sets m_delHide and
 * m_delCommand, then calls Show or ShowUserPearl. Show and ShowUserPearl fill the texts, push the
 * popup onto PopupCameraManager and start ShowAfter, which fades in the dim layer and brings in
 * the panel. Closing and confirming both go through Hide, which pops the camera, dismisses the
 * panel, calls m_delHide and destroys the popup, so each instance is used once. During the rental
 * tutorials the close button is hidden and an arrow points at the bottom button.
 */
using System.Collections;
using UnityEngine;

public class PopupPearlRentUseCamera : MonoBehaviour, IPopupCamera
{
	public SpriteRoot m_imgBlack;
	public UIPanel m_panel;
	public SpriteRoot m_imgBG;
	public SpriteText m_textTitle;
	public SpriteText m_textBottomBtn;
	public PopupPearlIndicator m_pearlIndicator;
	public UIButton m_btnClose;
	public UIButton m_btnBottom;

	public delegate void DelegateCommand(FriendMainPearlData data);
	public delegate void DelegateHide();

	/// <summary>
	/// Both callbacks start as empty delegates, so they can be invoked without a null check when
	/// the caller sets neither.
	/// </summary>
	public DelegateHide m_delHide = delegate() { };
	public DelegateCommand m_delCommand = delegate(FriendMainPearlData a) { };

	FriendMainPearlData m_data;
	bool m_bShowUserPearl;

	TimeAnimation m_aniBlack = TimeAnimation.Empty;

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		if (D.L) Debug.Log(string.Format("OnEscape. Popup pearl rent camera"));
		OnClose();
	}
	private void OnClose()
	{
		if (D.L) Debug.Log(string.Format("OnClose"));
		// The close button is hidden during the rental tutorial, so neither Escape nor close can
		// dismiss the popup then.
		if (!m_btnClose.gameObject.activeSelf)
		{
			return;
		}
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// The dim layer reaches half opacity at most: v = 1 gives alpha 0.5.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		switch (ani)
		{
			case TimeAnimation.Ani.BeginShow:
				UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
				m_imgBlack.gameObject.SetActive(true);
				break;

			case TimeAnimation.Ani.EndHide:
				m_imgBlack.gameObject.SetActive(false);
				break;
		}
	}

	void Awake()
	{
		Object pObj = Resources.Load("UI/PopupPanel/PopupPearlIndicator");

		GameObject pGo = Instantiate(pObj) as GameObject;
		pGo.name = "PopupPearlIndicator";
		m_pearlIndicator = pGo.GetComponent<PopupPearlIndicator>();

		m_pearlIndicator.transform.parent = m_imgBG.transform;
		m_pearlIndicator.transform.localPosition = new Vector3(0f, 25f, -0.1f);
		m_pearlIndicator.Style = PopupPearlIndicator.PopupStyle.Simple;
	}

	void Start()
	{
		m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack));
		m_aniBlack.HideJust();
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	void SetPearlTutorial()
	{
		// 펄 튜토리얼에서 팝업이 떠 있는 경우 처리, 튜토리얼 등으로 버튼이 비활성화로 되어있을때는 처리하지 않음
		if (false == PearlTutInfo.Instance.IsRentalFriendTut() &&
			false == PearlTutInfo.Instance.IsRentalNpcTut())
		{
			return;
		}
		// A disabled bottom button means the pearl is already used; in that case no arrow is shown
		// and the close button stays visible.
		if (!m_btnBottom.controlIsEnabled)
		{
			return;
		}
        m_btnClose.gameObject.SetActive(false);

		float[] size = new float[1];
		Vector3[] pos = new Vector3[] { new Vector3(0, m_btnBottom.height * 0.5f, -0.1f) };
		Transform tsf = m_btnBottom.transform;

		PearlRentalTutorial.Instance.LoadArrow(size, pos, new object[] { tsf });
	}

	void SetRentalTutorialState(PearlRentalTutState eState)
	{
		PearlTutInfo.Instance.SetRentalTutState(eState);
		if(null != PearlRentalTutorial.Instance)
		{
			PearlRentalTutorial.Instance.HideArrowAll();
		}
	}

	public void Show(FriendMainPearlData data)
	{
		if (data == null)
		{
			return;
		}
		m_textTitle.LocalizedText = "#PopupPearlRent_ShowFriendPearl_Title";
		if (UserInfo.SelectedFriendMainPearl == data)
		{
			m_textBottomBtn.LocalizedText = "#PopupPearl_ButtonDontUse";
		}
		else
		{
			m_textBottomBtn.LocalizedText = "#ShopButtonUse";
		}


		m_data = data;
		m_pearlIndicator.Show(m_data.m_socketData, false);
		m_btnClose.gameObject.SetActive(true);
		// Pearls already marked as used cannot be chosen.
		m_btnBottom.controlIsEnabled = !m_data.m_bUsed;

		PopupCameraManager.Push(this, GetType().ToString());
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		SetPearlTutorial();

		// ShowAfter waits one frame, which lets Start replace the empty m_aniBlack before
		// Show(true) is called on it.
		StartCoroutine("ShowAfter");
	}

	IEnumerator ShowAfter()
	{
		yield return null;

		m_aniBlack.Show(true);
		m_panel.BringIn();
	}

	public void ShowUserPearl(FriendMainPearlData data)
	{
		if (data == null)
		{
			return;
		}
		m_textTitle.LocalizedText = "#PopupPearlRent_ShowFriendPearl_Title";
		m_textBottomBtn.LocalizedText = "#ButtonOK";

		m_data = data;
		m_pearlIndicator.Show(m_data.m_socketData, false);
		m_btnClose.gameObject.SetActive(true);
		// Turns the bottom button into a plain close button for this view-only mode, which also
		// skips the tutorial arrow.
		m_btnBottom.methodToInvoke = "OnClose";

		PopupCameraManager.Push(this, GetType().ToString());
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		StartCoroutine("ShowAfter");
	}

	void Hide()
	{
		PopupCameraManager.Pop(this);
		StartCoroutine("HideAfter");
	}

	IEnumerator HideAfter()
	{
		yield return null;

		m_panel.Dismiss();
		m_aniBlack.Show(false);

		m_delHide();
		// DestroyImmediate runs after m_delHide, so the callback still finds the popup's object
		// alive.
		DestroyImmediate(gameObject);
	}

	public static PopupPearlRentUseCamera Instantiate()
	{
		Object pObj = Resources.Load("UI/PopupPanel/PopupPearlRentUseCamera");

		GameObject pGo = Instantiate(pObj) as GameObject;
		PopupPearlRentUseCamera pPop = pGo.GetComponent<PopupPearlRentUseCamera>();
		if (null == pPop)
		{
			if (D.L) Debug.LogError(string.Format("Resources.Load(PopupPearlRentUseCamera) -> GetComponent<PopupPearlRentUseCamera>() fail"));
			Destroy(pGo);
			return null;
		}

		return pPop;
	}

	void OnYes()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		// Confirming again on the pearl that is already selected clears the selection, so the
		// button toggles it.
		if (UserInfo.SelectedFriendMainPearl == m_data)
		{
			UserInfo.SelectedFriendMainPearl = null;
		}
		else
		{
			UserInfo.SelectedFriendMainPearl = m_data;
		}
		// m_delCommand runs after the selection has changed, so it sees the new
		// UserInfo.SelectedFriendMainPearl.
		m_delCommand(m_data);
		Hide();

		if(!EventInfo.IsCompletedEvent("EV_TUT_RENTAL"))
		{
			PearlTutInfo.Instance.SendTutEndEvent("EV_TUT_RENTAL_C", false);
		}

		// The rental tutorial finishes only if the main pearl tutorial is done; otherwise it waits
		// for a main pearl to be set.
		if(EventInfo.IsCompletedEvent("EV_TUT_MAIN_PEARL"))
		{
			SetRentalTutorialState(PearlRentalTutState.Finish);
		}
		else
		{
			SetRentalTutorialState(PearlRentalTutState.WaitSetMainPearl);
		}
	}
}
