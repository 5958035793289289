/*
 * Hooks an input delegate onto the UIButton on this GameObject: Awake caches the button, then
 * Start registers OnEvent, which separates press events from tap and release events.
 */
using UnityEngine;

public class ChatBtn : MonoBehaviour
{
    private UIButton m_button;
    private Transform m_tm;

    void Awake()
    {
        m_button = GetComponent<UIButton>();
        m_tm = m_button.transform;
    }
    void Start()
    {
        m_button.AddInputDelegate( OnEvent );
    }

    void OnEvent( ref POINTER_INFO ptr )
    {
        if( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS ) {

        }
        else if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ) {

        }
    }

}
