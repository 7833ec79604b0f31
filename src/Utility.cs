using UnityEngine;

/// <summary>
/// Effects, area damage and screenshots for the game's scripts.
/// </summary>
public static class Utility
{
	/// <summary>
	/// Spawns the effect's prefab at the position. A null effect (an unknown or empty id) spawns
	/// nothing, and a limited effect is left out once EffectsLimiter's budget is spent.
	/// </summary>
	public static void create_new_effect(FXDefinition effect, Vector3 position, bool limited = true)
	{
		if (effect == null || (limited && !EffectsLimiter.allow()))
			return;
		GameObject go = (GameObject)Object.Instantiate(ResourceManager.get_resource(effect.prefab_id, ResType.prefab));
		go.transform.position = position;
	}

	/// <summary>
	/// Damages and pushes everything on the layers within radius of the center. Both fall off
	/// linearly with distance down to min_multiplier at the edge, and the damage is at least
	/// min_damage. For example, radius 20 and distance 5 give 0.75 of the damage.
	/// </summary>
	public static void ExecuteDamageRadius(Vector3 center, int damage, float radius, int layer_mask, float min_multiplier, float knockback, int min_damage)
	{
		foreach (Collider hit in Physics.OverlapSphere(center, radius, layer_mask))
		{
			IDamageable target = hit.GetComponent<IDamageable>();
			float distance = Vector3.Distance(hit.transform.position.FlattenZ(), center);
			float multiplier = Mathf.Max(min_multiplier, 1f - distance / radius);

			target.ReceiveKnockback(knockback * multiplier, center, false);
			target.ReceiveDamage(new GenericDamage(center, Mathf.Max(min_damage, Mathf.FloorToInt(multiplier * damage))), 1f);
		}
	}

	public static void CaptureScreenshot()
	{
		Application.CaptureScreenshot("screenshot_" + Time.frameCount + ".png");
	}
}
