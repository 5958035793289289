using UnityEngine;

/// <summary>
/// Achievement record (table "AchievementData"). GameData keys the achievements by their Google
/// Play id. Keys m1 to m9 in the order of the fields.
/// </summary>
public class AchievementData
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

    private BCryptString __strCategory = new BCryptString(true);
    /// <summary>
    /// 분류
    /// </summary>
    public string m_strCategory
    {
        get { return __strCategory.val; }
        set { __strCategory.val = value; }
    }

    private BCryptString __strCondition = new BCryptString(true);
    /// <summary>
    /// 조건
    /// </summary>
    public string m_strCondition
    {
        get { return __strCondition.val; }
        set { __strCondition.val = value; }
    }

    private BCryptString __strTarget = new BCryptString(true);
    /// <summary>
    /// 달성 대상
    /// </summary>
    public string m_strTarget
    {
        get { return __strTarget.val; }
        set { __strTarget.val = value; }
    }

    private BCryptInt __iTargetParam = new BCryptInt(true);
    /// <summary>
    /// 달성 수치
    /// </summary>
    public int m_iTargetParam
    {
        get { return __iTargetParam.val; }
        set { __iTargetParam.val = value; }
    }

    private BCryptString __strRewardItemID = new BCryptString(true);
    /// <summary>
    /// 보상 아이템
    /// </summary>
    public string m_strRewardItemID
    {
        get { return __strRewardItemID.val; }
        set { __strRewardItemID.val = value; }
    }

    private BCryptInt __iRewardItemCnt = new BCryptInt(true);
    /// <summary>
    /// 보상 개수
    /// </summary>
    public int m_iRewardItemCnt
    {
        get { return __iRewardItemCnt.val; }
        set { __iRewardItemCnt.val = value; }
    }

    private BCryptString __strGooglePlayID = new BCryptString(true);
    /// <summary>
    /// 구글 플레이 업적 ID
    /// </summary>
    public string m_strGooglePlayID
    {
        get { return __strGooglePlayID.val; }
        set { __strGooglePlayID.val = value; }
    }

    private BCryptString __strGameCenterID = new BCryptString(true);
    /// <summary>
    /// 게임센터 업적 ID
    /// </summary>
    public string m_strGameCenterID
    {
        get { return __strGameCenterID.val; }
        set { __strGameCenterID.val = value; }
    }

    public AchievementData(Json.Value value)
    {
        m_strID = value["m1"].asString();
        m_strCategory = value["m2"].asString();
        m_strCondition = value["m3"].asString();
        m_strTarget = value["m4"].asString();
        m_iTargetParam = value["m5"].asInt();
        m_strRewardItemID = value["m6"].asString();
        m_iRewardItemCnt = value["m7"].asInt();
        m_strGooglePlayID = value["m8"].asString();
        m_strGameCenterID = value["m9"].asString();
    }
}
