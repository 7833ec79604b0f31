using UnityEngine;

/// <summary>
/// One hit: where it comes from, how much it does, how it scales against target types and which
/// effect it shows.
/// </summary>
public interface IDamageInflicter
{
	Vector3 position { get; }
	int damage { get; }
	DamageModifier[] modifiers { get; }
	string effect_id { get; }
}
