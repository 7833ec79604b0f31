/// <summary>
/// Takes a category; ShopController.OfferCategory matches it and promotes that category's items.
/// </summary>
public delegate void ShopCategoryDelegate( ShopCategory category );
