/// <summary>
/// An ad network behind AdsProvider: readiness, showing and caching of interstitials and rewarded
/// videos, with per-session display caps and the rewarded/failed video handlers.
/// </summary>
public interface IAdProvider
{
	int maxNumberOfInterstitialDisplays { get; }
	int maxNumberOfVideoDisplays { get; }
	int numberOfInterstitialsDisplayed { get; }
	int numberOfVideosDisplayed { get; }

	bool HasInterstitialReady();
	bool HasVideoReady();
	void ShowInterstitial(string location);
	void ShowVideo(string location);
	void CacheInterstitial(string location);
	void CacheVideo(string location);
	void Initialize();
	void SetOnVideRewardedHandler(AdsProviderVoidDelegate handler);
	void SetOnVideFailedHandler(AdsProviderVoidDelegate handler);
}
