// Stand-in for the outside UI/state toolkit (PofyTools): a float range with a clamped current value, and the
// extension methods the game calls (event trigger listeners, clearing children, a random list element).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace PofyTools
{
	public class Range
	{
		public float min, max;
		float _current;

		public Range(float min, float max) : this(min, max, min) { }
		public Range(float min, float max, float current)
		{
			this.min = min;
			this.max = max;
			this.current = current;
		}

		/// <summary>Clamped to [min, max].</summary>
		public float current
		{
			get { return _current; }
			set { _current = value < min ? min : value > max ? max : value; }
		}

		public float CurrentToMaxRatio { get { return max == 0f ? 0f : current / max; } }

		public bool Contains(float value) { return value >= min && value <= max; }
	}

	public static class Extensions
	{
		/// <summary>Adds an entry for the event type that runs the callback.</summary>
		public static void AddEventTriggerListener(this EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> callback)
		{
			EventTrigger.Entry entry = new EventTrigger.Entry();
			entry.eventID = type;
			entry.callback.AddListener(callback);
			trigger.triggers.Add(entry);
		}

		/// <summary>Destroys every child's object (at the end of the frame, as Destroy does).</summary>
		public static void ClearChildren(this Transform transform)
		{
			for (int i = transform.childCount - 1; i >= 0; i--) Object.Destroy(transform.GetChild(i).gameObject);
		}

		/// <summary>A random element, or the default value when the list is null or empty.</summary>
		public static T GetRandomElement<T>(this IList<T> list)
		{
			if (list == null || list.Count == 0) return default(T);
			return list[Random.Range(0, list.Count)];
		}
	}
}
