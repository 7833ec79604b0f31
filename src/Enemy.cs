using UnityEngine;

/// <summary>
/// A unit the spawners bring. It walks at the player up to attack_range and strikes (or fires its
/// bullet) every attack_interval; one that attaches clings to the player from its first strike
/// until knocked back. Allies stand by.
/// </summary>
public class Enemy : LevelObject
{
	/// <summary>
	/// Set on prefabs a SpecialSpawner brings out: the enemy stands by until launched.
	/// </summary>
	public bool wait_for_launch;

	public EnemyDefinition definition { get; private set; }
	public SpawnModeDefinition spawn_mode { get; private set; }
	public bool died { get; private set; }

	float _attack_timer;
	bool _attached;

	protected override string damage_type
	{
		get { return definition.stats_id; }
	}

	/// <summary>
	/// Also readies an enemy taken back from the pool; it adds to the level's danger level while it is
	/// out. A boss holds the level's end while it lives.
	/// </summary>
	public void inherit_definition(EnemyDefinition def)
	{
		definition = def;
		maxHealth = currentHealth = def.health;
		died = false;
		gameObject.SetActive(true);
		Level.current.danger_level += def.danger_level;
		if (def.boss)
			Level.current.bossOnDeck = true;
	}

	public void inherit_spawn_mode(SpawnModeDefinition mode)
	{
		spawn_mode = mode;
	}

	void launched()
	{
		wait_for_launch = false;
	}

	protected override void Update()
	{
		base.Update();
		if (died || wait_for_launch || definition.is_ally)
			return;

		float player_x = PlayerController.Player.transform.position.x;
		float dx = player_x - transform.position.x;
		_attack_timer -= Time.deltaTime;

		if (_attached)
		{
			transform.SetPositionX(player_x);
		}
		else if (Mathf.Abs(dx) > definition.attack_range)
		{
			transform.Translate(Mathf.Sign(dx) * definition.speed * status.speed_multiplier * Time.deltaTime, 0f, 0f, Space.World);
			return;
		}

		if (_attack_timer > 0f)
			return;

		_attack_timer = definition.attack_interval;
		attack(dx < 0f ? -1 : 1);
	}

	void attack(int direction)
	{
		if (definition.bullet.Length > 0)
		{
			spawn_bullet(definition.id, Definitions.bullet(definition.bullet), transform, this, PLAYER_MASK, definition.damage, direction);
			return;
		}

		if (definition.attaches && !_attached)
		{
			_attached = true;
			GlobalEventManager.Events.enemyAttachedToPlayer.Invoke(this);
		}
		PlayerController.Player.ReceiveDamage(new GenericDamage(transform.position, definition.damage), 1f);
	}

	public override void ReceiveKnockback(float force, Vector3 from, bool additive)
	{
		_attached = false;
		base.ReceiveKnockback(force, from, additive);
	}

	protected override void on_damaged()
	{
		if (definition.boss)
			GlobalEventManager.Events.bossHealthChanged.Invoke(this);
	}

	/// <summary>
	/// Counts the kill (missions, achievements, streaks), lets a SpecialSpawner on the object act,
	/// rolls each drop and leaves.
	/// </summary>
	protected override void die()
	{
		died = true;
		GlobalEventManager.Events.enemyKilled.Invoke(definition);
		EventManager.PostEvent(EventManager.EType.ENEMY_KILLED, definition.id);
		if (StreakManager.active_instance)
			StreakManager.active_instance.add_kill();

		SendMessage("on_entity_death", SendMessageOptions.DontRequireReceiver);

		foreach (DropOption drop in definition.drops)
		{
			if (Random.Range(0, 100) < drop.chance)
				Level.current.instantiate_to_tray(ResourceManager.get_resource(drop.dispenser, ResType.prefab) as GameObject, transform.position.x).SendMessage("spawn_as_drop", drop);
		}

		despawn();
	}

	/// <summary>
	/// Removes the enemy without a kill: into the enemy pool when there is one, else destroyed.
	/// </summary>
	public void despawn()
	{
		_attached = false;
		status.DetachAll();
		Level.current.danger_level -= definition.danger_level;
		if (definition.boss)
			Level.current.bossOnDeck = false;

		if (EnemyPool.instance)
		{
			gameObject.SetActive(false);
			EnemyPool.instance.on_enemy_became_inactive(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void calc_despawn()
	{
		if (Mathf.Abs(transform.position.x - PlayerController.Player.transform.position.x) > Definitions.game.despawnDistance)
			despawn();
	}
}
