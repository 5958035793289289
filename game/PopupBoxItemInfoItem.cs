/*
 * Fills one list row that describes an item: a name coloured by grade, three option lines, and a
 * shared item info view. Each Init overload first loads that view once through m_itemManager, then
 * stores its data and fills the texts. For a FishingItem the third line shows the held count; for
 * a NamedRewardItem it shows the maximum count. Both fill methods branch by item kind in the order
 * rod, reel, line, lure, then pearl (FishingItem only), etc and material, choosing attribute keys
 * and a third-line colour per kind. Finally the texts are resized to fit.
 */
using UnityEngine;

public class PopupBoxItemInfoItem : MonoBehaviour
{
	public SpriteText m_textItemName;
	public SpriteText m_textItemOption1;
	public SpriteText m_textItemOption2;
	public SpriteText m_textItemOption3;

	public CommonItemInfoManager m_itemManager;
	/// <summary>
	/// Created on the first Init and reused by later Init calls on the same row.
	/// </summary>
	private ItemInfoCommonUI m_itemInfo;
	private FishingItem m_itemData;
	private NamedRewardItem m_namedRewardData;

	/// <summary>
	/// Third-line colour for counts. ColorRodOption is used for the grade line of rods and reels.
	/// </summary>
	private Color ColorCount = new Color(1.0f, 0.87f, 0.44f);
	private Color ColorRodOption = new Color(0.26f, 0.59f, 0.87f);

	private void LoadItemInfo()
	{
		if (m_itemInfo == null)
		{
			m_itemInfo = m_itemManager.LoadCommonItemInfo();
			// Once the info view has loaded, UnityUtil.ScanChildrenOfUIListItem is run over this
			// row's object.
			m_itemInfo.m_delLoadAfter = () =>
			{
				UnityUtil.ScanChildrenOfUIListItem(gameObject);
			};
		}
	}

	public void Init(FishingItem data)
	{
		// LoadItemInfo must come first, because SetTextData calls m_itemInfo.CreateItemInfo.
		LoadItemInfo();
		m_itemData = data;
		SetTextData();
	}

	public void Init(NamedRewardItem data)
	{
		LoadItemInfo();
		m_namedRewardData = data;
		SetTextDataForNamed();
	}

	private bool IsBooster(ItemEtcData data)
	{
		return GameData.IsBooster(data.m_strID);
	}

	private bool IsCash(ItemEtcData data)
	{
		return GameData.IsCash(data.m_strID);
	}

	private bool IsGold(ItemEtcData data)
	{
		return GameData.IsGold(data.m_strID);
	}

	private void SetTextData()
	{
		string strItemId = m_itemData.m_strItemID;
		string option1 = string.Empty;
		string option2 = string.Empty;
		string option3 = string.Empty;

		bool isPearl = GameData.IsPearl(strItemId);
		int custCount = m_itemData.m_iCount;

		// Default third-line colour. The rod and reel branches and some etc cases override it
		// below.
		m_textItemOption3.Color = ColorCount;
		if (GameData.IsRod(strItemId))
		{
			var item = GameData.GetItemRod(strItemId);
			option1 = GameData.GetRodAttr1(strItemId, 0);
			option2 = GameData.GetRodAttr2(strItemId, 0);

			// A grade above zero is passed as the argument of a grade line; grade 0 leaves the
			// third line empty.
			if (item.m_iGrade > 0)
			{
				option3 = Localization.Get("#S7_Option_Unknown", item.m_iGrade);
			}
			else
			{
				option3 = string.Empty;
			}
			m_textItemOption3.Color = ColorRodOption;
		}
		else if (GameData.IsReel(strItemId))
		{
			var item = GameData.GetItemReel(strItemId);
			option1 = GameData.GetReelAttr1(strItemId, 0);
			option2 = GameData.GetReelAttr2(strItemId, 0);

			if (item.m_iGrade > 0)
			{
				option3 = Localization.Get("#S7_Option_Unknown", item.m_iGrade);
			}
			else
			{
				option3 = string.Empty;
			}
			m_textItemOption3.Color = ColorRodOption;
		}
		else if (GameData.IsLine(strItemId))
		{
			var item = GameData.GetItemLine(strItemId);
			option1 = GameData.GetLineAttr1(strItemId);
			option2 = GameData.GetLineAttr2(strItemId);
			// Lines, lures, etc items and materials show the held count from m_iCount.
			option3 = Localization.Get("#S7_Duration_Count", custCount);
			m_textItemOption3.Color = ColorCount;
		}
		else if (GameData.IsLure(strItemId))
		{
			var item = GameData.GetItemLure(strItemId);
			option1 = GameData.GetLureAttr1(strItemId);
			option2 = GameData.GetLureAttr2(strItemId);
			option3 = Localization.Get("#S7_Duration_Count", custCount);
			m_textItemOption3.Color = ColorCount;
		}
		else if (isPearl)
		{
			JewelleryData jewelinfo = GameData.GetJewelleryInfo(strItemId, 0);
			option1 = "#Jewel_Desc_Disassemble";
			int iSuffix = 0;

			if (jewelinfo.m_iPercentValue > 1)
			{
				iSuffix = jewelinfo.m_iPercentValue - 1;

				option1 = "#Jewel_Desc_Disassemble_0" + iSuffix.ToString();
			}
			m_textItemOption1.anchor = SpriteText.Anchor_Pos.Upper_Left;
			m_textItemOption1.gameObject.transform.localPosition = new Vector3(-20.2196f, 0.6f, -10f);
			m_textItemOption1.lineSpacing = 1.0f;
		}
		else if (GameData.IsEtc(strItemId))
		{
			var item = GameData.GetItemEtc(strItemId);
			option1 = string.Empty;
			option2 = string.Empty;
			option3 = Localization.Get("#S7_Duration_Count", custCount);
			m_textItemOption3.Color = ColorCount;

			// Boosters show their attribute. Gold and cash replace the count with a reward line,
			// and cash is also recoloured. Any other etc item keeps the count with a package
			// colour and empty options.
			if (IsBooster(item))
			{
				option1 = GameData.GetBoosterAttr1(strItemId);
				option2 = string.Empty;
			}
			else if (IsGold(item))
			{
				option3 = Localization.Get("#QuestRewardGold", custCount);
			}
			else if (IsCash(item))
			{
				option3 = Localization.Get("#QuestRewardCash", custCount);
				m_textItemOption3.color = ShopInfo.colorCash_TopBar;
			}
			else
			{
				m_textItemOption3.color = ShopInfo.colorPackageBG;
 				option1 = string.Empty;
				option2 = string.Empty;
			}
		}
		else if (GameData.IsMaterial(strItemId))
		{
			var item = GameData.GetItemMaterial(strItemId);
			option1 = "#LimitPass_MaterialDropDESC";
			option2 = string.Empty;
			option3 = Localization.Get("#S7_Duration_Count", custCount);
			m_textItemOption3.Color = ColorCount;
		}
		else
		{
			if (D.L)
			{
				Debug.LogWarning("Not found item : " + strItemId);
			}
		}

		
		m_textItemOption1.LocalizedText = option1;
		m_textItemOption2.LocalizedText = option2;
		m_textItemOption3.LocalizedText = option3;

		// The item view is built after the option texts are set and before the name.
		m_itemInfo.CreateItemInfo(m_itemData, false);

		m_textItemName.Color = GetTextNameColor(strItemId);

		// The first two option lines always end up grey.
		m_textItemOption1.Color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		m_textItemOption2.Color = new Color(0.5f, 0.5f, 0.5f, 1.0f);

		// An upgraded pearl gets a full jewellery name, built from a temporary EquipSocketItemInfo
		// carrying its ID and attribute text, unless that text starts with a newline. Every other
		// item uses its ID as the localization key.
		if (isPearl && m_itemData.m_iUpgrade > 0 && !m_itemData.m_strAttr.StartsWith("\n"))
		{
			EquipSocketItemInfo equipData = new EquipSocketItemInfo();
			equipData.m_strItemID = m_itemData.m_strItemID;
			equipData.m_strAttr = m_itemData.m_strAttr;
			m_textItemName.LocalizedText = GameData.LocalizationJewelleryFullName(equipData);
		}
		else
			m_textItemName.LocalizedText = m_itemData.m_strItemID;

		// ES and PR text is fitted to a single line, while other languages may wrap. Each fit
		// reads back the already localized Text.
		if (Localization.IsES || Localization.IsPR)
		{
			Localization.ResizeToSinglelineLocalizeText(m_textItemName, m_textItemName.Text);
			Localization.ResizeToSinglelineLocalizeText(m_textItemOption1, m_textItemOption1.Text);
			Localization.ResizeToSinglelineLocalizeText(m_textItemOption2, m_textItemOption2.Text);
			Localization.ResizeToSinglelineLocalizeText(m_textItemOption3, m_textItemOption3.Text);
		}
		else
		{
			Localization.ResizeMultilineLocalizedText(m_textItemName, m_textItemName.Text);
			Localization.ResizeMultilineLocalizedText(m_textItemOption1, m_textItemOption1.Text);
			Localization.ResizeMultilineLocalizedText(m_textItemOption2, m_textItemOption2.Text);
			Localization.ResizeMultilineLocalizedText(m_textItemOption3, m_textItemOption3.Text);
		}
	}

	private void SetTextDataForNamed()
	{
		// Same branching as SetTextData minus the pearl case, with the third line showing
		// m_iCountMax instead of a held count.
		string strItemId = m_namedRewardData.m_strID;
		string option1 = string.Empty;
		string option2 = string.Empty;
		string option3 = string.Empty;

		int countMax = m_namedRewardData.m_iCountMax;

		if (GameData.IsRod(strItemId))
		{
			var item = GameData.GetItemRod(strItemId);
			option1 = GameData.GetRodAttr1(strItemId, 0);
			option2 = GameData.GetRodAttr2(strItemId, 0);

			if (item.m_iGrade > 0)
			{
				option3 = Localization.Get("#S7_Option_Unknown", item.m_iGrade);
			}
			else
			{
				option3 = string.Empty;
			}
			m_textItemOption3.Color = ColorRodOption;
		}
		else if (GameData.IsReel(strItemId))
		{
			var item = GameData.GetItemReel(strItemId);
			option1 = GameData.GetReelAttr1(strItemId, 0);
			option2 = GameData.GetReelAttr2(strItemId, 0);

			if (item.m_iGrade > 0)
			{
				option3 = Localization.Get("#S7_Option_Unknown", item.m_iGrade);
			}
			else
			{
				option3 = string.Empty;
			}
			m_textItemOption3.Color = ColorRodOption;
		}
		else if (GameData.IsLine(strItemId))
		{
			var item = GameData.GetItemLine(strItemId);
			option1 = GameData.GetLineAttr1(strItemId);
			option2 = GameData.GetLineAttr2(strItemId);
			option3 = Localization.Get("#NamedReward_CountMax", countMax);
			m_textItemOption3.Color = ColorCount;
		}
		else if (GameData.IsLure(strItemId))
		{
			var item = GameData.GetItemLure(strItemId);
			option1 = GameData.GetLureAttr1(strItemId);
			option2 = GameData.GetLureAttr2(strItemId);
			option3 = Localization.Get("#NamedReward_CountMax", countMax);
			m_textItemOption3.Color = ColorCount;
		}
		else if (GameData.IsEtc(strItemId))
		{
			var item = GameData.GetItemEtc(strItemId);
			option1 = string.Empty;
			option2 = string.Empty;
			option3 = Localization.Get("#NamedReward_CountMax", countMax);
			m_textItemOption3.Color = ColorCount;

			if (IsBooster(item))
			{
				option1 = GameData.GetBoosterAttr1(strItemId);
				option2 = string.Empty;
			}
			else if (IsGold(item))
			{
				option3 = Localization.Get("#QuestRewardGold", countMax);
			}
			else if (IsCash(item))
			{
				option3 = Localization.Get("#QuestRewardCash", countMax);
				m_textItemOption3.color = ShopInfo.colorCash_TopBar;
			}
			else
			{
				m_textItemOption3.color = ShopInfo.colorPackageBG;
				option1 = string.Empty;
				option2 = string.Empty;
			}
			m_textItemOption3.Color = ColorCount;
			m_textItemOption3.Color = ColorCount;
		}
		else if (GameData.IsMaterial(strItemId))
		{
			var item = GameData.GetItemMaterial(strItemId);
			option1 = "#LimitPass_MaterialDropDESC";
			option2 = string.Empty;
			option3 = Localization.Get("#NamedReward_CountMax", countMax);
			m_textItemOption3.Color = ColorCount;
		}
		else
		{
			if (D.L)
			{
				Debug.LogWarning("Not found item : " + strItemId);
			}
		}

		// Here the grey colours are set before the texts rather than after.
		m_textItemOption1.Color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		m_textItemOption2.Color = new Color(0.5f, 0.5f, 0.5f, 1.0f);

		m_textItemOption1.LocalizedText = option1;
		m_textItemOption2.LocalizedText = option2;
		m_textItemOption3.LocalizedText = option3;

		
		// CreateItemInfo takes a FishingItem, so a new one carrying only the reward's ID is
		// passed, with its other fields left at their defaults.
		FishingItem fishingItem = new FishingItem();
		fishingItem.m_strItemID = m_namedRewardData.m_strID;
		m_itemInfo.CreateItemInfo(fishingItem, false);

		m_textItemName.Color = GetTextNameColor(strItemId);

		m_textItemName.LocalizedText = strItemId;
		// Named rewards always use multiline fitting, whatever the language.
		Localization.ResizeMultilineLocalizedText(m_textItemName, m_textItemName.Text);
		Localization.ResizeMultilineLocalizedText(m_textItemOption1, m_textItemOption1.Text);
		Localization.ResizeMultilineLocalizedText(m_textItemOption2, m_textItemOption2.Text);
		Localization.ResizeMultilineLocalizedText(m_textItemOption3, m_textItemOption3.Text);
	}

	/// <summary>
	/// Takes the name colour from the item's grade, except that cash and gold are treated as grade
	/// 0.
	/// </summary>
	private Color GetTextNameColor(string strID)
	{
		int grade = GameData.GetGrade(strID);
		if (GameData.IsCash(strID) || GameData.IsGold(strID))
		{
			grade = 0;
		}
		return ShopInfo.GetGradeColor(grade);
	}
}
