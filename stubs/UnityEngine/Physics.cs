// Stand-in for Unity's physics: colliders hold their settings; 3D queries find nothing, 2D overlap queries look at the
// boxes of the enabled 2D colliders on active objects (no physics world, no contacts or triggers).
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
	}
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
		static Collider2D[] Colliders() { return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray(); }
		// A box collider's box is its size around its object's position plus its offset.
		static Vector2 Size(Collider2D c) { return c is BoxCollider2D box ? box.size : Vector2.zero; }
		static Vector2 Min(Collider2D c) { return (Vector2)c.transform.position + c.offset - Size(c) / 2f; }
	}
}
