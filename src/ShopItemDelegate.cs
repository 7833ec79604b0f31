/// <summary>
/// Takes one shop item, as OnBuyRequest and the itemPurchased call both use.
/// </summary>
public delegate void ShopItemDelegate( ShopItemDefinition definition );
