using UnityEngine;

/// <summary>
/// 존재하는 상태에서 주어진 인자에 따라 이펙트 발생.
/// 수시로 값을 인스펙터에서만 조절하면서 테스트하기 편한 형식으로 함.
/// </summary>
public class UsePeaerlPointEffect : MonoBehaviour {
	
	public SpriteText m_textPoint;						// 포인트 텍스트
	public Transform m_tm;								// 애니메이션 될 때 트랜스폼
	public Vector3 m_initPos;							// 애니메이션 초기위치
	public Vector3 m_endPos;							// 애니메이션 종료위치
	public float m_fDuration;							// 애니메이션 시간
	
	private float m_fPlayTime;							// 플레이 시간
	private bool m_bIsPlaying;							// 애니메이션 중인지?
	private Color m_defaultColor;						// 텍스트 기본 컬러
	
	/// <summary>
	/// 애니메이션이 실행되는 중인지?
	/// </summary>
	/// <value><c>true</c> if this instance is playing; otherwise, <c>false</c>.</value>
	public bool IsPlaying {
		get {
			return m_bIsPlaying;
		}
	}
	
	void Awake() {
		// 텍스트 컬러 저장
	    m_defaultColor = m_textPoint.Color;
		
		// 게임오브젝트 가림.
		StopEffect();
	}
	
	void Start () {
	
	}
	
	void Update () {
		// 애니메이션 중일 때만
		if(m_bIsPlaying == false) {
			return;
		}
		
		// 애니메이션 길이만큼 다 도달했을 때 종료
		if(m_fPlayTime == m_fDuration) {
			// A zero duration stops on the first update without moving or fading.
			StopEffect();
			return;
		}
		
		// 진행시간 누산
		m_fPlayTime += Time.deltaTime;
		if(m_fPlayTime > m_fDuration) {
			m_fPlayTime = m_fDuration;
		}
		
		Color color = Color.white;
		
		// 기본 컬러에서 절반 밝기까지 변화
		color.r = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CircularInOut, m_fPlayTime, m_fDuration, m_defaultColor.r, m_defaultColor.r / 2.0f);
		color.g = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CircularInOut, m_fPlayTime, m_fDuration, m_defaultColor.g, m_defaultColor.g / 2.0f);
		color.b = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CircularInOut, m_fPlayTime, m_fDuration, m_defaultColor.b, m_defaultColor.b / 2.0f);
		
		// 알파값은 서서히 사라지게.
		color.a = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CircularInOut, m_fPlayTime, m_fDuration, 1.0f, 0.0f);
		m_textPoint.OutlineTextColor = color;

		// 외곽선 색상의 알파값도 함께 줄인다.
		Color lineColor = m_textPoint.GetComponent<Renderer>().material.GetColor("_OutlineColor");
		lineColor.a = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CircularInOut, m_fPlayTime, m_fDuration, 1.0f, 0.0f);
		m_textPoint.OutlineLineColor = lineColor;
		
		// 포지션도 계산해준다
		Vector3 pos = m_initPos;
		pos.x = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, m_fPlayTime, m_fDuration, m_initPos.x, m_endPos.x);
		pos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, m_fPlayTime, m_fDuration, m_initPos.y, m_endPos.y);
		pos.z = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, m_fPlayTime, m_fDuration, m_initPos.z, m_endPos.z);
		m_tm.localPosition = pos;
		
	}
	
	/// <summary>
	/// 포인트 이펙트
	/// </summary>
	/// <param name="point">Point.</param>
	public void Play(int point) {
	    // The shown value is always prefixed with a minus sign, so pass the spent amount as a
	    // positive number.
	    m_textPoint.Text = "-" + point;
		m_textPoint.OutlineTextColor = m_defaultColor;
		
		m_bIsPlaying = true;
		
		m_fPlayTime = 0.0f;
		m_tm.localPosition = m_initPos;
				
		// Activation comes last so the first frame already shows the reset text, color and
		// position.
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 이펙트 끝
	/// </summary>
	private void StopEffect() {
	    gameObject.SetActive(false);
		
		m_bIsPlaying = false;
	}
}
