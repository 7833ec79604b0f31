/*
 * A weapon slot button: clicking it broadcasts the slot index, and its ammo button raises a
 * promotion request for each single-item ammo offer matching this slot's selected weapon.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSlotView : DortadexTools.ButtonView 
{
	/// <summary>
	/// Stays -1 unless assigned, yet OnAmmoClick indexes selectedWeapons with it.
	/// </summary>
	public int index = -1;
	public Image icon;
	public Button buttonAmmo;
	public Text labelAmmo;
	
	Weapon _currentWeapon;

	public override bool Subscribe()
	{
		if(base.Subscribe())
		{
			// Added only when the base subscription succeeds, matching the removal in Unsubscribe.
			buttonAmmo.onClick.AddListener(OnAmmoClick);
			return true;
		}
		return false;
	}

	public override bool Unsubscribe()
	{
		if(base.Unsubscribe())
		{
			buttonAmmo.onClick.RemoveListener(OnAmmoClick);
			return true;
		}
		return false;
	}

	protected override void OnClick()
	{
		GlobalEventManager.Events.weaponSlotSelected.Invoke(index);
	}

	void OnAmmoClick()
	{
		foreach(ShopItemDefinition item in Definitions.shop.categorizedItems[ShopCategory.Ammo])
		{
			// Bundles with several contents are skipped.
			if(item.itemContents.Length == 1 && item.itemContents[0].target == PersistantData.Data.selectedWeapons[index])
			{
				GlobalEventManager.Events.requestPromotion.Invoke(item, false);
			}
		}
	}

	void OnWeaponSelected(string weaponId)
	{
		buttonAmmo.gameObject.SetActive(true);
	}
}
