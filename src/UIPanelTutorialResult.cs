/*
 * Tutorial result panel that lists reward items and runs the optional onDeactive callback after
 * the base deactivation. On OK it moves the scene to its checkpoint.
 */
using UnityEngine;

public class UIPanelTutorialResult : UIPanelBase
{
    public UIRewardItemList itemList;
    public Callback onDeactive;

    public override void OnDeactive()
    {
        base.OnDeactive();

        if (onDeactive != null)
        {
            onDeactive();
        }
    }

    public void Setup(System.Collections.Generic.List<ItemInfo> list)
    {
        itemList.Setup(list);
    }

    public void Setup(params ItemInfo[] items)
    {
        itemList.Setup(items);
    }

    public void OnOK()
    {
        SceneLoad.Instance.MoveCheckpoint();
    }
}
