/*
 * Plays one scale pulse on its object when it starts. Play enters SCALE_START, Update calls
 * UpdateAni each frame while m_bPlay is set, and ChangeState sets the speed for each phase. The x
 * and y scale grow from 0.5 to 0.6 over 0.15 s, then shrink back to 0.5 over 0.05 s.
 * ChangeState(NONE) then clears m_bPlay and leaves the scale at 0.5.
 */
using UnityEngine;

public class ButtonAni : MonoBehaviour
{
    private const float DEFAULT_SCALE = 0.5f;
    private const float MIN_SCALE = 0.5f;
    private const float MAX_SCALE = 0.6f;
    private const float SCALE_SIZE = MAX_SCALE - MIN_SCALE;

    public enum eANI_STATE
    {
        NONE,
        SCALE_START,
        SCALE_UP,
        STOP_DELAY,
        SCALE_DOWN,
        STOP_DELAY2,
        SCALE_END,
    }

    bool m_bPlay = false;

    /// <summary>
    /// The z of 1 here replaces the object's own z on the first SetScale, because SetScale writes
    /// only x and y into this vector.
    /// </summary>
    Vector3 m_vt3Scale = new Vector3(DEFAULT_SCALE, DEFAULT_SCALE, 1.0f);

    eANI_STATE m_eAniState = eANI_STATE.NONE;

    float m_fCurScale = DEFAULT_SCALE;
    float m_fCurrentTime = 0.0f;
    float m_fRemainTime = 0.0f;
    float m_fDeltaScale = 0.0f;

    float m_iLoopCount = 0;

    void Start()
    {
        UnityUtil.SetRenderCamera(this);

        Play();
    }

    void Update()
    {
        if (m_bPlay == true)
        {
            UpdateAni();
        }
    }

	void SetScale(float fScale)
	{
		m_vt3Scale.x = fScale;
		m_vt3Scale.y = fScale;

		gameObject.transform.localScale = m_vt3Scale;
	}

	void UpdateAni()
    {
        float fDeltaTime = Time.deltaTime;

        // Only SCALE_START and SCALE_DOWN are driven here, and ChangeState is only ever called
        // with those two states or NONE.
        switch(m_eAniState)
        {
            case eANI_STATE.SCALE_START:
				{
					m_fCurScale += m_fDeltaScale * fDeltaTime;

					// Clamping before the state switch keeps a long frame from showing a scale
					// above 0.6.
					if (m_fCurScale >= MAX_SCALE)
					{
						m_fCurScale = MAX_SCALE;
						ChangeState(eANI_STATE.SCALE_DOWN);
					}

					SetScale(m_fCurScale);
				}
                break;
            case eANI_STATE.SCALE_DOWN:
				{
                    m_fCurScale += m_fDeltaScale * fDeltaTime;

                    if (m_fCurScale <= MIN_SCALE)
					{
                        m_fCurScale = MIN_SCALE;
						ChangeState(eANI_STATE.NONE);
					}

					SetScale(m_fCurScale);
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
                m_fCurScale = DEFAULT_SCALE;
				SetScale(m_fCurScale);
                break;
            case eANI_STATE.SCALE_START:
                m_iLoopCount = 1;
				m_fCurScale = DEFAULT_SCALE;
                m_fRemainTime = 0.15f;

				// Example: (0.6 - 0.5) / 0.15 ≈ 0.667 per second, so the rise lasts 0.15 s
				// whatever the frame rate.
				m_fDeltaScale = (MAX_SCALE - m_fCurScale) / m_fRemainTime;
                break;
            case eANI_STATE.SCALE_DOWN:
                m_fRemainTime = 0.05f;
				// The speed is negative so the same += in UpdateAni shrinks the scale. Example:
				// -(0.1 / 0.05) = -2 per second.
				m_fDeltaScale = -(SCALE_SIZE / m_fRemainTime);
                break;
        }
    }

    public void Play()
    {
        m_bPlay = true;

        ChangeState(eANI_STATE.SCALE_START);
    }

    public void Stop()
    {
        m_bPlay = false;
        ChangeState(eANI_STATE.NONE);
    }
}
