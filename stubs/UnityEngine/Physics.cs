// Stand-in for UnityEngine's physics, written for this project's scripts: plain rigid bodies that
// move by velocity and gravity each fixed step, Box/Sphere/Capsule colliders as axis-aligned boxes,
// bodies stopping against solid colliders, Enter/Stay messages, and Raycast against the boxes.
// Not Unity's (PhysX) code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public struct LayerMask
	{
		int mask;
		public int value { get { return mask; } set { mask = value; } }
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int v) { LayerMask m = new LayerMask(); m.mask = v; return m; }
	}

	public class PhysicMaterial : Object
	{
		public float bounciness, dynamicFriction, staticFriction;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public float drag;
		public bool freezeRotation;
		public bool detectCollisions = true;
		public RigidbodyInterpolation interpolation;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (dt / mass); break;
				case ForceMode.Acceleration: velocity += force * dt; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (isKinematic) return;
			angularVelocity += mode == ForceMode.Force ? torque * (Time.fixedDeltaTime / mass) : mode == ForceMode.Impulse ? torque / mass : mode == ForceMode.Acceleration ? torque * Time.fixedDeltaTime : torque;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;
		public PhysicMaterial sharedMaterial;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
		internal virtual Vector3 LocalHalf() { return Vector3.one * 0.5f; }
		internal virtual Vector3 LocalCenter() { return Vector3.zero; }
		internal void Box(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(LocalCenter());
			Vector3 s = transform.lossyScale, h = LocalHalf();
			Vector3 half = new Vector3(Mathf.Abs(s.x * h.x), Mathf.Abs(s.y * h.y), Mathf.Abs(s.z * h.z));
			min = c - half; max = c + half;
		}
		public Bounds bounds { get { Vector3 a, b; Box(out a, out b); return new Bounds((a + b) * 0.5f, b - a); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalHalf() { return size * 0.5f; }
		internal override Vector3 LocalCenter() { return center; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Vector3 LocalHalf() { return Vector3.one * radius; }
		internal override Vector3 LocalCenter() { return center; }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
		internal override Vector3 LocalHalf()
		{
			float h = Mathf.Max(height * 0.5f, radius);
			return direction == 0 ? new Vector3(h, radius, radius) : direction == 2 ? new Vector3(radius, radius, h) : new Vector3(radius, h, radius);
		}
		internal override Vector3 LocalCenter() { return center; }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
	}

	public class Collision
	{
		internal Collider other;
		public GameObject gameObject { get { return other.gameObject; } }
		public Collider collider { get { return other; } }
		public Transform transform { get { return other.transform; } }
		public Rigidbody rigidbody { get { return other.attachedRigidbody; } }
	}

	public struct RaycastHit
	{
		internal Collider hitCollider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }
		public Rigidbody rigidbody { get { return hitCollider == null ? null : hitCollider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = -5;
		static HashSet<long> touching = new HashSet<long>(), blocked = new HashSet<long>();
		const float Skin = 0.0005f;
		static float G(Vector3 v, int k) { return k == 0 ? v.x : k == 1 ? v.y : v.z; }
		static void S(ref Vector3 v, int k, float f) { if (k == 0) v.x = f; else if (k == 1) v.y = f; else v.z = f; }

		static bool[,] ignoredLayers = new bool[32, 32];

		internal static void Reset() { gravity = new Vector3(0f, -9.81f, 0f); touching.Clear(); ignoredLayers = new bool[32, 32]; }

		// The project's layer collision matrix.
		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore; }
		static bool Ignored(Collider a, Collider b) { return ignoredLayers[a.gameObject.layer, b.gameObject.layer]; }

		static List<Collider> LiveColliders()
		{
			List<Collider> l = new List<Collider>();
			foreach (GameObject go in EngineHost.AllObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled && !c.destroyed && !(c is MeshCollider)) l.Add((Collider)c);
			return l;
		}

		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, float eps)
		{
			return amin.x < bmax.x + eps && amax.x > bmin.x - eps && amin.y < bmax.y + eps && amax.y > bmin.y - eps && amin.z < bmax.z + eps && amax.z > bmin.z - eps;
		}

		internal static void Step(float dt)
		{
			List<Collider> all = LiveColliders();
			List<Rigidbody> bodies = new List<Rigidbody>();
			Dictionary<Collider, Rigidbody> owner = new Dictionary<Collider, Rigidbody>();
			foreach (Collider c in all)
			{
				Rigidbody r = c.attachedRigidbody;
				owner[c] = r;
				if (r != null && !bodies.Contains(r)) bodies.Add(r);
			}
			foreach (Rigidbody b in bodies)
			{
				if (b.isKinematic) continue;
				if (b.useGravity) b.velocity += gravity * dt;
				if (b.drag > 0f) b.velocity *= Mathf.Clamp01(1f - b.drag * dt);
				if (b.angularVelocity != Vector3.zero && !b.freezeRotation)
					b.transform.rotation = Quaternion.AngleAxis(b.angularVelocity.magnitude * dt * Mathf.Rad2Deg, b.angularVelocity.normalized) * b.transform.rotation;
				MoveAxis(b, 1, dt, all, owner);
				MoveAxis(b, 0, dt, all, owner);
				MoveAxis(b, 2, dt, all, owner);
			}
			Contacts(all, owner);
		}

		static void MoveAxis(Rigidbody b, int axis, float dt, List<Collider> all, Dictionary<Collider, Rigidbody> owner)
		{
			float d = G(b.velocity, axis) * dt;
			if (d == 0f) return;
			Vector3 p = b.transform.position;
			S(ref p, axis, G(p, axis) + d);
			b.transform.position = p;
			foreach (Collider mine in all)
			{
				if (owner[mine] != b || mine.isTrigger) continue;
				Vector3 amin, amax; mine.Box(out amin, out amax);
				foreach (Collider other in all)
				{
					if (other.isTrigger || owner[other] == b || Ignored(mine, other)) continue;
					Vector3 bmin, bmax; other.Box(out bmin, out bmax);
					if (!Overlap(amin, amax, bmin, bmax, -Skin)) continue;
					float push = d > 0f ? G(bmin, axis) - G(amax, axis) : G(bmax, axis) - G(amin, axis);
					Vector3 q = b.transform.position;
					S(ref q, axis, G(q, axis) + push);
					b.transform.position = q;
					Vector3 v = b.velocity; S(ref v, axis, 0f); b.velocity = v;
					blocked.Add(PairKey(mine, other));
					mine.Box(out amin, out amax);
				}
			}
		}

		static void Contacts(List<Collider> all, Dictionary<Collider, Rigidbody> owner)
		{
			HashSet<long> now = new HashSet<long>();
			List<KeyValuePair<Collider, Collider>> enter = new List<KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> stay = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
			{
				Collider a = all[i];
				Vector3 amin, amax; a.Box(out amin, out amax);
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider b = all[j];
					Rigidbody ra = owner[a], rb = owner[b];
					if (ra == null && rb == null) continue;
					if (ra == rb || Ignored(a, b)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					if (!trigger && ((ra != null && !ra.detectCollisions) || (rb != null && !rb.detectCollisions))) continue;
					Vector3 bmin, bmax; b.Box(out bmin, out bmax);
					long key = PairKey(a, b);
					// a body stopped against another this step touches it, though the other moved on
					if (!Overlap(amin, amax, bmin, bmax, trigger ? 0f : 0.01f) && !blocked.Contains(key)) continue;
					now.Add(key);
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					if (touching.Contains(key)) stay.Add(pair); else enter.Add(pair);
				}
			}
			touching = now;
			blocked.Clear();
			foreach (KeyValuePair<Collider, Collider> p in enter) Send(p.Key, p.Value, true);
			foreach (KeyValuePair<Collider, Collider> p in stay) Send(p.Key, p.Value, false);
		}

		static long PairKey(Collider a, Collider b)
		{
			long x = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a), y = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
			return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
		}

		static void Send(Collider a, Collider b, bool enter)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			SendTo(a, b, trigger, enter);
			SendTo(b, a, trigger, enter);
		}

		static void SendTo(Collider self, Collider other, bool trigger, bool enter)
		{
			if (self.destroyed || other.destroyed || !self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) return;
			string msg = (trigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter" : "Stay");
			object arg;
			if (trigger) arg = other;
			else
			{
				Collision c = new Collision();
				c.other = other;
				arg = c;
			}
			List<GameObject> targets = new List<GameObject>();
			targets.Add(self.gameObject);
			Rigidbody r = self.attachedRigidbody;
			if (r != null && r.gameObject != self.gameObject) targets.Add(r.gameObject);
			foreach (GameObject go in targets)
				foreach (Component comp in go.components.ToArray())
					if (comp is MonoBehaviour && ((MonoBehaviour)comp).enabled && !comp.destroyed) EngineHost.Call(comp, msg, new object[] { arg });
		}

		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Raycast(origin, direction, out h, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 min, max; c.Box(out min, out max);
				float tmin = 0f, tmax = best;
				bool inside = true, miss = false;
				int hitAxis = -1;
				for (int k = 0; k < 3 && !miss; k++)
				{
					if (G(origin, k) < G(min, k) || G(origin, k) > G(max, k)) inside = false;
					if (Mathf.Abs(G(dir, k)) < 1e-8f) { if (G(origin, k) < G(min, k) || G(origin, k) > G(max, k)) miss = true; continue; }
					float t1 = (G(min, k) - G(origin, k)) / G(dir, k), t2 = (G(max, k) - G(origin, k)) / G(dir, k);
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > tmin) { tmin = t1; hitAxis = k; }
					if (t2 < tmax) tmax = t2;
					if (tmin > tmax) miss = true;
				}
				if (miss || inside || tmin > best) continue;
				best = tmin; found = true;
				hitInfo.hitCollider = c; hitInfo.distance = tmin; hitInfo.point = origin + dir * tmin;
				Vector3 n = Vector3.zero; if (hitAxis >= 0) S(ref n, hitAxis, -Mathf.Sign(G(dir, hitAxis))); hitInfo.normal = n;
			}
			return found;
		}
	}
}
