// Stand-in for the Chartboost ad SDK (ChartboostSDK): once created, caching a location loads an ad there as
// Chartboost.ready says (a rewarded video that does not load raises didFailToLoadRewardedVideo); showing uses
// the loaded ad up (loading one first if none is), and a rewarded video watched to the end, as
// Chartboost.completes says, raises didCompleteRewardedVideo. Events run at once. Only what the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBImpressionError { SessionNotStarted, NoAdFound }

	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public static class Chartboost
	{
		// Settings for the host and tests (not a Chartboost API), kept to these two and Reset (which also
		// clears the loaded ads and the listeners):
		/// <summary>Whether a cache loads an ad (default: ready).</summary>
		public static bool ready = true;
		/// <summary>Whether a shown rewarded video is watched to the end (default: yes).</summary>
		public static bool completes = true;
		public static void Reset()
		{
			ready = completes = true;
			created = false;
			interstitials.Clear();
			videos.Clear();
			didCompleteRewardedVideo = null;
			didFailToLoadRewardedVideo = null;
		}

		/// <summary>Location and reward amount (none is configured here: 0).</summary>
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;

		static bool created;
		static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>(), videos = new HashSet<CBLocation>();

		public static void Create() { created = true; }
		public static bool hasInterstitial(CBLocation location) { return interstitials.Contains(location); }
		public static bool hasRewardedVideo(CBLocation location) { return videos.Contains(location); }
		public static void cacheInterstitial(CBLocation location)
		{
			if (created && ready) interstitials.Add(location);
		}
		public static void cacheRewardedVideo(CBLocation location)
		{
			if (videos.Contains(location)) return;
			if (created && ready) videos.Add(location);
			else if (didFailToLoadRewardedVideo != null) didFailToLoadRewardedVideo(location, created ? CBImpressionError.NoAdFound : CBImpressionError.SessionNotStarted);
		}
		public static void showInterstitial(CBLocation location)
		{
			if (!hasInterstitial(location)) cacheInterstitial(location);
			if (interstitials.Remove(location)) Debug.Log("Chartboost: interstitial at " + location);
		}
		public static void showRewardedVideo(CBLocation location)
		{
			if (!hasRewardedVideo(location)) cacheRewardedVideo(location);
			if (!videos.Remove(location)) return;
			Debug.Log("Chartboost: rewarded video at " + location + (completes ? " completed" : " closed early"));
			if (completes && didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 0);
		}
	}
}
