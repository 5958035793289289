/// <summary>
/// One emblem part row has thirteen columns: ID, texture, achievement ID and color strings; part
/// type, open type and update group integers; two flags; and cash price, shop order, discount and
/// guild gold price integers. The values live in BCryptString, BCryptInt and BCryptBool wrappers
/// behind the m_ properties. The Json.Value and JSONReadOnly constructors map the same keys, and
/// the copy constructor copies through the getters and then calls the empty LoadSecond.
/// </summary>
public class EmblemPartData
{
	private BCryptString __strID;
	private BCryptString __strTexture;
	private BCryptInt __iPartType;
	private BCryptInt __iOpenType;
	private BCryptInt __iUpdateGroup;
	/// <summary>
	/// Boolean columns use BCryptBool and are read with asBool or safeBool.
	/// </summary>
	private BCryptBool __bDirecting;
	private BCryptString __strAchievementID1;
	private BCryptInt __iCashPrice;
	private BCryptInt __iShopOrder;
	private BCryptBool __bEvent;
	private BCryptInt __iCashDiscount;
	private BCryptString __strColor;
	private BCryptInt __iGuildGoldPrice;
	public string m_strID { get { return __strID.val; } set { __strID.val = value; } }
	public string m_strTexture { get { return __strTexture.val; } set { __strTexture.val = value; } }
	public int m_iPartType { get { return __iPartType.val; } set { __iPartType.val = value; } }
	public int m_iOpenType { get { return __iOpenType.val; } set { __iOpenType.val = value; } }
	public int m_iUpdateGroup { get { return __iUpdateGroup.val; } set { __iUpdateGroup.val = value; } }
	public bool m_bDirecting { get { return __bDirecting.val; } set { __bDirecting.val = value; } }
	public string m_strAchievementID1 { get { return __strAchievementID1.val; } set { __strAchievementID1.val = value; } }
	/// <summary>
	/// m_iCashPrice, m_iCashDiscount and m_iGuildGoldPrice are stored as given; this class derives
	/// no price from another.
	/// </summary>
	public int m_iCashPrice { get { return __iCashPrice.val; } set { __iCashPrice.val = value; } }
	public int m_iShopOrder { get { return __iShopOrder.val; } set { __iShopOrder.val = value; } }
	public bool m_bEvent { get { return __bEvent.val; } set { __bEvent.val = value; } }
	public int m_iCashDiscount { get { return __iCashDiscount.val; } set { __iCashDiscount.val = value; } }
	public string m_strColor { get { return __strColor.val; } set { __strColor.val = value; } }
	public int m_iGuildGoldPrice { get { return __iGuildGoldPrice.val; } set { __iGuildGoldPrice.val = value; } }
	public EmblemPartData(Json.Value value)
	{
		__strID = new BCryptString(true);
		__strTexture = new BCryptString(true);
		__iPartType = new BCryptInt(true);
		__iOpenType = new BCryptInt(true);
		__iUpdateGroup = new BCryptInt(true);
		__bDirecting = new BCryptBool(true);
		__strAchievementID1 = new BCryptString(true);
		__iCashPrice = new BCryptInt(true);
		__iShopOrder = new BCryptInt(true);
		__bEvent = new BCryptBool(true);
		__iCashDiscount = new BCryptInt(true);
		__strColor = new BCryptString(true);
		__iGuildGoldPrice = new BCryptInt(true);
		// Keys run from m1 to m7 and then jump to m11 through m16. m8, m9 and m10 are never read,
		// so columns under those keys in the JSON are ignored.
		m_strID = value["m1"].asString();
		m_strTexture = value["m2"].asString();
		m_iPartType = value["m3"].asInt();
		m_iOpenType = value["m4"].asInt();
		m_iUpdateGroup = value["m5"].asInt();
		m_bDirecting = value["m6"].asBool();
		m_strAchievementID1 = value["m7"].asString();
		// From here the key is the property's position plus three: m_iCashPrice is eighth and
		// reads m11, and m_iGuildGoldPrice is thirteenth and reads m16.
		m_iCashPrice = value["m11"].asInt();
		m_iShopOrder = value["m12"].asInt();
		m_bEvent = value["m13"].asBool();
		m_iCashDiscount = value["m14"].asInt();
		m_strColor = value["m15"].asString();
		m_iGuildGoldPrice = value["m16"].asInt();
	}
	/// <summary>
	/// This must use the same keys as the Json.Value constructor, including the gap after m7, or
	/// rows parsed by the two paths would differ.
	/// </summary>
	public EmblemPartData(JSONReadOnly value)
	{
		__strID = new BCryptString(true);
		__strTexture = new BCryptString(true);
		__iPartType = new BCryptInt(true);
		__iOpenType = new BCryptInt(true);
		__iUpdateGroup = new BCryptInt(true);
		__bDirecting = new BCryptBool(true);
		__strAchievementID1 = new BCryptString(true);
		__iCashPrice = new BCryptInt(true);
		__iShopOrder = new BCryptInt(true);
		__bEvent = new BCryptBool(true);
		__iCashDiscount = new BCryptInt(true);
		__strColor = new BCryptString(true);
		__iGuildGoldPrice = new BCryptInt(true);
		m_strID = value["m1"].safeStr;
		m_strTexture = value["m2"].safeStr;
		m_iPartType = value["m3"].safeInt;
		m_iOpenType = value["m4"].safeInt;
		m_iUpdateGroup = value["m5"].safeInt;
		m_bDirecting = value["m6"].safeBool;
		m_strAchievementID1 = value["m7"].safeStr;
		m_iCashPrice = value["m11"].safeInt;
		m_iShopOrder = value["m12"].safeInt;
		m_bEvent = value["m13"].safeBool;
		m_iCashDiscount = value["m14"].safeInt;
		m_strColor = value["m15"].safeStr;
		m_iGuildGoldPrice = value["m16"].safeInt;
	}
	/// <summary>
	/// All thirteen values are copied into fresh wrappers; the source row's wrappers are not
	/// reused.
	/// </summary>
	public EmblemPartData(EmblemPartData data)
	{
		__strID = new BCryptString(true);
		__strTexture = new BCryptString(true);
		__iPartType = new BCryptInt(true);
		__iOpenType = new BCryptInt(true);
		__iUpdateGroup = new BCryptInt(true);
		__bDirecting = new BCryptBool(true);
		__strAchievementID1 = new BCryptString(true);
		__iCashPrice = new BCryptInt(true);
		__iShopOrder = new BCryptInt(true);
		__bEvent = new BCryptBool(true);
		__iCashDiscount = new BCryptInt(true);
		__strColor = new BCryptString(true);
		__iGuildGoldPrice = new BCryptInt(true);
		m_strID = data.m_strID;
		m_strTexture = data.m_strTexture;
		m_iPartType = data.m_iPartType;
		m_iOpenType = data.m_iOpenType;
		m_iUpdateGroup = data.m_iUpdateGroup;
		m_bDirecting = data.m_bDirecting;
		m_strAchievementID1 = data.m_strAchievementID1;
		m_iCashPrice = data.m_iCashPrice;
		m_iShopOrder = data.m_iShopOrder;
		m_bEvent = data.m_bEvent;
		m_iCashDiscount = data.m_iCashDiscount;
		m_strColor = data.m_strColor;
		m_iGuildGoldPrice = data.m_iGuildGoldPrice;
		LoadSecond();
	}
	/// <summary>
	/// This is empty and is called only by the copy constructor.
	/// </summary>
	public void LoadSecond() {}
}
