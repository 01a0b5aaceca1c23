/*
 * Shows a ranking screen with three summary entries and a scroll list that switches between player
 * rankings and reward tables for each rank type. Rows come from RankingManager for rankings and
 * from GameData for rewards; the two wrap contents pull them through the create and update
 * callbacks wired in Awake. Tab buttons pass a (type, isRanking) pair, and SetupList stores it and
 * shows the matching wrap content. On activation the panel refreshes the summaries, reloads the
 * ranking list if it is more than a minute old, and opens last season's result when a rank reward
 * exists. Update counts down the season's remaining time every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Network.Packets;

public class UIPanelRankingStatus : UIPanelBase
{
	/// <summary>
	/// OnActive casts each index to RankType, so the array order must follow the enum values
	/// starting at 0.
	/// </summary>
	[SerializeField]
	private UIRankingInfo[] ranking_infos_ = new UIRankingInfo[3];
	
	[SerializeField]
	private UIScrollView scroll_view_;
	
	[SerializeField]
	private UIWrapContentExtension wrap_content_ranking_;
	
	[SerializeField]
	private UIWrapContentExtension wrap_content_reward_;
	
	[SerializeField]
	private GameObject button_prev_season_info_;
	
	[SerializeField]
	private UILabel label_season_remain_time_;
	
	/// <summary>
	/// Null until the first SetupList call that finds data; OnActive re-counts and rescrolls only
	/// when it is set.
	/// </summary>
	private UIWrapContentExtension current_wrap_content_;
	
	/// <summary>
	/// Starts as the RankType with value 0 and isRanking as false. IsValid compares clicks against
	/// these, so on first open a click on the reward tab of that type is ignored.
	/// </summary>
	private RankType current_rank_type_;
	
	private bool isRanking;

	// ranking item
	private RankItemGroup rank_group_;
	
	// rewarad item
	private List<RankRewardData> rank_reward_list_;
	
	private List<RankData> prevRankDataList;
	
	public override void Awake()
	{
		base.Awake();
		wrap_content_ranking_.onCreateItem = OnCreateItemRanking;
		wrap_content_ranking_.onUpdateItem = OnUpdateItemRanking;
		
		wrap_content_reward_.onCreateItem = OnCreateItemReward;
		wrap_content_reward_.onUpdateItem = OnUpdateItemReward;
	}
	
	public override void OnActive()
	{
		base.OnActive();
		
		for(int i=0; i<ranking_infos_.Length; ++i) {
			ranking_infos_[i].Setup((RankType)i, GameInfo.userID);
		}
		
		if(current_wrap_content_ != null) {
			current_wrap_content_.UpdateItemCount();
			scroll_view_.ResetPosition();
		}
		
		SetActiveButtonPrevSeasonInfo();
		
		ResetRankingList();
		
		// Last Season Result
		if(GameInfo.IsExistRankReward()) {
			OnLastSeasonResult();
		}
	}
	
	void Update()
	{
		// Goes negative once finishTime has passed; the label is then hidden and formatted with 0.
		double remain_time = (RankingManager.Instance.finishTime - UnbiasedTime.Instance.Now()).TotalSeconds;
		bool is_active = remain_time > 0;
		
		if(is_active != label_season_remain_time_.gameObject.activeSelf) {
			label_season_remain_time_.gameObject.SetActive(is_active);
		}
		
		label_season_remain_time_.text = Utility.GetRankRemainSeasonTime(is_active ? remain_time : 0);
	}
	
	private void ResetRankingList()
	{
		// If the last update was 45 seconds ago, nothing happens. At 61 seconds the list is
		// reloaded and the current tab is rebuilt when the reload completes.
		if(UnbiasedTime.Instance.Now() - GameInfo.lastRankingListUpdateTime > TimeSpan.FromMinutes(1)) {
			ActionManager.instance.OnResetRankingList(()=>
			{
				// Calls SetupList directly, skipping IsValid, so the tab already shown is rebuilt
				// with the fresh data.
				SetupList(new KeyValuePair<RankType, bool>(current_rank_type_, isRanking));
			});
		}
	}
	
	// ranking button
	public void RankingAreaRecord()
	{
		OnClickTab(new KeyValuePair<RankType, bool>(RankType.AreaRecord, true));
	}
	
	public void RankingLevel()
	{
		OnClickTab(new KeyValuePair<RankType, bool>(RankType.Level, true));
	}
	
	public void RankingReborn()
	{
		OnClickTab(new KeyValuePair<RankType, bool>(RankType.Reborn, true));
	}
	
	// reward button
	public void RewardAreaRecord()
	{
		OnClickTab(new KeyValuePair<RankType, bool>(RankType.AreaRecord, false));
	}
	
	public void RewardLevel()
	{
		OnClickTab(new KeyValuePair<RankType, bool>(RankType.Level, false));
	}
	
	public void RewardReborn()
	{
		OnClickTab(new KeyValuePair<RankType, bool>(RankType.Reborn, false));
	}
	
	/// <summary>
	/// Ignores a click on the tab that is already shown.
	/// </summary>
	private void OnClickTab(KeyValuePair<RankType, bool> kvPair)
	{
		if(IsValid(kvPair)) {
			SetupList(kvPair);
		}
	}
	
	public void OnLastSeasonResult()
	{
		// First call downloads last-season data and, when the reply carries it, calls itself again
		// from the callback to show the panel; later calls reuse the cached list.
		if(prevRankDataList == null) {
			RankRecordKeyData rankKeyData = new RankRecordKeyData();
			rankKeyData.userID = GameInfo.userID;
			rankKeyData.name = GameInfo.userName;
			
			// Sized for every rank type, but types with no record are skipped, so the list can be
			// shorter.
			List<string> rankRecordSeasonList = new List<string>((int)RankType.Max);
			for(int i=0; i<(int)RankType.Max; ++i) {
				RankRecordData record = GameInfo.GetRankRecordData((RankType)i);
				if(record != null) {
					rankRecordSeasonList.Add(record.prevRecordSeasonName);
				}
			}
			
			Util.MonoSingleton<RequestQueue>.Instance.DownloadPrevRankData(rankKeyData, rankRecordSeasonList, (DownloadPrevRankDataAck ack)=>
			{
				prevRankDataList = ack.rankData;
				
				if(prevRankDataList != null) {
					for(int i=0; i<prevRankDataList.Count; ++i) {
						// Shifts each non-negative rank up by one, so a rank of 0 from the reply
						// shows as 1; negative ranks stay as they are.
						if(prevRankDataList[i].rank >= 0) {
							prevRankDataList[i].rank += 1;
						}
					}
					
					// Now that the list is set, this call goes to the else branch and opens the
					// panel. If the reply has no rankData, nothing is shown and the next call
					// downloads again.
					OnLastSeasonResult();
				}
			});
		}
		else {
			UIPanelSeasonResult panel = UISystem.instance.ShowPanel<UIPanelSeasonResult>("Panel Season Result");
			if(panel != null)
				panel.Setup(prevRankDataList);
		}
	}
	
	/// <summary>
	/// Both data sources are cleared first, so update callbacks on the hidden content find null and
	/// hide their rows.
	/// </summary>
	private void SetupList(KeyValuePair<RankType, bool> kvPair)
	{
		// init
		rank_group_ = null;
		rank_reward_list_ = null;

		current_rank_type_ = kvPair.Key;
		isRanking = kvPair.Value;
		
		// set wrap_content
		wrap_content_reward_.gameObject.SetActive(false);
		wrap_content_ranking_.gameObject.SetActive(false);
		
		if(isRanking) {
			// ranking
			rank_group_ = RankingManager.Instance.GetRankItemGroupByType(current_rank_type_);
			// When no group exists, the method returns with both lists hidden, and
			// current_wrap_content_ keeps its previous value.
			if(rank_group_ == null)
				return;
			
			current_wrap_content_ = wrap_content_ranking_;
			current_wrap_content_.gameObject.SetActive(true);
			current_wrap_content_.UpdateItemCount(rank_group_.GetCountOfRankItem());
			scroll_view_.ResetPosition();
		}
		else {
			// reward
			rank_reward_list_ = GameData.instance.GetRankRewardDataList(current_rank_type_);
			if(rank_reward_list_ == null)
				return;

			current_wrap_content_ = wrap_content_reward_;
			current_wrap_content_.gameObject.SetActive(true);
			current_wrap_content_.UpdateItemCount(rank_reward_list_.Count);
			scroll_view_.ResetPosition();
		}
	}
	
	private void SetActiveButtonPrevSeasonInfo()
	{
		if(button_prev_season_info_ != null) {
			// The button shows when any of the three rank keys has a previous season name.
			bool is_active = !string.IsNullOrEmpty(GameInfo.rankKeyLevel.prevRecordSeasonName) ||
							!string.IsNullOrEmpty(GameInfo.rankKeyAreaRecord.prevRecordSeasonName) ||
							!string.IsNullOrEmpty(GameInfo.rankKeyReborn.prevRecordSeasonName);
			
			button_prev_season_info_.SetActive(is_active);
		}
	}
	
	private bool IsValid(KeyValuePair<RankType, bool> kvPair)
	{
		// True when either the tab kind or the rank type differs from what is shown.
		return isRanking != kvPair.Value || (current_rank_type_ != kvPair.Key);
	}

	private GameObject OnCreateItemRanking()
	{
		return GameHelper.Instantiate("UI/Button Ranking") as GameObject;
	}
	
	private GameObject OnCreateItemReward()
	{
		GameObject newItem = GameHelper.Instantiate("UI/Button Rank Reward") as GameObject;
		if(newItem != null) {
			newItem.GetComponent<UIButtonRankReward>().Init();
		}
		return newItem;
	}
	
	private void OnUpdateItemRanking(GameObject go, int wrapIndex, int realIndex)
	{
		// Rows at index 100 and above are hidden, so at most 100 ranking rows appear even when the
		// group holds more.
		if(rank_group_ != null && realIndex < rank_group_.GetCountOfRankItem() && realIndex <= 99) {
			go.SetActive(true);
			
			UIButtonRanking button = go.GetComponent<UIButtonRanking>();
			if(null != button) {
				button.Setup(current_rank_type_, rank_group_.GetRankItemByIndex(realIndex));
			}
		}
		else {
			go.SetActive(false);
		}
	}
	
	private void OnUpdateItemReward(GameObject go, int wrapIndex, int realIndex)
	{
		if(rank_reward_list_ != null && realIndex < rank_reward_list_.Count) {
			go.SetActive(true);
			
			UIButtonRankReward button = go.GetComponent<UIButtonRankReward>();
			if(null != button) {
				button.Setup(rank_reward_list_[realIndex]);
			}
		}
		else {
			go.SetActive(false);
		}
	}
}
