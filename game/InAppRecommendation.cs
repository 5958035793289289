/// <summary>
/// Equipment offers made after a fight: a better rod after line breaks from over-tension, more
/// line after running out of line, and lures after a run of common fish. A flag marks an offer as
/// due; AskBuyRod/Line/Lure hold the discounted item once the offer data is known (an empty offer
/// is skipped).
/// </summary>
public static class InAppRecommendation
{
	public class AskBuy<T> where T : class
	{
		public T m_data;
		public float m_fDiscountRate;
		public int m_iItemCount;
		public int m_iDiscountCash;
		public int m_iDiscountGold;
	}

	// Common fish caught in a row before lures are offered.
	private const int COMMON_FISH_COMBO_MAX = 5;

	public static bool IsBuyRodRecommendation;
	public static bool IsBuyLineRecommendation;
	public static bool IsBuyLureRecommendation;

	public static AskBuy<ItemRodData> AskBuyRod = new AskBuy<ItemRodData>();
	public static AskBuy<ItemLineData> AskBuyLine = new AskBuy<ItemLineData>();
	public static AskBuy<ItemBaitData> AskBuyLure = new AskBuy<ItemBaitData>();

	/// <summary>
	/// Counts one more common fish landed in a row; at the limit the lure offer becomes due.
	/// </summary>
	public static void UpdateCommonFishCombo()
	{
		UserInfo.Data.m_iCommonFishCombo++;
		if (UserInfo.Data.m_iCommonFishCombo >= COMMON_FISH_COMBO_MAX)
		{
			UserInfo.Data.m_iCommonFishCombo = 0;
			IsBuyLureRecommendation = true;
		}
	}
}
