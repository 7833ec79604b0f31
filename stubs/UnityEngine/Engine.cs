// Stand-in for the Unity engine's player loop (not a Unity API): the host drives frames with
// Engine.Frame(deltaTime), which runs starts, fixed steps with trigger checks, updates, coroutines and
// invokes, late updates, then destroys and scene loads. Also Time, Coroutine and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static bool building_asset;
		static float fixed_accumulator;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal class Invocation
		{
			public string method;
			public float at, repeat;
			public Invocation(string method, float at, float repeat) { this.method = method; this.at = at; this.repeat = repeat; }
		}

		/// <summary>Builds a prefab: objects made in build are assets, kept out of the scene until instantiated.</summary>
		public static GameObject BuildAsset(Func<GameObject> build)
		{
			bool was = building_asset;
			building_asset = true;
			try { return build(); }
			finally { building_asset = was; }
		}

		/// <summary>Clears the whole world, statics of the stand-in included (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToList()) g.destroyed = true;
			foreach (Behaviour b in behaviours) b.destroyed = true;
			objects.Clear();
			behaviours.Clear();
			doomed.Clear();
			fixed_accumulator = 0f;
			Time.Reset();
			Input.Reset();
			SceneManagement.SceneManager.Reset();
		}

		public static void Frame(float deltaTime)
		{
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Input.BeginFrame();

			RunStarts();
			fixed_accumulator += Time.deltaTime;
			// Inside fixed steps deltaTime is the fixed step, as Unity documents.
			float frame_delta = Time.deltaTime;
			Time.deltaTime = Time.fixedDeltaTime;
			// No cap like Unity's Time.maximumDeltaTime: a long frame runs every fixed step it
			// owes, e.g. a 0.5 s frame at 0.02 s steps runs 25 FixedUpdate passes.
			while (fixed_accumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				fixed_accumulator -= Time.fixedDeltaTime;
				foreach (Behaviour b in Live()) Call(b, "FixedUpdate");
				Physics.Step();
			}
			Time.deltaTime = frame_delta;
			RunStarts();
			foreach (Behaviour b in Live()) Call(b, "Update");
			foreach (MonoBehaviour m in Live().OfType<MonoBehaviour>()) RunInvokes(m);
			foreach (MonoBehaviour m in Live().OfType<MonoBehaviour>()) RunCoroutines(m);
			foreach (Behaviour b in Live()) Call(b, "LateUpdate");

			foreach (KeyValuePair<Object, float> d in doomed.Where(d => d.Value <= Time.time).ToList())
			{
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
			SceneManagement.SceneManager.RunPendingLoad();
		}

		/// <summary>Runs frames of the given length.</summary>
		public static void Run(int frames, float deltaTime = 1f / 30f)
		{
			for (int i = 0; i < frames; i++) Frame(deltaTime);
		}

		static List<Behaviour> Live()
		{
			return behaviours.Where(b => !b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy).ToList();
		}

		static void RunStarts()
		{
			foreach (Behaviour b in behaviours.Where(b => !b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy).ToList())
			{
				b.started = true;
				Call(b, "Start");
			}
		}

		static void RunInvokes(MonoBehaviour m)
		{
			foreach (Invocation i in m.invocations.ToList())
			{
				if (i.at > Time.time || !m.invocations.Contains(i)) continue;
				if (i.repeat > 0f) i.at += i.repeat;
				else m.invocations.Remove(i);
				Call(m, i.method);
			}
		}

		static void RunCoroutines(MonoBehaviour m)
		{
			foreach (Coroutine c in m.coroutines.ToList())
			{
				if (!c.done) c.Step();
				if (c.done) m.coroutines.Remove(c);
			}
		}

		internal static void ScheduleDestroy(Object obj, float at)
		{
			doomed.Add(new KeyValuePair<Object, float>(obj, at));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				foreach (Transform c in g.transform.children.ToList()) DestroyNow(c.gameObject);
				bool was_active = g.activeInHierarchy;
				foreach (Component c in g.components.ToList())
				{
					if (c is Behaviour b && b.awoken)
					{
						if (was_active && b.enabled) Call(b, "OnDisable");
						Call(b, "OnDestroy");
					}
					c.destroyed = true;
					if (c is Collider col) Physics.Forget(col);
				}
				behaviours.RemoveAll(b => b.gameObject == g || ReferenceEquals(b.gameObject, g));
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				g.destroyed = true;
				objects.Remove(g);
			}
			else if (obj is Component comp && !(obj is Transform))
			{
				if (comp is Behaviour b && b.awoken)
				{
					if (b.enabled && comp.gameObject.activeInHierarchy) Call(b, "OnDisable");
					Call(b, "OnDestroy");
				}
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				behaviours.Remove(comp as Behaviour);
				if (comp is Collider col) Physics.Forget(col);
			}
			else obj.destroyed = true;
		}

		internal static void DestroyScene()
		{
			foreach (GameObject g in objects.Where(o => o.transform.parent == null && !o.dont_destroy).ToList()) DestroyNow(g);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo m = null;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methods[key] = m;
			return m;
		}

		/// <summary>Calls a message method by name (any visibility); true when the target has it.</summary>
		internal static bool Call(object target, string name, object arg = null)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object result;
			try
			{
				result = m.Invoke(target, ps.Length == 1 ? new[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			return true;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		readonly MonoBehaviour owner;
		internal readonly string method;
		internal bool done;
		float wait_until = -1f;
		Coroutine waiting_for;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
			method = routine.GetType().Name.Split('>')[0].TrimStart('<');
		}

		internal bool Holds(IEnumerator routine) { return stack.Contains(routine); }

		internal void Step()
		{
			if (wait_until >= 0f && Time.time < wait_until) return;
			if (waiting_for != null && !waiting_for.done) return;
			wait_until = -1f;
			waiting_for = null;
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is WaitForSeconds w) wait_until = Time.time + w.seconds;
				else if (y is Coroutine c) waiting_for = c;
				else if (y is IEnumerator nested) { stack.Push(nested); continue; }
				return;
			}
			done = true;
		}
	}
}
