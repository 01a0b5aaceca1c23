// Stand-in for Unity's Physics and RaycastHit (headless): queries test colliders' world bounds.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider collider;
	}

	public static class Physics
	{
		// The nearest collider on the given layers that the segment start..end enters; one that contains start is not hit, as in Unity.
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = default;
			Vector3 dir = end - start;
			float best = float.MaxValue;
			foreach (Collider c in Collider.All())
			{
				if (!c.InWorld || (layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Bounds b = c.bounds;
				if (b.Contains(start) || !b.IntersectSegment(start, dir, 1f, out float t, out Vector3 normal) || t >= best)
					continue;
				best = t;
				hitInfo = new RaycastHit { point = start + dir * t, normal = normal, collider = c };
			}
			return hitInfo.collider != null;
		}
	}
}
