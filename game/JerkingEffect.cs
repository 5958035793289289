/*
 * Slides a right-side panel in on request and out 0.89 s later, with its sprite placed 70 world
 * units in from the UI view's left edge.
 */
using UnityEngine;
using System.Collections;

public class JerkingEffect : MonoBehaviour
{
	public UIPanel m_panelRight;	
	public PackedSprite m_spriteEffect;
	
	// Use this for initialization
	void Start ()
	{
		Vector2 vWorldSize = Vector2.zero;
		Camera hUI = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
		UnityUtil.GetResolutionWorldSpace(hUI, out vWorldSize);
		
		Vector3 vTemp = m_spriteEffect.transform.localPosition;
		vTemp.x = 70.0f - vWorldSize.x * 0.5f;
		m_spriteEffect.transform.localPosition = vTemp;
		
		m_panelRight.Dismiss();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void BringInEffect()
	{
		m_panelRight.BringIn();
		
		// Each call starts its own timer, so a second call within 0.89 s is hidden when the first
		// timer ends.
		StartCoroutine(DismissEffect());
	}
	
	IEnumerator DismissEffect()
	{
		yield return new WaitForSeconds(0.89f);
		
		m_panelRight.Dismiss();
	}
}
