/// <summary>
/// Sort order choices: NONE 0, ASCENDING 1 and DESCENDING 2.
/// </summary>
public enum eORDER_TYPE
{
	NONE,
	ASCENDING,
	DESCENDING
}
