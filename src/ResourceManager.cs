using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Loads assets from Resources. A path that loads nothing is tried again under each fallback option
/// as a folder, in the order the options were added, e.g. "IPAD/prefabs/pause/pause".
/// </summary>
public static class ResourceManager
{
	static List<string> _fallbacks = new List<string>();

	public static void AddFallBackOption(string option)
	{
		if (!_fallbacks.Contains(option))
			_fallbacks.Add(option);
	}

	public static Object get_resource(string path, ResType type = ResType.any)
	{
		System.Type t = type == ResType.prefab ? typeof(GameObject) : type == ResType.text ? typeof(TextAsset) : typeof(Object);
		Object res = Resources.Load(path, t);
		for (int i = 0; res == null && i < _fallbacks.Count; i++)
			res = Resources.Load(_fallbacks[i] + "/" + path, t);
		return res;
	}

	public static XmlDocument get_xml_resource(string path)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml((get_resource(path, ResType.text) as TextAsset).text);
		return doc;
	}

	/// <summary>
	/// Contents of every text asset in the folder and its subfolders.
	/// </summary>
	public static string[] load_all_texts(string folder)
	{
		TextAsset[] assets = Resources.LoadAll<TextAsset>(folder);
		string[] texts = new string[assets.Length];
		for (int i = 0; i < assets.Length; i++)
			texts[i] = assets[i].text;
		return texts;
	}
}
