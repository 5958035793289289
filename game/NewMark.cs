/*
 * Moves a mark vertically, adding the animation's value to a base local height of -0.5. The
 * animation starts after a random 0 to 0.3 s delay, waited out frame by frame, so several marks
 * start at different moments.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewMark : MonoBehaviour
{
	public Transform m_tmNewMark;
	
	LoopAnimation	m_aniMark = new LoopAnimation(0.5f);
	
	void Start () {
		UnityUtil.SetRenderCamera(this);
		
		float fTimmer = Random.Range(0f, 0.3f);

		m_aniMark.SetAni(delegate (float v) {
			m_tmNewMark.localPosition = new Vector3(0f ,-0.5f + v ,-0.1f);
		});

		StartCoroutine(StartAfter(fTimmer));
	}

	IEnumerator StartAfter(float fDelay)
	{		
		TimeHolder timer = new TimeHolder(fDelay);
		
		// Waits a frame at a time until the timer ends.
		do
		{
			yield return null;
		}
		while ( timer.Update() );
		
		m_aniMark.Play();
	}

	void Update()
	{
		m_aniMark.Update();	
	}
}
