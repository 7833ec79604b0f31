/*
 * Checks combat inside graveyard_1: shots between player and enemies, reloading and overheating,
 * beam falloff and penetration, single hits per collider, bounces into chunks, explosions, pooled
 * bullets and modifiers. Spawn places an enemy from its definition into the level's tray and holds
 * it with wait_for_launch until a test releases it. Equip writes the weapon choice and ammo into
 * the profile and reloads the level so they take effect. Fire launches a bullet from the player's
 * muzzle at the enemy mask. Several tests set fields on bullet definitions from Definitions.bullet
 * to make hits predictable.
 */
using UnityEngine;
using Xunit;

public class WeaponTests
{
	/// <summary>An enemy of the data placed in the level's tray as a spawn point places it, standing by.</summary>
	static Enemy Spawn(string id, float x)
	{
		EnemyDefinition def = Definitions.enemy(id);
		Enemy enemy = Level.current.instantiate_to_tray(ResourceManager.get_resource(def.prefab_id, ResType.prefab) as GameObject, x).GetComponent<Enemy>();
		enemy.inherit_definition(def);
		// wait_for_launch is set before any frame runs, so the enemy does not act until a test
		// clears it.
		enemy.wait_for_launch = true;
		return enemy;
	}

	/// <summary>The level started again with these weapons equipped, 30 rounds each.</summary>
	static PlayerController Equip(params string[] ids)
	{
		for (int i = 0; i < ids.Length; i++)
		{
			// Slots are written from index 0 up, and slots past the given ids keep their previous
			// weapons.
			PersistantData.Data.selectedWeapons[i] = ids[i];
			PersistantData.Data.weapons[ids[i]].ammo = 30;
		}
		Campaign.LoadLevel(Campaign.instance.levels.Find(l => l.levelID == "graveyard_1"));
		World.Run(2);
		// The tap sits between frames so that the reloaded level has started before the player is
		// read.
		Scenes.Tap(false);
		World.Run(2);
		return PlayerController.Player;
	}

	/// <summary>The player's shot of the bullet from its muzzle, at the enemies, base damage 10.</summary>
	static Bullet Fire(string bullet)
	{
		PlayerController player = PlayerController.Player;
		return LevelObject.spawn_bullet("test", Definitions.bullet(bullet), player.transform.FindChild("muzzle"), player, LevelObject.ENEMY_MASK, 10, 1);
	}

	static void Hold(KeyCode key, int frames)
	{
		Input.Press(key);
		World.Run(frames);
		Input.Release(key);
	}

	[Fact]
	public void Player_and_enemies_hit_each_other_with_their_shots_in_a_level()
	{
		World.StartLevel("graveyard_1");
		PlayerController player = PlayerController.Player;
		Enemy coyote = Spawn("coyote", 6f);

		// One frame of Space fires the shotgun. The coyote is hurt but alive, and the saved
		// shotgun ammo is expected at 59.
		Hold(KeyCode.Space, 1);
		World.Run(1);
		Assert.InRange(coyote.currentHealth, 1f, 29f);
		Assert.Equal(59, PersistantData.Data.weapons["shotgun"].ammo);

		// The coyote's cluster bursts into shards (those that fall become chunks); the boss's artillery lands
		// where the player stood.
		Random.InitState(1);
		coyote.wait_for_launch = false;
		// Once released under seed 1, the coyote's attacks over 90 frames hurt the player without
		// killing it.
		World.Run(90);
		Assert.InRange(player.currentHealth, 1f, 99f);
		Assert.NotEmpty(Object.FindObjectsOfType<ProjectileChunk>());
		coyote.despawn();
		// The coyote is removed and 50 frames pass before the boss appears, so the boss's damage
		// is measured alone against a fresh baseline.
		World.Run(50);
		float health = player.currentHealth;
		Spawn("bigfoot", -2f).wait_for_launch = false;
		World.Run(100);
		Assert.True(player.currentHealth < health);
	}

	[Fact]
	public void A_weapon_reloads_its_spent_clip_and_overheats_while_fire_is_held()
	{
		World.StartLevel("graveyard_1");
		int reloads = 0;
		GlobalEventManager.Events.weaponReloading += weapon => reloads++;
		Input.Press(KeyCode.Space);
		World.Run(20);
		Assert.Equal(59, PlayerController.Player.currentWeapon.current_ammo_count);
		World.Run(10);
		Assert.Equal(58, PersistantData.Data.weapons["shotgun"].ammo);
		Assert.Equal(1, reloads);
		World.Run(25);
		Assert.Equal(58, PlayerController.Player.currentWeapon.current_ammo_count);
		World.Run(20);
		Assert.Equal(57, PlayerController.Player.currentWeapon.current_ammo_count);
		// A clip emptied by hand is expected to stay empty through 60 frames of held fire.
		PlayerController.Player.currentWeapon.current_ammo_count = 0;
		World.Run(60);
		Assert.Equal(0, PlayerController.Player.currentWeapon.current_ammo_count);
		Input.Release(KeyCode.Space);

		// 0.25 heat a shot: the fourth overheats, and heat falls only once fire is let go, to 0.5.
		Weapon launcher = Equip("grenade_launcher").currentWeapon;
		Hold(KeyCode.Space, 120);
		Assert.True(launcher.overheated);
		// Four shots leave 26 of the 30 rounds Equip gave.
		Assert.Equal(26, launcher.current_ammo_count);
		// 31 frames after release the launcher leaves overheat with heat near 0.5. It can then
		// fire again, dropping to 25.
		World.Run(31);
		Assert.False(launcher.overheated);
		Assert.Equal(0.5f, launcher.heat, 1);
		Hold(KeyCode.Space, 1);
		Assert.Equal(25, launcher.current_ammo_count);
	}

	[Fact]
	public void Beams_lose_damage_with_distance_and_pass_through_only_when_they_penetrate()
	{
		World.StartLevel("graveyard_1");
		ImmediateBulletDefinition pellet = (ImmediateBulletDefinition)Definitions.bullet("pellet");
		// One beam, a damage factor of 1, no knockback and no penetration mean each hit depends
		// only on distance.
		pellet.num_beams = 1;
		pellet.min_damage = pellet.max_damage = 1f;
		pellet.knockback = 0f;
		pellet.penetration = 0f;
		Enemy near = Spawn("coyote", 5f), far = Spawn("coyote", 8f), boss = Spawn("bigfoot", 11f);

		Fire("pellet");
		World.Run(2);
		Assert.Equal(22f, near.currentHealth); // hit at 4.5: 10 x (1 - 0.03 x 4.5)
		// Without penetration the beam stops at the first enemy.
		Assert.Equal(30f, far.currentHealth);

		pellet.penetration = 1f;
		Fire("pellet");
		World.Run(2);
		// With penetration 1 the beam passes on through all three enemies.
		Assert.Equal(14f, near.currentHealth);
		Assert.Equal(23f, far.currentHealth); // hit at 7.5
		Assert.Equal(297f, boss.currentHealth); // hit at 10.5, half against the boss
	}

	[Fact]
	public void A_shot_hits_each_collider_once_and_a_bounce_makes_it_harmless()
	{
		World.StartLevel("graveyard_1");
		Enemy first = Spawn("coyote", 5f), second = Spawn("coyote", 9f);
		// The bolt passes through both coyotes and takes 10 from each, once.
		Fire("bolt");
		World.Run(40);
		Assert.Equal(20f, first.currentHealth);
		Assert.Equal(20f, second.currentHealth);

		// Fired into the ground: a shard bounces off, harmless, and becomes a chunk; a grenade explodes.
		MaterialBulletDefinition shard = (MaterialBulletDefinition)Definitions.bullet("shard");
		// The shard is aimed steeply down with no spread or standstill, so it hits the ground.
		shard.delta_y = -60f;
		shard.spread = shard.standstill = 0f;
		Bullet shot = Fire("shard");
		World.Run(10);
		Assert.Equal(20f, first.currentHealth);
		// The bounce swaps MaterialBullet for ProjectileChunk on the same object and leaves the
		// coyote unharmed.
		Assert.NotNull(shot.GetComponent<ProjectileChunk>());
		Assert.Null(shot.GetComponent<MaterialBullet>());

		((MaterialBulletDefinition)Definitions.bullet("grenade")).delta_y = -60f;
		Enemy away = Spawn("coyote", 30f);
		Bullet grenade = Fire("grenade");
		World.Run(2);
		// The grenade is destroyed on impact, and Unity's == null is true for destroyed objects.
		// Its blast hurts the near coyote but not the one at x 30.
		Assert.True(grenade == null);
		Assert.InRange(first.currentHealth, 1f, 15f);
		Assert.Equal(30f, away.currentHealth);
	}

	[Fact]
	public void A_shot_taken_from_a_pool_again_fires_anew()
	{
		World.StartLevel("graveyard_1");
		PlayerController player = PlayerController.Player;
		Enemy coyote = Spawn("coyote", 5f);
		// The pool holds one bolt, so the second Obtain is expected to return the freed one.
		var pool = new PofyTools.Pool.Pool<Bullet>((ResourceManager.get_resource("prefabs/bullets/bolt", ResType.prefab) as GameObject).GetComponent<Bullet>(), 1);
		for (int shot = 0; shot < 2; shot++)
		{
			MaterialBullet bolt = (MaterialBullet)pool.Obtain();
			// ResetFromPool takes the same arguments as spawn_bullet and rearms the reused bolt.
			// Both shots hit, taking the coyote from 30 to 10.
			bolt.ResetFromPool("test", Definitions.bullet("bolt"), player.transform.FindChild("muzzle"), player, LevelObject.ENEMY_MASK, 10, 1);
			bolt.direction = 1;
			World.Run(20);
			bolt.Free();
		}
		Assert.Equal(10f, coyote.currentHealth);
	}

	[Fact]
	public void A_modifier_counts_down_and_detaches_and_a_second_one_only_extends_it()
	{
		World.StartLevel("graveyard_1");
		Enemy coyote = Spawn("coyote", 5f);
		Fire("bolt");
		World.Run(5);
		// The bolt's hit is expected to halve the coyote's speed.
		Assert.Equal(0.5f, coyote.status.speed_multiplier);

		// A second 5-second slow only extends the first. Speed stays at 0.5 through 120 frames and
		// is back to 1 after 155.
		Modifier.Attach(coyote, Definitions.modifier("slow"), 5f);
		World.Run(120);
		Assert.Equal(0.5f, coyote.status.speed_multiplier);
		World.Run(35);
		Assert.Equal(1f, coyote.status.speed_multiplier);

		coyote.currentHealth = 0f;
		// Attaching a modifier to an enemy at 0 health leaves its speed unchanged.
		Modifier.Attach(coyote, Definitions.modifier("slow"));
		Assert.Equal(1f, coyote.status.speed_multiplier);
	}
}
