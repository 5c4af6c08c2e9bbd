// Stand-in for Unity 4's physics (UnityEngine): bodies fall and take forces, stop where they first
// touch a collider, and rays hit colliders' bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	public struct RaycastHit
	{
		public Collider collider;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public sealed class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;

		public GameObject gameObject { get { return collider.gameObject; } }
	}

	// A box of the given size around the object, scaled with it.
	public sealed class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = Vector3.one;

		public Bounds bounds
		{
			get
			{
				Vector3 scaled = size;
				scaled.Scale(transform.localScale);
				return new Bounds(transform.position, scaled);
			}
		}
	}

	// Of unit mass.
	public sealed class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		internal Vector3 force;
		internal HashSet<Collider> touching = new HashSet<Collider>();
		bool kinematic;

		// A kinematic body is moved by the scripts alone.
		public bool isKinematic
		{
			get { return kinematic; }
			set
			{
				kinematic = value;
				if (value)
					velocity = angularVelocity = Vector3.zero;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Impulse)
				velocity += force;
			else
				this.force += force;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static List<Collider> Colliders() { return Host.Active().Select(g => g.collider).Where(c => c && c.enabled).ToList(); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance); }

		// The nearest enabled collider whose bounds the ray enters.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			foreach (Collider c in Colliders())
			{
				Bounds b = c.bounds;
				float near = 0, far = distance;
				for (int i = 0; i < 3; i++)
				{
					if (direction[i] == 0)
					{
						if (origin[i] < b.min[i] || origin[i] > b.max[i])
							far = -1;
						continue;
					}
					float t1 = (b.min[i] - origin[i]) / direction[i], t2 = (b.max[i] - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far)
				{
					distance = near;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider;
		}

		// Moves the bodies; a body that first touches a collider stops there and both get
		// OnCollisionEnter; a trigger a body is inside gets OnTriggerStay.
		internal static void Step(float deltaTime)
		{
			List<Collider> colliders = Colliders();
			foreach (Rigidbody body in Host.Active().Select(g => g.GetComponent<Rigidbody>()).Where(r => r).ToArray())
			{
				HashSet<Collider> was = body.touching;
				body.touching = new HashSet<Collider>();
				if (body.isKinematic || !body.gameObject.activeInHierarchy)
					continue;
				body.velocity += (gravity + body.force) * deltaTime;
				body.force = Vector3.zero;
				Vector3 from = body.transform.position, to = from + body.velocity * deltaTime;
				body.transform.position = to;
				Collider own = body.collider;
				foreach (Collider other in colliders)
				{
					if (!own || !own.enabled || other.gameObject == body.gameObject || !own.bounds.Intersects(other.bounds))
						continue;
					if (other.isTrigger)
					{
						Host.SendAll(other.gameObject, "OnTriggerStay", own);
						continue;
					}
					// Halves the way back until it only touches.
					for (int i = 0; i < 10; i++)
					{
						body.transform.position = Vector3.Lerp(from, to, 0.5f);
						if (own.bounds.Intersects(other.bounds))
							to = body.transform.position;
						else
							from = body.transform.position;
					}
					body.transform.position = from;
					body.velocity = Vector3.zero;
					if (!body.touching.Add(other) || was.Contains(other))
						continue;
					Bounds b = other.bounds;
					ContactPoint[] contacts = { new ContactPoint { point = new Vector3(Mathf.Clamp(from.x, b.min.x, b.max.x), Mathf.Clamp(from.y, b.min.y, b.max.y), Mathf.Clamp(from.z, b.min.z, b.max.z)) } };
					Host.SendAll(body.gameObject, "OnCollisionEnter", new Collision { collider = other, contacts = contacts });
					Host.SendAll(other.gameObject, "OnCollisionEnter", new Collision { collider = own, contacts = contacts });
				}
			}
		}
	}
}
