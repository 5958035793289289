/*
 * Holds per-scene ambient and fog colors and bubble spawn points for the aquarium backgrounds, in
 * a static dictionary keyed by scene id. Init must run first; UpdateBubblePos then fills each
 * entry's bubble transforms from a loaded background, and GetBubbleUpPos reads them back.
 */
using UnityEngine;
using System.Collections.Generic;

public class AquaEffectData
{
	public Color m_ambient;
	public Color m_fogColor;
	

	/// <summary>
	/// Three slots each. The Vector3 slots hold fixed points with z = 5; the Transform slots hold
	/// live scene children.
	/// </summary>
	public Vector3[] m_arrBubbleUpPos;
	public Transform[] m_arrBubblePos;

	public AquaEffectData()
	{
		m_arrBubbleUpPos = new Vector3[3];
		m_arrBubblePos = new Transform[3];
	}

	public void SetFogColor(float r, float g, float b)
	{
		Color clr = new Color(r, g, b, 1f);
		
		m_fogColor = clr;

	}

	public void SetAmbient(float r, float g, float b)
	{
		Color clr = new Color(r, g, b, 1f);

		m_ambient = clr;
	}

	public void SetBubbleUpPos(int idx, float x, float y)
	{
		Vector3 vPos = new Vector3(x, y, 5f);
		m_arrBubbleUpPos[idx] = vPos;
	}

	/// <summary>
	/// Despite sharing the name with the float overload, this fills the Transform slots that
	/// GetBubbleUpPos actually reads.
	/// </summary>
	public void SetBubbleUpPos(int idx, Transform tm)
	{
		m_arrBubblePos[idx] = tm;
	}
}

public class AquaSceneDataManager
{
	public static Dictionary<string, AquaEffectData> DicAquaEffect;
	public static List<Color>[] ArrListFogColor = null;

	public static void Init()
	{
		// Fourteen entries matched by index to the fourteen keys below. Only the first seven get
		// colors set; the rest keep the default Color value.
		AquaEffectData[] arrAEData    = new AquaEffectData[] {	new AquaEffectData() , new AquaEffectData() , new AquaEffectData() , new AquaEffectData() , new AquaEffectData() , new AquaEffectData() , new AquaEffectData() ,  new AquaEffectData() , new AquaEffectData() , new AquaEffectData() , new AquaEffectData() , new AquaEffectData() , new AquaEffectData() , new AquaEffectData() };
		string[] arrkey = new string[] { "Aq_0001_01"   , "Aq_0002_01"	 , "Aq_0003_01"   , "Aq_0004_01"   , "Aq_0005_01"   , "Aq_0006_01"   , "Aq_0007_01"   ,  "Gq_0001_01"	, "Gq_0002_01"	 , "Gq_0003_01"   , "Gq_0004_01"   , "Gq_0005_01"   , "Gq_0006_01"	 , "Gq_0007_01"		};

		int idx = 0;
		arrAEData[idx].SetAmbient(100f / 255f, 100f / 255f, 120f / 255f);
		arrAEData[idx].SetFogColor(47f / 255f, 93f / 255f, 189f / 255f);
		idx++;
		arrAEData[idx].SetAmbient(100f / 255f, 100f / 255f, 120f / 255f);
		arrAEData[idx].SetFogColor(47f / 255f, 93f / 255f, 189f / 255f);
		idx++;
		arrAEData[idx].SetAmbient(100f / 255f, 120f / 255f, 100f / 255f);
		arrAEData[idx].SetFogColor(31f / 255f, 185f / 255f, 138f / 255f);
		idx++;
		arrAEData[idx].SetAmbient(100f / 255f, 120f / 255f, 100f / 255f);
		arrAEData[idx].SetFogColor(31f / 255f, 200f / 255f, 138f / 255f);
		idx++;
		arrAEData[idx].SetAmbient(80f / 255f, 80f / 255f, 110f / 255f);
		arrAEData[idx].SetFogColor(47f / 255f, 93f / 255f, 189f / 255f);
		idx++;
		arrAEData[idx].SetAmbient(80f / 255f, 80f / 255f, 120f / 255f);
		arrAEData[idx].SetFogColor(47f / 255f, 93f / 255f, 189f / 255f);
		idx++;
		arrAEData[idx].SetAmbient(100f / 255f, 120f / 255f, 100f / 255f);
		arrAEData[idx].SetFogColor(31f / 255f, 185f / 255f, 138f / 255f);
		idx++;

		
		string strKey = null;
		DicAquaEffect = new Dictionary<string, AquaEffectData>();
		for (int i = 0; i < arrAEData.Length; ++i)
		{
			strKey = arrkey[i];
			
			// A repeated key keeps its first entry and only logs.
			if (!DicAquaEffect.ContainsKey(strKey))
				DicAquaEffect.Add(strKey, arrAEData[i]);
			else
			{
				if (D.L)
					Debug.Log("Already set aqua env data");
			}
		}
	}

	
	public static void UpdateBubblePos(string strAquaName, Transform tmAquaBG)
	{
		
		string strBubblePos = "Tm_BubblePos";
		string strTemp = null;
		Transform tmChild = null;

		// Looks up children Tm_BubblePos1 to Tm_BubblePos3 and stores each in slot idx - 1, that
		// is slots 0 to 2. A missing child or unknown scene id is logged and that slot is left
		// unchanged.
		for (int idx = 1; idx < 4; ++idx)
		{
			strTemp = StringUtil.Format("{0}{1}", strBubblePos, idx);

			if (UnityUtil.GetChild(tmAquaBG, strTemp, out tmChild))
			{
				if (DicAquaEffect.ContainsKey(strAquaName))
				{
					DicAquaEffect[strAquaName].SetBubbleUpPos(idx - 1, tmChild);
				}
				else
				{
					if (D.L)
						Debug.LogWarning("DicAquaEffect not found! key=" + strAquaName);
				}
				
			}
			else
			{
				if (D.L)
					Debug.LogError(strTemp + " is not found.");
			}
		}
	}

	/// <summary>
	/// Returns the live localPosition of the stored bubble transform, not the fixed Vector3 slot.
	/// It returns Vector3.zero if the id is null, Init has not run, the key is missing, the index
	/// is 3 or more, or that slot was never filled. Example: index 1 yields Tm_BubblePos2's current
	/// local position.
	/// </summary>
	public static Vector3 GetBubbleUpPos(string strAquaID, int bubbleIdx)
	{
		if (strAquaID != null && DicAquaEffect != null && DicAquaEffect.Count > 0)
		{
			if (DicAquaEffect.ContainsKey(strAquaID))
			{
				Vector3[] arrPos = DicAquaEffect[strAquaID].m_arrBubbleUpPos;
				if (arrPos != null && bubbleIdx < arrPos.Length && DicAquaEffect[strAquaID].m_arrBubblePos[bubbleIdx] != null)
					return DicAquaEffect[strAquaID].m_arrBubblePos[bubbleIdx].localPosition;
			}
		}

		return Vector3.zero;
	}
}
