/// <summary>
/// Handler signature for events that carry one campaign level descriptor.
/// </summary>
public delegate void CampaignLevelDelegate( Campaign.LevelItemDescriptor level );
