/*
 * Checks the reward flow. It covers offers shown through RewardView, doubling by video ad or by a
 * gem gamble, claiming each reward type into PersistantData, weighted drawing of level rewards,
 * and the daily spin streak kept in PlayerPrefs. Tests work through the shared RewardController
 * and GlobalEventManager singletons after World.Start or World.StartLevel, click the view's
 * buttons and read the profile. The Advertisement outcome is a static setting, so the test that
 * changes it restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Random = UnityEngine.Random;
using Type = LevelReward.Type;

public class RewardTests
{
	static RewardController Rewards { get { return RewardController.Rewards; } }
	static GlobalEventManager Events { get { return GlobalEventManager.Events; } }

	/// <summary>
	/// Builds a reward from just the fields the tests vary. chance is the weight that SelectReward
	/// draws by.
	/// </summary>
	static LevelReward Reward(Type type, int amount, string id = "", int chance = 0)
	{
		return new LevelReward { rewardType = type, amount = amount, rewardItemId = id, percentChance = chance };
	}

	[Fact]
	public void A_reward_offer_displays_or_doubles_up_by_video_or_gem_shows_a_failed_video_and_pays_on_claim()
	{
		GameObject game = World.Start();
		RewardView view = game.GetComponentInChildren<RewardView>(true);
		PersistantData data = PersistantData.Data;
		string notice = null;
		Events.requestNotification += (text, icon, progress) => notice = text;

		// A Display offer hides the video button; only the AllowDouble offers below offer
		// doubling.
		Events.requestRewardOffer(Definitions.missions.missions[0], RewardOfferType.Display);
		Assert.False(view.buttonVideo.gameObject.activeSelf);
		view.buttonClose.Click();
		Events.requestRewardOffer(Rewards.GenerateCurrencyReward(50), RewardOfferType.AllowDouble);
		view.buttonVideo.Click();
		// One frame lets the video result reach the view before the card is read, showing 50
		// doubled to 100.
		World.Run(1);
		Assert.Equal("100", view.grid.GetComponentInChildren<RewardCard>().amount.text);
		Assert.False(view.buttonVideo.gameObject.activeSelf);
		view.buttonClose.Click();
		// Gold is paid only when the view is closed, and the amount paid is the 100 shown on the
		// card.
		Assert.Equal(100, data.gold);
		Assert.False(view.gameObject.activeSelf);

		data.gems = 1;
		Events.requestRewardOffer(Rewards.GenerateCurrencyReward(5, CurrencyType.Hard), RewardOfferType.AllowDouble);
		// The single gem pays for the alchemy double-up. With seed 2 the gamble is expected to
		// win, so the 5 gems double to 10, after the spent gem left 0.
		view.buttonAlchemy.Click();
		Random.InitState(2);
		game.GetComponentInChildren<DialogView>().buttonConfirm.Click();
		view.buttonClose.Click();
		Assert.Equal(10, data.gems);

		try
		{
			// A failed video raises a notification, keeps the video button for another try and
			// opens no dialog.
			Advertisement.outcome = ShowResult.Failed;
			Events.requestRewardOffer(Rewards.GenerateCurrencyReward(50), RewardOfferType.AllowDouble);
			view.buttonVideo.Click();
			Assert.Equal("Show Video Failed", notice);
			Assert.True(view.buttonVideo.gameObject.activeSelf);
			Assert.False(DialogService.IsDialogShowing);
		}
		finally { Advertisement.Reset(); }
	}

	[Fact]
	public void Claims_pay_each_reward_type_and_scraps_past_the_top_costume_level_become_gems()
	{
		World.Start();
		PersistantData data = PersistantData.Data;
		int scrapEvents = 0;
		Events.costumeScrapsGained += (costume, scraps) => scrapEvents += scraps;
		// Gold of 15 with multiplier 2 pays 30. Ammo is added on top of the weapon's starting
		// ammo.
		LevelReward gold = Reward(Type.GOLD, 15);
		gold.multiplier = 2;
		Rewards.ClaimReward(gold);
		Rewards.ClaimReward(Reward(Type.GEMS, 3));
		Rewards.ClaimReward(Reward(Type.AMMO, 7, "shotgun"));
		Rewards.ClaimReward(Reward(Type.COSTUME_SCRAPS, 4, "Jane"));
		Assert.Equal(new[] { 30, 3, Definitions.game.startAmmo + 7, 4 }, new[] { data.gold, data.gems, data.weapons["shotgun"].ammo, data.costumes["Jane"].scraps });

		// Once Jane is at level 2, all 5 new scraps are expected to become gems, taking gems from
		// 3 to 8 while scraps stay at 4. The scrap event still reports them, so its total is 4 + 5
		// = 9.
		data.costumes["Jane"].level = 2;
		Rewards.ClaimReward(Reward(Type.COSTUME_SCRAPS, 5, "Jane"));
		Assert.Equal(new[] { 8, 4, 9 }, new[] { data.gems, data.costumes["Jane"].scraps, scrapEvents });
	}

	[Fact]
	public void Level_rewards_are_drawn_by_their_weights_leaving_out_ammo_of_locked_weapons_and_repeats_pay_doubled()
	{
		World.StartLevel("graveyard_1");
		Random.InitState(5);
		// The weights are 1, 2, 1 and 50. The crossbow is still locked here, so its entry is
		// expected to be dropped.
		var list = new List<LevelReward> { Reward(Type.GOLD, 1, "", 1), Reward(Type.GEMS, 1, "", 2), Reward(Type.AMMO, 1, "shotgun", 1), Reward(Type.AMMO, 1, "crossbow", 50) };
		var draws = Enumerable.Range(0, 4000).Select(i => Rewards.SelectReward(list)).ToList();
		// SelectReward removes the locked crossbow entry from the list passed in, leaving 3.
		Assert.Equal(3, list.Count);
		foreach (LevelReward reward in list)
			Assert.InRange(draws.Count(d => d == reward), 1000 * reward.percentChance - 150, 1000 * reward.percentChance + 150);
		// With only locked-weapon ammo on offer, nothing can be drawn and null is returned.
		Assert.Null(Rewards.SelectReward(new List<LevelReward> { Reward(Type.AMMO, 1, "crossbow", 50) }));

		// The level-end draw repeats its one item; doubled by video, each copy pays double.
		int goldBefore = PersistantData.Data.gold;
		// The argument 3 repeats the single item. Three copies of 50 gold, each doubled by the
		// video to 100, pay 300.
		Rewards.GenerateLevelReward(new List<LevelReward> { Reward(Type.GOLD, 50, "", 1) }, 3);
		RewardView view = UnityEngine.Object.FindObjectOfType<RewardView>();
		Assert.Equal(RewardView.State.Claim, view.state);
		view.buttonVideo.Click();
		World.Run(1);
		view.buttonClose.Click();
		Assert.Equal(goldBefore + 300, PersistantData.Data.gold);
		// After the claim, the stored reward's multiplier is back at 1.
		Assert.Equal(1, Rewards.GetReward()[0].multiplier);
	}

	/// <summary>
	/// Stores the last check as an OLE Automation date string, or as an empty string for none,
	/// together with the streak. It then asks RewardController for the spin count.
	/// </summary>
	static int Spins(DateTime? lastCheck, int streak)
	{
		PlayerPrefs.SetString("when", lastCheck == null ? "" : lastCheck.Value.ToOADate().ToString());
		PlayerPrefs.SetInt("streak", streak);
		return RewardController.ResolveSpinCount();
	}

	[Fact]
	public void The_daily_spin_streak_counts_calendar_days()
	{
		World.Start();
		DateTime today = DateTime.Today;
		// No recorded check gives no spins, and neither does a check already made today.
		Assert.Equal(0, Spins(null, 3));
		Assert.Equal(0, Spins(today, 3));
		// A check yesterday extends a streak of 3 to 4, but a streak of 7 is expected to stay at
		// 7.
		Assert.Equal(4, Spins(today.AddDays(-1), 3));
		Assert.Equal(7, Spins(today.AddDays(-1), 7));
		Assert.Equal(1, Spins(today.AddDays(-2).AddHours(23.9), 3)); // a day skipped, under 48 hours ago
		// A check a month ago restarts the streak at 1.
		Assert.Equal(1, Spins(today.AddMonths(-1), 3));

		// A claim keeps the streak; a second check the same day has no spins.
		Assert.Equal(4, Spins(today.AddDays(-1), 3));
		RewardController.OnDailyRewardClaimed();
		Assert.Equal(0, RewardController.ResolveSpinCount());
		// The claim keeps the streak of 4 in the streak pref.
		Assert.Equal(4, PlayerPrefs.GetInt("streak", 0));
	}
}
