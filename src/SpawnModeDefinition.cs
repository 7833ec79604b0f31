/// <summary>
/// How a spawned enemy enters: a group of count_min to count_max bodies either just off screen or
/// between min_distance and max_distance from the player. chance is its pick weight among the
/// enemy's modes.
/// </summary>
public class SpawnModeDefinition : IPickable
{
	public enum Mode
	{
		offscreen,
		at_distance
	}

	[XMLBind]
	public Mode mode;

	[XMLBind]
	public int count_min = 1, count_max = 1, chance = 100;

	[XMLBind]
	public float individual_offset, min_distance, max_distance;

	public int weighted_probability
	{
		get { return chance; }
	}
}
