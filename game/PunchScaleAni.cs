/*
 * Plays a punch-scale effect on this object's transform in a coroutine. Init sets the start and
 * end scales, and Play runs the effect for a duration. An optional one-shot notice fires partway
 * through and an optional action fires at the end; Reset stops every run and snaps to the end
 * scale.
 */
using UnityEngine;
using System.Collections;

public class PunchScaleAni : MonoBehaviour {
	
	float			m_fNoticeTime = 0;
	System.Action	m_delNotice = null;
	System.Action 	m_delPlayAfter = null;
	bool			m_bSoundOn = true;

	Vector3			m_vStartScale = Vector3.one;
	Vector3			m_vEndScale = Vector3.one;
	
	PunchScale		m_punchScale = new PunchScale();
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}	
	public void Reset()
	{
		// Only the name-started coroutine can be stopped by name; Play starts it from an
		// IEnumerator, so all coroutines of this behaviour are stopped as well.
		StopCoroutine("PlayAfter");
		StopAllCoroutines();

		Transform tf = transform;
		tf.localScale = m_vEndScale;
	}
	
	public void SoundOnOff(bool bSoundOn)
	{
		m_bSoundOn = bSoundOn;
	}

	public void Init (float fStartScale, float fEndScale)
	{
		// Only x and y are scaled; z stays at 1.
		m_vStartScale = new Vector3 (fStartScale, fStartScale, 1f);
		m_vEndScale = new Vector3 (fEndScale, fEndScale, 1f);
	}
	
	public void Play(float fDuration = 1f)
	{
		// StartCoroutine cannot run on an inactive or disabled behaviour, so Play does nothing
		// then.
		if( isActiveAndEnabled ) {
			StartCoroutine(PlayAfter(fDuration));
		}
	}
	
	public void SetNoticeOnce(float fNoticeTime, System.Action delNotice)
	{
		m_fNoticeTime = fNoticeTime;
		m_delNotice = delNotice;
	}
	
	public void SetDelegatePlayAfter(System.Action delPlayAfter)
	{
		m_delPlayAfter = delPlayAfter;
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
		
	IEnumerator PlayAfter (float fDuration)
	{
		if( m_bSoundOn )
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
		}
		
		Transform tm = transform;
		float fCurrTime = 0f;
		tm.localScale = m_vStartScale;
		while( fCurrTime < fDuration ) {
			// The notice fires on the first frame whose elapsed time reaches m_fNoticeTime and is
			// then cleared, so SetNoticeOnce must be called again before each play that needs it.
			if( m_delNotice != null && fCurrTime >= m_fNoticeTime ) {
				m_delNotice();
				m_delNotice = null;
			}
			
			// factor is the fraction of the duration elapsed, e.g. 0.25 s into a 1 s play gives
			// 0.25.
			float factor = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, fCurrTime, fDuration, 0.0f, 1.0f );
			Vector3 vNewScale;
			
			vNewScale.x = m_vEndScale.x + EZAnimation.punch(m_vStartScale.x, factor);
			vNewScale.y = m_vEndScale.y + EZAnimation.punch(m_vStartScale.y, factor);
			vNewScale.z = m_vEndScale.z + EZAnimation.punch(m_vStartScale.z, factor);
			
			tm.localScale = vNewScale;
			
			fCurrTime += Time.deltaTime;
			yield return null;
		}
		// A duration of zero or less skips the loop, so the scale jumps straight to the end value
		// and the notice does not fire.
		tm.localScale = m_vEndScale;
		
		// The after-play action is kept, so it runs at the end of every play.
		if( m_delPlayAfter != null ) {
			m_delPlayAfter();
		}
	}
	
}
