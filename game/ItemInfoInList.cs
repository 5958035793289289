/*
 * Fills one row of an item list with an icon, a name and three option lines, built from an item ID
 * and a count. Each of the four Init overloads stores its source, applies an optional width, then
 * fills the texts. The NamedRewardItem overload uses SetTextDataForNamed, and every other overload
 * goes through SetTextData. In those two methods the item category picks the option strings, the
 * grade, and the colors of the name and the third line. SetSingleTextColor can then replace the
 * grade-based name color with a single color chosen by category.
 */
using UnityEngine;

public class ItemInfoInList : MonoBehaviour
{
	public SpriteBase  m_imgBG;
	public SpriteBase  m_imgBGInfo;
	public Transform   m_tmLeft;
	public Transform   m_tmRight;
	public SpriteText  m_textItemName;
	public SpriteText  m_textItemOption1;
	public SpriteText  m_textItemOption2;
	public SpriteText  m_textItemOption3;
	public CommonItemInfoManager   m_itemInfoManager;

	/// <summary>
	/// ColorCount is the default color of the third option line and is used for counts;
	/// ColorRodOption is used on that line for rods and reels.
	/// </summary>
	Color ColorCount    = new Color(1f, 0.87f, 0.44f);
	Color ColorRodOption = new Color(0.26f, 0.59f, 0.87f);    // 낚시대, 릴

	/// <summary>
	/// Each Init overload sets only its own source field, and the other fields keep earlier values.
	/// m_itemData drives SetTextData, m_namedRewardData drives SetTextDataForNamed, and m_data is
	/// only stored.
	/// </summary>
	private BoxData m_data = null;
	private FishingItem m_itemData = null;
	private NamedRewardItem m_namedRewardData = null;

	void Start()
	{
	}

	void Update()
	{
	}
	
	/// <summary>
	/// All overloads run the same steps in the same order: width, then text, then the optional
	/// single color. Because of that order, the single-color pass overwrites the grade color that
	/// the text pass gave the name.
	/// </summary>
	public void Init( string strItemId, int iItemCnt, bool setSingleTextColor = false, float resizeWidth = 0.0f )
	{
		// Only the ID and count are filled here, so the jewel naming in SetTextData sees only the
		// FishingItem defaults for upgrade and attribute.
		m_itemData = new FishingItem();

		m_itemData.m_strItemID	= strItemId;
		m_itemData.m_iCount		= iItemCnt;

		SetWidth( resizeWidth );
		SetTextData();
		if( setSingleTextColor == true )
		{
			SetSingleTextColor( m_itemData.m_strItemID );
		}
	}

	public void Init( BoxData data, bool setSingleTextColor = false, float resizeWidth = 0.0f )
	{
		m_data = data;

		m_itemData = new FishingItem();

		m_itemData.m_strItemID				= data.m_strItemId;
		m_itemData.m_iCount					= data.m_iItemCount;

		SetWidth( resizeWidth );
		SetTextData();
		if( setSingleTextColor == true )
		{
			SetSingleTextColor( m_itemData.m_strItemID );
		}
	}

	public void Init( FishingItem data, bool setSingleTextColor = false, float resizeWidth = 0.0f )
	{
		// The caller's item is used as given, so its m_iUpgrade and m_strAttr reach the jewel
		// branch of SetTextData.
		m_itemData = data;

		SetWidth( resizeWidth );
		SetTextData();
		if( setSingleTextColor == true )
		{
			SetSingleTextColor( m_itemData.m_strItemID );
		}
	}

	public void Init( NamedRewardItem data, bool setSingleTextColor = false, float resizeWidth = 0.0f )
	{
		// Named rewards show the reward's maximum count in place of a held count.
		m_namedRewardData = data;

		SetWidth( resizeWidth );
		SetTextDataForNamed();
		if( setSingleTextColor == true )
		{
			SetSingleTextColor( m_namedRewardData.m_strID );
		}
	}

	/// <summary>
	/// A width of zero or less keeps the prefab layout. For width 72, fWidthSize is 92 - 72 = 20
	/// and fWidthPos is 10. The background becomes 72 wide and the info background shrinks by 20.
	/// Left moves +10, right moves -10, and the icon manager moves +10, so both sides pull in by
	/// half the change. A width above 92 gives negative values and widens the row.
	/// </summary>
	void SetWidth( float width )
	{
		if( width <= 0.0f )
			return;

		float fDefaultWidth = 92.0f;

		float fWidthSize = fDefaultWidth - width;

		float fWidthPos = fWidthSize / 2.0f;

		m_imgBG.SetWidth( width );
		m_imgBGInfo.SetWidth( m_imgBGInfo.width - fWidthSize );

		TransformUtil.LocalPositionX( m_tmLeft.transform, m_tmLeft.transform.localPosition.x + fWidthPos );
		TransformUtil.LocalPositionX( m_tmRight.transform, m_tmRight.transform.localPosition.x - fWidthPos );
		TransformUtil.LocalPositionX( m_itemInfoManager.transform, m_itemInfoManager.transform.localPosition.x + fWidthPos );	
	}

	/// <summary>
	/// Starts from ColorCount and overrides it by category. Rods and reels get the rod color. Cash
	/// gets the top-bar cash color. Etc items that are not booster, gold or cash get the package
	/// color. The name then copies whichever color option 3 ends up with.
	/// </summary>
	void SetSingleTextColor( string strItemId )
	{
		m_textItemOption3.Color = ColorCount;

		if ( GameData.IsRod( strItemId  ) == true )
		{
			m_textItemOption3.Color = ColorRodOption;
		}
		else if ( GameData.IsReel( strItemId ) == true )
		{
			m_textItemOption3.Color = ColorRodOption;
		}
		else if ( GameData.IsLine( strItemId ) == true )
		{
			m_textItemOption3.Color = ColorCount;
		}
		else if ( GameData.IsLure( strItemId ) == true )
		{
			m_textItemOption3.Color = ColorCount;
		}
		else if ( GameData.IsEtc( strItemId ) == true )
		{
			m_textItemOption3.Color = ColorCount;
			// Boosters and gold keep the ColorCount set just above.
			if ( GameData.IsBooster( strItemId ) == true )
			{	
			}
			else if ( GameData.IsGold( strItemId ) == true )
			{
			}
			else if ( GameData.IsCash( strItemId ) == true )
			{
				m_textItemOption3.color = ShopInfo.colorCash_TopBar;
			}
			else
			{
				m_textItemOption3.color = ShopInfo.colorPackageBG;
			}
		}
		else if ( GameData.IsMaterial( strItemId ) == true )
		{
			m_textItemOption3.Color = ColorCount;
		}

		m_textItemName.Color = m_textItemOption3.Color;
	}

	/// <summary>
	/// These three helpers wrap the GameData checks on an etc record's own ID.
	/// </summary>
	bool IsBooster( ItemEtcData data )
	{
		return GameData.IsBooster( data.m_strID );
	}
	
	bool IsCash( ItemEtcData data )
	{
		return GameData.IsCash( data.m_strID );
	}
	
	bool IsGold( ItemEtcData data )
	{
		return GameData.IsGold( data.m_strID );
	}

	// 아이템 생성
	void SetTextData()
	{
		// Categories are tested in a fixed order: rod, reel, line, lure, pearl, etc, material. The
		// first match wins. Each branch sets three option strings and iLevelColor, and the shared
		// code at the end applies them to the texts, icon and name.
		string strItemId = m_itemData.m_strItemID;

		string strOption1 = string.Empty;
		string strOption2 = string.Empty;
		string strOption3 = string.Empty;

		// The pearl branch is tested before the etc branch, so an ID that matches both takes the
		// jewel path.
		bool isJewelly = GameData.IsPearl( strItemId );

		int iItemCount = m_itemData.m_iCount;
		int iLevelColor = 0;
		int iLevel = 0;

		// This reset keeps a color left from an earlier call from carrying over when a branch does
		// not set one.
		m_textItemOption3.Color = ColorCount;

		if ( GameData.IsRod( strItemId ) == true )
		{
			ItemRodData rodData = GameData.GetItemRod( strItemId );

			iLevelColor = rodData.m_iGrade;
			iLevel = iLevelColor;

			strOption1 = GameData.GetRodAttr1( strItemId, 0 );
			strOption2 = GameData.GetRodAttr2( strItemId, 0 );

			// Grade 0 leaves the third line blank; a grade of 3, for example, formats
			// "#S7_Option_Unknown" with 3.
			if ( rodData.m_iGrade > 0)
			{
				strOption3 = Localization.Get( "#S7_Option_Unknown", rodData.m_iGrade );
			}
			else
			{	
				strOption3 = string.Empty;
			}

			m_textItemOption3.Color = ColorRodOption;
		}
		else if ( GameData.IsReel( strItemId ) == true )
		{
			ItemReelData reelData = GameData.GetItemReel( strItemId );

			iLevelColor = reelData.m_iGrade;
			iLevel = iLevelColor;

			strOption1 = GameData.GetReelAttr1( strItemId, 0 );
			strOption2 = GameData.GetReelAttr2( strItemId, 0 );

			if ( reelData.m_iGrade > 0)
			{
				strOption3 = Localization.Get( "#S7_Option_Unknown", reelData.m_iGrade );
			}
			else
			{
				strOption3 = string.Empty;
			}

			m_textItemOption3.Color = ColorRodOption;
		}
		else if ( GameData.IsLine( strItemId ) == true )
		{
			ItemLineData lineData = GameData.GetItemLine( strItemId );

			iLevelColor = lineData.m_iGrade;
			iLevel = iLevelColor;
			
			strOption1 = GameData.GetLineAttr1( strItemId );
			strOption2 = GameData.GetLineAttr2( strItemId );
			// Consumable-type items show the held count, so a count of 5 formats
			// "#S7_Duration_Count" with 5.
			strOption3 = Localization.Get( "#S7_Duration_Count", iItemCount );

			m_textItemOption3.Color = ColorCount;
		}
		else if ( GameData.IsLure( strItemId ) == true )
		{
			ItemBaitData lureData = GameData.GetItemLure( strItemId );

			iLevelColor = lureData.m_iGrade;
			iLevel = iLevelColor;

			strOption1 = GameData.GetLureAttr1( strItemId );
			strOption2 = GameData.GetLureAttr2( strItemId );
			strOption3 = Localization.Get( "#S7_Duration_Count", iItemCount );

			m_textItemOption3.Color = ColorCount;
		}
		else if(isJewelly == true)
		{
			JewelleryData jewelleryData = GameData.GetJewelleryInfo( strItemId, 0 );
            strOption1 = "#Jewel_Desc_Disassemble";
			// Jewel grade comes from the item's upgrade level rather than from a table record, and
			// options 2 and 3 stay empty.
			iLevelColor = m_itemData.m_iUpgrade;

			int nIndex = 0;
            // A percent value of 3 gives nIndex 2 and the key "#Jewel_Desc_Disassemble_02". A
            // value of 1 or less keeps the base key.
            if (jewelleryData.m_iPercentValue > 1)
            {
                nIndex = jewelleryData.m_iPercentValue-1;
                strOption1 = "#Jewel_Desc_Disassemble" + "_0" + nIndex.ToString();
            }

            // Option 1 is re-anchored to the upper left, moved to a fixed spot and given line
            // spacing 1. No other branch undoes these changes.
            m_textItemOption1.anchor = SpriteText.Anchor_Pos.Upper_Left;
            m_textItemOption1.gameObject.transform.localPosition = new Vector3( -20.2196f, 0.6f, -10f );
            m_textItemOption1.lineSpacing = 1f;
		}
		else if ( GameData.IsEtc( strItemId ) == true )
		{
			ItemEtcData etcData = GameData.GetItemEtc( strItemId );

			iLevelColor = etcData.m_iGrade;
			iLevel = iLevelColor;

			strOption1 = string.Empty;
			strOption2 = string.Empty;
			strOption3 = Localization.Get( "#S7_Duration_Count", iItemCount );
			m_textItemOption3.Color = ColorCount;

			// Etc items start with the count line, then subtypes adjust it. Boosters get a
			// description, gold and cash get their own reward text, and everything else gets the
			// package color with both description lines blank.
			if ( IsBooster( etcData ) == true )
			{
				strOption1 = GameData.GetBoosterAttr1( strItemId );
				strOption2 = string.Empty;

				iLevelColor = etcData.m_iGrade;
				iLevel		= iLevelColor;
			}
			else if ( IsGold( etcData ) == true )
			{
				strOption3 = Localization.Get( "#QuestRewardGold", iItemCount );
				
				iLevel	= iLevelColor;
			}
			else if ( IsCash( etcData ) == true )
			{
				strOption3 = Localization.Get( "#QuestRewardCash", iItemCount );

				m_textItemOption3.color = ShopInfo.colorCash_TopBar;
				// Cash uses grade 0, so its name and icon take the grade-0 colors.
				iLevelColor = 0;
				iLevel		= iLevelColor;
			}			
			else
			{	if(strItemId == "Ie_0005_01" || strItemId == "Ie_0004_01" || strItemId == "Ie_0003_01" || 
					strItemId == "Ie_0002_01" || strItemId == "Ie_0001_01" || strItemId == "Ie_9996_01" )
				{
					iLevel = 0;
				}
				m_textItemOption3.color = ShopInfo.colorPackageBG;
				strOption1 = string.Empty;
				strOption2 = string.Empty;
			}
		}
		else if ( GameData.IsMaterial( strItemId ) == true )
		{
			ItemMaterialData materialData = GameData.GetItemMaterial( strItemId );

			iLevelColor = materialData.m_iGrade;
			iLevel = 0;
			
			strOption1 = "#LimitPass_MaterialDropDESC";
			strOption2 = string.Empty;
			strOption3 = Localization.Get( "#S7_Duration_Count", iItemCount );

			m_textItemOption3.Color = ColorCount;
		}
		else
		{
			// For an unknown ID the warning appears only when D.L is set. The code below still
			// runs with empty options and grade 0.
			if( D.L )
				Debug.LogWarning( "Not found item : " + strItemId );
		}

		// Option strings are either localization keys or text that Localization.Get has already
		// formatted; both go through LocalizedText.
		m_textItemOption1.LocalizedText = strOption1 ;
		m_textItemOption2.LocalizedText = strOption2 ;
		m_textItemOption3.LocalizedText = strOption3 ;

		Color clrGrade = ShopInfo.GetGradeOutlineColor(iLevelColor);		
        // The icon is loaded with the same grade that picks the name color.
        m_itemInfoManager.LoadCommonItemInfo(strItemId, iLevelColor, string.Empty, 0, false);

		m_textItemName.Color = ShopInfo.GetGradeColor(iLevelColor);

		// Description lines are always grey, whatever color a branch set earlier; only option 3
		// keeps its branch color.
		m_textItemOption1.Color = new Color( 0.5f, 0.5f, 0.5f, 1f );
		m_textItemOption2.Color = new Color( 0.5f, 0.5f, 0.5f, 1f );

		// A jewel with an upgrade above 0 and an attribute not starting with a newline gets a full
		// name built from ID and attribute. Every other item shows its ID as the name key.
		if( isJewelly == true && iLevelColor > 0 && m_itemData.m_strAttr.StartsWith("\n") == false)
		{
			EquipSocketItemInfo strJewelData = new EquipSocketItemInfo();

			strJewelData.m_strItemID = m_itemData.m_strItemID;  
			strJewelData.m_strAttr = m_itemData.m_strAttr;

			m_textItemName.LocalizedText= GameData.LocalizationJewelleryFullName(strJewelData);
		}
		else
		{
			m_textItemName.LocalizedText = m_itemData.m_strItemID;
		}

		// Spanish and Portuguese text is fit onto one line; other languages may wrap.
		if (Localization.IsES || Localization.IsPR)
		{
			Localization.ResizeToSinglelineLocalizeText (m_textItemName, m_textItemName.Text);
			Localization.ResizeToSinglelineLocalizeText (m_textItemOption1, m_textItemOption1.Text);
			Localization.ResizeToSinglelineLocalizeText (m_textItemOption2, m_textItemOption2.Text);
			Localization.ResizeToSinglelineLocalizeText (m_textItemOption3, m_textItemOption3.Text);
		}
		else
		{
			Localization.ResizeMultilineLocalizedText (m_textItemName, m_textItemName.Text);
			Localization.ResizeMultilineLocalizedText (m_textItemOption1, m_textItemOption1.Text);
			Localization.ResizeMultilineLocalizedText (m_textItemOption2, m_textItemOption2.Text);
			Localization.ResizeMultilineLocalizedText (m_textItemOption3, m_textItemOption3.Text);
		}

	}

	/// <summary>
	/// Works like SetTextData with these differences: counts show the reward's maximum count
	/// through "#NamedReward_CountMax", there is no pearl branch, the name is always the ID, and
	/// the text is always resized for multiple lines.
	/// </summary>
	void SetTextDataForNamed()
	{
		string strItemId = m_namedRewardData.m_strID;

		string strOption1 = string.Empty;
		string strOption2 = string.Empty;
		string strOption3 = string.Empty;

		int iItemCountMax = m_namedRewardData.m_iCountMax;
		int iLevelColor = 0;
		int iLevel = 0;

		if ( GameData.IsRod( strItemId ) == true )
		{
			ItemRodData rodData = GameData.GetItemRod( strItemId );

			iLevelColor = rodData.m_iGrade;
			iLevel = iLevelColor;

			strOption1 = GameData.GetRodAttr1( strItemId, 0 );
			strOption2 = GameData.GetRodAttr2( strItemId, 0 );

			if ( rodData.m_iGrade > 0)
			{
				strOption3 = Localization.Get( "#S7_Option_Unknown", rodData.m_iGrade );
			}
			else
			{	
				strOption3 = string.Empty;
			}

			m_textItemOption3.Color = ColorRodOption;
		}
		else if ( GameData.IsReel( strItemId ) == true )
		{
			ItemReelData reelData = GameData.GetItemReel( strItemId );

			iLevelColor = reelData.m_iGrade;
			iLevel = iLevelColor;

			strOption1 = GameData.GetReelAttr1( strItemId, 0 );
			strOption2 = GameData.GetReelAttr2( strItemId, 0 );

			if ( reelData.m_iGrade > 0)
			{
				strOption3 = Localization.Get( "#S7_Option_Unknown", reelData.m_iGrade );
			}
			else
			{
				strOption3 = string.Empty;
			}

			m_textItemOption3.Color = ColorRodOption;
		}
		else if ( GameData.IsLine( strItemId ) == true )
		{
			ItemLineData lineData = GameData.GetItemLine( strItemId );

			iLevelColor = lineData.m_iGrade;
			iLevel = iLevelColor;
			
			strOption1 = GameData.GetLineAttr1( strItemId );
			strOption2 = GameData.GetLineAttr2( strItemId );
			strOption3 = Localization.Get( "#NamedReward_CountMax", iItemCountMax );

			m_textItemOption3.Color = ColorCount;
		}
		else if ( GameData.IsLure( strItemId ) == true )
		{
			ItemBaitData lureData = GameData.GetItemLure( strItemId );

			iLevelColor = lureData.m_iGrade;
			iLevel = iLevelColor;

			strOption1 = GameData.GetLureAttr1( strItemId );
			strOption2 = GameData.GetLureAttr2( strItemId );
			strOption3 = Localization.Get( "#NamedReward_CountMax", iItemCountMax );

			m_textItemOption3.Color = ColorCount;
		}
		else if ( GameData.IsEtc( strItemId ) == true )
		{
			ItemEtcData etcData = GameData.GetItemEtc( strItemId );

			iLevelColor = etcData.m_iGrade;
			iLevel = iLevelColor;

			strOption1 = string.Empty;
			strOption2 = string.Empty;
			strOption3 = Localization.Get( "#NamedReward_CountMax", iItemCountMax );
			m_textItemOption3.Color = ColorCount;

			if ( IsBooster( etcData ) == true )
			{
				strOption1 = GameData.GetBoosterAttr1( strItemId );
				strOption2 = string.Empty;

				iLevelColor = etcData.m_iGrade;
				iLevel		= iLevelColor;
			}
			else if ( IsGold( etcData ) == true )
			{
				// Unlike SetTextData, gold here forces grade 0.
				strOption3 = Localization.Get( "#QuestRewardGold", iItemCountMax );
				
				iLevelColor = 0;
				iLevel		= iLevelColor;
			}
			else if ( IsCash( etcData ) == true )
			{
				strOption3 = Localization.Get( "#QuestRewardCash", iItemCountMax );

				m_textItemOption3.color = ShopInfo.colorCash_TopBar;
				iLevelColor = 0;
				iLevel		= iLevelColor;
			}		
			else
			{
				if(strItemId == "Ie_0005_01" || strItemId == "Ie_0004_01" || strItemId == "Ie_0003_01" || 
					strItemId == "Ie_0002_01" || strItemId == "Ie_0001_01" || strItemId == "Ie_9996_01" )
				{
					iLevel = 0;
				}
				m_textItemOption3.color = ShopInfo.colorPackageBG;
				strOption1 = string.Empty;
				strOption2 = string.Empty;
			}

			m_textItemOption3.Color = ColorCount;
			m_textItemOption3.Color = ColorCount;
		}
		else if ( GameData.IsMaterial( strItemId ) == true )
		{
			ItemMaterialData materialData = GameData.GetItemMaterial( strItemId );

			iLevelColor = materialData.m_iGrade;
			iLevel = 0;
			
			strOption1 = "#LimitPass_MaterialDropDESC";
			strOption2 = string.Empty;
			strOption3 =  Localization.Get( "#NamedReward_CountMax", iItemCountMax );

			m_textItemOption3.Color = ColorCount;
		}
		else
		{
			if( D.L )
				Debug.LogWarning( "Not found item : " + strItemId );
		}

		// Grey is set before the text here, the reverse of SetTextData's order.
		m_textItemOption1.Color = new Color( 0.5f, 0.5f, 0.5f, 1f );
		m_textItemOption2.Color = new Color( 0.5f, 0.5f, 0.5f, 1f );
		
		m_textItemOption1.LocalizedText = strOption1 ;
		m_textItemOption2.LocalizedText = strOption2 ;
		m_textItemOption3.LocalizedText = strOption3 ;

		Color clrGrade = ShopInfo.GetGradeOutlineColor(iLevelColor);		
		m_itemInfoManager.LoadCommonItemInfo(strItemId, iLevelColor, string.Empty, 0, false);

		m_textItemName.Color = ShopInfo.GetGradeColor(iLevelColor);


		m_textItemName.LocalizedText = strItemId;

		Localization.ResizeMultilineLocalizedText (m_textItemName, m_textItemName.Text);
		Localization.ResizeMultilineLocalizedText (m_textItemOption1, m_textItemOption1.Text);
		Localization.ResizeMultilineLocalizedText (m_textItemOption2, m_textItemOption2.Text);
		Localization.ResizeMultilineLocalizedText (m_textItemOption3, m_textItemOption3.Text);
	}
}
