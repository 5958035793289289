/*
 * Bounces a given transform's x and y scale from 1 up to fMaxScale and back down, in two 0.15 s
 * phases run as a coroutine on this behaviour.
 */
using UnityEngine;
using System.Collections;

public class ScaleUpDownAni : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void PlayAni(Transform tm ,float fMaxScale)
	{
		StartCoroutine(ChangeWithAnimationAfter(tm ,fMaxScale));
	}
	IEnumerator ChangeWithAnimationAfter(Transform tm ,float fMaxScale)
	{
		// Waits one frame before starting.
		yield return null;
		// z is written as 1 on every step.
		Vector3 s = Vector3.one;
		// 위로 커지면서.
		TimeHolder timer = new TimeHolder(0.15f);
		do
		{
			timer.Update();
			
			s.x = s.y = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.QuadraticOut, timer.Ratio, 1.0f, 1.0f, fMaxScale);
			tm.localScale = s; 
			
			yield return null;
		}while(timer.IsLive);
		
		// 아래로 줄어들기.
		timer.Reset(timer.Max);
		do
		{
			timer.Update();
			
			s.x = s.y = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.QuadraticIn, timer.Ratio, 1.0f, fMaxScale , 1.0f);
			tm.localScale = s; 
			
			yield return null;
		}while(timer.IsLive);
	}
}
