/*
 * Plays the result animation for an upgrade-style event. Awake builds one Element for each root
 * object, looking for children named "Success" and "Fail" under it. Setup fills in the item name
 * and the stats button, then SetupEvent shows the Element whose root name equals eventName with
 * its success or fail child. Closing runs the callback once and hides the panel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIPanelResultPopup : UIPanelBase {
	public Transform buttonItemSpawn;
	public GameObject tweenRoot;
	public UILabel labelName;
	public GameObject[] rootObjects;
	
	private UIButtonItemInfo buttonInfo;
	
	private Callback callback;
	
	/// <summary>
	/// Pairs a root object with its optional success and fail children; either child is null when
	/// no such child was found.
	/// </summary>
	[Serializable]
	public class Element {
		public GameObject root;
		public GameObject success;
		public GameObject fail;
		
		public void StartEvent(UpgradeResultType resultType) {
			SetActive(true);
			
			if (success != null) {
				success.SetActive(resultType == UpgradeResultType.Success);
			}
			
			if (fail != null) {
				fail.SetActive(resultType == UpgradeResultType.Fail);
			}
		}
		
		public void SetActive(bool active) {
			root.SetActive(active);
		}
	}
	
	private List<Element> eventList = new List<Element>();
	
	public override void Awake() {
		base.Awake();
		
		buttonInfo = UIButtonItemBase.CreateButton<UIButtonItemInfo>(buttonItemSpawn, 1);
		
		for (int i = 0; i < rootObjects.Length; i++) {
			Transform success = Utility.Search(rootObjects[i].transform, "Success");
			Transform fail = Utility.Search(rootObjects[i].transform, "Fail");
			
			Element element = new Element();
			element.root = rootObjects[i];
			if (success != null) {
				element.success = success.gameObject;
			}
			if (fail != null) {
				element.fail = fail.gameObject;
			}
			
			eventList.Add(element);
		}
	}
	
	public void Setup(string eventName, UpgradeResultType resultType, ItemInfo resultItem, Callback callback = null) {
		labelName.text = Utility.GetItemName(resultItem);
		
		// stat
		if (buttonInfo != null) {
			if (resultItem != null) {
				// Ability items fill the stats from AbilityInfo; any other item type is read as
				// EquipmentInfo.
				if (resultItem.GetItemType() == ItemType.Ability) {
					AbilityInfo ability = resultItem as AbilityInfo;
					
					buttonInfo.SetupAbilityItemStats(ability.id, ability.grade, ability.level, ability.count, true, false);
				}
				else {
					EquipmentInfo equip = resultItem as EquipmentInfo;
					
					buttonInfo.Setup(Utility.GetItemIcon(equip), equip.grade, equip.level, equip.enhance);
				}
				buttonInfo.gameObject.SetActive(true);
			}
			else {
				buttonInfo.gameObject.SetActive(false);
			}
		}

		// result animate
		SetupEvent(eventName, resultType, callback);
	}
	
	public void SetupEvent(string eventName, UpgradeResultType resultType, Callback callback = null) {
		// active UI
		tweenRoot.SetActive(false);
		tweenRoot.SetActive(true);
		
		this.callback = callback;
		
		Element selected = null;
		
		for (int i = 0; i < eventList.Count; i++) {
			eventList[i].SetActive(false);
			
			// If several roots share eventName, the last match is used.
			if (eventList[i].root.name == eventName) {
				selected = eventList[i];
			}
		}
		
		if (selected != null) {
			selected.StartEvent(resultType);
		}
		else {
			// When no root matches, the popup closes at once, which still runs the callback.
			OnClose();
		}
	}
	
	public void OnClose() {
		if (callback != null) {
			callback.Invoke();
			// Cleared so that a second close does not run it again.
			callback = null;
		}
		
		UISystem.instance.HidePanel(cachedTransform, false);
	}
}
