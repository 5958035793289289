/*
 * Replays a mark's animation and a one-shot particle burst on a repeating random delay. StartAfter
 * plays the clip and fires each particle system once. It then waits 1.2 s plus the given delay and
 * starts itself again with a new delay: 3 to 6 s for the new-mark type, and 1 to 3 s for the
 * others.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewMarkAni : MonoBehaviour
{
	public MarkAniType m_aniType;
	public Transform m_tmNewMark;
	public ParticleSystem[] m_particles;
	
	public Animation m_markAni;
	
	public enum MarkAniType
	{
		MARK_NEW_ANI,
		MARK_QUEST_ANI,
		MARK_EVENT_ANI,
	}
	
	float f_randomicStart;
	
	IEnumerator Start () {
		
		UnityUtil.SetRenderCamera(this);

		// Only the new-mark type waits this 1 to 5 s first; the others start their loop right away
		// and use the value as their first gap.
		f_randomicStart = Random.Range(1f, 5f);
		
		if(m_aniType == MarkAniType.MARK_NEW_ANI)
		{
			yield return new WaitForSeconds(f_randomicStart);
		};
		
		StartCoroutine("StartAfter", f_randomicStart);
	
		yield return null;
	}

	IEnumerator StartAfter(float fDelay)
	{		
		if ( m_markAni ) m_markAni.Play();
		
		if( m_aniType == MarkAniType.MARK_NEW_ANI)
		{
			yield return new WaitForSeconds(0.2f);
		}
		
		foreach(ParticleSystem p in m_particles)
		{
			p.loop = false;
			p.Play();	
		}
				
		yield return new WaitForSeconds(1.2f);
		
		yield return new WaitForSeconds(fDelay);
		
		if( m_aniType == MarkAniType.MARK_NEW_ANI)
		{
			f_randomicStart = Random.Range(3f, 6f);	
		}else{
			f_randomicStart = Random.Range(1f, 3f);	
		}
		
		StartCoroutine("StartAfter", f_randomicStart);
	}

	void OnEnable()
	{
		f_randomicStart = Random.Range(1f, 2f);
		
		StartCoroutine("StartAfter", f_randomicStart);	
	}
}
