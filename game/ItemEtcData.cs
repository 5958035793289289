/// <summary>
/// Holds one miscellaneous item record, filled from a Json.Value, from a JSONReadOnly, or copied
/// from another ItemEtcData. Every value lives in its own BCrypt wrapper created by a field
/// initializer and is read or written only through the property of matching name, which forwards to
/// the wrapper's val. Both JSON constructors read the same keys, m1 to m43 with gaps, into the same
/// properties, so the two must be edited together. The copy constructor transfers the values
/// property by property and then calls LoadSecond.
/// </summary>
public class ItemEtcData
{
	/// <summary>
	/// There is one wrapper per value, made fresh for each instance before any constructor body
	/// runs. Because of this, the property setters used in the constructors always find a wrapper
	/// to write into.
	/// </summary>
	private BCryptInt __iNO = new BCryptInt( true );
	private BCryptString __strID = new BCryptString( true );
	private BCryptInt __iLevel = new BCryptInt( true );
	private BCryptInt __iCount = new BCryptInt( true );
	private BCryptInt __iShopOrder = new BCryptInt( true );
	private BCryptInt __iDisplayOrder = new BCryptInt( true );
	private BCryptString __strModel = new BCryptString( true );
	private BCryptString __strIcon = new BCryptString( true );
	private BCryptInt __iBuyGold = new BCryptInt( true );
	private BCryptInt __iBuyCash = new BCryptInt( true );
	private BCryptInt __iGrade = new BCryptInt( true );
	/// <summary>
	/// Float fields are read with asFloat or safeFloat, ints with asInt or safeInt, and strings
	/// with asString or safeStr. Changing a value's type means changing its wrapper, its property
	/// and both JSON reads together.
	/// </summary>
	private BCryptFloat __fExpBooster = new BCryptFloat( true );
	private BCryptFloat __fGoldBooster = new BCryptFloat( true );
	private BCryptFloat __fRareBooster = new BCryptFloat( true );
	private BCryptFloat __fDamageBooster = new BCryptFloat( true );
	private BCryptFloat __fSizeBooster = new BCryptFloat( true );
	private BCryptFloat __fStunBooster = new BCryptFloat( true );
	private BCryptFloat __fNamedDamageBooster = new BCryptFloat( true );
	private BCryptInt __iOpenLevel = new BCryptInt( true );
	private BCryptInt __iBoosterType = new BCryptInt( true );
	private BCryptInt __iMaker = new BCryptInt( true );
	private BCryptFloat __fPearlExp = new BCryptFloat( true );
	private BCryptFloat __fStunDamageBooster = new BCryptFloat( true );
	private BCryptFloat __fFixedDamageBooster = new BCryptFloat( true );
	private BCryptFloat __fCriticalBooster = new BCryptFloat( true );
	private BCryptFloat __fCriticalDamageBooster = new BCryptFloat( true );
	private BCryptFloat __fHitBooster = new BCryptFloat( true );
	private BCryptFloat __fStaminaBooster = new BCryptFloat( true );

	/// <summary>
	/// Each property only forwards to its wrapper's val and applies no range or null check itself,
	/// so whatever the source carries is stored as given.
	/// </summary>
	public int m_iNO{
		get{ return __iNO.val; }
		set{ __iNO.val = value; }
	}	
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
	public int m_iShopOrder{
		get{ return __iShopOrder.val; }
		set{ __iShopOrder.val = value; }
	}	
	public int m_iDisplayOrder{
		get{ return __iDisplayOrder.val; }
		set{ __iDisplayOrder.val = value; }
	}	
	public string m_strModel{
		get{ return __strModel.val; }
		set{ __strModel.val = value; }
	}	
	public string m_strIcon{
		get{ return __strIcon.val; }
		set{ __strIcon.val = value; }
	}	
	public int m_iBuyGold{
		get{ return __iBuyGold.val; }
		set{ __iBuyGold.val = value; }
	}	
	public int m_iBuyCash{
		get{ return __iBuyCash.val; }
		set{ __iBuyCash.val = value; }
	}	
	public int m_iGrade{
		get{ return __iGrade.val; }
		set{ __iGrade.val = value; }
	}	
	public float m_fExpBooster{
		get{ return __fExpBooster.val; }
		set{ __fExpBooster.val = value; }
	}	
	public float m_fGoldBooster{
		get{ return __fGoldBooster.val; }
		set{ __fGoldBooster.val = value; }
	}	
	public float m_fRareBooster{
		get{ return __fRareBooster.val; }
		set{ __fRareBooster.val = value; }
	}	
	public float m_fDamageBooster{
		get{ return __fDamageBooster.val; }
		set{ __fDamageBooster.val = value; }
	}	
	public float m_fSizeBooster{
		get{ return __fSizeBooster.val; }
		set{ __fSizeBooster.val = value; }
	}	
	public float m_fStunBooster{
		get{ return __fStunBooster.val; }
		set{ __fStunBooster.val = value; }
	}	
	public float m_fNamedDamageBooster{
		get{ return __fNamedDamageBooster.val; }
		set{ __fNamedDamageBooster.val = value; }
	}	
	public int m_iOpenLevel{
		get{ return __iOpenLevel.val; }
		set{ __iOpenLevel.val = value; }
	}	
	public int m_iBoosterType{
		get{ return __iBoosterType.val; }
		set{ __iBoosterType.val = value; }
	}	
	public int m_iMaker{
		get{ return __iMaker.val; }
		set{ __iMaker.val = value; }
	}	
	public float m_fPearlExp{
		get{ return __fPearlExp.val; }
		set{ __fPearlExp.val = value; }
	}	
	public float m_fStunDamageBooster{
		get{ return __fStunDamageBooster.val; }
		set{ __fStunDamageBooster.val = value; }
	}	
	public float m_fFixedDamageBooster{
		get{ return __fFixedDamageBooster.val; }
		set{ __fFixedDamageBooster.val = value; }
	}	
	public float m_fCriticalBooster{
		get{ return __fCriticalBooster.val; }
		set{ __fCriticalBooster.val = value; }
	}	
	public float m_fCriticalDamageBooster{
		get{ return __fCriticalDamageBooster.val; }
		set{ __fCriticalDamageBooster.val = value; }
	}	
	public float m_fHitBooster{
		get{ return __fHitBooster.val; }
		set{ __fHitBooster.val = value; }
	}	
	public float m_fStaminaBooster{
		get{ return __fStaminaBooster.val; }
		set{ __fStaminaBooster.val = value; }
	}	

	/// <summary>
	/// Maps fixed keys to properties. The numbering has gaps, with m3 to m5, m7, m8, m10 to m12 and
	/// others not read, so key numbers do not follow field order. For example, m_iLevel comes from
	/// m6 and m_iCount from m9.
	/// </summary>
	public ItemEtcData( Json.Value value ) : base()
	{
		m_iNO = value["m1"].asInt();
		m_strID = value["m2"].asString();
		m_iLevel = value["m6"].asInt();
		m_iCount = value["m9"].asInt();
		m_iShopOrder = value["m13"].asInt();
		m_iDisplayOrder = value["m14"].asInt();
		m_strModel = value["m15"].asString();
		m_strIcon = value["m18"].asString();
		m_iBuyGold = value["m20"].asInt();
		m_iBuyCash = value["m22"].asInt();
		m_iGrade = value["m25"].asInt();
		m_fExpBooster = value["m26"].asFloat();
		m_fGoldBooster = value["m27"].asFloat();
		m_fRareBooster = value["m28"].asFloat();
		m_fDamageBooster = value["m29"].asFloat();
		m_fSizeBooster = value["m30"].asFloat();
		m_fStunBooster = value["m31"].asFloat();
		// From m33 onward the keys run without gaps up to m43. m32 is read by neither JSON
		// constructor.
		m_fNamedDamageBooster = value["m33"].asFloat();
		m_iOpenLevel = value["m34"].asInt();
		m_iBoosterType = value["m35"].asInt();
		m_iMaker = value["m36"].asInt();
		m_fPearlExp = value["m37"].asFloat();
		m_fStunDamageBooster = value["m38"].asFloat();
		m_fFixedDamageBooster = value["m39"].asFloat();
		m_fCriticalBooster = value["m40"].asFloat();
		m_fCriticalDamageBooster = value["m41"].asFloat();
		m_fHitBooster = value["m42"].asFloat();
		m_fStaminaBooster = value["m43"].asFloat();
	}

	/// <summary>
	/// Mirrors the Json.Value constructor key for key through the JSONReadOnly safe accessors.
	/// Keeping both lists in the same order makes a mismatched key easy to spot.
	/// </summary>
	public ItemEtcData( JSONReadOnly value ) : base()
	{
		m_iNO = value["m1"].safeInt;
		m_strID = value["m2"].safeStr;
		m_iLevel = value["m6"].safeInt;
		m_iCount = value["m9"].safeInt;
		m_iShopOrder = value["m13"].safeInt;
		m_iDisplayOrder = value["m14"].safeInt;
		m_strModel = value["m15"].safeStr;
		m_strIcon = value["m18"].safeStr;
		m_iBuyGold = value["m20"].safeInt;
		m_iBuyCash = value["m22"].safeInt;
		m_iGrade = value["m25"].safeInt;
		m_fExpBooster = value["m26"].safeFloat;
		m_fGoldBooster = value["m27"].safeFloat;
		m_fRareBooster = value["m28"].safeFloat;
		m_fDamageBooster = value["m29"].safeFloat;
		m_fSizeBooster = value["m30"].safeFloat;
		m_fStunBooster = value["m31"].safeFloat;
		m_fNamedDamageBooster = value["m33"].safeFloat;
		m_iOpenLevel = value["m34"].safeInt;
		m_iBoosterType = value["m35"].safeInt;
		m_iMaker = value["m36"].safeInt;
		m_fPearlExp = value["m37"].safeFloat;
		m_fStunDamageBooster = value["m38"].safeFloat;
		m_fFixedDamageBooster = value["m39"].safeFloat;
		m_fCriticalBooster = value["m40"].safeFloat;
		m_fCriticalDamageBooster = value["m41"].safeFloat;
		m_fHitBooster = value["m42"].safeFloat;
		m_fStaminaBooster = value["m43"].safeFloat;
	}

	/// <summary>
	/// Copies all twenty-eight values through the properties. Each value is read from the source's
	/// wrapper and written into one of this instance's own wrappers, so the two objects hold
	/// separate wrapper instances.
	/// </summary>
	public ItemEtcData( ItemEtcData data )
	{
		m_iNO = data.m_iNO;
		m_strID = data.m_strID;
		m_iLevel = data.m_iLevel;
		m_iCount = data.m_iCount;
		m_iShopOrder = data.m_iShopOrder;
		m_iDisplayOrder = data.m_iDisplayOrder;
		m_strModel = data.m_strModel;
		m_strIcon = data.m_strIcon;
		m_iBuyGold = data.m_iBuyGold;
		m_iBuyCash = data.m_iBuyCash;
		m_iGrade = data.m_iGrade;
		m_fExpBooster = data.m_fExpBooster;
		m_fGoldBooster = data.m_fGoldBooster;
		m_fRareBooster = data.m_fRareBooster;
		m_fDamageBooster = data.m_fDamageBooster;
		m_fSizeBooster = data.m_fSizeBooster;
		m_fStunBooster = data.m_fStunBooster;
		m_fNamedDamageBooster = data.m_fNamedDamageBooster;
		m_iOpenLevel = data.m_iOpenLevel;
		m_iBoosterType = data.m_iBoosterType;
		m_iMaker = data.m_iMaker;
		m_fPearlExp = data.m_fPearlExp;
		m_fStunDamageBooster = data.m_fStunDamageBooster;
		m_fFixedDamageBooster = data.m_fFixedDamageBooster;
		m_fCriticalBooster = data.m_fCriticalBooster;
		m_fCriticalDamageBooster = data.m_fCriticalDamageBooster;
		m_fHitBooster = data.m_fHitBooster;
		m_fStaminaBooster = data.m_fStaminaBooster;

		// Called last, once every copied value is in place. The JSON constructors never call it.
		LoadSecond();
	}

	public void LoadSecond()
	{
	}

}
