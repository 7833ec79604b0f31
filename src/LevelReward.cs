using System;

/// <summary>
/// One reward: amount times multiplier of gold, gems, ammo or costume scraps (rewardItemId names
/// the weapon or costume). percentChance weights it in the level-end draw.
/// </summary>
[Serializable]
public class LevelReward
{
	public enum Type
	{
		GOLD,
		GEMS,
		AMMO,
		COSTUME_SCRAPS
	}

	public Type rewardType;
	public int amount;
	public int multiplier = 1;
	public int percentChance;
	public string rewardItemId = string.Empty;
}
