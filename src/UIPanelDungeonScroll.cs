/*
 * Fills a scrolling list of dungeon buttons for one field. Setup hides every pooled button and
 * writes the field name. Starting at the field's dungeonStartId, it shows one button per dungeon
 * and moves on with Utility.GetNextDungeonId only while the dungeon just shown has clear info, up
 * to the field's dungeonMaxCount. OnBack hides this panel and rewinds to "Panel Field Enter".
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelDungeonScroll : UIPanelBase
{
    [SerializeField]
    private UILabel labelFieldName = null;

    [SerializeField]
    private UIScrollView cachedScroll = null;

    [SerializeField]
    private UIGrid grid = null;

    private List<UIButtonDungeon> buttonList = new List<UIButtonDungeon>();

    public void Setup(int fieldId)
    {
        FieldData fieldData = GameData.instance.GetFieldData(fieldId);

        if (fieldData != null)
        {
            this.labelFieldName.text = Utility.GetFieldName(fieldId);
            for(int i = 0; i < buttonList.Count; i++)
            {
                buttonList[i].gameObject.SetActive(false);
            }

            FieldTable.Field info = FieldTable.FindFieldInfo(fieldData.id);
            int index = 0;
            int dungeonId = fieldData.dungeonStartId;

            // The button is shown before the clear check, so the first uncleared dungeon still
            // appears. For example, if the first two dungeons are cleared and the third is not,
            // three buttons show and the loop stops.
            for( ; index < info.dungeonMaxCount; ++index)
            {
                UIButtonDungeon button = GetButton(index);
            
                if(button != null)
                {
                    button.gameObject.SetActive(true);
                    button.Setup(dungeonId);
                }

                DungeonClearInfo dungeonClearInfo =  GameInfo.GetDungeonClearInfo(dungeonId);

                if( dungeonClearInfo == null)
                {
                    break;
                }

                dungeonId = Utility.GetNextDungeonId(dungeonId);
            }

            // The grid is repositioned after buttons change their active state, and the scroll is
            // reset to its start.
            grid.Reposition();
            cachedScroll.ResetPosition();
        }
    }

    /// <summary>
    /// Returns the pooled button at index, or instantiates a new one under the grid. New buttons
    /// are named from index + 1, so index 0 becomes "1. Dungeon".
    /// </summary>
    private UIButtonDungeon GetButton( int index )
    {
        if( index < buttonList.Count)
        {
            return buttonList[index];
        }

        GameObject go = GameHelper.Instantiate("UI/ButtonDungeon", cachedTransform.position, Quaternion.identity) as GameObject;
        
        if (go != null)
        {
            go.name = string.Format("{0}. {1}",  index + 1, "Dungeon");
            Utility.SetParent(this.grid.transform, go.transform, false);
            UIButtonDungeon item = go.GetComponent<UIButtonDungeon>();
            buttonList.Add(item);
            return item;
        }

        return null;
    }

    public void OnBack()
    {
        UISystem.instance.HidePanel(this.cachedTransform, false);
        UISystem.instance.ShowPanelRewind("Panel Field Enter", false);
    }
}
