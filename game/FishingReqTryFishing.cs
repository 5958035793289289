/// <summary>
/// Landing kinds of a fish (FishData.m_iLandingType); an ordinary landing is 0.
/// </summary>
public class FishingReqTryFishing
{
	public enum LandingType
	{
		BaitFishingType = 1,
		WormFishingType = 2,
	}
}
