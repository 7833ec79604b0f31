/// <summary>
/// Matches requestPromotion calls; ShopController's calls all pass false for linkToShop.
/// </summary>
public delegate void PromotionItemDelegate( ShopItemDefinition definition, bool linkToShop );
