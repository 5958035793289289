/*
 * Carries quest-mark add and remove notices and ties a handler's registration to a game object's
 * lifetime. The event arguments read a quest definition once, at construction, to derive the mark
 * kind and item category. The remover component unregisters its handler from QuestInfo when its
 * object is destroyed.
 */
using System;
using UnityEngine;

public class QuestMarkEventRemover : MonoBehaviour
{
    public EventHandler<QuestMarkEventArgs> QuestMarkEvent;

    /// <summary>
    /// A handler assigned to QuestMarkEvent is removed from QuestInfo.Instance when this component
    /// is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (QuestMarkEvent != null)
        {
            QuestInfo.Instance.RemoveMarkEventHandler(QuestMarkEvent);
        }
    }
}

public class QuestMarkEventArgs: EventArgs
{
    public enum CMD
    {
        Unknown = 0,
        Add = 1,
        Remove = 2,
    }
    public CMD eCMD;
    public QuestMarkType eMarkType;
    public Category eItemType;
    public bool bTargetAll;
    QuestData Data;

    /// <summary>
    /// Mark details are filled only when data is given. With null data, or a condition other than
    /// equip, buy or upgrade, eMarkType, eItemType and bTargetAll keep their defaults.
    /// </summary>
    public QuestMarkEventArgs(CMD cmd, QuestData data)
    {
        eCMD = cmd;
        Data = data;

        if (Data != null)
        {
            SetMarkInfo();
        }
    }

    public string GetTarget()
    {
        if (Data == null)
            return null;
        return Data.m_strPerformTarget;
    }

    private void SetMarkInfo()
    {
        string strPerformCondition = Data.m_strPerformCondition;

        if (strPerformCondition == QuestAndAchievementCommon.PerformCondition_Equip)
        {
            // 장비
            eMarkType = QuestMarkType.Equip;
            SetItemType();
        }
        else if (strPerformCondition == QuestAndAchievementCommon.PerformCondition_Buy)
        {
            // 구매
            eMarkType = QuestMarkType.Buy;
            SetItemType();
        }
        else if (strPerformCondition == QuestAndAchievementCommon.PerformCondition_Upgrade)
        {
            // 업그레이드
            eMarkType = QuestMarkType.Upgrade;
            SetItemType();
        }
    }

    /// <summary>
    /// "all" or "none" targets set bTargetAll and skip the shop lookup, leaving eItemType
    /// unchanged.
    /// </summary>
    private void SetItemType()
    {
        string strTarget = Data.m_strPerformTarget;
        
        if (QuestAndAchievementCommon.CheckQuestTargetAll(strTarget))
        {
            bTargetAll = true;
        }
        else
        {
            bTargetAll = false;
            eItemType = ShopInfo.GetItemCategory(strTarget);
        }
    }
}
