using UnityEngine;

/// <summary>
/// 전체 화면을 하얗게 덮었다가 다시 걷어낸다.
/// 재생하면 최소 알파에서 최대 알파로 밝아졌다가 다시 최소 알파로 돌아옴.
/// </summary>
public class WhiteOut : MonoBehaviour {
	
	/// <summary>
	/// Defaults to 0.8, while the minimum starts at 0 unless set.
	/// </summary>
	private float m_fMaxAlpha = 0.8f;				// 최대 알파치
	public SpriteRoot		m_imgWhite;				// 화이트
	
	private float m_fFadeInTime;					// 밝아지는 시간
	private float m_fFadeOutTime;					// 사라지는 시간
	private EZAnimation.EASING_TYPE m_eFadeInType;	// 페이드 인 타입
	private EZAnimation.EASING_TYPE m_eFadeOutType;	// 페이드 아웃 타입
	private float m_fMinAlpha;						// 최소 알파치
	private float m_fElapsedTime;					// 페이드인/아웃 누적 시간
	
	private WHITE_OUT_STATE m_eWhiteOutState;		// 현재 상태 체크
	
	// Use this for initialization
	void Start () {
		// 백 라이트 레이어로 설정.
		UnityUtil.SetLayerRecursively(m_imgWhite, UnityLayer.Hide);
		
		// 페이드인 현재 시간도 0으로.
		m_fElapsedTime = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		// 상태에 따라 달라짐
		switch(m_eWhiteOutState) {
		case WHITE_OUT_STATE.Idle:
			UpdateIdle();
		break;
		case WHITE_OUT_STATE.StartWhiteOut:
			UpdateStartWhiteOut();
		break;
		case WHITE_OUT_STATE.WhiteOut:
			UpdateWhiteOut();
		break;
		case WHITE_OUT_STATE.DecreaseWhiteOut:
			UpdateDecreaseWhiteOut();
		break;
		case WHITE_OUT_STATE.Dismiss:
			UpdateDismiss();
		break;
		}
	}
	
	/// <summary>
	/// 알파 정해주기
	/// </summary>
	/// <param name="fAlpha">F alpha.</param>
	private void UpdateAlpha(float fAlpha) {
		Color color = Color.white;
		color.a = fAlpha;
		m_imgWhite.SetColor(color);
	}
	
	private void UpdateIdle() {
		
	}
	
	/// <summary>
	/// 화이트 아웃 시작
	/// </summary>
	private void UpdateStartWhiteOut() {
		// 변수 초기화
		UpdateAlpha(0.0f);

		// Time is reset here rather than in Play, so a Play during a fade restarts from alpha 0.
		m_fElapsedTime = 0.0f;
		
		// 퍼스트 레이어.
		UnityUtil.SetLayerRecursively(m_imgWhite, UnityLayer.Show_NoInput);
		
		// 화면에 가득차게 늘림.
		UnityUtil.SetFullSizeMore(m_imgWhite, 5.0f);
		
		SetWhiteOutState(WHITE_OUT_STATE.WhiteOut);
	}
	
	private void UpdateWhiteOut() {
		m_fElapsedTime += Time.deltaTime;
		
		float curAlpha = UnityUtil.Interpolation(m_eFadeInType,
		                                         m_fElapsedTime,
		                                         m_fFadeInTime,
		                                         m_fMinAlpha,
		                                         m_fMaxAlpha);
		
		// 알파 갱신
		UpdateAlpha(curAlpha);
		
		// 페이드 끝인지?
		if(curAlpha >= m_fMaxAlpha) {
			// 다시 초기화해서 디크리스 해줌
			m_fElapsedTime = 0.0f;
			
			// 서서히 풀어지게 하기
			SetWhiteOutState(WHITE_OUT_STATE.DecreaseWhiteOut);
		}
	}
	
	private void UpdateDecreaseWhiteOut() {
		m_fElapsedTime += Time.deltaTime;
		
		float curAlpha = UnityUtil.Interpolation(m_eFadeOutType,
		                                         m_fElapsedTime,
		                                         m_fFadeOutTime,
		                                         m_fMaxAlpha,
		                                         m_fMinAlpha);
		
		// 알파 갱신
		UpdateAlpha(curAlpha);
		
		// 페이드 끝인지?
		if(curAlpha <= m_fMinAlpha) {
			SetWhiteOutState(WHITE_OUT_STATE.Dismiss);
		}
	}
	
	private void UpdateDismiss() {
		// 예전 레이어로 복구하기
		UnityUtil.SetLayerRecursively(m_imgWhite, UnityLayer.Hide);
		
		SetWhiteOutState(WHITE_OUT_STATE.Idle);
	}
	
	/// <summary>
	/// 상태 변경
	/// </summary>
	/// <param name="eState">E state.</param>
	private void SetWhiteOutState(WHITE_OUT_STATE eState) {
		// Setting the same state is ignored, so a Play while already starting only updates the
		// timings.
		if(m_eWhiteOutState == eState) {
			return;
		}
		
		m_eWhiteOutState = eState;
	}

	/// <summary>
	/// 최소 알파값 설정.
	/// </summary>
	/// <param name="fMin">F minimum.</param>
	public void SetMinAlpha(float fMin) {
		m_fMinAlpha = fMin;
	}

	/// <summary>
	/// 최대 알파값 설정.
	/// </summary>
	/// <param name="fMax">F max.</param>
	public void SetMaxAlpha(float fMax) {
		m_fMaxAlpha = fMax;
	}

	/// <summary>
	/// 화이트 아웃 재생.
	/// fFadeInTime	<= 최대 알파까지 밝아지는 시간
	/// fFadeOutTime <= 다시 최소 알파로 사라지는 시간.
	/// </summary>
	/// <param name="fFadeInTime">F fade in time.</param>
	/// <param name="fFadeOutTime">F fade out time.</param>
	/// <param name="eFadeInType">E fade in type.</param>
	/// <param name="eFadeOutType">E fade out type.</param>
	public void Play(float fFadeInTime = 0.3f,
	        		 float fFadeOutTime = 0.3f,
	                 EZAnimation.EASING_TYPE eFadeInType = EZAnimation.EASING_TYPE.Linear,
	                 EZAnimation.EASING_TYPE eFadeOutType = EZAnimation.EASING_TYPE.Linear) {
		// 변수 할당
		m_fFadeInTime = fFadeInTime;
		m_fFadeOutTime = fFadeOutTime;
		m_eFadeInType = eFadeInType;
		m_eFadeOutType = eFadeOutType;
		
		// 상태변경해주고 끝.
		SetWhiteOutState(WHITE_OUT_STATE.StartWhiteOut);
	}
}
