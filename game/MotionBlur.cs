using UnityEngine;

/// <summary>
/// Motion blur of the ortho camera while the cast or the lift flies: each frame is blended over
/// the accumulated earlier frames, which fade by blurAmount per frame. Two accumulation textures
/// take turns, so a pass never reads the texture it writes.
/// </summary>
public class MotionBlur : ImageEffectBase
{
	public float blurAmount = 0.8f;

	private RenderTexture m_AccumPrev;
	private RenderTexture m_AccumNext;

	protected override void OnDisable()
	{
		base.OnDisable();
		ReleaseTextures();
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (m_AccumPrev == null || m_AccumPrev.width != source.width || m_AccumPrev.height != source.height)
		{
			ReleaseTextures();
			m_AccumPrev = new RenderTexture(source.width, source.height, 0, RenderTextureFormat.ARGB32);
			m_AccumNext = new RenderTexture(source.width, source.height, 0, RenderTextureFormat.ARGB32);
		}

		material.SetTexture("_AccumTex", m_AccumPrev);
		material.SetFloat("_AccumOrig", 1.0f - Mathf.Clamp(blurAmount, 0.0f, 0.92f));
		Graphics.Blit(source, m_AccumNext, material);
		Graphics.Blit(source, destination, material);

		RenderTexture rtSwap = m_AccumPrev;
		m_AccumPrev = m_AccumNext;
		m_AccumNext = rtSwap;
	}

	private void ReleaseTextures()
	{
		if (m_AccumPrev != null) Destroy(m_AccumPrev);
		if (m_AccumNext != null) Destroy(m_AccumNext);
		m_AccumPrev = m_AccumNext = null;
	}
}
