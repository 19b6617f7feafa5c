// Stand-in for the Unity engine (physics): rigidbodies and colliders hold their values; raycasts, overlap tests and contacts run against simple collider shapes (sphere, or a world box from position, center and scale). Each physics step of the frame loop finds the touching pairs (see Physics.Step); the host or a test may also report a contact by hand.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1 }
	[Flags] public enum RigidbodyConstraints { None = 0, FreezePosition = 14 }
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		static Vector3 Change(Vector3 f, ForceMode mode) => mode == ForceMode.Impulse ? f : f * Time.fixedDeltaTime;
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!isKinematic) velocity += Change(force, mode); }
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic && !freezeRotation) angularVelocity += Change(torque, mode); }
		public void MoveRotation(Quaternion rot) => transform.rotation = rot;
	}
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		internal virtual Bounds Box => new Bounds(transform.position, Abs(transform.lossyScale));
		internal virtual Vector3 Closest(Vector3 p) => Box.ClosestPoint(p);
		internal virtual bool Touches(Collider other) => other is SphereCollider ? other.Touches(this) : Box.Intersects(other.Box);
		internal virtual bool Cast(Ray r, out float t, out Vector3 n)
		{
			Bounds b = Box; Vector3 mn = b.min, mx = b.max, o = r.origin, d = r.direction;
			float tmin = 0, tmax = float.MaxValue; int axis = -1; float side = 0;
			t = 0; n = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < mn[i] || o[i] > mx[i]) return false; continue; }
				float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i], s = -1;
				if (t1 > t2) { (t1, t2) = (t2, t1); s = 1; }
				if (t1 > tmin) { tmin = t1; axis = i; side = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0) return false;
			t = tmin; n[axis] = side;
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds Box => new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(size, transform.lossyScale)));
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		Vector3 C => transform.TransformPoint(center);
		float R { get { var s = Abs(transform.lossyScale); return radius * Math.Max(s.x, Math.Max(s.y, s.z)); } }
		internal override Bounds Box => new Bounds(C, Vector3.one * (2 * R));
		internal override Vector3 Closest(Vector3 p) { var d = p - C; return d.magnitude <= R ? p : C + d.normalized * R; }
		internal override bool Touches(Collider other) => (other.Closest(C) - C).sqrMagnitude <= R * R;
		internal override bool Cast(Ray r, out float t, out Vector3 n)
		{
			var oc = r.origin - C; float b = Vector3.Dot(oc, r.direction), c = oc.sqrMagnitude - R * R, disc = b * b - c;
			t = -b - (float)Math.Sqrt(Math.Max(disc, 0)); n = Vector3.zero;
			if (c <= 0 || disc < 0 || t < 0) return false;
			n = (r.GetPoint(t) - C).normalized;
			return true;
		}
	}
	public class CapsuleCollider : Collider
	{
		internal Vector3 center;
		internal float radius = 0.5f, height = 2;
		internal override Bounds Box => new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius), transform.lossyScale)));
	}
	public class MeshCollider : Collider { }
	public class CharacterController : Collider
	{
		internal override Bounds Box => new Bounds(transform.position, Abs(Vector3.Scale(new Vector3(1, 2, 1), transform.lossyScale)));
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		float fall;
		// As the engine's: the speed's y is dropped and gravity builds a fall speed while the controller is not grounded; the body stops on the first solid (not trigger) collider below it.
		public bool SimpleMove(Vector3 speed)
		{
			fall = isGrounded ? 0 : fall + Physics.gravity.y * Time.deltaTime;
			velocity = new Vector3(speed.x, fall, speed.z);
			var p = transform.position + new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
			float half = Box.extents.y, drop = -fall * Time.deltaTime;
			if (Below(p, half + drop, out float t)) drop = Math.Max(0, t - half);
			transform.position = p + Vector3.down * drop;
			isGrounded = Below(transform.position, half + 0.1f, out _);
			return isGrounded;
		}
		bool Below(Vector3 from, float reach, out float hit)
		{
			hit = float.MaxValue;
			foreach (var c in Physics.Live(-1))
				if (c != this && !c.isTrigger && c.Cast(new Ray(from, Vector3.down), out float t, out _) && t < hit) hit = t;
			return hit <= reach;
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider != null ? collider.gameObject : null;
		public Transform transform => collider != null ? collider.transform : null;
	}
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider collider { get; set; }
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2), AllLayers = -1;
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		internal static IEnumerable<Collider> Live(int mask)
		{
			foreach (var c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && (mask & (1 << c.gameObject.layer)) != 0) yield return c;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			if (direction.sqrMagnitude < 1e-12f) return false;
			var ray = new Ray(origin, direction);
			float best = maxDistance;
			foreach (var c in Live(layerMask))
				if (c.Cast(ray, out float t, out var n) && t <= best)
				{
					best = t;
					hitInfo = new RaycastHit { point = ray.GetPoint(t), normal = n, collider = c };
				}
			return hitInfo.collider != null;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) =>
			Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) => Linecast(start, end, out _, layerMask);
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			var list = new List<Collider>();
			foreach (var c in Live(layerMask))
				if ((c.Closest(position) - position).sqrMagnitude <= radius * radius) list.Add(c);
			return list.ToArray();
		}

		// The contact pass of each physics step: enabled colliders of active objects that overlap, where at least one of the two belongs to
		// a Rigidbody (on its object or a parent) or is a CharacterController, touch; colliders of one object or one body never do. A pair
		// gets OnTriggerEnter/Stay/Exit (with the other collider) on both objects' scripts when either collider is a trigger, else
		// OnCollisionEnter/Stay/Exit (with a Collision). A pair that stops overlapping, or whose collider is disabled or gone, exits.
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static void Reset() => touching.Clear();
		static Component Body(Collider c) => c is CharacterController ? c : c.GetComponentInParent<Rigidbody>();
		internal static void Step()
		{
			var all = Live(AllLayers).ToArray();
			var bodies = all.Select(Body).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				if (bodies[i] != null)
					for (int j = 0; j < all.Length; j++)
					{
						if (j == i || (bodies[j] != null && j < i) || all[j].gameObject == all[i].gameObject || bodies[j] == bodies[i] || !all[i].Touches(all[j])) continue;
						now.Add(all[i].GetInstanceID() < all[j].GetInstanceID() ? (all[i], all[j]) : (all[j], all[i]));
					}
			var before = touching;
			touching = now;
			foreach (var (a, b) in now) Report(a, b, before.Contains((a, b)) ? "Stay" : "Enter");
			foreach (var (a, b) in before) if (!now.Contains((a, b))) Report(a, b, "Exit");
		}
		static void Report(Collider a, Collider b, string phase)
		{
			if (a.isTrigger || b.isTrigger) ReportTrigger(a, b, phase);
			else ReportCollision(a, b, phase);
		}

		// Host/test entry points: a contact between two colliders, phase "Enter", "Stay" or "Exit".
		public static void ReportTrigger(Collider a, Collider b, string phase = "Enter")
		{
			a.gameObject.SendMessage("OnTrigger" + phase, b, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage("OnTrigger" + phase, a, SendMessageOptions.DontRequireReceiver);
		}
		public static void ReportCollision(Collider a, Collider b, string phase = "Enter")
		{
			a.gameObject.SendMessage("OnCollision" + phase, new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage("OnCollision" + phase, new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
		}
	}
}
