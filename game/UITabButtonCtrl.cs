using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 여러 버튼을 통제하는 클래스.
/// </summary>
public class UITabButtonCtrl : MonoBehaviour {

	// ----------------------------------------------------------------
	// 현재 선택되어 있는 UITab의 인덱스.
	private int m_iSelectIndex = -1;
	// UITabButton이 붙은 게임오브젝트들.
	private List<UITabButton>	m_listTab = new List<UITabButton>();

	/// <summary>
	/// 현재 선택된 인덱스를 받아간다.
	/// </summary>
	/// <value>The index of the selected.</value>
	public int SelectedIndex {
		get {
			return m_iSelectIndex;
		}
	}

	// ----------------------------------------------------------------
	public delegate void DelegateTapEventAfter(int idx);

	// ----------------------------------------------------------------
	void Start () {
	}

	void Update () {
	
	}

	/// <summary>
	/// UITabButton에 대한 초기화.
	/// 초기상태(Default=0) 선택된 상태로 만든다.
	/// 버튼 개수에 따른 탭들의 이벤트를 DelegateTapEventAfter로 넘겨준다.
	/// </summary>
	/// <param name="iDefaultIdx">버튼 선택 기본 인덱스.(Default=0)</param>
	/// <param name="delTapEventAfter">탭 이벤트 콜백 델리게이트.</param>
	/// <param name="names">버튼 이름들.</param>
	public bool Init(int iDefaultIdx,
	                 DelegateTapEventAfter delTapEventAfter,
	                 params string[] names) {
		// 먼저 버튼들을 구한다
		bool bSuccess = FindUITabButton();
		// A repeated Init reuses the list found the first time, so children added later are not
		// picked up.
		if(bSuccess == false) {
			return false;
		}

		// 넘겨받은 이름들로 셋팅한다.
		// 이름 개수가 맞지 않으면 실패!
		if(m_listTab.Count != names.Length) {
			if(D.L) Debug.LogError("Init fail. m_listTab.Count != names.Length. list count=" + m_listTab.Count
			        + ", names length : " + names.Length);
			return false;
		}

		// 적용된 버튼 갯수에 따른 이벤트와 이름을 설정해준다.
		for(int i=0; i<m_listTab.Count; i++) {
			// Index i is the position after sorting by name suffix, so names[i] must follow that
			// order, not the hierarchy order.
			bSuccess = m_listTab[i].Init(i, names[i], delTapEventAfter);
			if(bSuccess == false) {
				if(D.L) Debug.LogError("Tab initialize fail. idx=" + i);
				// Stopping here leaves later tabs uninitialized, yet the default tab is still
				// applied below and false is returned.
				break;
			}

		}	// end for

		// UI 최종 갱신.
		// 매개변수의 인덱스에 해당하는 버튼이 켜지게 된다.
		SetTabOn(iDefaultIdx);

		return bSuccess;
	}

	/// <summary>
	/// 텍스트(버튼) 배경 사이즈를 조절한다.
	/// 이로 인해 버튼 크기가 조절되는 거임.
	/// </summary>
	/// <param name="iMaxLine">I max line.</param>
	public void ResizeByLineCount(int iMaxLine) {

		for(int i=0; i<m_listTab.Count; i++) {
			m_listTab[i].ResizeByLineCount (iMaxLine);
		}
	}

	/// <summary>
	/// 지정된 인덱스의 텍스트(버튼) 배경 사이즈를 조절한다.
	/// 이로 인해 버튼 크기가 조절되는 거임.
	/// </summary>
	/// <param name="idx">Index.</param>
	/// <param name="iMaxLine">I max line.</param>
	public void ResizeByLineCount(int idx, int iMaxLine) {
		// Negative indexes are not checked here and would throw.
		if (idx < m_listTab.Count) {
			m_listTab [idx].ResizeByLineCount (iMaxLine);
		}
	}

	/// <summary>
	/// 텍스트 색상을 설정한다.
	/// 인자 순서는 o,x 순이다!
	/// </summary>
	/// <param name="colorOn">Color on.</param>
	/// <param name="colorOff">Color off.</param>
	public void SetTextColor(Color colorOn,
	                          Color colorOff) {
		for(int i=0; i<m_listTab.Count; i++) {
			m_listTab[i].SetTextColor(colorOn,
			                           colorOff);
		}
	}

	/// <summary>
	/// 보조적 목적으로 동적인 위치 조절이 필요 할 때 지원함.
	/// 지정된 인덱스의 탭에 오브젝트 삽입.
	/// </summary>
	/// <param name="idx">Index.</param>
	/// <param name="obj">Object.</param>
	/// <param name="pos">Position.</param>
	public void AddObject(int idx, GameObject obj, Vector3 pos) {
		if(obj == null) {
			if(D.L) Debug.LogError("Fail AddObject(). obj == null");
			return;
		}

		// Only the upper bound is checked; a negative idx would throw.
		if(idx < m_listTab.Count) {
			// 버튼이 있으면 버튼 아래로 오브젝트들이 보이도록 해준다.
			Transform tm = m_listTab[idx].transform;
			if(m_listTab[idx].GetButton() != null) {
				// Parenting under the button makes the object hide with it, since the button is
				// disabled while its tab is selected.
				tm = m_listTab[idx].GetButton().transform;
			}

			// 하위 오브젝트에 넣어주기
			obj.transform.parent = tm;
			obj.transform.localPosition = pos;
		}
		// 에러
		else {
			if(D.L) Debug.LogError("AddObject index error. idx=" + idx + ", m_listTab.Count=" + m_listTab.Count);
		}
	}

	/// <summary>
	/// 인덱스에 맞는 탭버튼을 반환.
	/// </summary>
	/// <param name="idx">Index.</param>
	public UITabButton GetTabButton(int idx) {
		if(m_listTab.Count > idx) {
			return m_listTab[idx];
		}

		return null;
	}

	/// <summary>
	/// UI 최종 갱신.
	/// </summary>
	public void UpdateUI(int iSelectIdx) {
		// Selecting the already selected index does nothing, so tab visuals are not refreshed by a
		// repeat call.
		if(m_iSelectIndex == iSelectIdx) {
			if(D.L) Debug.LogWarning("Skip UpdateUI(). same state = " + iSelectIdx);
			return;
		}

		SetTabOn(iSelectIdx);
	}

	/// <summary>
	/// 탭버튼 토글
	/// </summary>
	/// <param name="iSelectIdx">I select index.</param>
	private void SetTabOn(int iSelectIdx) {
		// 배열을 넘어서면 경고
		if(iSelectIdx >= m_listTab.Count) {
			if(D.L) Debug.LogError("iSelectIdx error. iSelectIdx=" + iSelectIdx + ", m_listTab.Count=" + m_listTab.Count);
			return;
		}

		for(int i=0; i<m_listTab.Count; i++) {
			if(i == iSelectIdx) {
				// The stored selection changes only when a matching tab exists.
				m_iSelectIndex = iSelectIdx;
				m_listTab[i].SetOnOffUI(true);
			} else {
				m_listTab[i].SetOnOffUI(false);
			}
		}
	}

	/// <summary>
	/// 탭 버튼 찾기
	/// </summary>
	private bool FindUITabButton() {
		// 이미 탭버튼이 등록되어 있다면 초기화 성공처리.
		if(m_listTab.Count > 0) {
			if(D.L) Debug.Log("Already Complete. FindUITabButton()");
			return true;
		}

		for(int i=0; i<transform.childCount; i++) {
			GameObject tab = transform.GetChild(i).gameObject;

			UITabButton script = tab.GetComponent<UITabButton>();
			if(script != null) {
				// Only direct children are searched, and children without a UITabButton are
				// skipped.
				m_listTab.Add(script);
			}
		}	// end for

		// 오브젝트순으로 정렬한다
		SortTabList();

		return true;
	}

	/// <summary>
	/// 리스트 정렬.
	/// </summary>
	private void SortTabList() {
		// Sorting by numeric name suffix makes "Tab_10" follow "Tab_2", which plain name order
		// would reverse.
		m_listTab.Sort(delegate(UITabButton b1, UITabButton b2) {
			int n1 = ParsingNumber(b1.gameObject.name);
			int n2 = ParsingNumber(b2.gameObject.name);

			if (n1 > n2) {
			    return 1;
			}
			else if (n1 < n2) {
			    return -1;
			}
			// 같음!
			else {
				// Equal or missing numbers compare equal, and List.Sort is not stable, so such
				// tabs may end up in any order.
				return 0;
			}
		});
	}

	/// <summary>
	/// 자식 게임 오브젝트 이름을 파싱해 숫자를 구해낸다.
	/// </summary>
	/// <returns>The number.</returns>
	/// <param name="name">Name.</param>
	private int ParsingNumber(string name) {
		// 구분한다.
		string[] array = name.Split('_');

		// 숫자가 없음. 미리 이름을 잘 만들어달란 말임!
		if(array.Length < 2) {
			if(D.L) Debug.LogError("Naming error!");
			// A name without '_' sorts as 0.
			return 0;
		}

		// 마지막 요소가 숫자..
		int n = 0;
		// A non-numeric last part also yields 0 because TryParse leaves n at 0 on failure.
		int.TryParse(array[array.Length - 1], out n);

		return n;
	}
}
