/// <summary>
/// Quick slots: None at -1, Rod to Line at 0-3, and six boosters at 4-9.
/// </summary>
public enum ShopQuickSlotType
{
	None = -1,
	Rod = 0,
	Reel = 1,
	Lure = 2,
	Line = 3,
	Booster1 = 4,
	Booster2 = 5,
	Booster3 = 6,
	Booster4 = 7,
	Booster5 = 8,
	Booster6 = 9
}
