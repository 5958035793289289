/*
 * Runs a firework show while the day-night cycle reports an evening or night state. Init
 * instantiates five firework prefabs and keeps each clone's transform and the ParticleSystem of
 * its first child. Each frame, UpdateDayNightCycle switches the show on when night begins and
 * stops it when night ends. While the show is on, Update dispatches the current FIREWORKS_STATE
 * through a delegate table that cycles Idle, Start, Play, Stop. Start launches five
 * self-rescheduling coroutines, one per particle, which keep firing until Stop, the end of night
 * or OnDestroy stops them by name.
 */
using UnityEngine;
using System.Collections;

//불꽃 놀이 오브젝트
public class FireWorkObject : MonoBehaviour
{
	private int m_iFireworksNum = 0;

	private bool m_bFireworksOn = false;

	//이펙트 파티클들
	private ParticleSystem[] m_FireworksPtc = null;

	private int[] m_iTakenIdx = null;

	/// <summary>
	/// Seconds the Idle state waits before a show: a random 60 to 180 when night begins, and 1800
	/// after each show.
	/// </summary>
	private float m_fIdleTime = 0.0f;
	private float m_fPlayTime = 0.0f;
	private float m_fAccumTime = 0.0f;

	//불꽃이 발사 될 위치
	private Transform[] m_tmParticle = null;

	private InGameProc m_InGameProc = null;

	private FIREWORKS_STATE m_eFireWorksState = FIREWORKS_STATE.Idle;

	delegate void FireWorksFunc();
	private FireWorksFunc[] m_delFireWorksFunc;
	
	// Use this for initialization
	void Start ()
	{
		Init();

		m_eFireWorksState = FIREWORKS_STATE.Idle;

		// The table is indexed by casting FIREWORKS_STATE, so the four states must cast to 0
		// through 3.
		m_delFireWorksFunc = new FireWorksFunc[4];
		m_delFireWorksFunc[(int)FIREWORKS_STATE.Idle] = UpdateIdle;
		m_delFireWorksFunc[(int)FIREWORKS_STATE.Start] = UpdateStart;
		m_delFireWorksFunc[(int)FIREWORKS_STATE.Play] = UpdatePlay;
		m_delFireWorksFunc[(int)FIREWORKS_STATE.Stop] = UpdateStop;
	}

	void OnDestroy()
	{
		//불꽃놀이를 멈춘다
		StopFireWorks();
	}

	//불꽃놀이를 멈춘다
	private void StopFireWorks()
	{
		for(int i = 0; i < m_iFireworksNum; ++i)
		{
			if(m_FireworksPtc[i])
			{
				m_FireworksPtc[i].Stop();
			}
		}
		
		// StopCoroutine with a name only stops coroutines started with the string overload, which
		// is why TimeToPlay01 to TimeToPlay05 are always started by name.
		StopCoroutine("TimeToPlay01");
		StopCoroutine("TimeToPlay02");
		StopCoroutine("TimeToPlay03");
		StopCoroutine("TimeToPlay04");
		StopCoroutine("TimeToPlay05");
	}

	// Initialize
	private void Init()
	{
		m_fIdleTime = 0.0f;
		m_fPlayTime = 0.0f;
		m_fAccumTime = 0.0f;

		m_iFireworksNum = 5;
		m_bFireworksOn = false;

		m_iTakenIdx = new int[m_iFireworksNum];

		m_tmParticle = new Transform[m_iFireworksNum];
		m_FireworksPtc = new ParticleSystem[m_iFireworksNum];
		
		for(int i = 0; i < m_iFireworksNum; ++i)
		{
			m_iTakenIdx[i] = i;
			
			// For i = 0 this builds Effect/Prefabs/feb_firew001, and the last path ends in
			// feb_firew005.
			string strPath = string.Format("{0}{1:000}", "Effect/Prefabs/feb_firew", i + 1);
			GameObject objClone = Instantiate(Resources.Load(strPath)) as GameObject;

			if(!objClone)
			{
				if(D.L)
				{
					Debug.LogError("Load Particle Object Failed!");
				}

				continue;
			}

			m_tmParticle	[i] = objClone.transform;

			GameObject objParticle = m_tmParticle[i].GetChild(0).gameObject;
			if(!objParticle)
			{
				if(D.L)
				{
					Debug.LogError("Load Particle Child Object Failed!");
				}

				continue;
			}

			m_FireworksPtc[i] = objParticle.GetComponent<ParticleSystem>();
			// Clones stay inactive until night begins.
			m_tmParticle[i].gameObject.SetActive(false);
		}

		m_InGameProc = Singleton<InGameProc>.Instance;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		// The night check runs first, so no state step runs on the frame the fireworks are
		// switched off.
		UpdateDayNightCycle();

		if(m_bFireworksOn)
		{
			m_delFireWorksFunc[(int)m_eFireWorksState]();
		}
	}

	//주야간의 변화 체크
	private void UpdateDayNightCycle()
	{
		DAY_NIGHT_CYCLE DayNightState = m_InGameProc.m_DayNightCycle.GetDayNightState();

		switch(DayNightState)
		{
		case DAY_NIGHT_CYCLE.StartSunsetToNight:
		case DAY_NIGHT_CYCLE.SunsetToNight:
		case DAY_NIGHT_CYCLE.StartNightTime:
		case DAY_NIGHT_CYCLE.NightTime:
		case DAY_NIGHT_CYCLE.StartNightToNextDay:
		case DAY_NIGHT_CYCLE.NightToNextDay:
			if(!m_bFireworksOn)
			{
				m_fPlayTime = 0.0f;
				m_fAccumTime = 0.0f;
				m_fIdleTime = Random.Range(1.0f * 60.0f, 3.0f * 60.0f);

				m_bFireworksOn = true;
				m_eFireWorksState = FIREWORKS_STATE.Idle;

				for(int i = 0; i < m_iFireworksNum; ++i)
				{
					m_tmParticle[i].position = new Vector3(0, 0, 12);
					m_tmParticle[i].gameObject.SetActive(true);
				}
			}
			break;

		default:
			if(m_bFireworksOn)
			{
				StopFireWorks();

				m_bFireworksOn = false;
			}
			break;
		}	
	}

	// 대기 상태 업데이트
	private void UpdateIdle()
	{
		m_fAccumTime += Time.deltaTime;

		if(m_fAccumTime < m_fIdleTime)
		{
			return;
		}

		// Rain restarts the whole wait: with an idle time of 120 s and rain at 120 s, another 120
		// s must pass before the next check.
		if(m_InGameProc.m_WeatherObject.IsRaining())
		{
			m_fAccumTime = 0.0f;
			return;
		}

		m_eFireWorksState = FIREWORKS_STATE.Start;
	}

	//불꽃놀이 시작
	private void UpdateStart()
	{
		m_fAccumTime = 0.0f;
		// Start lasts one frame: it picks the show length, schedules the launchers and moves
		// straight to Play.
		m_fPlayTime = Random.Range(30.0f, 45.0f);

		// 일정 시간 후에 불꽃놀이 시작
		StartCoroutine("TimeToPlay01", Random.Range(0.5f, 1.0f));
		// Initial delays are staggered so launcher i (counting from 0) first fires between i+0.5
		// and i+1.0 seconds after Start.
		StartCoroutine("TimeToPlay02", Random.Range(1.5f, 2.0f));
		StartCoroutine("TimeToPlay03", Random.Range(2.5f, 3.0f));
		StartCoroutine("TimeToPlay04", Random.Range(3.5f, 4.0f));
		StartCoroutine("TimeToPlay05", Random.Range(4.5f, 5.0f));
		
		m_eFireWorksState = FIREWORKS_STATE.Play;
	}

	//진행중
	private void UpdatePlay()
	{
		m_fAccumTime += Time.deltaTime;

		// 발사 중지
		if(m_fAccumTime >= m_fPlayTime)
		{
			m_eFireWorksState = FIREWORKS_STATE.Stop;
		}
	}

	//종료
	private void UpdateStop()
	{
		m_fAccumTime = 0.0f;
		// A full 30 minutes must pass before the next show while night lasts; leaving and
		// re-entering night resets the wait to 60 to 180 s.
		m_fIdleTime = 30.0f * 60.0f;

		// 진행중이던 코루틴을 중지시키기위해 파티클 발사를 전부 중지한다
		for(int i = 0; i < m_iFireworksNum; ++i)
		{
			m_FireworksPtc[i].Stop();
		}
		
		StopCoroutine("TimeToPlay01");
		StopCoroutine("TimeToPlay02");
		StopCoroutine("TimeToPlay03");
		StopCoroutine("TimeToPlay04");
		StopCoroutine("TimeToPlay05");

		m_eFireWorksState = FIREWORKS_STATE.Idle;
	}

	// 일정시간 마다 불꽃쏘기 시도
	private IEnumerator TimeToPlay01(float fWaitTime)
	{
		yield return new WaitForSeconds(fWaitTime);
		m_FireworksPtc[0].Play();

		float fNextTime = Random.Range(2.5f, 3.9f);
		// Each launcher reschedules itself by name every 2.5 to 3.9 s, so it keeps firing until it
		// is stopped by name.
		StartCoroutine("TimeToPlay01", (fNextTime));
	}

	private IEnumerator TimeToPlay02(float fWaitTime)
	{
		yield return new WaitForSeconds(fWaitTime);
		m_FireworksPtc[1].Play();

		float fNextTime = Random.Range(2.5f, 3.9f);
		StartCoroutine("TimeToPlay02", (fNextTime));
	}

	private IEnumerator TimeToPlay03(float fWaitTime)
	{
		yield return new WaitForSeconds(fWaitTime);
		m_FireworksPtc[2].Play();

		float fNextTime = Random.Range(2.5f, 3.9f);
		StartCoroutine("TimeToPlay03", (fNextTime));
	}

	private IEnumerator TimeToPlay04(float fWaitTime)
	{
		yield return new WaitForSeconds(fWaitTime);
		m_FireworksPtc[3].Play();

		float fNextTime = Random.Range(2.5f, 3.9f);
		StartCoroutine("TimeToPlay04", (fNextTime));
	}

	private IEnumerator TimeToPlay05(float fWaitTime)
	{
		yield return new WaitForSeconds(fWaitTime);
		m_FireworksPtc[4].Play();

		float fNextTime = Random.Range(2.5f, 3.9f);
		StartCoroutine("TimeToPlay05", (fNextTime));
	}
}
