using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sprites and material the interface shows. A table loads each sprite by name from its folder
/// under Resources the first time the name is asked for, and keeps it.
/// </summary>
public class UIResourceManager {
	public static readonly UIResourceManager Resources = new UIResourceManager();

	public SpriteTable ui = new SpriteTable("ui/");
	public SpriteTable missions = new SpriteTable("missions/");
	public SpriteTable shopItems = new SpriteTable("shop/");
	public SpriteTable locations = new SpriteTable("locations/");
	public SpriteTable bosses = new SpriteTable("bosses/");
	public Sprite[] _credits = System.Array.ConvertAll(new[] { "credits_1", "credits_2", "credits_3" }, name => UnityEngine.Resources.Load<Sprite>("credits/" + name));
	public Material inactiveMaterial = UnityEngine.Resources.Load<Material>("materials/inactive");

	public class SpriteTable {
		readonly string _folder;
		readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

		public SpriteTable(string folder) { _folder = folder; }

		public Sprite this[string name] { get { Sprite sprite; TryGetValue(name, out sprite); return sprite; } }

		/// <summary>False when Resources has no sprite of that name.</summary>
		public bool TryGetValue(string name, out Sprite sprite) {
			if (!_sprites.TryGetValue(name, out sprite)) _sprites[name] = sprite = UnityEngine.Resources.Load<Sprite>(_folder + name);
			return sprite != null;
		}
	}
}
