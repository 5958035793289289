/// <summary>
/// Sort keys: NONE, PEARL_KIND and PEARL_GRADE, numbered 0 to 2.
/// </summary>
public enum eSORT_TYPE
{
	NONE,
	PEARL_KIND,
	PEARL_GRADE
}
