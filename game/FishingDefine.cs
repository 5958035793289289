public static class FishingDefine
{
	/// <summary>
	/// Guild buff kinds (GuildBuffData.m_iType): 1 owned for a time, shown as "+%"; 2 used up by
	/// count, shown as "x count".
	/// </summary>
	public enum FishingGuildBuffType
	{
		BuyPossession	= 1,
		BuyConsume		= 2,
	}
}
