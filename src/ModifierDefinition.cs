using System.Collections.Generic;

/// <summary>
/// A timed (or permanent) effect a bullet attaches. Parsed modifiers register themselves in
/// on_parse_complete and are found by id.
/// </summary>
public class ModifierDefinition : VampirevilleDefinition
{
	static Dictionary<string, ModifierDefinition> _all = new Dictionary<string, ModifierDefinition>();

	[XMLBind]
	public float duration;

	[XMLBind]
	public bool is_permanent;

	/// <summary>
	/// Effect at level 1; each level adds as much again.
	/// </summary>
	[XMLBind]
	public int effect;

	[XMLBind]
	public string sound_while_active = string.Empty;

	public static void Clear()
	{
		_all.Clear();
	}

	/// <summary>
	/// Null for an unknown id.
	/// </summary>
	public static ModifierDefinition find(string id)
	{
		ModifierDefinition ret = null;
		_all.TryGetValue(id, out ret); return ret;
	}

	public int level_effect(int level)
	{
		return effect * level;
	}

	public override void on_parse_complete()
	{
		base.on_parse_complete();
		_all[id] = this;
	}
}
