using System;
using UnityEngine;

/// <summary>
/// Game-wide tuning, read from the "game" resource. Distances are in game units, intervals in
/// seconds.
/// </summary>
[Serializable]
public class GameDefinitions
{
	public float spawnDistance, spawnDistance16x9, screenWidthInGameUnits, despawnDistance, despawnInterval, propsMargin;
	public float iphoneDangerLevelFactor = 1, iphone4DangerLevelFactor = 1;
	public int maxDangerLevelOverride = 70, revivePrice, goldPerDifficultyLevel = 1000;
	/// <summary>The weapon a new profile owns and holds, and its ammo.</summary>
	public string startWeapon = string.Empty;
	public int startAmmo;

	public static GameDefinitions Create()
	{
		TextAsset asset = Resources.Load("game") as TextAsset;
		return asset != null ? JsonUtility.FromJson<GameDefinitions>(asset.text) : new GameDefinitions();
	}
}
