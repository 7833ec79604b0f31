/*
 * Checks that a level comes up ready to play, first through World.StartLevel and then by loading
 * the level scene directly and giving its Level a descriptor. Each run then holds the right arrow
 * and advances frames, to show that the level clock and the player move.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
	[Fact]
	public void A_level_starts_with_its_spawners_triggers_background_and_running_clock()
	{
		Level level = World.StartLevel("graveyard_1");

		Assert.Equal("graveyard_1", level.levelDescriptor.name);
		Assert.NotNull(PlayerController.Player);
		Assert.NotNull(HUDController.HUD);
		Assert.NotEmpty(Object.FindObjectsOfType<SpawnPoint>());
		Assert.NotEmpty(Object.FindObjectsOfType<Trigger>());
		Assert.NotNull(GameObject.Find("Background"));
		Assert.Equal(1, PersistantData.Data.levels["graveyard_1"].started);

		Input.Press(KeyCode.RightArrow);
		World.Run(60);
		Assert.True(level.levelTimer > 0f);
		Assert.True(PlayerController.Player.transform.position.x > 10f);
	}

	[Fact]
	public void A_level_scene_opened_with_no_campaign_level_plays_the_descriptor_it_holds()
	{
		World.Start();
		SceneManager.LoadScene("graveyard");
		World.Run(1);
		Level level = Object.FindObjectOfType<Level>();
		// The descriptor is set after the scene's first frame but before the start screen is
		// tapped, so the level plays graveyard_1 from a bare scene load.
		level.levelDescriptor = Definitions.allLevels["graveyard_1"];
		World.Run(2);
		Scenes.Tap(false);
		Input.Press(KeyCode.RightArrow);
		World.Run(30);
		Input.Release(KeyCode.RightArrow);
		World.Run(30 * 20);
		Assert.True(level.levelTimer > 19f);
	}
}
