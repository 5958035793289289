/*
 * Holds one shared, lazily created object that tracks two pearl tutorials: a rental flow and a
 * help-point flow. Init first resets a fixed set of server event codes. It then works out both
 * states from the player's level, the events EventInfo reports as completed, and the owned socket
 * items. Later, SelectRentalTutState narrows an active or waiting rental state to a friend or NPC
 * branch using the friend main-pearl list. The boolean helpers let callers test the current state
 * without comparing enums, and SendTutEndEvent reports progress back through EventInfo.
 */
using UnityEngine;

public class PearlTutInfo
{
    private static PearlTutInfo s_instance = null;

    public static PearlTutInfo Instance
    {
        get
        {
            // Created on first access; every caller then shares this one object and its two state
            // fields.
            if (s_instance == null)
            {
                s_instance = new PearlTutInfo();
                
            }
            return s_instance;
        }
    }
    
    // 튜토리얼 진행상황
    public const string EQUIP = "EV_TUT_PEARL";
    public const string EVOLUTION = "EV_TUT_PEARL_UP";
    public const string DISASSEMBLE = "EV_TUT_PEARL_D_C";
    public const string FAVORITE = "EV_TUT_PEARL_F";

    // 레벨 설명 용어 고정
    private const string reachLevelKey = "#PearlRentTut_First";
    private const string reachLevelKeyForGuest = "#PearlRentTut_First_NoHive";
    // 대표 진주로 설정 OK
    public const string MAIN_PEARL_AFTER = "#PearlRentTut_AfterSetMain";

    // 진진주 대여 팝업
    public const string RENTAL_NPC_PEARL = "#PearlRentTut_Exception_LackFriends";
    public const string RENTAL_FRIEND_PEARL = "#PearlRentTut_HaveFriends";

    // 도움줌 진주 사용 팝업
    public const string USE_HELP_POINT = "#PearlRentTut_GetHelpPoints";

    // 서버로 보내는 튜토리얼 이벤트 코드
    public const string EV_RENTAL_LEVEL = "EV_TUT_RENT_LEVEL";
    public const string EV_SET_MAIN_PEARL = "EV_TUT_MAIN_PEARL";
    public const string EV_RENTAL_PEARL = "EV_TUT_RENTAL";
    public const string EV_RENTAL_PEARL_COMPLETE = "EV_TUT_RENTAL_C";

    public const string EV_USE_POINT_FINISH = "EV_TUT_PXP_END";

    // 대여 튜토리얼 진행 상태
    private PearlRentalTutState m_eRentalTutState = PearlRentalTutState.None;
    // 획득 포인트 튜토리얼 진행 상태
    private PearlHelpPointTutState m_eUsePointTutState = PearlHelpPointTutState.None;

    public bool m_bOpenPearlBag = false;



    /// <summary>
    /// Guests get the key variant ending in _NoHive; every other player gets the standard
    /// first-rental key.
    /// </summary>
    public static string REACH_LEVEL_KEY
    {
        get
        {
            if(Hub2Manager.Instance.IsGuest)
            {
                return reachLevelKeyForGuest;
            }
            else
            {
                return reachLevelKey;
            }
        }
    }

    /// <summary>
    /// Clears each rental and help-point event code and its matching code with a _C suffix;
    /// EV_RENTAL_PEARL_COMPLETE is the _C form of EV_RENTAL_PEARL.
    /// </summary>
    void Reset()
    {
        EventInfo.ResetEvent(EV_RENTAL_LEVEL);
        EventInfo.ResetEvent(EV_SET_MAIN_PEARL);
        EventInfo.ResetEvent(EV_RENTAL_PEARL);
        EventInfo.ResetEvent(EV_USE_POINT_FINISH);

        EventInfo.ResetEvent("EV_TUT_RENT_LEVEL_C");
        EventInfo.ResetEvent("EV_TUT_MAIN_PEARL_C");
        EventInfo.ResetEvent(EV_RENTAL_PEARL_COMPLETE);

        EventInfo.ResetEvent("EV_TUT_PXP_END_C");
    }

    public void Init()
    {
        // Reset runs before the state is worked out, so the IsCompletedEvent checks in
        // InitRentalTutState read the event data as it stands after those resets.
        Reset();

        InitRentalTutState();
    }

    /// <summary>
    /// Checks the rental events from the last step back to the first, so the most advanced
    /// completed step decides the state. Example: at level 20, with EV_RENTAL_PEARL and
    /// EV_SET_MAIN_PEARL not done, EV_RENTAL_LEVEL done and two socket items owned, the state is
    /// SetMainPearl. With no socket items the main-pearl step is skipped and RentalPearlNext is
    /// set.
    /// </summary>
    void InitRentalTutState()
    {
        // Below level 15 the method returns here, so the help-point state below is not recomputed
        // and keeps its previous value.
        if (UserInfo.Data.m_iLevel < 15)
        {
            SetRentalTutState(PearlRentalTutState.None);
            return;
        }
        else
        {
            if (EventInfo.IsCompletedEvent(EV_RENTAL_PEARL))
            {
                SetRentalTutState(PearlRentalTutState.Finish);
            }
            else
            {
                if (EventInfo.IsCompletedEvent(EV_SET_MAIN_PEARL))
                {
                    SetRentalTutState(PearlRentalTutState.RentalPearlNext);
                }
                else
                {
                    if (EventInfo.IsCompletedEvent(EV_RENTAL_LEVEL))
                    {
                        // CheckMainPearlAvailable tests EV_SET_MAIN_PEARL again, which is already
                        // known to be incomplete in this branch, so here it only asks whether any
                        // socket item is owned.
                        if (CheckMainPearlAvailable())
                        {
                            SetRentalTutState(PearlRentalTutState.SetMainPearl);
                        }
                        else
                        {
                            SetRentalTutState(PearlRentalTutState.RentalPearlNext);
                        }
                    }
                    else
                    {
                        SetRentalTutState(PearlRentalTutState.ReachRequiredLvCase2);
                    }
                }
            }
        }
        
        if (EventInfo.IsCompletedEvent(EV_USE_POINT_FINISH))
        {
            SetHelpPointTutState(PearlHelpPointTutState.Finish);
        }
        else
        {
            // The help-point tutorial is offered only when friend points were received and at
            // least one owned socket item passes GameData.CheckUpgradePearl.
            if (ReceivePearlPointSingleton.IsReceiveFriend)
            {
                if (UserInfo.ListSocketItems == null || UserInfo.ListSocketItems.Count == 0)
                {
                    SetHelpPointTutState(PearlHelpPointTutState.None);
                    // Returning here also skips the state log at the end of the method.
                    return;
                }
                else
                {
                    // The first qualifying item sets UseHelpPoint; if no item qualifies, this loop
                    // assigns nothing and the state stays as it was.
                    foreach (EquipSocketItemInfo info in UserInfo.ListSocketItems)
                    {
                        if (GameData.CheckUpgradePearl(info))
                        {
                            SetHelpPointTutState(PearlHelpPointTutState.UseHelpPoint);
                            break;
                        }
                    }
                }
            }
            else
            {
                SetHelpPointTutState(PearlHelpPointTutState.None);
            }
        }

        if (D.L) Debug.LogError("GetRentalTutState = " + GetRentalTutState() + ", GetHelpPointTutState = " + GetHelpPointTutState());
    }

    public void SelectRentalTutState()
    {
        // Only the RentalPearl and RentalPearlNext states are narrowed; any other state returns
        // unchanged.
        if (!IsRentalTut() && !IsRentalTutWait())
        {
            return;
        }

        // A null friend list leaves the state untouched, so it stays RentalPearl or
        // RentalPearlNext until a later call sees the list.
        if (UserInfo.ListFriendMainPearl == null)
        {
            if (D.L) Debug.LogError("UserInfo.ListFriendMainPearl == null");
            return;
        }

        if (D.L) Debug.LogError("SelectRentalTutState()!!!!!!!!!");

        bool bExistFriendPearl = false;
        foreach (FriendMainPearlData data in UserInfo.ListFriendMainPearl)
        {
            // UIDs 0 and -1 are both treated as no pearl. For example, UIDs {0, -1, 5012} give
            // RentalFriendPearl, while {0, -1} give RentalNpcPearl.
            if (data.m_nSocketItemUID != 0 && data.m_nSocketItemUID != -1)
            {
                bExistFriendPearl = true;
                break;
            }
            
        }

        if (bExistFriendPearl)
        {
            SetRentalTutState(PearlRentalTutState.RentalFriendPearl);
        }
        else
        {
            SetRentalTutState(PearlRentalTutState.RentalNpcPearl);
        }
    }

    /// <summary>
    /// The flag chooses EventInfo.EndEvent (the default) or EventInfo.SendEvent, and the code
    /// string is passed unchanged to either.
    /// </summary>
    public void SendTutEndEvent(string strEndEvent, bool bAppendChar = true)
    {
        if (D.L) Debug.LogError("SendTutEndEvent strEndEvent = " + strEndEvent);

        if (bAppendChar)
        {
            EventInfo.EndEvent(strEndEvent);
        }
        else
        {
            EventInfo.SendEvent(strEndEvent);
        }
    }

    public void SetRentalTutState(PearlRentalTutState eTutState)
    {
        m_eRentalTutState = eTutState;

        if (D.L) Debug.Log("SetRentalTutState : " + m_eRentalTutState);
    }


    public PearlRentalTutState GetRentalTutState()
    {
        return m_eRentalTutState;
    }

    public void SetHelpPointTutState(PearlHelpPointTutState eTutState)
    {
        m_eUsePointTutState = eTutState;
    }

    public PearlHelpPointTutState GetHelpPointTutState()
    {
        return m_eUsePointTutState;
    }

    /// <summary>
    /// Returns false once the main-pearl step is completed, whatever items are owned; otherwise it
    /// returns true only for a non-null, non-empty socket item list.
    /// </summary>
    public bool CheckMainPearlAvailable()
    {
        if (EventInfo.IsCompletedEvent(EV_SET_MAIN_PEARL))
        {
            return false;
        }
        return (UserInfo.ListSocketItems != null 
            && UserInfo.ListSocketItems.Count > 0);
    }

    public bool IsReachLevelTut()
    {
        PearlRentalTutState eRentalTutState = GetRentalTutState();

        // Both reach-level variants count, although InitRentalTutState itself only ever sets
        // Case2.
        return (eRentalTutState == PearlRentalTutState.ReachRequiredLvCase1
            || eRentalTutState == PearlRentalTutState.ReachRequiredLvCase2);
    }

    public bool IsMainPearlTut()
    {
        return (GetRentalTutState() == PearlRentalTutState.SetMainPearl);
    }

    public bool IsMainPearlTutAfter()
    {
        return (GetRentalTutState() == PearlRentalTutState.SetMainPearlAfter);
    }

    public bool IsRentalTut()
    {
        return (GetRentalTutState() == PearlRentalTutState.RentalPearl);
    }

    public bool IsRentalTutWait()
    {
        return (GetRentalTutState() == PearlRentalTutState.RentalPearlNext);
    }

    public bool IsRentalNpcTut()
    {
        return (GetRentalTutState() == PearlRentalTutState.RentalNpcPearl);
    }

    public bool IsRentalFriendTut()
    {
        return (GetRentalTutState() == PearlRentalTutState.RentalFriendPearl);
    }

    public bool IsWaitSetMainPearlTut()
    {
        return (GetRentalTutState() == PearlRentalTutState.WaitSetMainPearl);
    }

    public bool IsExist()
    {
        // Any rental state other than None and Finish counts as a tutorial in progress, including
        // the waiting and after-step states.
        if (GetRentalTutState() == PearlRentalTutState.None || GetRentalTutState() == PearlRentalTutState.Finish)
        {
            return false;
        }

        return true;
    }

    public bool IsExistPointTut()
    {
        // True while the help-point step is pending or in its after state; None and Finish give
        // false.
        return (IsHelpPointTut() || IsHelpPointAfterTut());
    }

    public bool IsHelpPointTut()
    {
        return (GetHelpPointTutState() == PearlHelpPointTutState.UseHelpPoint);
    }

    public bool IsHelpPointAfterTut()
    {
        return (GetHelpPointTutState() == PearlHelpPointTutState.UseHelpPointAfter);
    }
}
