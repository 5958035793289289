using System;
using UnityEngine;

/// <summary>
/// 스크립트 부착 방법
/// 1. 임의의 오브젝트를 하나 생성한다
/// 2. 이 스크립트를 해당 오브젝트 밑에 부착한다
/// 3. Inspector의 창에서 ScaleFactor를 지정한다
/// 4. 사용할 때는 오브젝트를 Instantiate하여 원하는 곳에 위치 시킨 후(추천은 Canvas 밑)
/// 		LoadCommonItemInfo(string strItemId, int iGrade, int iUpgradeCnt)로 아이템 정보창을 로드하고 SetActive(false)를 하여 비활성화한다.
/// 5. LoadCommonItemInfo 후 원하는 XML과 문구로 세팅한다.
/// </summary>
public class CommonItemInfoManager : MonoBehaviour 
{
	public	float	ScaleFactor = 1.0f;						// 아이템 정보창을 최종 판단하여 조절한다
	public	const	float	m_fDefWidth = 23.0f;			// 레이어 크기가 설정됐을 때의 가로 길이
	public	const	float	m_fDefHeight = 23.0f;			// 레이어 크기가 설정됐을 때의 세로 길이

	private	GameObject	m_objItemInfoCommonUI;
	private	ItemInfoCommonUI	m_script;

	/// <summary>
	/// CommonItemInfo 로드하기
	/// </summary>
	public ItemInfoCommonUI LoadCommonItemInfo(string strItemId, int iGrade, string strSign, int iUpgradeCnt, bool bInput)
	{
		// 이미 불러온 오브젝트가 있으면 제거한다
		if(m_objItemInfoCommonUI != null) Destroy(m_objItemInfoCommonUI);

		// Each call destroys the previous panel and instantiates a new one, so a returned
		// ItemInfoCommonUI from an earlier call must not be kept.
		UnityEngine.Object originAsset = Resources.Load("UI/Common/ItemInfoCommonUI");
		m_objItemInfoCommonUI = Instantiate(originAsset) as GameObject;

		Transform transPrefab = m_objItemInfoCommonUI.transform;
		transPrefab.parent = this.transform;
		// Z scale stays 1 so only the panel's width and height follow ScaleFactor.
		transPrefab.localScale = new Vector3(ScaleFactor, ScaleFactor, 1.0f);
		// The -0.1 z places the panel just in front of this object's own plane.
		transPrefab.localPosition = new Vector3(0.0f, 0.0f, -0.1f);

		m_script = m_objItemInfoCommonUI.GetComponent<ItemInfoCommonUI>();
		// For a pearl, iUpgradeCnt goes in the grade slot, strSign becomes empty and the upgrade
		// count is 0.
		if(GameData.IsPearl(strItemId))
			m_script.CreateItemInfo(strItemId, iUpgradeCnt, string.Empty, 0, bInput);
		else
			m_script.CreateItemInfo(strItemId, iGrade, strSign, iUpgradeCnt, bInput);
		// Resets the callback to an empty delegate so callers can invoke it without a null check.
		m_script.m_delLoadAfter = delegate() {};

		return m_script;
	}

	public ItemInfoCommonUI LoadCommonItemInfo()
	{
		// 이미 불러온 오브젝트가 있으면 제거한다
		if(m_objItemInfoCommonUI != null) Destroy(m_objItemInfoCommonUI);

		UnityEngine.Object originAsset = Resources.Load("UI/Common/ItemInfoCommonUI");
		m_objItemInfoCommonUI = Instantiate(originAsset) as GameObject;

		Transform transPrefab = m_objItemInfoCommonUI.transform;
		transPrefab.parent = this.transform;
		transPrefab.localScale = new Vector3(ScaleFactor, ScaleFactor, 1.0f);
		transPrefab.localPosition = new Vector3(0.0f, 0.0f, -0.1f);

		m_script = m_objItemInfoCommonUI.GetComponent<ItemInfoCommonUI>();
		// Same empty callback as the loading overload; the caller fills in the item data
		// afterwards.
		m_script.m_delLoadAfter = delegate() {};

		return m_script;
	}

	void Start() 
	{
		
	}
	
	void Update() 
	{
		
	}
}
