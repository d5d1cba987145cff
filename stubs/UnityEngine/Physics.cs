// Stand-in for Unity's physics: colliders hold their settings; queries find nothing (no physics world headless).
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
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return new Collider2D[0]; }
		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB) { return new Collider2D[0]; }
	}
}
