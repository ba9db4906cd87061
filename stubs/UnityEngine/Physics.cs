// Stand-in for the Unity engine (UnityEngine): plain physics. Not the engine's solver: rigidbodies
// integrate forces and gravity in fixed steps; raycasts test the colliders' world bounds (spheres as
// spheres); overlapping bounds raise the trigger and collision messages; a joint breaks when an
// impact's force exceeds its break force.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		[NonSerialized] internal Vector3 force;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 f) { force += f; }
	}

	public class PhysicMaterial : Object
	{
		public PhysicMaterial() { name = "PhysicMaterial"; }
		public PhysicMaterial(string name) { this.name = name; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
		/// <summary>
		/// This always computes the world box. Unity returns an empty bounding box when the
		/// collider is disabled or its game object is inactive.
		/// </summary>
		public Bounds bounds { get { return WorldBounds(); } }
		internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }
		internal virtual Bounds WorldBounds()
		{
			Bounds local = LocalBounds();
			Matrix4x4 m = transform.localToWorldMatrix;
			Bounds world = new Bounds(m.MultiplyPoint3x4(local.center), Vector3.zero);
			Vector3 e = local.extents;
			for (int i = 0; i < 8; i++)
				world.Encapsulate(m.MultiplyPoint3x4(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
			return world;
		}
		internal virtual bool RayHit(Ray ray, out float distance, out Vector3 normal)
		{
			Bounds b = WorldBounds();
			normal = Vector3.zero;
			if (b.Contains(ray.origin) || !b.IntersectRay(ray, out distance)) { distance = 0f; return false; }
			Vector3 p = ray.GetPoint(distance) - b.center;
			Vector3 e = b.extents;
			float dx = Mathf.Abs(Mathf.Abs(p.x) - e.x), dy = Mathf.Abs(Mathf.Abs(p.y) - e.y), dz = Mathf.Abs(Mathf.Abs(p.z) - e.z);
			if (dx <= dy && dx <= dz) normal = new Vector3(Mathf.Sign(p.x), 0, 0);
			else if (dy <= dz) normal = new Vector3(0, Mathf.Sign(p.y), 0);
			else normal = new Vector3(0, 0, Mathf.Sign(p.z));
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBounds() { return new Bounds(center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		float WorldRadius()
		{
			Vector3 s = transform.lossyScale;
			return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}
		internal override Bounds WorldBounds() { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * WorldRadius())); }
		internal override bool RayHit(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 c = transform.TransformPoint(center);
			float r = WorldRadius();
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction);
			float disc = b * b - (oc.sqrMagnitude - r * r);
			distance = -b - Mathf.Sqrt(Mathf.Max(disc, 0f));
			normal = Vector3.zero;
			if (disc < 0f || oc.sqrMagnitude <= r * r || distance < 0f) return false;
			normal = (ray.GetPoint(distance) - c).normalized;
			return true;
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool smoothSphereCollisions;
		internal override Bounds LocalBounds()
		{
			Mesh mesh = sharedMesh;
			if (mesh == null) { MeshFilter mf = GetComponent<MeshFilter>(); if (mf != null) mesh = mf.sharedMesh; }
			return mesh == null ? new Bounds(Vector3.zero, Vector3.zero) : mesh.bounds;
		}
	}

	/// <summary>
	/// This Collision exposes only relativeVelocity and collider. Unity's Collision also gives
	/// contacts, gameObject, rigidbody and transform.
	/// </summary>
	public class Collision
	{
		public Vector3 relativeVelocity { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public enum ConfigurableJointMotion { Locked, Free }

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public float breakForce = Mathf.Infinity;
		public float breakTorque = Mathf.Infinity;
	}

	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion angularXMotion;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground" };
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
		/// <summary>
		/// Layer names come from a fixed table here instead of the project's tag and layer
		/// settings. A name not in the table gives -1, as it does in Unity.
		/// </summary>
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		/// <summary>
		/// Unity's Physics.gravity is a public property that scripts can change. Here gravity is
		/// private and fixed.
		/// </summary>
		static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		internal static void Reset() { contacts.Clear(); }

		internal static void Forget(List<GameObject> gone)
		{
			contacts.RemoveWhere(p => gone.Contains(p.Item1.gameObject) || gone.Contains(p.Item2.gameObject));
		}

		static List<T> Live<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineLoop.FindLive(typeof(T))) list.Add((T)o);
			return list;
		}

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody rb in Live<Rigidbody>())
			{
				if (rb.isKinematic) { rb.force = Vector3.zero; continue; }
				Vector3 v = rb.velocity + (rb.force / rb.mass + (rb.useGravity ? gravity : Vector3.zero)) * dt;
				v *= 1f / (1f + rb.drag * dt);
				rb.force = Vector3.zero;
				RigidbodyConstraints c = rb.constraints;
				if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
				if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
				if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
				Vector3 w = rb.angularVelocity;
				if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
				if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
				if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
				rb.velocity = v;
				rb.angularVelocity = w;
				rb.transform.position += v * dt;
				if (w.sqrMagnitude > 0f) rb.transform.rotation = Quaternion.Euler(w * (Mathf.Rad2Deg * dt)) * rb.transform.rotation;
			}
			UpdateContacts();
		}

		static void UpdateContacts()
		{
			List<Collider> colliders = Live<Collider>().FindAll(c => c.enabled);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<Bounds> bounds = colliders.ConvertAll(c => c.WorldBounds());
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					if (bounds[i].Intersects(bounds[j])) now.Add((a, b));
				}
			foreach ((Collider a, Collider b) in now)
				if (!contacts.Contains((a, b))) Contact(a, b, true);
			foreach ((Collider a, Collider b) in new List<(Collider, Collider)>(contacts))
				if (!now.Contains((a, b)) && a && b) Contact(a, b, false);
			contacts.Clear();
			contacts.UnionWith(now);
		}

		/// <summary>
		/// Only the enter and exit messages are raised. Unlike Unity, this stub never sends
		/// OnTriggerStay or OnCollisionStay while a pair keeps overlapping.
		/// </summary>
		static void Contact(Collider a, Collider b, bool enter)
		{
			if (a.isTrigger || b.isTrigger)
			{
				string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
				Send(a, message, b);
				Send(b, message, a);
				return;
			}
			// OnCollisionExit receives null here. Unity passes a Collision object to
			// OnCollisionExit handlers.
			if (!enter) { Send(a, "OnCollisionExit", null); Send(b, "OnCollisionExit", null); return; }
			Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			Vector3 rv = (ra == null ? Vector3.zero : ra.velocity) - (rb == null ? Vector3.zero : rb.velocity);
			Send(a, "OnCollisionEnter", new Collision { relativeVelocity = rv, collider = b });
			Send(b, "OnCollisionEnter", new Collision { relativeVelocity = -rv, collider = a });
			BreakJoints(a, rv);
			BreakJoints(b, rv);
		}

		static void Send(Collider c, string message, object value)
		{
			if (!c || !c.gameObject.activeInHierarchy) return;
			c.gameObject.SendMessage(message, value);
			Rigidbody body = c.attachedRigidbody;
			if (body != null && body.gameObject != c.gameObject) body.gameObject.SendMessage(message, value);
		}

		static void BreakJoints(Collider c, Vector3 relativeVelocity)
		{
			Rigidbody body = c ? c.attachedRigidbody : null;
			if (body == null) return;
			float impactForce = body.mass * relativeVelocity.magnitude / Time.fixedDeltaTime;
			foreach (Joint joint in body.gameObject.GetComponents<Joint>())
				if (impactForce > joint.breakForce)
				{
					// This passes the joint's breakForce threshold. Unity passes the force that
					// was actually applied when the joint broke.
					body.gameObject.SendMessage("OnJointBreak", joint.breakForce);
					Object.Destroy(joint);
				}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return RaycastAll(new Ray(origin, direction), Mathf.Infinity, DefaultRaycastLayers); }
		/// <summary>All hits along the ray, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Live<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float distance;
				Vector3 normal;
				if (c.RayHit(ray, out distance, out normal) && distance <= maxDistance)
					hits.Add(new RaycastHit { collider = c, distance = distance, point = ray.GetPoint(distance), normal = normal });
			}
			// Sorting by distance makes the order nearest first. Unity's RaycastAll returns hits
			// in no guaranteed order.
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}
	}
}
