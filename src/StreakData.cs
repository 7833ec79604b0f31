using System.Collections.Generic;

/// <summary>
/// The kill-streak counters, bound from the "streaks" definition file.
/// </summary>
public class StreakData
{
	public static readonly StreakData instance = new StreakData();

	[XMLBind("counter", XMLBindType.list)]
	public List<StreakCounterDefinition> counters = new List<StreakCounterDefinition>();
}
