/*
 * Fades two backing sprites and a name text in together, holds them, then fades them out and
 * deactivates the object. Play starts the cycle and Stop ends it at once. Update advances the
 * cycle only while m_bPlay is set. ChangeState sets each phase's duration and per-second alpha
 * step.
 */
using UnityEngine;

public class GachaBoxNameAni : MonoBehaviour 
{
	// sprite
	public SpriteRoot			m_sprBack01;
	public SpriteRoot			m_sprBack02;
	public SpriteText			m_textName;
	
	// ani
	private bool				m_bPlay;
	private eANI_STATE			m_eAniState;
	/// <summary>
	/// Starts fully transparent, and Start applies it so the name stays hidden until Play.
	/// </summary>
	private Color				m_colAlpha = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	private float				m_fCurrentTime;
	private float				m_fRemainTime;
	private float				m_fDeltaAlpha;
	
	void Start()
	{
		SetAlpha(m_colAlpha);
	}
	
	void Update()
	{
		if(m_bPlay == true)
			UpdateAni();
	}
	
	void SetAlpha(Color colorAlpha)
	{
		m_sprBack01.SetColor(colorAlpha);
		m_sprBack02.SetColor(colorAlpha);
		m_textName.SetColor(colorAlpha);
	}
	
	void UpdateAni()
	{
		float deltaTime = Time.deltaTime;
		
		switch(m_eAniState)
		{
			case eANI_STATE.FADE_IN:
				// The fade-in rate is 1 / 0.2 = 5 alpha per second, so it reaches full opacity
				// after about 0.2 s and is clamped there.
				m_colAlpha.a += (m_fDeltaAlpha * deltaTime);
				if(m_colAlpha.a >= 1.0f) {
					m_colAlpha.a = 1.0f;
					ChangeState(eANI_STATE.STOP_DELAY);
				}
				
				SetAlpha(m_colAlpha);
				break;
			
			case eANI_STATE.STOP_DELAY:
				m_fCurrentTime += deltaTime;
				if(m_fCurrentTime >= m_fRemainTime)
					ChangeState(eANI_STATE.FADE_OUT);
				break;
			
			case eANI_STATE.FADE_OUT:
				m_colAlpha.a += (m_fDeltaAlpha * deltaTime);
				if(m_colAlpha.a <= 0.0f) {
					m_colAlpha.a = 0.0f;
					ChangeState(eANI_STATE.NONE);
				}
				SetAlpha(m_colAlpha);
				break;
		}
	}
	
	void ChangeState( eANI_STATE eState )
	{
		m_eAniState = eState;
		m_fCurrentTime = 0.0f;
		
		switch(m_eAniState)
		{
			case eANI_STATE.NONE:
				m_fRemainTime = 0.0f;
				m_bPlay = false;
				gameObject.SetActive(false);
				break;
				
			case eANI_STATE.FADE_IN:
				m_colAlpha.a = 0.0f;
				m_fRemainTime = 0.2f;
				m_fDeltaAlpha = (1.0f / m_fRemainTime);
				gameObject.SetActive(true);
				break;
				
			case eANI_STATE.STOP_DELAY:
				m_fRemainTime = 0.7f;
				break;
				
			case eANI_STATE.FADE_OUT:
				m_fRemainTime = 0.35f;
				// This is a negative step of about -2.86 per second, so the fade-out reaches zero
				// in 0.35 s, after STOP_DELAY has held for 0.7 s.
				m_fDeltaAlpha = -(1.0f / m_fRemainTime);
				break;
		}
	}
	
	public void Play()
	{
		m_bPlay = true;
		ChangeState(eANI_STATE.FADE_IN);
	}
	
	public void Stop()
	{
		m_bPlay = false;
		ChangeState(eANI_STATE.NONE);
	}
	
	public 	enum	eANI_STATE
	{
		NONE = 0,
		FADE_IN,
		STOP_DELAY,
		FADE_OUT,
	}
}
