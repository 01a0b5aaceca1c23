/*
 * Lists every field from FieldTable as a button in a grid each time the panel is enabled. Pooled
 * buttons are hidden first, and one is reactivated or created per field. The difficulty label is
 * filled with "Normal" before the grid and scroll view are reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelFieldEnter : UIPanelBase
{
    [SerializeField]
    private UILabel labelDifficultyLevel = null;

    [SerializeField]
    private UIScrollView scrollView = null;

    [SerializeField]
    UIGrid grid = null;

    [SerializeField]
    protected List<UIButtonField> buttonList = new List<UIButtonField>();

    private void OnEnable()
    {
        // 필드 데이터를 가져온다.
        List<FieldTable.Field> fieldList = FieldTable.GetFieldList();
        
        // With a null field list, the method returns before hiding anything, so the buttons from
        // the last showing stay as they were.
        if( fieldList == null)
        {
            return;
        }

        AllHideButton();

        // j advances together with i, so field i is always bound to button i.
        for (int i = 0, j = 0; i < fieldList.Count; i++)
        {
            UIButtonField item = GetButton(j++);

            if (item != null)
            {
                item.Setup(fieldList[i]);
            }
        }

        labelDifficultyLevel.text = Localization.Format("difficulty_level", "Normal");
        grid.Reposition();
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Pooled buttons are reactivated here. New ones come from the prefab, are appended to the pool
    /// and are parented under the grid.
    /// </summary>
    private UIButtonField GetButton(int index)
    {
        if (index < buttonList.Count)
        {
            buttonList[index].gameObject.SetActive(true);
            return buttonList[index];
        }

        GameObject go = GameHelper.Instantiate("UI/Button Field") as GameObject;
        
        if (go != null)
        {
            UIButtonField item = go.GetComponent<UIButtonField>();
            buttonList.Add(item);
            Utility.SetParent(this.grid.transform, go.transform, false);
            return item;
        }

        return null;
    }

    private void AllHideButton()
    {
        for(int i = 0; i < buttonList.Count; ++i)
        {
            buttonList[i].gameObject.SetActive(false);
        }
    }
}
