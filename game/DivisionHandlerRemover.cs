/*
 * Keeps the handler given to Init and passes it to m_delRemoveEvent from OnDestroy, so that
 * delegate must be assigned before the object is destroyed.
 */
using System;
using UnityEngine;

public class DivisionHandlerRemover : MonoBehaviour 
{
	private EventHandler<DivisionNewEventArgs> m_eventHandler;
	public DelegateRemoveEvent m_delRemoveEvent = null;

	public void Init(EventHandler<DivisionNewEventArgs> evHandler, Action delInitAfter)
	{
		m_eventHandler = evHandler;
		delInitAfter();
	}

	void Start () 
	{
		
	}

	public delegate void DelegateRemoveEvent(EventHandler<DivisionNewEventArgs> EventHandler);

	void OnDestroy()
	{
		m_delRemoveEvent(m_eventHandler);
	}
}
