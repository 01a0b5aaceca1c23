/*
 * Holds the loading screen's image, tooltip label and two counts.
 */
using UnityEngine;

public class UIPanelLoading : UIPanelBase {
	public UITexture image;
	public UILabel tooltip;

	public int imageCount = 1;
	public int textCount = 1;
}
