/// <summary>
/// Five tension warning states, from Idle at 0 through Dismiss at 4.
/// </summary>
public enum TENSION_WARNING_STATE
{
	Idle,
	Safe,
	Low,
	High,
	Dismiss
}
