using System.Collections.Generic;

/// <summary>
/// Game events by type. Every listener registered for a type gets each event posted with it, in the
/// order the listeners registered. Registrations last for the whole run.
/// </summary>
public static class EventManager
{
	public enum EType
	{
		LEVEL_STARTED,
		ENEMY_KILLED,
		PAUSE_TOGGLED,
		POWER_UNLOCKED,
		WEAPON_UNLOCKED,
		WEAPON_MAXED,
		SCORE_SCREEN_APPEAR,
		SCORE_SCREEN_CLOSED
	}

	static readonly Dictionary<EType, List<IEventListener>> _listeners = new Dictionary<EType, List<IEventListener>>();

	public static void RegisterListener(IEventListener listener, EType type)
	{
		List<IEventListener> list;
		if (!_listeners.TryGetValue(type, out list))
		{
			list = new List<IEventListener>();
			_listeners[type] = list;
		}
		list.Add(listener);
	}

	/// <summary>
	/// The argument goes to the listeners as it is, e.g. a level name, an id or the posting view.
	/// </summary>
	public static void PostEvent(EType type, object argument)
	{
		List<IEventListener> list;
		if (_listeners.TryGetValue(type, out list))
		{
			foreach (IEventListener listener in list)
				listener.EventTriggered(type, argument);
		}
	}
}
