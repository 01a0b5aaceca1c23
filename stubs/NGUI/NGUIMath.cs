// Stand-in for NGUI's NGUIMath (headless).
using UnityEngine;

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, bool considerInactive)
	{
		bool found = false;
		Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in relativeTo.GetComponentsInChildren<UIWidget>(considerInactive))
		{
			Vector2 offset = w.pivotOffset;
			float x0 = -offset.x * w.width;
			float y0 = -offset.y * w.height;
			Vector3[] corners =
			{
				new Vector3(x0, y0, 0f), new Vector3(x0, y0 + w.height, 0f),
				new Vector3(x0 + w.width, y0 + w.height, 0f), new Vector3(x0 + w.width, y0, 0f),
			};
			foreach (Vector3 corner in corners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
				if (found)
				{
					bounds.Encapsulate(p);
				}
				else
				{
					bounds = new Bounds(p, Vector3.zero);
					found = true;
				}
			}
		}
		return bounds;
	}
}
