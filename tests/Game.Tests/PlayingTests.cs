/*
 * Plays levels through the campaign and checks how spawns are chosen and timed. Load starts a
 * campaign level with the current profile and taps through its start screens. Enemies lists
 * enemies that have not died, and Spawner finds a SpawnPoint by its "SpawnPoint:" name. The first
 * test plays a level to the campaign screen while recording events, then replays it to a death and
 * a revive. The others check weighted picks and how spawners respond to time, distance and the
 * danger cap.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayingTests
{
	/// <summary>
	/// Counts ENEMY_KILLED through EventManager, so kills can be compared with GlobalEventManager's
	/// enemyKilled count.
	/// </summary>
	class KillListener : IEventListener
	{
		public int kills;
		public void EventTriggered(EventManager.EType type, object argument) { kills++; }
	}

	/// <summary>Starts the level with the profile as it is, taps through the start screens.</summary>
	static Level Load(string levelId)
	{
		Campaign.LoadLevel(Campaign.instance.levels.Find(l => l.levelID == levelId));
		World.Run(2);
		Scenes.Tap(false);
		World.Run(2);
		return Level.current;
	}

	static Enemy[] Enemies() { return Object.FindObjectsOfType<Enemy>().Where(e => !e.died).ToArray(); }

	static SpawnPoint Spawner(string id) { return GameObject.Find("SpawnPoint:" + id).GetComponent<SpawnPoint>(); }

	[Fact]
	public void A_level_is_played_to_completion_and_a_death_is_revived()
	{
		Random.InitState(7);
		World.Start();
		PersistantData data = PersistantData.Data;
		// The crossbow is unlocked, stocked and put in the second weapon slot, and stampede is
		// added as a power, so play can switch to both and use them.
		data.weapons["crossbow"].unlocked = true;
		data.weapons["crossbow"].ammo = 40;
		data.selectedWeapons[1] = "crossbow";
		data.AddPowerId("stampede");
		var seen = new List<string>();
		// ammo starts at 60 and keeps the lowest shotgun ammo seen, so a value below 60 shows the
		// shotgun was fired.
		int kills = 0, pickups = 0, hurtByPower = 0, ammo = 60;
		float firstSpawnX = -1f;
		KillListener listener = new KillListener();
		EventManager.RegisterListener(listener, EventManager.EType.ENEMY_KILLED);
		GlobalEventManager.Events.enemyKilled += d => kills++;
		GlobalEventManager.Events.weaponSwitched += w => seen.Add("weapon " + w.definition.id);
		GlobalEventManager.Events.meleeCooldownChanged += c => { if (c == 1f) seen.Add("melee"); };
		GlobalEventManager.Events.powerUsed += id => seen.Add("power " + id);
		GlobalEventManager.Events.requestLevelMessage += text => seen.Add("message " + text);
		int gems = data.gems;
		Level level = Load("graveyard_1");
		// The reward drawn at the end is gems: the claim changes the balance the revive screen watches.
		foreach (LevelReward reward in level.levelDescriptor.rewards)
			reward.percentChance = reward.rewardType == LevelReward.Type.GEMS ? 100 : 0;

		// Runs until the scene leaves graveyard, for at most 3000 frames: right is held, fire on
		// every other frame, X on every 40th frame and Tab once at frame 100.
		for (int frame = 0; frame < 3000 && SceneManager.GetActiveScene().name == "graveyard"; frame++)
		{
			Input.Press(KeyCode.RightArrow);
			if (frame % 2 == 0) Input.Press(KeyCode.Space); else Input.Release(KeyCode.Space);
			if (frame % 40 == 0) Input.Press(KeyCode.X); else Input.Release(KeyCode.X);
			if (frame == 100) Input.Press(KeyCode.Tab); else Input.Release(KeyCode.Tab);
			Vector3 at = PlayerController.Player.transform.position;
			Enemy[] near = Enemies().Take(1).ToArray();
			// Once, the first living enemy is moved two units ahead of the player and the first
			// power button is pressed. hurtByPower is 1 if that enemy then died or lost health,
			// and the check repeats while it stays 0.
			if (hurtByPower == 0 && near.Length > 0)
			{
				near[0].transform.SetPositionX(at.x + 2f);
				HUDController.HUD.powerButton1.OnPointerDown(null);
				hurtByPower = near.Count(e => e.died || e.currentHealth < e.maxHealth);
			}
			Engine.Frame(World.FRAME);
			if (firstSpawnX < 0f && Enemies().Length > 0) firstSpawnX = at.x;
			pickups = Mathf.Max(pickups, Object.FindObjectsOfType<Pickup>().Length);
			ammo = Mathf.Min(ammo, data.weapons["shotgun"].ammo);
			// Tapping every 15th frame carries the level through its end screens to the campaign
			// screen.
			if (frame % 15 == 0) Scenes.Tap(true);
		}

		Assert.InRange(firstSpawnX, 38f, 42f); // the gate spawner fires when the player reaches x 40
		Assert.Contains("message Watch out!", seen);
		Assert.Contains("melee", seen);
		Assert.Contains("weapon crossbow", seen);
		Assert.Contains("power stampede", seen);
		Assert.True(hurtByPower > 0);
		Assert.True(ammo < 60);
		Assert.True(kills > 0);
		// Both event systems see the same number of kills.
		Assert.Equal(kills, listener.kills);
		Assert.True(data.highestStreak > 0);
		Assert.True(pickups > 0);
		Assert.Equal("campaign_screen", SceneManager.GetActiveScene().name);
		Assert.True(data.gems > gems);
		// The save file records graveyard_1 as started once and completed once.
		string save = File.ReadAllText(Path.Combine(Application.persistentDataPath, "save.json"));
		Assert.Contains("\"name\":\"graveyard_1\",\"started\":1,\"completed\":1", save);

		// Second play: the player dies, the revive screen opens, a revive restores the player.
		World.Start();
		Load("graveyard_1");
		PlayerController player = PlayerController.Player;
		// With 1 health, the first hit brings the player to 0.
		player.currentHealth = 1f;
		Input.Press(KeyCode.RightArrow);
		for (int frame = 0; frame < 1500 && player.currentHealth > 0f; frame++) World.Run(1);
		Assert.Equal(0f, player.currentHealth);
		Assert.True(HUDController.HUD.reviveScreen.gameObject.activeSelf);
		// A tap on the revive screen is handled, restores full health and closes the screen, after
		// which the player moves right again.
		Assert.True(Scenes.Tap(true));
		Assert.Equal(player.maxHealth, player.currentHealth);
		Assert.False(HUDController.HUD.reviveScreen.gameObject.activeSelf);
		float x = player.transform.position.x;
		World.Run(10);
		Assert.True(player.transform.position.x > x);
	}

	[Fact]
	public void Weighted_picks_follow_the_weights_and_never_take_a_zero_weight()
	{
		Random.InitState(3);
		// With weights 0, 30, 70 and 0, the zero entries are never picked, and index 1 takes about
		// 30% of 4000 picks, within 1000 to 1400.
		var modes = new List<SpawnModeDefinition>
		{
			new SpawnModeDefinition { chance = 0 }, new SpawnModeDefinition { chance = 30 },
			new SpawnModeDefinition { chance = 70 }, new SpawnModeDefinition { chance = 0 }
		};
		int[] picked = new int[4];
		for (int i = 0; i < 4000; i++) picked[modes.IndexOf(modes.weighted_probability_pick())]++;
		Assert.Equal(0, picked[0] + picked[3]);
		Assert.InRange(picked[1], 1000, 1400);
		// An empty list and an all-zero list both pick null. A dictionary with only one nonzero
		// weight always picks that entry.
		Assert.Null(new List<SpawnModeDefinition>().weighted_probability_pick());
		Assert.Null(new List<SpawnModeDefinition> { new SpawnModeDefinition { chance = 0 } }.weighted_probability_pick());
		var one = new Dictionary<string, SpawnModeDefinition> { { "a", modes[0] }, { "b", modes[2] } };
		Assert.Same(modes[2], one.weighted_dictionary_pick());
	}

	[Fact]
	public void Spawn_points_fire_by_time_and_distance_within_the_danger_cap()
	{
		Random.InitState(5);
		World.Start();
		// The tombs spawner's delay is set to 1 s before the level loads, so the run below sees
		// the new value.
		Definitions.allLevels["graveyard_1"].unitSpawnerDescriptors.Find(d => d.id == "tombs").timeDelaySinceLevelStart = 1f;
		Level level = Load("graveyard_1");
		Assert.Equal(40, Level.max_danger_level);
		SpawnPoint late = Spawner("late"), gate = Spawner("gate");

		// The "late" spawner fires 20 s into the level, wherever the player is.
		while (level.timestamp < 19.5f) World.Run(1);
		// The late spawner has not fired by 19.5 s, and 30 frames later it has spawned once.
		Assert.Equal(0, late.total_spawns);
		World.Run(30);
		Assert.Equal(1, late.total_spawns);
		Enemy raccoon = Assert.Single(Enemies());
		// The single raccoon adds 5 to the danger level, and killing it brings the level back to
		// 0.
		Assert.Equal(5, level.danger_level);
		raccoon.ReceiveDamage(new GenericDamage(raccoon.transform.position, 100), 1f);
		Assert.Equal(0, level.danger_level);

		// With the danger level at the cap, the gate fires when the player reaches it, but spawns nothing.
		level.danger_level = Level.max_danger_level;
		Input.Press(KeyCode.RightArrow);
		while (PlayerController.Player.transform.position.x < 42f) World.Run(1);
		Input.Release(KeyCode.RightArrow);
		World.Run(2);
		Assert.True(gate.did_trigger);
		Assert.Equal(0, gate.total_spawns);
		Assert.Empty(Enemies());

		// Room under the cap: the next wave comes, and the danger level counts what is out.
		level.danger_level = 0;
		// With the danger level back at 0, the gate's next wave comes within 300 frames. The level
		// then equals the danger of the living enemies, and the range allows up to 10 over the
		// cap.
		for (int i = 0; i < 300 && gate.total_spawns == 0; i++) World.Run(1);
		Assert.True(gate.total_spawns > 0);
		Assert.Equal(Enemies().Sum(e => e.definition.danger_level), level.danger_level);
		Assert.InRange(level.danger_level, 1, Level.max_danger_level + 10);

		// A spawner with a place, a delay (1 s here) and a next distance fires a second after the player
		// reaches it, then waits for the player at its next place.
		SpawnPoint tombs = Spawner("tombs");
		// After the player jumps to x 150, tombs moves from 150 to 190 within 60 frames and stays
		// there for 60 more.
		PlayerController.Player.transform.SetPositionX(150f);
		for (int i = 0; i < 60 && tombs.transform.position.x == 150f; i++) World.Run(1);
		Assert.Equal(190f, tombs.transform.position.x);
		World.Run(60);
		Assert.Equal(190f, tombs.transform.position.x);
	}
}
