using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolling list of one item type. Reset asks OnGetItemCount how many rows there are, makes
/// enough rows from itemPrefab and fills each through OnUpdateItem(itemType, index, row).
/// </summary>
public class UIListView : MonoBehaviour
{
	[SerializeField]
	private GameObject itemPrefab;
	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private UIScrollView scrollView;

	[HideInInspector]
	public int itemType;
	public CallbackResult<int, int> OnGetItemCount;
	public Callback<int, int, GameObject> OnUpdateItem;

	private List<GameObject> items = new List<GameObject>();

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void Reset()
	{
		int count = OnGetItemCount != null ? OnGetItemCount(itemType) : 0;

		while (items.Count < count)
		{
			GameObject item = Object.Instantiate(itemPrefab) as GameObject;
			Utility.SetParent(grid.transform, item.transform, true);
			items.Add(item);
		}

		for (int i = 0; i < items.Count; ++i)
		{
			bool used = i < count;
			items[i].SetActive(used);

			if (used && OnUpdateItem != null)
				OnUpdateItem(itemType, i, items[i]);
		}

		grid.Reposition();
		scrollView.ResetPosition();
	}
}
