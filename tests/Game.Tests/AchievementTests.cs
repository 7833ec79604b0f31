/*
 * Drives achievements through purchases, power use and saved progress, and checks three outputs
 * together: the ids reported to GameCenterPlatform.reported, the ach_ pop-up objects in the scene,
 * and the counts in PersistantData.Data.achievements. Pop-ups are read back by object name, so
 * each step expects at most one visible and advances the world to let it go. The last test seeds
 * saved counts before building the persistent scene, then opens the achievements screen and leaves
 * it with a simulated tap.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using Xunit;

public class AchievementTests
{
	static string[] Popups()
	{
		// Strips "(Clone)" so instantiated pop-ups compare equal to achievement ids; gives an
		// empty array when none is showing.
		return Object.FindObjectsOfType<GameObject>().Where(g => g.name.StartsWith("ach_")).Select(g => g.name.Replace("(Clone)", "")).ToArray();
	}

	/// <summary>The pop-up shown goes by itself after its few seconds.</summary>
	static void ClosePopup()
	{
		// Relies on 100 World.Run steps outlasting the pop-up's lifetime, so the next queued
		// pop-up, if any, is up afterwards.
		World.Run(100);
	}

	/// <summary>
	/// List.Find gives null for an id not in the shop, and that null is what requestBuy would then
	/// get.
	/// </summary>
	static void Buy(string id) { GlobalEventManager.Events.requestBuy(Definitions.shop.items.Find(i => i.id == id)); }

	[Fact]
	public void Buying_a_power_and_using_it_on_the_train_level_unlock_achievements_posted_to_game_center()
	{
		World.StartLevel("graveyard_train");
		PersistantData.Data.gold = 1000;
		Buy("unlock_stampede");
		for (int i = 0; i < 3; i++) GlobalEventManager.Events.requestPowerUse(PersistantData.Data.powers["stampede"]);
		World.Run(1);

		// Both achievements are reported in unlock order, yet only the stampede unlock has a
		// pop-up up at this point.
		Assert.Equal(new[] { "ach_stampede_unlock", "ach_cows_train" }, GameCenterPlatform.reported.Keys);
		Assert.Equal(new[] { "ach_stampede_unlock" }, Popups());
		Assert.Equal(3, PersistantData.Data.achievements["ach_cows_train"]);
	}

	[Fact]
	public void Purchases_before_any_level_unlock_and_pop_ups_show_one_at_a_time_in_unlock_order_and_the_score_screen_clears_them()
	{
		World.Start();
		PersistantData.Data.gold = 5000;
		PersistantData.Data.gems = 100;
		Buy("unlock_stampede");
		Buy("unlock_frenzy");
		Assert.Equal(new[] { "ach_stampede_unlock", "ach_frenzy_unlock", "ach_all_power_unlock" }, GameCenterPlatform.reported.Keys);
		Assert.Equal(new[] { "ach_stampede_unlock" }, Popups());
		// A destroyed object that is not the current pop-up must not advance the queue.
		AchievementsManager.instance.AchievementDestroyed(new GameObject("stale"));
		Assert.Equal(new[] { "ach_stampede_unlock" }, Popups());
		ClosePopup();
		Assert.Equal(new[] { "ach_frenzy_unlock" }, Popups());
		ClosePopup();
		Assert.Equal(new[] { "ach_all_power_unlock" }, Popups());
		ClosePopup();
		Assert.Empty(Popups());

		// An achieved unlock neither counts again nor shows.
		Buy("unlock_frenzy");
		Assert.Empty(Popups());
		// The count stays at 2 from the two earlier purchases; a repeat purchase adds nothing.
		Assert.Equal(2, PersistantData.Data.achievements["ach_all_power_unlock"]);

		Buy("unlock_crossbow");
		Buy("unlock_grenade_launcher");
		Assert.Equal(new[] { "ach_crossbow_unlock" }, Popups());
		// The score screen removes the crossbow pop-up and the queued grenade launcher one. The
		// next purchase then shows its own pop-up at once.
		EventManager.PostEvent(EventManager.EType.SCORE_SCREEN_APPEAR, null);
		World.Run(1);
		Assert.Empty(Popups());
		Buy("upgrade_shotgun");
		Assert.Equal(new[] { "ach_shotgun_all" }, Popups());
	}

	[Fact]
	public void The_screen_shows_saved_progress_on_its_plates_shares_the_asked_one_and_hides_on_exit()
	{
		// Progress saved before this launch.
		World.Reset();
		PersistantData.Data.achievements["ach_stampede_unlock"] = 1;
		PersistantData.Data.achievements["ach_cows_train"] = 2;
		// The counts are written before the persistent scene is built, so the screen finds them as
		// saved progress.
		Scenes.BuildPersistent();
		World.Run(1);
		PersistantData.Data.goToAchievements = true;
		PlayerPrefs.SetString("sharingAchId", "ach_stampede_unlock");
		AchievementsScreen screen = AchievementsScreen.instance;
		Assert.False(screen.gameObject.activeSelf);

		screen.Show();
		AchievementPlate stampede = screen.achievementsList.First(p => p.name == "ach_stampede_unlock");
		AchievementPlate cows = screen.achievementsList.First(p => p.name == "ach_cows_train");
		// Labels read achieved over required: stampede needs 1 and has 1, cows on the train needs
		// 3 and has 2.
		Assert.Equal(new[] { "1/1", "2/3" }, new[] { stampede.progressLabel.text, cows.progressLabel.text });
		Assert.Equal(new[] { true, false, false, false },
			new[] { stampede.achievedMark.activeSelf, stampede.shareButton.activeSelf, cows.achievedMark.activeSelf, cows.shareButton.activeSelf });
		// Show consumed both requests set above: it recorded one share of the stampede achievement
		// and cleared goToAchievements.
		Assert.Equal(1, PersistantData.Data.achievements["ach_stampede_unlock_social"]);
		Assert.False(PersistantData.Data.goToAchievements);

		// A tap on the exit button, which the screen's camera sees in the middle of the screen.
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })
		{
			// Began and Ended on separate steps at the same finger and point make one tap.
			Input.touches = new[] { new Touch { fingerId = 1, phase = phase, position = new Vector2(Screen.width / 2, Screen.height / 2) } };
			World.Run(1);
		}
		Assert.False(screen.gameObject.activeSelf);
	}
}
