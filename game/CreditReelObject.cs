using UnityEngine;

/// <summary>
/// The reel of the credits: the intro's reel, sitting on the reel guide of the credits' rod.
/// </summary>
public class CreditReelObject : IntroReelObject {
	
	public override void Init()
	{
		m_tmThis = this.transform;
		m_tmReelGuide = GameObject.FindWithTag("MainCamera").GetComponent<CreditProc>().m_RodObject.GetReelGuide();
		UnityUtil.SetLayerRecursively(m_tmThis, UnityLayer.Second_Object);
	}
}
