/// <summary>
/// Takes a power's saved data; PlayerController.use_power matches it and fires that power.
/// </summary>
public delegate void PowerDataDelegate( PersistantData.PowerData data );
