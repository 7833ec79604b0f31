using UnityEngine;

/// <summary>
/// A prefab by its Resources path.
/// </summary>
public class AssetDescriptor
{
	public readonly string path;

	public AssetDescriptor(string path)
	{
		this.path = path;
	}

	public GameObject CreateInstance()
	{
		return (GameObject)Object.Instantiate(ResourceManager.get_resource(path, ResType.prefab));
	}
}
