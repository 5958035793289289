using UnityEngine;

public class SkillReelObject : MonoBehaviour
{
	Transform m_tmThis;
	Transform m_tmReelGuide;		// Line lead-in Guide

	void Start()
	{
	}

	/// <summary>
	/// Copies the reel guide's pose every frame so the reel stays on the rod. Init must run before
	/// the first Update.
	/// </summary>
	void Update()
	{
		// Update the position and rotation data directly from line lead-in guide
		m_tmThis.rotation = m_tmReelGuide.rotation;
		m_tmThis.position = m_tmReelGuide.position;
	}

	public void Init()
	{
		m_tmThis = transform;
		m_tmReelGuide = Singleton<InGameSkillProc>.Instance.m_RodObject.GetReelGuide();
        UnityUtil.SetLayerRecursively(m_tmThis, UnityLayer.Second_Object);
	}
}
