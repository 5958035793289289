/// <summary>
/// Vessel states with the same names and values as TRAIN_STATE: Invalid -1, Idle 0 to Wait 5.
/// </summary>
public enum VESSEL_STATE
{
	Invalid = -1,
	Idle,
	Start,
	MoveLeft,
	MoveRight,
	Stop,
	Wait
}
