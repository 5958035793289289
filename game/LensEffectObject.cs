using UnityEngine;

/// <summary>
/// Lens flare over the landing of a big fish (tag LensEffectObject). StartLensEffect fades the
/// flare in, it shines until EndLensEffect fades it out again.
/// </summary>
public class LensEffectObject : MonoBehaviour
{
	private const float FADE_SPEED = 2.0f;

	private LENS_EFF_STATE m_eLensEffState = LENS_EFF_STATE.Invalid;
	private UpdateLensEffFunc[] m_delUpdateLensEffFunc;
	private Renderer m_Renderer;
	private float m_fAlpha;

	private void Start()
	{
		m_Renderer = GetComponentInChildren<Renderer>();
		// Indexed by LENS_EFF_STATE; Invalid (-1) runs nothing.
		m_delUpdateLensEffFunc = new UpdateLensEffFunc[]
		{
			UpdateIdle,
			UpdateStartLensEffect,
			UpdateLensEffect,
			UpdateEndLensEffect,
		};
		SetAlpha(0f);
		SetLensEffState(LENS_EFF_STATE.Idle);
	}

	private void Update()
	{
		if ((int)m_eLensEffState < 0)
			return;
		m_delUpdateLensEffFunc[(int)m_eLensEffState]();
	}

	public void SetLensEffState(LENS_EFF_STATE eState)
	{
		m_eLensEffState = eState;
	}

	private void UpdateIdle()
	{
	}

	private void UpdateStartLensEffect()
	{
		SetAlpha(m_fAlpha + Time.deltaTime * FADE_SPEED);
		if (m_fAlpha >= 1f)
			SetLensEffState(LENS_EFF_STATE.LensEffect);
	}

	private void UpdateLensEffect()
	{
	}

	private void UpdateEndLensEffect()
	{
		SetAlpha(m_fAlpha - Time.deltaTime * FADE_SPEED);
		if (m_fAlpha <= 0f)
			SetLensEffState(LENS_EFF_STATE.Idle);
	}

	private void SetAlpha(float fAlpha)
	{
		m_fAlpha = Mathf.Clamp01(fAlpha);
		if (m_Renderer == null)
			return;

		m_Renderer.enabled = m_fAlpha > 0f;
		Color color = m_Renderer.material.color;
		color.a = m_fAlpha;
		m_Renderer.material.color = color;
	}
}
