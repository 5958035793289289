/// <summary>
/// Train states: Invalid at -1, then Idle through Wait at 0-5.
/// </summary>
public enum TRAIN_STATE
{
	Invalid = -1,
	Idle,
	Start,
	MoveLeft,
	MoveRight,
	Stop,
	Wait
}
