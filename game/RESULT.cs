/// <summary>
/// How a popup state ended (GrandOpenClass): NONE when it was closed without a choice.
/// </summary>
public enum RESULT
{
	NONE,
	SUCCESS,
}
