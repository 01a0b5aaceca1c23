// Stand-in for NGUI's UIWidget (headless): keeps colour, size, depth and pivot.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;
	public Pivot rawPivot = Pivot.Center;

	public Vector2 pivotOffset
	{
		get { return new Vector2((int)rawPivot % 3 * 0.5f, 1f - (int)rawPivot / 3 * 0.5f); }
	}

	/// <summary>
	/// Empty here; real NGUI rounds the widget's position and size to pixels.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
	}

	public void ParentHasChanged()
	{
	}

	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null)
		{
			Vector2 offset = pivotOffset;
			box.center = new Vector3((0.5f - offset.x) * width, (0.5f - offset.y) * height, box.center.z);
			box.size = new Vector3(width, height, box.size.z);
		}
	}
}
