/*
 * Rolls and runs rain for the current map through a small state machine. Sunny waits out a timer
 * and rolls a rain chance, ReadyToRain waits the rolled delay and switches rain and possibly
 * lightning on, and Raining ends after 300 s. In the day-cycle phases listed in UpdateSunny and
 * UpdateRaining, no rain runs, and any active rain is stopped. Start sets the state to Invalid and
 * builds the dispatch table, so Init must be called after Start for anything to happen.
 */
using UnityEngine;

public class WeatherObject : MonoBehaviour
{
	private int m_iRainUnitHour;
	private int m_iRainForecastMin;
	private int m_iRainStartMin;
	private int m_iRainStopMin;
	private bool m_bIsRain;
	private float m_fRainTime;
	private float m_fStartRain;
	private bool m_bLightning;
	
	private InGameProc m_InGameProc;
	private WEATHER_STATE m_eWeatherState;
	private UpdateWeatherFunc[] m_delUpdateWeatherFunc;

	// Use this for initialization
	void Start ()
	{
		m_bIsRain = false;
		m_bLightning = false;
		m_fRainTime = 0.0f;
		// With m_fStartRain at 0, the first Sunny frame in a rain-eligible phase rolls the weather
		// at once.
		m_fStartRain = 0.0f;
		
		m_InGameProc = Singleton<InGameProc>.Instance;
		
		m_eWeatherState = WEATHER_STATE.Invalid;
		
		m_delUpdateWeatherFunc = new UpdateWeatherFunc[4];
		m_delUpdateWeatherFunc[ (int)WEATHER_STATE.Idle			] = UpdateIdle;
		m_delUpdateWeatherFunc[ (int)WEATHER_STATE.Sunny		] = UpdateSunny;
		// Four handlers indexed by WEATHER_STATE; Update skips negative states.
		m_delUpdateWeatherFunc[ (int)WEATHER_STATE.ReadyToRain	] = UpdateReadyToRain;
		m_delUpdateWeatherFunc[ (int)WEATHER_STATE.Raining		] = UpdateRaining;
	}
	
	//--------------------------------------------------------------------------------
	public void	Init()
	{
		m_eWeatherState = WEATHER_STATE.Sunny;
	}
	
	//--------------------------------------------------------------------------------
	public bool IsRaining()
	{
		return m_bIsRain;
	}
	
	//--------------------------------------------------------------------------------
	public bool IsLightningFlash()
	{
		return m_bLightning;
	}
	
	//--------------------------------------------------------------------------------
	void Update ()
	{
		if ((int)m_eWeatherState < 0)
			return;
			
		m_delUpdateWeatherFunc[ (int)m_eWeatherState ]();
	}

	//--------------------------------------------------------------------------------
	private void SetWeatherState(WEATHER_STATE eState)
	{
		if (m_eWeatherState != eState)
		{
			m_eWeatherState = eState;
		}
	}
	
	//--------------------------------------------------------------------------------
	private void UpdateIdle()
	{

	}
	
	//--------------------------------------------------------------------------------
	private void UpdateSunny()
	{
		DAY_NIGHT_CYCLE eDayNight = m_InGameProc.m_DayNightCycle.GetDayNightState();
		switch(eDayNight)
		{
		case DAY_NIGHT_CYCLE.StartDayTime:
		case DAY_NIGHT_CYCLE.DayTime:
		case DAY_NIGHT_CYCLE.StartDayToSunset:
		case DAY_NIGHT_CYCLE.DayToSunset:
		case DAY_NIGHT_CYCLE.StartNightToNextDay:
		case DAY_NIGHT_CYCLE.NightToNextDay:
		
			// A rain flag that is set during these phases is re-rolled, and rain is switched off.
			if (m_bIsRain)
			{
				SetWeather();
				m_InGameProc.ActiveRain(false);
			}
			break;
		
		default:
		
			m_fRainTime += Time.deltaTime;
			if (m_fRainTime < m_fStartRain)
				return;
				
			SetWeather();
			// A failed roll leaves the 900 s delay from SetWeather, so the next roll comes after
			// 900 s spent in rain-eligible phases.
			if (m_bIsRain)
			{
				m_fRainTime = 0.0f;
				SetWeatherState(WEATHER_STATE.ReadyToRain);
			}
			break;
		}
	}
	
	//--------------------------------------------------------------------------------
	private void UpdateReadyToRain()
	{
		// Waits the 180-300 s delay rolled in SetWeather, counted from when the roll succeeded.
		m_fRainTime += Time.deltaTime;
		if (m_fRainTime < m_fStartRain)
			return;
	
		m_fRainTime = 0.0f;
		
		InitLightningFlash();
		
		m_InGameProc.ActiveRain(true);
		SetWeatherState(WEATHER_STATE.Raining);
	}
	
	//--------------------------------------------------------------------------------
	private void UpdateRaining()
	{	
		DAY_NIGHT_CYCLE eDayNight = m_InGameProc.m_DayNightCycle.GetDayNightState();
		switch(eDayNight)
		{
		case DAY_NIGHT_CYCLE.StartDayTime:
		case DAY_NIGHT_CYCLE.DayTime:
		case DAY_NIGHT_CYCLE.StartDayToSunset:
		case DAY_NIGHT_CYCLE.DayToSunset:
		case DAY_NIGHT_CYCLE.StartNightToNextDay:
		case DAY_NIGHT_CYCLE.NightToNextDay:
			m_bIsRain = false;
			m_bLightning = false;
			m_InGameProc.ActiveRain(false);
			SetWeatherState(WEATHER_STATE.Sunny);
			break;
		
		default:
		
			// Rain lasts up to 300 s; clearing m_fStartRain makes Sunny roll again on its next
			// eligible frame.
			m_fRainTime += Time.deltaTime;
			if (m_fRainTime < 300.0f)
				return;
				
			m_bIsRain = false;
			m_bLightning = false;
			m_fRainTime = 0.0f;
			m_fStartRain = 0.0f;
			m_InGameProc.ActiveRain(false);
			SetWeatherState(WEATHER_STATE.Sunny);
			break;
		}
	}
	
	//--------------------------------------------------------------------------------
	private void SetWeather()
	{
		m_bIsRain = false;
		m_bLightning = false;
		m_fRainTime = 0.0f;
		m_fStartRain = 0.0f;
		
		// The int Range gives 0-99, so iRand < 30 is a 30% chance; e.g. page 3 with iRand 20
		// rains, with a start delay drawn from 180 to 300 s.
		int iRand = UnityEngine.Random.Range(0, 100);
		
		switch (WorldMapData.nSelMapPage)
		{
			case 0:
				if (iRand < 15)
					m_bIsRain = true;
				break;
				
			case 1:
				if (iRand < 0)
					m_bIsRain = true;
				break;
				
			case 2:
				if (iRand < 25)
					m_bIsRain = true;
				break;

			case 3:
				if (iRand < 30)
					m_bIsRain = true;
				break;
				
			case 4:
				if (iRand < 15)
					m_bIsRain = true;
				break;
				
			case 5:
				if (iRand < 25)
					m_bIsRain = true;
				break;
			
			// Pages without a case never rain.
			default:
				m_bIsRain = false;
				break;
		}
		
		if (m_bIsRain)
			m_fStartRain = UnityEngine.Random.Range(180.0f, 300.0f);
		else
			m_fStartRain = 900.0f;
	}

	//--------------------------------------------------------------------------------
	private void InitLightningFlash()
	{
		// 35% of rain spells come with lightning, and the lightning object is set to match.
		int iRand = UnityEngine.Random.Range(0, 100);
		if (iRand < 35)
		{
			m_bLightning = true;
			m_InGameProc.m_objLightning.SetActive(true);
		}
		else
		{
			m_bLightning = false;
			m_InGameProc.m_objLightning.SetActive(false);
		}
	}
}
