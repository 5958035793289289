using UnityEngine;

public class CreditReelObject : MonoBehaviour {
	
	private Transform m_tmThis;
	private Transform m_tmReelGuide;
	

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		// Copies the reel guide's pose every frame, so the reel follows the rod.
		m_tmThis.rotation = m_tmReelGuide.rotation;
		m_tmThis.position = m_tmReelGuide.position;
	}
	
	
	/// <summary>
	/// Must run before the first Update, or both transforms are still null.
	/// </summary>
	public void Init()
	{
		m_tmThis = this.transform;
		
		GameObject MainCamera = GameObject.FindWithTag("MainCamera");
		CreditProc _CreditProc = MainCamera.GetComponent<CreditProc>();
		
		m_tmReelGuide = _CreditProc.m_RodObject.GetReelGuide();
		
		UnityUtil.SetLayerRecursively(m_tmThis, 18);
	}
}
