using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The contents row that the shop detail and the equipment detail popups create in their scroll
/// list. Set fills it for one item: the option lines, the durability count and the live event
/// note. The repair, upgrade, evolution and material-lock buttons live here, but their popups
/// decide when each one is shown.
/// </summary>
public class PopupShopV7Contents2 : MonoBehaviour
{
	public UIButton m_btnRodRepair;
	public UIButton m_btnRodUpgrade;
	public UIButton m_btnRodEvolution;
	public UIButton m_btnRodMatLock;

	public SpriteRoot m_imgLock;
	public SpriteRoot m_imgUnlock;

	/// <summary>
	/// [0] the signed, coloured difference against the equipped item; [1] the plain difference.
	/// </summary>
	public SpriteText[] m_textDiff;
	public SpriteText m_textEmpty;
	public SpriteText m_textCount;
	public SpriteText m_textShopOption;
	public SpriteText m_textAdditionalInfo;

	bool m_bShowDurationCount = true;

	public void SetShowDurationCount(bool bShow)
	{
		m_bShowDurationCount = bShow;
		m_textCount.gameObject.SetActive(bShow);
	}

	/// <summary>
	/// The option text wraps at the width of the list that holds this row.
	/// </summary>
	public void SetParentListSize(Vector2 vSize)
	{
		m_textShopOption.maxWidth = vSize.x;
		m_textEmpty.maxWidth = vSize.x;
	}

	public void Set(ShopItemData data, Box box)
	{
		StringBuilder sb = new StringBuilder();
		if (!string.IsNullOrEmpty(data.m_strRodOption))
		{
			bool bPearl = GameData.IsPearl(data.m_strItemID);
			List<RodOptionValue> listOption = GameData.ParsingRodOption(data.m_strRodOption);
			foreach (RodOptionValue option in listOption)
			{
				sb.AppendLine(bPearl ? GameData.LocalizationPearlOptionNameValue(option) : GameData.LocalizationRodOptionNameValue(option));
			}
		}
		m_textShopOption.Text = sb.ToString();
		// The empty-state text stands in for an item without options.
		m_textEmpty.gameObject.SetActive(sb.Length == 0);

		// Durability is counted only for owned items that wear out.
		if (m_bShowDurationCount && box == Box.MyKit && data.m_iMaxDuration > 0)
			m_textCount.LocalizedText = Localization.Get("#S7_Duration_Count", data.m_iDuration);
		else
			m_textCount.LocalizedText = string.Empty;

		m_textAdditionalInfo.Text = string.IsNullOrEmpty(data.m_strLiveEvent) ? string.Empty : Localization.Get(data.m_strLiveEvent);
		SetAdditionalInfoText(box);

		for (int i = 0; i < m_textDiff.Length; ++i)
			m_textDiff[i].LocalizedText = string.Empty;
	}

	/// <summary>
	/// Box.None hides the additional note (the gacha view); any other box shows it.
	/// </summary>
	public void SetAdditionalInfoText(Box box)
	{
		m_textAdditionalInfo.gameObject.SetActive(box != Box.None);
	}

	/// <summary>
	/// Shows the open padlock when bUnlock is true, the closed one otherwise.
	/// </summary>
	public void SetLockImage(bool bUnlock)
	{
		m_imgUnlock.gameObject.SetActive(bUnlock);
		m_imgLock.gameObject.SetActive(!bUnlock);
	}
}
