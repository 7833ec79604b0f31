using UnityEngine;

/// <summary>
/// Caps how many limited effects start within one second, so a burst of hits does not flood the
/// scene with effects.
/// </summary>
public static class EffectsLimiter
{
	const int MAX_PER_SECOND = 20;

	static float _second_start;
	static int _count;

	/// <summary>
	/// Starts a fresh second with no effects counted, e.g. at a level start.
	/// </summary>
	public static void Reset()
	{
		_second_start = Time.time;
		_count = 0;
	}

	/// <summary>
	/// Counts one effect; false once the current second's budget is spent.
	/// </summary>
	public static bool allow()
	{
		if (Time.time - _second_start >= 1f)
			Reset();
		_count++;
		return _count <= MAX_PER_SECOND;
	}
}
