// Stand-in for the Spine runtime (Spine, Spine.Unity), written from the game's callers: skeleton components
// whose animation state records per-track entries. There is no skeleton data here (missing art), so an
// animation is a name with a duration that starts at 0. Each component's Update advances its state by
// Time.deltaTime; a queued entry becomes current once its delay has passed on the previous entry, and a
// track empties when its last entry passes TrackEnd (by default the end of a non-looping animation).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Animation
	{
		public string Name { get; private set; }
		public float Duration { get; set; }
		internal Animation(string name) { Name = name; }
	}

	public class TrackEntry
	{
		float? _trackEnd;
		internal float delay;
		public Animation Animation { get; internal set; }
		public bool Loop { get; internal set; }
		public float TrackTime { get; internal set; }
		public float TrackEnd
		{
			get { return _trackEnd ?? (Loop ? float.PositiveInfinity : Animation.Duration); }
			set { _trackEnd = value; }
		}
		// Track time of this entry at which the next queued entry starts.
		internal float NextStart(TrackEntry next)
		{
			return next.delay > 0f ? next.delay : Math.Max(0f, Animation.Duration + next.delay);
		}
	}

	public class AnimationState
	{
		class Track
		{
			public TrackEntry current;
			public readonly List<TrackEntry> queue = new List<TrackEntry>();
			public float idle;
		}

		readonly Dictionary<int, Track> tracks = new Dictionary<int, Track>();
		readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

		Track GetTrack(int trackIndex)
		{
			Track t;
			if (!tracks.TryGetValue(trackIndex, out t)) tracks[trackIndex] = t = new Track();
			return t;
		}

		TrackEntry NewEntry(string animationName, bool loop)
		{
			Animation a;
			if (!animations.TryGetValue(animationName, out a)) animations[animationName] = a = new Animation(animationName);
			return new TrackEntry { Animation = a, Loop = loop };
		}

		/// <summary>Plays the animation now on the track, dropping whatever was current or queued there.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Track t = GetTrack(trackIndex);
			t.queue.Clear();
			t.current = NewEntry(animationName, loop);
			return t.current;
		}

		/// <summary>Queues the animation after the track's last entry: delay &gt; 0 counts from that entry's start,
		/// otherwise from its end (plus delay). On an empty track it plays after delay.</summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			Track t = GetTrack(trackIndex);
			TrackEntry e = NewEntry(animationName, loop);
			e.delay = delay;
			if (t.current == null && t.queue.Count == 0)
			{
				t.idle = 0f;
				if (delay <= 0f) t.current = e;
				else t.queue.Add(e);
			}
			else t.queue.Add(e);
			return e;
		}

		/// <summary>The entry playing on the track, or null.</summary>
		public TrackEntry GetCurrent(int trackIndex)
		{
			Track t;
			return tracks.TryGetValue(trackIndex, out t) ? t.current : null;
		}

		internal void Update(float delta)
		{
			foreach (Track t in tracks.Values)
			{
				if (t.current != null) t.current.TrackTime += delta;
				else t.idle += delta;
				while (t.queue.Count > 0)
				{
					TrackEntry next = t.queue[0];
					float clock = t.current != null ? t.current.TrackTime : t.idle;
					float start = t.current != null ? t.current.NextStart(next) : next.delay;
					if (clock < start) break;
					t.queue.RemoveAt(0);
					next.TrackTime = clock - start;
					t.current = next;
				}
				if (t.current != null && t.queue.Count == 0 && t.current.TrackTime > t.current.TrackEnd)
				{
					t.current = null;
					t.idle = 0f;
				}
			}
		}
	}
}

namespace Spine.Unity
{
	/// <summary>Marks a string field as naming a Spine animation (an inspector picker in Unity).</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SpineAnimation : Attribute
	{
	}

	/// <summary>A skeleton in the scene.</summary>
	public class SkeletonAnimation : MonoBehaviour
	{
		readonly AnimationState _state = new AnimationState();
		public AnimationState state { get { return _state; } }
		void Update() { _state.Update(Time.deltaTime); }
	}

	/// <summary>A skeleton drawn on a UI canvas.</summary>
	public class SkeletonGraphic : MonoBehaviour
	{
		readonly AnimationState _state = new AnimationState();
		public AnimationState AnimationState { get { return _state; } }
		void Update() { _state.Update(Time.deltaTime); }
	}
}
