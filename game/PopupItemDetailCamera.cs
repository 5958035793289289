/*
 * Shows a detail popup for one item, chosen by ID. Instantiate loads the prefab and runs Init.
 * Every Show overload funnels into the six-argument Show. It pushes the popup on
 * PopupCameraManager and builds a ShopItemData. It then picks one of two scroll lists: the gacha
 * list when the box type is None, the shop list otherwise. A PopupShopV7Contents2 row is created
 * in that list and filled in. The item icon loads asynchronously through ItemLoader into m_goIcon.
 * Grade stars, outline colour and count text come from the item's grade or, for pearls, from the
 * upgrade value. OnClose (also reached through OnEscape) pops the popup, destroys it and notifies
 * m_delHide.
 */
using UnityEngine;

public class PopupItemDetailCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateHide(PopupItemDetailCamera popup);

	public Camera m_cameraPopup;

	public GameObject m_prefabContents;

	public UIScrollList m_list;

	public UIScrollList m_listForGacha;

	public Transform m_tmTwinkleParticle;

	public Transform m_tmPanel;

	public SpriteRoot m_imgBlack;

	public SpriteRoot m_imgDetailBG;

	public SpriteText m_textDetailTitle;

	public SpriteText m_textDetailItemName;

	public SpriteText m_textDetailCount;

	public SpriteText m_textDetailBuyOption;

	public UIButton m_btnClose;

	public SpriteRoot m_imgIcon;

	public SpriteRoot m_imgIconOutline;

	public CommonGradeManager m_equipGradeManager;

	public CommonGradeManager m_pearlGradeManager;

	/// <summary>
	/// Invoked at the end of OnClose, after the popup is already deactivated and scheduled for
	/// destruction.
	/// </summary>
	public DelegateHide m_delHide;

	private PopupShopV7Contents2 m_contents;

	private GameObject m_goIcon;

	/// <summary>
	/// Built fresh by each six-argument Show and read by the grade helpers, so those helpers must
	/// run after it is set.
	/// </summary>
	private ShopItemData m_data;

	/// <summary>
	/// For pearls this value is the star grade and colour grade; for other items it is shown as a
	/// "+ n" count.
	/// </summary>
	private int m_iUpgrade;

	public Camera GetCamera()
	{
		return m_cameraPopup;
	}

	public void OnEscape()
	{
		if (D.L)
		{
			Debug.Log("OnEscape");
		}
		OnClose();
	}

	private void Init()
	{
		UnityUtil.CheckRenderCamera(this, m_cameraPopup);
		UnityUtil.SetButtonScript(this);
		// The overlay is stretched to 1.1 times full size. The overlay and the panel are both
		// centred vertically at y 0.
		UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
		Vector3 localPosition = m_imgBlack.transform.localPosition;
		localPosition.y = 0f;
		m_imgBlack.transform.localPosition = localPosition;
		localPosition = m_tmPanel.localPosition;
		localPosition.y = 0f;
		m_tmPanel.localPosition = localPosition;
		m_btnClose.LocalizedText = "#ButtonClose";
		m_btnClose.Transitions = UnityUtil.DefaultButtonAnimation();
	}

	public void ShowParticle()
	{
		UnityUtil.SetLayerRecursively(m_tmTwinkleParticle, UnityLayer.Show_NoInput);
	}

	public void MoveToShow()
	{
		Vector3 localPosition = m_tmPanel.localPosition;
		localPosition.y = 0f;
		m_tmPanel.localPosition = localPosition;
	}

	/// <summary>
	/// Drops the panel to y -200; ShowDelay uses this with MoveToShow to make it pop back up 0.1 s
	/// later.
	/// </summary>
	public void MoveToHide()
	{
		Vector3 localPosition = m_tmPanel.localPosition;
		localPosition.y = -200f;
		m_tmPanel.localPosition = localPosition;
	}

	public void Show(string strItemID)
	{
		// Counts of -1 match neither count branch in the full Show, so the row keeps whatever
		// count text Set gave it.
		Show(strItemID, -1, -1, 0, string.Empty, Box.Invalid);
	}

	public void Show(string strItemID, int iCount)
	{
		// iCount2 is 0 here, so a positive iCount only overwrites the data counts. An iCount of 0
		// blanks the count text.
		Show(strItemID, iCount, 0, 0, string.Empty, Box.Invalid);
	}

	public void Show(string strItemID, int iCount1, int iCount2, string strItemAttr, Box eBoxType)
	{
		Show(strItemID, iCount1, iCount2, 0, strItemAttr, eBoxType);
	}

	public void ShowDelayWindow()
	{
		StartCoroutine("ShowDelay");
	}

	private System.Collections.IEnumerator ShowDelay()
	{
		MoveToHide();
		yield return new WaitForSeconds(0.1f);
		MoveToShow();
	}

	public void Show(string strItemID, int iCount1, int iCount2, int iUpgrade, string strItemAttr, Box eBoxType)
	{
		PopupCameraManager.Push(this, GetType().ToString());
		m_data = ShopItemData.Create(strItemID);
		m_data.m_iUpgrade = iUpgrade;
		bool bPearl = GameData.IsPearl(strItemID);
		Box box;
		// Invalid means "not given" and is treated as the shop box.
		if (eBoxType == Box.Invalid)
		{
			box = Box.Shop;
		}
		else
		{
			box = eBoxType;
		}
		IUIListObject iUIListObject = null;
		UIScrollList uIScrollList = null;
		m_iUpgrade = iUpgrade;
		// Box.None uses the gacha list, a fixed "#GachaItemInfo" title and a name line coloured by
		// grade. The other boxes use the regular list with the item name as the title.
		if (box == Box.None)
		{
			m_listForGacha.gameObject.SetActive(value: true);
			m_list.gameObject.SetActive(value: false);
			iUIListObject = m_listForGacha.CreateItem(m_prefabContents);
			iUIListObject.gameObject.SetActive(value: true);
			m_contents = iUIListObject.gameObject.GetComponent<PopupShopV7Contents2>();
			m_contents.SetParentListSize(m_listForGacha.viewableArea);
			uIScrollList = m_listForGacha;
			Localization.ResizeToSinglelineLocalizeText(m_textDetailTitle, "#GachaItemInfo");
			m_textDetailItemName.LocalizedText = m_data.m_strName;
			if (bPearl)
			{
				m_textDetailItemName.Color = ShopInfo.GetGradeColor(iUpgrade);
			}
			else
			{
				m_textDetailItemName.Color = ShopInfo.GetGradeColor(m_data.m_iGrade);
			}
			m_listForGacha.UpdateCamera();
		}
		else
		{
			m_listForGacha.gameObject.SetActive(value: false);
			m_list.gameObject.SetActive(value: true);
			iUIListObject = m_list.CreateItem(m_prefabContents);
			iUIListObject.gameObject.SetActive(value: true);
			m_contents = iUIListObject.gameObject.GetComponent<PopupShopV7Contents2>();
			m_contents.SetParentListSize(m_list.viewableArea);
			uIScrollList = m_list;
			Localization.ResizeToSinglelineLocalizeText(m_textDetailTitle, m_data.m_strName);
			m_textDetailItemName.Text = string.Empty;
			if (GameData.IsRod(m_data.m_strItemID) || GameData.IsReel(m_data.m_strItemID))
			{
				// Only graded rods and reels show an option line, plus a socket-count line when
				// the item has sockets.
				if (m_data.m_iGrade > 0)
				{
					string strOption = Localization.Get("#S7_Option_Unknown", m_data.m_iGrade);
					if (m_data.m_iSocket > 0)
					{
						strOption = strOption + "\n" + Localization.Get("#S7_Socket_Cnt", m_data.m_iSocket);
					}
					m_textDetailBuyOption.LocalizedText = strOption;
				}
				else
				{
					m_textDetailBuyOption.Text = string.Empty;
				}
			}
			else
			{
				m_textDetailBuyOption.Text = string.Empty;
			}
			m_list.UpdateCamera();
		}
		SetStarGrade();
		SetStarPearlGrade();
		// Set before m_contents.Set so the row sees the attribute string.
		m_data.m_strRodOption = strItemAttr;
		// A positive first count replaces the have, buy and duration counts alike.
		if (iCount1 > 0)
		{
			m_data.m_iHaveCount = iCount1;
			m_data.m_iBuyCount = iCount1;
			m_data.m_iDuration = iCount1;
		}
		float fIconScale = 0.75f;
		Vector3 zero = Vector3.zero;
		if (GameData.IsPearl(m_data.m_strItemID))
		{
			fIconScale = 0.6f;
		}
		// Any earlier icon is detached and destroyed, and pending loads for this popup are
		// cancelled. Without this, a repeated Show could attach a stale icon.
		if (m_goIcon != null)
		{
			UnityUtil.RemoveSubjectOnParentPanel(m_goIcon);
			UnityUtil.DestroyIcon(m_goIcon);
			m_goIcon = null;
		}
		ItemLoader.CancelLoadIcon(this);
		ItemLoader.LoadIcon(this, m_data.m_strItemID, delegate(IconLoadResult result)
		{
			m_goIcon = result.go;
			if (m_goIcon != null)
			{
				m_goIcon.transform.parent = m_imgIcon.transform;
				m_goIcon.transform.localScale = new Vector3(fIconScale, fIconScale, fIconScale);
				m_goIcon.transform.localRotation = Quaternion.Euler(zero);
				m_goIcon.transform.localPosition = new Vector3(0f, 0f, -0.5f);
				m_goIcon.layer = UnityLayer.Show_NoInput;
				UnityUtil.ResizeIcon(m_goIcon, 24f);
				UnityUtil.AddSubjectOnParentPanel(m_goIcon);
			}
		}, true);
		m_textDetailCount.Text = string.Empty;
		// Pearls skip this because their upgrade is drawn as stars instead; for example, upgrade 3
		// on a rod shows "+ 3".
		if (!bPearl && m_iUpgrade > 0)
		{
			m_textDetailCount.OutlineTextColor = Color.white;
			m_textDetailCount.OutlineLineColor = Color.black;
			m_textDetailCount.Text = string.Format("+ {0}", m_iUpgrade);
		}
		// Gold, cash and energy get no grade outline; other items use the pearl's upgrade or the
		// item's grade for its colour.
		if (GameData.IsGold(m_data.m_strItemID) || GameData.IsCash(m_data.m_strItemID) || GameData.IsEnergy(m_data.m_strItemID))
		{
			UnityUtil.SetLayerRecursively(m_imgIconOutline, UnityLayer.Hide);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_imgIconOutline, UnityLayer.Show_Input);
			if (bPearl)
			{
				m_imgIconOutline.Color = ShopInfo.GetGradeOutlineColor(m_iUpgrade);
			}
			else
			{
				m_imgIconOutline.Color = ShopInfo.GetGradeOutlineColor(m_data.m_iGrade);
			}
		}
		// No attribute string means a plain shop view without extra info text; any attribute
		// switches the row to MyKit mode.
		if (strItemAttr == string.Empty)
		{
			m_contents.Set(m_data, Box.Shop);
			m_contents.SetAdditionalInfoText(Box.None);
		}
		else
		{
			m_contents.Set(m_data, Box.MyKit);
		}
		// Two positive counts form a range. Example: 1500 and 1500 give "1,500". Unequal counts
		// are each converted by ChangeValueString and joined as "a - b".
		if (iCount1 > 0 && iCount2 > 0)
		{
			string strCount = string.Empty;
			if (iCount1 == iCount2)
			{
				strCount = string.Format("{0:n0}", iCount1);
			}
			else
			{
				string strCount1 = GameData.ChangeValueString(iCount1);
				string strCount2 = GameData.ChangeValueString(iCount2);
				strCount = string.Format("{0} - {1}", strCount1, strCount2);
			}
			m_contents.m_textCount.LocalizedText = Localization.Get("#S7_Duration_Count", strCount);
		}
		else if (iCount1 == 0 && iCount2 == 0)
		{
			m_contents.m_textCount.LocalizedText = string.Empty;
		}
		uIScrollList.UpdateCamera();
		// In the regular list the scroll slider appears only when the option text overflows
		// vertically.
		if (box != Box.None)
		{
			bool clipped = m_contents.m_textShopOption.IsClippedY();
			GameObject goSlider = m_list.slider.transform.parent.gameObject;
			goSlider.SetActive(clipped);
		}
	}

	/// <summary>
	/// Etc, pearl and material items always show zero equipment stars.
	/// </summary>
	private void SetStarGrade()
	{
		int grade = m_data.m_iGrade;
		string strItemID = m_data.m_strItemID;
		if (GameData.IsEtc(strItemID) || GameData.IsPearl(strItemID) || GameData.IsMaterial(strItemID))
		{
			grade = 0;
		}
		m_equipGradeManager.SetGrade(strItemID, grade);
	}

	/// <summary>
	/// Only pearls get pearl stars, taken from the upgrade value; every other item shows zero.
	/// </summary>
	private void SetStarPearlGrade()
	{
		int starGrade = m_iUpgrade;
		string strItemID = m_data.m_strItemID;
		if (!GameData.IsPearl(strItemID))
		{
			starGrade = 0;
		}
		m_pearlGradeManager.SetGrade(strItemID, starGrade);
	}

	public void SetCountTextForce(int iCount)
	{
		m_contents.m_textCount.LocalizedText = Localization.Get("#S7_Duration_Count", iCount);
	}

	/// <summary>
	/// Deactivating first hides the popup at once; the object itself is destroyed 0.1 s later.
	/// </summary>
	private void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);
		PopupCameraManager.Pop(this);
		base.gameObject.SetActive(value: false);
		UnityEngine.Object.Destroy(base.gameObject, 0.1f);
		if (m_delHide != null)
		{
			m_delHide(this);
		}
	}

	public static PopupItemDetailCamera Instantiate()
	{
		Object original = Resources.Load("UI/PopupPanel/PopupItemDetailCamera");
		if (null == original)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupItemDetailCamera) fail");
			}
			return null;
		}
		GameObject gameObject = Object.Instantiate(original) as GameObject;
		PopupItemDetailCamera component = gameObject.GetComponent<PopupItemDetailCamera>();
		if (null == component)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupItemDetailCamera) -> GetComponent<PopupItemDetailCamera>() fail");
			}
			Object.Destroy(gameObject);
			return null;
		}
		component.Init();
		return component;
	}

	/// <summary>
	/// Cancels any pending icon load so its callback doesn't run against a destroyed popup.
	/// </summary>
	private void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}
}
