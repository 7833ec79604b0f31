// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour.
// Plain but working: objects live in Engine's world, components get Awake/OnEnable/Start/OnDestroy as in
// Unity, Instantiate clones a hierarchy (serialized fields copied, references inside the clone remapped),
// and a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Object
	{
		static int next_id = 1;
		int id = next_id++;
		internal bool destroyed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }

		public int GetInstanceID() { return id; }
		public override int GetHashCode() { return id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !IsAlive(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool la = IsAlive(a), lb = IsAlive(b);
			if (!la || !lb) return la == lb;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return IsAlive(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj)) return;
			Engine.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj) { if (IsAlive(obj)) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// For a child object this marks its root, so the whole tree survives a load. Unity
			// documents DontDestroyOnLoad as working only for root GameObjects and components on
			// them.
			if (go != null) go.transform.root.gameObject.dont_destroy = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			if (typeof(GameObject).IsAssignableFrom(type))
				return Engine.objects.Where(g => g.activeInHierarchy).ToArray();
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
				.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active_self = true;
		internal bool dont_destroy;
		internal bool asset;
		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			asset = Engine.building_asset;
			if (!asset) Engine.objects.Add(this);
			transform = new Transform();
			Attach(transform);
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active_self; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && !asset && active_self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (active_self == value) return;
			List<GameObject> before = transform.Hierarchy().Where(g => g.activeInHierarchy).ToList();
			active_self = value;
			foreach (GameObject g in transform.Hierarchy())
			{
				bool was = before.Contains(g), now = g.activeInHierarchy;
				if (!was && now) g.Activated();
				else if (was && !now) g.Deactivated();
			}
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject g in transform.Hierarchy().ToList()) g.SetActive(state);
		}

		internal void Activated()
		{
			foreach (Component c in components.ToList())
				if (c is Behaviour b) b.Wake();
		}
		internal void Deactivated()
		{
			foreach (Component c in components.ToList())
				if (c is Behaviour b && b.awoken && b.enabled) Engine.Call(b, "OnDisable");
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			c.name = name;
			components.Add(c);
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in r.types)
					if (GetComponent(t) == null) AddComponent(t);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (type == typeof(RectTransform))
			{
				components.Remove(transform);
				components.Remove(c);
				components.Insert(0, c);
				((RectTransform)c).Adopt(transform);
				transform = (Transform)c;
			}
			if (c is Behaviour b && activeInHierarchy) b.Wake();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return transform.Hierarchy().Where(g => includeInactive || g.activeInHierarchy || g.asset)
				.SelectMany(g => g.GetComponents<T>()).ToArray();
		}
		/// <summary>
		/// Inactive objects on the parent chain are searched too in this stub. Unity's
		/// GetComponentInParent by default looks only at active GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			// Not sent to inactive objects; disabled components still get it.
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToList())
				received |= Engine.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored here: every object gets DontRequireReceiver, so
			// nothing is logged when no object in the tree receives the message. Unity logs an
			// error in that case under RequireReceiver.
			foreach (GameObject g in transform.Hierarchy().ToList()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in Engine.objects.Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy).ToList())
				{
					Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (parts.Length == 1) return root;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject != null ? gameObject.name : base.name; } set { if (gameObject != null) gameObject.name = value; else base.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool awoken, started;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (!awoken || !gameObject.activeInHierarchy) return;
				Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }

		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Engine.behaviours.Add(this);
				Engine.Call(this, "Awake");
			}
			if (_enabled && !destroyed) Engine.Call(this, "OnEnable");
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Engine.Invocation> invocations = new List<Engine.Invocation>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines) if (c.Holds(routine)) c.done = true; }
		public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines) if (c.method == methodName) c.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; }

		public void Invoke(string methodName, float time) { invocations.Add(new Engine.Invocation(methodName, Time.time + time, -1f)); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { invocations.Add(new Engine.Invocation(methodName, Time.time + time, repeatRate)); }
		public void CancelInvoke() { invocations.Clear(); }
		public void CancelInvoke(string methodName) { invocations.RemoveAll(i => i.method == methodName); }
		public bool IsInvoking(string methodName) { return invocations.Any(i => i.method == methodName); }
		public bool IsInvoking() { return invocations.Count > 0; }

		public static void print(object message) { Debug.Log(message); }
	}

	// Copies an object's hierarchy as Unity's Instantiate does: a new object per original, the serialized
	// fields (public, or [SerializeField]) copied deep for arrays, lists and [Serializable] classes, with
	// references to objects inside the copied hierarchy pointing at their copies.
	static class Cloner
	{
		public static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (original is GameObject || original is Component)
			{
				GameObject source = original as GameObject ?? ((Component)original).gameObject;
				Dictionary<Object, Object> map = new Dictionary<Object, Object>();
				bool was_building = Engine.building_asset;
				Engine.building_asset = false;
				GameObject copy = CopyTree(source, map);
				Engine.building_asset = was_building;
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				CopyTransform(source.transform, copy.transform, map);
				copy.name = source.name + "(Clone)";
				if (parent != null) copy.transform.SetParent(parent, false);
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
				if (copy.activeInHierarchy)
					foreach (GameObject g in copy.transform.Hierarchy().ToList())
						if (g.activeInHierarchy) g.Activated();
				return original is GameObject ? copy : map[original];
			}
			Object o = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, o, new Dictionary<Object, Object>());
			o.name = original.name + "(Clone)";
			return o;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.active_self = source.active_self;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (source.transform is RectTransform) { copy.components.Clear(); copy.AddComponentQuiet(typeof(RectTransform)); map[source.transform] = copy.transform; }
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				map[c] = copy.AddComponentQuiet(c.GetType());
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static void CopyTransform(Transform from, Transform to, Dictionary<Object, Object> map)
		{
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
		}

		internal static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f) || t.Namespace == "UnityEngine" || t.Namespace == "UnityEngine.UI")
						f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			// A null field stays null in the clone. Unity's serializer does not keep null for
			// fields of [Serializable] class types, so its clone gets a fresh instance there.
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = value.GetType();
			// Delegates are handed to the clone as the same reference here. Unity does not
			// serialize delegate fields, so its clone keeps whatever its own field initializer
			// set.
			if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType || value is Delegate) return value;
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			// Public dictionary fields are copied into the clone here. Unity does not serialize
			// dictionaries, so its clone keeps the value its own initializer or constructor made.
			if (value is IDictionary dictionary)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dictionary) copy[e.Key] = CopyValue(e.Value, map);
				return copy;
			}
			if (value is IList list && t.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (t.IsDefined(typeof(SerializableAttribute)) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object copy = Activator.CreateInstance(t, true);
				CopyFields(value, copy, map);
				return copy;
			}
			// Other class instances, such as ones without [Serializable], are shared by reference
			// with the original here. Unity does not serialize such fields, so its clone does not
			// share them.
			return value;
		}
	}

	static class GameObjectExtensionsInternal
	{
		internal static Component AddComponentQuiet(this GameObject g, Type type)
		{
			bool was = g.active_self;
			g.active_self = false;
			Component c = g.AddComponent(type);
			g.active_self = was;
			return c;
		}
	}
}
