/*
 * Loops a text mark through fade-in, hold, fade-out and pause. Update advances the state machine,
 * and ChangeState sets each state's duration and alpha rate. Start calls Play, so the loop begins
 * as soon as the component starts, while Stop ends it and deactivates the object.
 */
using UnityEngine;

public class MaxMark : MonoBehaviour {
	public SpriteText m_textMark;
	bool m_bPlay = false;

	public enum eANI_STATE
	{
		NONE = 0,
		FADE_IN,
		STOP_DELAY,
		FADE_OUT,
		STOP_DELAY2
	}

	eANI_STATE m_eAniState = eANI_STATE.NONE;
	
	float m_fCurrentTime;
	float m_fRemainTime;
	float m_fDeltaAlpha;
	
	/// <summary>
	/// White with zero alpha; only the alpha changes, and SetAlpha pushes the whole color to the
	/// text.
	/// </summary>
	Color m_colAlpha = new Color(1, 1, 1, 0);

	void Start()
	{
		UnityUtil.SetRenderCamera(this);
		Play();
	}

	void Update()
	{
		if ( m_bPlay )
		{
			UpdateAni();	
		}
	}

	void SetAlpha(Color colorAlpha)
	{
		m_textMark.SetColor(colorAlpha);
	}

	void UpdateAni()
	{
    	float fDelta = Time.deltaTime;
				
		switch ( m_eAniState )
		{
			case eANI_STATE.FADE_IN:
			{
				// m_fDeltaAlpha is 1/0.3, about 3.33 per second, so alpha rises from 0 to 1 in
				// about 0.3 s; the clamp removes any overshoot from the last frame.
				m_colAlpha.a += m_fDeltaAlpha * fDelta;
				
				if ( m_colAlpha.a >= 1 )
				{
					m_colAlpha.a = 1;
					ChangeState( eANI_STATE.STOP_DELAY);
				}
				
				SetAlpha(m_colAlpha);
			}
			break;
			
			case eANI_STATE.STOP_DELAY:
			{
				m_fCurrentTime += fDelta;
				
				if ( m_fCurrentTime >= m_fRemainTime )
				{
					ChangeState( eANI_STATE.FADE_OUT);
				}
			}
			break;
			
			case eANI_STATE.FADE_OUT:
			{
				// The same step as fade-in, but using the negative rate that ChangeState sets for
				// FADE_OUT.
				m_colAlpha.a += m_fDeltaAlpha * fDelta;
				
				if ( m_colAlpha.a <= 0 )
				{
					m_colAlpha.a = 0;
					ChangeState( eANI_STATE.STOP_DELAY2);
				}
				
				SetAlpha(m_colAlpha);
			}
			break;
			
			case eANI_STATE.STOP_DELAY2:
			{
				m_fCurrentTime += fDelta;
				
				if ( m_fCurrentTime >= m_fRemainTime )
				{
					ChangeState( eANI_STATE.FADE_IN);
				}
			}
			break;
		}
	}

	void ChangeState( eANI_STATE eState )
	{
		m_eAniState = eState;
		
		m_fCurrentTime = 0;
		
		// One full cycle is 0.3 + 2 + 0.3 + 0.1 = 2.7 seconds.
		switch ( m_eAniState )
		{
			case eANI_STATE.NONE:
			{
				m_fRemainTime = 0f;
				m_bPlay = false;
				gameObject.SetActive(false);
			}
			break;
			
			case eANI_STATE.FADE_IN:
			{
				m_colAlpha.a = 0;
				m_fRemainTime = 0.3f;
				
				m_fDeltaAlpha = 1f/m_fRemainTime;
				
				gameObject.SetActive(true);
			}
			break;
			
			case eANI_STATE.STOP_DELAY:
			{
				m_fRemainTime = 2f;
			}
			break;
			
			case eANI_STATE.FADE_OUT:
			{
				m_fRemainTime = 0.3f;
				m_fDeltaAlpha = -(1.0f/m_fRemainTime);
			}
			break;
			
			case eANI_STATE.STOP_DELAY2:
			{
				m_fRemainTime = 0.1f;
			}
			break;
		}
	}

	public void Play()
	{
		m_bPlay = true;
		ChangeState( eANI_STATE.FADE_IN);
	}

	public void Stop()
	{
		m_bPlay = false;
		ChangeState( eANI_STATE.NONE );
	}
}
