using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rewards offered for watching a video, read from the "watch_video_rewards" resource.
/// </summary>
[Serializable]
public class WatchVideoRewards
{
	public List<LevelReward> rewards = new List<LevelReward>();

	public static WatchVideoRewards Create()
	{
		TextAsset asset = Resources.Load("watch_video_rewards") as TextAsset;
		return asset != null ? JsonUtility.FromJson<WatchVideoRewards>(asset.text) : new WatchVideoRewards();
	}
}
