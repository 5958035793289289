/*
 * Renders the main camera's view a second time into its own screen-sized ARGB32 texture. Start
 * finds the camera tagged MainCamera and builds the texture. LateUpdate then copies that camera's
 * pose and field of view each frame, and other code reads the texture or switches output back to
 * the screen.
 */
using UnityEngine;

public class SubCamObject : MonoBehaviour 
{
	private Transform			m_tmMainCam;
	private RenderTexture		m_RenderTexture;
	
	
	// Use this for initialization
	void Start () 
    {
		GetComponent<Camera>().backgroundColor = Color.clear;
		SetClearFlag(CameraClearFlags.Nothing);
		GameObject objMainCamera = GameObject.FindWithTag("MainCamera");
		m_tmMainCam = objMainCamera.transform;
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
        // A null target sends this camera's output to the screen; true restores the texture made
        // in Start.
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
		m_RenderTexture.isPowerOfTwo = false;
		m_RenderTexture.filterMode = FilterMode.Bilinear;
		m_RenderTexture.Create();
		
		GetComponent<Camera>().targetTexture = m_RenderTexture;
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.None;
	}
    
	void LateUpdate () 
    {
		// LateUpdate runs after every Update, so this picks up the main camera's pose for the
		// current frame.
		transform.eulerAngles = m_tmMainCam.eulerAngles;
		transform.position = m_tmMainCam.position;
		transform.GetComponent<Camera>().fieldOfView = m_tmMainCam.GetComponent<Camera>().fieldOfView;
	}
}
