/// <summary>
/// What a streak milestone pays; gold stays null when the reward gives none.
/// </summary>
public class StreakReward
{
	[XMLBind]
	public int? gold;
}
