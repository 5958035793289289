/// <summary>
/// Stun damage states, with Invalid at -1 and Idle at 0; Max is 9, one past End.
/// </summary>
public enum STUN_DAMAGE_STATE
{
	Invalid = -1,
	Idle,
	Increase,
	Decrease,
	Full,
	WaitForUnlock,
	WaitForIgnition,
	Ignition,
	Active,
	End,
	Max
}
