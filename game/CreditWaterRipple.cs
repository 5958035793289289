/*
 * Full-screen ripple effect that fades itself out: Reset sets the starting values, Update advances
 * the ripple phase and lowers the intensity each frame, and OnRenderImage passes both, with the
 * bump texture, to the material and blits the screen through it. When the intensity runs out, the
 * component disables itself and notifies the CreditProc that Init finds on the main camera, so
 * Init must run before that happens.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/WaterRipple")]
public class CreditWaterRipple : ImageEffectBase
{
	public Texture2D BumpTexture;
	
	private float m_fRippleSpeed;
	private float m_fRippleIntensity;
	private CreditProc m_CreditProc;
	
	//--------------------------------------------------------------------------------
	protected override void Start ()
	{
		Reset();
		base.Start();
	}
	
	//--------------------------------------------------------------------------------
	public void Init()
	{
		GameObject objMainCamera = GameObject.FindWithTag ("MainCamera");
		m_CreditProc = objMainCamera.GetComponent<CreditProc>();
	}
	
	//--------------------------------------------------------------------------------
	public void Reset()
	{
		m_fRippleSpeed = 0.0f;
		// At 0.05 per second, this start value lasts 9 seconds (0.45 / 0.05) before Update turns
		// the effect off.
		m_fRippleIntensity = 0.45f;
	
		if (BumpTexture)
			BumpTexture.wrapMode = TextureWrapMode.Repeat;
	}

	//--------------------------------------------------------------------------------
	public void SetEnableWaterRipple(bool bEnable)
	{
		if (IsSupported() && bEnable)
		{
			enabled = true;
		}
		else
		{
			enabled = false;
		}
	}

	//--------------------------------------------------------------------------------
	void Update()
	{
		m_fRippleSpeed += Time.deltaTime * 0.007f;
		m_fRippleIntensity -=  Time.deltaTime * 0.05f;
		if (m_fRippleIntensity < 0.0f)
		{
			this.enabled = false;
			m_fRippleIntensity = 0.0f;
			m_CreditProc.ActiveWaterRipple(false, string.Empty);
		}
	}
	
	//--------------------------------------------------------------------------------
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		material.SetTexture ("_BumpMap", BumpTexture);
		material.SetFloat("_RippleSpeed", m_fRippleSpeed);
		material.SetFloat("_RippleIntensity", m_fRippleIntensity);
		Graphics.Blit (source, destination, material);
	}
}
