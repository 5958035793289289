/// <summary>
/// 1-based NPC picture index of a mail sender: 7 to 11 are downloaded pictures.
/// </summary>
public enum NPC_USER_TYPE
{
	FISH_USER07 = 7,
	FISH_USER08 = 8,
	FISH_USER09 = 9,
	FISH_USER10 = 10,
	FISH_USER11 = 11,
}
