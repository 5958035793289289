/// <summary>
/// Zone flags of the guild search filter: bits as GuildInfo.GetZonMaskFlag gives them.
/// </summary>
public static class FishingMap
{
	public enum eZONE
	{
		PACIFIC_FLAG = GuildInfo.ZONE_1,	// the first zone of the filter (index 0)
	}
}
