// Stand-in for Unity's Collider, BoxCollider and SphereCollider (headless): colliders are their world bounds.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField]
		bool enabledValue = true;
		[SerializeField]
		bool isTriggerValue;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				enabledValue = value;
				World.RefreshComponent(this);
			}
		}

		internal override bool IsEnabled => enabledValue;

		public bool isTrigger
		{
			get { return isTriggerValue; }
			set { isTriggerValue = value; }
		}

		/// <summary>
		/// Bounds are worked out here whether or not the collider is enabled or its object active,
		/// where Unity gives an empty box for a disabled or inactive collider.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

		// An enabled collider on an active object takes part in queries and contacts.
		internal bool InWorld => this != null && enabledValue && gameObject.activeInHierarchy;

		// World axis-aligned box around the local box (center, extents) of this collider's transform.
		protected Bounds WorldBounds(Vector3 localCenter, Vector3 localExtents)
		{
			Transform t = transform;
			Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 hi = -lo;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = localCenter + new Vector3(
					(i & 1) == 0 ? -localExtents.x : localExtents.x,
					(i & 2) == 0 ? -localExtents.y : localExtents.y,
					(i & 4) == 0 ? -localExtents.z : localExtents.z);
				Vector3 p = t.TransformPoint(corner);
				lo = Vector3.Min(lo, p);
				hi = Vector3.Max(hi, p);
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}

		internal static Collider[] All()
		{
			Object[] found = Object.FindObjectsOfType(typeof(Collider));
			return Array.ConvertAll(found, o => (Collider)o);
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField]
		Vector3 centerValue;
		[SerializeField]
		Vector3 sizeValue = Vector3.one;

		public Vector3 center
		{
			get { return centerValue; }
			set { centerValue = value; }
		}

		public Vector3 size
		{
			get { return sizeValue; }
			set { sizeValue = value; }
		}

		public override Bounds bounds => WorldBounds(centerValue, sizeValue * 0.5f);
	}

	public class SphereCollider : Collider
	{
		[SerializeField]
		Vector3 center;
		[SerializeField]
		float radius = 0.5f;

		/// <summary>
		/// The sphere counts as the box around it wherever bounds are used, while Unity's contacts
		/// and queries test a true sphere.
		/// </summary>
		public override Bounds bounds => WorldBounds(center, new Vector3(radius, radius, radius));
	}
}
