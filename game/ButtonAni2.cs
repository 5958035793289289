/*
 * Loops a double bounce on its object: two quick pulses of the x and y scale between m_fMinScale
 * and m_fMaxScale, then a pause of m_fDelayTime seconds. This repeats while m_bPlay is set. Play
 * resets the bounce count to 2 and enters SCALE_ANI_UP. Each frame, UpdateAni moves through UP,
 * DOWN and STOP_DELAY, and ChangeState sets the speed or wait time as each phase begins. Pause
 * freezes everything in place, while Stop enters NONE, which also deactivates the GameObject.
 */
using UnityEngine;

public class ButtonAni2 : MonoBehaviour
{
    public enum eANI_STATE
    {
        NONE,
        SCALE_ANI_UP,
        SCALE_ANI_DOWN,
        STOP_DELAY,
    }

    bool m_bPlay = false;

    Vector3 m_vt3Scale = new Vector3(1.0f, 1.0f, 1.0f);

    eANI_STATE m_eAniState = eANI_STATE.NONE;

    float m_fCurScale = 1.0f;
    float m_fCurrentTime = 0.0f;
    float m_fRemainTime = 0.0f;
    float m_fDeltaScale = 0.0f;

    float m_fMinScale = 1.0f;
    float m_fMaxScale = 1.1f;

    float m_fDelayTime = 3.0f;

    int m_iLoopCount = 0;

    void Start()
    {
        Play(3.0f);
    }

    void Update()
    {
        if (m_bPlay == true)
        {
            UpdateAni();
        }
    }

    void UpdateAni()
    {
        float fDeltaTime = Time.deltaTime;

        switch (m_eAniState)
        {
            case eANI_STATE.SCALE_ANI_UP:
                {
                    m_fCurScale += m_fDeltaScale * fDeltaTime;

                    if (m_fCurScale >= m_fMaxScale)
                    {
                        m_fCurScale = m_fMaxScale;
                        ChangeState(eANI_STATE.SCALE_ANI_DOWN);
                    }

                    m_vt3Scale.x = m_fCurScale;
                    m_vt3Scale.y = m_fCurScale;

                    transform.localScale = m_vt3Scale;
                }
                break;
            case eANI_STATE.SCALE_ANI_DOWN:
                {
                    // This subtracts because ChangeState gives both phases the same positive
                    // speed.
                    m_fCurScale -= m_fDeltaScale * fDeltaTime;

                    if (m_fCurScale <= m_fMinScale)
                    {
                        m_fCurScale = m_fMinScale;
                        // Each finished fall counts one bounce. With a count of 2 the order is up,
                        // down, up, down, then the delay: about 0.4 s of motion per 3 s pause at
                        // the defaults.
                        m_iLoopCount--;

                        if (m_iLoopCount <= 0)
                        {
                            ChangeState(eANI_STATE.STOP_DELAY);
                        }
                        else
                        {
                            ChangeState(eANI_STATE.SCALE_ANI_UP);
                        }
                    }

                    m_vt3Scale.x = m_fCurScale;
                    m_vt3Scale.y = m_fCurScale;

                    transform.localScale = m_vt3Scale;
                }
                break;
            case eANI_STATE.STOP_DELAY:
                {
                    m_fCurrentTime += fDeltaTime;
                    if (m_fCurrentTime >= m_fRemainTime)
                    {
                        // This re-arms two bounces for the next cycle, so the loop never ends by
                        // itself.
                        m_iLoopCount = 2;
                        ChangeState(eANI_STATE.SCALE_ANI_UP);
                    }
                }
                break;
        }
    }

    void ChangeState(eANI_STATE eState)
    {
        m_eAniState = eState;
        m_fCurrentTime = 0.0f;

        switch (m_eAniState)
        {
            case eANI_STATE.NONE:
                m_fRemainTime = 0.0f;
                m_bPlay = false;

                // NONE hides the object. Entering SCALE_ANI_UP or SCALE_ANI_DOWN activates it
                // again.
                gameObject.SetActive(false);
                break;
            case eANI_STATE.SCALE_ANI_UP:
                // Each pulse starts from the transform's actual scale rather than a stored value.
                m_fCurScale = transform.localScale.x;
                m_fRemainTime = 0.1f;

                // The speed is the full range divided by 0.1 s. Example: (1.1 - 1.0) / 0.1 = 1 per
                // second.
                m_fDeltaScale = (m_fMaxScale - m_fMinScale) / m_fRemainTime;
                gameObject.SetActive(true);
                break;
            case eANI_STATE.SCALE_ANI_DOWN:
                m_fCurScale = transform.localScale.x;
                m_fRemainTime = 0.1f;

                m_fDeltaScale = (m_fMaxScale - m_fMinScale) / m_fRemainTime;
                gameObject.SetActive(true);
                break;
            case eANI_STATE.STOP_DELAY:
                {
                    // The delay is read when the pause begins, so SetDelay affects the next pause,
                    // not one already running.
                    m_fRemainTime = m_fDelayTime;
                }
                break;
        }
    }

    public void Play(float fDelayTime = 3.0f)
    {
        m_bPlay = true;
        m_fDelayTime = fDelayTime;

        m_iLoopCount = 2;

        ChangeState(eANI_STATE.SCALE_ANI_UP);
    }

    /// <summary>
    /// Leaves the state, timer and scale as they are. A later Play does not resume; it restarts
    /// from SCALE_ANI_UP with the count reset.
    /// </summary>
    public void Pause()
    {
        m_bPlay = false;
    }

    public void Stop()
    {
        m_bPlay = false;
        ChangeState(eANI_STATE.NONE);
    }

    public void SetMaxScale(float fMax = 1.1f)
    {
        // The new maximum enters the speed only at the next state change.
        m_fMaxScale = fMax;
    }

    public void SetDelay(float fDelayTime = 3.0f)
    {
        m_fDelayTime = fDelayTime;
    }
}
