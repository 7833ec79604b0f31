/*
 * Adapts the Fyber SDK to IAdProvider by keeping the latest available interstitial and
 * rewarded-video Ad objects in fields. The cache methods send requests, and the SDK answers
 * through FyberCallback events: OnAdAvailable stores the Ad, while OnAdNotAvailable or OnAdStarted
 * clears it. The show methods start the stored Ad and then drop it, so each cached ad plays at
 * most once and a new cache call is needed before the next show. Rewarded-video outcomes arrive in
 * OnAdFinished and are passed to the handlers set through SetOnVideRewardedHandler and
 * SetOnVideFailedHandler.
 */
using UnityEngine;
using FyberPlugin;

public class FyberProvider : IAdProvider
{
    public string name { get; set; }
    public int maxNumberOfInterstitialDisplays { get; set; }
    public int maxNumberOfVideoDisplays { get; set; }
    public int numberOfInterstitialsDisplayed { get; set; }
    public int numberOfVideosDisplayed { get; set; }

    /// <summary>
    /// Non-null means an ad of that format is loaded and not yet started. HasInterstitialReady and
    /// HasVideoReady read only these fields.
    /// </summary>
    private Ad interstitial;
    private Ad video;

    private AdsProviderVoidDelegate onVideoRewarded;
    private AdsProviderVoidDelegate onVideoFailed;

    public bool HasInterstitialReady()
    {
        return interstitial != null;
    }

    public bool HasVideoReady()
    {
        return video != null;
    }
    
    /// <summary>
    /// When no interstitial is stored this does nothing, not even counting. The field is nulled
    /// right after Start, so a repeated call cannot replay the same Ad.
    /// </summary>
    public void ShowInterstitial(string location)
    {
        Debug.LogWarning("ADS::Fyber::Show Interstitial " + interstitial);
        if (interstitial != null)
        {
            numberOfInterstitialsDisplayed++;
            interstitial.Start();
            interstitial = null;
        }
    }

    public void ShowVideo(string location)
    {
        Debug.LogWarning("ADS::Fyber::Show Video " + video);
        if (video != null)
        {
            numberOfVideosDisplayed++;
            video.Start();
            video = null;
        }
    }

    public void CacheInterstitial(string location)
    {
        InterstitialRequester.Create().Request();
    }

    public void CacheVideo(string location)
    {
        RewardedVideoRequester.Create().NotifyUserOnCompletion(false).Request();
    }

    public void Initialize()
    {
        Debug.LogWarning("ADS::Fyber::Initialize");
        name = "fyber";
        maxNumberOfInterstitialDisplays = 3;
        maxNumberOfVideoDisplays = 3;
        numberOfInterstitialsDisplayed = 0;
        numberOfVideosDisplayed = 0;
        // Handlers are attached before Fyber.With(...).Start() and before the first cache
        // requests, so the availability answers to those requests reach this object.
        FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;
        FyberCallback.AdAvailable += OnAdAvailable;
        FyberCallback.AdNotAvailable += OnAdNotAvailable;
        FyberCallback.RequestFail += OnRequestFail;
        FyberCallback.AdStarted += OnAdStarted;
        FyberCallback.AdFinished += OnAdFinished;
        FyberPlugin.Settings fybInitRequest = Fyber.With("FYBER_APP_ID").Start();

        CacheInterstitial(AdsProvider.LocationDefault);
        CacheVideo(AdsProvider.LocationDefault);
    }

    public void SetOnVideRewardedHandler(AdsProviderVoidDelegate handler)
    {
        this.onVideoRewarded = handler;
    }

    public void SetOnVideFailedHandler(AdsProviderVoidDelegate handler)
    {
        this.onVideoFailed = handler;
    }

    void OnAdAvailable(Ad ad)
    {
        Debug.LogWarning("ADS::Fyber::Ad available");
        // Ad formats other than interstitial and rewarded video are ignored.
        switch( ad.AdFormat )
        {
            case AdFormat.INTERSTITIAL:
                interstitial = ad;
                break;
            case AdFormat.REWARDED_VIDEO:
                video = ad;
                break;
        }
    }

    void OnAdNotAvailable(AdFormat adFormat)
    {
        Debug.LogWarning("ADS::Fyber::Ad NOT available");
        switch( adFormat )
        {
            case AdFormat.INTERSTITIAL:
                interstitial = null;
                break;
            case AdFormat.REWARDED_VIDEO:
                video = null;
                break;
        }
    }

    private void OnAdStarted(Ad ad)
    {
        switch( ad.AdFormat )
        {
            case AdFormat.INTERSTITIAL:
                interstitial = null;
                break;
            case AdFormat.REWARDED_VIDEO:
                video = null;
                break;
        }
    }

    private void OnAdFinished(AdResult result)
    {
        switch (result.AdFormat)
        {
            // Interstitial results are only logged.
            case AdFormat.INTERSTITIAL:
                Debug.LogWarning("ADS::Fyber::Ad finished with result " + result.Status + " and message " + result.Message);
                break;
            case AdFormat.REWARDED_VIDEO:
                Debug.LogWarning("ADS::Fyber::Ad finished with result " + result.Status + " and message " + result.Message);
                // A reward needs both AdStatus.OK and the message CLOSE_FINISHED. An OK result
                // with any other message calls neither handler, and only AdStatus.ERROR calls the
                // failure handler.
                if (result.Status == AdStatus.OK && result.Message == "CLOSE_FINISHED")
                {
                    if (this.onVideoRewarded != null)
                    {
                        onVideoRewarded();
                    }
                }
                else if (result.Status == AdStatus.ERROR)
                {
                    Debug.LogWarning("ADS::Fyber::Ad finished with error " + result.Status + " and message " + result.Message);
                    if (this.onVideoFailed != null)
                    {
                        onVideoFailed();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Only logs the error; any stored Ad is kept.
    /// </summary>
    private void OnRequestFail(RequestError error)
    {
        Debug.LogWarning("ADS::Fyber::Request error " + error.Description);
    }

    private void OnNativeExceptionReceivedFromSDK(string message)
    {
        Debug.LogWarning("ADS::Fyber::Native Exception " + message);
    }
}
