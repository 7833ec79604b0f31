// Stand-in for the Vungle ad SDK (global namespace): after init an ad is playable as Vungle.ready says, told
// through adPlayableEvent, and again after each play; playAd ends with onAdFinishedEvent, a completed view as
// Vungle.completedView says, or not completed when no ad was playable. Events run at once. Only what the game
// calls.
using System;
using UnityEngine;

public class AdFinishedEventArgs
{
	public bool IsCompletedView { get; private set; }
	public AdFinishedEventArgs(bool isCompletedView) { IsCompletedView = isCompletedView; }
}

public static class Vungle
{
	// Settings for the host and tests (not a Vungle API), kept to these two and Reset (which also clears the
	// SDK's state and the listeners):
	/// <summary>Whether an ad is playable after init and after each play (default: ready).</summary>
	public static bool ready = true;
	/// <summary>Whether a played ad is watched to the end (default: yes).</summary>
	public static bool completedView = true;
	public static void Reset()
	{
		ready = completedView = true;
		inited = playable = false;
		adPlayableEvent = null;
		onAdFinishedEvent = null;
	}

	public static event Action<bool> adPlayableEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
	static bool inited, playable;

	public static void init(string androidAppId, string iosAppId, string otherAppId)
	{
		inited = true;
		Load();
	}

	static void Load()
	{
		playable = ready;
		if (adPlayableEvent != null) adPlayableEvent(playable);
	}

	public static void playAd()
	{
		bool completed = playable && completedView;
		Debug.Log("Vungle: " + (playable ? (completed ? "ad completed" : "ad closed early") : "no ad playable"));
		playable = false;
		if (onAdFinishedEvent != null) onAdFinishedEvent(new AdFinishedEventArgs(completed));
		if (inited) Load();
	}
}
