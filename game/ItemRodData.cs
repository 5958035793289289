using UnityEngine;
using Json;

/// <summary>
/// Rod record as the server describes it (table "ItemRodData"), beside the reel and line records:
/// shop, combat, durability, repair, upgrade, reset and evolution settings, each value in its own
/// BCrypt wrapper. The keys follow the reel table (m12 shop order ... m55) with the rod's own
/// length (m11, as in the line table) and model (m33, the reel's model column).
/// </summary>
public class ItemRodData
{
    private BCryptInt __iNO = new BCryptInt(true);
    /// <summary>
    /// 번호
    /// </summary>
    public int m_iNO
    {
        get { return __iNO.val; }
        set { __iNO.val = value; }
    }

    private BCryptString __strID = new BCryptString(true);
    /// <summary>
    /// ID
    /// </summary>
    public string m_strID
    {
        get { return __strID.val; }
        set { __strID.val = value; }
    }

    private BCryptInt __iLevel = new BCryptInt(true);
    /// <summary>
    /// 제조에 필요한 레벨
    /// </summary>
    public int m_iLevel
    {
        get { return __iLevel.val; }
        set { __iLevel.val = value; }
    }

    private BCryptFloat __fLength = new BCryptFloat(true);
    /// <summary>
    /// 낚시대 길이
    /// </summary>
    public float m_fLength
    {
        get { return __fLength.val; }
        set { __fLength.val = value; }
    }

    private BCryptInt __iShopOrder = new BCryptInt(true);
    /// <summary>
    /// 상점 나열 순서
    /// </summary>
    public int m_iShopOrder
    {
        get { return __iShopOrder.val; }
        set { __iShopOrder.val = value; }
    }

    private BCryptInt __iDisplayOrder = new BCryptInt(true);
    /// <summary>
    /// 진열 순서
    /// </summary>
    public int m_iDisplayOrder
    {
        get { return __iDisplayOrder.val; }
        set { __iDisplayOrder.val = value; }
    }

    private BCryptString __strIcon = new BCryptString(true);
    /// <summary>
    /// UI 아이콘
    /// </summary>
    public string m_strIcon
    {
        get { return __strIcon.val; }
        set { __strIcon.val = value; }
    }

    private BCryptInt __iBuyGold = new BCryptInt(true);
    /// <summary>
    /// 구매 골드
    /// </summary>
    public int m_iBuyGold
    {
        get { return __iBuyGold.val; }
        set { __iBuyGold.val = value; }
    }

    private BCryptInt __iSellGold = new BCryptInt(true);
    /// <summary>
    /// 판매 골드
    /// </summary>
    public int m_iSellGold
    {
        get { return __iSellGold.val; }
        set { __iSellGold.val = value; }
    }

    private BCryptInt __iBuyCash = new BCryptInt(true);
    /// <summary>
    /// 구매 캐쉬
    /// </summary>
    public int m_iBuyCash
    {
        get { return __iBuyCash.val; }
        set { __iBuyCash.val = value; }
    }

    private BCryptInt __iGrade = new BCryptInt(true);
    /// <summary>
    /// 낚시대 등급
    /// </summary>
    public int m_iGrade
    {
        get { return __iGrade.val; }
        set { __iGrade.val = value; }
    }

    private BCryptFloat __fDamage = new BCryptFloat(true);
    /// <summary>
    /// 낚시대 대미지
    /// </summary>
    public float m_fDamage
    {
        get { return __fDamage.val; }
        set { __fDamage.val = value; }
    }

    private BCryptString __strModel = new BCryptString(true);
    /// <summary>
    /// 낚시대 모델명
    /// </summary>
    public string m_strModel
    {
        get { return __strModel.val; }
        set { __strModel.val = value; }
    }

    private BCryptInt __iRepairGoldPrice = new BCryptInt(true);
    /// <summary>
    /// 수리비
    /// </summary>
    public int m_iRepairGoldPrice
    {
        get { return __iRepairGoldPrice.val; }
        set { __iRepairGoldPrice.val = value; }
    }

    private BCryptInt __iMaxDuration = new BCryptInt(true);
    /// <summary>
    /// 최대 내구도
    /// </summary>
    public int m_iMaxDuration
    {
        get { return __iMaxDuration.val; }
        set { __iMaxDuration.val = value; }
    }

    private BCryptBool __bRepairable = new BCryptBool(true);
    /// <summary>
    /// 수리 가능
    /// </summary>
    public bool m_bRepairable
    {
        get { return __bRepairable.val; }
        set { __bRepairable.val = value; }
    }

    private BCryptInt __iUpgradeGoldPrice = new BCryptInt(true);
    /// <summary>
    /// 강화 비용
    /// </summary>
    public int m_iUpgradeGoldPrice
    {
        get { return __iUpgradeGoldPrice.val; }
        set { __iUpgradeGoldPrice.val = value; }
    }

    private BCryptInt __iUpgradeCashPrice = new BCryptInt(true);
    /// <summary>
    /// 강화 캐쉬 비용
    /// </summary>
    public int m_iUpgradeCashPrice
    {
        get { return __iUpgradeCashPrice.val; }
        set { __iUpgradeCashPrice.val = value; }
    }

    private BCryptBool __bConnectGacha = new BCryptBool(true);
    /// <summary>
    /// 머신 뽑기 연동(true인경우 머신뽑기 티켓으로만 뽑을 수 있다.
    /// </summary>
    public bool m_bConnectGacha
    {
        get { return __bConnectGacha.val; }
        set { __bConnectGacha.val = value; }
    }

    private BCryptInt __iOpenLevel = new BCryptInt(true);
    /// <summary>
    /// 오픈레벨
    /// </summary>
    public int m_iOpenLevel
    {
        get { return __iOpenLevel.val; }
        set { __iOpenLevel.val = value; }
    }

    private BCryptInt __iMaker = new BCryptInt(true);
    /// <summary>
    /// 아이템 생산량
    /// </summary>
    public int m_iMaker
    {
        get { return __iMaker.val; }
        set { __iMaker.val = value; }
    }

    private BCryptBool __bEquipInit = new BCryptBool(true);
    /// <summary>
    /// 장비개조 초기화 가능
    /// </summary>
    public bool m_bEquipInit
    {
        get { return __bEquipInit.val; }
        set { __bEquipInit.val = value; }
    }

    private BCryptInt __iEquipInitCount = new BCryptInt(true);
    /// <summary>
    /// 장비개조 초기화 비용(초기화 횟수 + 1)회
    /// </summary>
    public int m_iEquipInitCount
    {
        get { return __iEquipInitCount.val; }
        set { __iEquipInitCount.val = value; }
    }

    private BCryptInt __iEquipInitGold = new BCryptInt(true);
    /// <summary>
    /// 초기화 골드 비용
    /// </summary>
    public int m_iEquipInitGold
    {
        get { return __iEquipInitGold.val; }
        set { __iEquipInitGold.val = value; }
    }

    private BCryptInt __iEquipInitCash = new BCryptInt(true);
    /// <summary>
    /// 초기화 캐쉬 비용
    /// </summary>
    public int m_iEquipInitCash
    {
        get { return __iEquipInitCash.val; }
        set { __iEquipInitCash.val = value; }
    }

    private BCryptInt __iSocket = new BCryptInt(true);
    /// <summary>
    /// 시리얼 번호 부여 가능 수
    /// </summary>
    public int m_iSocket
    {
        get { return __iSocket.val; }
        set { __iSocket.val = value; }
    }

    private BCryptInt __iUpgradeTicketCount = new BCryptInt(true);
    /// <summary>
    /// 개조티켓 사용수
    /// </summary>
    public int m_iUpgradeTicketCount
    {
        get { return __iUpgradeTicketCount.val; }
        set { __iUpgradeTicketCount.val = value; }
    }

    private BCryptBool __bCanDisassemble = new BCryptBool(true);
    /// <summary>
    /// 분해 가능 여부
    /// </summary>
    public bool m_bCanDisassemble
    {
        get { return __bCanDisassemble.val; }
        set { __bCanDisassemble.val = value; }
    }

    private BCryptBool __bCanEvolve = new BCryptBool(true);
    /// <summary>
    /// 진화 시스템 사용 가능여부
    /// </summary>
    public bool m_bCanEvolve
    {
        get { return __bCanEvolve.val; }
        set { __bCanEvolve.val = value; }
    }

    private BCryptBool __bUseMaterial = new BCryptBool(true);
    /// <summary>
    /// 진화 조건 아이템 사용 여부
    /// </summary>
    public bool m_bUseMaterial
    {
        get { return __bUseMaterial.val; }
        set { __bUseMaterial.val = value; }
    }

    private BCryptInt __iMap = new BCryptInt(true);
    /// <summary>
    /// m_iMap
    /// </summary>
    public int m_iMap
    {
        get { return __iMap.val; }
        set { __iMap.val = value; }
    }

    private BCryptBool __bEvoEquipInit = new BCryptBool(true);
    /// <summary>
    /// 진화 장비개조 초기화 가능
    /// </summary>
    public bool m_bEvoEquipInit
    {
        get { return __bEvoEquipInit.val; }
        set { __bEvoEquipInit.val = value; }
    }

    private BCryptInt __iEvoDrugRatePremium = new BCryptInt(true);
    /// <summary>
    /// 진화 드롭율(프리미엄)
    /// </summary>
    public int m_iEvoDrugRatePremium
    {
        get { return __iEvoDrugRatePremium.val; }
        set { __iEvoDrugRatePremium.val = value; }
    }

    private BCryptInt __iEvoDrugRateNormal = new BCryptInt(true);
    /// <summary>
    /// 진화 드롭율(일반)
    /// </summary>
    public int m_iEvoDrugRateNormal
    {
        get { return __iEvoDrugRateNormal.val; }
        set { __iEvoDrugRateNormal.val = value; }
    }

    public ItemRodData(Json.Value value)
    {
        m_iNO = value["m1"].asInt();
        m_strID = value["m2"].asString();
        m_iLevel = value["m6"].asInt();
        m_fLength = value["m11"].asFloat();
        m_iShopOrder = value["m12"].asInt();
        m_iDisplayOrder = value["m13"].asInt();
        m_strIcon = value["m17"].asString();
        m_iBuyGold = value["m19"].asInt();
        m_iSellGold = value["m20"].asInt();
        m_iBuyCash = value["m21"].asInt();
        m_iGrade = value["m30"].asInt();
        m_fDamage = value["m31"].asFloat();
        m_strModel = value["m33"].asString();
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
}
