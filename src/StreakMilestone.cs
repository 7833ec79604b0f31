using System.Collections.Generic;

/// <summary>
/// Reached at killed kills; its rewards are paid when the streak ends.
/// </summary>
public class StreakMilestone
{
	[XMLBind]
	public int killed;

	[XMLBind]
	public string title, cashin_message;

	[XMLBind("reward", XMLBindType.list)]
	public List<StreakReward> rewards = new List<StreakReward>();
}
