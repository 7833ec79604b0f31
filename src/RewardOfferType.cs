/// <summary>
/// AllowDouble offers the claim with the double-up buttons; DisplayOnly (also named Display) only
/// shows the rewards.
/// </summary>
public enum RewardOfferType
{
	AllowDouble,
	DisplayOnly,
	Display = DisplayOnly
}
