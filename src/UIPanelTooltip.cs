/*
 * Points the tooltip at the camera that renders this panel's layer, set once in Awake.
 */
using UnityEngine;

public class UIPanelTooltip : UIPanelBase {
	[SerializeField]
	protected UITooltip tooltip;
	
	public override void Awake() {
		base.Awake();
		
		tooltip.uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}
}
