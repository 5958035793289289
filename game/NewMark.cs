using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Mark that bobs up and down in a 0.5 s loop, offset by v from y = -0.5.
/// </summary>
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
	}

	IEnumerator StartAfter(float fDelay)
	{		
		TimeHolder timer = new TimeHolder(fDelay);
		
		// Busy-waits inside one frame until the timer ends, so the delay blocks the frame instead
		// of yielding.
		do
		{
		
		}
		while ( timer.Update() );
		
		yield return null;
		
		m_aniMark.Play();
	}

	void Update()
	{
		m_aniMark.Update();	
	}
}
