using System;
using System.Collections.Generic;

/// <summary>
/// One level as read from levels/levels.json: its length, spawners, triggers, star awards, stories
/// and the rewards drawn at its end.
/// </summary>
[Serializable]
public class LevelDescriptor
{
	public string name = string.Empty;
	public float length;
	public int maxDangerLevel;
	public int musicID = -1;
	public string backgroundName = string.Empty;

	public List<UnitSpawnerDescriptor> unitSpawnerDescriptors = new List<UnitSpawnerDescriptor>();
	public List<TriggerDescriptor> triggerDescriptors = new List<TriggerDescriptor>();
	public List<StarAwardDescriptor> starAwards = new List<StarAwardDescriptor>();
	public List<LevelStory> stories = new List<LevelStory>();
	public List<LevelReward> rewards = new List<LevelReward>();
}
