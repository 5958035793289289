/*
 * Defines two record classes read from JSON rows. GachaJewelleryData holds an ID, a type, cash,
 * ticket and gold prices, an effect item count and a list of GachaJewelleryItemData.
 * GachaJewelleryItemData holds a gacha ID, an item ID, min and max count, a ratio and a grade.
 * Each scalar value lives in a BCryptString, BCryptInt or BCryptFloat wrapper behind an m_
 * property that forwards to its val. Both classes can be built from a Json.Value, from a
 * JSONReadOnly, or as a copy, and every constructor creates all wrappers before assigning any
 * property.
 */
using System.Collections.Generic;

public class GachaJewelleryData
{
	BCryptString	__strID;		
	public string 	m_strID			{ get{ return __strID.val;			} set{ __strID.val			= value; } }
	BCryptInt		__iType;		
	public int 	m_iType				{ get{ return __iType.val;			} set{ __iType.val			= value; } }
	BCryptInt		__iCashPrice;		
	public int 		m_iCashPrice	{ get{ return __iCashPrice.val;		} set{ __iCashPrice.val		= value; } }
	BCryptInt		__iTicketPrice;		
	public int 		m_iTicketPrice	{ get{ return __iTicketPrice.val;	} set{ __iTicketPrice.val	= value; } }
	BCryptInt		__iGoldPrice;		
	public int 		m_iGoldPrice	{ get{ return __iGoldPrice.val;		} set{ __iGoldPrice.val		= value; } }
	BCryptInt		__iEffectItemCnt;		
	public int 		m_iEffectItemCnt{ get{ return __iEffectItemCnt.val; } set{ __iEffectItemCnt.val = value; } }

	/// <summary>
	/// None of the three constructors assigns this list, and the copy constructor does not carry it
	/// over, so a new instance holds null here until other code sets it.
	/// </summary>
	public List<GachaJewelleryItemData>	m_listItem;

	#region Json
	public GachaJewelleryData(Json.Value value)
	{
		// The wrappers are created first because each property setter writes into a wrapper's val.
		__strID			= new BCryptString( true	);
		__iType			= new BCryptInt( true	);
		__iCashPrice	= new BCryptInt( true	);
		__iTicketPrice	= new BCryptInt( true	);
		__iGoldPrice	= new BCryptInt( true	);
		__iEffectItemCnt= new BCryptInt( true	);

		// Reads keys m2, m3, m5, m6, m7 and m9, and never reads m1, m4 or m8.
		m_strID				= value[ "m2" ].asString();
		m_iType				= value[ "m3" ].asInt();
		m_iCashPrice		= value[ "m5" ].asInt();
		m_iTicketPrice		= value[ "m6" ].asInt();
		m_iGoldPrice		= value[ "m7" ].asInt();
		m_iEffectItemCnt	= value[ "m9" ].asInt();
	}
	#endregion

	#region JSON
	/// <summary>
	/// Reads the same keys as the Json.Value constructor, using safeStr and safeInt instead of
	/// asString and asInt. If a key is added or moved in one constructor it has to change in the
	/// other as well, or the two sources will fill different fields.
	/// </summary>
	public GachaJewelleryData(JSONReadOnly value)
	{
		__strID			= new BCryptString( true	);
		__iType			= new BCryptInt( true	);
		__iCashPrice	= new BCryptInt( true	);
		__iTicketPrice	= new BCryptInt( true	);
		__iGoldPrice	= new BCryptInt( true	);
		__iEffectItemCnt= new BCryptInt( true	);

		m_strID				= value[ "m2" ].safeStr;
		m_iType				= value[ "m3" ].safeInt;
		m_iCashPrice		= value[ "m5" ].safeInt;
		m_iTicketPrice		= value[ "m6" ].safeInt;
		m_iGoldPrice		= value[ "m7" ].safeInt;
		m_iEffectItemCnt	= value[ "m9" ].safeInt;
	}
	#endregion


	/// <summary>
	/// Builds fresh wrappers and copies each value through the getters, so the copy and the source
	/// share no wrapper objects. The item list is not part of the copy.
	/// </summary>
	public GachaJewelleryData(GachaJewelleryData data)
	{
		__strID			= new BCryptString( true	);
		__iType			= new BCryptInt( true	);
		__iCashPrice	= new BCryptInt( true	);
		__iTicketPrice	= new BCryptInt( true	);
		__iGoldPrice	= new BCryptInt( true	);
		__iEffectItemCnt= new BCryptInt( true	);

		m_strID				= data.m_strID;
		m_iType				= data.m_iType;
		m_iCashPrice		= data.m_iCashPrice;
		m_iTicketPrice		= data.m_iTicketPrice;
		m_iGoldPrice		= data.m_iGoldPrice;
		m_iEffectItemCnt	= data.m_iEffectItemCnt;

		LoadSecond();
	}

	/// <summary>
	/// The copy constructor calls this as its last step, after every field is set. The two JSON
	/// constructors do not call it.
	/// </summary>
	public void LoadSecond()
	{

	}
}

public class GachaJewelleryItemData
{
	BCryptString	__strGachaID;
	public string 	m_strGachaID{ get{ return __strGachaID.val;} set{ __strGachaID.val = value;} }
	BCryptString	__strItemID;
	public string 	m_strItemID{ get{ return __strItemID.val;} set{ __strItemID.val = value;} }
	BCryptInt		__iMinCount;
	public int 		m_iMinCount{ get{ return __iMinCount.val;} set{ __iMinCount.val = value;} }
	BCryptInt		__iMaxCount;
	public int 		m_iMaxCount{ get{ return __iMaxCount.val;} set{ __iMaxCount.val = value;} }
	BCryptFloat		__fRatio;
	public float	m_fRatio{ get{ return __fRatio.val;} set{ __fRatio.val = value;} }
	BCryptInt		__iGrade;
	public int 		m_iGrade{ get{ return __iGrade.val;} set{ __iGrade.val = value;} }

	#region Json
	/// <summary>
	/// Item rows number their keys from m1, so m1 is the gacha ID and m2 the item ID. Key m6 fills
	/// m_iGrade, a field that GachaItemData does not have.
	/// </summary>
	public GachaJewelleryItemData(Json.Value value)
	{
		__strGachaID	= new BCryptString( true	);
		__strItemID		= new BCryptString( true	);
		__iMinCount		= new BCryptInt( true	);
		__iMaxCount		= new BCryptInt( true	);
		__fRatio		= new BCryptFloat( true	);
		__iGrade		= new BCryptInt( true	);

		m_strGachaID	= value["m1"].asString();
		m_strItemID		= value["m2"].asString();
		m_iMinCount		= value["m3"].asInt();
		m_iMaxCount		= value["m4"].asInt();
		m_fRatio		= value["m5"].asFloat();
		m_iGrade		= value["m6"].asInt();
	}
	#endregion

	#region JSON
	public GachaJewelleryItemData(JSONReadOnly value)
	{
		__strGachaID	= new BCryptString( true	);
		__strItemID		= new BCryptString( true	);
		__iMinCount		= new BCryptInt( true	);
		__iMaxCount		= new BCryptInt( true	);
		__fRatio		= new BCryptFloat( true	);
		__iGrade		= new BCryptInt( true	);

		m_strGachaID	= value["m1"].safeStr;
		m_strItemID		= value["m2"].safeStr;
		m_iMinCount		= value["m3"].safeInt;
		m_iMaxCount		= value["m4"].safeInt;
		m_fRatio		= value["m5"].safeFloat;
		m_iGrade		= value["m6"].safeInt;
	}
	#endregion


	public GachaJewelleryItemData(GachaJewelleryItemData data)
	{
		__strGachaID	= new BCryptString( true	);
		__strItemID		= new BCryptString( true	);
		__iMinCount		= new BCryptInt( true	);
		__iMaxCount		= new BCryptInt( true	);
		__fRatio		= new BCryptFloat( true	);
		__iGrade		= new BCryptInt( true	);

		m_strGachaID	= data.m_strGachaID;
		m_strItemID		= data.m_strItemID;
		m_iMinCount		= data.m_iMinCount;
		m_iMaxCount		= data.m_iMaxCount;
		m_fRatio		= data.m_fRatio;
		m_iGrade		= data.m_iGrade;

		LoadSecond();
	}

	public void LoadSecond()
	{

	}
}
