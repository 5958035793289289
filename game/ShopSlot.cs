/// <summary>
/// Shop slot states Normal, Empty and Add; Max is 3, their count.
/// </summary>
public enum ShopSlot
{
	Normal = 0,
	Empty = 1,
	Add = 2,
	Max = 3
}
