/*
 * Builds one consumable toggle button per configured type under a grid, and when a join button is
 * pressed reports whether the advanced dungeon was chosen, together with the ids of the checked
 * consumables.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIDungeonInfo : MonoBehaviour
{
	public ConsumableType[]		consumables;
	public UIGrid		grid;

	Callback<bool, List<int>>		onJoinDungeon;

	List<UIButtonConsumeItem>		consumableList = new List<UIButtonConsumeItem>();
	List<int>		selectedConsumable = new List<int>();

	/// <summary>
	/// Must run before the join handlers are used; each call appends a further set of buttons to
	/// consumableList.
	/// </summary>
	public void Initialize(Callback<bool, List<int>> jounDungeon)
	{
		onJoinDungeon = jounDungeon;
		var tm = grid.transform;
		for (var i = 0; i < consumables.Length; ++i)
		{
			CreateConsumableButton(consumables[i], tm);
		}

		grid.Reposition();
	}

	public void Setup(bool isInfinite)
	{
		for (var i = 0; i < consumableList.Count; ++i)
		{
			consumableList[i].Setup(isInfinite);
		}
	}

	public void OnJoinAdvancedDungeon()
	{
		OnJoinDungeon(true);
	}

	public void OnJoinNormalDungeon()
	{
		OnJoinDungeon(false);
	}

	/// <summary>
	/// Does nothing unless Initialize has supplied a callback.
	/// </summary>
	void OnJoinDungeon(bool isAdvanced)
	{
		if (onJoinDungeon != null)
		{
			// The same list instance is cleared and refilled on every join, so a callback that
			// keeps it will see it change on the next join.
			selectedConsumable.Clear();
			for (var i = 0; i < consumableList.Count; ++i)
			{
				if (consumableList[i].isChecked == true)
				{ 
					selectedConsumable.Add(consumableList[i].id);
				}
			}
			onJoinDungeon(isAdvanced, selectedConsumable);
		}
	}

	void CreateConsumableButton(ConsumableType type, Transform tm)
	{
		var button = GameHelper.Instantiate("UI/Button Consumable") as GameObject;
		if (button != null)
		{
			Utility.SetParent(tm, button.transform, false);

			var consumeUI = button.GetComponent<UIButtonConsumeItem>();
			consumeUI.Initialize(type);

			consumableList.Add(consumeUI);
		}
	}
}
