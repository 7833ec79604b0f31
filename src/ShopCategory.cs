/// <summary>
/// Groups shop items; ShopItems.Create gives every category a list, even an empty one.
/// </summary>
public enum ShopCategory
{
	Weapons,
	Powers,
	Costumes,
	Ammo,
	Gold,
	Gems
}
