using UnityEngine;

/// <summary>
/// 탭버튼 각각에 붙는 오브젝트.
/// </summary>
public class UITabButton : MonoBehaviour {

	// ----------------------------------------------------------------
	// 게임 오브젝트. 하위에 이 이름이 붙은 자식 오브젝트 참조.
	private const string TAB_BTN_NAME = "UITab_Btn";
	// 선택 이미지.
	private const string TAB_IMG_ON = "UITab_On";
	// 탭 버튼 이름.
	private const string TAB_TEXT_NAME = "UITab_Text";
	// 탭 버튼 애니메이션. 붙은 경우.
	private const string TAB_ANI_NAME = "UITab_TextAni";
	// ----------------------------------------------------------------
	// 각각의 게임 오브젝트
	private UIButton				m_btn = null;
	private PackedSprite			m_imgOn = null;
	private SpriteText				m_textName = null;
	private ShopNameAni				m_scriptNameAni = null;
	// ----------------------------------------------------------------
	// 이벤트 콜백시 넘겨주는 인덱스
	private int						m_iIdx;
	// 현재 상태
	private bool					m_bOn;
	// 텍스트 이름.
	private string					m_strName;
	// 선택된 상태의 텍스트 색상.
	private Color					m_colorOn;
	// 선택 안된 상태의 텍스트 색상.
	private Color					m_colorOff;
	// 인덱스만 전달되는 버튼 이벤트 델리게이트.
	private UITabButtonCtrl.DelegateTapEventAfter m_delTapEventAfter = null;

	// ----------------------------------------------------------------
	void Start () {
	
	}

	void Update () {
	
	}

	/// <summary>
	/// 초기화
	/// </summary>
	/// <param name="idx">Idx.</param>
	/// <param name="name">Name.</param>
	/// <param name="delEventAfter">Del event after.</param>
	public bool Init(int idx, string name, UITabButtonCtrl.DelegateTapEventAfter delEventAfter) {
		// 하위 오브젝트 발견
		bool bSuccess = FindObject();
		// Returning here leaves the index, name and callback unset, so a failed Init leaves a tab
		// that cannot report clicks.
		if(!bSuccess) {
			return false;
		}

		// 버튼 콜백
		m_delTapEventAfter = delEventAfter;

		// 인덱스값 저장해두고
		m_iIdx = idx;
		// 텍스트 이름 저장
		m_strName = name;

		// 텍스트는 일단 비워둔다.
		m_textName.LocalizedText = string.Empty;

		// 텍스트 애니메이션이 붙어있는 경우 초기화.
		if(m_scriptNameAni != null) {
			// The animated name is given 85% of the selected image width, e.g. a 200-wide image
			// gives 170.
			m_scriptNameAni.Init(m_strName,
			                     m_imgOn.width * 0.85f);
		}

		return true;
	}

	/// <summary>
	/// 버튼을 구해온다.
	/// </summary>
	/// <returns>The button.</returns>
	public UIButton GetButton() {
		return m_btn;
	}

	/// <summary>
	/// 텍스트(버튼) 배경 사이즈를 조절한다.
	/// 이로 인해 버튼 크기가 조절되는 거임.
	/// </summary>
	/// <param name="iMaxLine">I max line.</param>
	public void ResizeByLineCount(int iMaxLine) {
		m_textName.ResizeByLineCount(iMaxLine);
	}

	/// <summary>
	/// 탭 버튼 텍스트 색상변경.
	/// </summary>
	/// <param name="colorOn">Color on.</param>
	/// <param name="colorOff">Color off.</param>
	public void SetTextColor(Color colorOn,
	                          Color colorOff) {
		// 넘겨받은 색상값 저장.
		m_colorOn = colorOn;
		m_colorOff = colorOff;

		// 갱신을 위해.
		SetTextOnOffUI(m_bOn);
	}

	/// <summary>
	/// UITabButton On/Off에 따른 UI갱신
	/// </summary>
	/// <param name="bOn">If set to <c>true</c> b on.</param>
	public void SetOnOffUI(bool bOn) {
		// 버튼은 선택 안됐을 때 활성화 되어있음
		m_btn.controlIsEnabled = bOn == false;
		// The clickable button is hidden while selected, so tapping the current tab never raises
		// an event.
		m_btn.gameObject.SetActive(m_btn.controlIsEnabled);
		// 선택됐을 때 보이는 이미지
		m_imgOn.gameObject.SetActive(bOn);

		// 텍스트 갱신
		SetTextOnOffUI(bOn);

		// 현재 상태를 보관해둔다
		m_bOn = bOn;
	}

	/// <summary>
	/// 텍스트 On/Off 셋팅
	/// </summary>
	/// <param name="bOn">If set to <c>true</c> b on.</param>
	private void SetTextOnOffUI(bool bOn) {
		Color colorSelected = Color.white;
		if(bOn == true) {
			colorSelected = m_colorOn;
		} else {
			// Colors default to all-zero until SetTextColor runs, so an uncolored tab gets
			// transparent black text.
			colorSelected = m_colorOff;
		}

		// 텍스트 애니메이션 존재 시
		if(m_scriptNameAni != null) {
			m_scriptNameAni.Toggle(bOn);
		}
		// 단순 텍스트 컬러만 설정
		else {
			// Without an animation the name is only written here, which is why Init leaves the
			// text empty until the first on/off update.
			m_textName.LocalizedText = m_strName;

			m_textName.Color = colorSelected;
		}
	}

	/// <summary>
	/// 버튼 입력
	/// 이때 델리게이트 내용과 인덱스를 전달해준다
	/// </summary>
	private void OnTapEvent() {
		// 버튼 누르는 소리.
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		// 델리게이트가 없으면 경고
		if(m_delTapEventAfter == null) {
			if(D.L) Debug.LogError("m_delTapEventAfter == null");
			return;
		}

		// The callback receives only the index set in Init, which the controller makes equal to
		// the tab's sorted position.
		m_delTapEventAfter(m_iIdx);
	}

	/// <summary>
	/// 하위 오브젝트 발견
	/// </summary>
	private bool FindObject() {
		// 버튼
		if(m_btn == null) {
			m_btn = UnityUtil.FindRecursively<UIButton>(gameObject, TAB_BTN_NAME);
		}

		// 선택됐을 때 이미지
		if(m_imgOn == null) {
			m_imgOn = UnityUtil.FindRecursively<PackedSprite>(gameObject, TAB_IMG_ON);
		}

		// 텍스트
		if(m_textName == null) {
			m_textName = UnityUtil.FindRecursively<SpriteText>(gameObject, TAB_TEXT_NAME);
		}

		// 하나라도 없으면 실패
		if(m_btn == null ||
		   m_imgOn == null ||
		   m_textName == null) {
			if(D.L) Debug.LogError("Find object fail!");
			// The text animation is optional, so only the button, selected image and text decide
			// success.
			return false;
		}

		// 텍스트 애니메이션
		if(m_scriptNameAni == null) {
			m_scriptNameAni = UnityUtil.FindRecursively<ShopNameAni>(gameObject, TAB_ANI_NAME);
		}

		if(m_scriptNameAni != null) {
			if(D.L) Debug.Log("Find ShopNameAni complete");
		}

		// 발견된 버튼 설정하기
		m_btn.scriptWithMethodToInvoke = this;
		// The button invokes this method by name, so renaming OnTapEvent silently breaks taps.
		m_btn.methodToInvoke = "OnTapEvent";

		if(D.L) Debug.Log("Find object success!");

		return true;
	}

}
