using System.Collections.Generic;

public class WeaponDefinition : VampirevilleDefinition
{
	/// <summary>
	/// Stats of one upgrade level; heat is 0-1 and overheats at 1. A clip_size of -1 never reloads;
	/// damage is the shots' base damage and fire_interval the seconds between shots.
	/// </summary>
	public class WLevel
	{
		[XMLBind]
		public int clip_size, damage;

		[XMLBind]
		public float reload_time, heat_per_bullet, heat_cool_rate, fire_interval;
	}

	/// <summary>
	/// Id of the bullet definition it fires.
	/// </summary>
	[XMLBind("", XMLBindType.single, true)]
	public string bullet;

	[XMLBind]
	public string ammo_pickup_texture, overheat_sound = string.Empty;

	[XMLBind]
	public bool overheats;

	[XMLBind("muzzle_point", XMLBindType.list)]
	public List<string> muzzle_points = new List<string>();

	[XMLBind("level", XMLBindType.list)]
	public List<WLevel> level_list = new List<WLevel>();

	public WLevel[] levels;

	public override void on_parse_complete()
	{
		base.on_parse_complete();
		levels = level_list.ToArray();
	}
}
