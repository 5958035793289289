/*
 * Animates a guild title icon. Init records the timings and the target, sets m_tmTitleIcon, and
 * hides the icon by zero scale, so it must run before Play or PlayOnlyScale. Play loads a particle
 * child once and stops it, then after the delay shrinks the icon from 3x to 1x and afterwards
 * eases it along x toward the target. PlayOnlyScale puts the icon at the target first and only
 * scales. The particle plays only when PlayParticle is called.
 */
using UnityEngine;
using System.Collections;

public class GuildTitleIconAni : MonoBehaviour {
    private const float SCALE_START = 3.0f;
    private const float SCALE_END = 1.0f;

    private Transform m_tmTitleIcon = null;
    private float m_fScaleTime = 0.3f;
    private float m_fDelayTime = 0f;
	private float m_fMoveTime = 0f;
    private Vector3 m_vStartPos = Vector3.zero;
    private Vector3 m_vTargetPos = Vector3.zero;
    
    private GameObject m_objParticle;
    private ParticleSystem m_particle;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Init(float fDelay, float fScaleTime, float fMoveTime, Vector3 vTargetPos) {
        m_fDelayTime = fDelay;
        m_fScaleTime = fScaleTime;
		m_fMoveTime = fMoveTime;
		m_vTargetPos = vTargetPos;
        m_tmTitleIcon = transform;
        m_tmTitleIcon.localScale = Vector3.zero;
	}

	// 순차적으로 줌 아웃 -> 이동 처리
	public void Play() {
        // The effect is loaded and parented only once, 0.2 in front on z; if loading fails, the
        // particle calls do nothing.
        if(m_objParticle == null) {
		var obj = Resources.Load( "Effect/Prefabs/feb_gname001" );
            if( obj != null ) {
                m_objParticle = Instantiate(obj) as GameObject;
				var tmParticle = m_objParticle.transform;
				tmParticle.parent = this.transform;
				tmParticle.localPosition = new Vector3( 0f, 0f, -0.2f );
                m_particle = m_objParticle.GetComponent<ParticleSystem>();
            }
        }
        StopParticle();
        StartCoroutine(PlayAfter(m_fDelayTime));
	}
    // 늦게 들어오는 사람(길드 VS 상세보기에서 길드 숙제 대기하다 보면 늦게 뜸)
    public void PlayOnlyScale() {
        m_tmTitleIcon.localPosition = m_vTargetPos;
        StartCoroutine(PlayOnlyScaleAfter(m_fDelayTime));
    }

	private IEnumerator PlayAfter( float fDelay ) {
        yield return new WaitForSeconds( m_fDelayTime );
		PlayScaleAni();
		
        // Waits one scale duration so that the move starts once the zoom has ended; both run as
        // separate coroutines.
        yield return new WaitForSeconds( m_fScaleTime);
        PlayMoveAni();
	}

    private IEnumerator PlayOnlyScaleAfter(float fDelay) {
        yield return new WaitForSeconds(fDelay);
        PlayScaleAni();
    }

	// 줌 아웃 
	private void PlayScaleAni() {
        StartCoroutine(PlayScaleAniAfter());
	}

    private IEnumerator PlayScaleAniAfter() {
        TimeHolder _timer = new TimeHolder( m_fScaleTime );
        Vector3 vScale = Vector3.one;

        SoundManager.Instance.PlayUISound( UI_SOUND.RecordStamp );

        do {
            _timer.Update();
            // x and y share one interpolated scale, and z stays at 1 from Vector3.one.
            vScale.x = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, _timer.Ratio, m_fScaleTime, SCALE_START, SCALE_END );
            vScale.y = vScale.x;

            m_tmTitleIcon.localScale = vScale;
            yield return null;
        } while( _timer.IsLive );
    }

	// 움직일 위치로 무브 
	private void PlayMoveAni() {
		StartCoroutine(PlayMoveAniAfter());
	}

	private IEnumerator PlayMoveAniAfter() {

		TimeHolder _timer = new TimeHolder( m_fScaleTime );
		// y keeps its current value and z snaps to the target at once; only x is eased, from
		// m_vStartPos.x to the target x.
		Vector3 vPos = m_tmTitleIcon.localPosition;
		vPos.z = m_vTargetPos.z;

		do {
			_timer.Update();
			vPos.x = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.ExponentialOut, _timer.Ratio, m_fMoveTime, m_vStartPos.x, m_vTargetPos.x );
			m_tmTitleIcon.localPosition = vPos;
			yield return null;
		} while( _timer.IsLive );
		yield return null;

	}

    // 길드 아이콘에 이펙트 플레이
    public void PlayParticle() {
        if(m_particle == null)
            return;

        m_particle.Play();
    }

    private void StopParticle() {
        if(m_particle == null)
            return;

        m_particle.Stop();
    }
}
