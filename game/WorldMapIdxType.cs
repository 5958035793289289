/// <summary>
/// World map indexes where Idx1 to Idx10 equal 1 to 10, with Unknown at 0.
/// </summary>
public enum WorldMapIdxType
{
	Unknown = 0,
	Idx1 = 1,
	Idx2 = 2,
	Idx3 = 3,
	Idx4 = 4,
	Idx5 = 5,
	Idx6 = 6,
	Idx7 = 7,
	Idx8 = 8,
	Idx9 = 9,
	Idx10 = 10
}
