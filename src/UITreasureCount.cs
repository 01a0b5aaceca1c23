using UnityEngine;

/// <summary>
/// The number of chests opened in this run. SetActive shows or hides the counter's root, so the
/// object itself stays findable.
/// </summary>
public class UITreasureCount : MonoBehaviour
{
	[SerializeField]
	private GameObject root;
	[SerializeField]
	private UILabel labelCount;

	void OnEnable()
	{
		Messenger.AddListener("UpdateItem", UpdateCount);
		UpdateCount();
	}

	void OnDisable()
	{
		Messenger.RemoveListener("UpdateItem", UpdateCount);
	}

	public void SetActive(bool active)
	{
		root.SetActive(active);
		UpdateCount();
	}

	void UpdateCount()
	{
		labelCount.text = GameInfo.treasureList.Count.ToString();
	}
}
