using UnityEngine;

/// <summary>
/// Rocks the z rotation from side to side every m_fTimeDistance seconds with a shrinking amplitude.
/// </summary>
public class ShakeAni : MonoBehaviour {
	
	public float	m_fDefaultmplitude = 4.0f;			//< 진폭
	public float	m_fAmplitude = 4.0f;				//< 진폭
	public float	m_fAttenuation = 0.17f;				//< 감쇠
	public float	m_fTimeDistance = 0.035f;
	float			m_fSign = 1f;
	public float	m_fAccumTime = 0f;
	public float	m_fTotalAccumTime = 0f;
	public float	m_fPlayTime = 0f;
	bool			m_bPlay = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (m_bPlay)
		{
			
			//1. 스프라이트 좌,우로 사인 함수폭 흔들기는 시간별로 책정된 초마다 
			if(m_fAccumTime > m_fTimeDistance)
			{
			    Vector3 vecEndLocYPos = Vector3.zero;
				// Time.deltaTime is small, so the cosine is close to 1 and the angle is about plus
				// or minus the amplitude.
				vecEndLocYPos.z = Mathf.Cos(Time.deltaTime) *  ( m_fAmplitude * m_fSign );
				transform.localEulerAngles = vecEndLocYPos; 
				
				m_fSign *= -1;
				
				m_fAmplitude -= m_fAttenuation;
				// Once the amplitude falls below 0 it restarts at the default value, so an untimed
				// shake never settles.
				if(m_fAmplitude < 0)
					m_fAmplitude = m_fDefaultmplitude;
			
				m_fAccumTime = 0;
			}
			m_fAccumTime += Time.deltaTime;
			
			//2. 재생시간이 0 이상이면 폭흔들림 재생시간에 따라 스톱
			if(m_fPlayTime > 0)
			{
				m_fTotalAccumTime += Time.deltaTime;
				if(m_fTotalAccumTime >= m_fPlayTime)
				{
					Stop();
				}
			}
		}
	}	
	void Reset()
	{
		transform.localEulerAngles = Vector3.zero;
		
		// The amplitude is left at 0, so the next Play starts from it and gets a single tick
		// before it goes negative and is reloaded.
		m_fAmplitude = 0f;
		m_fAccumTime = 0f;
		m_fTotalAccumTime = 0f;		
	}
	public void Play(float fPlayTime = 0)
	{
		m_bPlay = true;
		m_fPlayTime = fPlayTime;
		m_fTotalAccumTime = 0;		
	}
	public void Stop()
	{
		m_bPlay = false;
		Reset();
	}
}
