// Stand-in for the engine's physics, kept plain: colliders are boxes, a CharacterController stands on
// the ground at y = 0, trigger messages follow box overlaps, and Raycast hits the nearest box.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		internal bool Usable { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

		internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

		/// <summary>The world-space box that holds the collider.</summary>
		internal void WorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 c, s;
			LocalBox(out c, out s);
			Transform t = transform;
			Vector3 center = t.TransformPoint(c);
			Vector3 ls = t.lossyScale;
			Vector3 e = Vector3.Scale(new Vector3(Math.Abs(ls.x), Math.Abs(ls.y), Math.Abs(ls.z)), s) * 0.5f;
			Vector3 ax = t.rotation * new Vector3(e.x, 0, 0), ay = t.rotation * new Vector3(0, e.y, 0), az = t.rotation * new Vector3(0, 0, e.z);
			Vector3 ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			min = center - ext;
			max = center + ext;
		}

		/// <summary>The object whose CharacterController or Rigidbody moves this collider, if any.</summary>
		internal GameObject Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					CharacterController cc = t.gameObject.GetComponent<CharacterController>();
					if ((cc != null && cc.enabled) || t.gameObject.GetComponent<Rigidbody>() != null) return t.gameObject;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	public class CharacterController : Collider
	{
		public Vector3 center = new Vector3(0, 1, 0);
		public float radius = 0.5f;
		public float height = 2f;
		public bool isGrounded { get; private set; }

		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = new Vector3(radius * 2, height, radius * 2); }

		/// <summary>Moves by the vector and stands on the ground at y = 0.</summary>
		public void Move(Vector3 motion)
		{
			if (!enabled) return;
			Vector3 p = transform.position + motion;
			float bottom = p.y + center.y - height / 2;
			isGrounded = bottom <= 0;
			if (isGrounded) p.y -= bottom;
			transform.position = p;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static readonly HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

		/// <summary>The nearest collider box along the ray, triggers included; a box that holds the
		/// origin is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = distance;
			foreach (Collider c in Host.colliders)
			{
				if (!c.Usable) continue;
				Vector3 min, max;
				c.WorldBox(out min, out max);
				float tmin = 0, tmax = float.MaxValue;
				if (!Slab(origin.x, d.x, min.x, max.x, ref tmin, ref tmax) || !Slab(origin.y, d.y, min.y, max.y, ref tmin, ref tmax)
					|| !Slab(origin.z, d.z, min.z, max.z, ref tmin, ref tmax)) continue;
				bool inside = origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y && origin.z > min.z && origin.z < max.z;
				if (inside || tmin > best) continue;
				best = tmin;
				hitInfo = new RaycastHit { collider = c };
			}
			return hitInfo.collider != null;
		}

		static bool Slab(float o, float d, float min, float max, ref float tmin, ref float tmax)
		{
			if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
			tmin = Math.Max(tmin, t1);
			tmax = Math.Min(tmax, t2);
			return tmin <= tmax;
		}

		/// <summary>Trigger messages: a collider moved by a CharacterController or Rigidbody meets the
		/// other colliders when either of the two is a trigger; Enter once, Stay while inside, Exit when
		/// it leaves or is disabled. Both sides are told.</summary>
		internal static void Step()
		{
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			Collider[] all = Host.colliders.ToArray();
			foreach (Collider a in all)
			{
				if (!a.Usable) continue;
				GameObject body = a.Body;
				if (body == null) continue;
				Vector3 amin, amax;
				a.WorldBox(out amin, out amax);
				foreach (Collider b in all)
				{
					if (b == a || !b.Usable || !(a.isTrigger || b.isTrigger)) continue;
					GameObject other = b.Body;
					if (other == body) continue;
					if (other != null && now.Contains(new KeyValuePair<Collider, Collider>(b, a))) continue;
					Vector3 bmin, bmax;
					b.WorldBox(out bmin, out bmax);
					if (amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z)
						now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			}
			foreach (KeyValuePair<Collider, Collider> p in now)
				Tell(p, contacts.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> p in new List<KeyValuePair<Collider, Collider>>(contacts))
				if (!now.Contains(p)) Tell(p, "OnTriggerExit");
			contacts.Clear();
			foreach (KeyValuePair<Collider, Collider> p in now) contacts.Add(p);
		}

		static void Tell(KeyValuePair<Collider, Collider> p, string message)
		{
			Send(p.Value, p.Key, message);
			Send(p.Key, p.Value, message);
		}

		static void Send(Collider to, Collider other, string message)
		{
			if (to.destroyed || !to.gameObject.activeInHierarchy) return;
			foreach (Component c in to.gameObject.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Host.Call((Behaviour)c, message, other);
		}
	}
}
