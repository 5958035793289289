/*
 * Sizes the map background quad to the UI camera's view and chooses which half of its texture is
 * shown.
 */
using UnityEngine;

public class WorldMapBG : MonoBehaviour {
	
	const float m_ImgHeight = 2048f / 8.64f;
	const float m_ImgWidth = 1152f / 8.64f;
	
	public MeshRenderer m_meshRenderer;
	
	// Use this for initialization
	void Start () {
		Vector2 vResult = Vector2.zero;
		
		m_camUI = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
		m_fScreenHeight = m_camUI.orthographicSize * 2;
		m_fScreenWidth = m_fScreenHeight * (Screen.width / (float)Screen.height);

		// Keeps the image's 2048:1152 ratio: an orthographic size of 5 on a 16:9 screen gives
		// width 17.78 and height 31.6.
		float fHeight = m_ImgHeight * m_fScreenWidth / m_ImgWidth;

		transform.localScale = new Vector3(m_fScreenWidth - .7f, fHeight, 1);
	}
	
	public void SetTextureMapPage(int mapIdx)
	{		
		if (m_meshRenderer == null)
			return;
		if (mapIdx < 1)
			return;
		
		// Even map indexes shift the texture by half its width and odd ones clear the shift;
		// indexes below 1 are ignored.
		if (mapIdx % 2 == 0)
	    {
			m_meshRenderer.material.mainTextureOffset = new Vector2(.5f, 0.0f);
		}
		else
	    {
			m_meshRenderer.material.mainTextureOffset = Vector2.zero;
	    }
	}
	
	private Camera	m_camUI;
	private float	m_fScreenWidth;
	private float	m_fScreenHeight;
	private float	m_fWorldXPerPixel;
}
