/*
 * Wraps a FishingState machine and forwards Init, Update and state changes to it. It also holds
 * the current FISHING_STATE in a static field shared by all instances, which the state classes
 * write on Enter. The value is stored as an int inside a BCryptInt and cast back to the enum on
 * each read.
 */
using UnityEngine;

public class FishingManager
{
    public FishingState m_FishingState = new FishingState();

    private static BCryptInt __eFishingState = new BCryptInt(true);
    public static FISHING_STATE eFishingState
    {
        get { return m_eFishingState; }
        set { m_eFishingState = value; }
    }

    private static FISHING_STATE m_eFishingState
    {
        get { return (FISHING_STATE)__eFishingState.val; }
        set { __eFishingState.val = (int)value; }
    }


    public void Init()
    {
        m_FishingState.Init();
    }

    public void Update()
    {
        m_FishingState.Update();
    }

    public void ChangeState( FSMState< FishingState > fishingState )
    {
        m_FishingState.ChangeState(fishingState);
    }

    public void SetState(FSMState<FishingState> fishingState)
    {
        m_FishingState.SetState(fishingState);
    }

    public FISHING_STATE GetFishingState()
    {
        return m_eFishingState;
    }

}
