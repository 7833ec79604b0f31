/*
 * Pickup whose kind, amount and definition come from inspector fields. When a weapon unlock is
 * named, it removes itself at Start unless that weapon's persistent data marks it unlocked.
 */
using UnityEngine;

public class SimplePickup :Pickup {
	
	public Kind _kind;
	public int _amount;

	public string _definition;
	
	public override string definition{
		get{
			return _definition;
		}
	}
	
	public override int amount{
		get{
			return _amount;
		}
	}

	public override Pickup.Kind kind
	{
		get{
			return _kind;
		}
	}

	public string requiredWeaponUnlock = string.Empty;
	//check if we need to show at all
	public override bool allow_self()
	{
		if(requiredWeaponUnlock.Length > 0)
		{
			return PersistantData.Data.weapons[requiredWeaponUnlock].unlocked;
		}

		return true;
	}
}
