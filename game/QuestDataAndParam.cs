/*
 * Pairs one quest's saved progress with its static definition and turns the pair into completion
 * checks and display text. The progress object supplies the quest ID and a progress string. The
 * definition is fetched by that ID on first use and cached until the ID changes. Completion
 * compares the parsed progress with the goal. The description and condition methods switch on the
 * category, pick a localization key and fill it from the definition's target and goal. Every
 * condition method returns a two-element array: a localized condition sentence and a "current /
 * goal" counter.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class QuestDataAndParam
{
    ///<summary>
    /// 퀘스트 종류
    ///</summary>
    private QuestType m_eQuestType = QuestType.Invalid;

    ///<summary>
    /// 생성된 전체 퀘스트 목록중의 인덱스
    ///</summary>
    public int m_iQuestIdxInMap = 0;

    ///<summary>
    /// 기본 데이터
    ///</summary>
    private QuestData m_dataQuest = null;

    ///<summary>
    /// 퀘스트 파라미터
    ///</summary>
    public FishingQuestParam m_param = null;

    /// <summary>
    /// Stores the progress object and runs the two check methods. The definition itself is not
    /// loaded here; it is loaded on the first read of m_data.
    /// </summary>
    public QuestDataAndParam(FishingQuestParam param)
    {
        m_param = param;

        CheckValidLocalizationText();
        CheckValidData();
    }

    /// <summary>
    /// Resolves the definition lazily. An empty quest ID yields null, and a cached definition is
    /// reused while its ID still matches m_param.m_strQuestID. Otherwise GameData.GetQuest is asked
    /// again, and its result replaces the cache. Because the ID is rechecked on every read,
    /// changing the quest ID in m_param makes the next read fetch the matching definition.
    /// </summary>
    public QuestData m_data
    {
        get
        {
            if (m_param.m_strQuestID.Length <= 0)
                return null;

            if (m_dataQuest != null && (m_param.m_strQuestID == m_dataQuest.m_strID))
                return m_dataQuest;

            // The fetched value, even if null, becomes the new cache. A null cache never passes
            // the match test, so the next read asks GameData again.
            m_dataQuest = GameData.GetQuest(m_param.m_strQuestID);

            return m_dataQuest;
        }
    }

    /// <summary>
    /// Defaults to QuestType.Invalid until outside code assigns it.
    /// </summary>
    public QuestType Type
    {
        get { return m_eQuestType; }
        set { m_eQuestType = value; }
    }

    /// <summary>
    /// True when m_data returns a definition for the current quest ID. An empty ID gives false
    /// without any lookup.
    /// </summary>
    public bool IsExists
    {
        get { return (null == m_data) ? false : true; }
    }

    /// <summary>
    /// Recomputed on every read from the current progress and definition; no result is cached.
    /// </summary>
    public bool IsComplete
    {
        get { return IsQuestComplete(); }
    }

    /// <summary>
    /// The progress string "c" marks a rewarded quest. IsQuestComplete checks for the same value,
    /// so a rewarded quest that has a definition also reports complete.
    /// </summary>
    public bool IsRewarded
    {
        get { return m_param.m_strParam == "c" ? true : false; }
    }

    ///<summary>
    /// 데이터 오류에 대한 메시지 출력
    ///</summary>
    private void PrintDataError(string strMsg)
    {
        // The message is written only when D.L is true. It is prefixed with the quest ID so the
        // log line can be traced to its definition.
        if (D.L)
        {
            Debug.LogError("Quest ID : " + m_param.m_strQuestID + " - " + strMsg);
        }
        else
        { }
    }

    private void CheckValidLocalizationText()
    { }

    private void CheckValidData()
    { }

    /// <summary>
    /// Compares case-insensitively with the definition's perform target, so "Fish01" and "fish01"
    /// match.
    /// </summary>
    public bool CheckPerformTarget(string strTarget)
    {
        if (String.Compare(strTarget, m_data.m_strPerformTarget, true) == 0)
            return true;
        return false;
    }

    /// <summary>
    /// Applies the same "all"/"none" rule as QuestAndAchievementCommon.CheckQuestTargetAll to a
    /// target passed in by the caller.
    /// </summary>
    public bool CheckTargetAll(string strTarget)
    {
        if ((String.Compare(strTarget, "all", true) == 0) || (String.Compare(strTarget, "none", true) == 0))
            return true;
        return false;
    }

    /// <summary>
    /// This overload reads the target from the current definition. The condition builders use it to
    /// choose an "All" text variant over one naming a specific target.
    /// </summary>
    public bool CheckTargetAll()
    {
        string strTarget = m_data.m_strPerformTarget;

        if ((String.Compare(strTarget, "all", true) == 0) || (String.Compare(strTarget, "none", true) == 0))
            return true;
        return false;
    }

    ///<summary>
    /// 퀘스트의 완료 여부
    ///</summary>
    private bool IsQuestComplete()
    {
        // Without a definition nothing counts as complete, and this check runs before the "c"
        // test.
        if (m_data == null)
            return false;

        // Progress comes from the saved parameter and the goal from the definition's perform
        // param. Both are strings and are parsed below.
        string category = m_data.m_strCategory;
        string curParam = m_param.m_strParam;
        string goalParam = m_data.m_strPerformParam;

        // "c" is tested before parsing because it would parse to 0 and fail the goal comparison.
        if (curParam == "c")
            return true;
        
        int iCur = 0;
        // Empty or non-numeric progress becomes 0 through TryParse. A non-numeric goal also
        // becomes 0, so iCur >= iGoal then holds for any progress of 0 or more.
        int.TryParse(curParam, out iCur);

        int iGoal = 0;
        int.TryParse(goalParam, out iGoal);

        // For distance and time categories the perform param holds a distance or seconds value
        // rather than a count, so the goal is reset to 1. For example, "meterinside" with goal
        // "30" and progress "1" gives 1 >= 1 and is complete, while progress "0" is not.
        if ("meterinside" == category ||
            "meteroutside" == category ||
            "secondover" == category ||
            "secondunder" == category)
            iGoal = 1;

        // Worked case: category "fishing", goal "5" and progress "3" give 3 >= 5, false. Progress
        // "5" or more gives true.
        return (iCur >= iGoal) ? true : false;
    }

    //-----------------------------------------------------------------------------------------------------
    //  Quest Goal Text
    //-----------------------------------------------------------------------------------------------------

    public string GetDailyQuestDesc()
    {
        // Picks a short description by category, and only nine categories have one. Every other
        // category, including item, gacha and friend ones, logs under D.L and returns the literal
        // "Error".
        string strCategory = m_data.m_strCategory;
        switch (strCategory)
        {
            case QuestAndAchievementCommon.PerformCategory_Fish:
                return GetFishingDescText();
            case QuestAndAchievementCommon.PerformCategory_Gold:
                return GetGoldDescText();
            case QuestAndAchievementCommon.PerformCategory_Spin:
                return GetSpinDescText();
            case QuestAndAchievementCommon.PerformCategory_Stun:
                return GetStunDescText();
            case QuestAndAchievementCommon.PerformCategory_FishTank:
                return GetFishTankDescText();
            case QuestAndAchievementCommon.PerformCategory_RarityOver:
                return GetRarityOverDescText();
            case QuestAndAchievementCommon.PerformCategory_RarityUnder:
                return GetRarityUnderDescText();
            case QuestAndAchievementCommon.PerformCategory_Jerking:
                return GetJerkingDescText();
            case QuestAndAchievementCommon.PerformCategory_FishSize:
                return GetFishSizeDescText();
            default:
                if (D.L)
                {
                    Debug.LogError("Unknown category : " + m_data.m_strCategory);
                }
                else
                { }
                return "Error";
        }

    }

    /// <summary>
    /// The fishing, gold, stun, jerking and fish-tank descriptions pass only the goal param into
    /// their key. The spin and rarity ones pass the target first and the goal second.
    /// </summary>
    private string GetFishingDescText()
    {
        string strPerformParam = m_data.m_strPerformParam;

        return Localization.Get("#QuestDescCatchAll", strPerformParam);
    }

    private string GetGoldDescText()
    {
        string strPerformParam = m_data.m_strPerformParam;

        return Localization.Get("#QuestDescEarn", strPerformParam);
    }

    private string GetSpinDescText()
    {
        string strPerformTarget = m_data.m_strPerformTarget;
        string strPerformParam = m_data.m_strPerformParam;

        // Target comes before goal in the argument list, so the key's placeholders must expect
        // them in that order.
        return Localization.Get("#QuestDescConsecutiveSpins", strPerformTarget, strPerformParam);
    }

    private string GetStunDescText()
    {
        string strPerformParam = m_data.m_strPerformParam;

        return Localization.Get("#QuestDescStunSuccess", strPerformParam);
    }

    private string GetJerkingDescText()
    {
        string strPerformParam = m_data.m_strPerformParam;

        return Localization.Get("#QuestDescJerkingSuccess", strPerformParam);
    }

    private string GetFishTankDescText()
    {
        string strPerformParam = m_data.m_strPerformParam;

        return Localization.Get("#QuestDescAddAquaAll", strPerformParam);
    }

    private string GetRarityOverDescText()
    {
        string strPerformTarget = m_data.m_strPerformTarget;
        string strPerformParam = m_data.m_strPerformParam;

        return Localization.Get("#QuestDescRarityOverCatch", strPerformTarget, strPerformParam);
    }

    private string GetRarityUnderDescText()
    {
        string strPerformTarget = m_data.m_strPerformTarget;
        string strPerformParam = m_data.m_strPerformParam;

        return Localization.Get("#QuestDescRarityUnderCatch", strPerformTarget, strPerformParam);
    }

    /// <summary>
    /// The target is read as a fish size in float form, and a value that fails to parse becomes 0.
    /// The size text and the unit text are both derived from that same float and passed to the key
    /// separately.
    /// </summary>
    private string GetFishSizeDescText()
    {
        string strPerformTarget = m_data.m_strPerformTarget;
        string strPerformParam = m_data.m_strPerformParam;

        float fSize = 0.0f;
        float.TryParse(strPerformTarget, out fSize);

        string strFishSize = Localization.GetLengthOfFish(fSize, false);
        strFishSize = string.Format("{0:00}", strFishSize);
        string strFishUnit = Localization.GetLengthOfFishUnit(fSize);

        string strText = Localization.Get("#QuestDescFishSizeCatchAll2", strFishSize, strFishUnit);

        return strText;
    }

    public string[] GetConditionText(bool bComplete)
    {
        // Routes by category to a builder that fills a two-element array, where bComplete makes
        // most builders show the goal as the current count. Skills and jerking share one builder,
        // as do friend invite and friend visit. An unknown category logs under D.L and returns two
        // empty strings, so callers always receive an array of length two.
        string strCategory = m_data.m_strCategory;
        switch (strCategory)
        {
            case QuestAndAchievementCommon.PerformCategory_Fish:
                return GetFishingConditionText(bComplete);
            case QuestAndAchievementCommon.PerformCategory_Item:
                return GetItemConditionText(bComplete);
            case QuestAndAchievementCommon.PerformCategory_Gold:
                return GetGoldConditionText(bComplete);
            case QuestAndAchievementCommon.PerformCategory_Spin:
                return GetConsecutiveSpinsConditionText(bComplete);
            case QuestAndAchievementCommon.PerformCategory_MeterInside:
                return GetMeterInsideConditionText(bComplete);
            case QuestAndAchievementCommon.PerformCategory_MeterOutside:
                return GetMeterOutsideConditionText(bComplete);
            case QuestAndAchievementCommon.PerformCategory_SecOver:
                return GetSecondOverConditionText(bComplete);
            case QuestAndAchievementCommon.PerformCategory_SecUnder:
                return GetSecondUnderConditionText(bComplete);
            case QuestAndAchievementCommon.PerformCategory_Stun:
                return GetStunConditionText(bComplete);
            case QuestAndAchievementCommon.PerformCategory_FishTank:
                return GetFishTankConditionText(bComplete);
            case QuestAndAchievementCommon.PerformCategory_RarityOver:
                return GetRarityOverConditionText(bComplete);
            case QuestAndAchievementCommon.PerformCategory_RarityUnder:
                return GetRarityUnderConditionText(bComplete);
            case QuestAndAchievementCommon.PerformCategory_Skills:
            case QuestAndAchievementCommon.PerformCategory_Jerking:
                return GetSkillsConditionText(bComplete);
            case QuestAndAchievementCommon.PerformCategory_FishSize:
                return GetFishSizeConditionText(bComplete);
            case QuestAndAchievementCommon.PerformCategory_Gacha:
                return GetGachaConditionText(bComplete);
            case QuestAndAchievementCommon.PerformCategory_FriendInvite:
            case QuestAndAchievementCommon.PerformCategory_FriendVisit:
                return GetFriendConditionText(bComplete);
            case QuestAndAchievementCommon.PerformCategory_Contest:
                return GetContestEnterConditionText(bComplete);
            default:
                if (D.L)
                {
                    Debug.LogError("Unknown category : " + m_data.m_strCategory);
                }
                else
                { }
                return new string[2] { string.Empty, string.Empty };
        }
    }

    /// <summary>
    /// Handles only the "catch" condition. The first element names the fish, or uses the all-fish
    /// text when the target is "all" or "none", and the second is a counter such as "3 / 10". With
    /// bComplete the goal replaces the progress, so a completed quest shows "10 / 10" even if the
    /// stored progress is "c". Any other condition leaves both elements empty and logs a warning
    /// under D.L.
    /// </summary>
    public string[] GetFishingConditionText(bool bComplete)
    {
        int iCurrent = 0;
        string strCondition = m_data.m_strPerformCondition;
        string strCurrent = m_param.m_strParam;
        string strGoal = m_data.m_strPerformParam;
        string[] strResult = new string[2] { string.Empty, string.Empty };

        FishData fish = null;

        string strTarget = string.Empty;
        string strTargetName = string.Empty;

        // 목표 파라미터 변경
        strTarget = m_data.m_strPerformTarget;
        strGoal = m_data.m_strPerformParam;
        strCurrent = bComplete ? strGoal : strCurrent;

        if ("catch" == strCondition)
        {
            int.TryParse(strCurrent, out iCurrent);

            if (CheckTargetAll())
            {
                // "all" and "none" targets share the generic catch text, so no fish lookup is made
                // for them.
                strResult[0] = Localization.Get("#QuestConditionCatchAll");
            }
            else
            {
                // The lookup here only checks that the fish exists. The displayed name comes from
                // localizing the target ID itself, so a missing fish still produces text and just
                // logs an error under D.L.
                fish = GameData.GetFish(strTarget);

                if (fish == null && D.L)
                {
                    Debug.LogError("Target data error! Target id : " + strTarget);
                }
                else
                { }

                strTargetName = Localization.Get(strTarget);
                strResult[0] = Localization.Get("#QuestConditionCatch", strTargetName);
            }

            // The counter prints the parsed current value next to the goal string as stored, so a
            // goal of "10" appears exactly as written in the data.
            strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
        }
        else
        {
            if (D.L)
            {
                Debug.LogWarning("Unknown condition : " + strCondition);
            }
            else
            { }
        }

        return strResult;
    }

    /// <summary>
    /// Builds the catch-by-size condition. The target holds a size parsed as a float (0 on failure)
    /// and localized with its unit, and the counter compares the caught count with the goal.
    /// </summary>
    public string[] GetFishSizeConditionText(bool bComplete)
    {
        int iCurrent = 0;
        string strCondition = m_data.m_strPerformCondition;
        string strCurrent = m_param.m_strParam;
        string strGoal = m_data.m_strPerformParam;
        string[] strResult = new string[2] { string.Empty, string.Empty };
        string strTarget = string.Empty;

        float fSize = 0.0f;

        // 목표 파라미터 변경
        strTarget = m_data.m_strPerformTarget;
        strGoal = m_data.m_strPerformParam;
        strCurrent = bComplete ? strGoal : strCurrent;

        if ("catch" == strCondition)
        {
            int.TryParse(strCurrent, out iCurrent);
            float.TryParse(strTarget, out fSize);

            // With the EN_KO language option GetLengthOfFish receives true, and in every other
            // language false. The unit always comes from GetLengthOfFishUnit for the same size.
            if (OptionInfo.eLanguage == LANGUAGE_OPTION.EN_KO)
                strTarget = Localization.GetLengthOfFish(fSize, true);
            else
                strTarget = Localization.GetLengthOfFish(fSize, false);

            string strFishSize = string.Format("{0:00}", strTarget);
            string strFishUnit = Localization.GetLengthOfFishUnit(fSize);

            strResult[0] = Localization.Get("#QuestConditionFishSizeCatchAll2", strFishSize, strFishUnit);
            strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal); 
        }
        else
        {
            if (D.L)
            {
                Debug.LogWarning("Unknown condition : " + strCondition);
            }
            else
            { }
        }

        return strResult;
    }

    /// <summary>
    /// Switches on the category rather than the perform condition, so any condition value works for
    /// invite and visit quests. Both use the same counter format and differ only in localization
    /// key. Any other category returns two empty strings without logging.
    /// </summary>
    public string[] GetFriendConditionText(bool bComplete)
    {
        int iCurrent = 0;
        string strCondition = m_data.m_strCategory; // 퀘스트 조건
        string strCurrent = m_param.m_strParam; // 파라미터 
        string strGoal = m_data.m_strPerformParam; // 목표
        string[] strResult = new string[2] { string.Empty, string.Empty }; // 조건 텍스트 결과값

        // 목표 파라미터 변경
        strCurrent = bComplete ? strGoal : strCurrent;

        switch (strCondition)
        {
            case QuestAndAchievementCommon.PerformCategory_FriendInvite:
                int.TryParse(strCurrent, out iCurrent);

                strResult[0] = Localization.Get("#QuestConditionFriendInvite");
                strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
                break;

            case QuestAndAchievementCommon.PerformCategory_FriendVisit:
                int.TryParse(strCurrent, out iCurrent);

                strResult[0] = Localization.Get("#QuestConditionFriendAquaVisit");
                strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
                break;
        }

        return strResult;
    }

    /// <summary>
    /// Follows the friend builder's pattern for the contest-entry category; progress 2 of a goal of
    /// 3 reads "2 / 3".
    /// </summary>
    public string[] GetContestEnterConditionText(bool bComplete)
    {
        int iCurrent = 0;
        string strCondition = m_data.m_strCategory; // 퀘스트 조건
        string strCurrent = m_param.m_strParam; // 파라미터 
        string strGoal = m_data.m_strPerformParam; // 목표
        string[] strResult = new string[2] { string.Empty, string.Empty }; // 조건 텍스트 결과값

        // 목표 파라미터 변경
        strCurrent = bComplete ? strGoal : strCurrent;

        switch (strCondition)
        {
            case QuestAndAchievementCommon.PerformCategory_Contest:
                int.TryParse(strCurrent, out iCurrent);

                strResult[0] = Localization.Get("#QuestConditionContestEnter");
                strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
                break;
        }

        return strResult;
    }

    /// <summary>
    /// All three gacha key conditions share one success text, so the kind of key is not shown.
    /// Conditions other than these three return empty strings with no log.
    /// </summary>
    public string[] GetGachaConditionText(bool bComplete)
    {
        int iCurrent = 0;
        string strCondition = m_data.m_strPerformCondition;
        string strCurrent = m_param.m_strParam;
        string strGoal = m_data.m_strPerformParam;
        string[] strResult = new string[2] { string.Empty, string.Empty };

        // 목표 파라미터 변경
        strCurrent = bComplete ? strGoal : strCurrent;

        switch (strCondition)
        {
            case QuestAndAchievementCommon.PerformCondition_GachaNormalKey:
            case QuestAndAchievementCommon.PerformCondition_GachaGoldKey:
            case QuestAndAchievementCommon.PerformCondition_GachaCashKey:
                int.TryParse(strCurrent, out iCurrent);

                strResult[0] = Localization.Get("#QuestConditionGachaSuccess");
                strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
                break;
        }

        return strResult;
    }

    /// <summary>
    /// Covers buying, equipping and upgrading items, and buying always localizes the target as an
    /// item key. Unknown conditions log under D.L and leave both elements empty.
    /// </summary>
    public string[] GetItemConditionText(bool bComplete)
    {
        int iCurrent = 0;
        string strCondition = m_data.m_strPerformCondition;
        string strCurrent = m_param.m_strParam;
        string strGoal = m_data.m_strPerformParam;
        string[] strResult = new string[2] { string.Empty, string.Empty };
        string strTarget = m_data.m_strPerformTarget;
        string strTargetName = string.Empty;

        // 목표 파라미터 변경
        strCurrent = bComplete ? strGoal : strCurrent;

        switch (strCondition)
        {
            case QuestAndAchievementCommon.PerformCondition_Buy:
                int.TryParse(strCurrent, out iCurrent);

                strTargetName = Localization.Get(strTarget);
                strResult[0] = Localization.Get("#QuestConditionBuy", strTargetName);
                strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
                break;

            case QuestAndAchievementCommon.PerformCondition_Equip:
                int.TryParse(strCurrent, out iCurrent);

                // When the target exists as a localization key it is shown as a named item.
                // Otherwise the target is read as an equipment grade.
                if (Localization.IsExists(strTarget))
                {
                    strTargetName = Localization.Get(strTarget);
                    strResult[0] = Localization.Get("#QuestConditionEquip", strTargetName);
                }
                else
                {
                    int iGrade = 0;
                    // The grade is parsed from the target, and "{0:0}"
                    // turns it into a key such as "#S7_ItemGrade_3" for grade 3.
                    int.TryParse(strTarget, out iGrade);
                    string strKey = string.Format("#S7_ItemGrade_{0:0}", iGrade);
                    strTargetName = Localization.Get(strKey);
                    strResult[0] = Localization.Get("#QuestConditionEquipGrade", strTargetName);
                }
                strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
                break;

            case QuestAndAchievementCommon.PerformCondition_Upgrade:
                int.TryParse(strCurrent, out iCurrent);

                // An upgrade target of "all" or "none" uses the generic text. A target that is
                // neither that nor a localization key leaves the first element empty, while the
                // counter is still filled.
                if (CheckTargetAll(strTarget))
                {
                    strResult[0] = Localization.Get("#QuestConditionUpgradeAll");
                }
                else if (Localization.IsExists(strTarget))
                {
                    strTargetName = Localization.Get(strTarget);
                    strResult[0] = Localization.Get("#QuestConditionUpgrade", strTargetName);
                }

                strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
                break;

            default:
                if (D.L)
                {
                    Debug.LogError("Unknown condition : " + strCondition);
                }
                else
                { }
                break;
        }

        return strResult;
    }

    /// <summary>
    /// Gold quests recognize only the "collect" condition. Progress 1500 against a goal of 5000
    /// reads "1500 / 5000".
    /// </summary>
    public string[] GetGoldConditionText(bool bComplete)
    {
        int iCurrent = 0;
        string strCondition = m_data.m_strPerformCondition;
        string strCurrent = m_param.m_strParam;
        string strGoal = m_data.m_strPerformParam;
        string[] strResult = new string[2] { string.Empty, string.Empty };

        // 목표 파라미터 변경
        strCurrent = bComplete ? strGoal : strCurrent;

        if ("collect" == strCondition)
        {
            int.TryParse(strCurrent, out iCurrent);

            strResult[0] = Localization.Get("#QuestConditionEarn");
            strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
        }
        else
        {
            if (D.L)
            {
                Debug.LogError("Unknown condition : " + strCondition);
            }
            else
            { }
        }

        return strResult;
    }

    /// <summary>
    /// The target is parsed to an int and placed in the sentence, while the perform param is the
    /// goal of the counter. For example, target "3", goal "2" and progress "1" give the sentence
    /// built with 3 and the counter "1 / 2".
    /// </summary>
    public string[] GetConsecutiveSpinsConditionText(bool bComplete)
    {
        int iCurrent = 0;
        int iTarget = 0;
        string strCondition = m_data.m_strPerformCondition;
        string strCurrent = m_param.m_strParam;
        string strGoal = m_data.m_strPerformParam;
        string strTarget = m_data.m_strPerformTarget;
        string[] strResult = new string[2] { string.Empty, string.Empty };

        // 목표 파라미터 변경
        strCurrent = bComplete ? strGoal : strCurrent;

        if (QuestAndAchievementCommon.PerformCondition_Success == strCondition)
        {
            int.TryParse(strCurrent, out iCurrent);
            int.TryParse(strTarget, out iTarget);

            strResult[0] = Localization.Get("#QuestConditionConsecutiveSpins", iTarget);
            strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
        }
        else
        {
            if (D.L)
            {
                Debug.LogError("Unknown condition : " + strCondition);
            }
            else
            { }
        }

        return strResult;
    }

    /// <summary>
    /// Meter quests count to one. The perform param holds a line distance rather than a count, so
    /// the counter is always out of 1, matching IsQuestComplete's goal of 1.
    /// </summary>
    public string[] GetMeterInsideConditionText(bool bComplete)
    {
        int iCurrent = 0;
        string strCondition = m_data.m_strPerformCondition;
        string strCurrent = m_param.m_strParam;
        string strGoal = m_data.m_strPerformParam;
        string[] strResult = new string[2] { string.Empty, string.Empty };
        string strTarget = string.Empty;
        string strTargetName = string.Empty;

        // 목표 파라미터 변경
        strTarget = m_data.m_strPerformTarget;
        strGoal = m_data.m_strPerformParam;

        if ("catch" == strCondition)
        {
            // On completion the current value is forced to "1" rather than the goal, because the
            // goal here is a distance. A stored "c" would otherwise parse to 0.
            strCurrent = bComplete ? "1" : strCurrent;
            int.TryParse(strCurrent, out iCurrent);

            strTargetName = Localization.Get(strTarget);
            if (CheckTargetAll())
            {
                strResult[0] = Localization.Get("#QuestConditionMeterInsideAll");
            }
            else
            {
                // The distance is parsed from the goal param (0 on failure) and formatted with the
                // Int variant of the line-distance helper. It is then passed with the target's
                // localized name.
                float fDistance = 0.0f;
                float.TryParse(strGoal, out fDistance);

                strGoal = Localization.GetLengthOfLineDistanceInt(fDistance, false);
                strResult[0] = Localization.Get("#QuestConditionMeterInside", strGoal, strTargetName);
            }

            strResult[1] = string.Format("{0} / {1}", iCurrent, 1);
        }
        else
        {
            if (D.L)
            {
                Debug.LogError("Unknown condition : " + strCondition);
            }
            else
            { }
        }

        return strResult;
    }

    /// <summary>
    /// Mirrors the inside builder with the outside keys, but formats the distance through
    /// GetLengthOfLineDistance instead of the Int variant.
    /// </summary>
    public string[] GetMeterOutsideConditionText(bool bComplete)
    {
        int iCurrent = 0;
        string strCondition = m_data.m_strPerformCondition;
        string strCurrent = m_param.m_strParam;
        string strGoal = m_data.m_strPerformParam;
        string[] strResult = new string[2] { string.Empty, string.Empty };
        string strTarget = string.Empty;
        string strTargetName = string.Empty;

        // 목표 파라미터 변경
        strTarget = m_data.m_strPerformTarget;
        strGoal = m_data.m_strPerformParam;

        if ("catch" == strCondition)
        {
            strCurrent = bComplete ? "1" : strCurrent;
            int.TryParse(strCurrent, out iCurrent);

            strTargetName = Localization.Get(strTarget);
            if (CheckTargetAll())
            {
                strResult[0] = Localization.Get("#QuestConditionMeterOutsideAll");
            }
            else
            {
                float fDistance = 0.0f;
                float.TryParse(strGoal, out fDistance);

                strGoal = Localization.GetLengthOfLineDistance(fDistance, false);
                strResult[0] = Localization.Get("#QuestConditionMeterOutside", strGoal, strTargetName);
            }

            strResult[1] = string.Format("{0} / {1}", iCurrent, 1);
        }
        else
        {
            if (D.L)
            {
                Debug.LogError("Unknown condition : " + strCondition);
            }
            else
            { }
        }

        return strResult;
    }

    /// <summary>
    /// Time quests also count to 1. The perform param is passed unchanged as the seconds value in
    /// both the all-target and the named-target texts.
    /// </summary>
    public string[] GetSecondOverConditionText(bool bComplete)
    {
        int iCurrent = 0;
        string strCondition = m_data.m_strPerformCondition;
        string strCurrent = m_param.m_strParam;
        string strGoal = m_data.m_strPerformParam;
        string[] strResult = new string[2] { string.Empty, string.Empty };
        string strTarget = m_data.m_strPerformTarget;
        string strTargetName = Localization.Get(strTarget);

        if ("catch" == strCondition)
        {
            // As with the meter builders, completion forces "1" so a stored "c" does not show as
            // 0.
            strCurrent = bComplete ? "1" : strCurrent;
            int.TryParse(strCurrent, out iCurrent);

            strTargetName = Localization.Get(strTarget);
            if (CheckTargetAll())
            {
                strResult[0] = Localization.Get("#QuestConditionSecOverAll", strGoal);
            }
            else
            {
                strResult[0] = Localization.Get("#QuestConditionSecOver", strGoal, strTargetName);
            }

            strResult[1] = string.Format("{0} / {1}", iCurrent, 1);
        }
        else
        {
            if (D.L)
            {
                Debug.LogError("Unknown condition : " + strCondition);
            }
            else
            { }
        }

        return strResult;
    }

    /// <summary>
    /// Uses the same one-shot layout as the seconds-over builder, with the under keys.
    /// </summary>
    public string[] GetSecondUnderConditionText(bool bComplete)
    {
        int iCurrent = 0;
        string strCondition = m_data.m_strPerformCondition;
        string strCurrent = m_param.m_strParam;
        string strGoal = m_data.m_strPerformParam;
        string[] strResult = new string[2] { string.Empty, string.Empty };
        string strTarget = m_data.m_strPerformTarget;
        string strTargetName = Localization.Get(strTarget);

        if ("catch" == strCondition)
        {
            strCurrent = bComplete ? "1" : strCurrent;
            int.TryParse(strCurrent, out iCurrent);

            if (CheckTargetAll())
            {
                strResult[0] = Localization.Get("#QuestConditionSecUnderAll", strGoal);
            }
            else
            {
                strResult[0] = Localization.Get("#QuestConditionSecUnder", strGoal, strTargetName);
            }

            strResult[1] = string.Format("{0} / {1}", iCurrent, 1);
        }
        else
        {
            if (D.L)
            {
                Debug.LogError("Unknown condition : " + strCondition);
            }
            else
            { }
        }

        return strResult;
    }

    /// <summary>
    /// Stun quests accept two conditions. "successjudge" shows a single success text, and
    /// "inversesuccessjudge" names the target or uses the all variant. Both count progress against
    /// the goal.
    /// </summary>
    public string[] GetStunConditionText(bool bComplete)
    {
        int iCurrent = 0;
        string strCondition = m_data.m_strPerformCondition;
        string strCurrent = m_param.m_strParam;
        string strGoal = m_data.m_strPerformParam;
        string strTarget = m_data.m_strPerformTarget;
        string[] strResult = new string[2] { string.Empty, string.Empty };

        // 목표 파라미터 변경
        strCurrent = bComplete ? strGoal : strCurrent;

        if (QuestAndAchievementCommon.PerformCondition_Success == strCondition)
        {
            int.TryParse(strCurrent, out iCurrent);

            strResult[0] = Localization.Get("#QuestConditionStunSuccess");
            strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
        }
        else if (QuestAndAchievementCommon.PerformCondition_InvSuccess == strCondition)
        {
            int.TryParse(strCurrent, out iCurrent);

            if (CheckTargetAll())
            {
                strResult[0] = Localization.Get("#QuestConditionStunInvSuccessAll");
            }
            else
            {
                string strTargetName = Localization.Get(strTarget);
                strResult[0] = Localization.Get("#QuestConditionStunInvSuccess", strTargetName);
            }
            strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
        }
        else
        {
            if (D.L)
            {
                Debug.LogError("Unknown condition : " + strCondition);
            }
            else
            { }
        }

        return strResult;
    }

    /// <summary>
    /// Fish-tank quests distinguish adding, buying and extending, each with an all-target key and a
    /// named-target key. The target name is localized once before the switch, and the log for
    /// unknown conditions includes the quest ID.
    /// </summary>
    public string[] GetFishTankConditionText(bool bComplete)
    {
        int iCurrent = 0;
        string strCondition = m_data.m_strPerformCondition;
        string strCurrent = m_param.m_strParam;
        string strGoal = m_data.m_strPerformParam;
        string[] strResult = new string[2] { string.Empty, string.Empty };

        // 목표 파라미터 변경
        strCurrent = bComplete ? strGoal : strCurrent;

        string strTarget = m_data.m_strPerformTarget;
        string strTargetName = Localization.Get(strTarget);

        switch (strCondition)
        {
            case QuestAndAchievementCommon.PerformCondition_Add:
                int.TryParse(strCurrent, out iCurrent);

                if (CheckTargetAll())
                {
                    strResult[0] = Localization.Get("#QuestConditionAddAquaAll");
                }
                else
                {
                    strResult[0] = Localization.Get("#QuestConditionAddAqua", strTargetName);
                }
                strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
                break;

            case QuestAndAchievementCommon.PerformCondition_Buy:
                int.TryParse(strCurrent, out iCurrent);

                if (CheckTargetAll())
                {
                    strResult[0] = Localization.Get("#QuestConditionBuyAquaAll");
                }
                else
                {
                    strResult[0] = Localization.Get("#QuestConditionBuyAqua", strTargetName);
                }
                strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
                break;

            case QuestAndAchievementCommon.PerformCondition_Extension:
                int.TryParse(strCurrent, out iCurrent);

                if (CheckTargetAll())
                {
                    strResult[0] = Localization.Get("#QuestConditionAquaExtension");
                }
                else
                {
                    strResult[0] = Localization.Get("#QuestConditionExtension", strTargetName);
                }
                strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
                break;

            default:
                if (D.L)
                {
                    Debug.LogError("Unknown condition : " + strCondition + ", questId : " + m_data.m_strID);
                }
                else
                { }
                break;
        }

        return strResult;
    }

    /// <summary>
    /// The rarity target goes into the text as the raw data string, not through Localization.Get.
    /// With goal "4" and progress "2" the counter reads "2 / 4".
    /// </summary>
    public string[] GetRarityOverConditionText(bool bComplete)
    {
        int iCurrent = 0;
        string strCondition = m_data.m_strPerformCondition;
        string strCurrent = m_param.m_strParam;
        string strGoal = m_data.m_strPerformParam;
        string[] strResult = new string[2] { string.Empty, string.Empty };

        // 목표 파라미터 변경
        strCurrent = bComplete ? strGoal : strCurrent;

        if ("catch" == strCondition)
        {
            int.TryParse(strCurrent, out iCurrent);
            string strTarget = m_data.m_strPerformTarget;

            strResult[0] = Localization.Get("#QuestConditionRarityOverCatch", strTarget);
            strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
        }
            else
            {
                if (D.L)
                {
                    Debug.LogError("Unknown condition : " + strCondition + ", questId : " + m_data.m_strID);
                }
                else
                { }
            }

        return strResult;
    }

    /// <summary>
    /// Matches the rarity-over builder, using the under key.
    /// </summary>
    public string[] GetRarityUnderConditionText(bool bComplete)
    {
        int iCurrent = 0;
        string strCondition = m_data.m_strPerformCondition;
        string strCurrent = m_param.m_strParam;
        string strGoal = m_data.m_strPerformParam;
        string[] strResult = new string[2] { string.Empty, string.Empty };

        // 목표 파라미터 변경
        strCurrent = bComplete ? strGoal : strCurrent;

        if ("catch" == strCondition)
        {
            int.TryParse(strCurrent, out iCurrent);
            string strTarget = m_data.m_strPerformTarget;
            strResult[0] = Localization.Get("#QuestConditionRarityUnderCatch", strTarget);
            strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
        }
        else
        {
            if (D.L)
            {
                Debug.LogError("Unknown condition : " + strCondition);
            }
            else
            { }
        }

        return strResult;
    }

    /// <summary>
    /// Shared by the skills and jerking categories, and only "successjudge" is recognized. The
    /// category then picks the jerking text or the skills text.
    /// </summary>
    public string[] GetSkillsConditionText(bool bComplete)
    {
        int iCurrent = 0;
        string strCategory = m_data.m_strCategory;
        string strCondition = m_data.m_strPerformCondition;
        string strCurrent = m_param.m_strParam;
        string strGoal = m_data.m_strPerformParam;
        string[] strResult = new string[2] { string.Empty, string.Empty };

        // 목표 파라미터 변경
        strCurrent = bComplete ? strGoal : strCurrent;

        if ("successjudge" == strCondition)
        {
            int.TryParse(strCurrent, out iCurrent);

            if (QuestAndAchievementCommon.PerformCategory_Jerking == strCategory)
            {
                strResult[0] = Localization.Get("#QuestConditionJerkingSuccess");
            }
            else
            {
                strResult[0] = Localization.Get("#QuestConditionSkillsSuccess");
            }
            strResult[1] = string.Format("{0} / {1}", iCurrent, strGoal);
        }
        else
        {
            if (D.L)
            {
                Debug.LogError("Unknown condition : " + strCondition);
            }
            else
            { }
        }

        return strResult;
    }
}
