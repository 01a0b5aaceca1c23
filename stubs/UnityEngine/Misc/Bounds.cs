// Stand-in for Unity's Bounds (headless).
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		Vector3 extents_;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents_ = size * 0.5f;
		}

		public Vector3 size
		{
			get { return extents_ * 2f; }
			set { extents_ = value * 0.5f; }
		}

		public Vector3 min => center - extents_;
		public Vector3 max => center + extents_;

		public void Encapsulate(Vector3 point)
		{
			Vector3 lo = Vector3.Min(min, point), hi = Vector3.Max(max, point);
			center = (lo + hi) * 0.5f;
			extents_ = (hi - lo) * 0.5f;
		}

		public bool Intersects(Bounds other)
		{
			Vector3 a0 = min, a1 = max, b0 = other.min, b1 = other.max;
			return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
		}

		public bool Contains(Vector3 point)
		{
			Vector3 a0 = min, a1 = max;
			return point.x >= a0.x && point.x <= a1.x && point.y >= a0.y && point.y <= a1.y && point.z >= a0.z && point.z <= a1.z;
		}

		// Slab test of the segment origin + dir * t, t in [0, maxT]; returns the entry t and the face normal.
		internal bool IntersectSegment(Vector3 origin, Vector3 dir, float maxT, out float hitT, out Vector3 normal)
		{
			float tmin = 0f, tmax = maxT;
			normal = Vector3.zero;
			Vector3 lo = min, hi = max;
			for (int i = 0; i < 3; i++)
			{
				if (MathF.Abs(dir[i]) < 1E-12f)
				{
					if (origin[i] < lo[i] || origin[i] > hi[i])
					{
						hitT = 0f;
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - origin[i]) / dir[i];
				float t2 = (hi[i] - origin[i]) / dir[i];
				float sign = -1f;
				if (t1 > t2)
				{
					(t1, t2) = (t2, t1);
					sign = 1f;
				}
				if (t1 > tmin)
				{
					tmin = t1;
					normal = Vector3.zero;
					normal[i] = sign;
				}
				tmax = MathF.Min(tmax, t2);
				if (tmin > tmax)
				{
					hitT = 0f;
					return false;
				}
			}
			hitT = tmin;
			if (normal == Vector3.zero)
				normal = -dir.normalized;
			return true;
		}

		public override string ToString() => string.Format("Center: {0}, Extents: {1}", center, extents_);
	}
}
