/*
 * Fills one row of an item list from a box entry, an inventory item or a named reward. Each Init
 * stores its source and calls SetTextData, or SetTextDataForNamed for named rewards. Both look up
 * the item by type and pick up to three description strings and a grade. They then set stars,
 * grade colour, icon and texts and resize the texts. LoadItemIcon instantiates the icon under the
 * grade frame and adds a maker badge when the shop data asks for one.
 */
using UnityEngine;


public class PopupEquipResolveItem : MonoBehaviour
{
	public SpriteRoot	m_imgItemGrade;
	public SpriteText	m_textItemName;
	public SpriteText	m_textItemOption1;
	public SpriteText	m_textItemOption3;
	
	public GameObject[]	m_arrObjStar;
	
	private BoxData		m_data;
	private FishingItem m_itemData = null;
	private NamedRewardItem m_namedRewardData = null;
	private GameObject	m_objItemIcon;
	
	/// <summary>
	/// Colour for count lines (line, lure and etc items); ColorRodOption is used for the option
	/// lines of rods and reels.
	/// </summary>
	private Color	ColorCount 		= new Color( 1f, 0.87f, 0.44f );
	private Color	ColorRodOption 	= new Color( 0.26f, 0.59f, 0.87f );

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Wraps the box entry in a new FishingItem that carries only the id and count, so SetTextData
	/// can treat box and inventory items alike.
	/// </summary>
	public void Init( BoxData data )
	{
		m_data = data;
		m_itemData = new FishingItem();
		m_itemData.m_strItemID = data.m_strItemId;
		m_itemData.m_iCount = data.m_iItemCount;
		SetTextData();
	}

	public void Init( FishingItem data )
	{
		m_itemData = data;
		SetTextData();
	}

	public void Init( NamedRewardItem data )
	{
		m_namedRewardData = data;
		SetTextDataForNamed();
	}

	private bool IsBooster( ItemEtcData data )
	{
		return GameData.IsBooster( data.m_strID );
	}
	/// <summary>
	/// The first matching type wins. Rods and reels show the unknown-option line only when grade is
	/// above 0. Lines, lures and etc items show the count. Pearls set only option1 and keep grade
	/// 0, so no stars are shown.
	/// </summary>
	void SetTextData()
	{
		string strID = m_itemData.m_strItemID;
		string strOption1 = string.Empty;
		string strOption2 = string.Empty;
		string strOption3 = string.Empty;
		int iCount = m_itemData.m_iCount;
		int grade = 0;

		if(GameData.IsRod(strID))
		{
			ItemRodData item = GameData.GetItemRod(strID);
			grade = item.m_iGrade;
			strOption1 = GameData.GetRodAttr1(strID, 0);
			strOption2 = GameData.GetRodAttr2(strID, 0);
			if ( item.m_iGrade > 0 )
			{
				// For example, grade 3 formats the unknown-option text with 3.
				strOption3 = Localization.Get( "#S7_Option_Unknown", item.m_iGrade );
			}
			else
			{
				strOption3 = string.Empty;
			}

			m_textItemOption3.Color = ColorRodOption;
		}
		else if(GameData.IsReel(strID))
		{
			ItemReelData item = GameData.GetItemReel(strID);
			grade = item.m_iGrade;
			strOption1 = GameData.GetReelAttr1(strID, 0);
			strOption2 = GameData.GetReelAttr2(strID, 0);
			if ( item.m_iGrade > 0 )
			{
				strOption3 = Localization.Get( "#S7_Option_Unknown", item.m_iGrade );
			}
			else
			{
				strOption3 = string.Empty;
			}
			m_textItemOption3.Color = ColorRodOption;
		}
		else if(GameData.IsLine(strID))
		{
			ItemLineData item = GameData.GetItemLine(strID);
			grade = item.m_iGrade;
			strOption1 = GameData.GetLineAttr1(strID);
			strOption2 = GameData.GetLineAttr2(strID);
			strOption3 = Localization.Get( "#S7_Duration_Count", iCount );
			m_textItemOption3.Color = ColorCount;
		}
		else if(GameData.IsLure(strID))
		{
			ItemBaitData item = GameData.GetItemLure(strID);
			grade = item.m_iGrade;
			strOption1 = GameData.GetLureAttr1(strID);
			strOption2 = GameData.GetLureAttr2(strID);
			strOption3 = Localization.Get( "#S7_Duration_Count", iCount );
			m_textItemOption3.Color = ColorCount;
		}
		else if(GameData.IsPearl(strID))
		{
			JewelleryData item = GameData.GetJewelleryInfo(strID, 0);

			strOption1 = "#Jewel_Desc_Disassemble";

			int grow = 0;
			// A percent value of 1 or less keeps the base key. For example, value 3 gives grow 2
			// and the key ending in _02.
			if ( item.m_iPercentValue > 1 )
			{
				grow = item.m_iPercentValue-1;
				strOption1 = "#Jewel_Desc_Disassemble_0"+grow;
			}


			// Pearl descriptions are anchored top-left at a fixed position with line spacing 1;
			// the other branches leave this layout unchanged.
			m_textItemOption1.anchor = SpriteText.Anchor_Pos.Upper_Left;
			m_textItemOption1.gameObject.transform.localPosition = new Vector3( -20.2196f, 0.6f, -10f );
			m_textItemOption1.lineSpacing = 1;
		}
		else if(GameData.IsEtc(strID))
		{
			ItemEtcData item = GameData.GetItemEtc(strID);
			grade = item.m_iGrade;
			
			if ( this.IsBooster( item ) )
			{
				strOption1 = GameData.GetBoosterAttr1(strID);
				strOption2 = string.Empty;
			}
			else
			{
				strOption1 = string.Empty;
				strOption2 = string.Empty;
			}
			
			strOption3 = Localization.Get( "#S7_Duration_Count", iCount );
			m_textItemOption3.Color = ColorCount;
		}
		else
		{
			// An unknown id keeps empty texts and grade 0, so all stars are hidden and the outline
			// uses the grade-0 colour.
			if(D.L)
			{
				Debug.LogWarning("Not found item : "+strID);
			}
		}
		
		SetStarGrade( grade );

		m_textItemOption1.LocalizedText = strOption1;
		m_textItemOption3.LocalizedText = strOption3;


		Color color = ShopInfo.GetGradeOutlineColor( grade );
		m_imgItemGrade.Color = color;
		
		this.LoadItemIcon(strID);
		
		// These colours are set after the type branches, so the name is always white and option1
		// always gray, whatever the type.
		m_textItemName.Color = new Color( 1f, 1f, 1f, 1f );
		m_textItemOption1.Color = new Color( 0.5f, 0.5f, 0.5f, 1f );


		// no text overlenth.
		m_textItemName.LocalizedText = m_itemData.m_strItemID;

		// When Localization.IsES or IsPR holds, texts are fitted to fixed line counts: 3 for the
		// name and 2 for each option line. Otherwise the multiline resize is used.
		if ( Localization.IsES || Localization.IsPR )
		{
			Localization.ResizeToCustomLineLocalizedText( m_textItemName, m_textItemName.Text, 3 );
			Localization.ResizeToCustomLineLocalizedText( m_textItemOption1, m_textItemOption1.Text, 2 );
			Localization.ResizeToCustomLineLocalizedText( m_textItemOption3, m_textItemOption3.Text, 2 );
		}
		else
		{
			Localization.ResizeMultilineLocalizedText( m_textItemName, m_textItemName.Text );
			Localization.ResizeMultilineLocalizedText( m_textItemOption1, m_textItemOption1.Text );
			Localization.ResizeMultilineLocalizedText( m_textItemOption3, m_textItemOption3.Text );
		}
	}

	/// <summary>
	/// Follows SetTextData for named rewards, but has no pearl case of its own. For line, lure and
	/// etc items the third line shows m_iCountMax. The name takes the grade colour instead of
	/// white, and option1's colour is not set here.
	/// </summary>
	void SetTextDataForNamed()
	{
		string strID = m_namedRewardData.m_strID;
		string strCount = string.Empty;
		string strCountMax = string.Empty;
		string strString = string.Empty;
		int iCountMax = m_namedRewardData.m_iCountMax;
		int grade = 0;
		
		if(GameData.IsRod(strID))
		{
			ItemRodData item = GameData.GetItemRod(strID);
			grade = item.m_iGrade;
			strCount = GameData.GetRodAttr1(strID, 0);
			strString = GameData.GetRodAttr2(strID, 0);
			if ( item.m_iGrade > 0 )
			{
				strCountMax = Localization.Get( "#S7_Option_Unknown", item.m_iGrade );
			}
			else
			{
				strCountMax = string.Empty;
			}
			
			m_textItemOption3.Color = ColorRodOption;
		}
		else if(GameData.IsReel(strID))
		{
			ItemReelData item = GameData.GetItemReel(strID);
			grade = item.m_iGrade;
			strCount = GameData.GetReelAttr1(strID, 0);
			strString = GameData.GetReelAttr2(strID, 0);
			if ( item.m_iGrade > 0 )
			{
				strCountMax = Localization.Get( "#S7_Option_Unknown", item.m_iGrade );
			}
			else
			{
				strCountMax = string.Empty;
			}
			m_textItemOption3.Color = ColorRodOption;
		}
		else if(GameData.IsLine(strID))
		{
			ItemLineData item = GameData.GetItemLine(strID);
			grade = item.m_iGrade;
			strCount = GameData.GetLineAttr1(strID);
			strString = GameData.GetLineAttr2(strID);
			strCountMax = Localization.Get( "#NamedReward_CountMax", iCountMax );
			m_textItemOption3.Color = ColorCount;
		}
		else if(GameData.IsLure(strID))
		{
			ItemBaitData item = GameData.GetItemLure(strID);
			grade = item.m_iGrade;
			strCount = GameData.GetLureAttr1(strID);
			strString = GameData.GetLureAttr2(strID);
			strCountMax = Localization.Get( "#NamedReward_CountMax", iCountMax );
			m_textItemOption3.Color = ColorCount;
		}
		else if(GameData.IsEtc(strID))
		{
			ItemEtcData item = GameData.GetItemEtc(strID);
			grade = item.m_iGrade;
			
			if ( this.IsBooster( item ) )
			{
				strCount = GameData.GetBoosterAttr1(strID);
				strString = string.Empty;
			}
			else
			{
				strCount = string.Empty;
				strString = string.Empty;
			}
			
			strCountMax = Localization.Get( "#NamedReward_CountMax", iCountMax );
			m_textItemOption3.Color = ColorCount;
		}
		else
		{
			if(D.L)
			{
				Debug.LogWarning("Not found item : "+strID);
			}
		}
		
		SetStarGrade( grade );
		
		m_textItemOption1.LocalizedText = strCount;
		m_textItemOption3.LocalizedText = strCountMax;
		
		
		Color color = ShopInfo.GetGradeOutlineColor( grade );
		m_imgItemGrade.Color = color;
		
		this.LoadItemIcon(strID);
		
		m_textItemName.Color = color;;
		
		
		// no text overlength.
		m_textItemName.LocalizedText = strID;
		Localization.ResizeMultilineLocalizedText( m_textItemName, m_textItemName.Text );
		Localization.ResizeMultilineLocalizedText( m_textItemOption1, m_textItemOption1.Text );
		Localization.ResizeMultilineLocalizedText( m_textItemOption3, m_textItemOption3.Text );
	}




	/// <summary>
	/// Uses layers instead of SetActive and applies them recursively: stars below grade go to the
	/// visible non-input layer, the rest to the hidden layer. For example, grade 2 shows stars 0
	/// and 1.
	/// </summary>
	void SetStarGrade( int grade )
	{
		for (int i=0; i<m_arrObjStar.Length; ++i)
		{
			if ( i >= grade)
			{
				UnityUtil.SetLayerRecursively( m_arrObjStar[i], UnityLayer.Hide );
			}
			else
			{
				UnityUtil.SetLayerRecursively( m_arrObjStar[i], UnityLayer.Show_NoInput );
			}
		}
	}
	
	/// <summary>
	/// If the resource is missing, it logs and returns with no icon and no maker badge. Otherwise
	/// the icon is centred just in front of the grade frame at 0.6 scale, or 1.5 scale for
	/// jewellery.
	/// </summary>
	public void LoadItemIcon( string strItemId )
	{

		string iconPath = GameData.GetIconPath( strItemId );


		Object obj = Resources.Load( iconPath );

		if ( obj == null )
		{
			if(D.L)
			{
				Debug.LogWarning( "obj("+strItemId+") null" );
			}
			return;
		}
		m_objItemIcon = Instantiate( obj ) as GameObject;

		Transform imm = m_objItemIcon.transform;
		imm.parent = m_imgItemGrade.transform;
		Vector3 vpos = Vector3.zero;
		vpos.z = -0.1f;
		imm.localScale = new Vector3( 0.6f, 0.6f, 0.6f );
		if ( GameData.IsJewellery( strItemId ) )
		{
			imm.localScale = new Vector3( 1.5f, 1.5f, 1.5f );	
		}
		imm.localPosition = vpos;


		//maker icon
		ShopItemData item = ShopItemData.Create( strItemId );
		// When no shop data is found for the id, no maker badge is added.
		if ( item != null )
		{
			// Only maker value 2 adds the badge, at the lower left of the icon.
			if ( 2 == item.m_iMaker )
			{
				obj = Resources.Load( "UI/Common/Maker_DAIWA" );
				GameObject img = Instantiate( obj ) as GameObject;
				img.transform.parent = imm;
				img.transform.localPosition = new Vector3(-4.2f, -8.0f, -0.2f);
				img.transform.localScale 	= new Vector3( 0.84f, 0.84f, 1f );
				
				img.layer = UnityLayer.Show_NoInput;
			}
		}
	}
}
