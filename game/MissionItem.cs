using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One of the three mission fish slots of the mission pop-up (prefab UI/MissionPanel/MissionItem).
/// It shows the silhouette of the slot's mission fish (the caught one in its own colours). The
/// roulette (PlayRandomAnimation) runs through the silhouettes of the mission's random fish and
/// stops on the mission fish, slot 0 first and slot 2 last, then calls the delegate set by
/// SetDelegateAniAfter with the slot index.
/// </summary>
public class MissionItem : MonoBehaviour
{
	public delegate void DelegateAni(int idx);

	const string SHADER_SILHOUETTE = "Custom/FishSilhouette";
	const string SHADER_NORMAL = "Custom/Transparent";
	/// <summary>
	/// Roulette time of slot 0; each later slot runs ROULETTE_STEP_TIME longer.
	/// </summary>
	const float ROULETTE_TIME = 1.5f;
	const float ROULETTE_STEP_TIME = 0.5f;
	/// <summary>
	/// Seconds each random fish stays shown.
	/// </summary>
	const float ROULETTE_FRAME_TIME = 0.1f;

	/// <summary>
	/// Glow of a special mission; its alpha follows the pop-up's special mission animation.
	/// </summary>
	public SpriteRoot m_imgSpecialEffect;

	int m_iIdx = 0;
	List<string> m_listRandomFish = null;
	DelegateAni m_delAniAfter = null;

	GameObject m_objFish = null;
	List<GameObject> m_listAnimFish = new List<GameObject>();

	/// <summary>
	/// Without the introduction (bFirst false) the slot shows its mission fish at once and calls
	/// delShow; with it, the fish waits for the roulette that follows the introduction.
	/// </summary>
	public void Init(int idx, List<string> listRandomFish, bool bFirst, DelegateAni delShow)
	{
		m_iIdx = idx;
		m_listRandomFish = listRandomFish;

		if (bFirst == false)
		{
			SetMissionFishData();
			if (delShow != null)
				delShow(m_iIdx);
		}
	}

	public void SetDelegateAniAfter(DelegateAni delAniAfter)
	{
		m_delAniAfter = delAniAfter;
	}

	/// <summary>
	/// Shows the silhouette of the slot's mission fish (MissionInfo).
	/// </summary>
	public void SetMissionFishData()
	{
		string strFishID = MissionInfo.GetFishID(m_iIdx);
		if (m_objFish != null)
		{
			Destroy(m_objFish);
			m_objFish = null;
		}
		if (string.IsNullOrEmpty(strFishID))
			return;

		bool bGot = MissionInfo.GetGotFishState(m_iIdx);
		FishLoader.LoadSilhouette(this, m_iIdx, strFishID, delegate(SilhouetteLoadResult result)
		{
			if (this == null || result.go == null)
				return;
			if (m_objFish != null)
				Destroy(m_objFish);
			m_objFish = AttachFish(result.go, bGot ? SHADER_NORMAL : SHADER_SILHOUETTE);
		}, true);
	}

	/// <summary>
	/// Loads the silhouettes of the random fish the roulette runs through.
	/// </summary>
	public void LoadAnimationFish()
	{
		ClearAnimationFish();
		if (m_listRandomFish == null)
			return;

		for (int i = 0; i < m_listRandomFish.Count; ++i)
		{
			if (string.IsNullOrEmpty(m_listRandomFish[i]) || m_listRandomFish[i] == "0")
				continue;
			FishLoader.LoadSilhouette(this, i, m_listRandomFish[i], delegate(SilhouetteLoadResult result)
			{
				if (this == null || result.go == null)
					return;
				GameObject go = AttachFish(result.go, SHADER_SILHOUETTE);
				go.SetActive(false);
				m_listAnimFish.Add(go);
			}, true);
		}
	}

	public void PlayRandomAnimation(int idx)
	{
		StopCoroutine("RouletteAfter");
		StartCoroutine("RouletteAfter", ROULETTE_TIME + ROULETTE_STEP_TIME * idx);
	}

	IEnumerator RouletteAfter(float fTime)
	{
		if (m_objFish != null)
			m_objFish.SetActive(false);

		float fElapsed = 0f;
		int iShow = 0;
		while (fElapsed < fTime)
		{
			for (int i = 0; i < m_listAnimFish.Count; ++i)
				m_listAnimFish[i].SetActive(i == iShow);
			if (m_listAnimFish.Count > 0)
				iShow = (iShow + 1) % m_listAnimFish.Count;

			yield return new WaitForSeconds(ROULETTE_FRAME_TIME);
			fElapsed += ROULETTE_FRAME_TIME;
		}

		ClearAnimationFish();
		SetMissionFishData();

		if (m_delAniAfter != null)
			m_delAniAfter(m_iIdx);
	}

	public void UpdateSpecialMissionEffect(float v)
	{
		if (m_imgSpecialEffect == null)
			return;
		Color color = m_imgSpecialEffect.Color;
		color.a = v;
		m_imgSpecialEffect.Color = color;
	}

	GameObject AttachFish(GameObject prefab, string strShader)
	{
		GameObject go = Instantiate(prefab);
		MeshRenderer renderer = go.GetComponentInChildren<MeshRenderer>();
		if (renderer != null)
			renderer.material.shader = Shader.Find(strShader);
		UnityUtil.SetLayerRecursively(go.transform, gameObject.layer);
		Transform tm = go.transform;
		tm.parent = transform;
		tm.localPosition = new Vector3(0f, 0f, -0.1f);
		tm.localScale = Vector3.one;
		return go;
	}

	void ClearAnimationFish()
	{
		foreach (GameObject go in m_listAnimFish)
		{
			if (go != null)
				Destroy(go);
		}
		m_listAnimFish.Clear();
	}
}
