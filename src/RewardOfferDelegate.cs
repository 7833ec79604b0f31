/// <summary>
/// Offers a rewardable; the type picks double-up buttons or display only.
/// </summary>
public delegate void RewardOfferDelegate( IRewardable rewardable, RewardOfferType type );
