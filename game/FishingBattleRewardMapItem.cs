/*
 * Builds the reward map by instantiating one FishingBattleRewardSet per entry of BattleInfo's
 * current m_listReward under this object. The sets are stacked upward 45 units apart, so index 3
 * sits at y = 135.
 */
using System;
using UnityEngine;

public class FishingBattleRewardMapItem : MonoBehaviour {
	public PackedSprite m_imgStep;
	public Transform m_tmImgWait;

	GameObject[] m_arrRewardSet;

	BattleData m_data;

	void Start() {
	}

	void Update() {
	}

	public void Init() {
		m_data = BattleInfo.Instance.GetData();

		UnityEngine.Object objPrefab = Resources.Load("UI/FishingBattlePanel/FishingBattleRewardSet");
		// If the prefab is missing, the map stays empty and m_arrRewardSet stays null.
		if(objPrefab == null) {
			if(D.L) Debug.LogError("Load fail. FishingBattleRewardSet");
			return;
		}

		int iItemCount = m_data.m_listReward.Count;

		m_arrRewardSet = new GameObject[iItemCount];

		Vector3 vPos = Vector3.zero;
		for(int i=0; i<iItemCount; i++) {
			m_arrRewardSet[i] = Instantiate(objPrefab) as GameObject;
			// The index becomes the object name, which FishingBattleRewardSet.OnItemInfo parses
			// back to find its reward.
			m_arrRewardSet[i].name = i.ToString();
			FishingBattleRewardSet set = m_arrRewardSet[i].GetComponent<FishingBattleRewardSet>();
			Transform tm = m_arrRewardSet[i].transform;

			tm.parent = transform;

			set.Init(i);

			if(m_arrRewardSet[i] == null) {
				if(D.L) Debug.LogError("m_arrRewardSet[i] null");
			}

			vPos = tm.localPosition;
			vPos.x = 0f;
			vPos.y = (i * 45f);					// 리스트 아이템 크기
			vPos.z = -0.3f;
			tm.localPosition = vPos;
		}

		m_imgStep.Color = Color.white;
	}
}
