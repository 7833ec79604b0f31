// Stand-in for the Fyber ad SDK (FyberPlugin): after Fyber.With(appId).Start(), a request finds an ad of its
// format as Fyber.ready says and raises AdAvailable with it, else raises AdNotAvailable (a request before Start
// raises RequestFail). Starting an ad raises AdStarted, then AdFinished with Fyber.status and Fyber.message.
// Events run at once; NativeError never fires (no native layer). Only what the game calls.
using System;
using UnityEngine;

namespace FyberPlugin
{
	public enum AdFormat { INTERSTITIAL, REWARDED_VIDEO }
	public enum AdStatus { OK, ERROR }

	/// <summary>What Start hands back; the game keeps it unused.</summary>
	public class Settings
	{
		public readonly string appId;
		internal Settings(string appId) { this.appId = appId; }
	}

	public class Fyber
	{
		// Settings for the host and tests (not a Fyber API), kept to these three and Reset (which also stops the
		// SDK and clears the listeners):
		/// <summary>Whether a request finds an ad (default: ready).</summary>
		public static bool ready = true;
		/// <summary>How a started ad ends (default: OK, "CLOSE_FINISHED": watched to the end).</summary>
		public static AdStatus status = AdStatus.OK;
		public static string message = "CLOSE_FINISHED";
		public static void Reset()
		{
			ready = true;
			status = AdStatus.OK;
			message = "CLOSE_FINISHED";
			started = false;
			FyberCallback.Clear();
		}

		internal static bool started;
		readonly string appId;
		Fyber(string appId) { this.appId = appId; }
		public static Fyber With(string appId) { return new Fyber(appId); }
		public Settings Start()
		{
			started = true;
			return new Settings(appId);
		}
	}

	public static class FyberCallback
	{
		public static event Action<string> NativeError;
		public static event Action<Ad> AdAvailable;
		public static event Action<AdFormat> AdNotAvailable;
		public static event Action<RequestError> RequestFail;
		public static event Action<Ad> AdStarted;
		public static event Action<AdResult> AdFinished;

		internal static void Clear() { NativeError = null; AdAvailable = null; AdNotAvailable = null; RequestFail = null; AdStarted = null; AdFinished = null; }
		internal static void Request(AdFormat format)
		{
			if (!Fyber.started)
			{
				if (RequestFail != null) RequestFail(new RequestError("Fyber not started"));
			}
			else if (Fyber.ready) { if (AdAvailable != null) AdAvailable(new Ad(format)); }
			else if (AdNotAvailable != null) AdNotAvailable(format);
		}
		internal static void Play(Ad ad)
		{
			if (AdStarted != null) AdStarted(ad);
			if (AdFinished != null) AdFinished(new AdResult(ad.AdFormat, Fyber.status, Fyber.message));
		}
	}

	public class RequestError
	{
		public string Description { get; private set; }
		internal RequestError(string description) { Description = description; }
	}

	public class AdResult
	{
		public AdFormat AdFormat { get; private set; }
		public AdStatus Status { get; private set; }
		public string Message { get; private set; }
		internal AdResult(AdFormat format, AdStatus status, string message) { AdFormat = format; Status = status; Message = message; }
	}

	public class Ad
	{
		public AdFormat AdFormat { get; private set; }
		internal Ad(AdFormat format) { AdFormat = format; }
		public void Start() { FyberCallback.Play(this); }
	}

	public class InterstitialRequester
	{
		public static InterstitialRequester Create() { return new InterstitialRequester(); }
		public void Request() { FyberCallback.Request(AdFormat.INTERSTITIAL); }
	}

	public class RewardedVideoRequester
	{
		bool notifyUser = true;
		public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }
		/// <summary>Whether the SDK shows its own completion message; there is no SDK screen here.</summary>
		public RewardedVideoRequester NotifyUserOnCompletion(bool notify) { notifyUser = notify; return this; }
		public void Request() { FyberCallback.Request(AdFormat.REWARDED_VIDEO); }
	}
}
