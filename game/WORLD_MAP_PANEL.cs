/// <summary>
/// World map panels numbered 0-2; PlaceMax is 3, their count.
/// </summary>
public enum WORLD_MAP_PANEL
{
	WorldMapBasePanel,
	WorldMap1stPanel,
	PlaceInfoPanel,
	PlaceMax
}
