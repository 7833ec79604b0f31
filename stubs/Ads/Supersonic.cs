// Stand-in for the Supersonic ad SDK (global namespace): Supersonic.Agent starts, inits, loads and shows;
// SupersonicEvents holds the handlers the game adds. Rewarded video is available as Supersonic.ready says,
// reported on init and, when it changes, after each video; an interstitial load succeeds as ready says. A
// shown video is rewarded as Supersonic.rewarded says, then closes; a shown interstitial closes. Events run
// at once. Error codes: 1 not started or not initialized, 2 no ad. Only what the game calls.
using System;
using UnityEngine;

public class SupersonicError
{
	readonly int code;
	readonly string description;
	public SupersonicError(int code, string description) { this.code = code; this.description = description; }
	public int getCode() { return code; }
	public string getDescription() { return description; }
}

/// <summary>The placement a rewarded video was shown at; the game reads nothing from it.</summary>
public class SupersonicPlacement
{
	readonly string name;
	public SupersonicPlacement(string name) { this.name = name; }
	public override string ToString() { return name; }
}

/// <summary>The SDK's events, as delegate fields the game adds handlers to.</summary>
public static class SupersonicEvents
{
	public static Action onInterstitialInitSuccessEvent, onInterstitialReadyEvent, onInterstitialShowSuccessEvent, onInterstitialCloseEvent;
	public static Action<SupersonicError> onInterstitialInitFailedEvent, onInterstitialLoadFailedEvent, onInterstitialShowFailedEvent;
	public static Action onRewardedVideoInitSuccessEvent, onRewardedVideoAdClosedEvent, onVideoStartEvent, onVideoEndEvent;
	public static Action<SupersonicError> onRewardedVideoInitFailEvent;
	public static Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
	public static Action<bool> onVideoAvailabilityChangedEvent;
}

public class Supersonic
{
	// Settings for the host and tests (not a Supersonic API), kept to these two and Reset (which also clears the
	// agent's state and the handlers):
	/// <summary>Whether videos are available and interstitials load (default: ready).</summary>
	public static bool ready = true;
	/// <summary>Whether a shown video is watched to the end and rewarded (default: yes).</summary>
	public static bool rewarded = true;
	public static void Reset()
	{
		ready = rewarded = true;
		started = interstitialInited = videoInited = interstitialLoaded = videoAvailable = false;
		userId = null;
		foreach (System.Reflection.FieldInfo f in typeof(SupersonicEvents).GetFields()) f.SetValue(null, null);
	}

	public static readonly Supersonic Agent = new Supersonic();
	static bool started, interstitialInited, videoInited, interstitialLoaded, videoAvailable;
	static string userId;

	static void Raise(Action e) { if (e != null) e(); }
	static void Raise<T>(Action<T> e, T arg) { if (e != null) e(arg); }
	static SupersonicError NotReady(string what) { return new SupersonicError(1, what + ": not started or not initialized"); }

	public void start() { started = true; }
	public void setDynamicUserId(string id) { userId = id; }

	public void initInterstitial(string appKey, string id)
	{
		interstitialInited = started;
		if (started) Raise(SupersonicEvents.onInterstitialInitSuccessEvent);
		else Raise(SupersonicEvents.onInterstitialInitFailedEvent, NotReady("interstitial init"));
	}

	public void loadInterstitial()
	{
		if (!interstitialInited) Raise(SupersonicEvents.onInterstitialLoadFailedEvent, NotReady("interstitial load"));
		else if (!ready) Raise(SupersonicEvents.onInterstitialLoadFailedEvent, new SupersonicError(2, "no interstitial to load"));
		else
		{
			interstitialLoaded = true;
			Raise(SupersonicEvents.onInterstitialReadyEvent);
		}
	}

	public void showInterstitial(string placementName)
	{
		if (!interstitialLoaded)
		{
			Raise(SupersonicEvents.onInterstitialShowFailedEvent, new SupersonicError(2, "no interstitial loaded"));
			return;
		}
		interstitialLoaded = false;
		Debug.Log("Supersonic: interstitial at " + placementName);
		Raise(SupersonicEvents.onInterstitialShowSuccessEvent);
		Raise(SupersonicEvents.onInterstitialCloseEvent);
	}

	public void initRewardedVideo(string appKey, string id)
	{
		userId = id;
		videoInited = started;
		if (!started)
		{
			Raise(SupersonicEvents.onRewardedVideoInitFailEvent, NotReady("video init"));
			return;
		}
		Raise(SupersonicEvents.onRewardedVideoInitSuccessEvent);
		LoadVideo();
	}

	/// <summary>Loads the next video as ready says; tells the availability when it changes.</summary>
	static void LoadVideo()
	{
		if (videoAvailable == ready) return;
		videoAvailable = ready;
		Raise(SupersonicEvents.onVideoAvailabilityChangedEvent, videoAvailable);
	}

	public void showRewardedVideo(string placementName)
	{
		if (!videoInited || !videoAvailable)
		{
			Debug.Log("Supersonic: no video to show at " + placementName);
			return;
		}
		Debug.Log("Supersonic: video at " + placementName + " for " + userId + (rewarded ? " rewarded" : " closed early"));
		Raise(SupersonicEvents.onVideoStartEvent);
		if (rewarded)
		{
			Raise(SupersonicEvents.onVideoEndEvent);
			Raise(SupersonicEvents.onRewardedVideoAdRewardedEvent, new SupersonicPlacement(placementName));
		}
		Raise(SupersonicEvents.onRewardedVideoAdClosedEvent);
		LoadVideo();
	}
}
