using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Added to maps with city lights. At night the lights' textures (meshes whose names contain
/// "light") scroll slowly so the lights shimmer; by day they stand still.
/// </summary>
public class NightTexAniObject : MonoBehaviour
{
	private const float SCROLL_SPEED = 0.05f;

	private List<Material> m_listLightMaterial = new List<Material>();
	private float m_fOffset;

	private void Start()
	{
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
		{
			if (renderer.name.ToLower().Contains("light"))
				m_listLightMaterial.Add(renderer.material);
		}
	}

	private void Update()
	{
		DayNightCycle cycle = Singleton<InGameProc>.Instance.m_DayNightCycle;
		if (cycle == null || !cycle.IsNightTime())
			return;

		m_fOffset = Mathf.Repeat(m_fOffset + Time.deltaTime * SCROLL_SPEED, 1f);
		foreach (Material material in m_listLightMaterial)
			material.mainTextureOffset = new Vector2(m_fOffset, 0f);
	}
}
