/*
 * Defines two record classes read from JSON rows. GachaData holds an ID, a type, a min level,
 * cash, ticket and gold prices, a tag name, an icon ID, an effect item count and a list of
 * GachaItemData. GachaItemData holds a gacha ID, an item ID, min and max count and a ratio. Scalar
 * values sit in BCryptString, BCryptInt and BCryptFloat wrappers behind m_ properties that forward
 * to val. Each class has a Json.Value constructor, a JSONReadOnly constructor that reads the same
 * keys, and a copy constructor that ends by calling LoadSecond.
 */
using System.Collections.Generic;

public class GachaData
{
	BCryptString	__strID;		
	public string 	m_strID			{ get{ return __strID.val;			} set{ __strID.val			= value; } }
	BCryptInt		__iType;		
	public int 		m_iType			{ get{ return __iType.val;			} set{ __iType.val			= value; } }
	BCryptInt		__iMinLevel;		
	public int 		m_iMinLevel		{ get{ return __iMinLevel.val;		} set{ __iMinLevel.val		= value; } }
	BCryptInt		__iCashPrice;		
	public int 		m_iCashPrice	{ get{ return __iCashPrice.val;		} set{ __iCashPrice.val		= value; } }
	BCryptInt		__iTicketPrice;		
	public int 		m_iTicketPrice	{ get{ return __iTicketPrice.val;	} set{ __iTicketPrice.val	= value; } }
	BCryptInt		__iGoldPrice;		
	public int 		m_iGoldPrice	{ get{ return __iGoldPrice.val;		} set{ __iGoldPrice.val		= value; } }
	BCryptString	__strTagName;		
	public string 	m_strTagName	{ get{ return __strTagName.val;		} set{ __strTagName.val		= value; } }
	BCryptString	__strIconID;		
	public string 	m_strIconID		{ get{ return __strIconID.val;		} set{ __strIconID.val		= value; } }
	BCryptInt		__iEffectItemCnt;		
	public int 		m_iEffectItemCnt{ get{ return __iEffectItemCnt.val; } set{ __iEffectItemCnt.val = value; } }

	/// <summary>
	/// All three constructors leave this unassigned, including the copy constructor, so a new
	/// GachaData has a null list until other code sets it.
	/// </summary>
	public List<GachaItemData>	m_listItem;

	#region Json
	public GachaData(Json.Value value)
	{
		// All nine wrappers must exist before the assignments below, since every setter writes
		// into one of them.
		__strID			= new BCryptString( true	);
		__iType			= new BCryptInt( true	);
		__iMinLevel		= new BCryptInt( true	);
		__iCashPrice	= new BCryptInt( true	);
		__iTicketPrice	= new BCryptInt( true	);
		__iGoldPrice	= new BCryptInt( true	);
		__strTagName	= new BCryptString( true	);
		__strIconID		= new BCryptString( true	);
		__iEffectItemCnt= new BCryptInt( true	);

		// Reads keys m2 through m7 and m9 through m11, and never reads m1 or m8. The JSONReadOnly
		// constructor must keep this same key-to-field mapping.
		m_strID				= value[ "m2" ].asString();
		m_iType				= value[ "m3" ].asInt();
		m_iMinLevel			= value[ "m4" ].asInt();
		m_iCashPrice		= value[ "m5" ].asInt();
		m_iTicketPrice		= value[ "m6" ].asInt();
		m_iGoldPrice		= value[ "m7" ].asInt();
		m_strTagName		= value[ "m9" ].asString();
		m_strIconID			= value[ "m10" ].asString();
		m_iEffectItemCnt	= value[ "m11" ].asInt();
	}
	#endregion

	#region JSON
	/// <summary>
	/// Uses the same keys as the Json.Value constructor, read through safeStr and safeInt.
	/// </summary>
	public GachaData(JSONReadOnly value)
	{
		__strID			= new BCryptString( true	);
		__iType			= new BCryptInt( true	);
		__iMinLevel		= new BCryptInt( true	);
		__iCashPrice	= new BCryptInt( true	);
		__iTicketPrice	= new BCryptInt( true	);
		__iGoldPrice	= new BCryptInt( true	);
		__strTagName	= new BCryptString( true	);
		__strIconID		= new BCryptString( true	);
		__iEffectItemCnt= new BCryptInt( true	);

		m_strID				= value[ "m2" ].safeStr;
		m_iType				= value[ "m3" ].safeInt;
		m_iMinLevel			= value[ "m4" ].safeInt;
		m_iCashPrice		= value[ "m5" ].safeInt;
		m_iTicketPrice		= value[ "m6" ].safeInt;
		m_iGoldPrice		= value[ "m7" ].safeInt;
		m_strTagName		= value[ "m9" ].safeStr;
		m_strIconID			= value[ "m10" ].safeStr;
		m_iEffectItemCnt	= value[ "m11" ].safeInt;
	}
	#endregion


	/// <summary>
	/// Copies values through the getters into freshly built wrappers, so a later change to either
	/// object does not reach the other.
	/// </summary>
	public GachaData(GachaData data)
	{
		__strID			= new BCryptString( true	);
		__iType			= new BCryptInt( true	);
		__iMinLevel		= new BCryptInt( true	);
		__iCashPrice	= new BCryptInt( true	);
		__iTicketPrice	= new BCryptInt( true	);
		__iGoldPrice	= new BCryptInt( true	);
		__strTagName	= new BCryptString( true	);
		__strIconID		= new BCryptString( true	);
		__iEffectItemCnt= new BCryptInt( true	);

		m_strID				= data.m_strID;
		m_iType				= data.m_iType;
		m_iMinLevel			= data.m_iMinLevel;
		m_iCashPrice		= data.m_iCashPrice;
		m_iTicketPrice		= data.m_iTicketPrice;
		m_iGoldPrice		= data.m_iGoldPrice;
		m_strTagName		= data.m_strTagName;
		m_strIconID			= data.m_strIconID;
		m_iEffectItemCnt	= data.m_iEffectItemCnt;

		LoadSecond();
	}

	/// <summary>
	/// Runs as the copy constructor's last step, once every field is set. The JSON constructors do
	/// not call it.
	/// </summary>
	public void LoadSecond()
	{

	}
}

/// <summary>
/// Item row with five fields and no grade. m_strGachaID is stored exactly as read, and nothing here
/// checks it against any GachaData.m_strID.
/// </summary>
public class GachaItemData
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

	#region Json
	public GachaItemData(Json.Value value)
	{
		__strGachaID	= new BCryptString( true	);
		__strItemID		= new BCryptString( true	);
		__iMinCount		= new BCryptInt( true	);
		__iMaxCount		= new BCryptInt( true	);
		__fRatio		= new BCryptFloat( true	);

		// Here m1 holds the gacha ID and m2 the item ID, while in GachaData key m2 is the gacha's
		// own ID.
		m_strGachaID	= value["m1"].asString();
		m_strItemID		= value["m2"].asString();
		m_iMinCount		= value["m3"].asInt();
		m_iMaxCount		= value["m4"].asInt();
		// Min count, max count and ratio are stored as read, with no check that min does not
		// exceed max.
		m_fRatio		= value["m5"].asFloat();
	}
	#endregion

	#region JSON
	public GachaItemData(JSONReadOnly value)
	{
		__strGachaID	= new BCryptString( true	);
		__strItemID		= new BCryptString( true	);
		__iMinCount		= new BCryptInt( true	);
		__iMaxCount		= new BCryptInt( true	);
		__fRatio		= new BCryptFloat( true	);

		m_strGachaID	= value["m1"].safeStr;
		m_strItemID		= value["m2"].safeStr;
		m_iMinCount		= value["m3"].safeInt;
		m_iMaxCount		= value["m4"].safeInt;
		m_fRatio		= value["m5"].safeFloat;
	}
	#endregion


	public GachaItemData(GachaItemData data)
	{
		__strGachaID	= new BCryptString( true	);
		__strItemID		= new BCryptString( true	);
		__iMinCount		= new BCryptInt( true	);
		__iMaxCount		= new BCryptInt( true	);
		__fRatio		= new BCryptFloat( true	);

		m_strGachaID	= data.m_strGachaID;
		m_strItemID		= data.m_strItemID;
		m_iMinCount		= data.m_iMinCount;
		m_iMaxCount		= data.m_iMaxCount;
		m_fRatio		= data.m_fRatio;

		LoadSecond();
	}

	public void LoadSecond()
	{

	}
}
