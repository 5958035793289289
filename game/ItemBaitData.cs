/*
 * Holds one bait row read from a JSON record as thirty-four values. Each value sits in a private
 * BCryptInt, BCryptString or BCryptFloat wrapper behind a public property that reads or writes
 * that wrapper's val. The two JSON constructors create every wrapper first, then assign each
 * property from a fixed key between "m1" and "m53". The copy constructor creates fresh wrappers,
 * copies each property from another instance and then calls LoadSecond. Fish ID and parameter
 * pairs, fish sizes, prices, ordering values and display assets all follow this route.
 */
using Json;

public class ItemBaitData
{
    #region VARIABLES

    /// <summary>
    /// Backing wrappers, one for each property. All are null until a constructor creates them, and
    /// reading or writing a property before then would throw, because both accessors dereference
    /// the wrapper.
    /// </summary>
    private BCryptInt __iNO;
    private BCryptString __strID;
    private BCryptInt __iLevel;
    private BCryptInt __iCount;
    /// <summary>
    /// Fish slots 1 to 3 are declared here as pairs of a string ID and a float parameter. Slots 4
    /// and 5 follow the same pattern further down.
    /// </summary>
    private BCryptString __strFishID1;
    private BCryptFloat __fFishParam1;
    private BCryptString __strFishID2;
    private BCryptFloat __fFishParam2;
    private BCryptString __strFishID3;
    private BCryptFloat __fFishParam3;
    private BCryptInt __iShopOrder;
    private BCryptInt __iDisplayOrder;
    private BCryptString __strModel;
    private BCryptString __strMesh;
    private BCryptString __strIcon;
    private BCryptInt __iBuyGold;
    private BCryptInt __iSellGold;
    private BCryptInt __iBuyCash;
    /// <summary>
    /// Four float values whose names end in 25, 50, 75 and 100, read from the consecutive keys
    /// "m33" to "m36".
    /// </summary>
    private BCryptFloat __fFishSize25;
    private BCryptFloat __fFishSize50;
    private BCryptFloat __fFishSize75;
    private BCryptFloat __fFishSize100;
    private BCryptInt __iGrade;
    private BCryptFloat __fBigFishRatio;
    private BCryptFloat __fShopDisplayRareRatio;
    /// <summary>
    /// This ratio is an int, unlike the two float ratios just above, and both JSON constructors
    /// read it with their int accessor.
    /// </summary>
    private BCryptInt __iRareRatio;
    private BCryptString __strMapHeadID;
    /// <summary>
    /// Fish slots 4 and 5 continue the ID and parameter pairing of slots 1 to 3, but they are read
    /// from keys "m47" to "m50", after the map head ID at "m46".
    /// </summary>
    private BCryptString __strFishID4;
    private BCryptFloat __fFishParam4;
    private BCryptString __strFishID5;
    private BCryptFloat __fFishParam5;
    /// <summary>
    /// These three ints are read from "m51" to "m53", the highest keys either JSON constructor
    /// reads.
    /// </summary>
    private BCryptInt __iBaitType;
    private BCryptInt __iOpenLevel;
    private BCryptInt __iMaker;

    #endregion VARIABLES

    /// <summary>
    /// Creates all thirty-four wrappers before assigning any property, because each setter writes
    /// through its wrapper and a null one would throw NullReferenceException. Each property has a
    /// fixed key, and the keys leave gaps, so a key number is not the field's position. The fourth
    /// field, m_iCount, comes from "m9", and the twenty-third, m_iGrade, from "m42". Int, string
    /// and float properties are read with asInt, asString and asFloat to match their types.
    /// LoadSecond is not called here.
    /// </summary>
    public ItemBaitData( Json.Value value )
    {
        __iNO = new BCryptInt( true );
        __strID = new BCryptString( true );
        __iLevel = new BCryptInt( true );
        __iCount = new BCryptInt( true );
        __strFishID1 = new BCryptString( true );
        __fFishParam1 = new BCryptFloat( true );
        __strFishID2 = new BCryptString( true );
        __fFishParam2 = new BCryptFloat( true );
        __strFishID3 = new BCryptString( true );
        __fFishParam3 = new BCryptFloat( true );
        __iShopOrder = new BCryptInt( true );
        __iDisplayOrder = new BCryptInt( true );
        __strModel = new BCryptString( true );
        __strMesh = new BCryptString( true );
        __strIcon = new BCryptString( true );
        __iBuyGold = new BCryptInt( true );
        __iSellGold = new BCryptInt( true );
        __iBuyCash = new BCryptInt( true );
        __fFishSize25 = new BCryptFloat( true );
        __fFishSize50 = new BCryptFloat( true );
        __fFishSize75 = new BCryptFloat( true );
        __fFishSize100 = new BCryptFloat( true );
        __iGrade = new BCryptInt( true );
        __fBigFishRatio = new BCryptFloat( true );
        __fShopDisplayRareRatio = new BCryptFloat( true );
        __iRareRatio = new BCryptInt( true );
        __strMapHeadID = new BCryptString( true );
        __strFishID4 = new BCryptString( true );
        __fFishParam4 = new BCryptFloat( true );
        __strFishID5 = new BCryptString( true );
        __fFishParam5 = new BCryptFloat( true );
        __iBaitType = new BCryptInt( true );
        __iOpenLevel = new BCryptInt( true );
        __iMaker = new BCryptInt( true );

        m_iNO = value["m1"].asInt();
        m_strID = value["m2"].asString();
        m_iLevel = value["m6"].asInt();
        m_iCount = value["m9"].asInt();
        // Each fish slot reads its ID and parameter from adjacent keys: slot 1 from "m12" and
        // "m13", slot 2 from "m14" and "m15", slot 3 from "m16" and "m17".
        m_strFishID1 = value["m12"].asString();
        m_fFishParam1 = value["m13"].asFloat();
        m_strFishID2 = value["m14"].asString();
        m_fFishParam2 = value["m15"].asFloat();
        m_strFishID3 = value["m16"].asString();
        m_fFishParam3 = value["m17"].asFloat();
        m_iShopOrder = value["m18"].asInt();
        m_iDisplayOrder = value["m19"].asInt();
        m_strModel = value["m20"].asString();
        m_strMesh = value["m21"].asString();
        m_strIcon = value["m23"].asString();
        // Buy gold, sell gold and buy cash come from the consecutive keys "m25" to "m27"; no key
        // between "m28" and "m32" is read.
        m_iBuyGold = value["m25"].asInt();
        m_iSellGold = value["m26"].asInt();
        m_iBuyCash = value["m27"].asInt();
        m_fFishSize25 = value["m33"].asFloat();
        m_fFishSize50 = value["m34"].asFloat();
        m_fFishSize75 = value["m35"].asFloat();
        m_fFishSize100 = value["m36"].asFloat();
        m_iGrade = value["m42"].asInt();
        m_fBigFishRatio = value["m43"].asFloat();
        m_fShopDisplayRareRatio = value["m44"].asFloat();
        m_iRareRatio = value["m45"].asInt();
        m_strMapHeadID = value["m46"].asString();
        m_strFishID4 = value["m47"].asString();
        m_fFishParam4 = value["m48"].asFloat();
        m_strFishID5 = value["m49"].asString();
        m_fFishParam5 = value["m50"].asFloat();
        m_iBaitType = value["m51"].asInt();
        m_iOpenLevel = value["m52"].asInt();
        m_iMaker = value["m53"].asInt();
    }

    /// <summary>
    /// Mirrors the Json.Value constructor step for step, using safeInt, safeStr and safeFloat in
    /// place of asInt, asString and asFloat. Each property is assigned from the same key, so a key
    /// or field change must be made in both constructors, or instances built from the two sources
    /// will differ.
    /// </summary>
    public ItemBaitData( JSONReadOnly value )
    {
        __iNO = new BCryptInt( true );
        __strID = new BCryptString( true );
        __iLevel = new BCryptInt( true );
        __iCount = new BCryptInt( true );
        __strFishID1 = new BCryptString( true );
        __fFishParam1 = new BCryptFloat( true );
        __strFishID2 = new BCryptString( true );
        __fFishParam2 = new BCryptFloat( true );
        __strFishID3 = new BCryptString( true );
        __fFishParam3 = new BCryptFloat( true );
        __iShopOrder = new BCryptInt( true );
        __iDisplayOrder = new BCryptInt( true );
        __strModel = new BCryptString( true );
        __strMesh = new BCryptString( true );
        __strIcon = new BCryptString( true );
        __iBuyGold = new BCryptInt( true );
        __iSellGold = new BCryptInt( true );
        __iBuyCash = new BCryptInt( true );
        __fFishSize25 = new BCryptFloat( true );
        __fFishSize50 = new BCryptFloat( true );
        __fFishSize75 = new BCryptFloat( true );
        __fFishSize100 = new BCryptFloat( true );
        __iGrade = new BCryptInt( true );
        __fBigFishRatio = new BCryptFloat( true );
        __fShopDisplayRareRatio = new BCryptFloat( true );
        __iRareRatio = new BCryptInt( true );
        __strMapHeadID = new BCryptString( true );
        __strFishID4 = new BCryptString( true );
        __fFishParam4 = new BCryptFloat( true );
        __strFishID5 = new BCryptString( true );
        __fFishParam5 = new BCryptFloat( true );
        __iBaitType = new BCryptInt( true );
        __iOpenLevel = new BCryptInt( true );
        __iMaker = new BCryptInt( true );

        m_iNO = value["m1"].safeInt;
        m_strID = value["m2"].safeStr;
        m_iLevel = value["m6"].safeInt;
        m_iCount = value["m9"].safeInt;
        m_strFishID1 = value["m12"].safeStr;
        m_fFishParam1 = value["m13"].safeFloat;
        m_strFishID2 = value["m14"].safeStr;
        m_fFishParam2 = value["m15"].safeFloat;
        m_strFishID3 = value["m16"].safeStr;
        m_fFishParam3 = value["m17"].safeFloat;
        m_iShopOrder = value["m18"].safeInt;
        m_iDisplayOrder = value["m19"].safeInt;
        m_strModel = value["m20"].safeStr;
        m_strMesh = value["m21"].safeStr;
        m_strIcon = value["m23"].safeStr;
        m_iBuyGold = value["m25"].safeInt;
        m_iSellGold = value["m26"].safeInt;
        m_iBuyCash = value["m27"].safeInt;
        m_fFishSize25 = value["m33"].safeFloat;
        m_fFishSize50 = value["m34"].safeFloat;
        m_fFishSize75 = value["m35"].safeFloat;
        m_fFishSize100 = value["m36"].safeFloat;
        m_iGrade = value["m42"].safeInt;
        m_fBigFishRatio = value["m43"].safeFloat;
        m_fShopDisplayRareRatio = value["m44"].safeFloat;
        m_iRareRatio = value["m45"].safeInt;
        m_strMapHeadID = value["m46"].safeStr;
        m_strFishID4 = value["m47"].safeStr;
        m_fFishParam4 = value["m48"].safeFloat;
        m_strFishID5 = value["m49"].safeStr;
        m_fFishParam5 = value["m50"].safeFloat;
        m_iBaitType = value["m51"].safeInt;
        m_iOpenLevel = value["m52"].safeInt;
        m_iMaker = value["m53"].safeInt;
    }

    /// <summary>
    /// Creates new wrappers rather than taking over those of data, so the copy and data hold
    /// separate wrapper objects. A later property write on one instance goes to that instance's own
    /// wrappers. Values pass through the getters of data and the setters of this instance, and a
    /// null data throws NullReferenceException on the first read, data.m_iNO.
    /// </summary>
    public ItemBaitData(ItemBaitData data)
    {
        __iNO = new BCryptInt(true);
        __strID = new BCryptString(true);
        __iLevel = new BCryptInt(true);
        __iCount = new BCryptInt(true);
        __strFishID1 = new BCryptString(true);
        __fFishParam1 = new BCryptFloat(true);
        __strFishID2 = new BCryptString(true);
        __fFishParam2 = new BCryptFloat(true);
        __strFishID3 = new BCryptString(true);
        __fFishParam3 = new BCryptFloat(true);
        __iShopOrder = new BCryptInt(true);
        __iDisplayOrder = new BCryptInt(true);
        __strModel = new BCryptString(true);
        __strMesh = new BCryptString(true);
        __strIcon = new BCryptString(true);
        __iBuyGold = new BCryptInt(true);
        __iSellGold = new BCryptInt(true);
        __iBuyCash = new BCryptInt(true);
        __fFishSize25 = new BCryptFloat(true);
        __fFishSize50 = new BCryptFloat(true);
        __fFishSize75 = new BCryptFloat(true);
        __fFishSize100 = new BCryptFloat(true);
        __iGrade = new BCryptInt(true);
        __fBigFishRatio = new BCryptFloat(true);
        __fShopDisplayRareRatio = new BCryptFloat(true);
        __iRareRatio = new BCryptInt(true);
        __strMapHeadID = new BCryptString(true);
        __strFishID4 = new BCryptString(true);
        __fFishParam4 = new BCryptFloat(true);
        __strFishID5 = new BCryptString(true);
        __fFishParam5 = new BCryptFloat(true);
        __iBaitType = new BCryptInt(true);
        __iOpenLevel = new BCryptInt(true);
        __iMaker = new BCryptInt(true);

        // Copies in declaration order. Each setter writes only its own wrapper, so no assignment
        // depends on another and the order could change without affecting the result.
        m_iNO = data.m_iNO;
        m_strID = data.m_strID;
        m_iLevel = data.m_iLevel;
        m_iCount = data.m_iCount;
        m_strFishID1 = data.m_strFishID1;
        m_fFishParam1 = data.m_fFishParam1;
        m_strFishID2 = data.m_strFishID2;
        m_fFishParam2 = data.m_fFishParam2;
        m_strFishID3 = data.m_strFishID3;
        m_fFishParam3 = data.m_fFishParam3;
        m_iShopOrder = data.m_iShopOrder;
        m_iDisplayOrder = data.m_iDisplayOrder;
        m_strModel = data.m_strModel;
        m_strMesh = data.m_strMesh;
        m_strIcon = data.m_strIcon;
        m_iBuyGold = data.m_iBuyGold;
        m_iSellGold = data.m_iSellGold;
        m_iBuyCash = data.m_iBuyCash;
        m_fFishSize25 = data.m_fFishSize25;
        m_fFishSize50 = data.m_fFishSize50;
        m_fFishSize75 = data.m_fFishSize75;
        m_fFishSize100 = data.m_fFishSize100;
        m_iGrade = data.m_iGrade;
        m_fBigFishRatio = data.m_fBigFishRatio;
        m_fShopDisplayRareRatio = data.m_fShopDisplayRareRatio;
        m_iRareRatio = data.m_iRareRatio;
        m_strMapHeadID = data.m_strMapHeadID;
        m_strFishID4 = data.m_strFishID4;
        m_fFishParam4 = data.m_fFishParam4;
        m_strFishID5 = data.m_strFishID5;
        m_fFishParam5 = data.m_fFishParam5;
        m_iBaitType = data.m_iBaitType;
        m_iOpenLevel = data.m_iOpenLevel;
        m_iMaker = data.m_iMaker;

        // Called last, so whatever LoadSecond does sees every copied value. The two JSON
        // constructors never reach it.
        LoadSecond();
    }
    #region 스크립트에서 사용하는 멤버변수

    /// <summary>
    /// Every property below only forwards to its wrapper's val: the getter returns it and the
    /// setter stores into it, with no range, sign or null check in this class.
    /// </summary>
    public int m_iNO
    {
        get { return __iNO.val; }
        set { __iNO.val = value; }
    }
    public string m_strID
    {
        get { return __strID.val; }
        set { __strID.val = value; }
    }
    public int m_iLevel
    {
        get { return __iLevel.val; }
        set { __iLevel.val = value; }
    }
    public int m_iCount
    {
        get { return __iCount.val; }
        set { __iCount.val = value; }
    }
    public string m_strFishID1
    {
        get { return __strFishID1.val; }
        set { __strFishID1.val = value; }
    }
    public float m_fFishParam1
    {
        get { return __fFishParam1.val; }
        set { __fFishParam1.val = value; }
    }
    public string m_strFishID2
    {
        get { return __strFishID2.val; }
        set { __strFishID2.val = value; }
    }
    public float m_fFishParam2
    {
        get { return __fFishParam2.val; }
        set { __fFishParam2.val = value; }
    }
    public string m_strFishID3
    {
        get { return __strFishID3.val; }
        set { __strFishID3.val = value; }
    }
    public float m_fFishParam3
    {
        get { return __fFishParam3.val; }
        set { __fFishParam3.val = value; }
    }
    /// <summary>
    /// Shop order and display order are two separate ints read from "m18" and "m19"; nothing in
    /// this class relates one to the other.
    /// </summary>
    public int m_iShopOrder
    {
        get { return __iShopOrder.val; }
        set { __iShopOrder.val = value; }
    }
    public int m_iDisplayOrder
    {
        get { return __iDisplayOrder.val; }
        set { __iDisplayOrder.val = value; }
    }
    public string m_strModel
    {
        get { return __strModel.val; }
        set { __strModel.val = value; }
    }
    public string m_strMesh
    {
        get { return __strMesh.val; }
        set { __strMesh.val = value; }
    }
    public string m_strIcon
    {
        get { return __strIcon.val; }
        set { __strIcon.val = value; }
    }
    /// <summary>
    /// The three prices are independent ints. This class enforces no relation between them, for
    /// example between the buy and sell gold amounts.
    /// </summary>
    public int m_iBuyGold
    {
        get { return __iBuyGold.val; }
        set { __iBuyGold.val = value; }
    }
    public int m_iSellGold
    {
        get { return __iSellGold.val; }
        set { __iSellGold.val = value; }
    }
    public int m_iBuyCash
    {
        get { return __iBuyCash.val; }
        set { __iBuyCash.val = value; }
    }
    public float m_fFishSize25
    {
        get { return __fFishSize25.val; }
        set { __fFishSize25.val = value; }
    }
    public float m_fFishSize50
    {
        get { return __fFishSize50.val; }
        set { __fFishSize50.val = value; }
    }
    public float m_fFishSize75
    {
        get { return __fFishSize75.val; }
        set { __fFishSize75.val = value; }
    }
    public float m_fFishSize100
    {
        get { return __fFishSize100.val; }
        set { __fFishSize100.val = value; }
    }
    public int m_iGrade
    {
        get { return __iGrade.val; }
        set { __iGrade.val = value; }
    }
    /// <summary>
    /// Float-typed ratio, unlike m_iRareRatio below, which is an int. Callers assigning these must
    /// use the matching numeric type.
    /// </summary>
    public float m_fBigFishRatio
    {
        get { return __fBigFishRatio.val; }
        set { __fBigFishRatio.val = value; }
    }
    public float m_fShopDisplayRareRatio
    {
        get { return __fShopDisplayRareRatio.val; }
        set { __fShopDisplayRareRatio.val = value; }
    }
    public int m_iRareRatio
    {
        get { return __iRareRatio.val; }
        set { __iRareRatio.val = value; }
    }
    public string m_strMapHeadID
    {
        get { return __strMapHeadID.val; }
        set { __strMapHeadID.val = value; }
    }
    public string m_strFishID4
    {
        get { return __strFishID4.val; }
        set { __strFishID4.val = value; }
    }
    public float m_fFishParam4
    {
        get { return __fFishParam4.val; }
        set { __fFishParam4.val = value; }
    }
    public string m_strFishID5
    {
        get { return __strFishID5.val; }
        set { __strFishID5.val = value; }
    }
    public float m_fFishParam5
    {
        get { return __fFishParam5.val; }
        set { __fFishParam5.val = value; }
    }
    public int m_iBaitType
    {
        get { return __iBaitType.val; }
        set { __iBaitType.val = value; }
    }
    public int m_iOpenLevel
    {
        get { return __iOpenLevel.val; }
        set { __iOpenLevel.val = value; }
    }
    public int m_iMaker
    {
        get { return __iMaker.val; }
        set { __iMaker.val = value; }
    }

    #endregion 스크립트에서 사용하는 멤버변수

    #region 테이블에 실제로 있지 않은 멤버변수
    /// <summary>
    /// Only the copy constructor calls this, after all thirty-four properties are set. The body is
    /// empty, so the call leaves the instance unchanged.
    /// </summary>
    public void LoadSecond()
    {

    }
    #endregion 테이블에 실제로 있지 않은 멤버변수

}
