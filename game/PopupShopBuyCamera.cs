/*
 * Runs a purchase popup for one shop item. A caller creates it with Instantiate, fills in the
 * icon, texts, grade and prices through property setters, and then calls Show, either directly or
 * through ShowRequest. Each price or button setter moves its button from the Hide layer to
 * Show_Input, and SetButton then lays out whichever buttons ended up visible, so the setters must
 * run before Show. Clicks are reported through m_delegateCommand as a ButtonType. Hide runs
 * HideAfter, which pops the camera, fades out the black backdrop, notifies m_delegateHide and
 * destroys the popup.
 */
using System.Collections;
using UnityEngine;

public class PopupShopBuyCamera : MonoBehaviour, IPopupCamera
{
	public enum ButtonType
	{
		BuyCash,
		BuyGold,
		Normal,
		Sub,
		Close
	}

	public delegate void DelegateCommand(ButtonType b);

	public delegate void DelegateHide(PopupShopBuyCamera popup);

	public Camera m_cam;

	public SpriteRoot m_imgBlack;

	public UIPanel m_panel;

	public SpriteRoot m_imgIcon;

	public SpriteRoot m_imgIconOutline;

	public SpriteText m_textTitle;

	public SpriteText m_textItemName;

	public SpriteText m_textContents;

	public SpriteText m_textContents2;

	public SpriteText m_textCount;

	public UIButton m_btnBuyGold;

	public SpriteText m_textGoldPrice;

	public UIButton m_btnBuyCash;

	public SpriteText m_textCashPrice;

	public UIButton m_buttonNormal;

	public UIButton m_buttonSub;

	public UIButton m_buttonClose;

	public GameObject[] m_arrObjStar;

	private int m_iGrade;

	private bool m_show;

	private GameObject m_objQuestMark;

	private string m_strItemId;

	/// <summary>
	/// Starts as an empty delegate so SetButton and HideAfter can invoke it without a null check
	/// when nobody has subscribed.
	/// </summary>
	public DelegateHide m_delegateHide = delegate
	{
	};

	public DelegateCommand m_delegateCommand = delegate
	{
	};

	/// <summary>
	/// Placeholder only; Awake replaces it with a 0.2 second animation bound to DelegateAniBlack.
	/// </summary>
	private TimeAnimation m_aniBlack = new TimeAnimation(1f, delegate
	{
	});

	/// <summary>
	/// Animation callback for the backdrop. Alpha is v * 0.5, so a fully shown backdrop is 50%
	/// black. BeginShow stretches it to 1.1 times full size, recentres it and activates it, and
	/// EndHide deactivates it.
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		switch (ani)
		{
		case TimeAnimation.Ani.BeginShow:
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			Vector3 localPosition = m_imgBlack.transform.localPosition;
			// Only x and y are zeroed; z is kept so the backdrop's depth is unchanged.
			localPosition.x = (localPosition.y = 0f);
			m_imgBlack.transform.localPosition = localPosition;
			m_imgBlack.gameObject.SetActive(true);
			break;
		}
		case TimeAnimation.Ani.EndHide:
			m_imgBlack.gameObject.SetActive(false);
			break;
		}
	}

	public Camera GetCamera()
	{
		return m_cam;
	}

	public void OnEscape()
	{
		Hide();
	}

	private void Awake()
	{
		UnityUtil.CheckRenderCamera(this, m_cam);
		UnityUtil.SetButtonScript(this);
		m_textContents.Text = string.Empty;
		m_textCount.Text = string.Empty;
		m_buttonNormal.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnBuyCash.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnBuyGold.Transitions = UnityUtil.DefaultButtonAnimation();
		m_buttonClose.Transitions = UnityUtil.DefaultButtonAnimation();
		m_buttonSub.Transitions = UnityUtil.DefaultButtonAnimation();
		// All four action buttons start hidden, so SetButton only counts the ones a setter has
		// revealed.
		UnityUtil.SetLayerRecursively(m_btnBuyCash, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_btnBuyGold, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_buttonSub, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_buttonNormal, UnityLayer.Hide);
		// Bound here rather than in the field initializer because the callback reads instance
		// fields.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}

	private void Start()
	{
	}

	/// <summary>
	/// Gathers the buttons on Show_Input in a fixed order: cash, gold, normal, sub. A single button
	/// is centred. Two buttons go to x = -22.5 and x = 22.5 at y = -0.3; for example, gold and
	/// normal put gold on the left and normal on the right.
	/// </summary>
	private void SetButton()
	{
		System.Collections.Generic.List<UIButton> list = new System.Collections.Generic.List<UIButton>();
		if (m_btnBuyCash.gameObject.layer == UnityLayer.Show_Input)
		{
			list.Add(m_btnBuyCash);
		}
		if (m_btnBuyGold.gameObject.layer == UnityLayer.Show_Input)
		{
			list.Add(m_btnBuyGold);
		}
		if (m_buttonNormal.gameObject.layer == UnityLayer.Show_Input)
		{
			list.Add(m_buttonNormal);
		}
		if (m_buttonSub.gameObject.layer == UnityLayer.Show_Input)
		{
			list.Add(m_buttonSub);
		}
		if (list.Count == 1)
		{
			Vector3 localPosition = list[0].transform.localPosition;
			localPosition.x = (localPosition.y = 0f);
			list[0].transform.localPosition = localPosition;
		}
		else if (list.Count == 2)
		{
			Vector3 localPosition2 = list[0].transform.localPosition;
			localPosition2.x = -22.5f;
			localPosition2.y = -0.3f;
			list[0].transform.localPosition = localPosition2;
			localPosition2 = list[1].transform.localPosition;
			localPosition2.x = 22.5f;
			localPosition2.y = -0.3f;
			list[1].transform.localPosition = localPosition2;
		}
		else
		{
			// Reached for zero or more than two visible buttons. The popup then reports Close,
			// notifies the hide delegate and destroys itself without showing.
			if (D.L)
			{
				Debug.LogError("PopupShopBuyCamera.Show LandingFailEvent: list.Count=" + list.Count);
			}
			m_delegateCommand(ButtonType.Close);
			m_delegateHide(this);
			Object.Destroy(base.gameObject);
		}
	}

	private void SetQuestMark()
	{
		if (m_objQuestMark != null)
		{
			// Removes any earlier mark first, so calling this again never stacks marks.
			Object.DestroyImmediate(m_objQuestMark);
		}
		if (m_buttonNormal.gameObject.layer == 8 || m_buttonNormal.gameObject.layer == UnityLayer.Show_NoInput)
		{
			// The mark is placed half the button height above its centre, on the top edge, at z =
			// -1 in front of the button.
			m_objQuestMark = UnityUtil.LoadQuestMark(m_buttonNormal.transform, new Vector3(0f, m_buttonNormal.height * 0.5f, -1f));
		}
		else
		{
			GameObjectUtil.SmartActive(m_objQuestMark, false);
		}
	}

	/// <summary>
	/// Parents the tutorial arrow to the gold button, turns it 90 degrees about z and places it at
	/// (-27, 0, -1) in the button's local space. Every component of the copied position is
	/// overwritten.
	/// </summary>
	public void InitTutArrow(Transform tmArrow)
	{
		tmArrow.parent = m_btnBuyGold.transform;
		Quaternion identity = Quaternion.identity;
		identity.eulerAngles = new Vector3(0f, 0f, 90f);
		tmArrow.rotation = identity;
		Vector3 localPosition = m_btnBuyGold.transform.localPosition;
		localPosition.x = -27f;
		localPosition.y = 0f;
		localPosition.z = -1f;
		tmArrow.localPosition = localPosition;
	}

	private void Update()
	{
		m_aniBlack.Update();
	}

	private void OnClose()
	{
		// Only reports Close; any hiding is left to the command handler, unlike OnEscape, which
		// calls Hide directly.
		SoundManager.Instance.PlayXButtonSound();
		m_delegateCommand(ButtonType.Close);
	}

	private void OnNormal()
	{
		PluginManager.LockInputTimer(0.3f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		m_delegateCommand(ButtonType.Normal);
	}

	private void OnSub()
	{
		PluginManager.LockInputTimer(0.3f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		m_delegateCommand(ButtonType.Sub);
	}

	private void OnBuyGold()
	{
		PluginManager.LockInputTimer(0.3f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		m_delegateCommand(ButtonType.BuyGold);
	}

	private void OnBuyCash()
	{
		PluginManager.LockInputTimer(0.3f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		m_delegateCommand(ButtonType.BuyCash);
	}

	/// <summary>
	/// A negative grade hides the icon outline; otherwise the outline takes the grade's colour. The
	/// stars are refreshed either way.
	/// </summary>
	public int Grade
	{
		get
		{
			return m_iGrade;
		}
		set
		{
			m_iGrade = value;
			if (m_iGrade < 0)
			{
				m_imgIconOutline.gameObject.SetActive(false);
			}
			else
			{
				m_imgIconOutline.gameObject.SetActive(true);
				m_imgIconOutline.Color = ShopInfo.GetGradeOutlineColor(value);
			}
			SetStarGrade();
		}
	}

	/// <summary>
	/// Activates the first Grade stars. With five stars and Grade 3, stars 0 to 2 show and 3 to 4
	/// hide; with any grade of 0 or less, all stars hide.
	/// </summary>
	private void SetStarGrade()
	{
		for (int i = 0; i < m_arrObjStar.Length; i++)
		{
			if (i >= Grade)
			{
				m_arrObjStar[i].SetActive(false);
			}
			else
			{
				m_arrObjStar[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Loads the icon asynchronously and parents it under m_imgIcon at z = -0.1 with scale 0.63.
	/// Ids containing "Je_" are resized to 12 and scaled 1.27 instead. A failed load is only
	/// logged.
	/// </summary>
	public string ItemID
	{
		get
		{
			return m_strItemId;
		}
		set
		{
			m_strItemId = value;
			float scale = 0.63f;
			ItemLoader.LoadIcon(this, m_strItemId, delegate(IconLoadResult result)
			{
				GameObject go = result.go;
				if (go == null)
				{
					if (D.L)
					{
						Debug.LogError("Icon Load fail: id=" + m_strItemId);
					}
				}
				else
				{
					// Reads m_strItemId when the load completes, not when it was requested.
					if (m_strItemId.Contains("Je_"))
					{
						UnityUtil.ResizeIcon(go, 12f);
						scale = 1.27f;
					}
					go.transform.parent = m_imgIcon.transform;
					go.transform.localPosition = new Vector3(0f, 0f, -0.1f);
					go.transform.localScale = new Vector3(scale, scale, scale);
				}
			}, true);
		}
	}

	/// <summary>
	/// Works like ItemID but does not store the id. The default scale is 0.75, "Je_" ids use 1.5
	/// and ids GameData reports as materials use 1, all at z = -1.
	/// </summary>
	public string MaterialItemID
	{
		set
		{
			string id = value;
			float scale = 0.75f;
			ItemLoader.LoadIcon(this, id, delegate(IconLoadResult result)
			{
				GameObject go = result.go;
				if (go == null)
				{
					if (D.L)
					{
						Debug.LogError("Icon Load fail: id=" + id);
					}
				}
				else
				{
					if (id.Contains("Je_"))
					{
						scale = 1.5f;
					}
					else if (GameData.IsMaterial(id))
					{
						scale = 1f;
					}
					go.transform.parent = m_imgIcon.transform;
					go.transform.localPosition = new Vector3(0f, 0f, -1f);
					go.transform.localScale = new Vector3(scale, scale, scale);
				}
			}, true);
		}
	}

	public string TitleName
	{
		set
		{
			m_textTitle.LocalizedText = value;
		}
	}

	public string ItemName
	{
		set
		{
			m_textItemName.LocalizedText = value;
		}
	}

	/// <summary>
	/// Clears the second contents text so that only one of the two is ever filled, then fits the
	/// text into 4 lines. ContentsText2 mirrors this.
	/// </summary>
	public string ContentsText
	{
		set
		{
			m_textContents2.LocalizedText = string.Empty;
			m_textContents.LocalizedText = value;
			Localization.ResizeToCustomLineLocalizedText(m_textContents, m_textContents.Text, 4);
		}
	}

	public string ContentsText2
	{
		set
		{
			m_textContents.LocalizedText = string.Empty;
			m_textContents2.LocalizedText = value;
			Localization.ResizeToCustomLineLocalizedText(m_textContents2, m_textContents2.Text, 4);
		}
	}

	/// <summary>
	/// Reveals the gold button and prints the price with group separators; for example, 12500
	/// becomes "12,500" under a comma-grouping culture. CashPrice works the same way for the cash
	/// button.
	/// </summary>
	public int GoldPrice
	{
		set
		{
			UnityUtil.SetLayerRecursively(m_btnBuyGold, UnityLayer.Show_Input);
			m_textGoldPrice.Color = ShopInfo.colorGold_TopBar;
			m_textGoldPrice.LocalizedText = string.Format("{0:n0}", value);
		}
	}

	public int CashPrice
	{
		set
		{
			UnityUtil.SetLayerRecursively(m_btnBuyCash, UnityLayer.Show_Input);
			m_textCashPrice.Color = ShopInfo.colorCash_TopBar;
			m_textCashPrice.LocalizedText = string.Format("{0:n0}", value);
		}
	}

	public string ButtonNormal
	{
		set
		{
			UnityUtil.SetLayerRecursively(m_buttonNormal, UnityLayer.Show_Input);
			m_buttonNormal.Color = Color.white;
			m_buttonNormal.LocalizedText = value;
		}
	}

	/// <summary>
	/// Mirrors the sub button's x position each time it is set, so setting it twice puts the button
	/// back where it started.
	/// </summary>
	public string ButtonSub
	{
		set
		{
			Vector3 localPosition = m_buttonSub.transform.localPosition;
			localPosition.x = 0f - m_buttonSub.transform.localPosition.x;
			m_buttonSub.transform.localPosition = localPosition;
			UnityUtil.SetLayerRecursively(m_buttonSub, UnityLayer.Show_Input);
			m_buttonSub.LocalizedText = value;
		}
	}

	/// <summary>
	/// Swaps both buy buttons for the normal button and lays out the buttons again at once, for use
	/// while the popup is already shown.
	/// </summary>
	public void SetNormalBtn(string strBtnName)
	{
		UnityUtil.SetLayerRecursively(m_btnBuyGold, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_btnBuyCash, UnityLayer.Hide);
		ButtonNormal = strBtnName;
		SetButton();
	}

	/// <summary>
	/// Only true does anything; false leaves any existing mark in place.
	/// </summary>
	public bool QuestMark
	{
		set
		{
			if (D.L)
			{
				Debug.LogWarning("QuestMark");
			}
			if (value)
			{
				SetQuestMark();
			}
		}
	}

	public void ShowRequest()
	{
		PopupPriorityManager.ShowRequest(this);
	}

	/// <summary>
	/// The quest mark depends on ItemID, so ItemID must be set first. The visible effects start one
	/// frame later in ShowAfter.
	/// </summary>
	public void Show()
	{
		QuestMark = QuestInfo.Instance.IsEquipQuestItem(ItemID);
		SetButton();
		StartCoroutine(ShowAfter());
	}

	/// <summary>
	/// In game, before the tutorial ends, this refreshes the tutorial UI, first setting the equip
	/// tutorial to Detail unless it is at Equip. Hiding proceeds in every case.
	/// </summary>
	public void Hide()
	{
		if (UnityScene.IsInGame)
		{
			if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd)
			{
				StartCoroutine(HideAfter());
				return;
			}
			if (UserInfo.eCurrInGameEquipTut == UserInfo.InGameEquipTutorial.Equip)
			{
				Singleton<InGameProc>.Instance.m_TutorialObject.UpdateTutorialUIState();
			}
			else
			{
				UserInfo.eCurrInGameEquipTut = UserInfo.InGameEquipTutorial.Detail;
				Singleton<InGameProc>.Instance.m_TutorialObject.UpdateTutorialUIState();
			}
		}
		StartCoroutine(HideAfter());
	}

	private IEnumerator ShowAfter()
	{
		yield return null;
		m_aniBlack.Show(true);
		PopupCameraManager.Push(this, GetType().ToString());
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	/// <summary>
	/// Disables the buy buttons at once so no purchase can fire during the frame before teardown.
	/// </summary>
	private IEnumerator HideAfter()
	{
		SoundManager.Instance.PlayXButtonSound();
		m_textCount.Text = string.Empty;
		m_btnBuyCash.controlIsEnabled = false;
		m_btnBuyGold.controlIsEnabled = false;
		yield return null;
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		m_delegateHide(this);
		// Clears the hide delegate after the notification so that a later call cannot notify
		// again.
		m_delegateHide = delegate
		{
		};
		Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Loads and instantiates the prefab and returns null if the resource is missing or lacks this
	/// component; in the second case the stray instance is destroyed.
	/// </summary>
	public static PopupShopBuyCamera Instantiate()
	{
		Object @object = Resources.Load("UI/PopupPanel/PopupShopBuyCamera");
		if (null == @object)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupShopBuyCamera) fail");
			}
			return null;
		}
		GameObject gameObject = Object.Instantiate(@object) as GameObject;
		PopupShopBuyCamera component = gameObject.GetComponent<PopupShopBuyCamera>();
		if (null == component)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupShopBuyCamera) -> GetComponent<PopupCamera>() fail");
			}
			Object.Destroy(gameObject);
			return null;
		}
		component.m_show = true;
		return component;
	}

	private void OnDestroy()
	{
		// Cancels pending icon loads so their callbacks never parent icons under a destroyed
		// popup.
		ItemLoader.CancelLoadIcon(this);
	}
}
