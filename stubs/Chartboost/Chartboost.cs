// Stand-in for the Chartboost ads SDK. There is no ad network here, so no ad is ever loaded or shown:
// every request answers through the SDK's failure events, as when no ad is available.
using System;

public enum CBImpressionError
{
	NoAdFound,
}

public class CBLocation
{
	readonly string m_name;

	CBLocation(string name)
	{
		m_name = name;
	}

	public static readonly CBLocation Default = new CBLocation("Default");

	public override string ToString()
	{
		return m_name;
	}
}

/// <summary>An in-play ad. Chartboost.getInPlay never has one to give, so none is ever made.</summary>
public class CBInPlay
{
	readonly CBLocation m_location;

	CBInPlay(CBLocation location)
	{
		m_location = location;
	}

	public void show()
	{
		Chartboost.NoAd(m_location);
	}

	public void click()
	{
		Chartboost.NoClick(m_location);
	}
}

public static class Chartboost
{
	public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
	public static event Action<CBLocation> didDismissInterstitial;
	public static event Action<CBLocation> didCloseInterstitial;
	public static event Action<CBLocation> didClickInterstitial;
	public static event Action<CBLocation> didCacheInterstitial;
	public static event Func<CBLocation, bool> shouldDisplayInterstitial;
	public static event Action<CBLocation> didDisplayInterstitial;

	public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;
	public static event Action<CBLocation> didDismissMoreApps;
	public static event Action<CBLocation> didCloseMoreApps;
	public static event Action<CBLocation> didClickMoreApps;
	public static event Action<CBLocation> didCacheMoreApps;
	public static event Func<CBLocation, bool> shouldDisplayMoreApps;
	public static event Action<CBLocation> didDisplayMoreApps;
	public static event Action<CBLocation, CBImpressionError> didFailToRecordClick;

	public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
	public static event Action<CBLocation> didDismissRewardedVideo;
	public static event Action<CBLocation> didCloseRewardedVideo;
	public static event Action<CBLocation> didClickRewardedVideo;
	public static event Action<CBLocation> didCacheRewardedVideo;
	public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
	public static event Action<CBLocation, int> didCompleteRewardedVideo;
	public static event Action<CBLocation> didDisplayRewardedVideo;

	public static event Action<CBLocation> didCacheInPlay;
	public static event Action<CBLocation, CBImpressionError> didFailToLoadInPlay;
	public static event Action<CBLocation> willDisplayVideo;

	public static event Action didPauseClickForConfirmation;

	/// <summary>No interstitial can be loaded: the load failure is reported at once.</summary>
	public static void showInterstitial(CBLocation location)
	{
		if (didFailToLoadInterstitial != null)
			didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
	}

	/// <summary>No in-play ad can be loaded: the load failure is reported and null returned.</summary>
	public static CBInPlay getInPlay(CBLocation location)
	{
		NoAd(location);
		return null;
	}

	internal static void NoAd(CBLocation location)
	{
		if (didFailToLoadInPlay != null)
			didFailToLoadInPlay(location, CBImpressionError.NoAdFound);
	}

	internal static void NoClick(CBLocation location)
	{
		if (didFailToRecordClick != null)
			didFailToRecordClick(location, CBImpressionError.NoAdFound);
	}
}
