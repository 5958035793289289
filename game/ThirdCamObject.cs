/*
 * Renders a copy of the main camera's view into a screen-sized ARGB32 texture with a 16-bit depth
 * buffer. Start finds the main camera and the SecondCamObject on the object tagged SecondCamera,
 * then creates and binds the texture. LateUpdate copies the main camera's rotation, position and
 * field of view each frame.
 */
using UnityEngine;

public class ThirdCamObject : MonoBehaviour 
{
	private Transform			m_tmMainCam;
	private SecondCamObject 	m_2ndCamObject;
	private RenderTexture		m_RenderTexture;
	
	public SecondCamObject Temp_m_2ndCamObject { get { return m_2ndCamObject; } }
    // Use this for initialization
    void Start () 
    {
		GetComponent<Camera>().backgroundColor = Color.clear;
		// With clearing off and a transparent background, the camera draws over the target's
		// existing contents until SetClearFlag chooses another mode.
		SetClearFlag(CameraClearFlags.Nothing);
		GameObject objMainCamera = GameObject.FindWithTag("MainCamera");
		m_tmMainCam = objMainCamera.transform;
		GameObject objSecondCamera = GameObject.FindWithTag("SecondCamera");
		m_2ndCamObject = objSecondCamera.GetComponent<SecondCamObject>();
		InitRenderTexture();
    }
    public RenderTexture GetRenderTexture()
    {
        return m_RenderTexture;
    }
	public void SetClearFlag( CameraClearFlags flag )
	{
		GetComponent<Camera>().clearFlags = flag;
	}

    public void ActiveRenderTexture(bool bActive)
    {
        // Passing false renders to the screen instead; true rebinds the texture created in Start.
        if (bActive)
            GetComponent<Camera>().targetTexture = m_RenderTexture;
        else
            GetComponent<Camera>().targetTexture = null;
    }

    void InitRenderTexture()
    {
		m_RenderTexture = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
		m_RenderTexture.wrapMode = TextureWrapMode.Clamp;
		m_RenderTexture.useMipMap = false;
		m_RenderTexture.isPowerOfTwo = true;
		m_RenderTexture.filterMode = FilterMode.Bilinear;
		m_RenderTexture.Create();
		
        GetComponent<Camera>().targetTexture = m_RenderTexture;
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.None;
    }
    
	void LateUpdate () 
    {
		transform.eulerAngles = m_tmMainCam.eulerAngles;
		transform.position = m_tmMainCam.position;
		transform.GetComponent<Camera>().fieldOfView = m_tmMainCam.GetComponent<Camera>().fieldOfView;
	}
}
