/// <summary>
/// Underwater states: InvalidState at -1, then Idle through Disappear at 0-5.
/// </summary>
public enum UNDERWATER_STATE
{
	InvalidState = -1,
	Idle,
	Ready,
	ReadyToFlee,
	Flee,
	EndAngle,
	Disappear
}
