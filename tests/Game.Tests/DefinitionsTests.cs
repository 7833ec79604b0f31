using Xunit;

public class DefinitionsTests
{
	[Fact]
	public void Definitions_load_from_the_shipped_data()
	{
		World.Reset();
		Definitions.make_sure_defs_are_loaded(true);

		Assert.True(Definitions.enemy("bigfoot").boss);
		Assert.Equal("prefabs/enemies/coyote", Definitions.enemy("coyote").prefab_id);
		Assert.Equal("pellet", Definitions.weapon("shotgun").bullet);
		Assert.IsType<ImmediateBulletDefinition>(Definitions.bullet("pellet"));
		Assert.IsType<MaterialBulletDefinition>(Definitions.bullet("bolt"));
		Assert.NotNull(Definitions.modifier("slow"));
		Assert.NotNull(Definitions.effect("explosion"));
		Assert.NotNull(Definitions.power("frenzy"));
		Assert.NotEmpty(StreakData.instance.counters);
		Assert.NotEmpty(Definitions.shop.categorizedItems[ShopCategory.Weapons]);
		Assert.Contains("graveyard_survival", Definitions.allLevels.Keys);
		Assert.NotEmpty(Campaign.instance.locations);

		Assert.Null(Definitions.enemy("no_such_enemy"));
		Assert.Null(Definitions.weapon("no_such_weapon"));
		Assert.Null(Definitions.bullet("no_such_bullet"));
		Assert.Null(Definitions.modifier("no_such_modifier"));
		Assert.Null(Definitions.power("no_such_power"));
	}
}
