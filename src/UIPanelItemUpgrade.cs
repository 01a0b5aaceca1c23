/*
 * Shows the upgrade screen for one weapon or armor piece: SetupWeapon or SetupArmor points
 * itemCurrent at a reusable upgrade model, and SettingUI fills the labels, gold cost, required
 * parts and stat preview from it. While the panel is active it listens for asset and item update
 * messages and redraws the gold and parts sections. OnUpgrade either sends the upgrade request
 * and, on reply, reloads the model and opens a result popup, or explains why the upgrade can't
 * proceed. Every refresh method returns early while no item is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPanelItemUpgrade : UIPanelBase {
	public UIGrid combinableGrid;
	public UILabel labelItemName;
	public UILabel labelPartsName;
	public UILabel labelEnhacnePercent;
	public UILabel notice;
	public UILabel gold;
	public UIStatusUpgrade staus;
	public GameObject requireCombinable;
	public GameObject[] objests;
	private List<UIButtonItemData> combinableList;

	/// <summary>
	/// Points at itemWeapon or itemArmor, or is null when no item is loaded; each handler checks it
	/// before use.
	/// </summary>
	private UpgradeItem itemCurrent;

	/// <summary>
	/// Both models are created once and reused; Setup refills whichever one the panel switches to.
	/// </summary>
	private UpgradeItemWeapon itemWeapon = new UpgradeItemWeapon();
	private UpgradeItemArmor itemArmor = new UpgradeItemArmor();

	public override void Awake () {
		base.Awake();
		// Builds the combinable part buttons once; UpdateItem later fills them by index.
		combinableList = UIButtonItemBase.CreateButtonList<UIButtonItemData>(combinableGrid.transform, 4, 1f);
		combinableGrid.Reposition ();
	}

	public override void OnActive () {
		base.OnActive ();
		Messenger.AddListener("UpdateAssetInfo", UpdateAsset);
		Messenger.AddListener("UpdateItem", UpdateItem);
	}

	public override void OnDeactive () {
		base.OnDeactive ();
		Messenger.RemoveListener("UpdateAssetInfo", UpdateAsset);
		Messenger.RemoveListener("UpdateItem", UpdateItem);
		// Clearing itemCurrent turns any later UpdateAsset or UpdateItem call into a no-op until
		// the next Setup.
		if (itemCurrent != null) {
			itemCurrent.UpdateStatusInfo();
			itemCurrent = null;
		}
		// Broadcast after the listeners are removed, so other listeners refresh their assets but
		// this panel does not react.
		Messenger.Broadcast("UpdateAssetInfo");
	}

	public void SetupWeapon (UpgradeType upgradeType, WeaponInfo info, EquipmentTable.EquipmentTableInfo equipmentInfo) {
		itemCurrent = itemWeapon;
		itemCurrent.Setup (upgradeType, info, equipmentInfo);
		SettingUI();
	}

	public void SetupArmor (UpgradeType upgradeType, ArmorInfo info, EquipmentTable.EquipmentTableInfo equipmentInfo) {
		itemCurrent = itemArmor;
		itemCurrent.Setup (upgradeType, info, equipmentInfo);
		SettingUI();
	}

	private void Resetup () {
		if (itemCurrent == null)
			return;
		// Reloads the model after a finished upgrade, before redrawing.
		itemCurrent.Resetup ();
		SettingUI ();
	}

	private void SettingUI () {
		if (itemCurrent == null)
			return;
		// 타이틀
		labelItemName.text = itemCurrent.GetTitle ();
		// 강화 부품명
		labelPartsName.text = itemCurrent.GetPartsName ();
		// 설명
		notice.text = itemCurrent.GetNotice ();
		// 조합 부품명
		requireCombinable.SetActive (!itemCurrent.isMaxium);

		// UpdateAsset runs first so the model's gold state is current before the parts and stats
		// are drawn.
		UpdateAsset ();
		UpdateItem ();

		staus.Setup (itemCurrent.GetIconName(), itemCurrent.GetLevel(), itemCurrent.GetEnhance(), itemCurrent.GetGrade(), itemCurrent.GetCurrentStats(), itemCurrent.GetNextStats(), itemCurrent.isWeapon);
	}

	private void UpdateItem () {
		if (itemCurrent == null)
			return;
		if (itemCurrent.isMaxium) {
			// In the max state only the max object shows, and no bonus chance is displayed.
			objests[0].SetActive(false);
			objests[1].SetActive(true);
			labelEnhacnePercent.gameObject.SetActive(false);
		} else {
			// Max와 Normal을 ON/OFF
			objests[0].SetActive(true);
			objests[1].SetActive(false);

			// 강화 부품은 추가 확률이 있음
			labelEnhacnePercent.gameObject.SetActive(false);
			if (itemCurrent.GetUpgradeType() == UpgradeType.Enhance) {
				labelEnhacnePercent.gameObject.SetActive(true);
				// Format F gives two decimals, so a bonus of 5 shows as +5.00%.
				labelEnhacnePercent.text = string.Format ("추가 강화 성공 확률 +{0:F}%", itemCurrent.GetEnhancePercent());
			}

			// Each button shows the part id, owned count and required count at the same index, so
			// the requirement's ids and counts need at least one entry per button.
			for (int i = 0; i < combinableList.Count; i++) {
				combinableList[i].Setup(itemCurrent.GetRequirement().ids[i], GameInfo.GetCombinableCount (itemCurrent.GetRequirement().ids[i]), itemCurrent.GetRequirement().counts[i]);
			}
		}	
	}

	private void UpdateAsset () {
		if (itemCurrent == null)
			return;
		// Refreshes the model's asset data so isAbundanceGold matches the current gold before the
		// label color is chosen.
		itemCurrent.UpdateAsset ();
		gold.text = itemCurrent.GetRequirement().gold.ToString();
		gold.color = (itemCurrent.isAbundanceGold ? UISystem.instance.GetColorSetting().GetAbundanceColorCurrency (CurrencyType.Gold) : UISystem.instance.GetColorSetting().GetLackColorCurrency(CurrencyType.Gold));
	}

	public void OnUpgrade () {
		if (itemCurrent == null) {
			return;
		}
		
		if (itemCurrent.isUpgradeable) {
			// Resetup runs before the popup, so the panel already shows the new state. The popup
			// key joins Equipment with the type name; for example, Enhance gives EquipmentEnhance.
			ActionManager.instance.UpgradeEquipment(itemCurrent.item as EquipmentInfo, itemCurrent.GetUpgradeType(), (UpgradeResultType resultType) => {
				Resetup();
				var panel = UISystem.instance.ShowPanel<UIPanelResultPopup>("Panel Result Popup");
				if (panel != null) {
					panel.Setup(string.Format ("Equipment{0}", itemCurrent.GetUpgradeType()), resultType, itemCurrent.item);
				}
			});
		} else {
			ErrorMessageBox (itemCurrent.GetUpgradeType(), itemCurrent.GetRequirement(), itemCurrent.isWeapon);
		}
	}

	/// <summary>
	/// Checks the causes in order. Too little gold offers the gold store on YES. Otherwise, missing
	/// parts show a message for each type. Otherwise, a Level or Grade message shows, and Grade
	/// picks its text by isNotArmor. An Enhance failure with enough gold and parts shows no
	/// message.
	/// </summary>
	private void ErrorMessageBox (UpgradeType upgradeType, UpgradeRequirement requirement, bool isNotArmor) {
		if (GameInfo.GetCurrencyCount (CurrencyType.Gold) < requirement.gold) {
			Utility.ShowMessageBox (Localization.Format ("not_enough_gold_title", labelItemName.text), Localization.Get ("not_enough_gold_message"), MessageBoxType.YESNO, () => {
				Utility.ShowCashStore(ProductType.Gold);
			});
		} else if (EquipmentTable.CombinableCheck (requirement) == false) {
			switch (upgradeType) {
			case UpgradeType.Level :
				Utility.ShowMessageBox (Localization.Get ("character_popup_title_3"), Localization.Get ("character_popup_message_3"));
				break;
			case UpgradeType.Grade :
				Utility.ShowMessageBox (Localization.Get ("character_popup_title_6"), Localization.Get ("character_popup_message_6"));
				break;
			case UpgradeType.Enhance :
				Utility.ShowMessageBox (Localization.Get ("character_popup_title_7"), Localization.Get ("character_popup_message_7"));
				break;
			}
		} else {
			switch (upgradeType) {
			case UpgradeType.Level :
				Utility.ShowMessageBox (Localization.Get ("character_popup_title_4"), Localization.Get ("character_popup_message_4"));
				break;
			case UpgradeType.Grade :
				if (isNotArmor) {
					Utility.ShowMessageBox (Localization.Get ("character_popup_title_5"), Localization.Get ("character_popup_message_5"));
				} else {
					Utility.ShowMessageBox (Localization.Get ("character_popup_title_5"), Localization.Get ("character_popup_message_5_1"));
				}
				break;
			}
		}
	}

	public void OnBack () {
		// The item is captured before HidePanel, so it is still at hand if hiding deactivates the
		// panel and clears itemCurrent; the status panel then reopens with it.
		var item = itemCurrent.item;
		UISystem.instance.HidePanel(cachedTransform);
		var panel = UISystem.instance.ShowPanelRewind("Panel ItemStatus");
		if (panel != null) {
			panel.GetComponent<UIPanelItemStatus>().Setup(item);
		}
	}
}
