/*
 * Generic state machine: Init stores the owner and enters the first state, Update runs the current
 * state's Execute, and ChangeState calls Exit on the old state and Enter on the new one.
 */
using UnityEngine;

public class FSM<T>
{

  private T m_Owner;
  
  private FSMState<T> m_CurrentState;
  private FSMState<T> m_PreviousState;

  public FSM()
  {
  }
  
  public FSMState<T> CurrentState
  {
    get { return this.m_CurrentState; }
  }

  public void Awake()
  {
    m_CurrentState  = null;
    m_PreviousState = null;
  }

  public void Init(T Owner, FSMState<T> InitialState)
  {
    m_Owner = Owner;
    ChangeState(InitialState);
  }

  public void Update()
  {
    if (m_CurrentState != null) m_CurrentState.Execute(m_Owner);
  }
  
  public void ChangeState(FSMState<T> NewState)
  {
    m_PreviousState = m_CurrentState;
    
    if (m_CurrentState != null) m_CurrentState.Exit(m_Owner);
    
    m_CurrentState = NewState;
    
    if (m_CurrentState != null) m_CurrentState.Enter(m_Owner);
  }
  
  /// <summary>
  /// Swaps states without calling Exit or Enter.
  /// </summary>
  public void SetState(FSMState<T> NewState)
  {
    m_PreviousState = m_CurrentState;
    m_CurrentState = NewState;
  }
  
  public void RevertToPreviousState()
  {
    // Goes through ChangeState, so two calls in a row switch back and forth.
    if (m_PreviousState != null) ChangeState(m_PreviousState);
  }
}
