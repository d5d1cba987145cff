// Stand-in for Unity's physics: colliders hold their settings; 3D queries find nothing, 2D overlap queries and trigger
// messages look at the boxes of the enabled 2D colliders on active objects (no forces, no collision messages).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
	}
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		// The body on its object or the nearest above it.
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
	}
	public class Rigidbody2D : Component { }
	public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
	}
	public struct RaycastHit
	{
		public Collider collider { get { return null; } }
	}
	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
	}
	public static class Physics2D
	{
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			return Colliders().Where(c =>
			{
				Vector2 min = Min(c), max = min + Size(c);
				float dx = Mathf.Max(Mathf.Max(min.x - point.x, 0f), point.x - max.x), dy = Mathf.Max(Mathf.Max(min.y - point.y, 0f), point.y - max.y);
				return dx * dx + dy * dy <= radius * radius;
			}).ToArray();
		}
		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
		{
			Vector2 low = new Vector2(Mathf.Min(pointA.x, pointB.x), Mathf.Min(pointA.y, pointB.y)), high = new Vector2(Mathf.Max(pointA.x, pointB.x), Mathf.Max(pointA.y, pointB.y));
			return Colliders().Where(c => Min(c).x <= high.x && Min(c).y <= high.y && Min(c).x + Size(c).x >= low.x && Min(c).y + Size(c).y >= low.y).ToArray();
		}
		// Unity's trigger rule, once a frame after the behaviours moved: two colliders whose boxes overlap, one of them a
		// trigger and one on a body (not both on the same), send OnTriggerEnter2D on the frame they begin to, OnTriggerStay2D
		// while they do and OnTriggerExit2D once they stop, to the behaviours of both objects. The game's scripts have no
		// collision messages, so the other pairs send none.
		static Dictionary<long, Collider2D[]> _touching = new Dictionary<long, Collider2D[]>();
		internal static void Simulate()
		{
			Collider2D[] colliders = Colliders();
			Rigidbody2D[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
			var touching = new Dictionary<long, Collider2D[]>();
			for (int i = 0; i < colliders.Length; i++)
				if (bodies[i] != null)
					for (int j = 0; j < colliders.Length; j++)
						if ((colliders[i].isTrigger || colliders[j].isTrigger) && bodies[j] != bodies[i] && Overlap(colliders[i], colliders[j]))
							touching[Key(colliders[i], colliders[j])] = new[] { colliders[i], colliders[j] };
			foreach (var pair in touching) Send(pair.Value, _touching.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var pair in _touching) if (!touching.ContainsKey(pair.Key)) Send(pair.Value, "OnTriggerExit2D");
			_touching = touching;
		}
		static long Key(Collider2D a, Collider2D b) { return (long)Mathf.Min(a.GetHashCode(), b.GetHashCode()) << 32 | (uint)Mathf.Max(a.GetHashCode(), b.GetHashCode()); }
		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector2 minA = Min(a), maxA = minA + Size(a), minB = Min(b), maxB = minB + Size(b);
			return minA.x < maxB.x && minB.x < maxA.x && minA.y < maxB.y && minB.y < maxA.y;
		}
		static void Send(Collider2D[] pair, string message)
		{
			for (int i = 0; i < 2; i++)
				if (pair[i] != null) Engine.Send(pair[i].gameObject, message, pair[1 - i], SendMessageOptions.DontRequireReceiver, false);
		}
		static Collider2D[] Colliders() { return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray(); }
		// A box collider's box is its size around its object's position plus its offset.
		static Vector2 Size(Collider2D c) { return c is BoxCollider2D box ? box.size : Vector2.zero; }
		static Vector2 Min(Collider2D c) { return (Vector2)c.transform.position + c.offset - Size(c) / 2f; }
	}
}
