using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sounds. There is no sound device here, so Audio keeps what the game relies on (the
/// music track, the looping ambients, the sound substitutes) and logs what would play.
/// </summary>
public static class Audio
{
	/// <summary>
	/// Sound ids played in place of others. Cleared at every level start.
	/// </summary>
	static readonly Dictionary<string, string> _substitutes = new Dictionary<string, string>();
	static readonly List<string> _ambients = new List<string>();

	/// <summary>
	/// The music track; -1 is none.
	/// </summary>
	static int _music = -1;

	public static void play(string id)
	{
		string substitute;
		if (_substitutes.TryGetValue(id, out substitute))
			id = substitute;
		Debug.Log("Audio: play " + id);
	}

	public static void clear_substitutes()
	{
		_substitutes.Clear();
	}

	/// <summary>
	/// Fades over to the track within fade seconds. The track already playing goes on unless
	/// restart is set.
	/// </summary>
	public static void transit_music(int id, bool restart, float fade)
	{
		if (id == _music && !restart)
			return;
		_music = id;
		Debug.Log("Audio: music " + id + " (fade " + fade + " s)");
	}

	/// <summary>
	/// Forgets the track at once, so the next transit_music starts afresh.
	/// </summary>
	public static void clear_music()
	{
		_music = -1;
	}

	public static void stop_music()
	{
		Debug.Log("Audio: stop music " + _music);
		_music = -1;
	}

	public static void pause_music()
	{
		Debug.Log("Audio: pause music " + _music);
	}

	public static void resume_music()
	{
		Debug.Log("Audio: resume music " + _music);
	}

	/// <summary>
	/// Loops the sound until stop_ambient; a sound started twice needs two stops.
	/// </summary>
	public static void play_ambient(string id)
	{
		_ambients.Add(id);
		Debug.Log("Audio: loop " + id);
	}

	public static void stop_ambient(string id)
	{
		_ambients.Remove(id);
		Debug.Log("Audio: stop loop " + id);
	}

	public static void stop_all_ambient()
	{
		_ambients.Clear();
	}

	public static void ambients_pause()
	{
		Debug.Log("Audio: pause loops " + string.Join(", ", _ambients));
	}

	public static void ambients_resume()
	{
		Debug.Log("Audio: resume loops " + string.Join(", ", _ambients));
	}
}
