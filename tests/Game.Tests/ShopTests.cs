/*
 * Drives the shop: PromotionView cards, ShopCard states and labels, purchases through requestBuy,
 * real-money items answered by the store, equipment buttons and debug buttons. The class itself is
 * an IEventListener. Shop starts the game and registers the instance for every EventManager type
 * from POWER_UNLOCKED to WEAPON_MAXED, so posted collects those events in order. Saved reloads the
 * profile from disk by clearing PersistantData's cache. PlaysCancel captures console output to
 * detect the cancel sound, and Press activates a component's object and clicks its button with a
 * frame on each side.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using S = ShopCard.State;
using E = EquipmentSelectButton.State;

public class ShopTests : IEventListener
{
	/// <summary>
	/// Holds each listener event as "TYPE argument" in arrival order. xUnit makes a new instance
	/// for each test, so the list starts empty every time.
	/// </summary>
	readonly List<string> posted = new List<string>();
	public void EventTriggered(EventManager.EType type, object argument) { posted.Add(type + " " + argument); }

	PromotionView Shop()
	{
		GameObject game = World.Start();
		// The loop walks every enum value between the two bounds, which relies on those values
		// being consecutive.
		for (var type = EventManager.EType.POWER_UNLOCKED; type <= EventManager.EType.WEAPON_MAXED; type++) EventManager.RegisterListener(this, type);
		return game.GetComponentInChildren<PromotionView>(true);
	}

	/// <summary>
	/// Inactive cards are included. The result is null when no card with that id is in the scroll
	/// content.
	/// </summary>
	static ShopCard Card(PromotionView view, string id) { return view.scrollRect.content.GetComponentsInChildren<ShopCard>(true).FirstOrDefault(c => c.id == id); }
	static ShopItemDefinition Item(string id) { return Definitions.shop.items.Find(i => i.id == id); }
	static PersistantData Saved()
	{
		typeof(PersistantData).GetField("_data", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		return PersistantData.Data;
	}
	static bool PlaysCancel(System.Action action)
	{
		TextWriter was = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		// Console.Out is process-wide, so it is restored in finally even if the action throws.
		try { action(); } finally { System.Console.SetOut(was); }
		return output.ToString().Contains("Audio: play Cancel");
	}
	static T Press<T>(T button) where T : Component
	{
		// The object is activated and a frame is run first, so the component is set up before the
		// click.
		button.gameObject.SetActive(true);
		World.Run(1);
		button.GetComponent<Button>().Click();
		World.Run(1);
		return button;
	}

	[Fact]
	public void A_promoted_card_buys_its_weapon_and_leaves_the_offer()
	{
		PromotionView view = Shop();
		PersistantData.Data.gold = 600;
		GlobalEventManager.Events.requestShopCategory(ShopCategory.Weapons);
		World.Run(1);
		ShopCard card = Card(view, "unlock_crossbow");
		// With 600 gold the crossbow unlock card is active and shows its 500 cost, its stats and
		// level 1.
		Assert.Equal((S.Active, "500", "Clip 6\nReload 1.5s", "1"), (card.state, card.labelBuy.text, card.itemStats.text, card.itemLevel.text));
		card.buttonBuy.Click();
		World.Run(1);
		// 600 - 500 leaves 100.
		Assert.Equal(100, PersistantData.Data.gold);
		Assert.Equal(new[] { "WEAPON_UNLOCKED crossbow" }, posted);
		// The bought unlock card leaves the view, and the crossbow upgrade card is shown as
		// Inactive.
		Assert.Null(Card(view, "unlock_crossbow"));
		Assert.Equal(S.Inactive, Card(view, "upgrade_crossbow").state);
		Assert.True(Saved().weapons["crossbow"].unlocked);
	}

	[Fact]
	public void Cards_show_locked_short_owned_real_and_granting_items()
	{
		Shop();
		ShopCard card = Scenes.Build<ShopCard>("Card");
		World.Run(1);
		// Define returns the card, so its state can be read inline. The upgrade of a locked weapon
		// shows Locked.
		Assert.Equal(S.Locked, card.Define(Item("upgrade_crossbow")).state);
		Assert.Equal(S.Inactive, card.Define(Item("ammo_shotgun")).state);
		card.Define(Item("gems_small"));
		// A real-money item shows its store price and hides the currency icon.
		Assert.Equal((S.Active, "$0.01", false), (card.state, card.labelBuy.text, card.iconCurrency.gameObject.activeSelf));
		PersistantData.Data.gold = 300;
		// With 300 gold the shotgun upgrade is buyable and shows level 2. Once the shotgun is at
		// level 1, the same card reads Owned.
		Assert.Equal((S.Active, "2"), (card.Define(Item("upgrade_shotgun")).state, card.itemLevel.text));
		PersistantData.Data.weapons["shotgun"].level = 1;
		Assert.Equal((S.Inactive, "Owned"), (card.Define(Item("upgrade_shotgun")).state, card.labelBuy.text));

		PersistantData.Data.gold = 0;
		// A negative cost turns the item into a grant. The card reads "Get 50" and hides its
		// level, and buying pays 50 gold while still adding 20 ammo.
		Item("ammo_shotgun").cost = -50;
		card.Define(Item("ammo_shotgun"));
		Assert.Equal((S.Active, "Get 50", false), (card.state, card.labelBuy.text, card.levelContainer.gameObject.activeSelf));
		card.buttonBuy.Click();
		Assert.Equal((50, Definitions.game.startAmmo + 20), (PersistantData.Data.gold, PersistantData.Data.weapons["shotgun"].ammo));
	}

	[Fact]
	public void Purchases_check_the_currency_apply_every_content_and_raise_their_events()
	{
		Shop();
		int bought = 0, requests = 0;
		GlobalEventManager.Events.itemPurchased += item => bought++;
		// With no funds the request is refused: the level stays 0 and itemPurchased is not raised.
		GlobalEventManager.Events.requestBuy(Item("upgrade_shotgun"));
		Assert.Equal((0, 0), (PersistantData.Data.weapons["shotgun"].level, bought));
		ShopCard card = Scenes.Build<ShopCard>("Card");
		World.Run(1);
		card.Define(Item("upgrade_shotgun"));
		GlobalEventManager.Events.requestBuy += item => requests++;
		// Clicking an unaffordable card plays the cancel sound and does not raise requestBuy.
		Assert.True(PlaysCancel(card.buttonBuy.Click));
		Assert.Equal(0, requests);

		PersistantData.Data.gold = 2000;
		PersistantData.Data.gems = 100;
		foreach (string id in new[] { "upgrade_shotgun", "unlock_frenzy", "unlock_stampede", "upgrade_stampede", "unlock_nurse", "ammo_shotgun", "gold_small" })
			GlobalEventManager.Events.requestBuy(Item(id));
		Assert.Equal(new[] { "WEAPON_MAXED shotgun", "POWER_UNLOCKED frenzy", "POWER_UNLOCKED stampede" }, posted);
		PersistantData data = Saved();
		// Gold is expected to end at 900 and gems at 55, once the costs are paid and the granting
		// items are added.
		Assert.Equal((7, 900, 55, Definitions.game.startAmmo + 20), (bought, data.gold, data.gems, data.weapons["shotgun"].ammo));
		Assert.Equal((1, true, 1, 0), (data.weapons["shotgun"].level, data.powers["frenzy"].unlocked, data.powers["stampede"].level, data.costumes["Nurse"].level));

		// The gem double-up wins as often as RewardView's "67% chance" tells.
		data.gems = 300;
		Random.InitState(7);
		// With seed 7, 300 tries at the gem double-up are expected to win 180 to 220 times. Each
		// try spends one gem, so all 300 gems are gone.
		Assert.InRange(Enumerable.Range(0, 300).Count(i => ShopController.TryRewardDoubleUpForGem()), 180, 220);
		Assert.Equal(0, data.gems);
	}

	[Fact]
	public void Real_money_items_are_granted_only_when_the_store_answers_paid()
	{
		PromotionView view = Shop();
		int failed = 0;
		GlobalEventManager.Events.InAppPurchaseFailed += () => failed++;
		GlobalEventManager.Events.requestShopCategory(ShopCategory.Gems);
		World.Run(1);
		// While paid is false the store fails the purchase: one failure event and no gems.
		Card(view, "gems_small").buttonBuy.Click();
		Assert.Equal((1, 0), (failed, PersistantData.Data.gems));
		UnityPurchasing.paid = true;
		Card(view, "gems_small").buttonBuy.Click();
		Card(view, "hard_mode").buttonBuy.Click();
		// paid is set back to false after the two clicks; the grants are checked after one frame.
		UnityPurchasing.paid = false;
		World.Run(1);
		// gems_small grants 50 gems, hard_mode sets the saved flag, and the hard_mode card is
		// removed.
		Assert.Equal((1, 50, true), (failed, PersistantData.Data.gems, Saved().hardModeUnlocked));
		Assert.Null(Card(view, "hard_mode"));
	}

	[Fact]
	public void Equipment_buttons_offer_equip_and_clear_powers_and_offer_ammo()
	{
		PromotionView view = Shop();
		PowerSelectButton frenzy = Scenes.Build<PowerSelectButton>("frenzy");
		frenzy.itemId = "frenzy";
		WeaponSlotView weapon = Scenes.Build<WeaponSlotView>("weapon");
		weapon.index = 0;
		int slot = -1;
		GlobalEventManager.Events.weaponSlotSelected += i => slot = i;
		// Pressing the slot and then its ammo button reports slot 0. The shop then shows the
		// shotgun ammo card but no crossbow ammo card.
		Press(weapon).buttonAmmo.Click();
		Assert.Equal(0, slot);
		Assert.NotNull(Card(view, "ammo_shotgun"));
		Assert.Null(Card(view, "ammo_crossbow"));

		PersistantData.Data.gems = 10;
		// Frenzy reads Locked before it is bought and Unlocked right after, with no frame in
		// between.
		Assert.Equal(E.Locked, Press(frenzy).state);
		Card(view, "unlock_frenzy").buttonBuy.Click();
		Assert.Equal(E.Unlocked, frenzy.state);
		// Pressing the unlocked power selects it into slot 0, and pressing it again clears the
		// slot.
		Assert.Equal((E.Selected, "frenzy"), (Press(frenzy).state, PersistantData.Data.selectedPowers[0]));
		Assert.Equal((E.Unlocked, null), (Press(frenzy).state, PersistantData.Data.selectedPowers[0]));
		// With all three slots taken by other ids, a powerSelected event leaves frenzy as
		// SlotsFull.
		PersistantData.Data.selectedPowers = new List<string> { "stampede", "a", "b" };
		GlobalEventManager.Events.powerSelected("b");
		Assert.Equal(E.SlotsFull, frenzy.state);
	}

	[Fact]
	public void Debug_buttons_change_costumes_and_unlock_all_and_the_promotion_test_shows_offers()
	{
		PromotionView view = Shop();
		Press(Scenes.Build<AddScrapButtonView>("scrap"));
		// Adding scrap sets every costume to 100 scraps but leaves it at level -1, so the nurse
		// unlock card stays.
		Assert.All(PersistantData.Data.costumes.Values, c => Assert.Equal((-1, 100), (c.level, c.scraps)));
		Assert.NotNull(Card(view, "unlock_nurse"));
		view.Close();
		Press(Scenes.Build<AddCostumeLevelButtonView>("costume"));
		// After a costume level is added, the nurse card reads Owned.
		Assert.Equal("Owned", Card(view, "unlock_nurse").itemStats.text);
		Press(Scenes.Build<ResetScrapButtonView>("reset scrap"));
		Press(Scenes.Build<ResetCostumeButtonView>("reset costume"));
		// Both resets together return every costume to level -1 with 0 scraps.
		Assert.All(PersistantData.Data.costumes.Values, c => Assert.Equal((-1, 0), (c.level, c.scraps)));

		view.Close();
		Press(Scenes.Build<PromotionTest>("promotion test"));
		World.Run(15);
		// After 15 frames the promotion test is expected to have four selectable cards.
		Assert.Equal(4, view.scrollRect.content.GetComponentsInChildren<ShopCard>(true).Count(c => c.selector.interactable));

		Transitioner.load_campaign_screen();
		World.Run(1);
		// Unlocking all from the campaign screen is expected to save 1000000 gold, 1000 gems and
		// every level completed, checked after a reload.
		Press(Scenes.Build<UnlockAllLevelsButtonView>("unlock all"));
		PersistantData data = Saved();
		Assert.Equal((1000000, 1000), (data.gold, data.gems));
		Assert.All(data.levels.Values, level => Assert.Equal(1, level.completed));
	}
}
