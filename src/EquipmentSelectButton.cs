using UnityEngine;

/// <summary>
/// Base of the equipment selection cards: the card state follows the item's save data, and is
/// refreshed on subscribe, after every purchase and whenever a subclass calls UpdateState.
/// </summary>
public abstract class EquipmentSelectButton : PofyTools.ButtonView
{
	public enum State
	{
		Locked,
		Unlocked,
		Selected,
		SlotsFull
	}

	public string itemId;

	public State state { get; private set; }

	public abstract bool unlocked { get; }
	public abstract bool inUse { get; }
	public abstract bool slotAvailable { get; }
	public abstract int level { get; }

	public void UpdateState()
	{
		if (inUse)
			state = State.Selected;
		else if (!unlocked)
			state = State.Locked;
		else if (slotAvailable)
			state = State.Unlocked;
		else
			state = State.SlotsFull;
	}

	public override bool Subscribe()
	{
		if (base.Subscribe()) {
			GlobalEventManager.Events.itemPurchased += OnItemPurchased;
			UpdateState();
			return true;
		}
		return false;
	}

	public override bool Unsubscribe()
	{
		if (base.Unsubscribe()) {
			GlobalEventManager.Events.itemPurchased -= OnItemPurchased;
			return true;
		}
		return false;
	}

	void OnItemPurchased(ShopItemDefinition item)
	{
		UpdateState();
	}
}
