/*
 * Keeps the reel glued to the rod's reel guide by copying its position and rotation every frame.
 */
using UnityEngine;

public class IntroReelObject : MonoBehaviour {
	
	protected Transform m_tmThis;
	protected Transform m_tmReelGuide;
	

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		m_tmThis.rotation = m_tmReelGuide.rotation;
		m_tmThis.position = m_tmReelGuide.position;
	}
	
	
	/// <summary>
	/// Must run before the first Update, because it assigns both transforms used there.
	/// </summary>
	public virtual void Init()
	{
		m_tmThis = this.transform;
		
		GameObject MainCamera = GameObject.FindWithTag("MainCamera");
		IntroMovie _IntroMovie = MainCamera.GetComponent<IntroMovie>();
		
		m_tmReelGuide = _IntroMovie.m_IntroRodObject.GetReelGuide();
		
		UnityUtil.SetLayerRecursively(m_tmThis, UnityLayer.Second_Object);
	}
}
