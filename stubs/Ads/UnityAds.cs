// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements), an ad SDK: every placement is ready as
// Advertisement.ready says, and a shown ad ends with Advertisement.outcome (Failed when none was ready), told
// at once to the resultCallback of the ShowOptions passed to Show. Only the members the game calls.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// Settings for the host and tests (not a Unity Ads API), kept to these two and Reset:
		/// <summary>Whether placements are ready (default: ready).</summary>
		public static bool ready = true;
		/// <summary>How a shown ad ends (default: watched to the end).</summary>
		public static ShowResult outcome = ShowResult.Finished;
		public static void Reset() { ready = true; outcome = ShowResult.Finished; }

		public static bool IsReady(string placementId) { return ready; }
		public static void Show(string placementId) { Show(placementId, null); }
		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = ready ? outcome : ShowResult.Failed;
			Debug.Log("Unity Ads: " + placementId + " " + result);
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
