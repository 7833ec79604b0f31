using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop's items, read from the "shop" resource, with lookups by category and by store id.
/// </summary>
[Serializable]
public class ShopItems
{
	public List<ShopItemDefinition> items = new List<ShopItemDefinition>();

	/// <summary>
	/// Every category has a list, empty when it has no items.
	/// </summary>
	[NonSerialized]
	public Dictionary<ShopCategory, List<ShopItemDefinition>> categorizedItems = new Dictionary<ShopCategory, List<ShopItemDefinition>>();

	/// <summary>
	/// Items with a store id, i.e. those sold for real money.
	/// </summary>
	[NonSerialized]
	public Dictionary<string, ShopItemDefinition> storeIdToItem = new Dictionary<string, ShopItemDefinition>();

	public static ShopItems Create()
	{
		TextAsset asset = Resources.Load("shop") as TextAsset;
		ShopItems result = asset != null ? JsonUtility.FromJson<ShopItems>(asset.text) : new ShopItems();
		foreach (ShopCategory category in Enum.GetValues(typeof(ShopCategory)))
			result.categorizedItems[category] = new List<ShopItemDefinition>();
		foreach (ShopItemDefinition item in result.items)
		{
			result.categorizedItems[item.category].Add(item);
			if (item.storeId.Length > 0)
				result.storeIdToItem[item.storeId] = item;
		}
		return result;
	}
}
