/*
 * Slides this object's local position from a start point to an end point with a quartic ease-in,
 * optionally after a delay, and plays a pop-up UI sound when the motion begins; Init sets the
 * points that Ready, ForceEnd and Play use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ButtonStrikeAni : MonoBehaviour {

    Vector3 m_vStart = new Vector3();
    Vector3 m_vEnd = new Vector3();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Init(Vector3 start, Vector3 end)
    {
        m_vStart = start;
        m_vEnd = end;
    }

    public void Ready()
    {
        this.transform.localPosition = m_vStart;
    }

    public void ForceEnd()
    {
        this.transform.localPosition = m_vEnd;
    }

    public void Play( float fDuration = 1.0f)
    {
        StartCoroutine(PlayAfter(0.0f, fDuration));
    }

    public void Play(float fDelay, float fDuration)
    {
        StartCoroutine(PlayAfter(fDelay, fDuration));
    }

    IEnumerator PlayAfter( float fDelay, float fDuration ){

        if( fDelay > 0.0f ){
            yield return new WaitForSeconds( fDelay );
        }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
        Transform tm = this.transform;

        float fCurrTime = 0;
        // Each frame advances by Time.deltaTime. The final assignment snaps to m_vEnd because the
        // loop stops before reaching fDuration, and a duration of 0 or less jumps straight there.
        while( fCurrTime < fDuration){
            float fRes = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuarticIn, fCurrTime, fDuration, 0.0f, 1.0f);

            Vector3 dist = m_vEnd - m_vStart;
            dist *= fRes;
            tm.localPosition = m_vStart + dist;

            fCurrTime += Time.deltaTime;
            yield return null;
        }

        tm.localPosition = m_vEnd;
        
    }

}
