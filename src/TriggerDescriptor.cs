using System;
using UnityEngine;

/// <summary>
/// A level trigger at position.x. DISPLAY_TEXT shows param1 (text key) and plays param2 (sound id).
/// </summary>
[Serializable]
public class TriggerDescriptor
{
	public enum Type
	{
		DISPLAY_TEXT,
		FINALIZE_LEVEL,
		START_VICTORY
	}

	public Type type;
	public Vector3 position;
	public string param1 = string.Empty;
	public string param2 = string.Empty;
	public bool stayAliveNearBoss;
}
