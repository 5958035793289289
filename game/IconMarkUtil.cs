/*
 * Extension methods that keep an icon's mark object in sync with its current state. Each takes the
 * caller's mark object, which may be null, decides whether the mark should show, loads a mark
 * under the given parent at the given position only when one is needed, sets its active state and
 * returns the object so the caller can store it for the next call.
 */
using UnityEngine;

public static class IconMarkUtil
{
    public static GameObject SetMaxMark(this GameObject obj, IconMarkInfo.EIconType eType,
                                    Transform tmParent, Vector3 vPos)
    {
        bool bActive = IconMarkInfo.CheckMaxMark(eType);

        // Nothing is loaded while the mark is hidden, so a null obj can stay null; SmartActive
        // ignores null.
        if (obj.IsNull() && bActive)
        {
            obj = UnityUtil.LoadMaxMark(tmParent, vPos);
        }

        obj.SmartActive(bActive);

        return obj;
    }


    public static GameObject SetNewMark(this GameObject obj, IconMarkInfo.EIconType eType,
                                        Transform tmParent, Vector3 vPos)
    {
        bool bActive = IconMarkInfo.CheckNewMark(eType);

        if (obj.IsNull() && bActive)
        {
            obj = UnityUtil.LoadNewMark(tmParent, vPos);
        }

        obj.SmartActive(bActive);

        return obj;
    }

    /// <summary>
    /// Variant for callers that already know whether the mark should show.
    /// </summary>
    public static GameObject SetNewMark(this GameObject obj, bool bActive, Transform tmParent, Vector3 vPos)
    {
        if (obj.IsNull() && bActive)
        {
            obj = UnityUtil.LoadNewMark(tmParent, vPos);
        }

        obj.SmartActive(bActive);

        return obj;
    }

    public static GameObject SetQuestMark(this GameObject obj, string strCategory, string[] arrCondition,
                                                Transform tmParent, Vector3 vPos )
    {
        bool bActive = QuestInfo.Instance.CheckDoingQuestMatching(strCategory, arrCondition);

        if (obj.IsNull())
        {
            // Unlike the other setters, this one loads the quest mark even when it will be hidden,
            // and resets its scale to one.
            obj = UnityUtil.LoadQuestMark(tmParent, vPos);

            obj.transform.localScale = Vector3.one;
        }

        obj.SmartActive( bActive );

        return obj;
    }

    public static GameObject SetQuestMark(this GameObject obj, string strCategory, 
                                          Transform tmParent, Vector3 vPos)
    {
        bool bActive = QuestInfo.Instance.CheckDoingQuestCategory(strCategory);

        // Also loads the mark whether or not it will be shown, but leaves its scale as loaded.
        if (obj.IsNull())
        {
            obj = UnityUtil.LoadQuestMark(tmParent, vPos);
        }

        obj.SmartActive(bActive);

        return obj;
    }

    public static GameObject SetQuestMark(this GameObject obj, bool bActive, Transform tmParent, Vector3 vPos)
    {
        if (obj.IsNull() && bActive)
        {
            obj = UnityUtil.LoadQuestMark(tmParent, vPos);
        }

        obj.SmartActive(bActive);

        return obj;
    }

    public static GameObject SetEventMark(this GameObject obj, IconMarkInfo.EIconType eType,
                                          Transform tmParent, Vector3 vPos)
    {
        bool bActive = IconMarkInfo.CheckEventMark(eType);

        if (obj.IsNull() && bActive)
        {
            obj = UnityUtil.LoadEventMark(tmParent, vPos);
        }

        obj.SmartActive(bActive);

        return obj;
    }
}
