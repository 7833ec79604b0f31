/*
 * Checks the ad layer from both ends: the revive screen offered on death, and the AdsProvider
 * behind it. The provider's private list is read by reflection to count displays per network. The
 * theory makes one network ready at a time through its static ready flag, steers outcomes through
 * each stub's static result fields before calling ShowVideo, and counts the rewarded and failed
 * callbacks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using FyberPlugin;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class AdsTests
{
	static IAdProvider Provider(int index)
	{
		// Reads the private provider list; the theory expects index i to be the network whose
		// ready flag case i sets.
		return ((List<IAdProvider>)typeof(AdsProvider).GetField("_providers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AdsProvider.instance))[index];
	}

	static void Die()
	{
		// The damage is far above any health, so one call kills the player.
		PlayerController.Player.ReceiveDamage(new GenericDamage(Vector3.zero, 100000), 1f);
		World.Run(2);
	}

	[Fact]
	public void A_death_offers_a_video_that_revives_and_the_map_shows_the_scheduled_interstitial()
	{
		World.StartLevel("graveyard_1");
		ReviveScreenView screen = HUDController.HUD.reviveScreen;
		Die();
		Assert.True(screen.gameObject.activeSelf);
		Assert.Equal("Video Revive!", screen.labelTitle.text);

		screen.buttonRevive.Click();
		World.Run(2);
		Assert.False(screen.gameObject.activeSelf);
		Assert.Equal(PlayerController.Player.maxHealth, PlayerController.Player.currentHealth);
		Assert.Equal(1, Provider(0).numberOfVideosDisplayed);

		LevelLogic.instance.level_complete();
		World.Run(3);
		// Finishing the level shows one interstitial; loading the campaign screen afterwards must
		// not show a second.
		Assert.Equal(1, Provider(0).numberOfInterstitialsDisplayed);
		Transitioner.load_campaign_screen();
		World.Run(3);
		Assert.Equal(1, Provider(0).numberOfInterstitialsDisplayed);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)]
	[InlineData(2, true)]
	[InlineData(3, true)]
	[InlineData(4, false)]
	public void Each_provider_shows_its_videos_up_to_its_cap_and_hands_on_the_outcome(int index, bool reportsFailure)
	{
		World.Reset(false);
		switch (index)
		{
			case 0: Advertisement.ready = true; break;
			case 1: Chartboost.ready = true; break;
			case 2: Vungle.ready = true; break;
			case 3: Fyber.ready = true; break;
			case 4: Supersonic.ready = true; break;
		}
		Scenes.BuildPersistent();
		World.Run(1);
		AdsProvider ads = AdsProvider.instance;
		int rewarded = 0, failed = 0;
		ads.onVideoRewarded += () => rewarded++;
		ads.onVideoFailedToDisplay += () => failed++;
		Assert.True(ads.HasVideo());

		Advertisement.outcome = ShowResult.Skipped;
		Chartboost.completes = Vungle.completedView = Supersonic.rewarded = false;
		Fyber.status = AdStatus.ERROR;
		ads.ShowVideo(string.Empty);
		// A failed view never rewards; only networks 0, 2 and 3 pass the failure on as a callback.
		Assert.Equal((0, reportsFailure ? 1 : 0), (rewarded, failed));

		Advertisement.outcome = ShowResult.Finished;
		Chartboost.completes = Vungle.completedView = Supersonic.rewarded = true;
		Fyber.status = AdStatus.OK;
		ads.ShowVideo(string.Empty);
		ads.ShowVideo(string.Empty);
		Assert.Equal(2, rewarded);
		// The count of 3 includes the failed view, and three is the cap, so HasVideo turns false.
		Assert.Equal(3, Provider(index).numberOfVideosDisplayed);
		Assert.False(ads.HasVideo());
		ads.ShowVideo(string.Empty);
		// With no video left, every network reports a failure. For example, network 1 goes from 0
		// to 1 failures here, network 0 from 1 to 2.
		Assert.Equal((2, reportsFailure ? 2 : 1), (rewarded, failed));
	}

	[Fact]
	public void Without_a_video_the_revive_costs_gems_and_the_screen_switches_when_a_video_is_ready()
	{
		World.StartLevel("graveyard_1", false);
		ReviveScreenView screen = HUDController.HUD.reviveScreen;
		Die();
		Assert.Equal("Revive for Gems!", screen.labelTitle.text);
		// The label reads price over gems held: 5 gems asked, 0 owned.
		Assert.Equal("5 / 0", screen.labelRevive.text);

		screen.buttonRevive.Click();
		// Without enough gems, the tap opens the promotion panel offering the gems pack and hard
		// mode, and the revive screen stays up.
		Assert.Equal(new[] { "gems_small", "hard_mode" }, Object.FindObjectOfType<PromotionView>().scrollRect.content.GetComponentsInChildren<ShopCard>().Select(c => c.id));
		Assert.True(screen.gameObject.activeSelf);

		PersistantData.Data.gems = 7;
		Assert.Equal("5 / 7", screen.labelRevive.text);
		screen.buttonRevive.Click();
		World.Run(1);
		// With 7 gems held, the 5-gem revive leaves 2.
		Assert.Equal(2, PersistantData.Data.gems);
		Assert.False(screen.gameObject.activeSelf);
		Assert.Equal(PlayerController.Player.maxHealth, PlayerController.Player.currentHealth);

		Die();
		Advertisement.ready = true;
		World.Run(60);
		// With the player dead again, a video that becomes ready switches the offer within the 60
		// steps.
		Assert.Equal("Video Revive!", screen.labelTitle.text);
	}
}
