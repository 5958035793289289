/*
 * Holds a quest record: ID, type, texts, rewards, conditions, linked quest IDs, level bounds and a
 * probability value, each kept in its own BCryptString or BCryptInt wrapper and exposed through a
 * property that reads or writes the wrapper's val. Each of the three constructors creates all
 * thirty wrappers first, then fills them through the properties from a Json.Value, from a
 * JSONReadOnly or from another QuestData. Five reward values arrive as single strings, and
 * LoadSecond turns them into lists through GameData. The JSON constructors do not call LoadSecond,
 * so after either of them the list fields stay null until LoadSecond is called; the copy
 * constructor calls it itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestData
{
    #region Key
    /// <summary>
    /// Wrappers stay null until a constructor creates them, and each property dereferences its
    /// wrapper, so no property can be read or set before that step.
    /// </summary>
    private BCryptString __strID;
    private BCryptInt __iType;
    private BCryptString __strTitle;
    private BCryptString __strDesc;
    private BCryptInt __iRewardExp;
    private BCryptInt __iRewardGold;
    private BCryptInt __iRewardShell;
    /// <summary>
    /// These five fields hold the reward data as single strings exactly as read; the list fields in
    /// the Value region are derived from them only when LoadSecond runs.
    /// </summary>
    private BCryptString ___RewardItem;
    private BCryptString ___RewardItemParam;
    private BCryptString ___RewardSelectItem;
    private BCryptString ___RewardSelectItemParam;
    private BCryptString ___RewardselectItemNumber;
    private BCryptString __strPreQuest;
    private BCryptString __strRepeat;
    private BCryptString __strCondition;
    private BCryptString __strConditionParam;
    private BCryptString __strNPC;
    private BCryptString __strMap;
    private BCryptString __strCategory;
    private BCryptString __strPerformCondition;
    private BCryptString __strPerformTarget;
    private BCryptString __strPerformParam;
    private BCryptInt __iCompleteByCash;
    private BCryptString __strPrevQuestID;
    private BCryptString __strNextQuestID;
    private BCryptInt __iMinLevel;
    private BCryptInt __iMaxLevel;
    private BCryptString __strComplete;
    private BCryptString __strTitleShort;
    private BCryptInt __iProbablity;

    #endregion

    #region Value
    /// <summary>
    /// Null after the JSON constructors, since only LoadSecond assigns these; each one is built
    /// from the reward string property of the matching name.
    /// </summary>
    public List<string> m_arrRewardItem = null;
    public List<int> m_arrRewardItemParam = null;
    public List<string> m_arrRewardSelectItem = null;
    public List<int> m_arrRewardSelectItemParam = null;
    public List<int> m_arrRewardSelectItemNumber = null;

    #endregion

    #region Construtor
    /// <summary>
    /// Reads the consecutive keys m1 to m30, one per property, in declaration order. It does not
    /// call LoadSecond, so the reward lists are still null when it returns.
    /// </summary>
    public QuestData(Json.Value value)
    {
        // The wrappers have to exist before the property assignments below, because each setter
        // writes into the wrapper's val; assigning first would throw a NullReferenceException.
        __strID = new BCryptString(true);
        __iType = new BCryptInt(true);
        __strTitle = new BCryptString(true);
        __strDesc = new BCryptString(true);
        __iRewardExp = new BCryptInt(true);
        __iRewardGold = new BCryptInt(true);
        __iRewardShell = new BCryptInt(true);
        ___RewardItem = new BCryptString(true);
        ___RewardItemParam = new BCryptString(true);
        ___RewardSelectItem = new BCryptString(true);
        ___RewardSelectItemParam = new BCryptString(true);
        ___RewardselectItemNumber = new BCryptString(true);
        __strPreQuest = new BCryptString(true);
        __strRepeat = new BCryptString(true);
        __strCondition = new BCryptString(true);
        __strConditionParam = new BCryptString(true);
        __strNPC = new BCryptString(true);
        __strMap = new BCryptString(true);
        __strCategory = new BCryptString(true);
        __strPerformCondition = new BCryptString(true);
        __strPerformTarget = new BCryptString(true);
        __strPerformParam = new BCryptString(true);
        __iCompleteByCash = new BCryptInt(true);
        __strPrevQuestID = new BCryptString(true);
        __strNextQuestID = new BCryptString(true);
        __iMinLevel = new BCryptInt(true);
        __iMaxLevel = new BCryptInt(true);
        __strComplete = new BCryptString(true);
        __strTitleShort = new BCryptString(true);
        __iProbablity = new BCryptInt(true);

        m_strID = value["m1"].asString();
        m_iType = value["m2"].asInt();
        m_strTitle = value["m3"].asString();
        m_strDesc = value["m4"].asString();
        m_iRewardExp = value["m5"].asInt();
        m_iRewardGold = value["m6"].asInt();
        m_iRewardShell = value["m7"].asInt();
        // The five reward values from m8 to m12 are kept as raw strings here, and no conversion to
        // lists happens in this constructor.
        m__RewardItem = value["m8"].asString();
        m__RewardItemParam = value["m9"].asString();
        m__RewardSelectItem = value["m10"].asString();
        m__RewardSelectItemParam = value["m11"].asString();
        m__RewardselectItemNumber = value["m12"].asString();
        m_strPreQuest = value["m13"].asString();
        m_strRepeat = value["m14"].asString();
        m_strCondition = value["m15"].asString();
        m_strConditionParam = value["m16"].asString();
        m_strNPC = value["m17"].asString();
        m_strMap = value["m18"].asString();
        m_strCategory = value["m19"].asString();
        m_strPerformCondition = value["m20"].asString();
        m_strPerformTarget = value["m21"].asString();
        m_strPerformParam = value["m22"].asString();
        m_iCompleteByCash = value["m23"].asInt();
        m_strPrevQuestID = value["m24"].asString();
        m_strNextQuestID = value["m25"].asString();
        m_iMinLevel = value["m26"].asInt();
        m_iMaxLevel = value["m27"].asInt();
        m_strComplete = value["m28"].asString();
        m_strTitleShort = value["m29"].asString();
        m_iProbablity = value["m30"].asInt();
    }

    /// <summary>
    /// Same wrapper setup and the same m1 to m30 mapping as the Json.Value constructor, reading
    /// through the safeStr and safeInt accessors of JSONReadOnly; LoadSecond is not called, so the
    /// lists stay null.
    /// </summary>
    public QuestData(JSONReadOnly value)
    {
        __strID = new BCryptString(true);
        __iType = new BCryptInt(true);
        __strTitle = new BCryptString(true);
        __strDesc = new BCryptString(true);
        __iRewardExp = new BCryptInt(true);
        __iRewardGold = new BCryptInt(true);
        __iRewardShell = new BCryptInt(true);
        ___RewardItem = new BCryptString(true);
        ___RewardItemParam = new BCryptString(true);
        ___RewardSelectItem = new BCryptString(true);
        ___RewardSelectItemParam = new BCryptString(true);
        ___RewardselectItemNumber = new BCryptString(true);
        __strPreQuest = new BCryptString(true);
        __strRepeat = new BCryptString(true);
        __strCondition = new BCryptString(true);
        __strConditionParam = new BCryptString(true);
        __strNPC = new BCryptString(true);
        __strMap = new BCryptString(true);
        __strCategory = new BCryptString(true);
        __strPerformCondition = new BCryptString(true);
        __strPerformTarget = new BCryptString(true);
        __strPerformParam = new BCryptString(true);
        __iCompleteByCash = new BCryptInt(true);
        __strPrevQuestID = new BCryptString(true);
        __strNextQuestID = new BCryptString(true);
        __iMinLevel = new BCryptInt(true);
        __iMaxLevel = new BCryptInt(true);
        __strComplete = new BCryptString(true);
        __strTitleShort = new BCryptString(true);
        __iProbablity = new BCryptInt(true);

        m_strID = value["m1"].safeStr;
        m_iType = value["m2"].safeInt;
        m_strTitle = value["m3"].safeStr;
        m_strDesc = value["m4"].safeStr;
        m_iRewardExp = value["m5"].safeInt;
        m_iRewardGold = value["m6"].safeInt;
        m_iRewardShell = value["m7"].safeInt;
        m__RewardItem = value["m8"].safeStr;
        m__RewardItemParam = value["m9"].safeStr;
        m__RewardSelectItem = value["m10"].safeStr;
        m__RewardSelectItemParam = value["m11"].safeStr;
        m__RewardselectItemNumber = value["m12"].safeStr;
        m_strPreQuest = value["m13"].safeStr;
        m_strRepeat = value["m14"].safeStr;
        m_strCondition = value["m15"].safeStr;
        m_strConditionParam = value["m16"].safeStr;
        m_strNPC = value["m17"].safeStr;
        m_strMap = value["m18"].safeStr;
        m_strCategory = value["m19"].safeStr;
        m_strPerformCondition = value["m20"].safeStr;
        m_strPerformTarget = value["m21"].safeStr;
        m_strPerformParam = value["m22"].safeStr;
        m_iCompleteByCash = value["m23"].safeInt;
        m_strPrevQuestID = value["m24"].safeStr;
        m_strNextQuestID = value["m25"].safeStr;
        m_iMinLevel = value["m26"].safeInt;
        m_iMaxLevel = value["m27"].safeInt;
        m_strComplete = value["m28"].safeStr;
        m_strTitleShort = value["m29"].safeStr;
        m_iProbablity = value["m30"].safeInt;
    }

    /// <summary>
    /// Copies the thirty values through the properties into wrappers made for this instance, and
    /// does not copy the source's list fields; the copy's lists come from its own LoadSecond call
    /// on the copied strings instead.
    /// </summary>
    public QuestData(QuestData data)
    {
        __strID = new BCryptString(true);
        __iType = new BCryptInt(true);
        __strTitle = new BCryptString(true);
        __strDesc = new BCryptString(true);
        __iRewardExp = new BCryptInt(true);
        __iRewardGold = new BCryptInt(true);
        __iRewardShell = new BCryptInt(true);
        ___RewardItem = new BCryptString(true);
        ___RewardItemParam = new BCryptString(true);
        ___RewardSelectItem = new BCryptString(true);
        ___RewardSelectItemParam = new BCryptString(true);
        ___RewardselectItemNumber = new BCryptString(true);
        __strPreQuest = new BCryptString(true);
        __strRepeat = new BCryptString(true);
        __strCondition = new BCryptString(true);
        __strConditionParam = new BCryptString(true);
        __strNPC = new BCryptString(true);
        __strMap = new BCryptString(true);
        __strCategory = new BCryptString(true);
        __strPerformCondition = new BCryptString(true);
        __strPerformTarget = new BCryptString(true);
        __strPerformParam = new BCryptString(true);
        __iCompleteByCash = new BCryptInt(true);
        __strPrevQuestID = new BCryptString(true);
        __strNextQuestID = new BCryptString(true);
        __iMinLevel = new BCryptInt(true);
        __iMaxLevel = new BCryptInt(true);
        __strComplete = new BCryptString(true);
        __strTitleShort = new BCryptString(true);
        __iProbablity = new BCryptInt(true);

        m_strID = data.m_strID;
        m_iType = data.m_iType;
        m_strTitle = data.m_strTitle;
        m_strDesc = data.m_strDesc;
        m_iRewardExp = data.m_iRewardExp;
        m_iRewardGold = data.m_iRewardGold;
        m_iRewardShell = data.m_iRewardShell;
        m__RewardItem = data.m__RewardItem;
        m__RewardItemParam = data.m__RewardItemParam;
        m__RewardSelectItem = data.m__RewardSelectItem;
        m__RewardSelectItemParam = data.m__RewardSelectItemParam;
        m__RewardselectItemNumber = data.m__RewardselectItemNumber;
        m_strPreQuest = data.m_strPreQuest;
        m_strRepeat = data.m_strRepeat;
        m_strCondition = data.m_strCondition;
        m_strConditionParam = data.m_strConditionParam;
        m_strNPC = data.m_strNPC;
        m_strMap = data.m_strMap;
        m_strCategory = data.m_strCategory;
        m_strPerformCondition = data.m_strPerformCondition;
        m_strPerformTarget = data.m_strPerformTarget;
        m_strPerformParam = data.m_strPerformParam;
        m_iCompleteByCash = data.m_iCompleteByCash;
        m_strPrevQuestID = data.m_strPrevQuestID;
        m_strNextQuestID = data.m_strNextQuestID;
        m_iMinLevel = data.m_iMinLevel;
        m_iMaxLevel = data.m_iMaxLevel;
        m_strComplete = data.m_strComplete;
        m_strTitleShort = data.m_strTitleShort;
        m_iProbablity = data.m_iProbablity;

        // This call has to come after the string properties are copied, so the conversion sees the
        // copied reward strings rather than the wrappers' starting values.
        LoadSecond();
    }

    #endregion

    #region Property
    /// <summary>
    /// All properties below share one pattern: the getter returns the wrapper's val and the setter
    /// replaces it, with no validation.
    /// </summary>
    public string m_strID
    {
        get { return __strID.val; }
        set { __strID.val = value; }
    }

    public int m_iType
    {
        get { return __iType.val; }
        set { __iType.val = value; }
    }

    public string m_strTitle
    {
        get { return __strTitle.val; }
        set { __strTitle.val = value; }
    }

    public string m_strDesc
    {
        get { return __strDesc.val; }
        set { __strDesc.val = value; }
    }

    public int m_iRewardExp
    {
        get { return __iRewardExp.val; }
        set { __iRewardExp.val = value; }
    }

    public int m_iRewardGold
    {
        get { return __iRewardGold.val; }
        set { __iRewardGold.val = value; }
    }

    public int m_iRewardShell
    {
        get { return __iRewardShell.val; }
        set { __iRewardShell.val = value; }
    }

    /// <summary>
    /// Setting this or any other reward string later does not update the matching list; the list
    /// changes only when LoadSecond is called again.
    /// </summary>
    public string m__RewardItem
    {
        get { return ___RewardItem.val; }
        set { ___RewardItem.val = value; }
    }

    public string m__RewardItemParam
    {
        get { return ___RewardItemParam.val; }
        set { ___RewardItemParam.val = value; }
    }

    public string m__RewardSelectItem
    {
        get { return ___RewardSelectItem.val; }
        set { ___RewardSelectItem.val = value; }
    }

    public string m__RewardSelectItemParam
    {
        get { return ___RewardSelectItemParam.val; }
        set { ___RewardSelectItemParam.val = value; }
    }

    /// <summary>
    /// Feeds m_arrRewardSelectItemNumber through GameData.MakeArrayInt in LoadSecond; the lowercase
    /// "select" in this name differs from the list's name.
    /// </summary>
    public string m__RewardselectItemNumber
    {
        get { return ___RewardselectItemNumber.val; }
        set { ___RewardselectItemNumber.val = value; }
    }

    public string m_strPreQuest
    {
        get { return __strPreQuest.val; }
        set { __strPreQuest.val = value; }
    }

    public string m_strRepeat
    {
        get { return __strRepeat.val; }
        set { __strRepeat.val = value; }
    }

    public string m_strCondition
    {
        get { return __strCondition.val; }
        set { __strCondition.val = value; }
    }

    public string m_strConditionParam
    {
        get { return __strConditionParam.val; }
        set { __strConditionParam.val = value; }
    }

    public string m_strNPC
    {
        get { return __strNPC.val; }
        set { __strNPC.val = value; }
    }

    public string m_strMap
    {
        get { return __strMap.val; }
        set { __strMap.val = value; }
    }

    public string m_strCategory
    {
        get { return __strCategory.val; }
        set { __strCategory.val = value; }
    }

    public string m_strPerformCondition
    {
        get { return __strPerformCondition.val; }
        set { __strPerformCondition.val = value; }
    }

    public string m_strPerformTarget
    {
        get { return __strPerformTarget.val; }
        set { __strPerformTarget.val = value; }
    }

    public string m_strPerformParam
    {
        get { return __strPerformParam.val; }
        set { __strPerformParam.val = value; }
    }

    public int m_iCompleteByCash
    {
        get { return __iCompleteByCash.val; }
        set { __iCompleteByCash.val = value; }
    }

    /// <summary>
    /// Previous and next quest IDs are stored as plain strings; nothing in this class looks them up
    /// or checks that they match another quest.
    /// </summary>
    public string m_strPrevQuestID
    {
        get { return __strPrevQuestID.val; }
        set { __strPrevQuestID.val = value; }
    }

    public string m_strNextQuestID
    {
        get { return __strNextQuestID.val; }
        set { __strNextQuestID.val = value; }
    }

    /// <summary>
    /// Minimum and maximum levels are stored as read from m26 and m27; this class does not check
    /// that the minimum is at most the maximum.
    /// </summary>
    public int m_iMinLevel
    {
        get { return __iMinLevel.val; }
        set { __iMinLevel.val = value; }
    }

    public int m_iMaxLevel
    {
        get { return __iMaxLevel.val; }
        set { __iMaxLevel.val = value; }
    }

    public string m_strComplete
    {
        get { return __strComplete.val; }
        set { __strComplete.val = value; }
    }

    public string m_strTitleShort
    {
        get { return __strTitleShort.val; }
        set { __strTitleShort.val = value; }
    }

    /// <summary>
    /// Read from key m30 as an int and stored without a range check.
    /// </summary>
    public int m_iProbablity
    {
        get { return __iProbablity.val; }
        set { __iProbablity.val = value; }
    }
    #endregion

    #region Method
    /// <summary>
    /// Runs five conversions, each reading one reward string property and replacing the list of the
    /// matching name with what GameData returns: item IDs and select item IDs through
    /// MakeArrayString, the three numeric strings through MakeArrayInt. Every call overwrites all
    /// five lists, so calling it again after changing a reward string rebuilds them from the
    /// current strings.
    /// </summary>
    public void LoadSecond()
    {
        m_arrRewardItem = GameData.MakeArrayString(m__RewardItem);
        m_arrRewardItemParam = GameData.MakeArrayInt(m__RewardItemParam);
        m_arrRewardSelectItem = GameData.MakeArrayString(m__RewardSelectItem);
        m_arrRewardSelectItemParam = GameData.MakeArrayInt(m__RewardSelectItemParam);
        m_arrRewardSelectItemNumber = GameData.MakeArrayInt(m__RewardselectItemNumber);
    }
    #endregion
}
