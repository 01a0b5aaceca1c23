/*
 * Upgrade dialog for one ability, in Level or Grade mode. Awake builds an item button inside
 * gradeObj and four combinable-item slots in the grid. Setup stores the info and mode, looks up
 * the upgrade status, then calls UpdateItem for labels, visible sections and requirements, and
 * UpdateAsset for the gold price colour. The "UpdateItem" and "UpdateAssetInfo" messages re-run
 * those two while the panel is enabled, reusing the status looked up in Setup. OnUpgradeLevel and
 * OnUpgradeGrade either send the upgrade through ActionManager and show a result popup in its
 * callback, or show a message box naming the unmet condition.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelAbilityUpgrade : UIPanelBase
{
	[SerializeField]
	UIButtonAbilityStats abilityButtonMain;
	[SerializeField]
	UILabel labelName;
	[SerializeField]
	UILabel labelGrade;
	[SerializeField]
	UILabel labelLevel;
	[SerializeField]
	UILabel labelType;
	[SerializeField]
    UILabel labelDesc;
	[SerializeField]
	UILabel labelNextStat;
	[SerializeField]
	GameObject levelObj;
	[SerializeField]
	GameObject gradeObj;
	[SerializeField]
	GameObject buttonOK;
	[SerializeField]
    UIGrid combinableGird;
	[SerializeField]
    UILabel labelPrice;

    /// <summary>
    /// Not serialized; it is created in Awake under gradeObj.
    /// </summary>
    UIButtonItemInfo abilityItemButton;
	[SerializeField]
    UIButtonAbilityStats abilityButton;

	/// <summary>
	/// Holds the slots made in Awake; UpdateItem writes indices 0 to 3, so at least four are
	/// needed.
	/// </summary>
	List<UIButtonItemData> combinableList;
    /// <summary>
    /// Null until Setup; UpdateItem and both upgrade handlers read it, so Setup must run first.
    /// </summary>
    AbilityTable.AbilityUpgradeStatus status = null;
    AbilityInfo abilityInfo = null;
    /// <summary>
    /// Any value other than Level takes the grade branch in UpdateItem.
    /// </summary>
    UpgradeType upgradeType = UpgradeType.None;

	public override void Awake()
	{
		base.Awake();

		// The position is local to gradeObj, so the button moves with that section.
		abilityItemButton = UIButtonItemBase.CreateButton<UIButtonItemInfo>(gradeObj.transform);
		abilityItemButton.cachedTransform.localPosition = new Vector3(-262f, -190f);

		combinableList = UIButtonItemBase.CreateButtonList<UIButtonItemData>(combinableGird.transform, 4);
		combinableGird.Reposition();
	}

    void OnEnable()
    {
        Messenger.AddListener("UpdateItem", new Callback(UpdateItem));
        Messenger.AddListener("UpdateAssetInfo", new Callback(UpdateAsset));
    }

    void OnDisable()
    {
        Messenger.RemoveListener("UpdateItem", new Callback(UpdateItem));
        Messenger.RemoveListener("UpdateAssetInfo", new Callback(UpdateAsset));
    }

    public void Setup(UpgradeType type, AbilityInfo info)
    {
        abilityInfo = info;
        upgradeType = type;

        // info.id is read here, so info must not be null.
        status = AbilityTable.FindUpgradeStatus(info.id);

        // UpdateItem writes the price text before UpdateAsset colours it.
        UpdateItem();
        UpdateAsset();
    }

    void UpdateItem()
    {
        labelName.text = Utility.GetAbilityItemName(abilityInfo.id);
        labelType.text = abilityInfo.type.ToString();

		abilityButtonMain.Setup(abilityInfo.id, (int)abilityInfo.level, (int)abilityInfo.grade, GameInfo.GetAbilityCount(abilityInfo.id), true, false);
        labelGrade.text = Localization.Format("grade_text", abilityInfo.grade);
        labelLevel.text = Localization.Format("level_text", abilityInfo.level);

		if (UpgradeType.Level == upgradeType)
		{
	        // When a level upgrade is not possible, the level section is swapped for the OK
	        // button, and the next-stat label shows a message instead of a from/to line.
	        buttonOK.SetActive(!status.isUpgradeableLevel);
	        levelObj.SetActive(status.isUpgradeableLevel);
	        gradeObj.SetActive(false);

	        // The price is looked up for the current level.
	        labelPrice.text = AbilityTable.GetPrice(abilityInfo.id, (int)abilityInfo.level).ToString();
	
	        if (status.isUpgradeableLevel)
	        {
                labelDesc.gameObject.SetActive(true);
				labelDesc.text = Utility.GetAbilityItemDesc(abilityInfo.id, 1, 0);
	            // For example, level 3 gives the level_status text for 3, then " > ", then the
	            // text for 4.
	            labelNextStat.text = string.Format("{0} > {1}", Localization.Format("level_status", abilityInfo.level), Localization.Format("level_status", abilityInfo.level + 1));
	        }
	        else
	        {
                labelDesc.gameObject.SetActive(false);
	            labelNextStat.text = Localization.Format("character_popup_message_2", Localization.Get("character_level"));
	        }

			// Both stay 0 when the ability has no AbilityData.
			int itemId = 0;
            int itemCount = 0;

            AbilityData data = GameData.instance.GetAbilityData(abilityInfo.id);
            if (null != data)
            {
                itemId = data.combinableId;
                itemCount = data.combinableCount;
            }

            // Slot 0 shows the required item with the owned count and the required count; slots 1
            // to 3 are cleared.
            combinableList[0].Setup(itemId, GameInfo.GetCombinableCount(itemId), itemCount);
			combinableList[1].Setup(0, ItemType.None);
			combinableList[2].Setup(0, ItemType.None);
			combinableList[3].Setup(0, ItemType.None);
		}
		else
		{
            buttonOK.SetActive(!status.isUpgradeableGrade);
	        levelObj.SetActive(false);
	        gradeObj.SetActive(status.isUpgradeableGrade);
			
			if (status.isUpgradeableGrade)
	        {
                labelDesc.gameObject.SetActive(true);
				labelDesc.text = Utility.GetAbilityItemDesc(abilityInfo.id, 0, 1);
				labelNextStat.text = string.Format("{0} > {1}", Localization.Format("grade_status", abilityInfo.grade), Localization.Format("grade_status", abilityInfo.grade + 1));
	        }
	        else
	        {
                labelDesc.gameObject.SetActive(false);
	            labelNextStat.text = Localization.Format("character_popup_message_2", Localization.Get("character_grade"));
	        }

			// The preview button is set up with a count of 0.
			abilityButton.Setup(abilityInfo.id, (int)abilityInfo.level, (int)abilityInfo.grade, 0, true, false);

			// Shows the ability icon with the price at the current grade.
			abilityItemButton.Setup(Utility.GetAbilityItemIcon(abilityInfo.id), AbilityTable.GetAbilityPrice(abilityInfo.id, (int)abilityInfo.grade));
		}
    }

    void UpdateAsset()
    {
		if (UpgradeType.Level == upgradeType)
		{
			// Gold at or above the level price gets the abundance colour, otherwise the lack
			// colour. Example: 500 gold against a price of 800 uses the lack colour. Grade mode
			// leaves the colour alone.
			labelPrice.color = GameInfo.GetCurrencyCount(CurrencyType.Gold) >= AbilityTable.GetPrice(abilityInfo.id, (int)abilityInfo.level) ? UISystem.instance.GetColorSetting().GetAbundanceColorCurrency(CurrencyType.Gold) : UISystem.instance.GetColorSetting().GetLackColorCurrency(CurrencyType.Gold);
		}
    }

    /// <summary>
    /// Checks in order: a level upgrade is allowed, so send it; else the level cannot be raised, so
    /// show that message; else the combinable item is short, so say so; any other case is reported
    /// as missing gold, with an OK/Cancel box whose callback opens the gold store.
    /// </summary>
    public void OnUpgradeLevel()
    {
        if (status.isUpgradeLevel)
		{
			// Sends the mode stored by Setup, not a fixed Level value.
			ActionManager.instance.UpgradeAbility(upgradeType, abilityInfo, () =>
			{
				UIPanelResultPopup panel = UISystem.instance.ShowPanel<UIPanelResultPopup>("Panel Result Popup");
				if (null != panel)
                {
					panel.Setup("AbilityLevel", UpgradeResultType.Success, abilityInfo);
                }
			});
        }
		else
        {
			if (!status.isUpgradeableLevel)
            {
                Utility.ShowMessageBox(Localization.Format("character_popup_title_2", Localization.Get("character_level")),
                                        Localization.Format("character_popup_message_2", Localization.Get("character_level")), MessageBoxType.OK);
            }
			else
			{
                if (!status.isAbundanceCombinableItem)
                {
                    Utility.ShowMessageBox(Localization.Get("ability_popup_title_1"), Localization.Get("ability_popup_message_1"), MessageBoxType.OK);
                }
                else
				{
	                Utility.ShowMessageBox(Localization.Get("not_enough_gold_title"), Localization.Get("not_enough_gold_message"), MessageBoxType.OKCANCEL, () =>
	                                       {
						Utility.ShowCashStore(ProductType.Gold);
                                       });
                }
			}
        }	
    }

    /// <summary>
    /// Same flow as OnUpgradeLevel, with two failure messages: grade not raisable, or a single
    /// generic grade message.
    /// </summary>
    public void OnUpgradeGrade()
    {
        if (status.isUpgradeGrade)
		{
			ActionManager.instance.UpgradeAbility(upgradeType, abilityInfo, () =>
			{
				UIPanelResultPopup panel = UISystem.instance.ShowPanel<UIPanelResultPopup>("Panel Result Popup");
				if (null != panel)
                {
					panel.Setup("AbilityGrade", UpgradeResultType.Success, abilityInfo);
                }
			});
		}
		else
        {
			if (!status.isUpgradeableGrade)
            {
                Utility.ShowMessageBox(Localization.Format("character_popup_title_2", Localization.Get("character_grade")),
                                        Localization.Format("character_popup_message_2", Localization.Get("character_grade")), MessageBoxType.OK);
            }
			else
			{
                Utility.ShowMessageBox(Localization.Get("ability_popup_title_2"), Localization.Get("ability_popup_message_2"), MessageBoxType.OK);
			}
        }	
    }

	public void OnBack()
	{
        UISystem.instance.HidePanel(cachedTransform);
	}

    /// <summary>
    /// Returns false for null info, for a mode other than Level or Grade, or when the relevant
    /// value is at or above its GlobalValues cap. Example: a level equal to maxAbilityValueLevel in
    /// Level mode gives false.
    /// </summary>
    bool IsValid()
    {
        if (null == abilityInfo)
        {
            return false;
        }
        else
        {
            if (UpgradeType.Level != upgradeType && UpgradeType.Grade != upgradeType)
            {
                return false;
            }
            else
            {
                if (UpgradeType.Level == upgradeType)
                {
	                if (abilityInfo.level >= GlobalValues.maxAbilityValueLevel)
	                {
	                    return false;
	                }
                }
                else
                {
                    if (abilityInfo.grade >= GlobalValues.maxAbilityValueGrade)
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }
}
