/*
 * Builds and runs a popup with a dimming backdrop, a reward icon cloned from resources, a
 * localized title and description, and two command buttons. A caller gets an instance from either
 * static Instantiate overload, assigns m_delegateCommand and m_delegateClose, calls Init to fill
 * the icon and texts, then calls Show. Show and Hide each run a coroutine that pushes or pops the
 * popup manager stack and animates the panel and backdrop, with a one-frame wait. The left and
 * right buttons report through m_delegateCommand without closing anything. OnClose calls Hide,
 * which invokes m_delegateClose and destroys the whole object.
 */
using UnityEngine;
using System.Collections;

public class PopupBenefitCamera : MonoBehaviour, IPopupCamera
{
	public UIPanel m_panel;

	public Transform m_tmRewardItemBG;

	public GameObject m_objBenefit1;
	public GameObject m_objBenefit2;


	public SpriteRoot m_imgBlack;

	public SpriteText m_textTitle;
	public SpriteText m_textDesc;
	public SpriteText m_textBtnLeft;
	public SpriteText m_textBtnRight;

	public SpriteText m_textReward1;
	public SpriteText m_textReward2;
	public SpriteText m_textCharacter;

	public SpriteText m_textRewardCnt2;

	/// <summary>
	/// Backdrop fade. Awake replaces it with a 0.2-second animation driving DelegateAniBlack, and
	/// Update ticks it every frame.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// Both delegates default to no-ops, so the popup can be clicked or closed before the caller
	/// assigns handlers.
	/// </summary>
	public DelegateClose m_delegateClose = () => { };
	public delegate void DelegateClose();

	public DelegateCommand m_delegateCommand = (bool bBtnLeft, bool bBtnRight) => { };
	public delegate void DelegateCommand(bool bBtnLeft, bool bBtnRight);

	/// <summary>
	/// Animation callback. The progress value is halved for alpha, so the backdrop peaks at half
	/// opacity (v = 1 gives alpha 0.5). The sprite is resized with factor 1.1 and enabled when
	/// showing begins, and it is disabled only when hiding ends, so it stays visible through the
	/// fade-out.
	/// </summary>
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);

		if (TimeAnimation.Ani.BeginShow == ani)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);

			m_imgBlack.gameObject.SetActive(true);
		}
		else if (TimeAnimation.Ani.EndHide == ani)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	/////////////////////////////////////////////////
	// IPopupCamera interface.
	////////////////////////////////////////////////

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	/// <summary>
	/// Escape only logs here and does not close this popup, unlike PopupBoxItemInfoCamera, where
	/// escape acts as the close button.
	/// </summary>
	public void OnEscape()
	{
		if (D.L)
		{
			Debug.Log("OnEscape");
		}
	}
	/////////////////////////////////////////////////



	void Awake()
	{
		// Built in Awake so the animation exists before Init, Show or the first Update use it.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}

	void Start()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);
	
	}

	void Update()
	{
		m_aniBlack.Update();
	}

    public void Init()
    {
		Color yellow = Color.white;
		Color darakYellow = new Color(0.435f, 0.223f, 0.0f);

		{
			// Only the reward count label gets these outline colours, and its text colour is plain
			// white despite the variable name.
			this.m_textRewardCnt2.OutlineTextColor = yellow;
			this.m_textRewardCnt2.OutlineLineColor = darakYellow;
		}

		// The icon is cloned before the texts are set, and both happen before the close button
		// lookup.
		SetRewardItem();

        SetDefaultText();
	
		{
			// The close button is looked up by name among the title's siblings and hidden when
			// found. A prefab without it is skipped without error.
			var closeBtn = m_textTitle.transform.parent.FindChild("2_BTN_Close");
			if (closeBtn != null)
				closeBtn.gameObject.SetActive(false);
		}
    }

	private void SetRewardItem()
	{
		// Clones the icon prefab under m_tmRewardItemBG at half scale in x and y, at z = -0.1 in
		// front of its parent.
		var loadObj = Resources.Load("Item/ShopV4Icon/Ie_9999_01");
		if (loadObj == null)
		{
			if (D.L)
			{
				Debug.LogError("Resources load fail");
			}
		}

		var ieActivityOpenGold = UnityEngine.Object.Instantiate(loadObj) as GameObject;
		Transform tr = ieActivityOpenGold.transform;
		tr.parent = m_tmRewardItemBG;
		Vector3 scale = new Vector3(0.5f, 0.5f, 1.0f);
		Vector3 v3Pos = new Vector3(0.0f, 0.0f, -0.1f);
		tr.localScale = scale;
		tr.localPosition = v3Pos;
	}

	void SetDefaultText()
	{
		m_textTitle.LocalizedText = "#FirstScene_HubBenefitTitle";

		// The description joins two localized strings on separate lines.
		m_textDesc.LocalizedText = Localization.Get("#FirstScene_HubBenefitDescNew") + "\n" + Localization.Get("#FirstScene_HubBenefitDescPlus");

		// The count is fixed text, not a localization key.
		m_textRewardCnt2.Text = "x 5";

		m_textReward1.LocalizedText = Localization.Get("#FirstScene_Reward") + " :";

		// m_textReward2 and m_textCharacter may be unassigned in the prefab, so they are set only
		// when present.
		if (null != m_textReward2)
		{
			m_textReward2.LocalizedText = "#FirstScene_HubBenefitCondition3";
		}

		if (null != m_textCharacter)
		{
			m_textCharacter.LocalizedText = "NPC01";
		}

		m_textBtnLeft.LocalizedText = "#FirstScene_HubBenefitLoginOrJoin";
		m_textBtnRight.LocalizedText = "#FirstScene_HubBenefitGuestLogin";
	}

	public void Show()
	{
		StartCoroutine(ShowAfter());
	}

	IEnumerator ShowAfter()
	{
		// Push, bring-in and sound happen one frame after Show, once the coroutine resumes.
		yield return null;//~Update()

		PopupCameraManager.Push(this, GetType().ToString());

		m_aniBlack.Show(true);
		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}

	IEnumerator HideAfter()
	{
		// The stack is popped at once. One frame later the close delegate runs, the panel
		// dismisses, the fade-out starts and the object is destroyed.
		PopupCameraManager.Pop(this);
		yield return null;//~Update()

		m_delegateClose();
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		Destroy(gameObject);
	}



	void OnBtnLeft()
	{
		if (D.L)
		{
			Debug.Log("OnBtnLeft()");
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		// Exactly one flag is true per button. Neither handler hides the popup.
		m_delegateCommand(true, false);
	}

	void OnBtnRight()
	{
		if (D.L)
		{
			Debug.Log("OnBtnRight()");
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		m_delegateCommand(false, true);
	}

	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();

		Hide();
	}



	/// <summary>
	/// Loads the V2 prefab. It returns null if the prefab is missing, or destroys the clone and
	/// returns null if the component is missing. Init is not called here.
	/// </summary>
	static public PopupBenefitCamera Instantiate(bool bfirstScene)
	{
		var loadObj = Resources.Load("UI/PopupPanel/PopupBenefitCameraV2");
		if (null == loadObj)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupBenefitCamera) fail");
			}
			return null;
		}

		var gameObject = UnityEngine.Object.Instantiate(loadObj) as GameObject;
		var _this = gameObject.GetComponent<PopupBenefitCamera>();
		if (null == _this)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupBenefitCamera) -> GetComponent<PopupBenefitCamera>() fail");
			}
			Destroy(gameObject);
			return null;
		}

		return _this;
	}


	/// <summary>
	/// Same steps as the overload above, using the other prefab path.
	/// </summary>
	static public PopupBenefitCamera Instantiate()
	{
		var loadObj = Resources.Load("UI/PopupPanel/PopupBenefitCamera");
		if (null == loadObj)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupBenefitCamera) fail");
			}
			return null;
		}

		var gameObject = UnityEngine.Object.Instantiate(loadObj) as GameObject;
		var _this = gameObject.GetComponent<PopupBenefitCamera>();
		if (null == _this)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupBenefitCamera) -> GetComponent<PopupBenefitCamera>() fail");
			}
			Destroy(gameObject);
			return null;
		}

		return _this;
	}
}
