/*
 * Shows last season's result for each rank type and a reward button that is visible while a rank
 * reward exists. It listens for "UpdateItem" only while active, so the button follows item
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;
using Network.Packets;

public class UIPanelSeasonResult : UIPanelBase
{
	[SerializeField] private UIRankingInfo[] ranking_infos_ = new UIRankingInfo[3];
	
	[SerializeField] private GameObject button_reward_;
	
	private List<RankData> rank_data_list;
	
	public override void OnActive()
	{
		base.OnActive();
		
		// Added on every activation and removed in OnDeactive; keeping these paired leaves one
		// listener at a time.
		Messenger.AddListener("UpdateItem", SetActiveRewardButton);
		SetActiveRewardButton();
	}
	
	public override void OnDeactive()
	{
		base.OnDeactive();
		
		Messenger.RemoveListener("UpdateItem", SetActiveRewardButton);
	}
	
	private void SetActiveRewardButton()
	{
		if(button_reward_ != null) {
			button_reward_.SetActive(GameInfo.IsExistRankReward());
		}
	}
	
	public void Setup(List<RankData> data_list)
	{
		if(data_list == null) {
			OnBack();
			return;
		}

		rank_data_list = data_list;
		
		for(int i=0; i<data_list.Count; ++i) {
			// Entries beyond the ranking_infos_ array are ignored, and a shorter list leaves the
			// remaining infos with their earlier content.
			if(ranking_infos_.Length > i) {
				ranking_infos_[i].Setup(data_list[i].type, data_list[i].rank, data_list[i].count, data_list[i].score);
			}
		}
	}
	
	public void OnBack()
	{
		UISystem.instance.HidePanel(cachedTransform);
	}

	public void OnReward()
	{
		// After the claim, the button is checked again so it hides once no reward is left.
		ActionManager.instance.OnRankingReward(rank_data_list, (reward_list)=>
		{
			if(reward_list != null)
				Utility.ShowRewardPopup(reward_list, null);
			
			SetActiveRewardButton();
		});
	}
}
