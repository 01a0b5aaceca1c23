/*
 * Settings panel whose only behavior is hiding itself on close.
 */
using UnityEngine;

public class UIPanelSettings : UIPanelBase {
	public void OnClose() {
		UISystem.instance.HidePanel(transform);
	}
}
