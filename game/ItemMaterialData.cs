/*
 * Holds one material record as int and string properties, each backed by its own private BCryptInt
 * or BCryptString wrapper, so every read and write goes through that wrapper's val. An instance is
 * filled in one of three ways: from a Json.Value, from a JSONReadOnly, or by copying another
 * ItemMaterialData. Both JSON constructors read the same fourteen keys into the same properties.
 * Only the copy constructor ends by calling LoadSecond.
 */
using UnityEngine;
using Json;

public class ItemMaterialData
{
    /// <summary>
    /// Each wrapper is created by its field initializer, so it exists before any constructor body
    /// assigns through the property.
    /// </summary>
    private BCryptInt __iNO = new BCryptInt(true);
    ///
    /// 개별 인덱스
    ///
    public int m_iNO
    {
        get { return __iNO.val; }
        set { __iNO.val = value; }
    }

    private BCryptString __strID = new BCryptString(true);
    ///
    /// ID
    ///
    public string m_strID
    {
        get { return __strID.val; }
        set { __strID.val = value; }
    }

    private BCryptInt __iLevel = new BCryptInt(true);
    ///
    /// 제조에 필요한 레벨
    ///
    public int m_iLevel
    {
        get { return __iLevel.val; }
        set { __iLevel.val = value; }
    }

    private BCryptInt __iCount = new BCryptInt(true);
    ///
    /// 제조에 필요한 잉곳의 수
    ///
    public int m_iCount
    {
        get { return __iCount.val; }
        set { __iCount.val = value; }
    }

    private BCryptInt __iFishUpRatio = new BCryptInt(true);
    ///
    /// 낚을 확률 (0~ 1000)
    ///
    public int m_iFishUpRatio
    {
        // The stored integer is on the 0 to 1000 scale, not a fraction; for example, 250 is a
        // quarter of that scale.
        get { return __iFishUpRatio.val; }
        set { __iFishUpRatio.val = value; }
    }

    private BCryptInt __iShopOrder = new BCryptInt(true);
    ///
    /// 상점 나열 순서
    ///
    public int m_iShopOrder
    {
        get { return __iShopOrder.val; }
        set { __iShopOrder.val = value; }
    }

    private BCryptInt __iDisplayOrder = new BCryptInt(true);
    ///
    /// 진열 순서
    ///
    public int m_iDisplayOrder
    {
        get { return __iDisplayOrder.val; }
        set { __iDisplayOrder.val = value; }
    }

    private BCryptString __strModel = new BCryptString(true);
    ///
    /// 낚시 물고기 모델
    ///
    public string m_strModel
    {
        get { return __strModel.val; }
        set { __strModel.val = value; }
    }

    private BCryptString __strIcon = new BCryptString(true);
    ///
    /// UI 아이콘
    ///
    public string m_strIcon
    {
        get { return __strIcon.val; }
        set { __strIcon.val = value; }
    }

    private BCryptInt __iBuyGold = new BCryptInt(true);
    ///
    /// 구매 골드
    ///
    public int m_iBuyGold
    {
        get { return __iBuyGold.val; }
        set { __iBuyGold.val = value; }
    }

    private BCryptInt __iBuyCash = new BCryptInt(true);
    ///
    /// 구매 캐쉬
    ///
    public int m_iBuyCash
    {
        get { return __iBuyCash.val; }
        set { __iBuyCash.val = value; }
    }

    private BCryptInt __iGrade = new BCryptInt(true);
    ///
    /// 등급
    ///
    public int m_iGrade
    {
        get { return __iGrade.val; }
        set { __iGrade.val = value; }
    }

    private BCryptInt __iBoosterType = new BCryptInt(true);
    ///
    /// 부스터 타입(1 : 보물부스터
    ///
    public int m_iBoosterType
    {
        get { return __iBoosterType.val; }
        set { __iBoosterType.val = value; }
    }

    private BCryptInt __iMaker = new BCryptInt(true);
    ///
    /// 제조기계
    ///
    public int m_iMaker
    {
        get { return __iMaker.val; }
        set { __iMaker.val = value; }
    }

    /// <summary>
    /// The keys run from m1 to m27 with gaps, so a new field needs the key the data actually uses,
    /// not the next free number. The same key can mean a different field in ItemReelData: m20 here
    /// is the buy gold price, but there it is the sell gold price.
    /// </summary>
    public ItemMaterialData(Json.Value value)
	{
        m_iNO = value["m1"].asInt();
        m_strID = value["m2"].asString();
        m_iLevel = value["m6"].asInt();
        m_iCount = value["m9"].asInt();
        m_iFishUpRatio = value["m12"].asInt();
        m_iShopOrder = value["m13"].asInt();
        m_iDisplayOrder = value["m14"].asInt();
        m_strModel = value["m15"].asString();
        m_strIcon = value["m18"].asString();
        m_iBuyGold = value["m20"].asInt();
        m_iBuyCash = value["m22"].asInt();
        m_iGrade = value["m25"].asInt();
        m_iBoosterType = value["m26"].asInt();
        m_iMaker = value["m27"].asInt();
    }

    /// <summary>
    /// Must read exactly the same keys into the same properties as the Json.Value constructor; a
    /// key changed in only one of them makes the two load paths disagree on identical data.
    /// </summary>
    public ItemMaterialData(JSONReadOnly value)
    {
        m_iNO = value["m1"].safeInt;
        m_strID = value["m2"].safeStr;
        m_iLevel = value["m6"].safeInt;
        m_iCount = value["m9"].safeInt;
        m_iFishUpRatio = value["m12"].safeInt;
        m_iShopOrder = value["m13"].safeInt;
        m_iDisplayOrder = value["m14"].safeInt;
        m_strModel = value["m15"].safeStr;
        m_strIcon = value["m18"].safeStr;
        m_iBuyGold = value["m20"].safeInt;
        m_iBuyCash = value["m22"].safeInt;
        m_iGrade = value["m25"].safeInt;
        m_iBoosterType = value["m26"].safeInt;
        m_iMaker = value["m27"].safeInt;
    }

    /// <summary>
    /// Each value is copied through the public getters into this object's own freshly built
    /// wrappers, so later writes to the copy leave the source unchanged. Strings are shared
    /// references, which is harmless because .NET strings are immutable. A property left out here
    /// keeps whatever its new wrapper initially holds.
    /// </summary>
    public ItemMaterialData(ItemMaterialData data)
    {
        m_iNO = data.m_iNO;
        m_strID = data.m_strID;
        m_iLevel = data.m_iLevel;
        m_iCount = data.m_iCount;
        m_iFishUpRatio = data.m_iFishUpRatio;
        m_iShopOrder = data.m_iShopOrder;
        m_iDisplayOrder = data.m_iDisplayOrder;
        m_strModel = data.m_strModel;
        m_strIcon = data.m_strIcon;
        m_iBuyGold = data.m_iBuyGold;
        m_iBuyCash = data.m_iBuyCash;
        m_iGrade = data.m_iGrade;
        m_iBoosterType = data.m_iBoosterType;
        m_iMaker = data.m_iMaker;

        // Runs only after every field has been copied; the JSON constructors do not call it.
        LoadSecond();
    }

    public void LoadSecond()
    {
    }
}
