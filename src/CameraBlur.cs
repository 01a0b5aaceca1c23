/*
 * Points this camera at one RenderTexture shared by all instances, which is created on first use
 * at the UI's total size.
 */
using UnityEngine;

public class CameraBlur : MonoBehaviour
{
	public static RenderTexture renderTexture = null;

	void Awake()
	{
		if (renderTexture == null)
		{
			Vector2 totalSize = UISystem.instance.GetTotalSize();

			// With no size yet, the camera keeps its current target, and a later Awake tries
			// again.
			if (totalSize == Vector2.zero)
			{
				return;
			}

			renderTexture = new RenderTexture((int)totalSize.x, (int)totalSize.y, 24, RenderTextureFormat.ARGB32);
		}

		Camera cam = GetComponent<Camera>();

		if (cam != null)
		{
			cam.targetTexture = renderTexture;
		}
	}
}
