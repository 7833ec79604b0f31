using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's character. It moves on movement requests (HUD or keyboard) between the level's
/// delimiters, shoots its current weapon (fire interval, clip and reload, overheat, ammo), melees
/// what is in front, switches weapons, uses powers, collects pickups, and asks for the revive
/// screen when it dies.
/// </summary>
public class PlayerController : LevelObject, IPickupResolver
{
	/// <summary>
	/// Set in Awake, so it is there as soon as the prefab is instantiated.
	/// </summary>
	public static PlayerController Player { get; private set; }

	public float speed = 10f;
	public int melee_damage = 10;
	public float melee_range = 4f, melee_knockback = 20f, melee_cooldown = 1f;

	/// <summary>
	/// Facing: 1 right, -1 left.
	/// </summary>
	public int flipDirection = 1;

	public Weapon currentWeapon { get; private set; }

	/// <summary>
	/// Share of each power's cooldown taken off, by power id (0.2 shortens it by a fifth).
	/// </summary>
	public Dictionary<string, float> powerCooldownBuffs { get; private set; }

	List<Weapon> _weapons = new List<Weapon>();
	int _move;
	float _fire_cooldown, _reload_left, _melee_left;

	public Transform selfTransform
	{
		get { return transform; }
	}

	protected override string damage_type
	{
		get { return "player"; }
	}

	protected override void Awake()
	{
		Player = this;
		powerCooldownBuffs = new Dictionary<string, float>();
		foreach (string id in Definitions.powers.idToPower.Keys)
			powerCooldownBuffs[id] = 0f;

		foreach (string id in PersistantData.Data.selectedWeapons)
		{
			if (!string.IsNullOrEmpty(id))
				_weapons.Add(new Weapon(Definitions.weapon(id), PersistantData.Data.weapons[id].level));
		}
		currentWeapon = _weapons[0];
		base.Awake();
	}

	/// <summary>
	/// Keyboard first, so its requests move the character in the same frame.
	/// </summary>
	public override void ConstructAvailableStates()
	{
		AddState(new InputState(this));
		AddState(new OldPlayerCharacterSet(this));
	}

	protected override void Start()
	{
		base.Start();
		GlobalEventManager.Events.weaponSwitched.Invoke(currentWeapon);
	}

	public override bool Subscribe()
	{
		if (base.Subscribe())
		{
			GlobalEventManager.Events.requestMovement += OnMovementRequest;
			GlobalEventManager.Events.requestCurrentWeaponAttack += OnWeaponAttackRequest;
			GlobalEventManager.Events.requestMeleeAttack += OnMeleeAttackRequest;
			GlobalEventManager.Events.requestWeaponSwitch += OnWeaponSwitchRequest;
			GlobalEventManager.Events.requestPowerUse += use_power;
			GlobalEventManager.Events.requestPlayerRevive += OnReviveRequest;
			return true;
		}
		return false;
	}

	public override bool Unsubscribe()
	{
		if (base.Unsubscribe())
		{
			GlobalEventManager.Events.requestMovement -= OnMovementRequest;
			GlobalEventManager.Events.requestCurrentWeaponAttack -= OnWeaponAttackRequest;
			GlobalEventManager.Events.requestMeleeAttack -= OnMeleeAttackRequest;
			GlobalEventManager.Events.requestWeaponSwitch -= OnWeaponSwitchRequest;
			GlobalEventManager.Events.requestPowerUse -= use_power;
			GlobalEventManager.Events.requestPlayerRevive -= OnReviveRequest;
			return true;
		}
		return false;
	}

	public void ProccessKeyboardInput()
	{
		if (Input.GetKey(KeyCode.LeftArrow))
			GlobalEventManager.Events.requestMovement(Movement.Left);
		if (Input.GetKey(KeyCode.RightArrow))
			GlobalEventManager.Events.requestMovement(Movement.Right);
		if (Input.GetKey(KeyCode.Space))
			GlobalEventManager.Events.requestCurrentWeaponAttack();
		if (Input.GetKeyDown(KeyCode.X))
			GlobalEventManager.Events.requestMeleeAttack();
		if (Input.GetKeyDown(KeyCode.Tab))
			GlobalEventManager.Events.requestWeaponSwitch();
	}

	/// <summary>
	/// Applies this frame's movement request and runs the weapon, reload and melee timers. Never
	/// finishes the state.
	/// </summary>
	public bool UpdatePC()
	{
		float time = Time.deltaTime;
		if (_move != 0 && currentHealth > 0f)
		{
			flipDirection = _move;
			transform.Translate(_move * speed * status.speed_multiplier * time, 0f, 0f, Space.World);
		}
		_move = 0;

		_fire_cooldown -= time;
		currentWeapon.time_passed(time);
		currentWeapon.is_firing = false;

		if (_reload_left > 0f)
		{
			_reload_left -= time;
			if (_reload_left <= 0f)
			{
				// A full clip again; the write broadcasts it.
				currentWeapon.fired_since_last_reload = 0;
				currentWeapon.current_ammo_count = currentWeapon.current_ammo_count;
			}
		}

		if (_melee_left > 0f)
		{
			_melee_left = Mathf.Max(0f, _melee_left - time);
			GlobalEventManager.Events.meleeCooldownChanged.Invoke(_melee_left / melee_cooldown);
		}
		return false;
	}

	/// <summary>
	/// Mirrors the character, muzzle points included, to face flipDirection.
	/// </summary>
	public bool LateUpdatePC()
	{
		Vector3 scale = transform.localScale;
		scale.x = Mathf.Abs(scale.x) * flipDirection;
		transform.localScale = scale;
		return false;
	}

	/// <summary>
	/// Keeps the character between the level's left and right delimiters.
	/// </summary>
	public bool MovementBlockerChecker()
	{
		Level level = Level.current;
		transform.SetPositionX(Mathf.Clamp(transform.position.x, level.left_delimiter.transform.position.x, level.right_delimiter.transform.position.x));
		return false;
	}

	void OnMovementRequest(Movement movement)
	{
		_move = movement == Movement.Left ? -1 : 1;
	}

	void OnWeaponAttackRequest()
	{
		Weapon weapon = currentWeapon;
		// Held fire keeps the weapon firing, so it does not cool between shots.
		weapon.is_firing = true;
		if (currentHealth <= 0f || _fire_cooldown > 0f || _reload_left > 0f || weapon.overheated || weapon.current_ammo_count <= 0)
			return;

		string point = weapon.next_muzzle_point;
		spawn_bullet(weapon.definition.id, weapon.bullet, point == null ? transform : transform.FindChild(point), this, ENEMY_MASK, weapon.level_def.damage, flipDirection);
		weapon.on_fired_bullet();
		weapon.fired_since_last_reload++;
		weapon.current_ammo_count--;
		_fire_cooldown = weapon.level_def.fire_interval;
		try_reload();
	}

	/// <summary>
	/// Starts a reload, unless one is under way, when the clip is spent and there is ammo to load.
	/// </summary>
	void try_reload()
	{
		Weapon weapon = currentWeapon;
		if (_reload_left <= 0f && weapon.level_def.clip_size > -1 && weapon.fired_since_last_reload >= weapon.level_def.clip_size && weapon.current_ammo_count > 0)
		{
			_reload_left = weapon.level_def.reload_time;
			GlobalEventManager.Events.weaponReloading.Invoke(weapon);
		}
	}

	void OnWeaponSwitchRequest()
	{
		switch_to(_weapons[(_weapons.IndexOf(currentWeapon) + 1) % _weapons.Count]);
	}

	/// <summary>
	/// A reload under way is dropped; the new weapon reloads if its clip is spent.
	/// </summary>
	void switch_to(Weapon weapon)
	{
		currentWeapon = weapon;
		_reload_left = 0f;
		GlobalEventManager.Events.weaponSwitched.Invoke(weapon);
		try_reload();
	}

	/// <summary>
	/// Hits the enemies within melee_range in front (and those clinging on), pushing them off.
	/// </summary>
	void OnMeleeAttackRequest()
	{
		if (currentHealth <= 0f || _melee_left > 0f)
			return;

		_melee_left = melee_cooldown;
		hit_area(transform.position + Vector3.right * flipDirection * melee_range * .5f, melee_range * .5f, melee_damage, melee_knockback);
		GlobalEventManager.Events.meleeCooldownChanged.Invoke(1f);
	}

	/// <summary>
	/// The power's level hits every enemy within its radius.
	/// </summary>
	void use_power(PersistantData.PowerData data)
	{
		PowerDefinition.PLevel level = data.definition.levels[data.level];
		hit_area(transform.position, level.radius, level.damage, 0f);
		GlobalEventManager.Events.powerUsed.Invoke(data.id);
	}

	void hit_area(Vector3 center, float radius, int damage, float knockback)
	{
		GenericDamage hit = new GenericDamage(transform.position, damage);
		foreach (Collider target in Physics.OverlapSphere(center, radius, ENEMY_MASK))
		{
			IDamageable damageable = target.GetComponent<IDamageable>();
			damageable.ReceiveKnockback(knockback, transform.position, false);
			damageable.ReceiveDamage(hit, 1f);
		}
	}

	void OnReviveRequest()
	{
		currentHealth = maxHealth;
		GlobalEventManager.Events.healthChanged.Invoke(currentHealth, 1f);
	}

	protected override void on_damaged()
	{
		PersistantData.Data.current.minHP = Mathf.Min(PersistantData.Data.current.minHP, currentHealth);
		GlobalEventManager.Events.healthChanged.Invoke(currentHealth, currentHealth / maxHealth);
	}

	protected override void die()
	{
		GlobalEventManager.Events.requestReviveScreen.Invoke();
	}

	/// <summary>
	/// Play begins when the player passes the level's start trigger: the level clock starts.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.transform == Level.current.levelStartTrigger)
			GlobalEventManager.Events.levelTimeStarted.Invoke();
	}

	/// <summary>
	/// Ammo goes to the weapon the pickup names (the current one when none); a weapon pickup also
	/// takes that weapon in hand; health is refused at full health; a powerup is used at once.
	/// </summary>
	public bool OnPickup(Pickup pickup)
	{
		switch (pickup.kind)
		{
			case Pickup.Kind.ammo:
			case Pickup.Kind.weapon:
			{
				string id = string.IsNullOrEmpty(pickup.definition) ? currentWeapon.definition.id : pickup.definition;
				Weapon weapon = _weapons.Find(w => w.definition.id == id);
				if (weapon == null && pickup.kind == Pickup.Kind.ammo)
				{
					PersistantData.Data.weapons[id].ammo += pickup.amount;
					return true;
				}
				if (weapon == null)
				{
					weapon = new Weapon(Definitions.weapon(id), PersistantData.Data.weapons[id].level);
					_weapons.Add(weapon);
				}
				weapon.current_ammo_count += pickup.amount;
				if (pickup.kind == Pickup.Kind.weapon)
					switch_to(weapon);
				else
					try_reload();
				return true;
			}
			case Pickup.Kind.health:
				if (currentHealth <= 0f || currentHealth >= maxHealth)
					return false;
				currentHealth = Mathf.Min(maxHealth, currentHealth + pickup.amount);
				GlobalEventManager.Events.healthChanged.Invoke(currentHealth, currentHealth / maxHealth);
				return true;
			case Pickup.Kind.powerup:
				GlobalEventManager.Events.powerCollected.Invoke(pickup.definition);
				use_power(PersistantData.Data.powers[pickup.definition]);
				return true;
			case Pickup.Kind.gold:
				PersistantData.Data.current.EarnGold(pickup.amount);
				return true;
		}
		return false;
	}
}
