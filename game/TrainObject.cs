/*
 * Drives a train on the map as a state machine: Start builds a delegate table indexed by
 * TRAIN_STATE, and Update calls the entry for the current state each frame. When the clock minute
 * is a multiple of five during day phases, the train appears at one end, crosses, turns back once,
 * then hides. The wait state holds until that minute passes, so one trigger gives one round trip.
 */
using UnityEngine;
using System;

public class TrainObject : MonoBehaviour 
{
	private int	 m_iCurrMin;
	/// <summary>
	/// Counts stops at the track ends; the second stop ends the round trip.
	/// </summary>
	private int  m_iMoveCnt;
	private int  m_iStartTime;
	private bool m_bGoLeft;
	
	private Transform		m_tmTrain;
	private InGameProc		m_InGameProc;
	private TRAIN_STATE		m_eTrainState;
	private UpdateTrainFunc[] 	m_delUpdateTrainFunc;
	// Use this for initialization
	void Start () 
	{
		Init();

		m_delUpdateTrainFunc = new UpdateTrainFunc[6];
		m_delUpdateTrainFunc[(int)TRAIN_STATE.Idle] = new UpdateTrainFunc( UpdateIdle );
		m_delUpdateTrainFunc[(int)TRAIN_STATE.Start] = new UpdateTrainFunc( UpdateStart );
		m_delUpdateTrainFunc[(int)TRAIN_STATE.MoveLeft] = new UpdateTrainFunc( UpdateMoveLeft );
		m_delUpdateTrainFunc[(int)TRAIN_STATE.MoveRight] = new UpdateTrainFunc( UpdateMoveRight );
		m_delUpdateTrainFunc[(int)TRAIN_STATE.Stop] = new UpdateTrainFunc( UpdateStop );
		m_delUpdateTrainFunc[(int)TRAIN_STATE.Wait] = new UpdateTrainFunc( UpdateWait );
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Any negative state skips dispatch; the value indexes the six-entry table.
		if( m_eTrainState < 0 )
			return;
		m_delUpdateTrainFunc[(int)m_eTrainState].Invoke();
	}

	void Init()
	{
		m_eTrainState = TRAIN_STATE.Invalid;
		m_InGameProc = Singleton<InGameProc>.Instance;
		GameObject objParent = m_InGameProc.m_objMap;
		Transform tmTarget;
		
		if( UnityUtil.GetChild(objParent.transform, "feb_train0204", out tmTarget) == false )
		{
			m_tmTrain = null;
			if( D.L )
				Debug.Log("Get Train Object FAILED!");
			return;
		}

        m_tmTrain = tmTarget;
		m_iMoveCnt = 0;
		m_iStartTime = 5;
		m_bGoLeft = true;
		m_tmTrain.position = new Vector3(14f, 0f, 13.05064f);
		m_tmTrain.gameObject.SetActive(false);
        m_eTrainState = TRAIN_STATE.Idle;
	}
	
	void SetTrainState( TRAIN_STATE eState )
	{
		m_eTrainState = eState;
	}
	
	void UpdateIdle()
	{
		DateTime xTime = DateTime.Now;
		
		// With m_iStartTime 5, 12:10 gives 10 % 5 == 0 and triggers, while 12:11 does not; other
		// day-night phases leave the train idle.
		if( xTime.Minute % m_iStartTime == 0 )
		{
            DAY_NIGHT_CYCLE eNight = m_InGameProc.m_DayNightCycle.GetDayNightState();
			
			switch (eNight)
			{
				case DAY_NIGHT_CYCLE.StartDayTime:
				case DAY_NIGHT_CYCLE.DayTime:
				case DAY_NIGHT_CYCLE.StartDayToSunset:
				case DAY_NIGHT_CYCLE.DayToSunset:
					m_eTrainState = TRAIN_STATE.Start;
					break;
			}
		}
	}
	
	void UpdateStart()
	{
		// Range with int arguments excludes the maximum, so this yields 0 or 1, a fair coin for
		// direction.
		int iLeftRand = UnityEngine.Random.Range(0, 2);
		m_bGoLeft = (iLeftRand != 0) ? true : false;
		m_tmTrain.gameObject.SetActive(true);

		if (m_bGoLeft)
		{
			m_eTrainState = TRAIN_STATE.MoveLeft;
			m_tmTrain.position = new Vector3(14f, 0f, 13.05064f);
		}
		else
		{
			m_eTrainState = TRAIN_STATE.MoveRight;
			m_tmTrain.position = new Vector3(-14f, 0f, 13.05064f);
		}
	}
	
	void UpdateMoveLeft()
	{
		Vector3 attrMove = m_tmTrain.position;
		// At 1.5 units per second, the 28-unit crossing from 14 to -14 takes about 18.7 seconds;
		// overshoot is clamped to the end point.
		attrMove.x -= Time.deltaTime * 1.5f;
		if( attrMove.x < -14 )
		{
			attrMove.x = -14;
			m_eTrainState = TRAIN_STATE.Stop;
		}
		m_tmTrain.position = attrMove;
	}

	void UpdateMoveRight()
	{
		Vector3 attrMove = m_tmTrain.position;
		attrMove.x += Time.deltaTime * 1.5f;
		if( attrMove.x > 14 )
		{
			attrMove.x = 14;
			m_eTrainState = TRAIN_STATE.Stop;
		}
		m_tmTrain.position = attrMove;
	}
	
	void UpdateStop()
	{
		m_iMoveCnt++;
		// The first stop (count 1) reverses direction for the return run; the second stop (count
		// 2) resets the counter and hides the train.
		if( m_iMoveCnt > 1 )
		{
			m_iMoveCnt = 0;
			m_eTrainState = TRAIN_STATE.Wait;
			m_tmTrain.gameObject.SetActive(false);
		}
		else
		{
			m_bGoLeft = !m_bGoLeft;
			if( m_bGoLeft )
				m_eTrainState = TRAIN_STATE.MoveLeft;
			else
				m_eTrainState = TRAIN_STATE.MoveRight;
		}
	}
	
	void UpdateWait()
	{
		DateTime xTime = DateTime.Now;
		
		// Without this wait, Idle would retrigger within the same matching minute.
		if( xTime.Minute % m_iStartTime != 0 )
		{
			m_eTrainState = TRAIN_STATE.Idle;
		}
	}
}
