/*
 * Wraps the Chartboost SDK behind IAdProvider. Initialize resets the display counters, creates the
 * SDK, pre-caches one interstitial and one rewarded video, and subscribes to the reward and
 * load-failure events. Readiness checks, caching and showing all go straight to the SDK at
 * CBLocation.Default. The SDK's rewarded-video events are passed on to the handlers stored by the
 * SetOnVide... methods.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartboostAdProvider : IAdProvider
{
    public string name { get; set; }
    public int maxNumberOfInterstitialDisplays { get; set; }
    public int maxNumberOfVideoDisplays { get; set; }
    public int numberOfInterstitialsDisplayed { get; set; }
    public int numberOfVideosDisplayed { get; set; }

    private AdsProviderVoidDelegate onVideoRewarded;
    private AdsProviderVoidDelegate onVideoFailed;

    public bool HasInterstitialReady()
    {
        return Chartboost.hasInterstitial(CBLocation.Default);
    }

    public bool HasVideoReady()
    {
        return Chartboost.hasRewardedVideo(CBLocation.Default);
    }
    
    /// <summary>
    /// The location argument is not used. The counter rises after the show request, whether or not
    /// an interstitial was cached.
    /// </summary>
    public void ShowInterstitial(string location)
    {
        Debug.LogWarning("ADS::CB::Show Interstitial");
        Chartboost.showInterstitial(CBLocation.Default);
        numberOfInterstitialsDisplayed++;
    }

    public void ShowVideo(string location)
    {
        Debug.LogWarning("ADS::CB::Show Video");
        Chartboost.showRewardedVideo(CBLocation.Default);
        numberOfVideosDisplayed++;
    }

    public void CacheInterstitial(string location)
    {
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    public void CacheVideo(string location)
    {
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    public void Initialize()
    {
        Debug.LogWarning("ADS::CB::Initialize");
        name = "chartboost";
        maxNumberOfInterstitialDisplays = 3;
        maxNumberOfVideoDisplays = 3;
        numberOfInterstitialsDisplayed = 0;
        numberOfVideosDisplayed = 0;
        Chartboost.Create();
        Chartboost.cacheInterstitial(CBLocation.Default);
        Chartboost.cacheRewardedVideo(CBLocation.Default);
        // Each call to Initialize adds these handlers again, so after a second call every reward
        // or load failure would reach the stored handlers twice.
        Chartboost.didCompleteRewardedVideo += DidCompleteRewardedVideo;
        Chartboost.didFailToLoadRewardedVideo += DidFailToLoadRewardedVideo;
    }

    public void SetOnVideRewardedHandler(AdsProviderVoidDelegate handler)
    {
        this.onVideoRewarded = handler;
    }

    public void SetOnVideFailedHandler(AdsProviderVoidDelegate handler)
    {
        this.onVideoFailed = handler;
    }

    /// <summary>
    /// The location and the reward amount are dropped. The stored handler is invoked only if one
    /// has been set; otherwise the event is ignored.
    /// </summary>
    void DidCompleteRewardedVideo(CBLocation location, int reward)
    {
        if (this.onVideoRewarded != null)
        {
            onVideoRewarded();
        }
    }

    void DidFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
        if (this.onVideoFailed != null)
        {
            onVideoFailed();
        }
    }
}
