/// <summary>
/// Three tension panel states: Idle, BringIn and Dismiss, numbered 0 to 2.
/// </summary>
public enum TENSION_PANEL_STATE
{
	Idle,
	BringIn,
	Dismiss
}
