/*
 * Runtime state of one weapon: settings for its clamped level, ammo mirrored into persistent data,
 * overheat heat and a rotating muzzle point. on_fired_bullet adds heat and can start overheat.
 * time_passed cools it when not firing, ends overheat and broadcasts the heat level.
 */
using System.Linq;
using UnityEngine;

[AddComponentMenu("Weapons/Weapon")]
public class Weapon
{
	public readonly WeaponDefinition definition;
	public readonly WeaponDefinition.WLevel level_def;
	private int _ammo = 0;
	public int fired_since_last_reload = 0;

	public bool is_firing = false;
	public int weapon_level = 0;

	public Weapon(WeaponDefinition definition,int level)
	{
		this.definition = definition;
		// The level is clamped into the defined range; e.g. with 3 levels, 5 selects index 2 and
		// -1 selects index 0.
		this.level_def = definition.levels[Mathf.Clamp(level,0,definition.levels.Length -1)];
		this.current_ammo_count = PersistantData.Data.weapons[definition.id].ammo;
		this.fired_since_last_reload = 0;
	}

	public int current_ammo_count
	{
		get
		{
			return this._ammo;
		}

		set
		{
			this._ammo = value;
			PersistantData.Data.weapons[this.definition.id].ammo = this._ammo;
			GlobalEventManager.Events.ammoCountChanged.Invoke(this);
		}
	}

	#region OVERHEAT
	public void time_passed(float time)
	{
		if (definition.overheats) {
				if(!is_firing)
					heat -= time * level_def.heat_cool_rate;
				// Overheat ends once heat falls to 0.5, and heat is kept rather than reset; e.g. a
				// cool rate of 0.5 takes one second to get there from 1.
				if(overheated && heat <= 0.5f){
					end_overheat(false);
				}
				heat = Mathf.Clamp01(heat);
				GlobalEventManager.Events.weaponCooldownChanged.Invoke(heat);
		}
	}


	//from wep button
	public void on_fired_bullet(){
		if (definition.overheats) {
			heat += level_def.heat_per_bullet;
			if(heat >= 1f){
				start_overheat();
			}
		}
	}

	//0-1
	public float heat { get; private set;}

	public bool overheated { get; private set;}

	void start_overheat(){
		if (overheated)
			return;
		heat = 1f;
		overheated = true;
		Audio.play (definition.overheat_sound);
	}

	void end_overheat(bool resetHeat = true){
		if(resetHeat)
			heat = 0f;
		overheated = false;
	}



	#endregion

	public BulletDefinition bullet
	{
		get { return Definitions.bullet(definition.bullet); }
	}

	private int shotid = -1;
	public string next_muzzle_point
	{
		get {
			int length = definition.muzzle_points.Count;
			if (length == 0) {
				return null;

			} else {
				// shotid starts at -1, so with three muzzle points successive calls return indices
				// 0, 1, 2, 0 and so on.
				shotid++;
				return definition.muzzle_points[shotid%(length)];
			}
		}
	}


}
