/*
 * Fades a UIButton to half alpha while pressed and back on release. After a full hide-and-show
 * cycle, it invokes a named method on another script. A 0.1-second TimeAnimation, stepped in
 * Update, reports progress and end events to DelegateAni.
 */
using UnityEngine;

[AddComponentMenu("Fishing/Fish Button(alpha 50%)")]
[RequireComponent(typeof(UIButton))]
public class FishMainMenuBarButtonHelper : MonoBehaviour
{
    UIButton m_button;
    TimeAnimation m_aniBtn; 
    bool m_tapped;
    


    public MonoBehaviour scriptWithMethodToInvoke = null;
    public string methodToInvoke = null;

    void Awake()
    {
        m_button = GetComponent<UIButton>();
    }

    void Start()
    {
        m_button.AddInputDelegate(OnEvent);
        m_aniBtn = new TimeAnimation(0.1f, DelegateAni);
    }

    void Update()
    {
        m_aniBtn.Update();
    }

    void DelegateAni(float v, TimeAnimation.Ani ani)
    {
        //alpha
        Color c = m_button.Color; c.a = 0.5f + v * 0.5f; m_button.Color = c;

        if (ani == TimeAnimation.Ani.EndHide)
        {
            if (D.L) Debug.Log(ani); else { }
            // Records that the hide finished, so the next EndShow counts as a tap.
            m_tapped = true;
        }
        else if (ani == TimeAnimation.Ani.EndShow)
        {
            if (D.L) Debug.Log(ani); else { }
            // Fires only if an EndHide arrived since the last EndShow. MonoBehaviour.Invoke delays
            // the named call by m_aniBtn.Max seconds.
            if (m_tapped && null != scriptWithMethodToInvoke)
                scriptWithMethodToInvoke.Invoke(methodToInvoke, m_aniBtn.Max);
            m_tapped = false;
        }
    }
    
    void OnEvent(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            m_aniBtn.Show(false);   //hide button
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE            //メイン
            || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE
            || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP                  //デフォルト
            || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF             //メイン二番
            )
        {
            // Unlike FishButtonHelper, a MOVE event here also brings the button back.
            m_aniBtn.Show(true);    //show button
        }
    }   
}
