/*
 * Equips and unequips a power in the player's slots, reading unlock state, level and selection
 * from persisted data. A click removes a selected power or adds an unlocked one. A locked power is
 * offered in the shop's powers category, and any other state plays a cancel sound. Every such
 * button listens to the slot-emptied and power-selected events, so all of them update their state
 * when one changes.
 */
using System;
using UnityEngine;

public class PowerSelectButton : EquipmentSelectButton{
	public override bool unlocked{
		get{ return PersistantData.Data.powers[itemId].unlocked;}
	}

	public override bool inUse
	{
		get{ return PersistantData.Data.selectedPowers.Contains(itemId);}
	}

	public override bool slotAvailable{
		// A null entry in selectedPowers marks an empty slot, so a slot is free only while one
		// remains.
		get{ return PersistantData.Data.selectedPowers.Contains(null);}
	}

	public override int level{
		get{ return PersistantData.Data.powers[itemId].level;}
	}

	protected override void OnClick ()
	{
		if (state == State.Selected) {
			if (PersistantData.Data.ClearPowerId (itemId)) {
				GlobalEventManager.Events.powerSlotEmptied.Invoke ();
			}
		} else if (state == State.Unlocked) {
			if (PersistantData.Data.AddPowerId (itemId)) {
				GlobalEventManager.Events.powerSelected.Invoke (itemId);
			}
		} else if (state == State.Locked) {
			ShopController.OfferItem (itemId, ShopCategory.Powers);
		} else {
			Audio.play ("Cancel");
		}
	}

	public override bool Subscribe (){
		if(base.Subscribe ()){
			GlobalEventManager.Events.powerSlotEmptied += UpdateState;
			GlobalEventManager.Events.powerSelected += OnPowerSelected;
			return true;
		}

		return false;
	}

	public override bool Unsubscribe (){
		if(base.Unsubscribe ()){
			GlobalEventManager.Events.powerSlotEmptied -= UpdateState;
			GlobalEventManager.Events.powerSelected -= OnPowerSelected;
			return true;
		}
		
		return false;
	}

	private void OnPowerSelected(string powerId){
		UpdateState();
	}
}
