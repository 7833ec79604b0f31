using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the registered atlases and puts their stickers on renderers. A renderer's atlas is the one
/// whose material has the name of the renderer's material.
/// </summary>
public static class Texer
{
	/// <summary>
	/// Atlases by the name of their material.
	/// </summary>
	static readonly Dictionary<string, Atlas> _atlases = new Dictionary<string, Atlas>();

	/// <summary>
	/// The atlas material and its description text share the Resources path, which is the atlas id.
	/// Registering a path again replaces its atlas. Without a description text the atlas has no
	/// stickers.
	/// </summary>
	public static void register_atlas(string path)
	{
		Atlas atlas = new Atlas(path, Resources.Load<Material>(path));
		TextAsset description = Resources.Load<TextAsset>(path);
		if (description != null)
			atlas.parse_stickers(description.text);
		_atlases[atlas.related_material.name] = atlas;
	}

	/// <summary>
	/// Shows the sticker of the renderer's atlas; an unknown sticker id is logged and changes nothing.
	/// </summary>
	public static void enforce(Renderer renderer, string sticker_id)
	{
		Sticker sticker = _atlases[renderer.sharedMaterial.name].get_sticker(sticker_id);
		if (sticker == null)
			Debug.LogWarning("Texer: no sticker " + sticker_id + " in atlas " + renderer.sharedMaterial.name);
		else
			show(renderer, sticker);
	}

	/// <summary>
	/// Shows a random sticker of the renderer's atlas, from the index range [min, max).
	/// </summary>
	public static void enforce_random(Renderer renderer, int min, int max)
	{
		show(renderer, _atlases[renderer.sharedMaterial.name].random_sticker(min, max));
	}

	/// <summary>
	/// The renderer gets its own copy of the atlas material, showing only the sticker's rect.
	/// </summary>
	static void show(Renderer renderer, Sticker sticker)
	{
		Rect rect = sticker.rect;
		Material material = new Material(sticker.my_atlas.related_material);
		material.mainTextureOffset = rect.position;
		material.mainTextureScale = rect.size;
		renderer.material = material;
	}
}
