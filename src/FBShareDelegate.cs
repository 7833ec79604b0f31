/// <summary>
/// Handler for a share request: the rewardable, plus its title, description and image URI.
/// </summary>
public delegate void FBShareDelegate( IRewardable rewardable, string title, string description, string imageURI );
