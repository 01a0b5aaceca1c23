/*
 * Shows reward items as buttons in a grid. ResetButtons creates two pools of ten buttons each on
 * first use, one for ItemData and one for ItemInfo, and hides every button in both. Each Setup
 * overload then fills only its own pool and repositions the grid. The List overloads convert to
 * arrays and forward.
 */
using UnityEngine;
using System.Collections.Generic;
using Network.Packets;

public class UIRewardItemList : MonoBehaviour
{
    private List<UIButtonItemData> buttonDatas = null;
    private List<UIButtonItemInfo> buttonInfos = null;

	public UIGrid grid;
	
	/// <summary>
	/// Setup the specified list.
	/// </summary>
	/// <param name="list">List.</param>
	public void Setup(List<ItemInfo> list)
	{
        Setup(list.ToArray());
	}

    public void Setup(params ItemInfo[] infos)
    {
        ResetButtons();

        Utility.SetupItemButtons(buttonInfos, infos);

        grid.Reposition();
    }

    public void Setup(List<ItemData> list)
    {
        Setup(list.ToArray());
    }

    public void Setup(params ItemData[] datas)
    {
        ResetButtons();

        for (int i = 0; i < buttonDatas.Count; i++)
        {
            // Button i only ever shows datas[i]: entries of type None stay hidden, and entries
            // past the pool size are not shown.
            if (i >= datas.Length || datas[i].type == ItemType.None)
            {
                continue;
            }

            buttonDatas[i].gameObject.SetActive(true);

            // 아이템의 타입이 MAX인 경우는 특별한 경우 이다
            if (datas[i].type == ItemType.Max)
            {
                buttonDatas[i].SetupExpItem(datas[i].count);
            }
            else
            {
                buttonDatas[i].Setup(datas[i]);
            }
        }

        grid.Reposition();
    }

    public void ResetButtons()
    {
        Transform parent = grid.transform;

        // Pools are created once and kept, so later calls only hide their buttons.
        if (buttonDatas == null)
        {
            buttonDatas = UIButtonItemBase.CreateButtonList<UIButtonItemData>(parent, 10, 1f);
        }

        if (buttonInfos == null)
        {
            buttonInfos = UIButtonItemBase.CreateButtonList<UIButtonItemInfo>(parent, 10, 1f);
        }

        for (int i = 0; i < buttonDatas.Count; i++)
        {
            buttonDatas[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < buttonInfos.Count; i++)
        {
            buttonInfos[i].gameObject.SetActive(false);
        }
    }
}
