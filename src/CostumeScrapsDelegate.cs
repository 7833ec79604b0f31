/// <summary>
/// Handler signature carrying a costume's saved data and a scraps amount.
/// </summary>
public delegate void CostumeScrapsDelegate( PersistantData.CostumeData costumeData, int amount );
