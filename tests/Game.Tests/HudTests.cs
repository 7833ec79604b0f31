/*
 * Plays levels and checks what the HUD shows and how its buttons act, driving the game through
 * EventTrigger entries, simulated keys and global events, and advancing it with World.Run. Buttons
 * the level does not place are built with Scenes.Build under the HUD or the pause panel. Results
 * are read back from HUD labels, PersistantData.Data and the active scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J13: the HUD the level spawns, its screens and buttons.</summary>
public class HudTests
{
	static void Press(Component view, EventTriggerType type = EventTriggerType.PointerDown)
	{
		// Runs the entries of the view's EventTrigger for the type, with empty event data, as a
		// pointer event would.
		view.GetComponent<EventTrigger>().Execute(type, new BaseEventData());
	}

	static void Kill() { PlayerController.Player.ReceiveDamage(new GenericDamage(Vector3.zero, 1000), 1f); }

	[Fact]
	public void The_hud_shows_the_story_and_goals_follows_play_and_ends_with_stars_and_reward()
	{
		World.Start();
		PersistantData.Data.AddPowerId("stampede");
		Campaign.LoadLevel(Campaign.instance.levels.Find(l => l.levelID == "graveyard_1"));
		World.Run(3);
		HUDController hud = HUDController.HUD;
		ObjectiveScreenView screen = hud.objectiveScreen;
		Assert.StartsWith("The dead", hud.storyReader.text.text);
		hud.storyReader.buttonClose.onClick.Invoke();
		Assert.Equal("Finish within 3 minutes", screen.objective2.text);
		Press(screen.maskTrigger);
		Input.Press(KeyCode.RightArrow);
		// Right and Space are held together for 60 steps, then Space is let go.
		Input.Press(KeyCode.Space);
		World.Run(60);
		Input.Release(KeyCode.Space);
		Assert.Equal(1f, hud.canvasGroup.alpha);
		// This expected text holds only while the timer is under 10 seconds: 7.4 gives "0:07".
		Assert.Equal("0:0" + (int)Level.current.levelTimer, hud.timer.text);
		Assert.Equal(PlayerController.Player.currentWeapon.current_ammo_count.ToString(), hud.ammoCount.text);

		PersistantData.Data.current.EarnGold(5);
		PlayerController.Player.ReceiveDamage(new GenericDamage(Vector3.zero, 30), 1f);
		GlobalEventManager.Events.requestMessageDisplay("+5", Color.green, PlayerController.Player.transform, true);
		LevelLogic.instance.display_text("Watch out!", "");
		Press(hud.powerButton1);
		Press(hud.kickCooldown);
		Press(hud.kickCooldown, EventTriggerType.PointerUp);
		World.Run(20);
		Assert.Equal(PersistantData.Data.gold.ToString(), hud.currencyCount.text);
		// 30 damage must leave the bar at 0.7 of full, compared to three decimals.
		Assert.Equal(0.7f, hud.healthBar.fillAmount, 3);
		Assert.Equal("+5", hud.GetComponentInChildren<PofyTools.ScreenInfo>().GetComponentInChildren<UnityEngine.UI.Text>().text);
		Assert.True(hud.levelMessage.gameObject.activeSelf);
		Assert.InRange(hud.powerButton1.cooldown, 0.9f, 0.99f);
		// A kick press and release just now should leave its cooldown partly run down.
		Assert.InRange(hud.kickCooldown.cooldown, 0.1f, 0.9f);

		World.Run(80);
		Assert.Null(hud.GetComponentInChildren<PofyTools.ScreenInfo>());
		// Eighty more steps must clear both the floating "+5" and the level message.
		Assert.False(hud.levelMessage.gameObject.activeSelf);
		Enemy raccoon = Object.Instantiate(Resources.Load<GameObject>("prefabs/enemies/raccoon")).GetComponent<Enemy>();
		raccoon.inherit_definition(Definitions.enemy("raccoon"));
		// The raccoon is placed 3 units to the player's right, close enough for the paw prompt to
		// appear.
		raccoon.transform.position = PlayerController.Player.transform.position + Vector3.right * 3f;
		World.Run(30);
		Assert.True(hud.pawContainer.activeSelf);
		Press(hud.kickCooldown);
		World.Run(20);
		Assert.False(hud.pawContainer.activeSelf);

		LevelLogic.instance.start_victory();
		hud.storyReader.buttonClose.onClick.Invoke();
		Assert.False(screen.star1.enabled);
		World.Run(20);
		Assert.True(screen.star3.enabled);
		Assert.Equal("star", screen.star3.sprite.name);
		Press(screen.maskTrigger);
		Assert.Equal(3, PersistantData.Data.allStars);
		// Three stars mean four rewards drawn, one more than the stars.
		Assert.Equal(4, RewardController.Rewards.GetReward().Length);
	}

	[Fact]
	public void The_clock_shows_minutes_and_two_digit_seconds_and_survival_shows_the_score_instead()
	{
		World.StartLevel("graveyard_1");
		HUDController hud = HUDController.HUD;
		// Seconds are truncated and padded: 9.99 gives "0:09", 65 gives "1:05", and 600.5 gives
		// "10:00".
		foreach (var (time, text) in new[] { (0f, "0:00"), (9.99f, "0:09"), (65f, "1:05"), (600.5f, "10:00") })
		{
			GlobalEventManager.Events.levelTimeChanged(time);
			Assert.Equal(text, hud.timer.text);
		}

		World.StartLevel("graveyard_survival");
		hud = HUDController.HUD;
		Assert.Equal("SCORE:", hud.timerLabel.text);
		PersistantData.Data.score += 7;
		GlobalEventManager.Events.levelTimeChanged(65f);
		// In survival the timer label shows the score, 7, and ignores the 65 seconds passed in.
		Assert.Equal("7", hud.timer.text);
	}

	[Theory]
	[InlineData("graveyard_1", 60, 2)]
	[InlineData("graveyard_survival", 0, 0)]
	public void The_end_screen_counts_the_stars_earned_and_draws_one_reward_more(string levelId, int damage, int stars)
	{
		World.StartLevel(levelId);
		if (damage > 0) PlayerController.Player.ReceiveDamage(new GenericDamage(Vector3.zero, damage), 1f);
		GlobalEventManager.Events.requestObjectiveScreen(ObjectiveScreenView.State.End);
		Press(HUDController.HUD.objectiveScreen.maskTrigger);
		Assert.Equal(stars, PersistantData.Data.allStars);
		Assert.Equal(stars + 1, RewardController.Rewards.GetReward().Length);
	}

	[Fact]
	public void Pause_resume_and_retry_buttons_act_and_leaving_asks_through_the_dialog_first()
	{
		Level level = World.StartLevel("graveyard_1");
		HUDController hud = HUDController.HUD;
		DialogView dialog = Object.FindObjectOfType<DialogView>();
		PauseButtonView pause = Scenes.Build<PauseButtonView>("Pause", hud.transform);
		ResumeButtonView resume = Scenes.Build<ResumeButtonView>("Resume", hud.pausePanel.transform);
		RetryLevelButtonView retry = Scenes.Build<RetryLevelButtonView>("Retry", hud.pausePanel.transform);

		Press(pause);
		World.Run(4);
		Assert.True(hud.pausePanel.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pause.visual.localScale.x > 1.1f);
		World.Run(10);
		// The pause visual swells past 1.1 on press and settles back to 1 within the following ten
		// steps.
		Assert.Equal(1f, pause.visual.localScale.x);
		Press(retry);
		Assert.StartsWith("Are you sure you want to restart", dialog.message.text);
		dialog.buttonCancel.onClick.Invoke();
		World.Run(2);
		Assert.False(DialogService.IsDialogShowing);
		// Cancel closes the dialog and keeps the same level running.
		Assert.Same(level, Level.current);
		Press(resume);
		Assert.False(hud.pausePanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		Press(retry);
		dialog.buttonConfirm.onClick.Invoke();
		World.Run(3);
		Assert.NotSame(level, Level.current);
		// Confirm loads a new level instance and counts a second start.
		Assert.Equal(2, PersistantData.Data.levels["graveyard_1"].started);

		// Back to menu and back to shop ask first, then fail the level; only the shop goes straight to the shop, and the map opens it.
		for (int failed = 1; failed <= 2; failed++)
		{
			bool shop = failed == 2;
			if (shop)
			{
				Campaign.LoadLevel(Campaign.instance.levels.Find(l => l.levelID == "graveyard_1"));
				World.Run(3);
			}
			// Round 1 uses the menu button; round 2 reloads the level first and uses the shop
			// button. Each round adds one failure to graveyard_1.
			Press(shop ? Scenes.Build<BackToShopButtonView>("Shop", HUDController.HUD.transform) : Scenes.Build<BackToMenuButtonView>("Menu", HUDController.HUD.transform));
			Assert.StartsWith("Are you sure you want to go back to " + (shop ? "shop" : "menu"), dialog.message.text);
			dialog.buttonConfirm.onClick.Invoke();
			World.Run(2);
			Assert.Equal("campaign_screen", SceneManager.GetActiveScene().name);
			Assert.Equal(shop, PersistantData.Data.straightToShop);
			Assert.Equal(failed, PersistantData.Data.levels["graveyard_1"].failed);
			PromotionView panel = dialog.transform.parent.GetComponentInChildren<PromotionView>(true);
			Assert.Equal(shop, panel.gameObject.activeSelf);
			Assert.Equal(shop, panel.scrollRect.content.GetComponentsInChildren<ShopCard>().Any(c => c.id == "unlock_crossbow"));
		}
	}

	[Fact]
	public void A_held_movement_button_moves_the_player_until_released_and_a_slide_on_presses_it()
	{
		World.StartLevel("graveyard_1");
		MovementButtonView right = Scenes.Build<MovementButtonView>("Right", HUDController.HUD.transform);
		right.movement = Movement.Right;
		Transform player = PlayerController.Player.transform;
		float x = player.position.x;
		Press(right, EventTriggerType.PointerEnter);
		Input.Press(KeyCode.Mouse0);
		World.Run(2);
		// Entering the button before Mouse0 is held moves nothing.
		Assert.Equal(x, player.position.x);
		Press(right, EventTriggerType.PointerEnter);
		World.Run(10);
		// The move started by the second enter, with Mouse0 held, stops on release.
		Press(right, EventTriggerType.PointerUp);
		World.Run(1);
		Assert.True((x = player.position.x) > 1f);
		World.Run(5);
		Assert.Equal(x, player.position.x);

		// Pressed on the left button and slid onto the right one, the release that goes to the pressed
		// object lets go of the right one.
		MovementButtonView left = Scenes.Build<MovementButtonView>("Left", HUDController.HUD.transform);
		left.movement = Movement.Left;
		PointerEventData pointer = new PointerEventData { pointerPress = left.gameObject };
		left.GetComponent<EventTrigger>().Execute(EventTriggerType.PointerDown, pointer);
		right.GetComponent<EventTrigger>().Execute(EventTriggerType.PointerEnter, pointer);
		World.Run(10);
		Assert.True(player.position.x > x);
		// The release goes to the object that took the press, not the one under the pointer, and
		// must still stop the movement.
		pointer.pointerPress.GetComponent<EventTrigger>().Execute(EventTriggerType.PointerUp, pointer);
		World.Run(1);
		x = player.position.x;
		World.Run(5);
		Assert.Equal(x, player.position.x);
	}

	[Fact]
	public void Death_offers_a_revive_by_video_and_declining_shows_the_failed_screen_then_fails_the_level()
	{
		World.StartLevel("graveyard_1");
		HUDController hud = HUDController.HUD;
		ReviveScreenView revive = hud.reviveScreen;
		Kill();
		Assert.True(revive.gameObject.activeSelf);
		revive.buttonRevive.onClick.Invoke();
		World.Run(1);
		Assert.False(revive.gameObject.activeSelf);
		Assert.Equal(PlayerController.Player.maxHealth, PlayerController.Player.currentHealth);

		Kill();
		revive.Setup(ReviveScreenView.Type.Gems);
		// Switched to gems mode after this second death, the label shows red here.
		Assert.Equal(Color.red, revive.labelRevive.color);
		revive.buttonCancel.onClick.Invoke();
		Assert.Equal("FAILED!", hud.objectiveScreen.objective1.text);
		// Tapping past the failed screen fails the level and returns to the campaign map.
		Press(hud.objectiveScreen.maskTrigger);
		World.Run(2);
		Assert.Equal("campaign_screen", SceneManager.GetActiveScene().name);
		Assert.Equal(1, PersistantData.Data.levels["graveyard_1"].failed);
	}

	[Fact]
	public void The_pause_menu_prompts_before_acting_and_its_no_hides_the_prompt()
	{
		World.StartLevel("graveyard_1");
		GameObject prompt = new GameObject("ModalLayer");
		prompt.SetActive(false);
		// The prompt is a sibling named ModalLayer under the same Pause object, and the test
		// expects the menu to show and hide it.
		PauseMenu menu = Scenes.Build<PauseMenu>("Menu", prompt.transform.parent = new GameObject("Pause").transform);
		menu.SendMessage("replay");
		Assert.True(prompt.activeSelf);
		menu.userPromptNo();
		Assert.False(prompt.activeSelf);
		menu.SendMessage("menu");
		menu.userPromptYes();
		World.Run(2);
		Assert.Equal("campaign_screen", SceneManager.GetActiveScene().name);
		// Leaving through the pause menu does not set the straight-to-shop flag.
		Assert.False(PersistantData.Data.straightToShop);
	}
}
