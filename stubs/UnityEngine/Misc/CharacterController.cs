// Stand-in for Unity's CharacterController (headless): moves its transform, stopped by solid colliders' bounds, and sends trigger enter/exit messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class CharacterController : Collider
	{
		// Colliders on this layer (NGUI widgets) are not in the world the controller moves in.
		const int UILayer = 5;
		const float Contact = 1E-04f;

		[SerializeField]
		Vector3 centerValue;
		[SerializeField]
		float radiusValue = 0.5f;
		[SerializeField]
		float heightValue = 2f;

		readonly HashSet<Collider> triggersInside = new HashSet<Collider>(ReferenceEqualityComparer.Instance);

		public Vector3 center
		{
			get { return centerValue; }
			set { centerValue = value; }
		}

		public float radius
		{
			get { return radiusValue; }
			set { radiusValue = value; }
		}

		public float height
		{
			get { return heightValue; }
			set { heightValue = value; }
		}

		public override Bounds bounds => WorldBounds(centerValue, new Vector3(radiusValue, MathF.Max(heightValue * 0.5f, radiusValue), radiusValue));

		public void Move(Vector3 motion)
		{
			if (!InWorld)
				return;
			Collider[] all = All();
			Bounds b = bounds;
			Vector3 moved = Vector3.zero;
			// Vertical first, so that standing on a floor does not block walking along it.
			foreach (int axis in new[] { 1, 0, 2 })
			{
				float delta = motion[axis];
				if (delta == 0f)
					continue;
				foreach (Collider c in all)
				{
					if (c.isTrigger || !c.InWorld || Own(c) || c.gameObject.layer == UILayer)
						continue;
					Bounds cb = c.bounds;
					if (!OverlapsBeside(b, cb, axis))
						continue;
					if (delta > 0f && b.max[axis] <= cb.min[axis] + Contact)
						delta = MathF.Min(delta, MathF.Max(0f, cb.min[axis] - b.max[axis]));
					else if (delta < 0f && b.min[axis] >= cb.max[axis] - Contact)
						delta = MathF.Max(delta, MathF.Min(0f, cb.max[axis] - b.min[axis]));
					// Sunk into something whose top is below the controller's middle (a floor): lifted onto it.
					else if (delta < 0f && axis == 1 && b.center.y >= cb.max.y)
						delta = MathF.Max(delta, cb.max.y - b.min.y);
				}
				Vector3 c0 = b.center;
				c0[axis] += delta;
				b.center = c0;
				moved[axis] = delta;
			}
			transform.position += moved;
			UpdateTriggers(all, bounds);
		}

		// Colliders on this object or its children do not touch the controller.
		bool Own(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t == transform)
					return true;
			return false;
		}

		// True when the boxes overlap (more than touching) on the two axes other than the one given.
		static bool OverlapsBeside(Bounds a, Bounds b, int axis)
		{
			for (int i = 0; i < 3; i++)
			{
				if (i == axis)
					continue;
				if (a.min[i] >= b.max[i] - Contact || a.max[i] <= b.min[i] + Contact)
					return false;
			}
			return true;
		}

		void UpdateTriggers(Collider[] all, Bounds b)
		{
			List<Collider> entered = new List<Collider>();
			HashSet<Collider> now = new HashSet<Collider>(ReferenceEqualityComparer.Instance);
			foreach (Collider c in all)
			{
				if (!c.isTrigger || !c.InWorld || Own(c) || !c.bounds.Intersects(b))
					continue;
				now.Add(c);
				if (!triggersInside.Contains(c))
					entered.Add(c);
			}
			List<Collider> left = new List<Collider>();
			foreach (Collider c in triggersInside)
			{
				// A trigger destroyed or switched off while inside is dropped without a message, as in Unity.
				if (!now.Contains(c) && c.InWorld)
					left.Add(c);
			}
			triggersInside.Clear();
			triggersInside.UnionWith(now);
			foreach (Collider c in left)
				Notify(c, "OnTriggerExit");
			foreach (Collider c in entered)
				Notify(c, "OnTriggerEnter");
		}

		void Notify(Collider trigger, string message)
		{
			trigger.gameObject.SendMessage(message, this, SendMessageOptions.DontRequireReceiver);
			if (InWorld)
				gameObject.SendMessage(message, trigger, SendMessageOptions.DontRequireReceiver);
		}
	}
}
