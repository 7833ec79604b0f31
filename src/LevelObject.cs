using UnityEngine;

/// <summary>
/// Base of what fights in a level, the player and the enemies: health, damage by target type,
/// knockback along x and the modifiers on it. The player is on layer 20, enemies on layer 21.
/// </summary>
public abstract class LevelObject : PofyTools.StateableActor, IDamageable, IModifiable, IShooter
{
	public const int PLAYER_MASK = 1 << 20, ENEMY_MASK = 1 << 21;

	/// <summary>
	/// A push slows to a tenth in about a quarter of a second, so it carries about force / 10 units.
	/// </summary>
	const float KNOCKBACK_DAMPING = 10f;

	public float maxHealth = 100f;
	public float currentHealth;

	[SerializeField]
	float _damage_multiplier = 1f;

	float _knockback;
	readonly Status _status = new Status();

	public Status status
	{
		get { return _status; }
	}

	public float damage_multiplier
	{
		get { return _damage_multiplier; }
	}

	/// <summary>
	/// What DamageModifier.against_type is matched with.
	/// </summary>
	protected abstract string damage_type { get; }

	protected abstract void on_damaged();

	protected abstract void die();

	protected override void Awake()
	{
		currentHealth = maxHealth;
		base.Awake();
	}

	protected override void Update()
	{
		base.Update();
		_status.time_passed(Time.deltaTime);
		transform.Translate(_knockback * Time.deltaTime, 0f, 0f, Space.World);
		_knockback = Mathf.Lerp(_knockback, 0f, KNOCKBACK_DAMPING * Time.deltaTime);
	}

	/// <summary>
	/// Fires a new shot of the definition from the muzzle: the prefab at prefabs/bullets/(bullet id)
	/// named name, aimed at the layers in layer. A material shot also travels in direction.
	/// </summary>
	public static Bullet spawn_bullet(string name, BulletDefinition definition, Transform muzzle, IShooter shooter, int layer, int damage, int direction)
	{
		GameObject go = (GameObject)Instantiate(ResourceManager.get_resource("prefabs/bullets/" + definition.id, ResType.prefab));
		go.name = name;
		Bullet bullet = go.GetComponent<Bullet>();
		bullet.ResetFromPool(name, definition, muzzle, shooter, layer, damage, direction);
		MaterialBullet material = bullet as MaterialBullet;
		if (material)
			material.direction = direction;
		return bullet;
	}

	/// <summary>
	/// The last modifier against this type sets the percent, e.g. 10 damage at 150 percent is 15.
	/// Nothing happens to the dead or for no damage; the last hit point lost kills.
	/// </summary>
	public virtual void ReceiveDamage(IDamageInflicter source, float multiplier)
	{
		float percent = 100f;
		foreach (DamageModifier modifier in source.modifiers)
		{
			if (modifier.against_type == damage_type)
				percent = modifier.damage_percent;
		}

		int amount = Mathf.FloorToInt(source.damage * multiplier * percent / 100f);
		if (currentHealth <= 0f || amount <= 0)
			return;

		Utility.create_new_effect(Definitions.effect(source.effect_id ?? string.Empty), transform.position);
		currentHealth = Mathf.Max(0f, currentHealth - amount);
		on_damaged();
		if (currentHealth <= 0f)
			die();
	}

	public virtual void ReceiveKnockback(float force, Vector3 from, bool additive)
	{
		float push = transform.position.x < from.x ? -force : force;
		_knockback = additive ? _knockback + push : push;
	}

	/// <summary>
	/// The dead take no modifiers.
	/// </summary>
	public bool Immune(ModifierDefinition definition)
	{
		return currentHealth <= 0f;
	}
}
