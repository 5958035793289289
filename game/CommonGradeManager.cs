using UnityEngine;
using System;

/// <summary>
/// 스크립트 부착 방법
/// 1. 임의의 오브젝트를 하나 생성한다
/// 2. 이 스크립트를 해당 오브젝트 밑에 부착한다
/// 3. Inspector의 창에서 ScaleFactor를 지정한다
/// 4. 사용할 때는 오브젝트를 Instantiate하여 원하는 곳에 위치 시킨 후(추천은 Canvas 밑)
/// 		SetGrade(strItemId, iGrade)로 장착물 등급창을 로드하고 SetActive(false)를 하여 비활성화한다.
/// </summary>
public class CommonGradeManager : MonoBehaviour 
{
	/// <summary>
	/// Created lazily by Load from the CommonGradeCreator prefab and parented under this object;
	/// stays null until a SetGrade call.
	/// </summary>
	private CommonGradeCreator m_script;				// 별 표시
	public	float	ScaleFactor = 1.0f;					// 등급창을 최종 판단하여 조절한다

	/// <summary>
	/// Sizes are at scale 1 and get multiplied by lossyScale.x and ScaleFactor in GetAreaForEquip,
	/// so only the x scale counts for both axes.
	/// </summary>
	private const float m_fDefWidthForEquip = 16.4f;		// 장착물 아이콘의 레이어 크기가 설정됐을 때의 가로 길이
	private const float m_fDefHeightForEquip = 3.652344f;	// 장착물 아이콘의 레이어 크기가 설정됐을 때의 세로 길이

	private const float m_fDefWidthForPearl = 13.94f;		// 진주 아이콘의 레이어 크기가 설정됐을 때의 가로 길이
	private const float m_fDefHeightForPearl = 3.7f;		// 진주 아이콘의 레이어 크기가 설정됐을 때의 세로 길이

	// Use this for initialization
	void Start() 
	{
	
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	// 로드한다
	void Load()
	{
		// The prefab is loaded once; later SetGrade calls reuse the same child instead of adding
		// another.
		if (m_script == null) 
		{
			float fScaleX = transform.lossyScale.x;

			UnityEngine.Object originAsset = Resources.Load("UI/Common/CommonGradeCreator");
			GameObject obj = Instantiate(originAsset) as GameObject;
			Transform transPrefab = obj.transform;
			transPrefab.parent = this.transform;
			transPrefab.localScale = Vector3.one;
			transPrefab.localPosition = Vector3.zero;

			m_script = obj.GetComponent<CommonGradeCreator>();
		}
	}

	/// <summary>
	/// ScaleFactor를 적용했을 때의 장착물 아이콘 영역값을 얻는다
	/// </summary>
	public Vector2 GetAreaForEquip()
	{
		// Example: lossyScale.x 2 and ScaleFactor 0.5 give 16.4 by about 3.65.
		float fScaleX = transform.lossyScale.x * ScaleFactor;

		float fWidth = m_fDefWidthForEquip * fScaleX;
		float fHeight = m_fDefHeightForEquip * fScaleX;

		return new Vector2(fWidth, fHeight);
	}

	/// <summary>
	/// ScaleFactor를 적용했을 때의 진주 아이콘 영역값을 얻는다
	/// </summary>
	public Vector2 GetAreaForPearl()
	{
		float fScaleX = transform.lossyScale.x * ScaleFactor;

		float fWidth = m_fDefWidthForPearl * fScaleX;
		float fHeight = m_fDefHeightForPearl * fScaleX;

		return new Vector2(fWidth, fHeight);
	}

	/// <summary>
	/// OBJECT를 제거한다
	/// </summary>
	public void DestroyObjs()
	{
		if(m_script != null)
			m_script.DestroyObjs();
	}
	
	/// <summary>
	/// 기본정보 중 등급만 별로 바꾼다 - 아이템
	/// </summary>
	public void SetGrade(string strItemId, int iGrade)
	{
		Load();
		// Init runs on every SetGrade, so a ScaleFactor changed in between is picked up on the
		// next call.
		m_script.Init(ScaleFactor);
		m_script.SetGrade(strItemId, iGrade);
	}

	/// <summary>
	/// 기본정보 중 등급만 별로 바꾼다 - 앵커
	/// </summary>
	public void SetGrade(CommonGradeAnchor eAnchor, int iGrade, bool isBlackStar = false)
	{
		Load();
		m_script.Init(ScaleFactor);
		m_script.SetGrade(eAnchor, iGrade, isBlackStar);
	}

	/// <summary>
	/// 별 표시 On / Off
	/// </summary>
	/// <param name="bOn"> ture : 표시 / false : 미표시 </param>
	public void SetStarOn(bool bOn)
	{
		// Needs a prior SetGrade; m_script is null before Load and this call would throw.
		m_script.SetStarOn(bOn);
	}

	/// <summary>
	/// 활성 / 비활성화
	/// </summary>
	/// <param name="bActive"> true : 표시 / false : 미표시 </param>
	public void SetActive(bool bActive)
	{
		// Unlike the star and stamp calls, this is a no-op before the first SetGrade.
		if(m_script == null) return;
		
		m_script.gameObject.SetActive(bActive);
	}

	/// <summary>
	/// 마지막 스탬프 연출 전 준비를 한다
	/// </summary>
	public void PrepareForLastStamp()
	{
		// Same precondition as SetStarOn: SetGrade must have run first.
		m_script.PrepareForLastStamp();
	}

	/// <summary>
	/// 마지막 스탬프 연출을 재생한다
	/// </summary>
	public void PlayLastStamp(Action delDone)
	{
		m_script.PlayLastStamp(delDone);
	}
}
