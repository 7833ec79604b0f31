using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The powers, read from the "powers" resource; with a repeated id the later power wins.
/// </summary>
[Serializable]
public class PowerDefinitions
{
	public List<PowerDefinition> powers = new List<PowerDefinition>();

	[NonSerialized]
	public Dictionary<string, PowerDefinition> idToPower = new Dictionary<string, PowerDefinition>();

	public static PowerDefinitions Create()
	{
		TextAsset asset = Resources.Load("powers") as TextAsset;
		PowerDefinitions result = asset != null ? JsonUtility.FromJson<PowerDefinitions>(asset.text) : new PowerDefinitions();
		foreach (PowerDefinition power in result.powers)
			result.idToPower[power.id] = power;
		return result;
	}
}
