using UnityEngine;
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
}
