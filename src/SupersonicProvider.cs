/*
 * Adapts the Supersonic agent to IAdProvider, tracking readiness in two flags instead of querying
 * the SDK. Initialize subscribes to the SDK events, starts the agent, and initializes
 * interstitials and rewarded video. Interstitial readiness follows a load cycle: init success
 * loads one, the ready event sets hasInterstitial, showing clears it, and closing loads the next.
 * Video readiness follows the availability event alone, and the reward event is passed to the
 * handler set through SetOnVideRewardedHandler.
 */
using UnityEngine;

public class SupersonicProvider : IAdProvider
{
    public string name { get; set; }
    public int maxNumberOfInterstitialDisplays { get; set; }
    public int maxNumberOfVideoDisplays { get; set; }
    public int numberOfInterstitialsDisplayed { get; set; }
    public int numberOfVideosDisplayed { get; set; }

    /// <summary>
    /// Set only by InterstitialReadyEvent and cleared only by ShowInterstitial.
    /// </summary>
    private bool hasInterstitial = false;
    /// <summary>
    /// Mirrors the last value reported by VideoAvailabilityChangedEvent; no other method here sets
    /// it.
    /// </summary>
    private bool hasVideo = false;

    private AdsProviderVoidDelegate onVideoRewarded;
    private AdsProviderVoidDelegate onVideoFailed;

    public bool HasInterstitialReady()
    {
        return hasInterstitial;
    }

    public bool HasVideoReady()
    {
        return hasVideo;
    }
    
    /// <summary>
    /// Calls made before the ready event are ignored and not counted.
    /// </summary>
    public void ShowInterstitial(string location)
    {
        Debug.LogWarning("ADS::Supersonic::Show Interstitial " + hasInterstitial);
        if (hasInterstitial)
        {
            numberOfInterstitialsDisplayed++;
            Supersonic.Agent.showInterstitial(location);
            // Cleared at once because the ad is used up. It becomes true again only after
            // InterstitialAdClosedEvent starts a new load and the SDK reports ready.
            hasInterstitial = false;
        }
    }

    public void ShowVideo(string location)
    {
        Debug.LogWarning("ADS::Supersonic::Show Video " + hasVideo);
        // Unlike the interstitial path, hasVideo is not cleared here; it changes only when the SDK
        // reports a new availability.
        if (hasVideo)
        {
            numberOfVideosDisplayed++;
            Supersonic.Agent.setDynamicUserId("dynamicUserId");
            Supersonic.Agent.showRewardedVideo(location);
        }
    }

    public void CacheInterstitial(string location)
    {
        Supersonic.Agent.loadInterstitial();
    }

    public void CacheVideo(string location)
    {
    }

    public void Initialize()
    {
        Debug.LogWarning("ADS::Supersonic::Initialize");
        name = "supersonic";
        maxNumberOfInterstitialDisplays = 3;
        maxNumberOfVideoDisplays = 3;
        numberOfInterstitialsDisplayed = 0;
        numberOfVideosDisplayed = 0;
        // All handlers are attached before start and the init calls, so the init-success events
        // that trigger the first interstitial load are not missed.
        SupersonicEvents.onInterstitialInitSuccessEvent += InterstitialInitSuccessEvent;
        SupersonicEvents.onInterstitialInitFailedEvent += InterstitialInitFailEvent;
        SupersonicEvents.onInterstitialReadyEvent += InterstitialReadyEvent;
        SupersonicEvents.onInterstitialLoadFailedEvent += InterstitialLoadFailedEvent;
        SupersonicEvents.onInterstitialShowSuccessEvent += InterstitialShowSuccessEvent;
        SupersonicEvents.onInterstitialShowFailedEvent += InterstitialShowFailEvent;
        SupersonicEvents.onInterstitialCloseEvent += InterstitialAdClosedEvent;
        SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
        SupersonicEvents.onVideoStartEvent += VideoStartEvent;
        SupersonicEvents.onVideoEndEvent += VideoEndEvent;
        Supersonic.Agent.start();
        Supersonic.Agent.initInterstitial("SUPERSONIC_APP_KEY", "unique_user_id");
        Supersonic.Agent.initRewardedVideo("SUPERSONIC_APP_KEY", "unique_user_id");
    }

    public void SetOnVideRewardedHandler(AdsProviderVoidDelegate handler)
    {
        this.onVideoRewarded = handler;
    }

    public void SetOnVideFailedHandler(AdsProviderVoidDelegate handler)
    {
        this.onVideoFailed = handler;
    }

    void InterstitialInitSuccessEvent()
    {
        Debug.LogWarning("ADS::Supersonic::Interstitial initialization successful");
        // Starts the first load of the cycle; without it no interstitial would ever become ready.
        CacheInterstitial(AdsProvider.LocationDefault);
    }

    void InterstitialInitFailEvent(SupersonicError error)
    {
        Debug.LogWarning("ADS::Supersonic::Interstitial initialization failed with error code: " + error.getCode() + ", description: " + error.getDescription());
    }

    /// <summary>
    /// A failed load only logs. It leaves hasInterstitial false and requests no new load.
    /// </summary>
    void InterstitialLoadFailedEvent(SupersonicError error)
    {
        Debug.LogWarning("ADS::Supersonic::Interstitial load failed with error code: " + error.getCode() + ", description: " + error.getDescription());
    }

    void InterstitialShowSuccessEvent()
    {
        Debug.LogWarning("ADS::Supersonic::Interstitial will show");
    }

    void InterstitialShowFailEvent(SupersonicError error)
    {
        Debug.LogWarning("ADS::Supersonic::Interstitial failed to show error code: " + error.getCode() + ", description: " + error.getDescription());
    }

    void ISAvailability(bool available)
    {
        Debug.LogWarning("ADS::Supersonic::Availability changed to: " + available);
    }

    void InterstitialReadyEvent()
    {
        Debug.LogWarning("ADS::Supersonic::Interstitial is ready");
        hasInterstitial = true;
    }

    void InterstitialAdClosedEvent()
    {
        Debug.LogWarning("ADS::Supersonic::Interstitial closed");
        // Reloading on close keeps one interstitial in the pipeline after each display.
        CacheInterstitial(AdsProvider.LocationDefault);
    }

    void RewardedVideoInitSuccessEvent()
    {
        Debug.LogWarning("ADS::Supersonic::Video initialization successful");
        CacheVideo(AdsProvider.LocationDefault);
    }

    void RewardedVideoInitFailEvent(SupersonicError error)
    {
        Debug.LogWarning("ADS::Supersonic::Video initialization failed with error code: " + error.getCode() + ", description: " + error.getDescription());
    }

    void RewardedVideoAdClosedEvent()
    {
        Debug.LogWarning("ADS::Supersonic::Video closed");
        CacheVideo(AdsProvider.LocationDefault);
    }

    void VideoAvailabilityChangedEvent(bool available)
    {
        Debug.LogWarning("ADS::Supersonic::Availability changed to: " + available);
        hasVideo = available;
    }

    void VideoStartEvent()
    {
        Debug.LogWarning("ADS::Supersonic::Video start");
    }

    void VideoEndEvent()
    {
        Debug.LogWarning("ADS::Supersonic::Video end");
    }

    /// <summary>
    /// The placement argument is ignored. This event is the only path that invokes onVideoRewarded,
    /// and it does so only when a handler has been set.
    /// </summary>
    void RewardedVideoAdRewardedEvent(SupersonicPlacement placement)
    {
        Debug.LogWarning("ADS::Supersonic::Video rewarded");
        if (this.onVideoRewarded != null)
        {
            onVideoRewarded();
        }
    }
}
