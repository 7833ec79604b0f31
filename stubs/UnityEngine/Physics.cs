// Stand-in for the Unity engine's physics (UnityEngine): no simulation, only queries and trigger messages.
// Sphere and box colliders (boxes axis-aligned, scaled by the transform); Raycast, RaycastAll and
// OverlapSphere against enabled colliders by layer mask; each fixed step, overlapping pairs where one is a
// trigger get OnTriggerEnter once, then OnTriggerStay, then OnTriggerExit, on both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		static readonly List<string> added = new List<string>();
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		// Layers the project names are given the free user slots (8 and up) in the order they are asked for.
		public static int NameToLayer(string name)
		{
			int i = Array.IndexOf(names, name);
			if (i >= 0) return i;
			// Unity returns -1 for a layer name the project doesn't define, but here any unknown
			// name, misspelled ones included, is added and given the next free slot.
			if (!added.Contains(name)) added.Add(name);
			return 8 + added.IndexOf(name);
		}
	}

	public class Collider : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isTrigger;

		internal virtual Vector3 WorldCenter() { return transform.position; }
		internal virtual Vector3 Extents() { return Vector3.zero; }
		internal virtual float Radius() { return 0f; }
		internal bool Live() { return _enabled && !destroyed && gameObject.activeInHierarchy; }

		// Distance along the ray to the surface, or -1.
		internal float Cast(Ray ray, out Vector3 normal)
		{
			normal = -ray.direction;
			Vector3 c = WorldCenter();
			if (this is SphereCollider)
			{
				float r = Radius();
				Vector3 oc = ray.origin - c;
				float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
				// A ray that starts inside a sphere hits it at distance 0 here, and one starting
				// inside a box does too, since tmin starts at 0; Unity's raycasts skip any
				// collider that holds the ray's origin.
				if (q <= 0f) return 0f;
				float disc = b * b - q;
				if (disc < 0f || b > 0f) return -1f;
				float t = -b - Mathf.Sqrt(disc);
				normal = (ray.GetPoint(t) - c).normalized;
				return t;
			}
			// The box is treated as axis-aligned in world space, so the transform's rotation is
			// ignored, unlike Unity, whose BoxCollider turns with its transform.
			Vector3 min = c - Extents(), max = c + Extents();
			float tmin = 0f, tmax = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ray.direction[i]) < 1e-8f)
				{
					if (ray.origin[i] < min[i] || ray.origin[i] > max[i]) return -1f;
					continue;
				}
				float t1 = (min[i] - ray.origin[i]) / ray.direction[i], t2 = (max[i] - ray.origin[i]) / ray.direction[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; normal = Vector3.zero; normal[i] = -Math.Sign(ray.direction[i]); }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return -1f;
			}
			return tmin;
		}

		internal Vector3 Closest(Vector3 p)
		{
			Vector3 c = WorldCenter();
			if (this is SphereCollider)
			{
				Vector3 d = p - c;
				return d.magnitude <= Radius() ? p : c + d.normalized * Radius();
			}
			Vector3 e = Extents();
			return new Vector3(Mathf.Clamp(p.x, c.x - e.x, c.x + e.x), Mathf.Clamp(p.y, c.y - e.y, c.y + e.y), Mathf.Clamp(p.z, c.z - e.z, c.z + e.z));
		}

		internal bool Overlaps(Collider other)
		{
			if (this is SphereCollider) return (other.Closest(WorldCenter()) - WorldCenter()).magnitude <= Radius();
			if (other is SphereCollider) return other.Overlaps(this);
			Vector3 a = WorldCenter(), b = other.WorldCenter(), ea = Extents(), eb = other.Extents();
			return Math.Abs(a.x - b.x) <= ea.x + eb.x && Math.Abs(a.y - b.y) <= ea.y + eb.y && Math.Abs(a.z - b.z) <= ea.z + eb.z;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 WorldCenter() { return transform.TransformPoint(center); }
		internal override float Radius()
		{
			Vector3 s = transform.lossyScale;
			return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}
		internal override Vector3 Extents() { float r = Radius(); return new Vector3(r, r, r); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 WorldCenter() { return transform.TransformPoint(center); }
		internal override Vector3 Extents()
		{
			Vector3 s = transform.lossyScale;
			return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly HashSet<int> ignored = new HashSet<int>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			foreach (int key in new[] { layer1 * 32 + layer2, layer2 * 32 + layer1 })
				if (ignore) ignored.Add(key); else ignored.Remove(key);
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored.Contains(layer1 * 32 + layer2); }

		static IEnumerable<Collider> Colliders(int mask)
		{
			return Engine.objects.Where(g => (mask & 1 << g.layer) != 0 && g.activeInHierarchy)
				.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live()).ToList();
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Ray ray = new Ray(origin, direction);
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				float d = c.Cast(ray, out Vector3 normal);
				if (d >= 0f && d <= maxDistance)
					hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = normal });
			}
			return hits.ToArray();
		}
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
			hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
			return hits.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(origin, direction, maxDistance, layerMask).Length > 0;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			return Colliders(layerMask).Where(c => (c.Closest(position) - position).magnitude <= radius).ToArray();
		}

		internal static void Forget(Collider c) { touching.RemoveWhere(p => p.Item1 == (object)c || p.Item2 == (object)c); }

		internal static void Step()
		{
			List<Collider> all = Colliders(AllLayers).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					// Unity sends trigger messages only when one of the pair has a Rigidbody; this
					// stub needs none, only that at least one collider is a trigger.
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && !GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) && a.Overlaps(b))
						now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
				}
			foreach ((Collider a, Collider b) in now)
			{
				string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
				Send(a, b, message);
			}
			foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p)).ToList())
				Send(a, b, "OnTriggerExit");
			touching = now;
		}

		static void Send(Collider a, Collider b, string message)
		{
			if (a.Live() && b.Live() || message == "OnTriggerExit")
			{
				if (!a.destroyed) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
				if (!b.destroyed) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
