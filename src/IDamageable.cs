using UnityEngine;

/// <summary>
/// Anything bullets and blasts can hurt and push.
/// </summary>
public interface IDamageable
{
	/// <summary>
	/// The source's damage is scaled by multiplier and by its modifier against this target's type.
	/// </summary>
	void ReceiveDamage(IDamageInflicter source, float multiplier);

	/// <summary>
	/// Pushes the target along x away from the point. With additive false the push replaces the one
	/// still under way.
	/// </summary>
	void ReceiveKnockback(float force, Vector3 from, bool additive);
}
