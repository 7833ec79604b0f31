using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A spawner placed in a level: it fires when the player reaches position.x or after the delay,
/// then sends waves of unitsPerWave picks from unitsInWave (enemy ids) until maxUnitsSpawned.
/// </summary>
[Serializable]
public class UnitSpawnerDescriptor
{
	public string id = string.Empty;
	public Vector3 position;
	public float timeDelaySinceLevelStart;
	public float nextTriggerTime;
	public float nextTriggerDistance;
	public int unitsPerWave = 1;
	public int maxUnitsSpawned;
	public int rightSideBias;
	public List<string> unitsInWave = new List<string>();
}
