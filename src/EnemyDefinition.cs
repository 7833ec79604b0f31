using System.Collections.Generic;

public class EnemyDefinition : VampirevilleDefinition
{
	[XMLBind("", XMLBindType.single, true)]
	public string prefab_id;

	/// <summary>
	/// The id missions count kills by, so variants can share one; empty means the enemy's own id.
	/// </summary>
	[XMLBind]
	public string stats_id = string.Empty;

	[XMLBind]
	public bool boss, is_ally;

	[XMLBind]
	public int score_points, danger_level;

	/// <summary>
	/// Fighting stats: it closes to attack_range at speed and strikes for damage every
	/// attack_interval seconds; with attaches it clings to the player, with a bullet id it fires that
	/// instead.
	/// </summary>
	[XMLBind]
	public int health = 1, damage;

	[XMLBind]
	public float speed, attack_range = 1, attack_interval = 1;

	[XMLBind]
	public bool attaches;

	[XMLBind]
	public string bullet = string.Empty;

	[XMLBind("drop", XMLBindType.list)]
	public List<DropOption> drops = new List<DropOption>();

	[XMLBind("spawn_mode", XMLBindType.list)]
	public List<SpawnModeDefinition> spawn_modes = new List<SpawnModeDefinition>();

	public override void on_parse_complete()
	{
		base.on_parse_complete();
		if (stats_id.Length == 0)
			stats_id = id;
	}
}
