using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The costumes, read from the "costumes" resource; with a repeated id the later costume wins.
/// </summary>
[Serializable]
public class Costumes
{
	/// <summary>
	/// A costume and its levels; reaching a level takes that level's scraps.
	/// </summary>
	[Serializable]
	public class CostumeDefinition
	{
		[Serializable]
		public class CLevel
		{
			public int scraps;
		}

		public string id = string.Empty;
		public List<CLevel> levels = new List<CLevel>();
	}

	public List<CostumeDefinition> costumes = new List<CostumeDefinition>();

	[NonSerialized]
	public Dictionary<string, CostumeDefinition> idToCostume = new Dictionary<string, CostumeDefinition>();

	public static Costumes Create()
	{
		TextAsset asset = Resources.Load("costumes") as TextAsset;
		Costumes result = asset != null ? JsonUtility.FromJson<Costumes>(asset.text) : new Costumes();
		foreach (CostumeDefinition costume in result.costumes)
			result.idToCostume[costume.id] = costume;
		return result;
	}
}
