/*
 * Fills a purchase confirmation popup in one of three layouts: a plain message, an icon with a
 * name, or a full item entry with its owned count. It shows the price with a currency icon,
 * colored by whether the player holds enough, and on OK it closes before running the stored
 * callback. Each public Setup method goes through CommonSetting, which first hides every optional
 * widget and clears onOK, then turns on only the objects passed for that layout. Callers therefore
 * have to assign onOK after calling a Setup method, or it is wiped.
 */
using UnityEngine;

public class UIPanelPurchasePopup : UIPanelBase {
	/// <summary>
	/// Invoked by OnOK after the panel is hidden; Reset sets it to null on every Setup call.
	/// </summary>
	public Callback onOK;

	[SerializeField]
	private GameObject info;
	
	[SerializeField]
	private UILabel labelTitle;
	
	[SerializeField]
	private UILabel labelMessage;
	
	[SerializeField]
	private UITexture currencyIcon;
	
	[SerializeField]
	private UILabel labelCurrency;
	
	[SerializeField]
	private Transform buttonParent;
	
	private UIButtonItemData _buttonItemData;
	
	/// <summary>
	/// Created on first access under buttonParent at scale 1.6. Reset reads this property, so the
	/// first Setup call of any kind creates this button and the icon button.
	/// </summary>
	private UIButtonItemData buttonItemData {
		get {
			if (_buttonItemData == null) {
				_buttonItemData = UIButtonItemBase.CreateButton<UIButtonItemData>(buttonParent, 1.6f);
				_buttonItemData.cachedTransform.localPosition = new Vector3(-169, -36);
			}
			
			return _buttonItemData;
		}
	}

	private UIButtonItemInfo _buttonItemIcon;

	/// <summary>
	/// Sits at the same local position as the data button. Only one of the two is shown at a time,
	/// because Reset hides both and each layout enables at most one.
	/// </summary>
	private UIButtonItemInfo buttonItemIcon {
		get {
			if (_buttonItemIcon == null) {
				_buttonItemIcon = UIButtonItemBase.CreateButton<UIButtonItemInfo>(buttonParent, 1.6f);
				_buttonItemIcon.cachedTransform.localPosition = new Vector3(-169, -36);
			}
			return _buttonItemIcon;
		}
	}
	
	[SerializeField]
	private UILabel labelName;
	
	[SerializeField]
	private UILabel labelCount;
	
	[SerializeField]
	private UILabel labelTotalCount;
	
	public void SetupMessage(BuyType type, int value, string title, string message) {
		CommonSetting(true, title, message, type, value);
	}
	
	public void SetupDefault(BuyType type, int value, string iconName, string itemName, int count, string title, string message) {
		// With a count of zero or less, labelCount is not passed to CommonSetting and stays
		// hidden.
		if (count > 0) {
			CommonSetting(false, title, message, type, value, buttonItemIcon.gameObject, labelName.gameObject, info, labelCount.gameObject);
			
			labelCount.text = Utility.GetPurchaseCountText(count);
		}
		else {
			CommonSetting(false, title, message, type, value, buttonItemIcon.gameObject, labelName.gameObject, info);
		}
		
		buttonItemIcon.Setup(iconName);
		labelName.text = itemName;
	}
	
	public void SetupItem(BuyType type, int value, ItemType itemType, int itemId, int count, int grade) {
		CommonSetting(false, Localization.Get("popup_title_15"), Localization.Get("popup_message_15"), type, value, buttonItemData.gameObject, labelName.gameObject, labelCount.gameObject, labelTotalCount.gameObject, info);
		
		buttonItemData.Setup(itemType, itemId, grade, 1, 0, count, false);
		labelCount.text = Localization.Format("count", count);
		
		// An ItemType not listed here leaves labelName and labelTotalCount with their old text,
		// even though both were made visible above.
		switch (itemType) {
			case ItemType.Weapon: {
				labelName.text = Utility.GetWeaponDesc(itemId);
				labelTotalCount.text = Utility.GetOwnedItemCountText(GameInfo.GetWeaponCount(itemId));
				break;
			}
			case ItemType.Armor: {
				labelName.text = Utility.GetArmorDesc(itemId);
				labelTotalCount.text = Utility.GetOwnedItemCountText(GameInfo.GetArmorCount(itemId));
				break;
			}
			case ItemType.Avatar: {
				labelName.text = Utility.GetAvatarDesc(itemId);
				labelTotalCount.text = Utility.GetOwnedItemCountText(GameInfo.GetAvatarCount(itemId));
				break;
			}
			case ItemType.Combinable: {
				labelName.text = Utility.GetCombinableName(itemId);
				labelTotalCount.text = Utility.GetOwnedItemCountText(GameInfo.GetCombinableCount(itemId));
				break;
			}
			case ItemType.Consumable: {
				labelName.text = Utility.GetConsumableName(itemId);
				labelTotalCount.text = Utility.GetOwnedItemCountText(GameInfo.GetConsumableCount(itemId));
				break;
			}
			case ItemType.Currency: {
				labelName.text = Utility.GetCurrencyName(itemId);
				labelTotalCount.text = Utility.GetOwnedItemCountText(GameInfo.GetCurrencyCount(itemId));
				break;
			}
		}
	}
	
	/// <summary>
	/// After Reset, only the objects in activeObjects are switched on. Passing none leaves just the
	/// title, the price and, when isMessage is true, the message.
	/// </summary>
	private void CommonSetting(bool isMessage, string title, string message, BuyType buyType, int value, params GameObject[] activeObjects) {
		Reset();
		
		for (int i = 0; i < activeObjects.Length; i++) {
			activeObjects[i].SetActive(true);
		}
		
		labelTitle.text = title;
		labelMessage.gameObject.SetActive(isMessage);
		labelMessage.text = message;
		
		{
			CurrencyType currencyType = Utility.GetCurrencyType(buyType);
			// A FREE price hides the icon and draws the price in white, with no balance check.
			if (currencyType == CurrencyType.FREE) {
				currencyIcon.gameObject.SetActive(false);
				labelCurrency.color = Color.white;
			} else {
				currencyIcon.gameObject.SetActive(true);
				// In the balance check below, a balance equal to value counts as enough. With a
				// price of 150, a balance of 150 gets the abundance color and a balance of 149
				// gets the lack color.
				currencyIcon.mainTexture = Utility.GetIconTexture(Utility.GetCurrencyIcon(currencyType));
				
				// check count
				labelCurrency.color = GameInfo.GetCurrencyCount(currencyType) >= value ?
								UISystem.instance.GetColorSetting().GetAbundanceColorCurrency(currencyType) :
								UISystem.instance.GetColorSetting().GetLackColorCurrency(currencyType);
			}
		}
		labelCurrency.text = Utility.GetPurchasePriceName(buyType, value.ToString());
	}
	
	private void Reset() {
		info.SetActive(false);
		buttonItemData.gameObject.SetActive(false);
		buttonItemIcon.gameObject.SetActive(false);
		labelCount.gameObject.SetActive(false);
		labelTotalCount.gameObject.SetActive(false);
		labelMessage.gameObject.SetActive(false);
		
		onOK = null;
	}
	
	/// <summary>
	/// The panel is hidden first, so the callback runs after this popup has closed.
	/// </summary>
	public void OnOK() {
		OnClose();
		
		if (onOK != null) {
			onOK();
		}
	}
	
	public void OnClose() {
		UISystem.instance.HidePanel(transform);
	}
}
