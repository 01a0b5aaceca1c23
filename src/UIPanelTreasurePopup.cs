/*
 * Shows treasure rewards one at a time. Setup shows an item at once when the panel is idle,
 * otherwise it queues the item. FinishPopup shows the next queued item or hides the panel when the
 * queue is empty. Deactivating the panel clears the queue and the playing flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelTreasurePopup : UIPanelBase
{
	[SerializeField]
	private Transform		create_position_;
	
	[SerializeField]
	private GameObject		popup_;

	[SerializeField]
	private UILabel			label_item_name_;
	
	private UIButtonItemInfo	reward_item_;
	
	private bool isPlaying = false;
	
	private Queue<ItemInfo> reward_queue_ = new Queue<ItemInfo>();
	
	public override void Awake()
	{
		base.Awake();
		
		reward_item_ = UIButtonItemBase.CreateButton<UIButtonItemInfo>(create_position_, 1.0f);
	}
	
	public override void OnActive()
	{
		base.OnActive();
		
		popup_.SetActive(false);
	}
	
	public override void OnDeactive()
	{
		base.OnDeactive();
		
		isPlaying = false;
		
		reward_queue_.Clear();
		
		popup_.SetActive(false);
	}
	
	public void Setup(ItemInfo item)
	{
		if(isPlaying) {
			reward_queue_.Enqueue(item);
		}
		else {
			StartPopup(item);
		}
	}
	
	/// <summary>
	/// Must be called once for each shown item to move through the queue; until then, queued items
	/// wait.
	/// </summary>
	public void FinishPopup()
	{
		isPlaying = false;
		
		if(reward_queue_.Count > 0) {
			StartPopup(reward_queue_.Dequeue());
		}
		else {
			UISystem.instance.HidePanel(cachedTransform);
		}
	}
	
	/// <summary>
	/// Sets isPlaying first, so any Setup call from here on queues its item.
	/// </summary>
	private void StartPopup(ItemInfo item)
	{
		isPlaying = true;
		
		popup_.SetActive(true);
		
		reward_item_.Setup(item);
		
		label_item_name_.text = Utility.GetItemName(item);
	}
}
