/// <summary>
/// Weather states: Invalid at -1, then Idle, Sunny, ReadyToRain and Raining at 0-3.
/// </summary>
public enum WEATHER_STATE
{
	Invalid = -1,
	Idle,
	Sunny,
	ReadyToRain,
	Raining
}
