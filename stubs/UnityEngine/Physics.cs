// Stand-in for the Unity engine: plain physics. Colliders are axis-aligned boxes in world space.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		VelocityChange = 2
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public bool isKinematic;
		internal Vector3 _before;

		// Only ForceMode.VelocityChange exists here: the force is added to the velocity.
		public void AddForce(Vector3 pForce, ForceMode pMode) { velocity = velocity + pForce; }

		/// <summary>
		/// The position changes at once; Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 pPosition) { transform.position = pPosition; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		// The Rigidbody on this object or the nearest parent.
		internal Rigidbody body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.rigidbody;
					if (r != null)
					{
						return r;
					}
				}
				return null;
			}
		}

		// Half of the box's size in world space, scale applied.
		internal virtual Vector3 Extents(Vector3 pScale) { return Vector3.zero; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Vector3 Extents(Vector3 pScale)
		{
			Vector3 e = Transform.Multiply(size, pScale) * 0.5f;
			return new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z));
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override Vector3 Extents(Vector3 pScale)
		{
			return Vector3.one * (radius * Math.Max(Math.Abs(pScale.x), Math.Max(Math.Abs(pScale.y), Math.Abs(pScale.z))));
		}
	}

	public class Collision
	{
		internal Collision(GameObject pGameObject, Rigidbody pRigidbody)
		{
			gameObject = pGameObject;
			rigidbody = pRigidbody;
		}

		public GameObject gameObject { get; private set; }
		public Rigidbody rigidbody { get; private set; }
	}

	public struct Ray
	{
		public Vector3 origin;
		private Vector3 _direction;

		public Ray(Vector3 pOrigin, Vector3 pDirection)
		{
			origin = pOrigin;
			_direction = pDirection.normalized;
		}

		public Vector3 direction
		{
			get { return _direction; }
			set { _direction = value.normalized; }
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		internal float _distance;
	}

	public static class Physics
	{
		private const int DefaultRaycastLayers = ~(1 << 2);
		private static readonly bool[,] _ignored = new bool[32, 32];
		private static HashSet<(Collider, Collider)> _contacts = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int pLayer1, int pLayer2, bool pIgnore)
		{
			_ignored[pLayer1, pLayer2] = _ignored[pLayer2, pLayer1] = pIgnore;
		}

		public static bool Raycast(Ray pRay, out RaycastHit pHit, float pDistance, int pLayerMask = DefaultRaycastLayers)
		{
			pHit = default(RaycastHit);
			foreach (RaycastHit h in Cast(pRay, 0, pDistance, pLayerMask))
			{
				if (pHit.collider == null || h._distance < pHit._distance)
				{
					pHit = h;
				}
			}
			return pHit.collider != null;
		}

		public static RaycastHit[] RaycastAll(Ray pRay, float pDistance, int pLayerMask = DefaultRaycastLayers)
		{
			return Cast(pRay, 0, pDistance, pLayerMask).ToArray();
		}

		public static bool SphereCast(Ray pRay, float pRadius, float pDistance, int pLayerMask = DefaultRaycastLayers)
		{
			return Cast(pRay, pRadius, pDistance, pLayerMask).Count > 0;
		}

		// Enabled colliders on active scene objects.
		private static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (Component c in Host._all)
			{
				Collider k = c as Collider;
				if (k != null && k.enabled && k.gameObject._active)
				{
					all.Add(k);
				}
			}
			return all;
		}

		private static void Bounds(Collider pCollider, out Vector3 pMin, out Vector3 pMax)
		{
			Transform t = pCollider.transform;
			Vector3 c = t.TransformPoint(pCollider.center);
			Vector3 e = pCollider.Extents(t.lossyScale);
			pMin = c - e;
			pMax = c + e;
		}

		// The ray (a swept sphere when pRadius > 0) against each box grown by pRadius.
		private static List<RaycastHit> Cast(Ray pRay, float pRadius, float pDistance, int pLayerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			float[] o = { pRay.origin.x, pRay.origin.y, pRay.origin.z };
			float[] d = { pRay.direction.x, pRay.direction.y, pRay.direction.z };
			foreach (Collider c in Colliders())
			{
				if ((pLayerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				Vector3 min, max;
				Bounds(c, out min, out max);
				float[] lo = { min.x - pRadius, min.y - pRadius, min.z - pRadius };
				float[] hi = { max.x + pRadius, max.y + pRadius, max.z + pRadius };
				// near starts at 0, so a collider around the ray's origin, or one the swept sphere
				// already overlaps, is hit at distance 0; Unity's Raycast and SphereCast skip such
				// colliders.
				float near = 0, far = pDistance;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f)
					{
						far = o[i] < lo[i] || o[i] > hi[i] ? -1 : far;
						continue;
					}
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far)
				{
					hits.Add(new RaycastHit { collider = c, _distance = near });
				}
			}
			return hits;
		}

		// One fixed step: bodies move by their velocity (slowed by drag), then contacts are sent.
		// A solid contact puts the moving bodies back where they were before the step.
		internal static void Simulate(float pStep)
		{
			foreach (Component c in Host._all.ToArray())
			{
				Rigidbody r = c as Rigidbody;
				if (r != null && !r.isKinematic && r.gameObject._active)
				{
					r._before = r.transform.position;
					// No gravity is applied here; Unity also accelerates bodies whose useGravity
					// is set, which it is by default.
					r.velocity = r.velocity * Math.Max(0, 1 - r.drag * pStep);
					r.transform.position = r._before + r.velocity * pStep;
				}
			}
			List<Collider> all = Colliders();
			int count = all.Count;
			Rigidbody[] bodies = new Rigidbody[count];
			Vector3[] min = new Vector3[count], max = new Vector3[count];
			for (int i = 0; i < count; i++)
			{
				bodies[i] = all[i].body;
				Bounds(all[i], out min[i], out max[i]);
			}
			HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
			List<Action> messages = new List<Action>();
			for (int i = 0; i < count; i++)
			{
				for (int j = i + 1; j < count; j++)
				{
					// The same body (or none on either side) makes no contact.
					Rigidbody ra = bodies[i], rb = bodies[j];
					Collider a = all[i], b = all[j];
					if (ReferenceEquals(ra, rb) || _ignored[a.gameObject.layer, b.gameObject.layer]
						|| min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y || min[i].z > max[j].z || min[j].z > max[i].z)
					{
						continue;
					}
					contacts.Add((a, b));
					string stage = _contacts.Contains((a, b)) ? "Stay" : "Enter";
					if (a.isTrigger || b.isTrigger)
					{
						messages.Add(() => Send(a.gameObject, "OnTrigger" + stage, b));
						messages.Add(() => Send(b.gameObject, "OnTrigger" + stage, a));
						continue;
					}
					// Only positions are put back and velocities are kept, so the body presses
					// into the contact again next step; Unity's solver also changes the
					// velocities.
					Restore(ra);
					Restore(rb);
					messages.Add(() => Send(a.gameObject, "OnCollision" + stage, new Collision(b.gameObject, rb)));
					messages.Add(() => Send(b.gameObject, "OnCollision" + stage, new Collision(a.gameObject, ra)));
				}
			}
			// Pairs that stopped touching are dropped without any message; Unity sends
			// OnTriggerExit or OnCollisionExit for them.
			_contacts = contacts;
			foreach (Action m in messages)
			{
				m();
			}
		}

		private static void Restore(Rigidbody pBody)
		{
			if (pBody != null && !pBody.isKinematic)
			{
				pBody.transform.position = pBody._before;
			}
		}

		private static void Send(GameObject pTarget, string pName, object pArg)
		{
			if (pTarget != null)
			{
				Host.SendAll(pTarget, pName, pArg, true);
			}
		}

		internal static void Reset()
		{
			Array.Clear(_ignored, 0, _ignored.Length);
			_contacts.Clear();
		}
	}
}
