using UnityEngine;

/// <summary>
/// Accessory (stat) level record (table "AccessoryData"), keyed by level in GameData: the
/// cost of the level and the stats it gives. Keys m1 to m7 in the order of the fields.
/// </summary>
public class AccessoryData
{
    private BCryptInt __iLV = new BCryptInt(true);
    /// <summary>
    /// 레벨
    /// </summary>
    public int m_iLV
    {
        get { return __iLV.val; }
        set { __iLV.val = value; }
    }

    private BCryptInt __iNeedGold = new BCryptInt(true);
    /// <summary>
    /// 필요 골드
    /// </summary>
    public int m_iNeedGold
    {
        get { return __iNeedGold.val; }
        set { __iNeedGold.val = value; }
    }

    private BCryptInt __iNeedPearlFlour = new BCryptInt(true);
    /// <summary>
    /// 필요 진주가루
    /// </summary>
    public int m_iNeedPearlFlour
    {
        get { return __iNeedPearlFlour.val; }
        set { __iNeedPearlFlour.val = value; }
    }

    private BCryptInt __iStamina = new BCryptInt(true);
    /// <summary>
    /// 체력
    /// </summary>
    public int m_iStamina
    {
        get { return __iStamina.val; }
        set { __iStamina.val = value; }
    }

    private BCryptInt __iHitRate = new BCryptInt(true);
    /// <summary>
    /// 명중률
    /// </summary>
    public int m_iHitRate
    {
        get { return __iHitRate.val; }
        set { __iHitRate.val = value; }
    }

    private BCryptInt __iCriticalChance = new BCryptInt(true);
    /// <summary>
    /// 치명타 확률
    /// </summary>
    public int m_iCriticalChance
    {
        get { return __iCriticalChance.val; }
        set { __iCriticalChance.val = value; }
    }

    private BCryptInt __iCriticalDamage = new BCryptInt(true);
    /// <summary>
    /// 치명타 대미지
    /// </summary>
    public int m_iCriticalDamage
    {
        get { return __iCriticalDamage.val; }
        set { __iCriticalDamage.val = value; }
    }

    public AccessoryData(Json.Value value)
    {
        m_iLV = value["m1"].asInt();
        m_iNeedGold = value["m2"].asInt();
        m_iNeedPearlFlour = value["m3"].asInt();
        m_iStamina = value["m4"].asInt();
        m_iHitRate = value["m5"].asInt();
        m_iCriticalChance = value["m6"].asInt();
        m_iCriticalDamage = value["m7"].asInt();
    }
}
