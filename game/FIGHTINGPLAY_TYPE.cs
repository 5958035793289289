/// <summary>
/// Kind of fight the server gives a fish (InGameInfo.SetFightingPlay): ordinary, named fish or
/// god fish.
/// </summary>
public enum FIGHTINGPLAY_TYPE
{
	NORMAL = 0,
	NAMEFISH = 1,
	GOD = 2,
}
