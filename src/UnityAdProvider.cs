/*
 * Adapts Unity Ads to IAdProvider, using the placement id video for interstitials and
 * rewardedVideo for rewarded video; the location arguments are ignored. Readiness is read straight
 * from Advertisement.IsReady rather than tracked here. Only rewarded-video shows pass showOptions,
 * so only their results reach HandleShowResult and the stored handlers.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdProvider : IAdProvider
{
    public string name { get; set; }
    public int maxNumberOfInterstitialDisplays { get; set; }
    public int maxNumberOfVideoDisplays { get; set; }
    public int numberOfInterstitialsDisplayed { get; set; }
    public int numberOfVideosDisplayed { get; set; }

    private AdsProviderVoidDelegate onVideoRewarded;
    private AdsProviderVoidDelegate onVideoFailed;

    private ShowOptions showOptions;

    public bool HasInterstitialReady()
    {
        return Advertisement.IsReady("video");
    }

    public bool HasVideoReady()
    {
        return Advertisement.IsReady("rewardedVideo");
    }
    
    public void ShowInterstitial(string location)
    {
        Debug.LogWarning("ADS::UnityAds::Show Interstitial");
        // The counter rises before Show without any readiness check.
        numberOfInterstitialsDisplayed++;
        Advertisement.Show("video");
    }

    public void ShowVideo(string location)
    {
        Debug.LogWarning("ADS::UnityAds::Show Video");
        numberOfVideosDisplayed++;
        // showOptions carries HandleShowResult, which turns the outcome into the reward or failure
        // callback.
        Advertisement.Show("rewardedVideo", showOptions);
    }

    public void CacheInterstitial(string location)
    {
    }

    public void CacheVideo(string location)
    {
    }

    public void Initialize()
    {
        Debug.LogWarning("ADS::UnityAds::Initialize");
        name = "unity";
        maxNumberOfInterstitialDisplays = 3;
        maxNumberOfVideoDisplays = 3;
        numberOfInterstitialsDisplayed = 0;
        numberOfVideosDisplayed = 0;
        // showOptions is built only here, so Initialize must run before ShowVideo for the result
        // callback to be attached.
        showOptions = new ShowOptions();
        showOptions.resultCallback = HandleShowResult;
    }

    public void SetOnVideRewardedHandler(AdsProviderVoidDelegate handler)
    {
        this.onVideoRewarded = handler;
    }

    public void SetOnVideFailedHandler(AdsProviderVoidDelegate handler)
    {
        this.onVideoFailed = handler;
    }

    void HandleShowResult(ShowResult result)
    {
        // Finished gives the reward. Skipped and Failed both go to the failure handler, so
        // skipping a rewarded video gives no reward.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.LogWarning("ADS::UnityAds::Rewarded video finished");
                if (this.onVideoRewarded != null)
                {
                    onVideoRewarded();
                }
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("ADS::UnityAds::Rewarded video skipped");
                if (this.onVideoFailed != null)
                {
                    onVideoFailed();
                }
                break;
            case ShowResult.Failed:
                Debug.LogWarning("ADS::UnityAds::Rewarded video failed");
                if (this.onVideoFailed != null)
                {
                    onVideoFailed();
                }
                break;
        }
    }
}
