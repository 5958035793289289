/*
 * Animates a UIButton while it is held. A press ramps an internal timer up to 0.3 seconds, and a
 * release, tap or move-off ramps it back down. On each frame of a ramp, the timer drives the
 * button's alpha (1.0 and 0.5 as endpoints) and its uniform scale (1.0 and 1.2 as endpoints)
 * through UnityUtil.Interpolation with the chosen easing.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
[AddComponentMenu("Fishing/Fish Button")]
public class FishButtonHelper : MonoBehaviour
{
    /// <summary>
    /// Ramp length in seconds; m_time is clamped to 0..m_timeMax.
    /// </summary>
    const float m_timeMax = 0.3f;

    UIButton m_button;
    Transform m_tm;
    bool m_change;
    bool m_push;
    float m_time;


    public EZAnimation.EASING_TYPE EasingAlpha = EZAnimation.EASING_TYPE.ExponentialIn;
    public EZAnimation.EASING_TYPE EasingScale = EZAnimation.EASING_TYPE.ExponentialIn;


    void Awake()
    {
        m_button = GetComponent<UIButton>();
        m_tm = m_button.transform;
    }

    void Start()
    {
        // Registered in Start, after Awake has cached the button and its transform.
        m_button.AddInputDelegate(OnEvent);
        m_change = false;
        m_push = false;
        m_time = 0.0f;
    }

    void Update()
    {
        // m_change is true only while a ramp is running. When the timer reaches either end, the
        // clamped value is still applied on that frame and updates stop afterwards.
        if (m_change == false)
        {
            return;
        }

        if (m_push)
        {
            m_time += Time.deltaTime;

            if (m_time > m_timeMax)
            {
                m_time = m_timeMax;
                m_change = false;
            }
        }
        else
        {
            m_time -= Time.deltaTime;

            if (m_time < 0.0f)
            {
                m_time = 0.0f;
                m_change = false;
            }
        }

        //alpha
        float alpha = UnityUtil.Interpolation(EasingAlpha, m_time, m_timeMax,1.0f,0.5f);
        UnityUtil.ChangeButtonAlpha(m_button,alpha);

        //scale
        float scale = UnityUtil.Interpolation(EasingScale, m_time, m_timeMax, 1.0f, 1.2f);
        m_tm.localScale = new Vector3(scale, scale, scale);
    }
    void OnEvent(ref POINTER_INFO ptr)
    {
        // Other input events leave the current ramp direction unchanged.
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            m_change = true;
            m_push = true;
        }
        else if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE             //メイン
            || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP                  //デフォルト
            || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF             //メイン二番
            )
        {
            m_change = true;
            m_push = false;
        }
    }   
}
