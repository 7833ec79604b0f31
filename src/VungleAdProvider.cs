/*
 * Adapts the Vungle SDK to IAdProvider for rewarded video only. HasInterstitialReady always
 * answers false, and both show methods call Vungle.playAd and ignore location. Readiness is a flag
 * set by adPlayableEvent and cleared when an ad finishes, and onAdFinishedEvent chooses between
 * the reward and failure handlers.
 */
using UnityEngine;

public class VungleAdProvider : IAdProvider
{
    public string name { get; set; }
    public int maxNumberOfInterstitialDisplays { get; set; }
    public int maxNumberOfVideoDisplays { get; set; }
    public int numberOfInterstitialsDisplayed { get; set; }
    public int numberOfVideosDisplayed { get; set; }

    private AdsProviderVoidDelegate onVideoRewarded;
    private AdsProviderVoidDelegate onVideoFailed;

    private bool hasVideo = false;

    public bool HasInterstitialReady()
    {
        return false;
    }

    public bool HasVideoReady()
    {
        return hasVideo;
    }

    public void ShowInterstitial(string location)
    {
        Debug.LogWarning("ADS::Vungle::Show Interstitial");
        // A direct call still counts and plays an ad, since nothing here checks readiness.
        numberOfInterstitialsDisplayed++;
        Vungle.playAd();
    }

    public void ShowVideo(string location)
    {
        Debug.LogWarning("ADS::Vungle::Show Video");
        numberOfVideosDisplayed++;
        Vungle.playAd();
    }

    public void CacheInterstitial(string location)
    {
    }

    public void CacheVideo(string location)
    {
    }

    public void Initialize()
    {
        Debug.LogWarning("ADS::Vungle::Initialize");
        name = "vungle";
        maxNumberOfInterstitialDisplays = 3;
        maxNumberOfVideoDisplays = 3;
        numberOfInterstitialsDisplayed = 0;
        numberOfVideosDisplayed = 0;
        Vungle.adPlayableEvent += OnAdPlayable;
        Vungle.onAdFinishedEvent += OnAdFinished;
        // Handlers are attached before init so that the first playable event sets hasVideo.
        Vungle.init("VUNGLE_ANDROID_APP_ID", "VUNGLE_IOS_APP_ID", string.Empty);
    }

    public void SetOnVideRewardedHandler(AdsProviderVoidDelegate handler)
    {
        this.onVideoRewarded = handler;
    }

    public void SetOnVideFailedHandler(AdsProviderVoidDelegate handler)
    {
        this.onVideoFailed = handler;
    }

    void OnAdPlayable( bool isAdAvailable )
    {
        if (isAdAvailable)
            hasVideo = true;
        else
            hasVideo = false;
    }

    /// <summary>
    /// hasVideo is cleared first, so the finished ad is not reported ready until the SDK sends a
    /// new playable event. A completed view gives the reward; any other ending calls the failure
    /// handler.
    /// </summary>
    void OnAdFinished(AdFinishedEventArgs adArgs)
    {
        Debug.LogWarning("ADS::Vungle::Video finished: " + adArgs.IsCompletedView);
        hasVideo = false;
        if (adArgs.IsCompletedView)
        {
            if (this.onVideoRewarded != null)
            {
                onVideoRewarded();
            }
        }
        else
        {
            if (this.onVideoFailed != null)
            {
                onVideoFailed();
            }
        }
    }
}
