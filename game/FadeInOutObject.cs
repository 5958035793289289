/*
 * Shows a child particle object for a timed interval after the day-night cycle signals a fade-out,
 * and hides it again on fade-in. Init hooks DelegateFadeInOutTiming into the cycle's callback
 * field and starts the object hidden. A fade-out signal activates the object and runs FadeInANi,
 * which hides it once its timer stops being live. The callback and the coroutine share the
 * m_bChangeTime flag, which marks a change in progress.
 */
using UnityEngine;
using System.Collections;

//페이드인 된 후에 마지막 주간류 정리 처리
public class FadeInOutObject : MonoBehaviour
{
	private GameObject m_objNightToSunset;

	private bool m_bChangeTime;

	// Use this for initialization
	void Start ()
	{
		Init();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	private void Init()
	{
		DayNightCycle DayNightCycle = Singleton<InGameProc>.Instance.m_DayNightCycle;

		//페이드인 된후에 처리할 수 있는 타이밍을 얻어 온다
		DayNightCycle.m_delFadeInOutTiming = new DelegateFadeInOutTiming(DelegateFadeInOutTiming);

		DAY_NIGHT_CYCLE DayNightState =	DayNightCycle.GetDayNightState();

		m_objNightToSunset = GetChildObj("ptc_dayobj_01");
		GameObjectUtil.SmartActive(m_objNightToSunset, false);

		switch(DayNightState)
		{
		case DAY_NIGHT_CYCLE.StartSunsetToNight:
		case DAY_NIGHT_CYCLE.SunsetToNight:
		case DAY_NIGHT_CYCLE.StartNightTime:
		case DAY_NIGHT_CYCLE.NightTime:
		case DAY_NIGHT_CYCLE.StartNightToNextDay:
		case DAY_NIGHT_CYCLE.NightToNextDay:
			break;

		default:
			break;
		}
	}

	private GameObject GetChildObj(string strObjName)
	{
		Transform tf = null;
		UnityUtil.GetChild(transform, strObjName, out tf);
		if(tf != null)
		{
			return tf.gameObject;
		}

		if(D.L)
		{
			Debug.LogError("Not found object. name=" + strObjName);
		}

		return null;
	}

	private void DelegateFadeInOutTiming(bool bFadeIn)
	{
		// While a change is in progress, every signal is dropped, so a fade-in arriving during the
		// timer leaves the object shown until FadeInANi ends.
		if(m_bChangeTime)
		{
			return;
		}

		m_bChangeTime = true;

		if(!bFadeIn)
		{			
			GameObjectUtil.SmartActive(m_objNightToSunset, true);

			StartCoroutine(FadeInANi());
		}
		else
		{
			GameObjectUtil.SmartActive(m_objNightToSunset, false);
			m_bChangeTime = false;
		}
	}

	private IEnumerator FadeInANi()
	{
		TimeHolder timer = new TimeHolder(20.0f);
		do
		{
			timer.Update();
			yield return null;
		}while(timer.IsLive);

		GameObjectUtil.SmartActive(m_objNightToSunset, false);

		m_bChangeTime = false;
	}
}
