using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton over the ad networks: an ad is shown by the first provider that has one
/// ready and is under its display cap. Video results reach the game through onVideoRewarded and
/// onVideoFailedToDisplay; an interstitial scheduled with ScheduleIntestitialOnMap shows when the
/// map has loaded (mapLoaded).
/// </summary>
public class AdsProvider : MonoBehaviour
{
	public const string LocationDefault = "Default";

	public static AdsProvider instance = null;

	public event AdsProviderVoidDelegate onVideoRewarded;
	public event AdsProviderVoidDelegate onVideoFailedToDisplay;

	private List<IAdProvider> _providers;
	private bool _interstitialScheduled;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);

		// The list order is the order in which providers are asked for an ad.
		_providers = new List<IAdProvider> { new UnityAdProvider(), new ChartboostAdProvider(), new VungleAdProvider(), new FyberProvider(), new SupersonicProvider() };
		foreach (IAdProvider provider in _providers)
		{
			provider.Initialize();
			provider.SetOnVideRewardedHandler(OnVideoRewarded);
			provider.SetOnVideFailedHandler(OnVideoFailed);
		}
	}

	void Start()
	{
		GlobalEventManager.Events.mapLoaded += OnMapLoaded;
	}

	void OnDestroy()
	{
		GlobalEventManager.Events.mapLoaded -= OnMapLoaded;
		instance = null;
	}

	IAdProvider VideoProvider()
	{
		return _providers.Find(p => p.HasVideoReady() && p.numberOfVideosDisplayed < p.maxNumberOfVideoDisplays);
	}

	public bool HasVideo()
	{
		return VideoProvider() != null;
	}

	/// <summary>
	/// With no video ready, onVideoFailedToDisplay is raised at once. After a show the provider
	/// caches its next video.
	/// </summary>
	public void ShowVideo(string location)
	{
		IAdProvider provider = VideoProvider();
		if (provider == null)
		{
			OnVideoFailed();
			return;
		}
		provider.ShowVideo(location);
		provider.CacheVideo(LocationDefault);
	}

	public void ScheduleIntestitialOnMap()
	{
		_interstitialScheduled = true;
	}

	/// <summary>
	/// A schedule is used up by the next map load, whether or not an interstitial was ready.
	/// </summary>
	void OnMapLoaded()
	{
		IAdProvider provider = _providers.Find(p => p.HasInterstitialReady() && p.numberOfInterstitialsDisplayed < p.maxNumberOfInterstitialDisplays);
		if (_interstitialScheduled && provider != null)
		{
			provider.ShowInterstitial(LocationDefault);
			provider.CacheInterstitial(LocationDefault);
		}
		_interstitialScheduled = false;
	}

	void OnVideoRewarded()
	{
		if (onVideoRewarded != null)
		{
			onVideoRewarded();
		}
	}

	void OnVideoFailed()
	{
		if (onVideoFailedToDisplay != null)
		{
			onVideoFailedToDisplay();
		}
	}
}
