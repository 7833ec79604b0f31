/// <summary>
/// Handler that takes one mission's saved progress entry.
/// </summary>
public delegate void MissionDataDelegate( PersistantData.MissionData data );
