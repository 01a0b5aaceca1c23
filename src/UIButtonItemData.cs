/*
 * Item button that keeps its own copy of the shown item's type, id, grade and count, so a click
 * can open the item popup for it. Both Setup paths refresh that copy.
 */
using UnityEngine;

public class UIButtonItemData : UIButtonItemBase
{
	/// <summary>
	/// Filled field by field, so it holds no reference to the caller's object.
	/// </summary>
	private ItemData data = new ItemData();

	public void Setup(ItemData data)
	{
		this.data.type = data.type;
		this.data.itemId = data.itemId;
		this.data.grade = data.grade;
		this.data.count = data.count;

		// Always shown at level 1 with no enhance and not equipped.
		Setup(data.type, data.itemId, data.grade, 1, 0, data.count, false);
	}

    public override void Setup(int itemId, int currenctCount, int maxCount)
    {
        base.Setup(itemId, currenctCount, maxCount);

		data.type = ItemType.Combinable;
		data.itemId = itemId;
		data.grade = 0;
		data.count = currenctCount;
    }

	protected override void OnClick()
	{
		base.OnClick();

		if(data.itemId > 0)
		{
        	Utility.ShowItemPopup(this.data.type, this.data.itemId, this.data.grade, this.data.count);
		}
	}
}
