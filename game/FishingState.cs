/*
 * Wraps a generic state machine, passing its setup, updates and state switches straight through to
 * it.
 */
using UnityEngine;

public class FishingState {
	FSM<FishingState> m_FSM = new FSM<FishingState>();
	public FishingState() {
	}
	
	public void Init() {
		// Starts the machine with this object as owner and the shared InitState instance as its
		// first state.
		m_FSM.Init(this, Singleton<InitState>.Instance);
	}
	
	public void Update() {
		m_FSM.Update();
	}
	
	public void ChangeState(FSMState<FishingState> fishingState) {
		m_FSM.ChangeState(fishingState);
	}
	
	public void SetState(FSMState<FishingState> fishingState) {
		m_FSM.SetState(fishingState);
	}
}
