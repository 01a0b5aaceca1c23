/*
 * Shows a title, a message and a list of possible rewards given as ItemInfo or ItemData, as a list
 * or an array. OK runs onOK and then hides the panel; close only hides it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelRewardPossibilityPopup : UIPanelBase {
	public UILabel labelTitle;
	public UILabel labelMessage;
	
	public UIRewardItemList itemList;
	
	public Callback onOK;
	
	public void Setup(string title, string message, List<ItemInfo> list) {
		labelTitle.text = title;
		labelMessage.text = message;
		
		itemList.Setup(list);
	}
	
	public void Setup(string title, string message, params ItemInfo[] items) {
		labelTitle.text = title;
		labelMessage.text = message;
		
		itemList.Setup(items);
	}
	
	public void Setup(string title, string message, List<ItemData> list) {
		labelTitle.text = title;
		labelMessage.text = message;
		
		itemList.Setup(list);
	}
	
	public void Setup(string title, string message, params ItemData[] items) {
		labelTitle.text = title;
		labelMessage.text = message;
		
		itemList.Setup(items);
	}
	
	/// <summary>
	/// onOK runs while the panel is still shown and is never cleared, so it stays set for later
	/// openings.
	/// </summary>
	public void OnOK() {
		if (onOK != null) {
			onOK.Invoke();
		}
		
		OnClose();
	}
	
	public void OnClose() {
		UISystem.instance.HidePanel(cachedTransform, false);
	}
}
