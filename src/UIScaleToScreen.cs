using UnityEngine;

/// <summary>
/// Attaching this script to a widget that has a box collider and updating it to match the size of the screen.
/// Example: a transparent black sprite covering the whole screen as a kind of a modal window.
/// </summary>

public class UIScaleToScreen : MonoBehaviour
{
	public enum ScaleType { Both, Width, Height };
	public ScaleType scaleType = ScaleType.Both;
	
	int lastWidth = 0;
	int lastHeight = 0;
	
	void Update ()
	{
		// Work is done only when the screen size changes.
		if (lastWidth != Screen.width || lastHeight != Screen.height)
		{
			// Without a UIRoot in the parents nothing is resized, but the size is still recorded,
			// so it is not retried until the screen size changes again.
			UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
			
			if (root != null)
			{
				switch (scaleType)
				{
				case ScaleType.Both:
				{
					// Converts screen pixels to UI units and adds two so the cover overlaps the
					// screen edges.
					float width = Screen.width * root.pixelSizeAdjustment + 2f;
					float height = Screen.height * root.pixelSizeAdjustment + 2f;

					BoxCollider box = GetComponent<BoxCollider>();
					if (box != null) box.size = new Vector3(width, height, 1f);
					
					UIWidget widget = GetComponent<UIWidget>();
					if (widget != null)
					{
						// Widget sizes are integers, so the fraction is dropped.
						widget.width = (int)width;
						widget.height = (int)height;
					}
					break;
				}
				case ScaleType.Width:
				{
					float width = Screen.width * root.pixelSizeAdjustment + 2f;
					
					BoxCollider box = GetComponent<BoxCollider>();
					// Only the width changes; the collider's height is kept.
					if (box != null) box.size = new Vector3(width, box.size.y, 1f);
					
					UIWidget widget = GetComponent<UIWidget>();
					if (widget != null) widget.width = (int)width;
					break;
				}
				case ScaleType.Height:
				{
					float height = Screen.height * root.pixelSizeAdjustment + 2f;

					BoxCollider box = GetComponent<BoxCollider>();
					if (box != null) box.size = new Vector3(box.size.x, height, 1f);
					
					UIWidget widget = GetComponent<UIWidget>();
					if (widget != null) widget.height = (int)height;
					break;
				}
				}
			}
			lastWidth = Screen.width;
			lastHeight = Screen.height;
		}
	}
}
