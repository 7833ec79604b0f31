using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The modifiers attached to one object. A modifier of a definition already attached is refused and
/// only tops up the remaining value of the one there.
/// </summary>
public class Status
{
	readonly List<Modifier> _modifiers = new List<Modifier>();

	public bool TryAttach(Modifier modifier)
	{
		Modifier same = _modifiers.Find(m => m.definition == modifier.definition);
		if (same != null)
		{
			same.value = Mathf.Max(same.value, modifier.value);
			return false;
		}
		_modifiers.Add(modifier);
		return true;
	}

	public void DetachModifier(Modifier modifier)
	{
		_modifiers.Remove(modifier);
	}

	public void DetachAll()
	{
		foreach (Modifier modifier in _modifiers.ToArray())
			modifier.DeatachSelf();
	}

	/// <summary>
	/// Counts every modifier down; those that run out detach themselves.
	/// </summary>
	public void time_passed(float time)
	{
		foreach (Modifier modifier in _modifiers.ToArray())
			modifier.UpdateValue(time);
	}

	/// <summary>
	/// A modifier's effect is the percent of movement speed it takes away: two attached at 30
	/// leave 0.4, and it never goes below 0.
	/// </summary>
	public float speed_multiplier
	{
		get
		{
			float percent = 100f;
			foreach (Modifier modifier in _modifiers)
				percent -= modifier.effectMultiplier;
			return Mathf.Max(0f, percent / 100f);
		}
	}
}
