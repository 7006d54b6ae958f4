// Stand-in for the Unity engine: colliders as world-aligned boxes and spheres, rays, overlaps, rigidbodies moved by their velocity and trigger entries; no solver (the engine is not here; see README).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }

		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		// The world shape: a sphere when radius >= 0, else the box from min to max. A collider without one is never met.
		internal virtual bool Shape(out Vector3 min, out Vector3 max, out float radius)
		{
			min = max = Vector3.zero;
			radius = -1f;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// The world-aligned box around the scaled and turned box.
		internal override bool Shape(out Vector3 min, out Vector3 max, out float radius)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 e = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			Vector3 r = transform.right * e.x, u = transform.up * e.y, f = transform.forward * e.z;
			// Rays, overlaps and triggers test this upright box that encloses the turned box,
			// unlike Unity, which tests the turned box itself. A box turned 45° about y can
			// therefore be hit near its corners where Unity finds nothing.
			Vector3 half = new Vector3(
				Mathf.Abs(r.x) + Mathf.Abs(u.x) + Mathf.Abs(f.x),
				Mathf.Abs(r.y) + Mathf.Abs(u.y) + Mathf.Abs(f.y),
				Mathf.Abs(r.z) + Mathf.Abs(u.z) + Mathf.Abs(f.z));
			min = c - half;
			max = c + half;
			radius = -1f;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override bool Shape(out Vector3 min, out Vector3 max, out float r)
		{
			Vector3 s = transform.lossyScale;
			min = max = transform.TransformPoint(center);
			r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return true;
		}
	}

	// Kept for its mesh; it takes no part in the queries.
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public enum ForceMode { Force, Impulse }

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public Vector3 centerOfMass;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			// This stub changes velocity at once and knows only Force and Impulse. Unity collects
			// forces and applies them in the next physics step, and it also has Acceleration and
			// VelocityChange. A force of 10 on a mass of 2 with a step of 0.02 adds 0.1 here
			// straight away.
			velocity += force / mass * (mode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime);
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			// Torque is divided by mass here, where Unity uses the inertia tensor. Simulate never
			// reads angularVelocity, so the body never turns.
			angularVelocity += torque / mass * (mode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime);
		}
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		const int AllLayers = ~0;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// The pairs (by instance id, smaller first) of a collider with a rigidbody and a trigger that overlapped at the last step.
		static HashSet<(int, int)> touching = new HashSet<(int, int)>();

		static List<Collider> Live(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0) list.Add(c);
			}
			return list;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		// The nearest collider that the ray enters within maxDistance; one that holds the origin is not met, as in the engine.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			bool found = false;
			foreach (Collider c in Live(layerMask))
			{
				if (!c.Shape(out Vector3 min, out Vector3 max, out float radius)) continue;
				float t = radius >= 0f ? EnterSphere(origin, dir, min, radius) : EnterBox(origin, dir, min, max);
				if (t < 0f || t > maxDistance || (found && t >= hitInfo.distance)) continue;
				found = true;
				hitInfo.distance = t;
				hitInfo.point = origin + dir * t;
				hitInfo.collider = c;
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return OverlapSphere(position, radius, AllLayers);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Live(layerMask))
			{
				if (c.Shape(out Vector3 min, out Vector3 max, out float r) && Meet(position, radius, min, max, r)) list.Add(c);
			}
			return list.ToArray();
		}

		// Called by the core after FixedUpdate each fixed step.
		public static void Simulate(float step)
		{
			Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
			foreach (Rigidbody body in bodies)
			{
				if (body.isKinematic) continue;
				if (body.useGravity) body.velocity += gravity * step;
				Vector3 move = body.velocity * step;
				if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) move.x = 0f;
				if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) move.y = 0f;
				if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) move.z = 0f;
				// Only the position moves. The rotation freeze flags and any colliding bodies have
				// no effect, unlike in Unity.
				body.transform.position += move;
			}

			HashSet<(int, int)> now = new HashSet<(int, int)>();
			List<Collider> all = bodies.Length > 0 ? Live(AllLayers) : new List<Collider>();
			foreach (Collider a in all)
			{
				Rigidbody body = a.attachedRigidbody;
				if (body == null || !a.Shape(out Vector3 aMin, out Vector3 aMax, out float aRadius)) continue;
				foreach (Collider b in all)
				{
					// An entry is reported only when b is a trigger and a has a rigidbody. In
					// Unity, a trigger with a rigidbody entering a plain collider that has none
					// also fires OnTriggerEnter, and OnTriggerStay and OnTriggerExit are never
					// sent here.
					if (!b.isTrigger || b == a || b.attachedRigidbody == body) continue;
					if (!b.Shape(out Vector3 bMin, out Vector3 bMax, out float bRadius)) continue;
					bool meet = aRadius >= 0f ? Meet(aMin, aRadius, bMin, bMax, bRadius)
						: bRadius >= 0f ? Meet(bMin, bRadius, aMin, aMax, aRadius)
						: BoxesMeet(aMin, aMax, bMin, bMax);
					if (!meet) continue;
					int ia = a.GetInstanceID(), ib = b.GetInstanceID();
					(int, int) pair = ia < ib ? (ia, ib) : (ib, ia);
					if (!now.Add(pair) || touching.Contains(pair)) continue;
					a.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					b.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				}
			}
			touching = now;
		}

		// Whether the sphere meets the shape (a sphere centred at min when radius >= 0, else the box).
		static bool Meet(Vector3 center, float radius, Vector3 min, Vector3 max, float shapeRadius)
		{
			if (shapeRadius >= 0f) return (center - min).magnitude <= radius + shapeRadius;
			Vector3 nearest = new Vector3(Mathf.Clamp(center.x, min.x, max.x), Mathf.Clamp(center.y, min.y, max.y), Mathf.Clamp(center.z, min.z, max.z));
			return (center - nearest).magnitude <= radius;
		}

		static bool BoxesMeet(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
		{
			return aMin.x <= bMax.x && bMin.x <= aMax.x && aMin.y <= bMax.y && bMin.y <= aMax.y && aMin.z <= bMax.z && bMin.z <= aMax.z;
		}

		// The distance along the ray to where it enters the sphere, or -1.
		static float EnterSphere(Vector3 origin, Vector3 dir, Vector3 center, float radius)
		{
			Vector3 d = origin - center;
			float c = Vector3.Dot(d, d) - radius * radius;
			if (c <= 0f) return -1f;
			float b = Vector3.Dot(d, dir);
			float disc = b * b - c;
			if (b > 0f || disc < 0f) return -1f;
			return -b - Mathf.Sqrt(disc);
		}

		// The distance along the ray to where it enters the box, or -1.
		static float EnterBox(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max)
		{
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = Axis(origin, axis), d = Axis(dir, axis), lo = Axis(min, axis), hi = Axis(max, axis);
				if (d == 0f)
				{
					if (o < lo || o > hi) return -1f;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				enter = Mathf.Max(enter, Mathf.Min(t1, t2));
				exit = Mathf.Min(exit, Mathf.Max(t1, t2));
			}
			return enter >= 0f && enter <= exit ? enter : -1f;
		}

		static float Axis(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
	}
}
