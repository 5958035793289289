using UnityEngine;

/// <summary>
/// Ortho camera of the credits scene. While post effects are on it composites the main and the
/// second camera's textures, and it carries the credits' water ripple.
/// </summary>
public class CreditOrthoCamObject : MonoBehaviour
{
	private CreditMainCamObject m_MainCamObject;
	private Credit2ndCamObject m_2ndCamObject;
	private CreditWaterRipple m_WaterRipple;

	private void Start()
	{
		GetComponent<Camera>().backgroundColor = Color.clear;
		SetClearFlag(CameraClearFlags.Nothing);

		m_MainCamObject = GameObject.FindWithTag("MainCamera").GetComponent<CreditMainCamObject>();
		m_2ndCamObject = GameObject.FindWithTag("SecondCamera").GetComponent<Credit2ndCamObject>();

		m_WaterRipple = gameObject.AddComponent<CreditWaterRipple>();
		m_WaterRipple.shader = Resources.Load("Shader/WaterRipple") as Shader;
		m_WaterRipple.Init();
		m_WaterRipple.SetEnableWaterRipple(false);

		// Off until a post effect asks for it.
		enabled = false;
	}

	public void SetClearFlag(CameraClearFlags flag)
	{
		GetComponent<Camera>().clearFlags = flag;
	}

	public void EnableOrthoCamera(bool bEnable)
	{
		enabled = bEnable;
	}

	/// <summary>
	/// Returns false when the ripple is missing or already in the asked state.
	/// </summary>
	public bool EnableWaterRipple(bool bEnable, string strBumpTexName)
	{
		if (m_WaterRipple == null || m_WaterRipple.enabled == bEnable)
			return false;

		if (bEnable)
		{
			m_WaterRipple.Reset();
			if (m_WaterRipple.BumpTexture == null || m_WaterRipple.BumpTexture.name != strBumpTexName)
				m_WaterRipple.BumpTexture = Resources.Load("Texture/" + strBumpTexName) as Texture2D;
		}

		m_WaterRipple.SetEnableWaterRipple(bEnable);
		return true;
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (!PostEffectType.bEnable)
			return;

		Material dof = m_MainCamObject.GetDofMaterial();
		dof.SetTexture("_2ndLayerTex", m_2ndCamObject.GetRenderTexture());
		Graphics.Blit(m_MainCamObject.GetRenderTexture(), destination, dof, 1);
	}
}
