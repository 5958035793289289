using UnityEngine;

/// <summary>
/// Base of the camera image effects (water ripple, motion blur): the effect's shader and the
/// material made from it. An effect whose shader the device cannot run switches itself off.
/// </summary>
public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;

	private Material m_Material;

	protected virtual void Start()
	{
		if (!IsSupported())
			enabled = false;
	}

	protected bool IsSupported()
	{
		return shader != null && shader.isSupported;
	}

	protected Material material
	{
		get
		{
			if (m_Material == null)
				m_Material = new Material(shader);
			return m_Material;
		}
	}

	protected virtual void OnDisable()
	{
		if (m_Material != null)
		{
			Destroy(m_Material);
			m_Material = null;
		}
	}
}
