/*
 * Holds the string codes that quest data uses for categories and perform conditions, a spin-combo
 * enum, and a shared test for targets that cover everything. The quest code compares data fields
 * with these constants by plain equality or switch, which is case-sensitive. Each value must
 * therefore match the data text exactly, including letter case.
 */
using UnityEngine;

public abstract class QuestAndAchievementCommon
{
    // 퀘스트 타입
    public const string PerformCategory_Fish = "fishing";       // 물고기 잡기
    public const string PerformCategory_FishSize = "fishsize";  // 물고기 사이즈 누적
    public const string PerformCategory_Item = "item";          // 아이템
    public const string PerformCategory_Gold = "gold";          // 골드 획득
    public const string PerformCategory_Spin = "consecutivespins";  // 연속 3스핀 성공
    public const string PerformCategory_MeterInside = "meterinside";    // 원줄 안에서 낚시
    public const string PerformCategory_MeterOutside = "meteroutside";  // 원줄 밖에서 낚시
    public const string PerformCategory_SecOver = "secondover"; // ? 초 이상 낚시
    public const string PerformCategory_SecUnder = "secondunder"; // ? 초 이하 낚시
    public const string PerformCategory_Stun = "stungage";
    public const string PerformCategory_Jerking = "jerking";
    public const string PerformCategory_FishTank = "fishtank";
    public const string PerformCategory_RarityOver = "stargradeover";
    public const string PerformCategory_RarityUnder = "stargradeunder";
    public const string PerformCategory_Skills = "skills";
    public const string PerformCategory_Gacha = "gacha";
    public const string PerformCategory_FriendInvite = "friendinvite";
    public const string PerformCategory_FriendVisit= "friendvisit";
    public const string PerformCategory_Contest = "contestenter";

    //-----------------------------------------------------------------------------------------------------
    //  Quest Conditions
    //-----------------------------------------------------------------------------------------------------

    public const string PerformCondition_Catch = "catch";
    /// <summary>
    /// Condition codes are compared with a quest definition's m_strPerformCondition. The three
    /// gacha codes share one progress text in the condition builders, and "buying" is used both for
    /// items and for fish tanks.
    /// </summary>
    public const string PerformCondition_GachaNormalKey = "gachakey";
    public const string PerformCondition_GachaGoldKey = "gachagold";
    public const string PerformCondition_GachaCashKey = "gachacash";
    public const string PerformCondition_Buy = "buying";
    public const string PerformCondition_Equip = "equipment";
    public const string PerformCondition_Upgrade = "upgrade";
    public const string PerformCondition_Add = "add";
    public const string PerformCondition_Extension = "extension";
    public const string PerformCondition_Success = "successjudge";
    public const string PerformCondition_InvSuccess = "inversesuccessjudge";
    public const string PerformCondition_Collect = "collect";

    //-----------------------------------------------------------------------------------------------------
    //  Quest Spin Combo
    //-----------------------------------------------------------------------------------------------------

    public enum SpinCombo
    {
        /// <summary>
        /// Members take implicit values counting up from 0, so ReelingCombo05 is 4.
        /// </summary>
        ReelingCombo01 = 0,
        ReelingCombo02,
        ReelingCombo03,
        ReelingCombo04,
        ReelingCombo05
    }

    /// <summary>
    /// Compares case-insensitively, so "ALL" or "None" both return true. Any other text, including
    /// an empty string, returns false, and a null target compares as unequal and also gives false.
    /// </summary>
    public static bool CheckQuestTargetAll(string strTarget)
    {
        if ((string.Compare(strTarget, "all", true) == 0) || (string.Compare(strTarget, "none", true) == 0))
            return true;
        return false;
    }
}
