/*
 * Static helpers for the accessory stat-upgrade screen. Tutorial progress is kept as first-enter
 * records under five keys. The query methods check which records exist, and SendFirstEvent and
 * SendEvent post a reward request and record the key locally only after a successful reply. A
 * private static StatUpgradeEvent broadcasts, per stat, whether the user's pearl flour covers the
 * next upgrade. Subscribers join through AddUpgradeEventHandler, which attaches a
 * StatUpgradeEventRemover so that the subscription ends when that component is destroyed. The
 * level and value getters read the user's accessory levels, optionally add the equipped item's
 * total bonus level, and look up GameData rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StatusInfo
{
    /// <summary>
    /// TutFirst is the general first tutorial. The next four keys are per stat and are returned by
    /// GetEventID.
    /// </summary>
    private const string TutFirst = "EV_TUT_STAT_0";
    private const string TutCriticalDamage = "EV_TUT_STAT_1";
    private const string TutCriticalChance = "EV_TUT_STAT_2";
    private const string TutHitRate = "EV_TUT_STAT_3";
    private const string TutStamina = "EV_TUT_STAT_4";

    public const string TutFirstKeyword = "#Accessory_Tut_Upgrade";

    public const int AccLimitLevel = 10;

    /// <summary>
    /// Array order matters only for IsFirstTut, which scans all five entries.
    /// </summary>
    private static string[] m_arrTutEvents = new string[] { TutFirst, TutCriticalDamage, TutCriticalChance, TutHitRate, TutStamina  };

    /// <summary>
    /// True only while no tutorial key is recorded, the limit-pass tutorial flag is set, and the
    /// user's level is below AccLimitLevel. For example, level 9 gives true and level 10 gives
    /// false.
    /// </summary>
    public static bool IsLimitLevel()
    {
        if (!IsFirstTut() || !AccessoryLimitPassInfo.Instance.IsTutorial)
            return false;

        if (UserInfo.Data.m_iLevel < AccLimitLevel)
            return true;

        return false;
    }

    /// <summary>
    /// True only if none of the five keys, TutFirst included, has a record. One recorded key makes
    /// it false.
    /// </summary>
    public static bool IsFirstTut()
    {
        for (int i = 0; i < m_arrTutEvents.Length; i++)
        {
            if (UserInfo.GetFirstEnter(m_arrTutEvents[i]) != null)
                return false;
        }
        return true;
    }

    /// <summary>
    /// 튜토리얼이 남아 있는지 알려준다.
    /// </summary>
    /// <returns></returns>
    public static bool IsExistTut()
    {
        // Starts at 1, so enum value 0 is never checked. Returns true as soon as one stat's key
        // has no record.
        for (int i = 1; i < (int)Season2StatusUser.StatType.End; i++)
        {
            Season2StatusUser.StatType eStatType = (Season2StatusUser.StatType)i;
            string strID = GetEventID(eStatType);

            if (UserInfo.GetFirstEnter(strID) == null)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Single-stat form: true while that stat's key has no record.
    /// </summary>
    public static bool IsExistTut(Season2StatusUser.StatType eStatType)
    {
        string strID = GetEventID(eStatType);

        if (UserInfo.GetFirstEnter(strID) != null)
            return false;

        return true;
    }

    /// <summary>
    /// Maps the four stats to their keys. Any other type, including All, returns null.
    /// </summary>
    private static string GetEventID(Season2StatusUser.StatType eStatType)
    {
        string strID = null;
        switch (eStatType)
        {
            case Season2StatusUser.StatType.CriticalChance:
                strID = TutCriticalChance;
                break;
            case Season2StatusUser.StatType.CriticalDamage:
                strID = TutCriticalDamage;
                break;
            case Season2StatusUser.StatType.HitRate:
                strID = TutHitRate;
                break;
            case Season2StatusUser.StatType.Stamina:
                strID = TutStamina;
                break;
        }

        return strID;
    }

    public delegate void DelegateSendAfter();
    /// <summary>
    /// On failure nothing is recorded and delSendAfter is not called. Request-error and
    /// already-exists replies are only logged, and other return codes show a protocol error popup.
    /// </summary>
    public static void SendFirstEvent(DelegateSendAfter delSendAfter)
    {
        FishingReqEventReward req = new FishingReqEventReward();
        req.m_strEventID = TutFirst;

        PhpManager.Instance.SendRequest(req, (FishingResEventReward res) =>
        {
            if (res.IsReturnFail)
            {
                if (res.IsReturn((int)PacketReturnCode.FISH_REQUEST_ERR) == true)
                {
                    if (D.L) Debug.Log("Request fail!"); else { }
                }
                else if (res.IsReturn((int)PacketReturnCode.FISH_ALREADY_EXISTS) == true)
                {
                    if (D.L) Debug.Log("Request AlreadyExists!"); else { }
                }
                else
                {
                    PopupCamera.ShowProtocolErrorMsg(res);
                }
                return;
            }

            // This is the only place the key is recorded. An already-exists reply also skips it,
            // so IsFirstTut stays true until a request succeeds here.
            UserInfo.Instance.AppendFirstEnter(req.m_strEventID);
            delSendAfter();
        });
    }

    /// <summary>
    /// Like SendFirstEvent, this records the event only on success, so a failed request can be
    /// retried.
    /// </summary>
    public static void SendEvent(Season2StatusUser.StatType eStatType, DelegateSendAfter delSendAfter)
    {
        FishingReqEventReward req = new FishingReqEventReward();

        // For All, or any type without a key, GetEventID gives null, and null becomes the event ID
        // sent.
        req.m_strEventID = GetEventID(eStatType);

        PhpManager.Instance.SendRequest(req, (FishingResEventReward res) =>
        {
            if (res.IsReturnFail)
            {
                if (res.IsReturn((int)PacketReturnCode.FISH_REQUEST_ERR) == true)
                {
                    if (D.L) Debug.Log("Request fail!"); else { }
                }
                else if (res.IsReturn((int)PacketReturnCode.FISH_ALREADY_EXISTS) == true)
                {
                    if (D.L) Debug.Log("Request AlreadyExists!"); else { }
                }
                else
                {
                    PopupCamera.ShowProtocolErrorMsg(res);
                }
                return;
            }

            UserInfo.Instance.AppendFirstEnter(req.m_strEventID);
            delSendAfter();
        });
    }

    /// <summary>
    /// 강화소 Event Notification용 Event ("EV_TUT_STAT_n")
    /// </summary>
    private static event EventHandler<StatUpgradeEventArgs> StatUpgradeEvent = null;

    /// <summary>
    /// Remover components in registration order. Each holds its index, which AddUpgradeEventHandler
    /// sets from a running counter when it is created.
    /// </summary>
    private static List<StatUpgradeEventRemover> m_listRemover = new List<StatUpgradeEventRemover>();
    /// <summary>
    /// Goes up for every remover created, including ones whose handler has not been activated yet,
    /// so indices are never reused while this static lives.
    /// </summary>
    private static int m_iNextRemoverIndex = 0;
    /// <summary>
    /// mono로 StatUpgradeEvent를 register.
    /// mono가 Disable되었거나 Destory될 때 Unregister 됨.
    /// </summary>
    public static void AddUpgradeEventHandler(MonoBehaviour mono, EventHandler<StatUpgradeEventArgs> handler)
    {
        // A null mono is rejected with an error and nothing is registered or attached.
        if (mono == null)
        {
            if (D.L) Debug.LogError("AddUpgradeEventHandler fail. mono == null");
            else { }
            return;
        }

        // One subscription per GameObject: if a remover is already attached, the new handler is
        // ignored rather than replacing the old one.
        if (mono.gameObject.GetComponent<StatUpgradeEventRemover>() != null)
            return;

        StatUpgradeEventRemover rm = mono.gameObject.AddComponent<StatUpgradeEventRemover>();
        // Subscribing and adding to the list happen inside the callback. A handler on an inactive
        // behaviour is only added when the remover's Start runs, and until then
        // RemoveUpgradeEventHandler cannot find it.
        rm.Init(m_iNextRemoverIndex++, mono, handler, () =>
        {
            StatusInfo.StatUpgradeEvent += handler;
            m_listRemover.Add(rm);
        });

        // Removes every remover with a matching index and then unsubscribes the handler. Indices
        // come from a running counter, so each remover has its own.
        rm.m_delRemoveEvent = (int idx, EventHandler<StatUpgradeEventArgs> EventHandler) =>
        {
            for (int i = 0; i < m_listRemover.Count; i++)
            {
                if (idx == m_listRemover[i].Index)
                {
                    m_listRemover.RemoveAt(i);
                }
            }
            // Removing a handler that was never subscribed, as when the object is destroyed before
            // Start, leaves the event unchanged.
            if (StatUpgradeEvent != null) StatUpgradeEvent -= EventHandler;
        };
    }

    /// <summary>
    /// Destroys each remover whose active handler equals the given delegate. Its OnDestroy then
    /// drops the list entry and unsubscribes. Unity defers component destruction to the end of the
    /// frame, so the list is not changed while this loop runs.
    /// </summary>
    public static void RemoveUpgradeEventHandler(EventHandler<StatUpgradeEventArgs> handler)
    {
        for (int i = 0; i < m_listRemover.Count; i++)
        {
            if (m_listRemover[i] != null && m_listRemover[i].EventHandler == handler)
                UnityEngine.Object.Destroy(m_listRemover[i]);
        }
    }

    /// <summary>
    /// Raises the event once for All and once for each of the four stats, so every subscriber gets
    /// five calls. With no subscribers, each call returns at once.
    /// </summary>
    public static void UpdateEvolutionMark()
    {
        SendEvent(Season2StatusUser.StatType.All);
        SendEvent(Season2StatusUser.StatType.CriticalDamage);
        SendEvent(Season2StatusUser.StatType.CriticalChance);
        SendEvent(Season2StatusUser.StatType.HitRate);
        SendEvent(Season2StatusUser.StatType.Stamina);
    }

    /// <summary>
    /// For All, the flag is true if any stat from 1 up to End can be upgraded, and the scan stops
    /// at the first such stat. For any other type, only that stat is checked.
    /// </summary>
    private static void SendEvent(Season2StatusUser.StatType eType)
    {
        if (StatUpgradeEvent == null)
            return;

        bool bEnoughFlour = false;

        if (eType == Season2StatusUser.StatType.All)
        {
            for (int i = 1; i < (int)Season2StatusUser.StatType.End; i++)
            {
                bEnoughFlour = IsEnoughFlour((Season2StatusUser.StatType)i);
                if (bEnoughFlour == true)
                    break;
            }
        }
        else
        {
            bEnoughFlour = IsEnoughFlour(eType);
        }

        StatUpgradeEvent(StatUpgradeEvent, new StatUpgradeEventArgs(eType, bEnoughFlour));
    }

    /// <summary>
    /// Runs the same any-stat test as the All case of SendEvent, without raising the event.
    /// </summary>
    public static bool IsExistUpgradeStatus()
    {
        bool bEnoughFlour = false;

        for (int i = 1; i < (int)Season2StatusUser.StatType.End; i++)
        {
            bEnoughFlour = IsEnoughFlour((Season2StatusUser.StatType)i);
            if (bEnoughFlour == true)
                break;
        }

        return bEnoughFlour;
    }

    /// <summary>
    /// Returns the limit level of the user's current accessory item, or 0 when GameData has no item
    /// for its ID.
    /// </summary>
    public static int GetLimitLevel()
    {
        ItemAccData item = GameData.GetItemAcc(UserInfo.AccessoryLevel.m_strID);
        int itemLimitLevel = 0;
        if (item != null)
        {
            itemLimitLevel = item.m_iLimitLevel;
        }

        return itemLimitLevel;
    }

    /// <summary>
    /// 진화 팝업 체크 마크 데이터 비교
    /// </summary>
    private static bool IsEnoughFlour(Season2StatusUser.StatType eType)
    {
        // The cost comes from the row one above the base level. The cap is checked on the row one
        // above base plus bonus. Example: base 3, bonus 2 and item limit 6. The cost is read from
        // row 4 and the cap check uses row 6's m_iLV. If that m_iLV is 6, it is not above 6, so
        // the check goes on to compare flour.
        int iCurrentLevel = GetAccessoryLevel(eType, false);
        int iTotalBonusLevel = GetAccessoryLevel(eType, true);

        AccessoryData currentAccData = GameData.GetAccessoryData(iCurrentLevel + 1);
        AccessoryData totalBonusAccData = GameData.GetAccessoryData(iTotalBonusLevel + 1);

        // A missing row at either looked-up level gives false.
        if (currentAccData == null || totalBonusAccData == null)
            return false;

        //최대 레벨임.
        ItemAccData item = GameData.GetItemAcc(UserInfo.AccessoryLevel.m_strID);
        int itemLimitLevel = 0;
        if (item != null)
        {
            itemLimitLevel = item.m_iLimitLevel;
        }
        if (totalBonusAccData.m_iLV > itemLimitLevel)
            return false;

        int iNeedFlour = currentAccData.m_iNeedPearlFlour;    //총 레벨로 비교 안 함

        // An amount equal to the cost counts as enough.
        if (UserInfo.Data.m_iPearlFlour >= iNeedFlour)
            return true;

        return false;
    }

    /// <summary>
    /// Returns the user's base level for one of the four stats, or -1 for any other type. With
    /// bUseTotalBonusLv, the item's total bonus level is added, but only to a level above -1 and
    /// only when the item exists. Example: critical chance level 4 with bonus 3 gives 7, while an
    /// unknown type stays -1. Any exception is logged and returns -1.
    /// </summary>
    public static int GetAccessoryLevel(Season2StatusUser.StatType statType, bool bUseTotalBonusLv)
    {
        try
        {
            int iLevel = -1;
            switch (statType)
            {
                case Season2StatusUser.StatType.CriticalChance:
                    iLevel = UserInfo.AccessoryLevel.m_iCriticalChanceLevel;
                    break;
                case Season2StatusUser.StatType.CriticalDamage:
                    iLevel = UserInfo.AccessoryLevel.m_iCriticalDamageLevel;
                    break;
                case Season2StatusUser.StatType.HitRate:
                    iLevel = UserInfo.AccessoryLevel.m_iHitRateLevel;
                    break;
                case Season2StatusUser.StatType.Stamina:
                    iLevel = UserInfo.AccessoryLevel.m_iStaminaLevel;
                    break;
                default:
                    if (D.L) Debug.LogError("Invalid statType=" + statType);
                    else { }
                    break;
            }

            if (bUseTotalBonusLv)
            {
                ItemAccData item = GameData.GetItemAcc(UserInfo.AccessoryLevel.m_strID);
                if (item != null)
                {
                    int iTotalBonusLevel = item.m_iTotalBonusLevel;
                    iLevel = iLevel > -1 ? iLevel + iTotalBonusLevel : iLevel;
                }
                else
                {
                    if (D.L) Debug.LogWarning("Data null. id=" + UserInfo.AccessoryLevel.m_strID);
                    else { }
                }
            }

            return iLevel;
        }
        catch (Exception e)
        {
            if (D.L) Debug.LogError("GameData.GetAccessoryLevel: statType=" + statType + ", Message=" + e.Message);
            else { }

            return -1;
        }
    }

    /// <summary>
    /// Reads the stat's value from the row at base level plus the item's total bonus level. The
    /// bonus is 0 when the item is missing. The level is not raised by one, so this is the current
    /// value rather than the next. It returns -1 for an unknown type, a missing row or an
    /// exception.
    /// </summary>
    public static int GetAccessoryValue(Season2StatusUser.StatType statType)
    {
        try
        {
            int iValue = -1;
            AccessoryData data = null;

            ItemAccData item = GameData.GetItemAcc(UserInfo.AccessoryLevel.m_strID);
            int iTotalBonusLevel = 0;
            if (item != null)
            {
                iTotalBonusLevel = item.m_iTotalBonusLevel;
            }
            else
            {
                if (D.L) Debug.LogWarning("Data null. id=" + UserInfo.AccessoryLevel.m_strID);
                else { }
            }

            switch (statType)
            {
                case Season2StatusUser.StatType.CriticalChance:
                    {
                        // Unlike GetAccessoryLevel, the bonus is added here without checking the
                        // base level first.
                        data = GameData.GetAccessoryData(UserInfo.AccessoryLevel.m_iCriticalChanceLevel + iTotalBonusLevel);
                        if (data != null)
                        {
                            iValue = data.m_iCriticalChance;
                        }
                    }
                    break;

                case Season2StatusUser.StatType.CriticalDamage:
                    {
                        data = GameData.GetAccessoryData(UserInfo.AccessoryLevel.m_iCriticalDamageLevel  + iTotalBonusLevel);
                        if (data != null)
                        {
                            iValue = data.m_iCriticalDamage;
                        }
                    }
                    break;

                case Season2StatusUser.StatType.HitRate:
                    {
                        data = GameData.GetAccessoryData(UserInfo.AccessoryLevel.m_iHitRateLevel  + iTotalBonusLevel);
                        if (data != null)
                        {
                            iValue = data.m_iHitRate;
                        }
                    }
                    break;

                case Season2StatusUser.StatType.Stamina:
                    {
                        data = GameData.GetAccessoryData(UserInfo.AccessoryLevel.m_iStaminaLevel  + iTotalBonusLevel);
                        if (data != null)
                        {
                            iValue = data.m_iStamina;
                        }
                    }
                    break;
                default:
                    if (D.L) Debug.LogError("Invalid statType=" + statType);
                    else { }
                    break;
            }

            return iValue;
        }
        catch (Exception e)
        {
            if (D.L) Debug.LogError("GameData.GetAccessoryValue: statType=" + statType + ", Message=" + e.Message);
            else { }

            return -1;
        }
    }

    /// <summary>
    /// Reads the stat value straight from the row for the given level, with no bonus added. It
    /// returns -1 for a missing row, an unknown type or an exception.
    /// </summary>
    public static int GetAccessoryValue(int level, Season2StatusUser.StatType statType)
    {
        try
        {
            int iValue = -1;
            AccessoryData data = GameData.GetAccessoryData(level);

            if (data != null)
            {
                switch (statType)
                {
                    case Season2StatusUser.StatType.CriticalChance:
                        iValue = data.m_iCriticalChance;
                        break;
                    case Season2StatusUser.StatType.CriticalDamage:
                        iValue = data.m_iCriticalDamage;
                        break;
                    case Season2StatusUser.StatType.HitRate:
                        iValue = data.m_iHitRate;
                        break;
                    case Season2StatusUser.StatType.Stamina:
                        iValue = data.m_iStamina;
                        break;
                    default:
                        if (D.L) Debug.LogError("Invalid statType=" + statType);
                        else { }
                        break;
                }
            }

            return iValue;
        }
        catch (Exception e)
        {
            if (D.L) Debug.LogError("GameData.GetAccessoryValue: level=" + level + ", statType=" + statType + ", Message=" + e.Message);
            else { }

            return -1;
        }
    }
}
