using UnityEngine;

/// <summary>
/// Shows the render texture from m_rt on this renderer's main texture.
/// </summary>
public class TestRTMesh : MonoBehaviour 
{
	public	TestRTCamera	m_rt;

	// Use this for initialization
	void Start () 
	{
		//	텍스쳐 적용
		GetComponent<Renderer>().material.SetTexture("_MainTex", m_rt.m_RenderTexture);
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
}
