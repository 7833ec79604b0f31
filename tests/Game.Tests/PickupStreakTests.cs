/*
 * Plays levels with scripted input to check enemy drops, kill streaks, survival records and the
 * life of a dropped pickup. Play runs one frame while steering right or toward a target x, and
 * fires on even frames. Results are read from events, StreakManager.active_instance.print and
 * PersistantData. The last theory drives StreakManager directly with add_kill and time_passed to
 * time the decay and the gold milestones.
 */
using UnityEngine;
using Xunit;

public class PickupStreakTests
{
	static void Hold(KeyCode key, bool down) { if (down) Input.Press(key); else Input.Release(key); }

	/// <summary>Runs one frame holding right (or steering to x), firing every other frame.</summary>
	static void Play(int frame, float? x = null)
	{
		// With no target, dx is 1, so the right arrow is held. With a target, a key is held only
		// when the gap is more than 0.3, so the player stops near x: at 11.8 aiming for 12, dx is
		// 0.2 and neither key is held.
		float dx = x.HasValue ? x.Value - PlayerController.Player.transform.position.x : 1f;
		Hold(KeyCode.RightArrow, dx > .3f);
		Hold(KeyCode.LeftArrow, dx < -.3f);
		Hold(KeyCode.Space, frame % 2 == 0);
		World.Run(1);
	}

	[Fact]
	public void An_enemys_drop_is_collected_by_the_player()
	{
		World.StartLevel("graveyard_survival");
		string shown = null;
		GlobalEventManager.Events.requestMessageDisplay += (m, c, t, f) => shown = m + " " + t.name;
		Pickup drop = null;
		// Each frame, until a message appears: if no drop exists yet, every coyote takes 1000
		// damage. The player then steers to the drop if one exists, otherwise to x 12.
		for (int f = 0; f < 30 * 120 && shown == null; f++)
		{
			drop = drop ? drop : Object.FindObjectOfType<Pickup>();
			if (!drop)
				foreach (Enemy enemy in Object.FindObjectsOfType<Enemy>())
					if (enemy.definition.id == "coyote") enemy.ReceiveDamage(new GenericDamage(enemy.transform.position, 1000), 1f);
			Play(f, drop ? drop.transform.position.x : 12f);
		}
		// The handler joins the message with its target's name, so this expects "+3" shown for the
		// PlayerController object.
		Assert.Equal("+3 PlayerController", shown);
		Assert.True(PersistantData.Data.current.gold >= 3);
	}

	[Fact]
	public void Kills_in_a_level_build_a_streak_that_decays_and_is_kept_as_the_best()
	{
		World.StartLevel("graveyard_1");
		int kills = 0;
		GlobalEventManager.Events.enemyKilled += d => kills++;
		// Moves and fires until the first kill, then stops input and runs three frames; the streak
		// print then starts with that kill count.
		for (int f = 0; f < 30 * 60 && kills == 0; f++) Play(f);
		Input.Release(KeyCode.Space);
		Input.Release(KeyCode.RightArrow);
		World.Run(3);
		Assert.StartsWith("kills : " + kills + " (", StreakManager.active_instance.print);

		// The further 105 frames pass the streak's decay, so it reads inactive and the best streak
		// saved equals the kills made.
		World.Run(30 * 3 + 15);
		Assert.Equal("kills : inactive \n", StreakManager.active_instance.print);
		Assert.Equal(kills, PersistantData.Data.highestStreak);
	}

	[Fact]
	public void A_survival_level_records_its_time_and_score()
	{
		Level level = World.StartLevel("graveyard_survival");
		int score = 0;
		GlobalEventManager.Events.enemyKilled += d => score += d.score_points;
		// Plays until there is some score and the timer has reached 6 s, or until 30 * 60 frames
		// have passed.
		for (int f = 0; f < 30 * 60 && (score == 0 || level.levelTimer < 6f); f++) Play(f);

		Assert.True(score > 0);
		Assert.Equal(score, PersistantData.Data.score);
		int best = PersistantData.Data.levels["graveyard_survival"].longestSurvivalTime;
		// The saved longest survival time is whole seconds, no more than the timer and at most
		// five below it.
		Assert.InRange(best, (int)level.levelTimer - 5, (int)level.levelTimer);
		Assert.True(best > 0);
	}

	[Fact]
	public void Dropped_pickups_activate_after_their_spawn_then_are_picked_or_blink_and_expire()
	{
		Level level = World.StartLevel("graveyard_1");
		// Spawns are off, so only the three dispensers below place pickups.
		level.disable_spawns = true;
		GameObject prefab = ResourceManager.get_resource("prefabs/drops/gold", ResType.prefab) as GameObject;
		GameObject[] dispensers = { level.instantiate_to_tray(prefab, 60f), level.instantiate_to_tray(prefab, 100f), level.instantiate_to_tray(prefab, 200f) };
		// The dispenser given amount 0 yields no pickup and the other two yield one each; after a
		// frame, all three dispensers are gone.
		for (int i = 0; i < 3; i++) dispensers[i].SendMessage("spawn_as_drop", new DropOption { amount = i == 0 ? 0 : 1 });
		World.Run(1);
		Assert.All(dispensers, d => Assert.True(d == null));
		Pickup[] pickups = Object.FindObjectsOfType<Pickup>();
		Assert.Equal(2, pickups.Length);
		// New pickups start with their colliders off, and the colliders turn on after 24 more
		// frames.
		Assert.All(pickups, p => Assert.False(p.GetComponent<Collider>().enabled));

		World.Run(24);
		Assert.All(pickups, p => Assert.True(p.GetComponent<Collider>().enabled));
		// Of the pickups from the dispensers at x 100 and 200, the one left of 150 is collected,
		// and the other is left to expire.
		Pickup picked = pickups[0].transform.position.x < 150f ? pickups[0] : pickups[1], left = picked == pickups[0] ? pickups[1] : pickups[0];
		// A collider on the player's layer that picks nothing up leaves the pickup where it is.
		GameObject other = new GameObject("other");
		other.layer = Scenes.PLAYER_LAYER;
		other.AddComponent<BoxCollider>().size = new Vector3(1f, 20f, 300f);
		other.transform.position = picked.transform.position;
		World.Run(2);
		Assert.True(picked.GetComponent<Collider>().enabled);
		Object.Destroy(other);
		// Moving the player onto the pickup adds 3 gold and turns its collider off; within 20
		// frames the pickup is destroyed.
		PlayerController.Player.transform.SetPositionX(picked.transform.position.x);
		World.Run(1);
		Assert.Equal(3, PersistantData.Data.current.gold);
		Assert.False(picked.GetComponent<Collider>().enabled);
		World.Run(20);
		Assert.True(picked == null);

		Renderer look = left.GetComponent<Renderer>();
		bool hidden = false;
		// The uncollected pickup stays visible for 30 * 7 frames, then blinks within the next 60
		// and is destroyed without adding gold.
		for (int f = 0; f < 30 * 7; f++) { World.Run(1); hidden |= !look.enabled; }
		Assert.False(hidden);
		for (int f = 0; f < 60 && left; f++) { World.Run(1); hidden |= !look.enabled; }
		Assert.True(hidden);
		Assert.True(left == null);
		Assert.Equal(3, PersistantData.Data.current.gold);
	}

	[Theory]
	[InlineData(2, 0)]
	[InlineData(9, 10)]
	[InlineData(10, 50)]
	public void A_streak_decays_after_its_last_kill_and_pays_its_highest_milestone(int kills, int gold)
	{
		World.StartLevel("graveyard_1");
		StreakManager streaks = StreakManager.active_instance;
		// Each kill is followed by 2.5 s, so the streak never lapses between kills. The extra 0.4
		// s makes 2.9 s since the last kill, and the print still shows the count with 3%.
		for (int i = 0; i < kills; i++) { streaks.add_kill(); streaks.time_passed(2.5f); }
		streaks.time_passed(.4f);
		Assert.StartsWith("kills : " + kills + " (3%)", streaks.print);
		Assert.Equal(0, PersistantData.Data.current.gold);

		// Another 0.2 s, 3.1 s after the last kill, ends the streak and pays its highest
		// milestone: 2 kills pay 0, 9 pay 10 and 10 pay 50.
		streaks.time_passed(.2f);
		Assert.Equal("kills : inactive \n", streaks.print);
		Assert.Equal(gold, PersistantData.Data.current.gold);
		Assert.Equal(kills, PersistantData.Data.highestStreak);
		// A new one-kill streak that lapses leaves highestStreak at the earlier, larger value.
		streaks.add_kill();
		streaks.time_passed(3f);
		Assert.Equal(kills, PersistantData.Data.highestStreak);
	}
}
