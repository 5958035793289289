/// <summary>
/// Water IDs of the maps (MapInfo.GetCurrentWaterID), each with its own sprite-sheet layout.
/// </summary>
public enum eWater
{
	Dark = 1,
	Red,
	Yellow,
	Blue,
}
