// Stand-in for the Unity engine (UnityEngine): Application, Screen, Debug, Input (set by the host for the
// next frame), PlayerPrefs (kept in a file under persistentDataPath), SceneManager (loads at the end of the
// frame and runs the builder the host registered), and plain services: Analytics logs, Network answers the
// status the host set, Game Center records reported achievements.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor = false;
		public static readonly List<string> openedURLs = new List<string>();
		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("OpenURL: " + url);
		}
		/// <summary>
		/// Unity stops the player here; this stub only logs, so the game keeps running.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
		/// <summary>Nothing is drawn here, so the screenshot is only logged.</summary>
		public static void CaptureScreenshot(string filename) { Debug.Log("CaptureScreenshot: " + filename); }
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
	}

	public static class Debug
	{
		public static bool quiet;
		static void Write(string kind, object message)
		{
			if (!quiet) Console.WriteLine(kind + message);
		}
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		/// <summary>
		/// The empty body draws nothing, where Unity draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		LeftShift = 304, LeftControl = 306, Mouse0 = 323, Mouse1 = 324
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>Input as the host sets it for the next frame (Press, Release, SetAxis, mouse, touches).</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), was_held = new HashSet<KeyCode>();
		static readonly HashSet<string> buttons = new HashSet<string>(), was_buttons = new HashSet<string>();
		static HashSet<KeyCode> held_now = new HashSet<KeyCode>(), held_before = new HashSet<KeyCode>();
		static HashSet<string> buttons_now = new HashSet<string>(), buttons_before = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];

		public static void Press(KeyCode key) { held.Add(key); }
		public static void Release(KeyCode key) { held.Remove(key); }
		public static void PressButton(string name) { buttons.Add(name); }
		public static void SetAxis(string name, float value) { axes[name] = value; }

		internal static void BeginFrame()
		{
			held_before = held_now;
			held_now = new HashSet<KeyCode>(held);
			buttons_before = buttons_now;
			buttons_now = new HashSet<string>(buttons);
		}
		internal static void Reset()
		{
			held.Clear(); buttons.Clear(); axes.Clear();
			held_now.Clear(); held_before.Clear(); buttons_now.Clear(); buttons_before.Clear();
			touches = new Touch[0];
			mousePosition = Vector3.zero;
		}

		public static bool GetKey(KeyCode key) { return held_now.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held_now.Contains(key) && !held_before.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held_now.Contains(key) && held_before.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetButton(string name) { return buttons_now.Contains(name); }
		public static bool GetButtonDown(string name) { return buttons_now.Contains(name) && !buttons_before.Contains(name); }
		/// <summary>
		/// Any set value is cut to its sign, so 0.3 reads as 1 and -0.7 as -1; an axis never set
		/// gives 0, where Unity throws for an axis missing from the input settings.
		/// </summary>
		public static float GetAxisRaw(string name) { return axes.TryGetValue(name, out float v) ? Math.Sign(v) : 0f; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string File_ { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(File_))
					foreach (string line in File.ReadAllLines(File_))
					{
						int i = line.IndexOf('\t');
						if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
					}
				return values;
			}
		}
		/// <summary>Forgets what was read, so the next call reads the file again (a restart of the game).</summary>
		public static void Reload() { values = null; }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(File_, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
		/// <summary>
		/// Every Set writes the whole file at once, where Unity keeps changes in memory until Save
		/// or quit.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		/// <summary>
		/// Values are kept as text regardless of type, so GetInt parses a value that was stored
		/// with SetString, where Unity returns the default for a key of another type.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}
	}

	public enum ConnectionTesterStatus
	{
		Error = -2, Undetermined = -1, PrivateIPNoNATPunchthrough = 0, PrivateIPHasNATPunchThrough = 1,
		PublicIPIsConnectable = 2, PublicIPPortBlocked = 3, PublicIPNoServerStarted = 4, LimitedNATPunchthroughPortRestricted = 5,
		LimitedNATPunchthroughSymmetric = 6, NATpunchthroughFullCone = 7, NATpunchthroughAddressRestrictedCone = 8
	}

	public static class Network
	{
		/// <summary>The status TestConnection answers (host setting).</summary>
		public static ConnectionTesterStatus status = ConnectionTesterStatus.PublicIPIsConnectable;
		public static ConnectionTesterStatus TestConnection() { return status; }
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok = 0 }
	public static class Analytics
	{
		public static readonly List<string> events = new List<string>();
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
		{
			events.Add(customEventName);
			Debug.Log("Analytics: " + customEventName + (eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value))));
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		void ReportProgress(Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		/// <summary>Achievements reported, id to percent (stand-in record).</summary>
		public static readonly Dictionary<string, double> reported = new Dictionary<string, double>();

		class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public void ReportProgress(Action<bool> callback)
			{
				reported[id] = percentCompleted;
				if (callback != null) callback(true);
			}
		}

		public IAchievement CreateAchievement() { return new Achievement(); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static string active = "";
		static string pending;

		/// <summary>Registers what builds a scene's objects when it loads (host setting, not a Unity API).</summary>
		public static void Register(string name, Action build) { builders[name] = build; }

		public static Scene GetActiveScene() { return new Scene { name = active }; }
		public static void LoadScene(string sceneName) { pending = sceneName; }
		/// <summary>
		/// The build index is the position among registered builders, not the order in Unity's
		/// build settings; an index past the last builder throws from ElementAt.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) { pending = builders.Keys.ElementAt(sceneBuildIndex); }

		internal static void Reset() { active = ""; pending = null; }

		internal static void RunPendingLoad()
		{
			if (pending == null) return;
			string name = pending;
			pending = null;
			Engine.DestroyScene();
			active = name;
			if (builders.TryGetValue(name, out Action build)) build();
			else Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder is registered for it.");
		}
	}
}
