/// <summary>
/// Takes just the rewardable, with no offer type attached to it.
/// </summary>
public delegate void RewardableDelegate( IRewardable rewardable );
