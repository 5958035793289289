using UnityEngine;
using System;

/// <summary>
/// 스크립트 부착 방법
/// 1. 임의의 오브젝트를 하나 생성한다
/// 2. 이 스크립트를 해당 오브젝트 밑에 부착한다
/// 3. Inspector의 창에서 ScaleFactor를 지정한다
/// 4. 사용할 때는 오브젝트를 Instantiate하여 원하는 곳에 위치 시킨 후(추천은 Canvas 밑)
/// 		LoadDivisionIcon(iTier)로 티어 아이콘을 로드하고 SetActive(false)를 하여 비활성화한다.
/// </summary>
public class DivisionIconManager : MonoBehaviour 
{
	public	float	ScaleFactor = 1.0f;						// 티어 아이콘을 최종 판단하여 조절한다
	/// <summary>
	/// Size at scale 1; the spawned icon is scaled by ScaleFactor on x and y only.
	/// </summary>
	public	const	float	m_fDefWidth = 17.2f;			// 레이어 크기가 설정됐을 때의 가로 길이
	public	const	float	m_fDefHeight = 17.2f;			// 레이어 크기가 설정됐을 때의 세로 길이
	
	private	GameObject	m_objDivisionIcon;					// 원본
	private	DivisionIcon	m_divisionIcon;					// 원본의 스크립트

	/// <summary>
	/// DivisionIcon 로드하기
	/// </summary>
	public DivisionIcon LoadDivisionIcon(int tier)
	{
		// 이미 불러온 오브젝트가 있으면 제거한다
		if(m_objDivisionIcon != null) Destroy(m_objDivisionIcon);
		
		UnityEngine.Object originAsset = Resources.Load("UI/Common/DivisionIcon");
		m_objDivisionIcon = Instantiate(originAsset) as GameObject;
		
		Transform transPrefab = m_objDivisionIcon.transform;
		transPrefab.parent = this.transform;
		transPrefab.localScale = new Vector3(ScaleFactor, ScaleFactor, 1.0f);
		transPrefab.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
		
		m_divisionIcon = m_objDivisionIcon.GetComponent<DivisionIcon>();
		// Setting Tier runs Refresh, which may deactivate the icon for an out-of-range tier.
		m_divisionIcon.Tier = tier;
		
		return m_divisionIcon;
	}

	/// <summary>
	/// DivisionIcon 로드하기 - Tier1으로 설정하는 버전
	/// </summary>
	public DivisionIcon LoadDivisionIcon()
	{
		return LoadDivisionIcon(1);
	}
}
