/// <summary>
/// Extend types: NONE 0, UPGRADE 1, NO_UPGRADE 2 and MAX_UPGRADE 3.
/// </summary>
public enum eEXTEND_TYPE
{
	NONE,
	UPGRADE,
	NO_UPGRADE,
	MAX_UPGRADE
}
