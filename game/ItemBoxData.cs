/*
 * Builds an item-box record from a Json.Value, from a JSONReadOnly, or by copying another
 * ItemBoxData. Each scalar value is stored in its own BCrypt wrapper and reached only through a
 * property of matching name that forwards to the wrapper's val. Field initializers create every
 * wrapper before any constructor body runs, so each constructor can assign through the properties
 * straight away. Both JSON constructors map the same numbered keys to the same properties. The
 * copy constructor duplicates the values and then calls LoadSecond.
 */
using System.Collections.Generic;
using Json;

public class ItemBoxData
{
	/// <summary>
	/// Each wrapper is created by its initializer for every new instance, so no two ItemBoxData
	/// objects share one. The property with the same name but the m_ prefix reads and writes its
	/// val.
	/// </summary>
	private BCryptString __strID = new BCryptString( true );
	private BCryptInt __iLevel = new BCryptInt( true );
	private BCryptInt __iCount = new BCryptInt( true );
	private BCryptInt __iBoxType = new BCryptInt( true );
	private BCryptString __strKeyID = new BCryptString( true );
	private BCryptInt __iUIType = new BCryptInt( true );
	private BCryptInt __iTotalCash = new BCryptInt( true );
	private BCryptInt __iShopOrder = new BCryptInt( true );
	private BCryptString __strIcon = new BCryptString( true );
	private BCryptInt __iBuyCash = new BCryptInt( true );
	private BCryptInt __iBuyGold = new BCryptInt( true );
	private BCryptInt __iBuyCash1 = new BCryptInt( true );
	private BCryptInt __iBuyDiscountRate1 = new BCryptInt( true );
	private BCryptInt __iBuyCash2 = new BCryptInt( true );
	private BCryptInt __iBuyDiscountRate2 = new BCryptInt( true );
	private BCryptBool __bEvent = new BCryptBool( true );
	private BCryptInt __iGrade = new BCryptInt( true );
	private BCryptInt __iBestLevel = new BCryptInt( true );
	private BCryptFloat __fScale = new BCryptFloat( true );
	/// <summary>
	/// No constructor here assigns this list, so it is null on every new object, copies included,
	/// until other code sets it.
	/// </summary>
	public List<BoxData> m_listItem = null;

	/// <summary>
	/// Every property only forwards to its wrapper's val. Callers therefore see plain string, int,
	/// bool and float values, and the property adds no checks of its own.
	/// </summary>
	public string m_strID{
		get{ return __strID.val; }
		set{ __strID.val = value; }
	}	
	public int m_iLevel{
		get{ return __iLevel.val; }
		set{ __iLevel.val = value; }
	}	
	public int m_iCount{
		get{ return __iCount.val; }
		set{ __iCount.val = value; }
	}	
	public int m_iBoxType{
		get{ return __iBoxType.val; }
		set{ __iBoxType.val = value; }
	}	
	public string m_strKeyID{
		get{ return __strKeyID.val; }
		set{ __strKeyID.val = value; }
	}	
	public int m_iUIType{
		get{ return __iUIType.val; }
		set{ __iUIType.val = value; }
	}	
	public int m_iTotalCash{
		get{ return __iTotalCash.val; }
		set{ __iTotalCash.val = value; }
	}	
	public int m_iShopOrder{
		get{ return __iShopOrder.val; }
		set{ __iShopOrder.val = value; }
	}	
	public string m_strIcon{
		get{ return __strIcon.val; }
		set{ __strIcon.val = value; }
	}	
	public int m_iBuyCash{
		get{ return __iBuyCash.val; }
		set{ __iBuyCash.val = value; }
	}	
	public int m_iBuyGold{
		get{ return __iBuyGold.val; }
		set{ __iBuyGold.val = value; }
	}	
	public int m_iBuyCash1{
		get{ return __iBuyCash1.val; }
		set{ __iBuyCash1.val = value; }
	}	
	public int m_iBuyDiscountRate1{
		get{ return __iBuyDiscountRate1.val; }
		set{ __iBuyDiscountRate1.val = value; }
	}	
	public int m_iBuyCash2{
		get{ return __iBuyCash2.val; }
		set{ __iBuyCash2.val = value; }
	}	
	public int m_iBuyDiscountRate2{
		get{ return __iBuyDiscountRate2.val; }
		set{ __iBuyDiscountRate2.val = value; }
	}	
	public bool m_bEvent{
		get{ return __bEvent.val; }
		set{ __bEvent.val = value; }
	}	
	public int m_iGrade{
		get{ return __iGrade.val; }
		set{ __iGrade.val = value; }
	}	
	public int m_iBestLevel{
		get{ return __iBestLevel.val; }
		set{ __iBestLevel.val = value; }
	}	
	public float m_fScale{
		get{ return __fScale.val; }
		set{ __fScale.val = value; }
	}	

	/// <summary>
	/// Reads the box by fixed keys m2 to m21, with m4 not read, and leaves m_listItem null. The key
	/// order matches the JSONReadOnly constructor line for line, so a key change must be made in
	/// both.
	/// </summary>
	public ItemBoxData( Json.Value value ) : base()
	{
		m_strID = value["m2"].asString();
		m_iLevel = value["m3"].asInt();
		m_iCount = value["m5"].asInt();
		m_iBoxType = value["m6"].asInt();
		m_strKeyID = value["m7"].asString();
		m_iUIType = value["m8"].asInt();
		m_iTotalCash = value["m9"].asInt();
		m_iShopOrder = value["m10"].asInt();
		m_strIcon = value["m11"].asString();
		m_iBuyCash = value["m12"].asInt();
		m_iBuyGold = value["m13"].asInt();
		m_iBuyCash1 = value["m14"].asInt();
		m_iBuyDiscountRate1 = value["m15"].asInt();
		m_iBuyCash2 = value["m16"].asInt();
		m_iBuyDiscountRate2 = value["m17"].asInt();
		// m18 is the only key read as a bool and m21 the only one read as a float. The rest are
		// read as ints or strings.
		m_bEvent = value["m18"].asBool();
		m_iGrade = value["m19"].asInt();
		m_iBestLevel = value["m20"].asInt();
		m_fScale = value["m21"].asFloat();
	}

	/// <summary>
	/// Uses the same key-to-property map as the Json.Value constructor, reading through the
	/// JSONReadOnly indexer's safeStr, safeInt, safeBool and safeFloat members instead.
	/// </summary>
	public ItemBoxData( JSONReadOnly value ) : base()
	{
		m_strID = value["m2"].safeStr;
		m_iLevel = value["m3"].safeInt;
		m_iCount = value["m5"].safeInt;
		m_iBoxType = value["m6"].safeInt;
		m_strKeyID = value["m7"].safeStr;
		m_iUIType = value["m8"].safeInt;
		m_iTotalCash = value["m9"].safeInt;
		m_iShopOrder = value["m10"].safeInt;
		m_strIcon = value["m11"].safeStr;
		m_iBuyCash = value["m12"].safeInt;
		m_iBuyGold = value["m13"].safeInt;
		m_iBuyCash1 = value["m14"].safeInt;
		m_iBuyDiscountRate1 = value["m15"].safeInt;
		m_iBuyCash2 = value["m16"].safeInt;
		m_iBuyDiscountRate2 = value["m17"].safeInt;
		m_bEvent = value["m18"].safeBool;
		m_iGrade = value["m19"].safeInt;
		m_iBestLevel = value["m20"].safeInt;
		m_fScale = value["m21"].safeFloat;
	}

	/// <summary>
	/// Copies all nineteen scalar values by reading the source's properties and writing this
	/// object's. Each value lands in this instance's own wrappers rather than reusing the source's,
	/// and m_listItem is not copied.
	/// </summary>
	public ItemBoxData( ItemBoxData data )
	{
		m_strID = data.m_strID;
		m_iLevel = data.m_iLevel;
		m_iCount = data.m_iCount;
		m_iBoxType = data.m_iBoxType;
		m_strKeyID = data.m_strKeyID;
		m_iUIType = data.m_iUIType;
		m_iTotalCash = data.m_iTotalCash;
		m_iShopOrder = data.m_iShopOrder;
		m_strIcon = data.m_strIcon;
		m_iBuyCash = data.m_iBuyCash;
		m_iBuyGold = data.m_iBuyGold;
		m_iBuyCash1 = data.m_iBuyCash1;
		m_iBuyDiscountRate1 = data.m_iBuyDiscountRate1;
		m_iBuyCash2 = data.m_iBuyCash2;
		m_iBuyDiscountRate2 = data.m_iBuyDiscountRate2;
		m_bEvent = data.m_bEvent;
		m_iGrade = data.m_iGrade;
		m_iBestLevel = data.m_iBestLevel;
		m_fScale = data.m_fScale;

		// Runs only after every value is in place. Neither JSON constructor calls it.
		LoadSecond();
	}

	public void LoadSecond()
	{
	}
}
