/// <summary>
/// 세계 시간 분.
/// </summary>
public enum DAY_NIGHT_CYCLE
{
	/// <summary>
	/// Values give phase order, not minutes. Even values mark single-minute phase starts and odd
	/// values span the minutes between them. Max is the phase count, 12.
	/// </summary>
	Invalid									= -1,

	/// <summary>
	/// 1월 1일 0시 0분
	/// </summary>
	StartDayTime							= 0,

	/// <summary>
	/// 1월 1일 0시 1분~1439분
	/// </summary>
	DayTime									= 1,

	/// <summary>
	/// 1월 1일 1440분
	/// </summary>
	StartDayToSunset						= 2,

	/// <summary>
	/// 1월 1일 1441분~1519분.
	/// </summary>
	DayToSunset								= 3,

	/// <summary>
	/// 1월 1일 1520분
	/// </summary>
	StartSunsetTime							= 4,

	/// <summary>
	/// 1월 1일 1521분 ~ 1614분
	/// </summary>
	SunsetTime								= 5,

	/// <summary>
	/// 1월 1일 1615분
	/// </summary>
	StartSunsetToNight						= 6,

	/// <summary>
	/// 1월 1일 1616분 ~ 1694분
	/// </summary>
	SunsetToNight							= 7,

	/// <summary>
	/// 1월 1일 1695분
	/// </summary>
	StartNightTime							= 8,

	/// <summary>
	/// 1월 1일 1696분 ~ 439분
	/// </summary>
	NightTime								= 9,

	/// <summary>
	/// 1월 1일 440분
	/// </summary>
	StartNightToNextDay					    = 10,

	/// <summary>
	/// 1월 1일 441분 ~ 479분
	/// </summary>
	NightToNextDay							= 11,

	Max										= 12,
};
