/// <summary>
/// Anything that offers a set of rewards to display or claim.
/// </summary>
public interface IRewardable
{
	LevelReward[] GetReward();
}
