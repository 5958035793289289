/// <summary>
/// Two radio button states: Select at 0 and Unselect at 1.
/// </summary>
public enum UIRadioButtonState
{
	Select,
	Unselect
}
