using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rewards the daily spin draws from, read from the "daily_rewards" resource.
/// </summary>
[Serializable]
public class DailyRewards
{
	public List<LevelReward> rewards = new List<LevelReward>();

	public static DailyRewards Create()
	{
		TextAsset asset = Resources.Load("daily_rewards") as TextAsset;
		return asset != null ? JsonUtility.FromJson<DailyRewards>(asset.text) : new DailyRewards();
	}
}
