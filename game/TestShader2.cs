/*
 * Sets this camera to draw into its own 1024 square texture with no depth buffer, at aspect 1, so
 * other scripts can show tex0 once Awake has run.
 */
using UnityEngine;

public class TestShader2 : MonoBehaviour {
	public TestShader1 shader1;
	public RenderTexture tex0 = null;

	private void Awake()
	{
        tex0 = new RenderTexture(1024, 1024, 0, RenderTextureFormat.Default);
        tex0.wrapMode = TextureWrapMode.Clamp;
        tex0.useMipMap = false;
        tex0.isPowerOfTwo = true;
        tex0.filterMode = FilterMode.Bilinear;
        tex0.Create();

        GetComponent<Camera>().aspect = 1.0f;
        GetComponent<Camera>().targetTexture = tex0;
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.None;
    }

}
