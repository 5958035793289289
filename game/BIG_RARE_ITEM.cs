/// <summary>
/// Bit flags of GameData's big/rare fish bonus of the equipment.
/// </summary>
[System.Flags]
public enum BIG_RARE_ITEM
{
	BIG		= 1,
	RARE	= 2,
}
