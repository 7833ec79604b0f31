/*
 * A test button that fires four sample notifications and then posts one random promotion from each
 * of four shop categories. Categories that yield no item are dropped, and the promotion cards are
 * requested a tenth of a second apart by a coroutine.
 */
using UnityEngine;
using PofyTools;
using System.Collections;
using System.Collections.Generic;

public class PromotionTest : PofyTools.ButtonView{
	private List<ShopItemDefinition> _list = new List<ShopItemDefinition>(5);

	protected override void OnClick (){
		// An earlier run would otherwise keep enumerating the list that is cleared and refilled
		// below. Stopping it first means a second click restarts cleanly.
		StopAllCoroutines ();
		
		_list.Clear();
		_list.Add(Definitions.shop.categorizedItems[ShopCategory.Ammo].GetRandomElement());
		
		_list.Add(Definitions.shop.categorizedItems[ShopCategory.Powers].GetRandomElement());
		_list.Add(Definitions.shop.categorizedItems[ShopCategory.Gold].GetRandomElement());
		_list.Add(Definitions.shop.categorizedItems[ShopCategory.Weapons].GetRandomElement());
		_list.RemoveAll(x => x == null);

		GlobalEventManager.Events.requestNotification.Invoke("Hello There!", null, 0);
		GlobalEventManager.Events.requestNotification.Invoke("This is Spam!", UIResourceManager.Resources.bosses["skunkman_boss"], 0.33f);
		GlobalEventManager.Events.requestNotification.Invoke("Almost Done...", null, 0.67f);
		GlobalEventManager.Events.requestNotification.Invoke("DONE! :)", UIResourceManager.Resources.ui["button_games"], -1);
		StartCoroutine (AddPromoCards ());
	}

	private IEnumerator AddPromoCards (){
		foreach (ShopItemDefinition definition in _list) {
			GlobalEventManager.Events.requestPromotion.Invoke (definition, true);
			yield return new WaitForSeconds (.1f);
		}
	}
}
