using System.Collections.Generic;

/// <summary>
/// A streak that ends decay_time seconds after the last kill, with milestones along the way.
/// </summary>
public class StreakCounterDefinition : VampirevilleDefinition
{
	[XMLBind]
	public float decay_time = 1;

	[XMLBind("milestone", XMLBindType.list)]
	public List<StreakMilestone> milestones = new List<StreakMilestone>();

	/// <summary>
	/// The milestone with the highest kill count not above streak, e.g. with milestones at 3 and 10
	/// a streak of 7 gives the one at 3; null below the first.
	/// </summary>
	public StreakMilestone get_milestone(int streak)
	{
		StreakMilestone ret = null;
		foreach (StreakMilestone ms in milestones)
		{
			if (ms.killed <= streak && (ret == null || ms.killed > ret.killed))
				ret = ms;
		}
		return ret;
	}
}
