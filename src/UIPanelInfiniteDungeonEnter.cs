/*
 * Entry panel for the infinity mode of a field. Setup runs the base setup, turns on the dungeon
 * info with true, and writes a field-numbered name and the stamina cost. Enter does not use the
 * base flow: it stores the chosen consumables and starts ContinueBattle with the dungeon id.
 * OnBack returns to "Panel Field Enter".
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIDungeonInfo))]
public class UIPanelInfiniteDungeonEnter : UIPanelDungeonEnter
{
    public UILabel labelDungeonName = null;
    public UILabel labelStamina = null;

    public override void Setup(DungeonData dungeonData)
    {
        base.Setup(dungeonData);
        dungeonInfo.Setup(true);

        this.labelDungeonName.text = Localization.Format("infinity_mode_enter", GameInfo.fieldId);
        this.labelStamina.text = data.enterCost.ToString();
    }

    public override void Enter(bool isAdvanced, List<int> selectedConsumableList)
    {
        // Clearing before AddRange replaces any earlier selection instead of adding to it.
        GameInfo.selectedConsumableList.Clear();
        GameInfo.selectedConsumableList.AddRange(selectedConsumableList);
        Util.MonoSingleton<ContinueBattle>.Instance.StartProcessor(data.id, null);
    }

    public override void OnBack()
    {
        UISystem.instance.HidePanel(this.cachedTransform, false);
        UISystem.instance.ShowPanelRewind("Panel Field Enter", false);
    }
}
