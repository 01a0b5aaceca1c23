/*
 * Shows one ability in detail: name and description always, plus level, grade, upgrade buttons and
 * level-up/grade-up markers when the player has an AbilityInfo for it. Setup stores the id, looks
 * up that info and draws through UpdateItem. UpdateItem runs again on each "UpdateItem" message
 * received between OnActive and OnDeactive. OnLevelUp and OnGradeUp open the upgrade panel with
 * the stored info.
 */
using UnityEngine;

public class UIPanelAbilityStatus : UIPanelBase
{
    [SerializeField]
    GameObject buttons;
    [SerializeField]
    UIButtonAbilityStats buttonAbility;
    [SerializeField]
    UILabel labelName;
	[SerializeField]
	UILabel labelGrade;
	[SerializeField]
	UILabel labelLevel;
	[SerializeField]
    UILabel labelDesc;
    [SerializeField]
    GameObject levelUp;
	[SerializeField]
	GameObject gradeUp;

    /// <summary>
    /// Null means no info exists for the id; UpdateItem then hides level, grade and buttons.
    /// </summary>
    AbilityInfo abilityInfo = null;
    int id = 0;

    public override void OnActive()
    {
        base.OnActive();

        Messenger.AddListener("UpdateItem", new Callback(UpdateItem));
    }

    public override void OnDeactive()
    {
        base.OnDeactive();

        Messenger.RemoveListener("UpdateItem", new Callback(UpdateItem));
    }

    /// <summary>
    /// A null data closes the panel instead of drawing anything.
    /// </summary>
    public void Setup(AbilityData data)
    {
        if (null == data)
        {
            OnBack();
            return;
        }
        id = data.id;
        abilityInfo = GameInfo.GetAbilityInfo(data.id);
        UpdateItem();
    }
    void UpdateItem()
    {
        // Both markers are reset to hidden first, so they stay hidden when no upgrade status is
        // found.
        levelUp.gameObject.SetActive(false);
        gradeUp.gameObject.SetActive(false);

        labelName.gameObject.SetActive(true);
        labelDesc.gameObject.SetActive(true);

        labelName.text = Utility.GetAbilityItemName(id);
		// Passes 0, 0, where the upgrade panel passes 1, 0 for the level view and 0, 1 for the
		// grade view.
		labelDesc.text = Utility.GetAbilityItemDesc(id, 0, 0);

        if (null != abilityInfo)
        {
            buttons.SetActive(true);
            labelLevel.gameObject.SetActive(true);
            labelGrade.gameObject.SetActive(true);

			labelGrade.text = Localization.Format("grade_text", abilityInfo.grade);
			labelLevel.text = Localization.Format("level_text", abilityInfo.level);
			
            buttonAbility.Setup(abilityInfo.id, (int)abilityInfo.level, (int)abilityInfo.grade, GameInfo.GetAbilityCount(abilityInfo.id), true, false);
            
            // A null status leaves both markers hidden from the reset above.
            AbilityTable.AbilityUpgradeStatus status = AbilityTable.FindUpgradeStatus(abilityInfo.id);
            if (null != status)
            {
                levelUp.gameObject.SetActive(status.isUpgradeLevel);
                gradeUp.gameObject.SetActive(status.isUpgradeGrade);
            }
        }
        else
        {
            // An ability without info is drawn at level 0 and grade 0 with its current count.
            buttonAbility.Setup(id, 0, 0, GameInfo.GetAbilityCount(id), true, false);
            buttons.SetActive(false);
            labelLevel.gameObject.SetActive(false);
            labelGrade.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Passes the stored abilityInfo, and the upgrade panel's Setup reads its id, so this needs an
    /// owned ability.
    /// </summary>
    public void OnLevelUp()
    {
        UIPanelAbilityUpgrade panel = UISystem.instance.ShowPanel<UIPanelAbilityUpgrade>("Panel AbilityUpgrade");
        if (null != panel)
        {
			panel.Setup(UpgradeType.Level, abilityInfo);
        }
    }

    public void OnGradeUp()
    {
        UIPanelAbilityUpgrade panel = UISystem.instance.ShowPanel<UIPanelAbilityUpgrade>("Panel AbilityUpgrade");
        if (null != panel)
        {
			panel.Setup(UpgradeType.Grade, abilityInfo);
        }
    }

	public void OnBack()
	{
        UISystem.instance.HidePanel(cachedTransform);
	}
}
