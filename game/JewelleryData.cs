using UnityEngine;

/// <summary>
/// Pearl (jewellery) record, one row per pearl id and grade (table "JewelleryData"); GameData groups
/// the rows of one id in a JewelleryDataEx. Keys m1 to m15 in the order of the fields.
/// </summary>
public class JewelleryData
{
    private BCryptString __strID = new BCryptString(true);
    /// <summary>
    /// ID
    /// </summary>
    public string m_strID
    {
        get { return __strID.val; }
        set { __strID.val = value; }
    }

    private BCryptInt __iGrade = new BCryptInt(true);
    /// <summary>
    /// 등급
    /// </summary>
    public int m_iGrade
    {
        get { return __iGrade.val; }
        set { __iGrade.val = value; }
    }

    private BCryptString __strIconID = new BCryptString(true);
    /// <summary>
    /// UI 아이콘
    /// </summary>
    public string m_strIconID
    {
        get { return __strIconID.val; }
        set { __strIconID.val = value; }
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

    private BCryptInt __iCount = new BCryptInt(true);
    /// <summary>
    /// 개수
    /// </summary>
    public int m_iCount
    {
        get { return __iCount.val; }
        set { __iCount.val = value; }
    }

    private BCryptInt __iBuy_Gold = new BCryptInt(true);
    /// <summary>
    /// 구매 골드
    /// </summary>
    public int m_iBuy_Gold
    {
        get { return __iBuy_Gold.val; }
        set { __iBuy_Gold.val = value; }
    }

    private BCryptInt __iBuy_Cash = new BCryptInt(true);
    /// <summary>
    /// 구매 캐쉬
    /// </summary>
    public int m_iBuy_Cash
    {
        get { return __iBuy_Cash.val; }
        set { __iBuy_Cash.val = value; }
    }

    private BCryptInt __iSell_Gold = new BCryptInt(true);
    /// <summary>
    /// 판매 골드
    /// </summary>
    public int m_iSell_Gold
    {
        get { return __iSell_Gold.val; }
        set { __iSell_Gold.val = value; }
    }

    private BCryptInt __iUpgrade_Gold = new BCryptInt(true);
    /// <summary>
    /// 강화 골드 비용
    /// </summary>
    public int m_iUpgrade_Gold
    {
        get { return __iUpgrade_Gold.val; }
        set { __iUpgrade_Gold.val = value; }
    }

    private BCryptInt __iUpgrade_Cash = new BCryptInt(true);
    /// <summary>
    /// 강화 캐쉬 비용
    /// </summary>
    public int m_iUpgrade_Cash
    {
        get { return __iUpgrade_Cash.val; }
        set { __iUpgrade_Cash.val = value; }
    }

    private BCryptInt __iPercentValue = new BCryptInt(true);
    /// <summary>
    /// 능력치 %값 (1보다 크면 값-1 이 표시 인덱스)
    /// </summary>
    public int m_iPercentValue
    {
        get { return __iPercentValue.val; }
        set { __iPercentValue.val = value; }
    }

    private BCryptInt __iDisassembleID = new BCryptInt(true);
    /// <summary>
    /// 분해 결과 ID
    /// </summary>
    public int m_iDisassembleID
    {
        get { return __iDisassembleID.val; }
        set { __iDisassembleID.val = value; }
    }

    private BCryptInt __iDisassemble_Gold = new BCryptInt(true);
    /// <summary>
    /// 분해 골드
    /// </summary>
    public int m_iDisassemble_Gold
    {
        get { return __iDisassemble_Gold.val; }
        set { __iDisassemble_Gold.val = value; }
    }

    private BCryptInt __iDisassemble_Cash = new BCryptInt(true);
    /// <summary>
    /// 분해 캐쉬
    /// </summary>
    public int m_iDisassemble_Cash
    {
        get { return __iDisassemble_Cash.val; }
        set { __iDisassemble_Cash.val = value; }
    }

    public JewelleryData(Json.Value value)
    {
        m_strID = value["m1"].asString();
        m_iGrade = value["m2"].asInt();
        m_strIconID = value["m3"].asString();
        m_iShopOrder = value["m4"].asInt();
        m_iDisplayOrder = value["m5"].asInt();
        m_iCount = value["m6"].asInt();
        m_iBuy_Gold = value["m7"].asInt();
        m_iBuy_Cash = value["m8"].asInt();
        m_iSell_Gold = value["m9"].asInt();
        m_iUpgrade_Gold = value["m10"].asInt();
        m_iUpgrade_Cash = value["m11"].asInt();
        m_iPercentValue = value["m12"].asInt();
        m_iDisassembleID = value["m13"].asInt();
        m_iDisassemble_Gold = value["m14"].asInt();
        m_iDisassemble_Cash = value["m15"].asInt();
    }
}
