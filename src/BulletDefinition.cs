/*
 * Abstract XML-bound base for bullet data: a damage range, per-target-type percentage multipliers
 * and an optional modifier to attach. A string converts implicitly into a bullet by looking up its
 * id.
 */
using System.Collections.Generic;

public abstract class BulletDefinition : VampirevilleDefinition
{
	[XMLBind]
	public string hit_effect;
	
	[XMLBind("", XMLBindType.single, true)]
	public string type = "(undefined)";
	[XMLBind("", XMLBindType.single)]
	public float min_damage = 1, max_damage = 1;

	/// <summary>
	/// Each "multiplier" element becomes one DamageModifier in the list.
	/// </summary>
	[XMLBind("multiplier", XMLBindType.list)]
	public List<DamageModifier> modifiers = new List<DamageModifier>();

	[XMLBind]
	public string attaches_modifier = string.Empty;

	
	/// <summary>
	/// Yields null for an unknown id, because Definitions.bullet uses TryGetValue.
	/// </summary>
	public static implicit operator BulletDefinition(string id)
	{
		return Definitions.bullet(id);
	}
	
	public override void on_parse_complete()
	{
		base.on_parse_complete();
	}
}

public class DamageModifier
{
	[XMLBind]
	public string against_type = string.Empty;
	[XMLBind]
	public int damage_percent = 100;

	public DamageModifier()
	{

	}

	public DamageModifier(string against, int percent)
	{
		against_type = against;
		damage_percent = percent;
	}
}
