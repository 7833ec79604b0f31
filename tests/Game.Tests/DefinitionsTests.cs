/*
 * Loads the game's definition data and checks lookups, culture-independent number parsing, and
 * what a forced reload does with new files and duplicate ids. The second test copies the resource
 * tree into the persistent data path and adds duplicates and a new enemy there. It then points
 * Resources.root at the copy and captures console output to count the duplicate errors.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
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

		// Unknown ids give null rather than throwing.
		Assert.Null(Definitions.enemy("no_such_enemy"));
		Assert.Null(Definitions.weapon("no_such_weapon"));
		Assert.Null(Definitions.bullet("no_such_bullet"));
		Assert.Null(Definitions.modifier("no_such_modifier"));
		Assert.Null(Definitions.power("no_such_power"));

		// Decimals read the same on a device whose culture writes a decimal comma.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { Definitions.make_sure_defs_are_loaded(true); }
		finally { CultureInfo.CurrentCulture = culture; }
		// Under de-DE a culture-bound parse would misread the dot in the data; the value must
		// still come out as 0.1.
		Assert.Equal(0.1f, ((MaterialBulletDefinition)Definitions.bullet("bolt")).variation);
	}

	[Fact]
	public void A_forced_reload_rebuilds_the_lists_and_drops_duplicate_ids_with_a_log()
	{
		World.Reset();
		string root = Path.Combine(Application.persistentDataPath, "Resources"), defs = Path.Combine(root, "definitions");
		foreach (string f in Directory.GetFiles(Resources.root, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(root, Path.GetRelativePath(Resources.root, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		// The copies begin with an XML declaration and a comment.
		foreach (string f in new[] { "enemies/coyote", "weapons/shotgun", "bullets/bolt", "fx/explosion" })
			File.WriteAllText(Path.Combine(defs, f + "_copy.xml"), "<?xml version=\"1.0\"?>\n<!-- copy -->\n" + File.ReadAllText(Path.Combine(defs, f + ".xml")));
		// The wolf file is the coyote file with every "coyote" replaced, so it adds one enemy
		// under a new id.
		File.WriteAllText(Path.Combine(defs, "enemies/wolf.xml"), File.ReadAllText(Path.Combine(defs, "enemies/coyote.xml")).Replace("coyote", "wolf"));
		Resources.root = root;

		Definitions.make_sure_defs_are_loaded();
		// Without the force flag, the already-loaded definitions stay, so files added since are
		// not read.
		Assert.Null(Definitions.enemy("wolf"));

		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try { Definitions.make_sure_defs_are_loaded(true); }
		finally { Console.SetOut(console); }

		Assert.NotNull(Definitions.enemy("wolf"));
		// The counts include the wolf but none of the four copies, which were dropped as
		// duplicates.
		Assert.Equal(new[] { 4, 3, 6, 1 }, new[] { Definitions.all_enemies.Count, Definitions.all_weapons.Count, Definitions.all_bullets.Count, Definitions.all_effects.Count });
		// Splitting on the phrase gives one more piece than it occurs, so this counts one error
		// per copy.
		Assert.Equal(4, log.ToString().Split("Error! Multiple").Length - 1);
		foreach (string id in new[] { "coyote", "shotgun", "bolt", "explosion" })
			Assert.Matches("same id\\W*" + id, log.ToString());
	}
}
