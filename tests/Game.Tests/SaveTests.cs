/*
 * Checks that the profile survives a simulated restart. Restart clears PersistantData's private
 * static cache by reflection and reloads PlayerPrefs, so the next Data access reads the saved
 * files. Tests cover a fresh profile matching every definition, currency and score events, saved
 * purchases and prefs, an older save that lacks a newer level, and the separate key-value
 * Persistence profiles. ProfileVars reads the private dictionary behind those profiles by
 * reflection.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveTests
{
	/// <summary>A restart of the game: the profile and the prefs are read from their files again.</summary>
	static PersistantData Restart()
	{
		// Both steps are needed. Without clearing _data, Data would hand back the object already
		// in memory, and the assertions would pass without any save being read.
		typeof(PersistantData).GetField("_data", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		PlayerPrefs.Reload();
		return PersistantData.Data;
	}

	static Dictionary<string, int> ProfileVars()
	{
		// vars is a non-public static property, and null means no profile is loaded. The
		// dictionary returned is the live one, so later selects change what it holds.
		object vars = typeof(Persistence).GetProperty("vars", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		return vars == null ? null : (Dictionary<string, int>)vars.GetType().GetField("_dict").GetValue(vars);
	}

	static void Buy(string id) { GlobalEventManager.Events.requestBuy(Definitions.shop.items.Find(i => i.id == id)); }

	[Fact]
	public void A_fresh_profile_covers_the_definitions_and_purchases_and_prefs_survive_a_restart()
	{
		World.Start();
		PersistantData data = PersistantData.Data;
		Assert.Equivalent(Definitions.allLevels.Keys, data.levels.Keys);
		Assert.Equivalent(Definitions.all_weapons.Select(w => w.id), data.weapons.Keys);
		Assert.Equivalent(Definitions.powers.powers.Select(p => p.id), data.powers.Keys);
		Assert.Equivalent(Definitions.costumes.costumes.Select(c => c.id), data.costumes.Keys);

		List<string> changes = new List<string>();
		GlobalEventManager.Events.currencyChanged += (type, amount) => changes.Add(type + " " + amount);
		GlobalEventManager.Events.scoreChanged += amount => changes.Add("Score " + amount);
		data.gold += 1000;
		data.gems += 20;
		data.score += 10;
		Buy("unlock_crossbow");
		Buy("unlock_frenzy");
		// The expected order is the three direct changes, then the crossbow costing 500 gold, then
		// frenzy costing 10 gems.
		Assert.Equal(new[] { "Soft 1000", "Hard 20", "Score 10", "Soft -500", "Hard -10" }, changes);
		// careerGold counts gold gained and is not reduced by the 500 spent.
		Assert.Equal(1000, data.careerGold);
		// Resolving and then claiming writes the when pref, whose value must be unchanged after
		// PlayerPrefs reloads.
		RewardController.ResolveSpinCount();
		RewardController.OnDailyRewardClaimed();
		string when = PlayerPrefs.GetString("when");

		PersistantData saved = Restart();
		Assert.Equal(new[] { 500, 10, 1000 }, new[] { saved.gold, saved.gems, saved.careerGold });
		Assert.True(saved.weapons["crossbow"].unlocked && saved.powers["frenzy"].unlocked);
		Assert.Equal(when, PlayerPrefs.GetString("when"));
	}

	[Fact]
	public void The_save_keeps_slots_progress_and_stats_and_an_old_save_gains_new_entries()
	{
		World.Start();
		PersistantData data = PersistantData.Data;
		data.weapons["shotgun"].ammo = 5;
		// The powers fill the selected slots in turn. Clearing stampede leaves null in its slot
		// with frenzy in slot 1, and a second clear of it returns false.
		Assert.True(data.AddPowerId("stampede") && data.AddPowerId("frenzy") && data.ClearPowerId("stampede"));
		Assert.False(data.ClearPowerId("stampede"));
		data.levels["graveyard_1"].stars[2] = 1;
		// One upgrade is expected to leave Nurse at level 0 after loading.
		data.UpgradeCostume(data.costumes["Nurse"]);
		data.achievements["ach_cows_train"] = 2;
		data.tutorialSteps.Add(TutorialStep.Mission);
		data.missions[0].count = 3;
		data.Save();
		// A profile saved before the survival level existed.
		string path = Path.Combine(Application.persistentDataPath, "save.json");
		// Renaming the key in the saved JSON removes graveyard_survival from the file. The load is
		// then expected to add a fresh entry for it with completed 0.
		File.WriteAllText(path, File.ReadAllText(path).Replace("\"graveyard_survival\"", "\"gone\""));

		PersistantData saved = Restart();
		Assert.Equal(new[] { null, "frenzy", null }, saved.selectedPowers);
		Assert.Equal(5, saved.weapons["shotgun"].ammo);
		Assert.Equal(new[] { 0, 0, 1 }, saved.levels["graveyard_1"].stars);
		Assert.Equal(0, saved.levels["graveyard_survival"].completed);
		Assert.Equal(0, saved.costumes["Nurse"].level);
		// Definition references are expected to be set on the loaded entries.
		Assert.NotNull(saved.costumes["Nurse"].costumeDefinition);
		Assert.NotNull(saved.powers["frenzy"].definition);
		Assert.Equal(2, saved.achievements["ach_cows_train"]);
		Assert.True(saved.tutorialSteps.Has(TutorialStep.Mission));
		Assert.Equal(3, saved.missions[0].count);
	}

	[Fact]
	public void Persistence_reads_key_value_lines_of_the_selected_profile()
	{
		World.Reset();
		// Lines that are blank, lack "=" or have a non-integer value are skipped. Spaces around
		// key and value are trimmed, "a=5=7" gives 5, and the later gold=130 wins over gold=120.
		File.WriteAllLines(Path.Combine(Application.persistentDataPath, "slot"),
			new[] { "gold=120", "", "   ", "no separator", "gems = 7", "bad=x", "a=5=7", "gold=130" });
		// DEFAULT is the file read when the profile name is null.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "DEFAULT"), "hp=3");

		Persistence.select_profile("slot");
		Assert.True(Persistence.varsLoaded);
		Assert.Equal(new Dictionary<string, int> { { "gold", 130 }, { "gems", 7 }, { "a", 5 } }, ProfileVars());
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "slot"), "gold=1");
		// Selecting the same profile without override keeps the loaded values, so the rewritten
		// gold=1 is not read.
		Persistence.select_profile_no_override("slot");
		Assert.Equal(130, ProfileVars()["gold"]);

		Persistence.select_profile_no_override(null);
		Assert.Equal(new Dictionary<string, int> { { "hp", 3 } }, ProfileVars());
		// A profile with no file unloads the vars, leaving null.
		Persistence.select_profile("missing");
		Assert.False(Persistence.varsLoaded);
		Assert.Null(ProfileVars());
	}
}
