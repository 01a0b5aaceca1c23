/*
 * Inventory grid with three views: combinables, consumables and equipment. Each Show method first
 * calls HideItems, which deactivates all pooled buttons and sets itemIndex back to 0. CreateItem
 * then hands out buttons in order, reusing them from the pool and creating more as needed. The
 * grid and scroll are reset at the end. The sorts act in place on the shared GameInfo lists, so
 * their order changes for every other reader.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelInventory : UIPanelBase
{
    [SerializeField]
    public UIGrid grid = null;

    [SerializeField]
    public UIScrollView scroll = null;

    private int itemIndex = 0;

    private List<ItemInfo> equipList = new List<ItemInfo>();
    private List<ItemInfo> itemList = new List<ItemInfo>();
    private List<UIButtonItemInfo> buttonList = new List<UIButtonItemInfo>();

    public void ShowCombinableList()
    {
        HideItems();

        // Sorts by id in ascending order. Entries with a count of 0 or less are skipped below.
        GameInfo.combinableList.Sort(
        (CombinableInfo c1, CombinableInfo c2) =>
        {
            return c1.id.CompareTo(c2.id);
        });

        int length = 0;
        for (int i = 0; i < GameInfo.combinableList.Count; i++)
        {
            CombinableInfo info = GameInfo.combinableList[i];
            
            if (info.count > 0)
            {
                UIButtonItemInfo button = CreateItem();

                if (button != null)
                {
                    button.Setup(info);
                    ++length;
                }
            }
        }

        this.grid.Reposition();
        this.scroll.ResetPosition();
    }

    public void ShowConsumableList()
    {
        HideItems();

        GameInfo.consumableList.Sort(
        (ConsumableInfo c1, ConsumableInfo c2) =>
        {
            return c1.id.CompareTo(c2.id);
        });

        int length = 0;
        for (int i = 0; i < GameInfo.consumableList.Count; i++)
        {
            ConsumableInfo info = GameInfo.consumableList[i];

            if(info.count > 0)
            {
                UIButtonItemInfo button = CreateItem();

                if (button != null)
                {
                    button.Setup(info);
                    ++length;
                }
            }
        }

        this.grid.Reposition();
        this.scroll.ResetPosition();
    }

    public void ShowEquipmentList()
    {
        HideItems();

        GameInfo.weaponList.Sort(
        (WeaponInfo w1, WeaponInfo w2) =>
        {
            // Weapons are ordered by type ascending, and within a type by grade descending because
            // the comparison is negated. For example, grades 3 and 5 compare as -1, which becomes
            // 1, so grade 5 comes first.
            int type = w1.type.CompareTo(w2.type);

            if (type == 0)
            {
                return -((int)w1.grade).CompareTo((int)w2.grade);
            }

            return type;
        });

        GameInfo.armorList.Sort(
        (ArmorInfo a1, ArmorInfo a2) =>
        {
            int type = a1.type.CompareTo(a2.type);

            if (type == 0)
            {
                return -((int)a1.grade).CompareTo((int)a2.grade);
            }

            return type;
        });

        GameInfo.avatarList.Sort(
        (AvatarInfo a1, AvatarInfo a2) =>
        {
            return a1.id.CompareTo(a2.id);
        });

        // Both lists are cleared because they are fields kept between calls. Without this, items
        // from an earlier showing would be added twice.
        equipList.Clear();
        itemList.Clear();

        for (int i = 0; i < GameInfo.weaponList.Count; i++)
        {
            WeaponInfo w = GameInfo.weaponList[i];
            
            if (EquipmentTable.IsEquipped(w))
            {
                equipList.Add(w);
            }
            else
            {
                itemList.Add(w);
            }
        }

        for(int i = 0; i < GameInfo.armorList.Count; i++)
        {
            ArmorInfo a = GameInfo.armorList[i];
            
            if(EquipmentTable.IsEquipped(a))
            {
                equipList.Add(a);
            }
            else
            {
                itemList.Add(a);
            }
        }

        for (int i = 0; i < GameInfo.avatarList.Count; i++)
        {
            AvatarInfo av = GameInfo.avatarList[i];
            
            if(EquipmentTable.IsEquipped(av))
            {
                equipList.Add(av);
            }
            else
            {
                itemList.Add(av);
            }
        }

        // Equipped items come first and everything else after. Within each group the order is
        // weapons, then armors, then avatars, each in its sorted order.
        equipList.AddRange(itemList);

        for(int i = 0; i < equipList.Count; i++)
        {
            UIButtonItemInfo button = CreateItem();

            if (button != null)
            {
                button.Setup(equipList[i]);
            }
        }

        this.grid.Reposition();
        this.scroll.ResetPosition();
    }
    
    // 아이템 하나 만듬
    private UIButtonItemInfo CreateItem()
    {
        // 리스트에 버튼이 있다면 활성화 시켜서 리턴
        if (itemIndex < buttonList.Count)
        {
            // Hands out the next pooled button and advances itemIndex, so buttons are used in
            // sequence after HideItems.
            UIButtonItemInfo button = buttonList[itemIndex++];
            button.gameObject.SetActive(true);
            return button;
        }

        // 버튼이 없으면 만든다.
        UIButtonItemInfo item = UIButtonItemBase.CreateButton<UIButtonItemInfo>(this.grid.transform, 1.0f);

        // A new button's UIDragScrollView is pointed at this panel's scroll view, so dragging on
        // the button scrolls the list.
        if (item != null)
        {
            item.gameObject.GetComponent<UIDragScrollView>().scrollView = this.scroll;

            // 리스트에 추가한다.
            buttonList.Add(item);
            // itemIndex advances for new buttons too, so it stays equal to the number of buttons
            // handed out.
            itemIndex++;
            return item;
        }

        return null;
    }
    
    private void HideItems()
    {
        for (int i = 0; i < buttonList.Count; i++)
        {
            buttonList[i].gameObject.SetActive(false);
        }

        // Resetting the index makes the next Show call reuse buttons from the start of the pool.
        itemIndex = 0;
    }
}
