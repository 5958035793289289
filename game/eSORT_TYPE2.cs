/// <summary>
/// Second set of sort keys: NONE, FAVORITE and EQUIP at 0-2.
/// </summary>
public enum eSORT_TYPE2
{
	NONE,
	FAVORITE,
	EQUIP
}
