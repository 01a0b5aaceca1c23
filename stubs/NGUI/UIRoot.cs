// Stand-in for NGUI's UIRoot (headless): a fixed-height UI scaled to the screen.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public float pixelSizeAdjustment { get { return (float)manualHeight / Screen.height; } }
}
