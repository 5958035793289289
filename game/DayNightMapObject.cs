using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Added to the map at load time. The map's night-only meshes (names containing "_night") are
/// shown at night and hidden by day, following the scene's day/night cycle.
/// </summary>
public class DayNightMapObject : MonoBehaviour
{
	private List<Renderer> m_listNightRenderer = new List<Renderer>();
	private bool m_bNight;

	public void Init()
	{
		m_listNightRenderer.Clear();
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
		{
			if (renderer.name.ToLower().Contains("_night"))
				m_listNightRenderer.Add(renderer);
		}

		m_bNight = IsNight();
		ShowNight(m_bNight);
	}

	private void Update()
	{
		bool bNight = IsNight();
		if (bNight != m_bNight)
		{
			m_bNight = bNight;
			ShowNight(bNight);
		}
	}

	private bool IsNight()
	{
		DayNightCycle cycle = Singleton<InGameProc>.Instance.m_DayNightCycle;
		return cycle != null && cycle.IsNightTime();
	}

	private void ShowNight(bool bShow)
	{
		foreach (Renderer renderer in m_listNightRenderer)
			renderer.enabled = bShow;
	}
}
