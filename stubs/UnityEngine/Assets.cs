// Stand-in for the Unity engine (UnityEngine): assets and rendering as plain data. Resources reads text
// assets from Resources.root (Assets/Resources) as .json, .xml or .txt, hands out the prefabs the host
// registered, and gives a blank placeholder named after the path for any other prefab, sprite, material or
// texture (missing art). Renderers, materials, the camera, TextMesh and Animation hold their state only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type[] types;
		public RequireComponent(params Type[] types) { this.types = types; }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
	}

	public class Texture : Object
	{
		public int width = 1024, height = 1024;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture = new Texture2D(1, 1);
		public Rect rect { get { return new Rect(0, 0, texture.width, texture.height); } }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always gives a new Shader with the name asked for, where Unity's Shader.Find gives null
		/// for a shader it can't find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			properties = new Dictionary<string, object>(source.properties);
		}
		public void SetColor(string property, Color value) { properties[property] = value; }
		public Color GetColor(string property) { return properties.TryGetValue(property, out object v) ? (Color)v : Color.white; }
		public void SetFloat(string property, float value) { properties[property] = value; }
		public float GetFloat(string property) { return properties.TryGetValue(property, out object v) ? (float)v : 0f; }
	}

	public class Renderer : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public Material sharedMaterial = new Material((Shader)null);
		bool instanced;
		// Reading material makes the renderer's own copy, as in Unity.
		public Material material
		{
			get
			{
				if (!instanced) { sharedMaterial = new Material(sharedMaterial); instanced = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = true; }
		}
	}
	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
	}


	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f, fieldOfView = 60f;
		public static Camera main
		{
			get
			{
				// Falls back to any Camera when none tagged MainCamera is active, where Unity's
				// Camera.main gives null in that case.
				GameObject g = Engine.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() != null);
				return g != null ? g.GetComponent<Camera>() : Object.FindObjectOfType<Camera>();
			}
		}
		public float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 w = ScreenToWorldPoint(p);
			return new Ray(new Vector3(w.x, w.y, transform.position.z), transform.forward);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// Always maps as an orthographic view along the world axes: the orthographic flag,
			// fieldOfView and the camera's rotation are ignored, and p.z is added to the camera's
			// z rather than taken as a distance in front of it.
			float h = orthographicSize * 2f, w = h * aspect;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Math.Max(1, Screen.width) - 0.5f) * w, c.y + (p.y / Math.Max(1, Screen.height) - 0.5f) * h, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float h = orthographicSize * 2f, w = h * aspect;
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / w + 0.5f) * Screen.width, ((p.y - c.y) / h + 0.5f) * Screen.height, p.z - c.z);
		}
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	[Serializable]
	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1f, time, weight = 1f;
		public bool enabled;
		public float length { get { return clip.length; } }
	}

	// Clips are named; Play and CrossFade start one, which stays playing for its length (scaled by speed)
	// unless it loops.
	public class Animation : Behaviour, IEnumerable<AnimationState>
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		float play_started = -1f;
		AnimationState playing;

		public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }
		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { clip = clip, name = newName };
		}
		public AnimationClip GetClip(string name) { return this[name]?.clip; }
		public IEnumerator<AnimationState> GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			playing = s;
			play_started = Time.time;
			s.time = 0f;
			s.enabled = true;
			return true;
		}
		/// <summary>
		/// fadeLength is ignored: the clip starts at once, with no blend from the one before as in
		/// Unity.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }
		public bool isPlaying
		{
			get
			{
				if (playing == null) return false;
				WrapMode mode = playing.clip.wrapMode != WrapMode.Default ? playing.clip.wrapMode : wrapMode;
				return mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever
					|| (Time.time - play_started) * Math.Abs(playing.speed) < playing.clip.length;
			}
		}
		public bool IsPlaying(string name) { return isPlaying && playing.name == name; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Resources
	{
		/// <summary>Folder the text assets are read from (host setting, not a Unity API).</summary>
		public static string root = "Assets/Resources";
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly string[] extensions = { ".json", ".xml", ".txt", ".bytes", ".csv" };

		/// <summary>Registers a prefab built by the host (not a Unity API); its objects stay out of the scene.</summary>
		public static GameObject RegisterPrefab(string path, Func<GameObject> build)
		{
			GameObject prefab = Engine.BuildAsset(build);
			prefabs[path] = prefab;
			return prefab;
		}

		static string TextFile(string path)
		{
			foreach (string e in extensions)
			{
				string f = Path.Combine(root, path + e);
				if (File.Exists(f)) return f;
			}
			return null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (prefabs.TryGetValue(path, out GameObject prefab) && type.IsAssignableFrom(typeof(GameObject))) return prefab;
			string file = TextFile(path);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			// A path with no asset still gives a blank object, where Unity's Resources.Load gives
			// null; a made GameObject is also stored as a prefab, so later loads of the path
			// return that same one.
			string name = Path.GetFileName(path);
			if (type == typeof(GameObject) || type == typeof(Object))
				return prefabs[path] = Engine.BuildAsset(() => new GameObject(name));
			if (type == typeof(Sprite)) return new Sprite { name = name };
			if (type == typeof(Material)) return new Material((Shader)null) { name = name, mainTexture = new Texture { name = name } };
			if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(1024, 1024) { name = name };
			if (type == typeof(TextAsset)) return null;
			return typeof(Component).IsAssignableFrom(type) ? Load(path, typeof(GameObject)) is GameObject g ? g.GetComponent(type) : null : null;
		}

		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path, Type type)
		{
			List<Object> found = new List<Object>();
			string dir = Path.Combine(root, path);
			if (type.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
					if (extensions.Contains(Path.GetExtension(f)))
						found.Add(new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) });
			if (type.IsAssignableFrom(typeof(GameObject)))
				found.AddRange(prefabs.Where(p => p.Key.StartsWith(path)).Select(p => p.Value));
			return found.ToArray();
		}

	}
}
