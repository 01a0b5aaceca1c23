/*
 * Keeps one pooled UIEffect row per attached ClientEffect under a UIGrid, naming each new row from
 * a running counter and repositioning the grid after every change.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class UIEffectList : MonoBehaviour
{
	UIGrid grid;
	List<UIEffect>	effectList = new List<UIEffect>();
	int counter;
	Transform cachedTransform;

	void Awake()
	{
		grid = GetComponent<UIGrid>();
		cachedTransform = transform;
	}

	public void AttachEffect(ClientEffect effect)
	{
		var instance = PoolSystem.SpawnUI("Effect");
		if (instance != null)
		{
			Utility.SetParent(cachedTransform, instance, false);
			instance.name = counter.ToString();
			++counter;
			var ui = instance.GetComponent<UIEffect>();
			ui.Setup(effect);
			effectList.Add(ui);
			grid.Reposition();
		}
	}

	public void DetachEffect(ClientEffect effect)
	{
		// Only the first row whose target is this effect is despawned; an effect that is not in
		// the list changes nothing.
		for (var i = 0; i < effectList.Count; ++i)
		{
			if (effectList[i].target == effect)
			{
				PoolSystem.DespawnUI(effectList[i].transform);
				effectList.RemoveAt(i);
				grid.Reposition();
				break;
			}
		}
	}

	public void DetachEffectAll()
	{
		for (var i = 0; i < effectList.Count; ++i)
		{
			PoolSystem.DespawnUI(effectList[i].transform);
		}
		effectList.Clear();

		grid.Reposition();
	}
}
