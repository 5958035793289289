/*
 * Renders this camera into a 1024 square texture. After each render it runs the image through the
 * DOF_JALTADEX material twice, 1024 into 256 and then 256 into 256, leaving the result in tex2. A
 * looping animation, advanced in Update, rewrites the material's _AccumOrig.
 */
using UnityEngine;

public class TestShader1 : MonoBehaviour {
	public RenderTexture tex0 = null;
	public RenderTexture tex1 = null;
	public RenderTexture tex2 = null;
	public Material dof = null;

	public LoopAnimation ani = new LoopAnimation(3.0f);

	private void Awake()
	{
        tex0 = new RenderTexture(1024, 1024, 16, RenderTextureFormat.Default);
        tex0.wrapMode = TextureWrapMode.Clamp;
        tex0.useMipMap = false;
        tex0.isPowerOfTwo = true;
        tex0.filterMode = FilterMode.Bilinear;
        tex0.Create();

        tex1 = new RenderTexture(256, 256, 0, RenderTextureFormat.Default);
        tex1.wrapMode = TextureWrapMode.Clamp;
        tex1.useMipMap = false;
        tex1.isPowerOfTwo = true;
        tex1.filterMode = FilterMode.Bilinear;
        tex1.Create();

        tex2 = new RenderTexture(256, 256, 0, RenderTextureFormat.Default);
        tex2.wrapMode = TextureWrapMode.Clamp;
        tex2.useMipMap = false;
        tex2.isPowerOfTwo = true;
        tex2.filterMode = FilterMode.Bilinear;
        tex2.Create();

        // An aspect of 1 matches the square target texture, so the image is not stretched.
        GetComponent<Camera>().aspect = 1.0f;
        GetComponent<Camera>().targetTexture = tex0;
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.None;

		Shader s = Resources.Load("Shader/DOF_JALTADEX") as Shader;
		dof = new Material(s);

		// Replaces the field's initial animation; the callback sets _AccumOrig to v times 1.5, so
		// v of 0.5 gives 0.75.
		ani = new LoopAnimation(1.0f, (float v) =>
		{
			dof.SetFloat("_AccumOrig", v * 1.5f);
		});
	}
	
	private void Update()
	{
		ani.Update();
	}
	
    private void OnPostRender()
    {
        Graphics.Blit(tex0, tex1, dof, 0);
        Graphics.Blit(tex1, tex2, dof, 0);
    }

}
