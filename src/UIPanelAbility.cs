/*
 * Lists every entry of AbilityTable.list as a button showing the player's count of that ability.
 * The list is rebuilt whenever "UpdateItem" or "UpdateAssetInfo" arrives while the panel is
 * enabled. UpdatePanel first hides every pooled button, then walks the table and asks GetButton
 * for one per index, then re-lays out the grid and scroll view. GetButton reuses pooled buttons
 * and instantiates new ones under the grid when the pool is short. The pool only grows, so buttons
 * beyond the current table size stay hidden.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIPanelAbility : UIPanelBase 
{
    [SerializeField]
    public UIGrid grid;
    [SerializeField]
    public UIScrollView scroll;

    int itemIndex = 0;

    List<UIButtonAbilityStats> buttonList = new List<UIButtonAbilityStats>();

    void OnEnable()
    {
        // Listeners are added on enable and removed on disable with equal delegates, so refreshes
        // only happen while the panel is visible.
        Messenger.AddListener("UpdateItem", new Callback(UpdatePanel));
        Messenger.AddListener("UpdateAssetInfo", new Callback(UpdatePanel));

        UpdatePanel();
    }

    void OnDisable()
    {
        Messenger.RemoveListener("UpdateItem", new Callback(UpdatePanel));
        Messenger.RemoveListener("UpdateAssetInfo", new Callback(UpdatePanel));
    }
    void UpdatePanel()
    {
        HideItems();

        for (int i = 0; i < AbilityTable.list.Count; i++)
        {
            // A null button, from a failed instantiation, is skipped for that index.
            UIButtonAbilityStats buttonAbility = GetButton(i);
            if (null != buttonAbility)
            {
                int itemId = AbilityTable.list[i].data.id;
                buttonAbility.Setup(itemId, GameInfo.GetAbilityCount(itemId));
            }
        }

        // Reposition and ResetPosition run after all buttons are set, so the layout sees the final
        // set of active children.
        grid.Reposition();
        scroll.ResetPosition();
    }
    /// <summary>
    /// An index below the pool size reactivates that button; otherwise a new one is created and
    /// appended. Example: pool of 3, table of 5 gives new buttons for indices 3 and 4. It returns
    /// null only if instantiation fails.
    /// </summary>
    UIButtonAbilityStats GetButton(int index)
    {
        if (index < buttonList.Count)
        {
            buttonList[index].gameObject.SetActive(true);
            return buttonList[index];
        }
        else
        {
            GameObject go = GameHelper.Instantiate("UI/Button AbilityStats") as GameObject;
            if (null != go)
            {
                UIButtonAbilityStats button = go.GetComponent<UIButtonAbilityStats>();
                buttonList.Add(button);
                go.SetActive(true);
                Utility.SetParent(grid.transform, go.transform, false);
                return button;
            }
        }

        return null;
    }
    void HideItems()
    {
        for (int i = 0; i < buttonList.Count; i++)
        {
            buttonList[i].gameObject.SetActive(false);
        }
        itemIndex = 0;
    }
}
