/// <summary>
/// Handler signature for events carrying one costume's saved data record.
/// </summary>
public delegate void CostumeDataDelegate( PersistantData.CostumeData costumeData );
