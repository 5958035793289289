/*
 * At Awake, creates a 256 by 256 ARGB32 render texture with a 16-bit depth buffer and makes the
 * attached camera render into it instead of the screen.
 */
using UnityEngine;

public class TestRTCamera : MonoBehaviour 
{
	public	RenderTexture	m_RenderTexture;
	
	void Awake()
	{
		m_RenderTexture = new RenderTexture(256, 256, 16, RenderTextureFormat.ARGB32);
		m_RenderTexture.wrapMode = TextureWrapMode.Clamp;
		m_RenderTexture.useMipMap = false;
		m_RenderTexture.isPowerOfTwo = true;
		m_RenderTexture.filterMode = FilterMode.Bilinear;
		
		m_RenderTexture.Create();	//캐시생성 >>>

		GetComponent<Camera>().targetTexture = m_RenderTexture;

		GetComponent<Camera>().depthTextureMode = DepthTextureMode.None;
	}

	// Update is called once per frame
	void Update () 
	{	
	}
}
