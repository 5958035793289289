/*
 * Shows a pearl's details in a sub-popup and routes its buttons back to the owner. Init reads
 * Style, so Style must be set first; Init then picks the title and the blue or gray buttons for
 * that style and fills icon, stars, exp bar and option list from the EquipSocketItemInfo. The
 * sell, change and select handlers pass the stored index and data back through m_delSell,
 * m_delChange or m_delSelect, which default to empty delegates so they can be invoked unassigned.
 * Show and Hide toggle the GameObject, and Hide calls m_delHide first. Update advances the looping
 * MAX animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupPearlEquipSubPopup : MonoBehaviour
{
	/// <summary>
	/// Change shows sell and change buttons, Ingredient shows the select button, and Equip hides
	/// the close button and the bottom bar.
	/// </summary>
	public enum PopupStyle
	{
		Change,
		Ingredient,
		Equip
	}

	public delegate void DelegateHide();

	public delegate void DelegateCommand(int index, EquipSocketItemInfo data);

	public SpriteRoot m_imgFxGrade;

	public SpriteText m_textTitle;

	public UIButton m_btnClose;

	public SpriteRoot m_imgIconBG;

	public Transform m_tmIcon;

	public Transform m_tmStar;

	public GameObject[] m_objStars;

	public SpriteRoot m_imgExpBar;

	public SpriteText m_textExp;

	public SpriteText m_textExpShadow;

	public UIScrollList m_scrollListOption;

	public UIListItemContainer m_itemPearlName;

	public UIListItemContainer[] m_itemPearlOptions;

	public Transform m_tmBottom;

	public UIButton m_btnSellBlue;

	public UIButton m_btnSellGray;

	public SpriteText m_textBtnSellBlue;

	public SpriteText m_textBtnSellGray;

	public UIButton m_btnChangeBlue;

	public UIButton m_btnChangeGray;

	public SpriteText m_textBtnChangeBlue;

	public SpriteText m_textBtnChangeGray;

	public UIButton m_btnIngredientSelect;

	public SpriteText m_textBtnInGredientSelect;

	/// <summary>
	/// Option text color when the pearl is attached to a target item, and the gray used when it is
	/// not.
	/// </summary>
	private static Color colorOptionEquipped = new Color(0.007843138f, 0.83137256f, 0.9647059f);

	private static Color colorOptionUnEquipped = new Color(0.4627451f, 0.4627451f, 0.4627451f);

	public DelegateHide m_delHide = delegate
	{
	};

	public DelegateCommand m_delSell = delegate
	{
	};

	public DelegateCommand m_delChange = delegate
	{
	};

	public DelegateCommand m_delSelect = delegate
	{
	};

	/// <summary>
	/// These point at the blue or gray variant chosen in Init, and the handlers and coloring work
	/// through them.
	/// </summary>
	private UIButton m_btnSell;

	private UIButton m_btnChange;

	private SpriteText m_textBtnSell;

	private SpriteText m_textBtnChange;

	private PopupStyle m_style;

	/// <summary>
	/// Replaced in Awake by a one-second loop driving DelegateAniMaxExp.
	/// </summary>
	private LoopAnimation m_aniMaxExp = LoopAnimation.Empty;

	public EquipSocketItemInfo m_data;

	private GameObject m_objIcon;

	private List<RodOptionValue> m_listOptionValue;

	/// <summary>
	/// Stays -1 until Init, and is passed back unchanged through the command delegates.
	/// </summary>
	private int m_index = -1;

	/// <summary>
	/// Set when the sell button is enabled and the pearl is the user's main socket item; OnSell
	/// then shows a notice instead of selling.
	/// </summary>
	private bool m_bMainPearl;

	public PopupStyle Style
	{
		get
		{
			return m_style;
		}
		set
		{
			m_style = value;
		}
	}

	/// <summary>
	/// Sets the alpha of the exp text and its shadow from v through spring interpolation; SetExpUI
	/// calls it with 0 to apply the v = 0 alphas when the loop stops.
	/// </summary>
	private void DelegateAniMaxExp(float v)
	{
		float alpha = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Spring, v, 1f, 1f, 0.4f);
		Color color = m_textExp.Color;
		color.a = alpha;
		m_textExp.Color = color;
		alpha = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Spring, v, 1f, 1f, 0f);
		color = m_textExpShadow.Color;
		color.a = alpha;
		m_textExpShadow.Color = color;
	}

	/// <summary>
	/// Cancels any icon load still pending for this popup.
	/// </summary>
	private void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}

	private void Awake()
	{
		UnityUtil.SetButtonScript(this);
		m_aniMaxExp = new LoopAnimation(1f, DelegateAniMaxExp);
		m_imgIconBG.Color = new Color(0.6f, 0.6f, 0.6f);
	}

	public void Init(int index, EquipSocketItemInfo data)
	{
		// A repeated Init first detaches and destroys the previous icon before loading a new one.
		if (m_objIcon != null)
		{
			UnityUtil.RemoveSubjectOnParentPanel(m_objIcon);
			UnityUtil.DestroyIcon(m_objIcon);
			m_objIcon = null;
		}
		// Resets to the blue variants and hides the gray ones, since an earlier Init may have
		// swapped them.
		m_btnSell = m_btnSellBlue;
		m_btnChange = m_btnChangeBlue;
		m_textBtnSell = m_textBtnSellBlue;
		m_textBtnChange = m_textBtnChangeBlue;
		m_bMainPearl = false;
		m_btnSellGray.gameObject.SetActive(false);
		m_btnChangeGray.gameObject.SetActive(false);
		m_textBtnSellGray.gameObject.SetActive(false);
		m_textBtnChangeGray.gameObject.SetActive(false);
		m_btnClose.gameObject.SetActive(true);
		m_tmBottom.gameObject.SetActive(true);
		if (m_style == PopupStyle.Change)
		{
			m_textTitle.LocalizedText = "#PopupPearlChangeTitle";
			m_btnSell.gameObject.SetActive(true);
			// Selling and changing are enabled only when the pearl has no target item, i.e.
			// m_nTargetItemUID is 0.
			m_btnSell.controlIsEnabled = data.m_nTargetItemUID == 0;
			Color color = m_btnSell.Color;
			// Alpha drops to 0.3 only for an enabled main pearl, so the button still takes clicks
			// and OnSell shows the notice.
			if (data.m_nSocketItemUID != UserInfo.m_nMainSocketItemUID || !m_btnSell.controlIsEnabled)
			{
				color.a = 1f;
			}
			else
			{
				color.a = 0.3f;
				m_bMainPearl = true;
			}
			// When disabled, the gray button replaces the blue one and receives the color computed
			// above.
			if (!m_btnSell.controlIsEnabled)
			{
				m_btnSell.gameObject.SetActive(false);
				m_btnSell = m_btnSellGray;
				m_textBtnSell = m_textBtnSellGray;
				m_btnSell.gameObject.SetActive(true);
				m_textBtnSell.gameObject.SetActive(true);
			}
			m_textBtnSell.LocalizedText = "#S7_Sell";
			m_btnSell.Color = color;
			m_btnChange.gameObject.SetActive(true);
			m_btnChange.controlIsEnabled = data.m_nTargetItemUID == 0;
			if (!m_btnChange.controlIsEnabled)
			{
				m_btnChange.gameObject.SetActive(false);
				m_btnChange = m_btnChangeGray;
				m_textBtnChange = m_textBtnChangeGray;
				m_btnChange.gameObject.SetActive(true);
				m_textBtnChange.gameObject.SetActive(true);
			}
			m_textBtnChange.LocalizedText = "#PopupPearl_ButtonChange";
			m_btnIngredientSelect.gameObject.SetActive(false);
		}
		else if (m_style == PopupStyle.Ingredient)
		{
			m_textTitle.LocalizedText = "#PopupPearl_ButtonIngredientSelect";
			Localization.ResizeToSinglelineLocalizeText(m_textBtnInGredientSelect, "#PopupPearl_IngredientSelect");
			m_btnSell.gameObject.SetActive(false);
			m_btnChange.gameObject.SetActive(false);
			m_btnIngredientSelect.gameObject.SetActive(true);
			m_btnIngredientSelect.controlIsEnabled = data.m_nTargetItemUID == 0;
		}
		else if (m_style == PopupStyle.Equip)
		{
			m_textTitle.LocalizedText = "#PopupPearl_SubTitle_SelectedPearl";
			m_btnClose.gameObject.SetActive(false);
			m_tmBottom.gameObject.SetActive(false);
		}
		m_data = data;
		m_index = index;
		CreateIcon(data.m_strItemID);
		SetStarByGrade(data.m_iGrade);
		SetExpUI();
		SetNameAndOptions();
	}

	public void Show()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		base.gameObject.SetActive(true);
	}

	public void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	public void Hide()
	{
		m_delHide();
		base.gameObject.SetActive(false);
	}

	private void CreateIcon(string strItemID)
	{
		ItemLoader.LoadIcon(this, strItemID, delegate(IconLoadResult result)
		{
			m_objIcon = result.go;
			if (m_objIcon != null)
			{
				m_objIcon.transform.parent = m_tmIcon;
				m_objIcon.transform.localPosition = new Vector3(0f, 0f, -0.1f);
				m_objIcon.transform.localScale = Vector3.one;
				PackedSprite component = m_objIcon.GetComponent<PackedSprite>();
				if (component != null)
				{
					component.SetSize(10f, 10f);
				}
				UnityUtil.AddSubjectOnParentPanel(m_objIcon);
			}
		}, true);
	}

	/// <summary>
	/// Centers the shown stars around zero; for grade 3 and spacing 4.4, x = -4.4 + 4.4·i gives
	/// -4.4, 0 and 4.4. Children named "1_Star" to "5_Star" must exist, and grade below 1 also
	/// hides the grade glow.
	/// </summary>
	private void SetStarByGrade(int grade)
	{
		float spacing = 4.4f;
		for (int i = 0; i < 5; i++)
		{
			int starNo = i + 1;
			GameObject star = m_tmStar.FindChild(starNo + "_Star").gameObject;
			if (i < grade)
			{
				star.SetActive(true);
				star.transform.localPosition = new Vector3((0f - spacing) * 0.5f * (grade - 1) + spacing * i, 0f, -0.1f);
			}
			else
			{
				star.SetActive(false);
			}
		}
		if (grade < 1)
		{
			m_imgFxGrade.gameObject.SetActive(false);
			return;
		}
		m_imgFxGrade.gameObject.SetActive(true);
		m_imgFxGrade.Color = ShopInfo.GetGradeOutlineColor(grade);
	}

	/// <summary>
	/// Grade 5 shows a static MAX, a lower grade at 100% shows a looping MAX, and anything else
	/// shows the percentage with the loop stopped.
	/// </summary>
	private void SetExpUI()
	{
		m_imgExpBar.resizeBarValue = GameData.GetJewelleryExpProgress(m_data.m_iGrade, m_data.m_iExp);
		m_imgExpBar.SetCustomMeshResizeBar();
		int jewelleryExpPercent = GameData.GetJewelleryExpPercent(m_data.m_iGrade, m_data.m_iExp);
		string expText = "0%";
		if (m_data.m_iGrade == 5)
		{
			expText = "MAX";
			m_aniMaxExp.Reset();
			m_aniMaxExp.Stop();
			DelegateAniMaxExp(0f);
		}
		else if (jewelleryExpPercent == 100)
		{
			expText = "MAX";
			m_aniMaxExp.Play();
		}
		else
		{
			expText = $"{jewelleryExpPercent}%";
			m_aniMaxExp.Reset();
			m_aniMaxExp.Stop();
			DelegateAniMaxExp(0f);
		}
		m_textExp.Text = expText;
		m_textExpShadow.Text = expText;
	}

	private void SetNameAndOptions()
	{
		m_itemPearlName.spriteText.LocalizedText = GameData.LocalizationJewelleryFullName(m_data);
		m_listOptionValue = GameData.ParsingRodOption(m_data.m_strAttr);
		Color color = colorOptionEquipped;
		// Options use the gray color when the pearl has no target item.
		if (m_data.m_nTargetItemUID == 0L)
		{
			color = colorOptionUnEquipped;
		}
		for (int i = 0; i < m_itemPearlOptions.Length; i++)
		{
			if (i < m_listOptionValue.Count)
			{
				RodOptionValue rodOptionValue = m_listOptionValue[i];
				m_itemPearlOptions[i].spriteText.gameObject.SetActive(true);
				m_itemPearlOptions[i].spriteText.Color = color;
				m_itemPearlOptions[i].spriteText.LocalizedText = GameData.LocalizationPearlOptionNameValue(rodOptionValue);
				// An item already parented under an object named Mover is treated as already in
				// the scroll list and isn't added again. Items beyond the option count are only
				// hidden.
				if (m_itemPearlOptions[i].transform.parent.gameObject.name != "Mover")
				{
					m_scrollListOption.AddItem(m_itemPearlOptions[i]);
				}
			}
			else
			{
				m_itemPearlOptions[i].spriteText.gameObject.SetActive(false);
			}
		}
		m_scrollListOption.UpdateCamera();
	}

	public void OnSell()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		// The main pearl gets a notice popup and m_delSell is not called.
		if (m_bMainPearl)
		{
			PopupCamera popupCamera = PopupCamera.Instantiate();
			popupCamera.m_textTitle.LocalizedText = "#PopupTitle_Notice";
			popupCamera.m_textContents.LocalizedText = "#PopupPearl_Unsellable_MainPearl";
			popupCamera.m_buttonYes.LocalizedText = "#Error_Done";
			popupCamera.m_delegateCommand = delegate
			{
				popupCamera.Hide();
			};
			popupCamera.Show();
		}
		else
		{
			m_delSell(m_index, m_data);
		}
	}

	public void OnChange()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		m_delChange(m_index, m_data);
	}

	public void OnSelect()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		m_delSelect(m_index, m_data);
	}

	private void Start()
	{
	}

	/// <summary>
	/// Advances the MAX loop each frame; the loop only changes the text while playing.
	/// </summary>
	private void Update()
	{
		m_aniMaxExp.Update();
	}
}
