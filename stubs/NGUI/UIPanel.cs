// Stand-in for NGUI's UIPanel (headless): a clip region (centre x, y, size z, w) or the whole screen.
using UnityEngine;

public class UIPanel : UIRect
{
	public Vector4 baseClipRegion;

	public Vector2 GetViewSize()
	{
		if (baseClipRegion.z > 0f && baseClipRegion.w > 0f)
		{
			return new Vector2(baseClipRegion.z, baseClipRegion.w);
		}
		return new Vector2(Screen.width, Screen.height);
	}
}
