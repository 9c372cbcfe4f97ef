// Stand-in for the Unity engine, not Unity: plain 2D physics. Velocity moves a body with no collision
// response; overlapping colliders send Enter, Stay and Exit messages, unless IgnoreCollision holds for a
// solid pair; rays find the nearest solid one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector3 velocity;
		/// <summary>
		/// Sleeping here just means zero velocity, while Unity's IsSleeping reports whether the
		/// physics engine has put the body to sleep.
		/// </summary>
		public bool IsSleeping() => velocity == Vector3.zero;
	}

	public abstract class Collider2D : Component
	{
		public bool isTrigger;

		internal Rigidbody2D body {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody2D>() != null)
						return t.GetComponent<Rigidbody2D>();
				return null;
			}
		}

		internal Transform root {
			get {
				Transform t = transform;
				while (t.parent != null)
					t = t.parent;
				return t;
			}
		}

		/// <summary>How far from its centre this collider reaches at most.</summary>
		internal abstract float reach { get; }
		/// <summary>The point of this collider nearest to p.</summary>
		internal abstract Vector3 Closest(Vector3 p);
		/// <summary>How far along the ray this collider starts: 0 from inside, infinity when missed.</summary>
		internal abstract float Cast(Vector3 origin, Vector3 direction);

		internal bool Overlaps(Collider2D other)
		{
			if (this is CircleCollider2D circle)
				return Vector3.Distance(other.Closest(transform.position), transform.position) < circle.radius;
			if (other is CircleCollider2D)
				return other.Overlaps(this);
			// Boxes are compared as axis-aligned rectangles around their transform positions,
			// ignoring rotation, while Unity's BoxCollider2D turns with its transform.
			Vector3 gap = other.transform.position - transform.position, reach = (((BoxCollider2D)this).size + ((BoxCollider2D)other).size) / 2;
			return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float reach => radius;

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 offset = p - transform.position;
			return offset.magnitude <= radius ? p : transform.position + offset.normalized * radius;
		}

		internal override float Cast(Vector3 origin, Vector3 direction)
		{
			Vector3 offset = origin - transform.position;
			float along = offset.x * direction.x + offset.y * direction.y, rest = offset.x * offset.x + offset.y * offset.y - radius * radius;
			if (rest <= 0)
				return 0;
			float t = -along - MathF.Sqrt(along * along - rest);
			return t >= 0 ? t : float.PositiveInfinity;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector3 size = new Vector3(1, 1);
		internal override float reach => size.magnitude / 2;

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(Math.Clamp(p.x, c.x - size.x / 2, c.x + size.x / 2), Math.Clamp(p.y, c.y - size.y / 2, c.y + size.y / 2));
		}

		internal override float Cast(Vector3 origin, Vector3 direction)
		{
			Vector3 c = transform.position;
			float near = 0, far = float.PositiveInfinity;
			return Slab(origin.x - c.x, direction.x, size.x / 2, ref near, ref far) && Slab(origin.y - c.y, direction.y, size.y / 2, ref near, ref far) && near <= far ? near : float.PositiveInfinity;
		}

		/// <summary>Narrows [near, far] to where the ray lies within half of the centre on one axis.</summary>
		static bool Slab(float start, float step, float half, ref float near, ref float far)
		{
			if (step == 0)
				return Math.Abs(start) <= half;
			float t1 = (-half - start) / step, t2 = (half - start) / step;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return true;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;
		public Vector3 point;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public Collider2D collider;
	}

	public static class Physics2D
	{
		static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		static List<Collider2D> colliders = new List<Collider2D>();

		static (Collider2D, Collider2D) Pair(Collider2D a, Collider2D b) => a.id < b.id ? (a, b) : (b, a);

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
		{
			if (ignore)
				ignored.Add(Pair(collider1, collider2));
			else
				ignored.Remove(Pair(collider1, collider2));
		}

		/// <summary>The nearest non-trigger collider in the layer mask within the distance.</summary>
		public static RaycastHit2D Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			direction = direction.normalized;
			var hit = new RaycastHit2D();
			foreach (Collider2D c in colliders)
				if (!c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0 && Near(c, origin, direction, distance) && !c.gameObject.destroyed && c.gameObject.activeInHierarchy) {
					float t = c.Cast(origin, direction);
					if (t <= distance && (hit.collider == null || t < hit.distance))
						hit = new RaycastHit2D { collider = c, distance = t, point = origin + direction * t };
				}
			return hit;
		}

		/// <summary>A quick test that leaves out colliders that lie well off the ray.</summary>
		static bool Near(Collider2D c, Vector3 origin, Vector3 direction, float distance)
		{
			Vector3 to = c.transform.position - origin;
			float along = to.x * direction.x + to.y * direction.y;
			return along >= -c.reach && along <= distance + c.reach && Math.Abs(to.x * direction.y - to.y * direction.x) <= c.reach;
		}

		internal static void Clear()
		{
			contacts.Clear();
			ignored.Clear();
			colliders.Clear();
		}

		internal static void Step(List<GameObject> live)
		{
			colliders = live.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).ToList();
			foreach (Rigidbody2D body in live.Where(g => !g.destroyed && g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null))
				body.transform.position += body.velocity * Time.deltaTime;
			var touching = new HashSet<(Collider2D, Collider2D)>();
			foreach (Collider2D a in colliders.Where(c => c.body != null).ToList())
				foreach (Collider2D b in colliders)
					if (Vector3.Distance(a.transform.position, b.transform.position) < a.reach + b.reach && a.root != b.root && a.Overlaps(b) && (a.isTrigger || b.isTrigger || !ignored.Contains(Pair(a, b))))
						touching.Add(Pair(a, b));
			// No OnTriggerStay2D is sent for a trigger pair that keeps overlapping, unlike Unity,
			// which keeps sending it.
			foreach (var (a, b) in touching) {
				bool trigger = a.isTrigger || b.isTrigger;
				if (!contacts.Contains((a, b)))
					Notify(a, b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
				else if (!trigger)
					Notify(a, b, "OnCollisionStay2D");
			}
			foreach (var (a, b) in contacts.Except(touching))
				if (!a.gameObject.destroyed && !b.gameObject.destroyed && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
					Notify(a, b, a.isTrigger || b.isTrigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
			contacts = touching;
		}

		static void Notify(Collider2D a, Collider2D b, string message)
		{
			if (message.StartsWith("OnTrigger")) {
				Engine.Send(a.gameObject, message, b);
				Engine.Send(b.gameObject, message, a);
			} else {
				Engine.Send(a.gameObject, message, new Collision2D { gameObject = b.gameObject, collider = b });
				Engine.Send(b.gameObject, message, new Collision2D { gameObject = a.gameObject, collider = a });
			}
		}
	}
}
