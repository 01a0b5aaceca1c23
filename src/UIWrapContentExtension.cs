using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rows of a scroll view made on demand by onCreateItem and filled by
/// onUpdateItem(row, wrapIndex, realIndex). Rows beyond the item count are passed on too, so the
/// handler hides them.
/// </summary>
public class UIWrapContentExtension : MonoBehaviour
{
	public delegate GameObject OnCreateItem();
	public delegate void OnUpdateItem(GameObject go, int wrapIndex, int realIndex);

	[SerializeField]
	private float itemSize = 100f;

	public OnCreateItem onCreateItem;
	public OnUpdateItem onUpdateItem;

	private List<GameObject> items = new List<GameObject>();
	private int itemCount;

	public void UpdateItemCount(int count)
	{
		itemCount = count;
		UpdateItemCount();
	}

	/// <summary>
	/// Refreshes every row for the current count.
	/// </summary>
	public void UpdateItemCount()
	{
		while (items.Count < itemCount && onCreateItem != null)
		{
			GameObject item = onCreateItem();
			if (item == null)
				break;

			Utility.SetParent(transform, item.transform, true);
			item.transform.localPosition = new Vector3(0f, -itemSize * items.Count, 0f);
			items.Add(item);
		}

		for (int i = 0; i < items.Count; ++i)
		{
			if (onUpdateItem != null)
				onUpdateItem(items[i], i, i);
		}
	}
}
