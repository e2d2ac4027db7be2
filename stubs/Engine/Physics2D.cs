// Stand-in for Unity's colliders: 2D circle triggers (World.Frame sends OnTriggerEnter2D), a bare 3D Collider type.
namespace UnityEngine
{
	public class Collider : Component { }

	public class Collider2D : Behaviour
	{
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal float worldRadius
		{
			get
			{
				var s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			}
		}

		public override Bounds bounds
		{
			get
			{
				// A collider that is off, or on an inactive object, has empty bounds, as in Unity.
				if (!enabled || !gameObject.activeInHierarchy)
					return new Bounds();
				float d = worldRadius * 2;
				return new Bounds(transform.position, new Vector3(d, d, 0));
			}
		}
	}
}
