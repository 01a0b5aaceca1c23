/*
 * Item button built from an ItemInfo. Equipment supplies grade, level, enhance and equipped state,
 * and other items use grade 1, level 1 and no enhance.
 */
using UnityEngine;


public class UIButtonItemInfo : UIButtonItemBase
{
    protected ItemInfo itemInfo = null;

    public void Setup(ItemInfo item)
    {
		int grade = 1;
		int level = 1;
		int enhance = 0;
		bool isEquipped = false;
		
		EquipmentInfo equipment = item as EquipmentInfo;
		
		if(equipment != null)
		{
			grade = equipment.grade;
			level = equipment.level;
			enhance = equipment.enhance;
			isEquipped = EquipmentTable.IsEquipped(equipment);
		}


        // The item is kept for the click popup only when Setup accepts it. On failure the
        // previously stored itemInfo stays.
        if (Setup(item.GetItemType(), item.GetItemId(), grade, level, enhance, item.GetItemCount(), isEquipped))
        {
            itemInfo = item;
        }
    }

	protected override void OnClick()
	{
		base.OnClick();

		if(itemInfo != null)
		{
			Utility.ShowItemPopup(itemInfo);
		}
	}
}
