// Stand-in for the Unity engine's physics: rigidbodies and colliders hold their values and nothing
// is simulated. What a physics engine would report (OnTriggerEnter, OnCollisionEnter, ...) is
// delivered by the caller. Queries answer from the colliders present, tested by their bounds
// (spheres exactly).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}

	public enum CollisionDetectionMode
	{
		Discrete = 0,
		Continuous = 1,
		ContinuousDynamic = 2
	}

	public struct LayerMask
	{
		private static readonly List<string> names = new List<string>(new string[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null });
		private int mask;

		public int value
		{
			get { return mask; }
			set { mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask result = new LayerMask();
			result.mask = intVal;
			return result;
		}

		/// <summary>
		/// The project's layers are not written: a user layer gets the next free index (8 to 31)
		/// the first time it is named, and keeps it.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			lock (names)
			{
				int index = names.IndexOf(layerName);
				if (index < 0 && names.Count < 32 && !string.IsNullOrEmpty(layerName))
				{
					names.Add(layerName);
					index = names.Count - 1;
				}
				return index;
			}
		}

		public static int GetMask(params string[] layerNames)
		{
			int result = 0;
			foreach (string layerName in layerNames)
			{
				int layer = NameToLayer(layerName);
				if (layer >= 0)
				{
					result |= 1 << layer;
				}
			}
			return result;
		}
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; }
		public float mass { get; set; }
		public float drag { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }

		public Rigidbody()
		{
			mass = 1f;
			useGravity = true;
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		/// <summary>The force's effect on the velocity over one fixed step; a kinematic body takes none.</summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
			{
				return;
			}
			// The velocity changes at once here, as if one fixed step had passed. Unity collects
			// the force and applies it in the next physics step, so until then the velocity still
			// reads unchanged there. Example: Force (10,0,0) on mass 2 with fixedDeltaTime 0.02
			// adds (0.1,0,0).
			switch (mode)
			{
			case ForceMode.VelocityChange:
				velocity += force;
				break;
			case ForceMode.Impulse:
				velocity += force / mass;
				break;
			case ForceMode.Acceleration:
				velocity += force * Time.fixedDeltaTime;
				break;
			default:
				velocity += force * (Time.fixedDeltaTime / mass);
				break;
			}
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void MovePosition(Vector3 position)
		{
			// The body is placed at once here; Unity moves it during the next physics step.
			transform.position = position;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; }
		public bool isTrigger { get; set; }

		public Collider()
		{
			enabled = true;
		}

		public Rigidbody attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}

		/// <summary>A unit cube of the transform's scale, for colliders with no shape of their own.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, transform.lossyScale); }
		}

		/// <summary>The distance along the ray to where it enters, or -1.</summary>
		internal virtual float Intersect(Ray ray, float inflate)
		{
			Bounds b = bounds;
			b.Expand(inflate * 2f);
			float tMin = 0f;
			float tMax = float.MaxValue;
			for (int axis = 0; axis < 3; axis++)
			{
				float origin = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
				float direction = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
				float min = axis == 0 ? b.min.x : axis == 1 ? b.min.y : b.min.z;
				float max = axis == 0 ? b.max.x : axis == 1 ? b.max.y : b.max.z;
				if (Mathf.Abs(direction) < 1e-8f)
				{
					if (origin < min || origin > max)
					{
						return -1f;
					}
					continue;
				}
				float t1 = (min - origin) / direction;
				float t2 = (max - origin) / direction;
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
				if (tMin > tMax)
				{
					return -1f;
				}
			}
			// A ray that starts inside the box keeps tMin at 0 and reports a hit at its origin
			// here. Unity's Raycast does not report a collider its origin is inside.
			return tMin;
		}

		internal virtual float DistanceTo(Vector3 point)
		{
			Bounds b = bounds;
			Vector3 closest = Vector3.Max(b.min, Vector3.Min(b.max, point));
			return Vector3.Distance(closest, point);
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public BoxCollider()
		{
			size = Vector3.one;
		}

		public override Bounds bounds
		{
			// Rotation is not applied here. A unit box turned 45 degrees about y keeps bounds 1
			// wide, where Unity's enclosing bounds are about 1.41 wide, and ray tests also use
			// this unrotated box.
			get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
		}
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; }

		public SphereCollider()
		{
			radius = 0.5f;
		}

		private float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), Vector3.one * (WorldRadius * 2f)); }
		}

		internal override float Intersect(Ray ray, float inflate)
		{
			Vector3 offset = ray.origin - transform.TransformPoint(center);
			float r = WorldRadius + inflate;
			float b = Vector3.Dot(offset, ray.direction);
			float c = offset.sqrMagnitude - r * r;
			float discriminant = b * b - c;
			if (c > 0f && b > 0f || discriminant < 0f)
			{
				return -1f;
			}
			// An origin inside the sphere (c <= 0) likewise gives a hit at 0 here, which Unity's
			// Raycast would not report.
			return Mathf.Max(0f, -b - Mathf.Sqrt(discriminant));
		}

		internal override float DistanceTo(Vector3 point)
		{
			return Mathf.Max(0f, Vector3.Distance(point, transform.TransformPoint(center)) - WorldRadius);
		}
	}

	public sealed class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; }
		public float height { get; set; }
		public int direction { get; set; }

		public CapsuleCollider()
		{
			radius = 0.5f;
			height = 2f;
			direction = 1;
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 size = Vector3.one * (radius * 2f);
				if (direction == 0) size.x = height;
				else if (direction == 1) size.y = height;
				else size.z = height;
				return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
			}
		}
	}

	public sealed class MeshCollider : Collider
	{
		public override Bounds bounds
		{
			get
			{
				Renderer renderer = GetComponent<Renderer>();
				return renderer != null ? renderer.bounds : base.bounds;
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		private readonly Collider other;

		/// <summary>What the physics engine reports of a collision with the other collider.</summary>
		public Collision(Collider other, Vector3 relativeVelocity)
		{
			this.other = other;
			this.relativeVelocity = relativeVelocity;
			// Unity fills the contact points; here the array stays empty unless the caller sets
			// contacts.
			contacts = new ContactPoint[0];
		}

		public Collider collider { get { return other; } }
		public GameObject gameObject { get { return other != null ? other.gameObject : null; } }
		public Transform transform { get { return other != null ? other.transform : null; } }
		public Rigidbody rigidbody { get { return other != null ? other.attachedRigidbody : null; } }
		public Vector3 relativeVelocity { get; private set; }
		public ContactPoint[] contacts { get; set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}

		public Rigidbody rigidbody
		{
			get { return collider != null ? collider.attachedRigidbody : null; }
		}
	}

	public sealed class Physics
	{
		public const int DefaultRaycastLayers = -5;
		private static readonly HashSet<KeyValuePair<Collider, Collider>> ignored = new HashSet<KeyValuePair<Collider, Collider>>();

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		private static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Object found in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider collider = (Collider)found;
				if (collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0)
				{
					yield return collider;
				}
			}
		}

		private static bool Cast(Ray ray, float radius, float maxDistance, int layerMask, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider collider in Colliders(layerMask))
			{
				float t = collider.Intersect(ray, radius);
				if (t >= 0f && t <= maxDistance && t < best)
				{
					best = t;
					Vector3 point = ray.GetPoint(t);
					// The normal points from the bounds' center rather than off the surface.
					// Example: a unit box at the origin hit straight down at (0.4,0.5,0) gives
					// about (0.62,0.78,0) here, where Unity gives the face normal (0,1,0).
					Vector3 normal = (point - collider.bounds.center).normalized;
					hit = new RaycastHit { point = point, normal = normal, distance = t, collider = collider };
				}
			}
			return best < float.MaxValue;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Cast(new Ray(origin, direction), 0f, distance, layerMask, out hit);
		}

		public static bool Raycast(Ray ray, float distance, int layerMask)
		{
			RaycastHit hit;
			return Cast(ray, 0f, distance, layerMask, out hit);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(ray, 0f, distance, layerMask, out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Cast(ray, 0f, distance, DefaultRaycastLayers, out hitInfo);
		}

		public static bool SphereCast(Ray ray, float radius, float distance, int layerMask)
		{
			RaycastHit hit;
			// Colliders the sphere already overlaps at the ray's origin are hit at distance 0
			// here; Unity's SphereCast does not detect them.
			return Cast(ray, radius, distance, layerMask, out hit);
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			foreach (Collider collider in Colliders(layerMask))
			{
				if (collider.DistanceTo(position) <= radius)
				{
					return true;
				}
			}
			return false;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			IgnoreCollision(collider1, collider2, true);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(collider1, collider2);
			if (ignore)
			{
				ignored.Add(pair);
			}
			else
			{
				ignored.Remove(pair);
			}
		}

		/// <summary>Not Unity API: whether collisions between the two are ignored.</summary>
		public static bool GetIgnoreCollision(Collider collider1, Collider collider2)
		{
			return ignored.Contains(new KeyValuePair<Collider, Collider>(collider1, collider2)) || ignored.Contains(new KeyValuePair<Collider, Collider>(collider2, collider1));
		}
	}
}
