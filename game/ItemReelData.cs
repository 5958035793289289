/*
 * Holds one reel record covering shop prices, durability and repair, upgrades, equipment-reset
 * costs and evolution settings, as thirty-four properties. Each property is backed by its own
 * private BCryptInt, BCryptFloat, BCryptString or BCryptBool wrapper and only forwards to that
 * wrapper's val. Unlike ItemMaterialData, it has no index property and reads no m1 key. An
 * instance comes from a Json.Value or a JSONReadOnly, whose two constructors must read identical
 * keys into identical properties, or is copied from another ItemReelData. Only the copy path then
 * calls LoadSecond. Values are stored as read, with no range or cross-field checks.
 */
using UnityEngine;
using Json;

public class ItemReelData
{
    /// <summary>
    /// As with every field here, the wrapper is built by its initializer before any constructor
    /// runs, so the property setter always has an object to write into.
    /// </summary>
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
        // The required level (key m6) and the open level (key m41) are separate stored values, and
        // neither is derived from the other in this class.
        get { return __iLevel.val; }
        set { __iLevel.val = value; }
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

    private BCryptInt __iSellGold = new BCryptInt(true);
    ///
    /// 판매 골드
    ///
    public int m_iSellGold
    {
        // Buy gold (m19) and sell gold (m20) are loaded independently; this class never computes a
        // sell price from the buy price.
        get { return __iSellGold.val; }
        set { __iSellGold.val = value; }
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



    private BCryptInt __iShopStrength = new BCryptInt(true);
    ///
    /// 보트 장착시 끌어당기는 힘...
    ///
    public int m_iShopStrength
    {
        get { return __iShopStrength.val; }
        set { __iShopStrength.val = value; }
    }

    /// <summary>
    /// 낚시대 등급
    /// </summary>
    private BCryptInt __iGrade = new BCryptInt(true);
    public int m_iGrade
    {
        get { return __iGrade.val; }
        set { __iGrade.val = value; }
    }

    /// <summary>
    /// 낚시대 대미지
    /// </summary>
    private BCryptFloat __fDamage = new BCryptFloat(true);
    /// <summary>
    /// This is the only float here, so it alone uses BCryptFloat and is read with asFloat or
    /// safeFloat. An int wrapper or reader in its place would drop any fractional damage.
    /// </summary>
    public float m_fDamage
    {
        get { return __fDamage.val; }
        set { __fDamage.val = value; }
    }

    /// <summary>
    /// 낚시대 모델명
    /// </summary>
    private BCryptString __strReelModel = new BCryptString(true);
    public string m_strReelModel
    {
        get { return __strReelModel.val; }
        set { __strReelModel.val = value; }
    }

    /// <summary>
    /// 낚시대 버튼 텍스쳐
    /// </summary>
    private BCryptString __strReelBtn = new BCryptString(true);
    public string m_strReelBtn
    {
        get { return __strReelBtn.val; }
        set { __strReelBtn.val = value; }
    }

    /// <summary>
    /// 수리비
    /// </summary>
    private BCryptInt __iRepairGoldPrice = new BCryptInt(true);
    public int m_iRepairGoldPrice
    {
        get { return __iRepairGoldPrice.val; }
        set { __iRepairGoldPrice.val = value; }
    }

    /// <summary>
    /// 최대 내구도
    /// </summary>
    private BCryptInt __iMaxDuration = new BCryptInt(true);
    public int m_iMaxDuration
    {
        get { return __iMaxDuration.val; }
        set { __iMaxDuration.val = value; }
    }

    /// <summary>
    /// 수리 가능
    /// </summary>
    private BCryptBool __bRepairable = new BCryptBool(true);
    /// <summary>
    /// Booleans follow the same pattern as the numbers: a BCryptBool wrapper, filled by asBool or
    /// safeBool. Whether the reel is repairable is stored separately from the repair price and the
    /// maximum durability, and nothing here ties them together.
    /// </summary>
    public bool m_bRepairable
    {
        get { return __bRepairable.val; }
        set { __bRepairable.val = value; }
    }

    /// <summary>
    /// 강화 비용
    /// </summary>
    private BCryptInt __iUpgradeGoldPrice = new BCryptInt(true);
    public int m_iUpgradeGoldPrice
    {
        get { return __iUpgradeGoldPrice.val; }
        set { __iUpgradeGoldPrice.val = value; }
    }

    /// <summary>
    /// 강화 캐쉬 비용
    /// </summary>
    private BCryptInt __iUpgradeCashPrice = new BCryptInt(true);
    /// <summary>
    /// The gold and cash upgrade prices are separate keys (m38 and m39), so a record may set
    /// either, both or neither.
    /// </summary>
    public int m_iUpgradeCashPrice
    {
        get { return __iUpgradeCashPrice.val; }
        set { __iUpgradeCashPrice.val = value; }
    }

    /// <summary>
    /// 머신 뽑기 연동(true인경우 머신뽑기 티켓으로만 뽑을 수 있다.
    /// </summary>
    private BCryptBool __bConnectGacha = new BCryptBool(true);
    public bool m_bConnectGacha
    {
        get { return __bConnectGacha.val; }
        set { __bConnectGacha.val = value; }
    }

    /// <summary>
    /// 오픈레벨
    /// </summary>
    private BCryptInt __iOpenLevel = new BCryptInt(true);
    public int m_iOpenLevel
    {
        get { return __iOpenLevel.val; }
        set { __iOpenLevel.val = value; }
    }

    /// <summary>
    /// 아이템 생산량
    /// </summary>
    private BCryptInt __iMaker = new BCryptInt(true);
    /// <summary>
    /// Shares the m_iMaker name with ItemMaterialData but loads from key m42 here rather than m27,
    /// so the two classes cannot share key constants.
    /// </summary>
    public int m_iMaker
    {
        get { return __iMaker.val; }
        set { __iMaker.val = value; }
    }

    /// <summary>
    /// 장비개조 초기화 가능
    /// </summary>
    private BCryptBool __bEquipInit = new BCryptBool(true);
    public bool m_bEquipInit
    {
        get { return __bEquipInit.val; }
        set { __bEquipInit.val = value; }
    }

    /// <summary>
    /// 장비개조 초기화 비용(초기화 횟수 + 1)회
    /// </summary>
    private BCryptInt __iEquipInitCount = new BCryptInt(true);
    /// <summary>
    /// Only the raw count is stored; no member of this class computes a reset cost from it.
    /// </summary>
    public int m_iEquipInitCount
    {
        get { return __iEquipInitCount.val; }
        set { __iEquipInitCount.val = value; }
    }

    /// <summary>
    /// 초기화 골드 비용
    /// </summary>
    private BCryptInt __iEquipInitGold = new BCryptInt(true);
    public int m_iEquipInitGold
    {
        get { return __iEquipInitGold.val; }
        set { __iEquipInitGold.val = value; }
    }

    /// <summary>
    /// 초기화 캐쉬 비용
    /// </summary>
    private BCryptInt __iEquipInitCash = new BCryptInt(true);
    public int m_iEquipInitCash
    {
        get { return __iEquipInitCash.val; }
        set { __iEquipInitCash.val = value; }
    }

    /// <summary>
    /// 시리얼 번호 부여 가능 수
    /// </summary>
    private BCryptInt __iSocket = new BCryptInt(true);
    public int m_iSocket
    {
        get { return __iSocket.val; }
        set { __iSocket.val = value; }
    }

    /// <summary>
    /// 개조티켓 사용수
    /// </summary>
    private BCryptInt __iUpgradeTicketCount = new BCryptInt(true);
    public int m_iUpgradeTicketCount
    {
        get { return __iUpgradeTicketCount.val; }
        set { __iUpgradeTicketCount.val = value; }
    }

    /// <summary>
    /// 분해 가능 여부
    /// </summary>
    private BCryptBool __bCanDisassemble = new BCryptBool(true);
    public bool m_bCanDisassemble
    {
        get { return __bCanDisassemble.val; }
        set { __bCanDisassemble.val = value; }
    }

    /// <summary>
    /// 진화 시스템 사용 가능여부
    /// </summary>
    private BCryptBool __bCanEvolve = new BCryptBool(true);
    public bool m_bCanEvolve
    {
        get { return __bCanEvolve.val; }
        set { __bCanEvolve.val = value; }
    }

    /// <summary>
    /// 진화 조건 아이템 사용 여부
    /// </summary>
    private BCryptBool __bUseMaterial = new BCryptBool(true);
    public bool m_bUseMaterial
    {
        get { return __bUseMaterial.val; }
        set { __bUseMaterial.val = value; }
    }

    /// <summary>
    /// m_iMap
    /// </summary>
    private BCryptInt __iMap = new BCryptInt(true);
    public int m_iMap
    {
        get { return __iMap.val; }
        set { __iMap.val = value; }
    }

    /// <summary>
    /// 진화 장비개조 초기화 가능
    /// </summary>
    private BCryptBool __bEvoEquipInit = new BCryptBool(true);
    public bool m_bEvoEquipInit
    {
        get { return __bEvoEquipInit.val; }
        set { __bEvoEquipInit.val = value; }
    }

    /// <summary>
    /// 진화 드롭율(프리미엄)
    /// </summary>
    private BCryptInt __iEvoDrugRatePremium = new BCryptInt(true);
    public int m_iEvoDrugRatePremium
    {
        get { return __iEvoDrugRatePremium.val; }
        set { __iEvoDrugRatePremium.val = value; }
    }

    /// <summary>
    /// 진화 드롭율(일반)
    /// </summary>
    private BCryptInt __iEvoDrugRateNormal = new BCryptInt(true);
    /// <summary>
    /// The premium rate (m54) and the normal rate (m55) are independent integers, and nothing here
    /// orders them or fixes a scale.
    /// </summary>
    public int m_iEvoDrugRateNormal
    {
        get { return __iEvoDrugRateNormal.val; }
        set { __iEvoDrugRateNormal.val = value; }
    }

    /// <summary>
    /// The keys run from m2 to m55 with gaps. Several of them name different fields than in
    /// ItemMaterialData: m12 and m13 are shop and display order here, but fish ratio and shop order
    /// there. Likewise m17 is the icon here, while the material icon is m18. Read each key table
    /// only against its own class.
    /// </summary>
    public ItemReelData(Json.Value value)
	{
        m_strID = value["m2"].asString();
        m_iLevel = value["m6"].asInt();
        m_iShopOrder = value["m12"].asInt();
        m_iDisplayOrder = value["m13"].asInt();
        m_strIcon = value["m17"].asString();
        m_iBuyGold = value["m19"].asInt();
        m_iSellGold = value["m20"].asInt();
        m_iBuyCash = value["m21"].asInt();
        m_iShopStrength = value["m24"].asInt();
        m_iGrade = value["m30"].asInt();
        m_fDamage = value["m31"].asFloat();
        m_strReelModel = value["m33"].asString();
        m_strReelBtn = value["m34"].asString();
        m_iRepairGoldPrice = value["m35"].asInt();
        m_iMaxDuration = value["m36"].asInt();
        m_bRepairable = value["m37"].asBool();
        m_iUpgradeGoldPrice = value["m38"].asInt();
        m_iUpgradeCashPrice = value["m39"].asInt();
        m_bConnectGacha = value["m40"].asBool();
        m_iOpenLevel = value["m41"].asInt();
        m_iMaker = value["m42"].asInt();
        m_bEquipInit = value["m43"].asBool();
        m_iEquipInitCount = value["m44"].asInt();
        m_iEquipInitGold = value["m45"].asInt();
        m_iEquipInitCash = value["m46"].asInt();
        m_iSocket = value["m47"].asInt();
        m_iUpgradeTicketCount = value["m48"].asInt();
        m_bCanDisassemble = value["m49"].asBool();
        m_bCanEvolve = value["m50"].asBool();
        m_bUseMaterial = value["m51"].asBool();
        m_iMap = value["m52"].asInt();
        m_bEvoEquipInit = value["m53"].asBool();
        m_iEvoDrugRatePremium = value["m54"].asInt();
        m_iEvoDrugRateNormal = value["m55"].asInt();
    }

    /// <summary>
    /// Mirrors the Json.Value constructor key for key and type for type, using safeInt, safeStr,
    /// safeFloat and safeBool. A key added, renumbered or retyped in only one constructor makes the
    /// two load paths build different objects from the same data.
    /// </summary>
    public ItemReelData(JSONReadOnly value)
    {
        m_strID = value["m2"].safeStr;
        m_iLevel = value["m6"].safeInt;
        m_iShopOrder = value["m12"].safeInt;
        m_iDisplayOrder = value["m13"].safeInt;
        m_strIcon = value["m17"].safeStr;
        m_iBuyGold = value["m19"].safeInt;
        m_iSellGold = value["m20"].safeInt;
        m_iBuyCash = value["m21"].safeInt;
        m_iShopStrength = value["m24"].safeInt;
        m_iGrade = value["m30"].safeInt;
        m_fDamage = value["m31"].safeFloat;
        m_strReelModel = value["m33"].safeStr;
        m_strReelBtn = value["m34"].safeStr;
        m_iRepairGoldPrice = value["m35"].safeInt;
        m_iMaxDuration = value["m36"].safeInt;
        m_bRepairable = value["m37"].safeBool;
        m_iUpgradeGoldPrice = value["m38"].safeInt;
        m_iUpgradeCashPrice = value["m39"].safeInt;
        m_bConnectGacha = value["m40"].safeBool;
        m_iOpenLevel = value["m41"].safeInt;
        m_iMaker = value["m42"].safeInt;
        m_bEquipInit = value["m43"].safeBool;
        m_iEquipInitCount = value["m44"].safeInt;
        m_iEquipInitGold = value["m45"].safeInt;
        m_iEquipInitCash = value["m46"].safeInt;
        m_iSocket = value["m47"].safeInt;
        m_iUpgradeTicketCount = value["m48"].safeInt;
        m_bCanDisassemble = value["m49"].safeBool;
        m_bCanEvolve = value["m50"].safeBool;
        m_bUseMaterial = value["m51"].safeBool;
        m_iMap = value["m52"].safeInt;
        m_bEvoEquipInit = value["m53"].safeBool;
        m_iEvoDrugRatePremium = value["m54"].safeInt;
        m_iEvoDrugRateNormal = value["m55"].safeInt;
    }

    /// <summary>
    /// Copies every property through the getters into this object's own wrappers, so the copy and
    /// the source keep separate backing fields and later writes to one do not reach the other. The
    /// list must stay in step with both JSON constructors; a property missed here keeps whatever
    /// its freshly built wrapper holds. A null data argument throws NullReferenceException on the
    /// first read.
    /// </summary>
    public ItemReelData(ItemReelData data)
    {
        m_strID = data.m_strID;
        m_iLevel = data.m_iLevel;
        m_iShopOrder = data.m_iShopOrder;
        m_iDisplayOrder = data.m_iDisplayOrder;
        m_strIcon = data.m_strIcon;
        m_iBuyGold = data.m_iBuyGold;
        m_iSellGold = data.m_iSellGold;
        m_iBuyCash = data.m_iBuyCash;
        m_iShopStrength = data.m_iShopStrength;
        m_iGrade = data.m_iGrade;
        m_fDamage = data.m_fDamage;
        m_strReelModel = data.m_strReelModel;
        m_strReelBtn = data.m_strReelBtn;
        m_iRepairGoldPrice = data.m_iRepairGoldPrice;
        m_iMaxDuration = data.m_iMaxDuration;
        m_bRepairable = data.m_bRepairable;
        m_iUpgradeGoldPrice = data.m_iUpgradeGoldPrice;
        m_iUpgradeCashPrice = data.m_iUpgradeCashPrice;
        m_bConnectGacha = data.m_bConnectGacha;
        m_iOpenLevel = data.m_iOpenLevel;
        m_iMaker = data.m_iMaker;
        m_bEquipInit = data.m_bEquipInit;
        m_iEquipInitCount = data.m_iEquipInitCount;
        m_iEquipInitGold = data.m_iEquipInitGold;
        m_iEquipInitCash = data.m_iEquipInitCash;
        m_iSocket = data.m_iSocket;
        m_iUpgradeTicketCount = data.m_iUpgradeTicketCount;
        m_bCanDisassemble = data.m_bCanDisassemble;
        m_bCanEvolve = data.m_bCanEvolve;
        m_bUseMaterial = data.m_bUseMaterial;
        m_iMap = data.m_iMap;
        m_bEvoEquipInit = data.m_bEvoEquipInit;
        m_iEvoDrugRatePremium = data.m_iEvoDrugRatePremium;
        m_iEvoDrugRateNormal = data.m_iEvoDrugRateNormal;

        // Called only after all thirty-four values are in place, so anything it reads sees the
        // copied data; the JSON constructors do not call it.
        LoadSecond();
    }

    public void LoadSecond()
    {
    }
}
