using System;

/// <summary>
/// One shop offer: what it gives (itemContents) for cost in its currency; real-money items are sold
/// under storeId at localizedPrice.
/// </summary>
[Serializable]
public class ShopItemDefinition
{
	[Serializable]
	public class ItemContent
	{
		public enum Action
		{
			UNLOCK_WEAPON,
			UPGRADE_WEAPON,
			UNLOCK_POWER,
			UPGRADE_POWER,
			UNLOCK_COSTUME,
			UNLOCK_HARD_MODE,
			FB_LIKE,
			ADD_AMMO,
			ADD_GOLD,
			ADD_GEMS
		}

		public Action action;
		/// <summary>
		/// Id of the weapon, power or costume.
		/// </summary>
		public string target = string.Empty;
		/// <summary>
		/// The level given, or the amount added.
		/// </summary>
		public int value;
	}

	public string id = string.Empty;
	public string title = string.Empty;
	public string description = string.Empty;
	public string icon = string.Empty;
	public ShopCategory category;
	public CurrencyType currencyType;
	public int cost;
	public string storeId = string.Empty;
	public bool nonConsumable;
	public string localizedPrice = string.Empty;
	public ItemContent[] itemContents;
}
