using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension methods the game's scripts call on engine and system types.
/// </summary>
public static class Extensions
{
	/// <summary>
	/// Puts the object on the current level's action tray, at (x, altitude, z) in tray space.
	/// </summary>
	public static void AddToTray(this GameObject go, float x, float altitude = 0f, float z = 0f)
	{
		go.transform.parent = Level.current.action_tray;
		go.transform.localPosition = new Vector3(x, altitude, z);
	}

	/// <summary>
	/// Changes only the world x.
	/// </summary>
	public static void SetPositionX(this Transform transform, float x)
	{
		Vector3 p = transform.position;
		p.x = x;
		transform.position = p;
	}

	/// <summary>
	/// A random element with an index in [min, max), max capped at the count. Throws on an empty list.
	/// </summary>
	public static T GetRandom<T>(this IList<T> list, int min = 0, int max = int.MaxValue)
	{
		return list[Random.Range(min, Mathf.Min(max, list.Count))];
	}

	public static int ToInt(this string text)
	{
		return int.Parse(text);
	}

	public static float Clamp(this float value, float min, float max)
	{
		return Mathf.Clamp(value, min, max);
	}

	/// <summary>
	/// The same point with z at 0.
	/// </summary>
	public static Vector3 FlattenZ(this Vector3 v)
	{
		return new Vector3(v.x, v.y, 0f);
	}

	/// <summary>
	/// Picks an item with a chance proportional to its weighted_probability. Gives the default when
	/// the weights add up to 0, e.g. for an empty list.
	/// </summary>
	public static T weighted_probability_pick<T>(this IEnumerable<T> items) where T : IPickable
	{
		int total = 0;
		foreach (T item in items)
			total += item.weighted_probability;

		int roll = Random.Range(0, total);
		foreach (T item in items)
		{
			roll -= item.weighted_probability;
			if (roll < 0)
				return item;
		}
		return default(T);
	}

	/// <summary>
	/// A weighted pick among the dictionary's values.
	/// </summary>
	public static V weighted_dictionary_pick<K, V>(this Dictionary<K, V> dictionary) where V : IPickable
	{
		return dictionary.Values.weighted_probability_pick();
	}
}
