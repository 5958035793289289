/*
 * Tutorial waiting state for the fishing state machine. Enter sets the global state to Waiting,
 * resets the step and timer, and fixes the target fish. Each Execute adds frame time, and once the
 * current step's wait from WaitingProcData has passed it rolls 0 to 99 against that step's bite
 * chance. A hit starts loading the fish, and a miss moves to the next step.
 */
using UnityEngine;

public sealed class TutWaitingState : FSMState<FishingState>
{
    int m_iWaitingStep;
    float m_fWaitingTime;

	public TutWaitingState()
	{
        if (D.L) Debug.Log("TutWaitingState Constructor");
	}

	public override void Enter(FishingState fishingState)
	{
        if (D.L) Debug.Log("TutWaitingState Enter");
        FishingManager.eFishingState = FISHING_STATE.Waiting;
        
        m_iWaitingStep = 0;
        m_fWaitingTime = 0f;

        TargetFishInfo.m_strFishID = "Fi_0057_02";
        TargetFishInfo.m_fFishLength = 1f;
        TargetFishInfo.m_iFishExp = 50;
        TargetFishInfo.m_iFishGold = 100;


    }

	public override void	Execute(FishingState fishingState)
	{
        m_fWaitingTime += Time.deltaTime;
        // The timer is not reset when the step advances, so each later step compares total elapsed
        // time against its own threshold.
        if (m_fWaitingTime < WaitingProcData.fWaitingTime[m_iWaitingStep])
            return;

        if (IsHookingSuccess())
        {
            if (D.L) Debug.Log("IsHookingSuccess");
            Singleton<InGameProc>.Instance.LoadFishAsync();
                
        }
        else m_iWaitingStep++;
   
    }

	public override void	Exit(FishingState fishingState)
	{
        if (D.L) Debug.Log("TutWaitingState Exit");
    }

    bool IsHookingSuccess()
    {
        int nRandom = Random.Range(0, 100);
        if ( nRandom < WaitingProcData.nBiteChance[m_iWaitingStep])
            return true;
        else
            return false;
    }

}
