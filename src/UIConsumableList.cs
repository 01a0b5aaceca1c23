/*
 * Shows consumable icons for the ids in a given list, up to four slots, in the fixed order of the
 * five known consumable ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIConsumableList : MonoBehaviour
{
	List<int> useConsumableList;
	List<UIConsumable> consumableList = new List<UIConsumable>();

	// Use this for initialization
	void Awake ()
	{
		// A slot whose prefab fails to load is skipped, so the list can end up with fewer than
		// four entries.
		for (var i = 0; i < 4; ++i)
		{
			var instance = GameHelper.Instantiate("UI/Main/Consumable") as GameObject;
			if (instance != null)
			{
				instance.name = i.ToString();
				Utility.SetParent(transform, instance.transform, true);
				consumableList.Add(instance.GetComponent<UIConsumable>());
			}
		}
	}

	void OnEnable()
	{
		if (useConsumableList != null)
		{
			Setup(useConsumableList);
		}
	}

	/// <summary>
	/// Matches fill slots from the front and any match beyond the last slot is dropped; every slot
	/// after the last filled one is hidden, so ids {50003, 50001} show 50001 then 50003 in slots 0
	/// and 1 and hide slots 2 and 3.
	/// </summary>
	public void Setup(List<int> useConsumableList)
	{
		var count = 0;
		var consumables = new int[5] {50001, 50002, 50003, 50004, 50005};
		for (var i = 0; i < consumables.Length; ++i)
		{
			if (useConsumableList.Contains(consumables[i]) == true)
			{
				if (count >= consumableList.Count) continue;
				consumableList[count].gameObject.SetActive(true);
				consumableList[count].Setup(consumables[i]);
				++count;
			}
		}

		for (var i = 0; i < consumableList.Count - count; ++i)
		{
			consumableList[i + count].gameObject.SetActive(false);
		}

		var grid = GetComponent<UIGrid>();
		if (grid != null)
		{
			grid.Reposition();
		}
	}
}
