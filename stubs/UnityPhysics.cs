// Stand-in for the Unity engine's physics, kept plain: world-axis boxes, rigidbodies moved each fixed step and
// pushed out of solid colliders, raycasts, and the collision and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
	}
	public struct ContactPoint
	{
		public Vector3 point, normal;
	}
	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
		public Rigidbody rigidbody => collider.attachedRigidbody;
		public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
		public Transform transform => gameObject.transform;
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		/// <summary>
		/// Only BoxCollider is supported: reading bounds on any other Collider subclass throws
		/// InvalidCastException here, unlike Unity, where every collider shape reports its bounds.
		/// </summary>
		public Bounds bounds => ((BoxCollider)this).WorldBounds();
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Physics.Cast(this, ray.origin, ray.direction, maxDistance, out hit);
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal Bounds WorldBounds()
		{
			Vector3 s = Vector3.Scale(transform.lossyScale, size);
			return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
		}
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }
		public Vector3 size => extents * 2;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		public bool Contains(Vector3 p) => Math.Abs(p.x - center.x) < extents.x && Math.Abs(p.y - center.y) < extents.y && Math.Abs(p.z - center.z) < extents.z;
		public Vector3 ClosestPoint(Vector3 p) => new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// angularVelocity is stored but never applied by Physics.Step, so bodies never turn and
		/// the FreezeRotation constraints have no effect in this stub, unlike Unity.
		/// </summary>
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		internal Vector3 force;
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Impulse) velocity += f / mass;
			else if (mode == ForceMode.VelocityChange) velocity += f;
			else force += mode == ForceMode.Force ? f / mass : f;
		}
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(), triggered = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> All() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled);

		internal static bool Cast(Collider c, Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Bounds b = c.bounds;
			Vector3 d = direction.normalized;
			if (b.Contains(origin)) return false;
			float near = 0, far = maxDistance;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (origin[i] < b.min[i] || origin[i] > b.max[i]) return false;
					continue;
				}
				float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > near) { near = t1; axis = i; }
				far = Math.Min(far, t2);
				if (near > far) return false;
			}
			if (axis < 0) return false;
			Vector3 n = Vector3.zero;
			n[axis] = -Math.Sign(d[axis]);
			hit = new RaycastHit { point = origin + d * near, normal = n, distance = near, collider = c };
			return true;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in All())
			{
				RaycastHit h;
				if (c.gameObject.layer != 2 && Cast(c, origin, direction, maxDistance, out h) && h.distance < hit.distance) hit = h;
			}
			return hit.collider != null;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity) => Raycast(origin, direction, out _, maxDistance);
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity) => Raycast(ray.origin, ray.direction, out hit, maxDistance);

		static bool Overlap(Bounds a, Bounds b, float skin, out Vector3 normal, out float depth)
		{
			normal = Vector3.zero;
			depth = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float d = a.extents[i] + b.extents[i] + skin - Math.Abs(a.center[i] - b.center[i]);
				if (d <= 0) return false;
				if (d < depth)
				{
					depth = d;
					normal = Vector3.zero;
					normal[i] = a.center[i] >= b.center[i] ? 1 : -1;
				}
			}
			depth = Math.Max(0, depth - skin);
			return true;
		}

		/// <summary>
		/// Only OnCollisionEnter, OnTriggerEnter and OnTriggerExit are sent. Unity also sends
		/// OnCollisionStay, OnCollisionExit and OnTriggerStay, which never arrive here.
		/// </summary>
		internal static void Step(float dt)
		{
			Collider[] all = All().ToArray();
			var nowTouching = new HashSet<(Collider, Collider)>();
			var nowTriggered = new HashSet<(Collider, Collider)>();
			var entered = new List<(Collider, Collider, Vector3, Vector3)>();
			foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>())
			{
				if (!r.isKinematic)
				{
					if (r.useGravity) r.velocity += gravity * dt;
					r.velocity = (r.velocity + r.force * dt) * Mathf.Clamp01(1 - r.drag * dt);
					for (int i = 0; i < 3; i++)
						if (((int)r.constraints & (2 << i)) != 0) r.velocity[i] = 0;
					r.transform.position += r.velocity * dt;
				}
				r.force = Vector3.zero;
				foreach (Collider mine in all.Where(c => c.attachedRigidbody == r))
					foreach (Collider other in all)
					{
						Vector3 normal;
						float depth;
						if (other.attachedRigidbody == r || !Overlap(mine.bounds, other.bounds, 0.01f, out normal, out depth)) continue;
						var pair = mine.GetHashCode() < other.GetHashCode() ? (mine, other) : (other, mine);
						if (mine.isTrigger || other.isTrigger)
						{
							if (depth > 0 && nowTriggered.Add(pair) && !triggered.Contains(pair)) entered.Add((mine, other, Vector3.zero, Vector3.zero));
							continue;
						}
						int axis = normal.x != 0 ? 0 : normal.y != 0 ? 1 : 2;
						if (!r.isKinematic && depth > 0 && ((int)r.constraints & (2 << axis)) == 0)
						{
							// Contact only pushes this body out along the shallowest axis and
							// zeroes its velocity into the other collider. There is no friction
							// and mass plays no part, unlike Unity's solver, where default
							// materials have friction and the bodies' masses share the response.
							r.transform.position += normal * depth;
							if (r.velocity[axis] * normal[axis] < 0) r.velocity[axis] = 0;
						}
						if (nowTouching.Add(pair) && !touching.Contains(pair))
							entered.Add((mine, other, mine.bounds.ClosestPoint(other.bounds.center), normal));
					}
			}
			foreach (var p in triggered.Where(p => p.Item1 && p.Item2 && !nowTriggered.Contains(p)).ToArray())
			{
				Owner(p.Item1).SendMessage("OnTriggerExit", p.Item2, SendMessageOptions.DontRequireReceiver);
				Owner(p.Item2).SendMessage("OnTriggerExit", p.Item1, SendMessageOptions.DontRequireReceiver);
			}
			touching = nowTouching;
			triggered = nowTriggered;
			foreach (var e in entered)
			{
				if (!e.Item1 || !e.Item2) continue;
				if (e.Item1.isTrigger || e.Item2.isTrigger)
				{
					Owner(e.Item1).SendMessage("OnTriggerEnter", e.Item2, SendMessageOptions.DontRequireReceiver);
					Owner(e.Item2).SendMessage("OnTriggerEnter", e.Item1, SendMessageOptions.DontRequireReceiver);
					continue;
				}
				Vector3 v = e.Item1.attachedRigidbody.velocity - (e.Item2.attachedRigidbody?.velocity ?? Vector3.zero);
				Owner(e.Item1).SendMessage("OnCollisionEnter", new Collision { collider = e.Item2, relativeVelocity = v, contacts = new[] { new ContactPoint { point = e.Item3, normal = e.Item4 } } }, SendMessageOptions.DontRequireReceiver);
				Owner(e.Item2).SendMessage("OnCollisionEnter", new Collision { collider = e.Item1, relativeVelocity = -v, contacts = new[] { new ContactPoint { point = e.Item3, normal = -e.Item4 } } }, SendMessageOptions.DontRequireReceiver);
			}
		}

		static GameObject Owner(Collider c) => c.attachedRigidbody != null ? c.attachedRigidbody.gameObject : c.gameObject;
	}
}
