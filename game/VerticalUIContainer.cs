using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 자식 VerticalUIObject들을 가짐.
/// </summary>
public class VerticalUIContainer : MonoBehaviour, VerticalUIBase {

	public SpriteText		m_textTitle;			// (선택) 이 컨테이너를 설명하는 제목
	public SpriteRoot		m_imgBG;				// (선택) 이 컨테이너 배경
	public float			m_fTitleMargin = 1.0f;	// (선택) 제목과 배경 사이 간격.
	public float			m_fHeightMin;			// (선택) 최소 높이.
	public float			m_fHeightMargin = 4.0f;	// (선택) 높이 여유분.
	
	private float			m_fTotalHeight;			// 쌓인 뷰들이 가지는 총 높이
	
	public List<VerticalUIObject>	m_listVObject = new List<VerticalUIObject>();		// 자식 vertical ui 리스트

	void Awake() {
		for(int i=0; i<m_listVObject.Count; i++) {
			if(m_listVObject[i] == null) {
				continue;
			}

			// Null entries keep their slot, so an index always equals the list position.
			m_listVObject[i].SetIndex(i);
		}
	}

	/// <summary>
	/// 특정 인덱스에 있는 VerticalUIObject를 구해온다
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="idx">Index.</param>
	public VerticalUIObject GetObject(int idx) {
		if(m_listVObject == null) {
			return null;
		}
		if(idx >= m_listVObject.Count) {
			return null;
		}
		return m_listVObject[idx];
	}

	/// <summary>
	/// 텍스트가 있는 VerticalUIObject들에 순서대로 값 넘겨주기
	/// </summary>
	public void SetText(params string[] arr) {
		int cnt = 0;
		for(int i=0; i<m_listVObject.Count; i++) {
			if(m_listVObject[i] == null) {
				continue;
			}

			if(m_listVObject[i].m_text != null) {
				// Strings are consumed only by entries that have a text; surplus strings are
				// ignored and missing ones only logged.
				if(cnt < arr.Length) {
					m_listVObject[i].SetText(arr[cnt++],
					                         null);
				} else {
					if(D.L) Debug.LogError("SetText fail. length error!. SpriteText name = " + m_listVObject[i].m_text);
				}
			}
		}
	}

	/// <summary>
	/// 제목을 담은 텍스트의 텍스트를 설정.
	/// </summary>
	/// <param name="strTitle">String title.</param>
	public void SetTitle(string strTitle) {
		if(m_textTitle == null) {
			return;
		}
		
		m_textTitle.LocalizedText = strTitle;
	}

	/// <summary>
	/// 이 컨테이너에 속한 VerticalUIObject들의 위치계산.
	/// </summary>
	public void UpdatePosition() {
		if(m_listVObject == null) {
			return;
		}

		// 토탈 높이 무조건 초기화
		m_fTotalHeight = 0.0f;

		// 타이틀 있으면 타이틀 높이만큼 계산.
		float fTitleHeight = ((m_textTitle != null) ? (m_textTitle.TotalHeight) : (0.0f));

		// BG 높이 계산용
		float fBgHeight = 0.0f;

		// 아이템간의 위치 계산
		VerticalUIObject prevObject = null;
		for(int i=0; i<m_listVObject.Count; i++) {
			if(m_listVObject[i] == null) {
				continue;
			}

			// 현재 부모 트랜스폼
			Transform parentTransform = m_listVObject[i].transform.parent;

			if(prevObject != null) {
				// 계산 동안 이전 오브젝트의 자식으로 붙인다.
				m_listVObject[i].transform.parent = prevObject.transform;
			}

			// 계산때문에 인덱스 넣어주고
			m_listVObject[i].SetIndex(i);

			// 계산.
			m_listVObject[i].UpdatePosition();

			// 높이 갈무리
			fBgHeight += m_listVObject[i].GetHeight();

			// The original parent is restored after positioning, so the stack ends as siblings at
			// the positions found.
			m_listVObject[i].transform.parent = parentTransform;
			prevObject = m_listVObject[i];
		}

		// 타이틀 및 BG 위치 계산
		if(m_imgBG != null) {
			// BG위치 세팅.
			TransformUtil.LocalPositionY(m_imgBG.transform, -(fTitleHeight + m_fTitleMargin));

			// 최종 BG높이 계산
			fBgHeight += m_fHeightMargin;

			// 최소 높이보다는 커야 함.
			fBgHeight = Mathf.Max(m_fHeightMin, fBgHeight);

			// BG 배경 높이 셋팅.
			m_imgBG.SetSize(m_imgBG.width, fBgHeight);
		}

		// 전체 높이 계산
		m_fTotalHeight = fTitleHeight + m_fTitleMargin + fBgHeight;
	}

	/// <summary>
	/// 높이 구하기
	/// UpdatePosition() 이후에 유효함.
	/// </summary>
	public float GetHeight() {
		return m_fTotalHeight;
	}

	/// <summary>
	/// 로컬 위치 반환.
	/// </summary>
	public Vector3 GetLocalPosition() {
		return transform.localPosition;
	}
}
