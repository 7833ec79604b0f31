using System;

/// <summary>
/// One star of a level. It is earned when the level took at most maxTime seconds (0: no limit),
/// the player's health never fell below minHP and at least minGold was earned in the level.
/// </summary>
[Serializable]
public class StarAwardDescriptor
{
	public string displayText = string.Empty;
	public int maxTime;
	public float minHP;
	public int minGold;
}
