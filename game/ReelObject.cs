using UnityEngine;

/// <summary>
/// The reel model of the fishing scene. It sits on the rod's reel guide every frame; Init must
/// run before the first Update.
/// </summary>
public class ReelObject : MonoBehaviour
{
	private Transform m_tmThis;
	private Transform m_tmReelGuide;

	private void Update()
	{
		m_tmThis.rotation = m_tmReelGuide.rotation;
		m_tmThis.position = m_tmReelGuide.position;
	}

	public void Init()
	{
		m_tmThis = transform;
		m_tmReelGuide = Singleton<InGameProc>.Instance.m_RodObject.GetReelGuide();
		UnityUtil.SetLayerRecursively(m_tmThis, UnityLayer.Second_Object);
	}
}
