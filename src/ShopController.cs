using UnityEngine;
using Action = ShopItemDefinition.ItemContent.Action;

/// <summary>
/// Persistent object that runs the shop: requestBuy pays for an item in gold or gems and applies
/// it, or sends a real-money item to InAppPurchaser and applies it when the purchase succeeds;
/// requestShopCategory shows a category's items as promotion cards. The static helpers resolve
/// card states and stats and make offers.
/// </summary>
public class ShopController : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		// The shop posts unlocks from the first screen on, so the achievements count from here.
		AchievementsManager.Init();
		GlobalEventManager.Events.requestBuy += OnBuyRequest;
		GlobalEventManager.Events.requestShopCategory += OfferCategory;
		GlobalEventManager.Events.InAppPurchaseSuceeded += OnInAppPurchaseSucceeded;
	}

	void OnDestroy()
	{
		GlobalEventManager.Events.requestBuy -= OnBuyRequest;
		GlobalEventManager.Events.requestShopCategory -= OfferCategory;
		GlobalEventManager.Events.InAppPurchaseSuceeded -= OnInAppPurchaseSucceeded;
	}

	/// <summary>
	/// Locked while a content waits for another purchase; Inactive when a content is already owned
	/// or the price is more than the player has; otherwise Active.
	/// </summary>
	public static ShopCard.State ResolveState(ShopItemDefinition definition)
	{
		ShopCard.State state = CanAfford(definition) ? ShopCard.State.Active : ShopCard.State.Inactive;
		foreach (ShopItemDefinition.ItemContent content in definition.itemContents)
		{
			if (IsLocked(content))
				return ShopCard.State.Locked;
			if (IsOwned(content))
				state = ShopCard.State.Inactive;
		}
		return state;
	}

	/// <summary>
	/// Stats of the level the first content gives a weapon or power, or the amount of ammo, gold or
	/// gems; an owned content reads "Owned" and reports Inactive.
	/// </summary>
	public static string ResolveStats(ShopItemDefinition definition, out ShopCard.State state)
	{
		ShopItemDefinition.ItemContent content = definition.itemContents[0];
		state = ShopCard.State.None;
		if (IsOwned(content))
		{
			state = ShopCard.State.Inactive;
			return Locales.get("Owned");
		}
		switch (content.action)
		{
		case Action.UNLOCK_WEAPON:
		case Action.UPGRADE_WEAPON:
			WeaponDefinition.WLevel level = Definitions.weapon(content.target).levels[content.value];
			return Locales.get("Clip") + " " + level.clip_size + "\n" + Locales.get("Reload") + " " + level.reload_time + "s";
		case Action.UNLOCK_POWER:
		case Action.UPGRADE_POWER:
			return Locales.get("Cooldown") + " " + Definitions.power(content.target).levels[content.value].cooldown + "s";
		case Action.ADD_AMMO:
		case Action.ADD_GOLD:
		case Action.ADD_GEMS:
			return "+" + content.value;
		}
		return string.Empty;
	}

	/// <summary>
	/// Promotes the items of the category for itemId that can be bought next.
	/// </summary>
	public static void OfferItem(string itemId, ShopCategory category)
	{
		foreach (ShopItemDefinition item in Definitions.shop.categorizedItems[category])
		{
			ShopItemDefinition.ItemContent content = item.itemContents[0];
			if (content.target == itemId && !IsOwned(content) && !IsLocked(content))
				GlobalEventManager.Events.requestPromotion(item, false);
		}
	}

	public static void OfferGemItems()
	{
		OfferCategory(ShopCategory.Gems);
	}

	/// <summary>
	/// Spends one gem; two tries in three (the 67% the offer tells) double the reward.
	/// </summary>
	public static bool TryRewardDoubleUpForGem()
	{
		PersistantData.Data.gems--;
		PersistantData.Data.Save();
		return Random.Range(0, 3) > 0;
	}

	/// <summary>
	/// Pays the revive price in gems and revives the player; short of gems, the gem items are
	/// offered instead.
	/// </summary>
	public static void ResolveRevivePurchase()
	{
		if (PersistantData.Data.gems < Definitions.game.revivePrice)
		{
			OfferGemItems();
			return;
		}
		PersistantData.Data.gems -= Definitions.game.revivePrice;
		PersistantData.Data.Save();
		GlobalEventManager.Events.requestPlayerRevive();
	}

	static void OfferCategory(ShopCategory category)
	{
		foreach (ShopItemDefinition item in Definitions.shop.categorizedItems[category])
			GlobalEventManager.Events.requestPromotion(item, false);
	}

	static bool CanAfford(ShopItemDefinition definition)
	{
		if (definition.currencyType == CurrencyType.Soft)
			return PersistantData.Data.gold >= definition.cost;
		if (definition.currencyType == CurrencyType.Hard)
			return PersistantData.Data.gems >= definition.cost;
		return true;
	}

	/// <summary>
	/// An upgrade waits for its weapon or power to be unlocked and at the level below; ammo waits
	/// for its weapon to be unlocked.
	/// </summary>
	static bool IsLocked(ShopItemDefinition.ItemContent content)
	{
		switch (content.action)
		{
		case Action.UPGRADE_WEAPON:
			PersistantData.WeaponData weapon = PersistantData.Data.weapons[content.target];
			return !weapon.unlocked || weapon.level < content.value - 1;
		case Action.UPGRADE_POWER:
			PersistantData.PowerData power = PersistantData.Data.powers[content.target];
			return !power.unlocked || power.level < content.value - 1;
		case Action.ADD_AMMO:
			return !PersistantData.Data.weapons[content.target].unlocked;
		}
		return false;
	}

	static bool IsOwned(ShopItemDefinition.ItemContent content)
	{
		switch (content.action)
		{
		case Action.UNLOCK_WEAPON:
			return PersistantData.Data.weapons[content.target].unlocked;
		case Action.UPGRADE_WEAPON:
			return PersistantData.Data.weapons[content.target].level >= content.value;
		case Action.UNLOCK_POWER:
			return PersistantData.Data.powers[content.target].unlocked;
		case Action.UPGRADE_POWER:
			return PersistantData.Data.powers[content.target].level >= content.value;
		case Action.UNLOCK_COSTUME:
			return PersistantData.Data.costumes[content.target].level >= content.value;
		case Action.UNLOCK_HARD_MODE:
			return PersistantData.Data.hardModeUnlocked;
		}
		return false;
	}

	/// <summary>
	/// A cost below zero pays the player, e.g. -50 gold gives 50.
	/// </summary>
	static void OnBuyRequest(ShopItemDefinition definition)
	{
		if (definition.currencyType == CurrencyType.Real)
		{
			InAppPurchaser.BuyProductID(definition.storeId);
		}
		else if (CanAfford(definition))
		{
			if (definition.currencyType == CurrencyType.Soft)
				PersistantData.Data.gold -= definition.cost;
			else
				PersistantData.Data.gems -= definition.cost;
			Give(definition);
		}
	}

	static void OnInAppPurchaseSucceeded(string id)
	{
		foreach (ShopItemDefinition item in Definitions.shop.storeIdToItem.Values)
		{
			if (item.id == id)
			{
				Give(item);
				return;
			}
		}
	}

	/// <summary>
	/// Applies every content, saves, then raises itemPurchased, so listeners see the saved data.
	/// </summary>
	static void Give(ShopItemDefinition definition)
	{
		foreach (ShopItemDefinition.ItemContent content in definition.itemContents)
		{
			switch (content.action)
			{
			case Action.UNLOCK_WEAPON:
				PersistantData.Data.weapons[content.target].unlocked = true;
				EventManager.PostEvent(EventManager.EType.WEAPON_UNLOCKED, content.target);
				break;
			case Action.UPGRADE_WEAPON:
				PersistantData.Data.weapons[content.target].level = content.value;
				if (content.value == Definitions.weapon(content.target).levels.Length - 1)
					EventManager.PostEvent(EventManager.EType.WEAPON_MAXED, content.target);
				break;
			case Action.UNLOCK_POWER:
				PersistantData.Data.powers[content.target].unlocked = true;
				EventManager.PostEvent(EventManager.EType.POWER_UNLOCKED, content.target);
				break;
			case Action.UPGRADE_POWER:
				PersistantData.Data.powers[content.target].level = content.value;
				break;
			case Action.UNLOCK_COSTUME:
				PersistantData.Data.costumes[content.target].level = content.value;
				break;
			case Action.UNLOCK_HARD_MODE:
				PersistantData.Data.hardModeUnlocked = true;
				break;
			case Action.ADD_AMMO:
				PersistantData.Data.weapons[content.target].ammo += content.value;
				break;
			case Action.ADD_GOLD:
				PersistantData.Data.gold += content.value;
				break;
			case Action.ADD_GEMS:
				PersistantData.Data.gems += content.value;
				break;
			}
		}
		PersistantData.Data.Save();
		GlobalEventManager.Events.itemPurchased(definition);
	}
}
