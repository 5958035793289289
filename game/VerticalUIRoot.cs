using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 자식으로 VerticalUIContainer들을 가지고 있으며,
/// 등록된 순서대로 아래로 이어 붙인다.
/// </summary>
public class VerticalUIRoot : MonoBehaviour {
	protected float m_fTotalHeight;

	protected class ContainerKeywordInfo {
		private string m_strTitle;
		private string[] m_arrKeyword;

		public void SetTitle(string strTitle) {
			m_strTitle = strTitle;
		}

		public void SetKeyword(params string[] arr) {
			m_arrKeyword = arr;
		}

		public string GetTitle() {
			return m_strTitle;
		}

		public string[] GetKeyword() {
			return m_arrKeyword;
		}
	}
	
	public float				m_fContainerOffset = 4.0f;		// 컨테이너들 사이 오프셋
	public List<VerticalUIContainer> m_listContainer = new List<VerticalUIContainer>();					// 쌓을 컨테이너
	private List<ContainerKeywordInfo> m_listKeywordInfo = new List<ContainerKeywordInfo>();		// 타이틀, 키워드 담은 리스트
	
	/// <summary>
	/// 이 오브젝트에 대한 최종적인 총 높이 반환.
	/// </summary>
	/// <returns>The total height.</returns>
	public float GetTotalHeight() {
		return m_fTotalHeight;
	}
	
	public void SetActive(bool bActive) {
		gameObject.SetActive(bActive);
	}
	
	/// <summary>
	/// 키워드 지우기
	/// </summary>
	protected void ClearKeywordInfo() {
		m_listKeywordInfo.Clear();
	}
	
	/// <summary>
	/// 첫 번재 인자는 타이틀, 그 뒤는 키워드 지정.
	/// </summary>
	/// <param name="arr">Arr.</param>
	protected void SetKeywordInfo(string strTitle, params string[] arr) {
		ContainerKeywordInfo info = new ContainerKeywordInfo();
		
		// 타이틀
		info.SetTitle(strTitle);
		
		// 키워드들 넣어줌
		info.SetKeyword(arr);
		
		m_listKeywordInfo.Add(info);
	}
	
	/// <summary>
	/// 이 키워드 정보를 넘겨준다.
	/// </summary>
	/// <returns>The keyword info.</returns>
	/// <param name="i">The index.</param>
	protected ContainerKeywordInfo GetKeywordInfo(int i) {
		// Negative indexes are not checked and would throw.
		if(i < m_listKeywordInfo.Count) {
			return m_listKeywordInfo[i];
		}
		
		return null;
	}
	
	/// <summary>
	/// 컨테이너 문자열 셋팅
	/// </summary>
	protected void SetContainer(int i, string strTitle, params string[] arr) {
		if(i >= m_listContainer.Count) {
			if(D.L) Debug.LogError("SetContainer Index error. m_listContainer.Count = " + m_listContainer.Count + ", i = " + i);
			return;
		}
		
		m_listContainer[i].SetTitle(strTitle);
		// Text goes to the container's text items in list order, skipping those without text.
		m_listContainer[i].SetText(arr);
	}
	
	/// <summary>
	/// 계산해서 높이를 반영시킴.
	/// 이거 매번 해줘야 함.
	/// </summary>
	public void UpdateContainerPosition() {
		// 입력순으로 컨테이너 높이를 계산한다. 기본적으로 pivot은 정중앙임.
		float fTotalHeight = 0.0f;

		// 중간 위치계산
		float fPrevPositionY = 0.0f;
		
		for(int i=0; i<m_listContainer.Count; i++) {
			// 첫 컨테이너 이후로는 이전 컨테이너 아래에 붙인다.
			if(i > 0) {
				// 이전 위치를 가져와서 높이를 구함.
				fPrevPositionY = m_listContainer[i - 1].GetLocalPosition().y;

				// 이전 컨테이너 높이만큼 내려가야 함.
				float fPrevContainerHeight = m_listContainer[i - 1].GetHeight();

				// With previous y 0, height 30 and offset 4, the next container goes to y = -34.
				TransformUtil.LocalPositionY(m_listContainer[i].transform, fPrevPositionY - (fPrevContainerHeight + m_fContainerOffset));

				// 컨테이너끼리 간격주기
				fTotalHeight += m_fContainerOffset;
			}

			// 현재 컨테이너의 멤버들도 높이 업데이트
			m_listContainer[i].UpdatePosition();

			// 컨테이너 전체 높이계산
			fTotalHeight += m_listContainer[i].GetHeight();
		}
		
		// 단일 빌보드 등에서 사용 할 높이
		m_fTotalHeight = fTotalHeight;
	}
}
