/*
 * A component that ties a StatUpgradeEvent handler's lifetime to its GameObject. Init runs the
 * delInitAfter callback, which subscribes the handler, at once when the owning behaviour is active
 * and enabled; otherwise it parks the handler until this component's Start. OnDestroy passes the
 * index and the active handler to m_delRemoveEvent, which StatusInfo assigns right after Init.
 * StatUpgradeEventArgs carries the stat type and whether the flour check passed.
 */
using UnityEngine;
using System;

public class StatUpgradeEventRemover : MonoBehaviour
{
    public delegate void DelegateRemoveEvent(int idx, EventHandler<StatUpgradeEventArgs> EventHandler);

    private int m_iIdx = 0;
    private MonoBehaviour m_eventMono;
    private EventHandler<StatUpgradeEventArgs> m_eventHandler;
    private EventHandler<StatUpgradeEventArgs> m_unregisteredHandler;
    private System.Action m_delInitAfter;

    public DelegateRemoveEvent m_delRemoveEvent;

    public int Index { get { return m_iIdx; } }
    public EventHandler<StatUpgradeEventArgs> EventHandler { get { return m_eventHandler; } }

    public void Init(int iIdx, MonoBehaviour mono, EventHandler<StatUpgradeEventArgs> evHandler, System.Action delInitAfter)
    {
        m_iIdx = iIdx;
        m_eventMono = mono;
        m_delInitAfter = delInitAfter;

        if (m_eventMono.isActiveAndEnabled)
        {
            m_eventHandler = evHandler;
            m_delInitAfter();
        }
        else
        {
            // Nothing is subscribed while the handler is parked here, so the EventHandler property
            // stays null until Start runs.
            m_unregisteredHandler = evHandler;
        }
    }

    void Start()
    {
        if (m_unregisteredHandler != null)
        {
            m_eventHandler = m_unregisteredHandler;
            m_unregisteredHandler = null;

            m_delInitAfter();

            // 진화 체크 마크 검사
            StatusInfo.UpdateEvolutionMark();
        }
    }

    void OnDestroy()
    {
        // m_delRemoveEvent has to be set before destruction. A parked handler that never reached
        // Start passes a null handler here.
        m_delRemoveEvent(m_iIdx, m_eventHandler);
    }
}

public class StatUpgradeEventArgs : EventArgs
{
    public Season2StatusUser.StatType m_eStatusType;
    public bool m_bEnoughFlour;

    public StatUpgradeEventArgs(Season2StatusUser.StatType eStatusType, bool bEnoughFlour)
    {
        m_eStatusType = eStatusType;
        m_bEnoughFlour = bEnoughFlour;
    }
}
