using System.Collections.Generic;

/// <summary>
/// Where the generated level art lives, and the ids that stand for "no location" and "any level".
/// A background is a set of plans (layers), each with its depth, its parallax amount and the
/// interchangeable segments it is built from.
/// </summary>
public static class ResourceMapper
{
	public const string locationNone = "NONE";
	public const string levelAny = "ANY";
	public const string trigger = "trigger";

	public const float backgroundSegmentWidth = 100f;

	public static readonly Dictionary<string, float> backgroundPlansZ = new Dictionary<string, float>
	{
		{ "sky", 300f }, { "far", 200f }, { "near", 150f }
	};

	public static readonly Dictionary<string, float> backgroundParalaxes = new Dictionary<string, float>
	{
		{ "sky", 0.9f }, { "far", 0.6f }, { "near", 0.3f }
	};

	public static readonly Dictionary<string, Dictionary<string, List<AssetDescriptor>>> backgrounds = new Dictionary<string, Dictionary<string, List<AssetDescriptor>>>
	{
		{ "graveyard", background("graveyard") }
	};

	static readonly Dictionary<string, AssetDescriptor> _assets = new Dictionary<string, AssetDescriptor>
	{
		{ trigger, new AssetDescriptor("prefabs/trigger") }
	};

	/// <summary>
	/// Two segments for each plan, at backgrounds/name/plan1 and plan2.
	/// </summary>
	static Dictionary<string, List<AssetDescriptor>> background(string name)
	{
		var plans = new Dictionary<string, List<AssetDescriptor>>();
		foreach (string plan in backgroundPlansZ.Keys)
		{
			string path = "backgrounds/" + name + "/" + plan;
			plans[plan] = new List<AssetDescriptor> { new AssetDescriptor(path + 1), new AssetDescriptor(path + 2) };
		}
		return plans;
	}

	public static AssetDescriptor GetAsset(string id)
	{
		return _assets[id];
	}

	/// <summary>
	/// A new instance of a random segment of the list.
	/// </summary>
	public static UnityEngine.GameObject GetRandomAssetFromList(List<AssetDescriptor> list)
	{
		return list.GetRandom().CreateInstance();
	}
}
