/// <summary>
/// Holds one line item record with tension, length, color, pricing and ordering values, built from
/// a Json.Value, a JSONReadOnly or another ItemLineData. Each value sits in a per-instance BCrypt
/// wrapper and is reached through a property that forwards to its val. The two JSON constructors
/// share one key map, and the copy constructor copies the nineteen values and then calls
/// LoadSecond.
/// </summary>
public class ItemLineData
{
	/// <summary>
	/// Initializers give each instance its own wrappers before any constructor body runs, so the
	/// property setters in every constructor have a wrapper to write into.
	/// </summary>
	private BCryptInt __iNO = new BCryptInt( true );
	private BCryptString __strID = new BCryptString( true );
	private BCryptInt __iLevel = new BCryptInt( true );
	private BCryptInt __iCount = new BCryptInt( true );
	private BCryptFloat __fLineTension = new BCryptFloat( true );
	private BCryptFloat __fLength = new BCryptFloat( true );
	private BCryptInt __iShopOrder = new BCryptInt( true );
	private BCryptInt __iDisplayOrder = new BCryptInt( true );
	private BCryptString __strModel = new BCryptString( true );
	private BCryptString __strIcon = new BCryptString( true );
	private BCryptInt __iBuyGold = new BCryptInt( true );
	private BCryptInt __iSellGold = new BCryptInt( true );
	private BCryptInt __iBuyCash = new BCryptInt( true );
	private BCryptInt __iLineColor = new BCryptInt( true );
	private BCryptInt __iGrade = new BCryptInt( true );
	private BCryptInt __iPriority = new BCryptInt( true );
	/// <summary>
	/// This is the only bool in the record, read from m29 with asBool or safeBool.
	/// </summary>
	private BCryptBool __bEventItem = new BCryptBool( true );
	private BCryptInt __iOpenLevel = new BCryptInt( true );
	private BCryptInt __iMaker = new BCryptInt( true );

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
	/// <summary>
	/// The property reads and writes the wrapper's val with no clamping, so a negative or zero
	/// tension from the data is kept as is.
	/// </summary>
	public float m_fLineTension{
		get{ return __fLineTension.val; }
		set{ __fLineTension.val = value; }
	}	
	public float m_fLength{
		get{ return __fLength.val; }
		set{ __fLength.val = value; }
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
	public int m_iSellGold{
		get{ return __iSellGold.val; }
		set{ __iSellGold.val = value; }
	}	
	public int m_iBuyCash{
		get{ return __iBuyCash.val; }
		set{ __iBuyCash.val = value; }
	}	
	public int m_iLineColor{
		get{ return __iLineColor.val; }
		set{ __iLineColor.val = value; }
	}	
	public int m_iGrade{
		get{ return __iGrade.val; }
		set{ __iGrade.val = value; }
	}	
	public int m_iPriority{
		get{ return __iPriority.val; }
		set{ __iPriority.val = value; }
	}	
	public bool m_bEventItem{
		get{ return __bEventItem.val; }
		set{ __bEventItem.val = value; }
	}	
	public int m_iOpenLevel{
		get{ return __iOpenLevel.val; }
		set{ __iOpenLevel.val = value; }
	}	
	public int m_iMaker{
		get{ return __iMaker.val; }
		set{ __iMaker.val = value; }
	}	

	/// <summary>
	/// Keys run from m1 to m31 with gaps, and the same key number means something different in each
	/// item class. For example, m13 is m_iDisplayOrder here but m_iShopOrder in ItemEtcData, and
	/// m10 and m11 are the two floats here.
	/// </summary>
	public ItemLineData( Json.Value value ) : base()
	{
		m_iNO = value["m1"].asInt();
		m_strID = value["m2"].asString();
		m_iLevel = value["m6"].asInt();
		m_iCount = value["m9"].asInt();
		m_fLineTension = value["m10"].asFloat();
		m_fLength = value["m11"].asFloat();
		m_iShopOrder = value["m12"].asInt();
		m_iDisplayOrder = value["m13"].asInt();
		m_strModel = value["m14"].asString();
		m_strIcon = value["m17"].asString();
		m_iBuyGold = value["m19"].asInt();
		m_iSellGold = value["m20"].asInt();
		m_iBuyCash = value["m21"].asInt();
		m_iLineColor = value["m26"].asInt();
		m_iGrade = value["m27"].asInt();
		m_iPriority = value["m28"].asInt();
		m_bEventItem = value["m29"].asBool();
		m_iOpenLevel = value["m30"].asInt();
		m_iMaker = value["m31"].asInt();
	}

	/// <summary>
	/// Reads the same keys into the same properties as the Json.Value constructor, through the
	/// JSONReadOnly safe accessors, so the two must stay in step.
	/// </summary>
	public ItemLineData( JSONReadOnly value ) : base()
	{
		m_iNO = value["m1"].safeInt;
		m_strID = value["m2"].safeStr;
		m_iLevel = value["m6"].safeInt;
		m_iCount = value["m9"].safeInt;
		m_fLineTension = value["m10"].safeFloat;
		m_fLength = value["m11"].safeFloat;
		m_iShopOrder = value["m12"].safeInt;
		m_iDisplayOrder = value["m13"].safeInt;
		m_strModel = value["m14"].safeStr;
		m_strIcon = value["m17"].safeStr;
		m_iBuyGold = value["m19"].safeInt;
		m_iSellGold = value["m20"].safeInt;
		m_iBuyCash = value["m21"].safeInt;
		m_iLineColor = value["m26"].safeInt;
		m_iGrade = value["m27"].safeInt;
		m_iPriority = value["m28"].safeInt;
		m_bEventItem = value["m29"].safeBool;
		m_iOpenLevel = value["m30"].safeInt;
		m_iMaker = value["m31"].safeInt;
	}

	/// <summary>
	/// Copies the nineteen values through the properties, so the new object's own wrappers receive
	/// them instead of sharing the source's.
	/// </summary>
	public ItemLineData( ItemLineData data )
	{
		m_iNO = data.m_iNO;
		m_strID = data.m_strID;
		m_iLevel = data.m_iLevel;
		m_iCount = data.m_iCount;
		m_fLineTension = data.m_fLineTension;
		m_fLength = data.m_fLength;
		m_iShopOrder = data.m_iShopOrder;
		m_iDisplayOrder = data.m_iDisplayOrder;
		m_strModel = data.m_strModel;
		m_strIcon = data.m_strIcon;
		m_iBuyGold = data.m_iBuyGold;
		m_iSellGold = data.m_iSellGold;
		m_iBuyCash = data.m_iBuyCash;
		m_iLineColor = data.m_iLineColor;
		m_iGrade = data.m_iGrade;
		m_iPriority = data.m_iPriority;
		m_bEventItem = data.m_bEventItem;
		m_iOpenLevel = data.m_iOpenLevel;
		m_iMaker = data.m_iMaker;

		// Called only after all values are copied. The JSON constructors do not call it.
		LoadSecond();
	}

	public void LoadSecond()
	{
	}
}
