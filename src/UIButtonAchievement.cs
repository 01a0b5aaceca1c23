/*
 * Shows one achievement row in one of three states: in progress with a progress bar, ready to
 * claim with a reward button, or cleared. Setup picks the state from the achievement info and its
 * data row. Each Setting method toggles the four state objects, and the first two also fill in the
 * reward icons.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIButtonAchievement : MonoBehaviour
{
    public UILabel title;
    public UIProgressBar progress;
    public UILabel labelProgress;
    public GameObject clear;

    public UIGrid rewardInfo;

    public GameObject rewardProgress;
    public GameObject rewardButton;

    private List<UIButtonItemData> rewards;

    private AchievementInfo achievementInfo;

    //! Setup
    public void Setup(AchievementInfo info)
    {
        achievementInfo = info;
        title.text = Localization.Get(string.Format("achievements_name_{0}_{1}", info.id, info.phase));
        if (info.isReward)
        {
            SettingClear();
        }
        else
        {
            AchievementData data = GameData.instance.GetAchievementData(info.id, (int)info.phase);
            
            long currentValue = info.value;
            int completeValue = data.completeValue;
            
            // These two types are shown only as done or not done. For example, a value of 12
            // against a completeValue of 30 displays 0/1, while 30 or more displays 1/1 and moves
            // to the reward state. Other types show raw values, such as 12/30.
            if(info.completeType == CompleteType.StageClear || info.completeType == CompleteType.ArmsEnhanceGrade)
            {
                currentValue = (info.value < data.completeValue) ? 0 : 1;
                completeValue = 1;
            }
            
            if (currentValue < completeValue)
            {
                SettingProgress(data, currentValue, completeValue);
            }
            else
            {
                SettingReward(data);
            }
        }
    }

    //! 진행상황 Setup
    private void SettingProgress(AchievementData data, long currentValue, long completeValue)
    {
        rewardInfo.gameObject.SetActive(true);
        rewardProgress.SetActive(true);
        rewardButton.SetActive(false);
        clear.SetActive(false);
        
        SetItem(data);

        // The float casts avoid integer division, so 12/30 gives 0.4.
        progress.value = (float)currentValue / (float)completeValue;
        labelProgress.text = string.Format(Localization.Get("gagebar"), currentValue, completeValue);
    }

    //! 보상 Setup
    private void SettingReward(AchievementData data)
    {
        rewardInfo.gameObject.SetActive(true);
        rewardProgress.SetActive(false);
        rewardButton.SetActive(true);
        clear.SetActive(false);
        
        SetItem(data);
    }

    //! 완료 Setup
    private void SettingClear()
    {
        rewardInfo.gameObject.SetActive(false);
        rewardProgress.SetActive(false);
        rewardButton.SetActive(false);
        clear.SetActive(true);
    }

    //! R/O Button 표시
    private void SetItem(AchievementData data)
    {
        if (rewards == null)
        {
            // Two reward buttons are created once, and only the first rewardItems.Length of them
            // are shown, so at most two rewards appear.
            rewards = UIButtonItemBase.CreateButtonList<UIButtonItemData>(rewardInfo.transform, 2, 1f);
        }

        for (int i = 0; i < rewards.Count; ++i)
        {
            if (i < data.rewardItems.Length)
            {
                rewards[i].gameObject.SetActive(true);
                rewards[i].Setup(data.rewardItems[i]);
            }
            else
            {
                rewards[i].gameObject.SetActive(false);
            }
        }

        // Repositioning after the toggling lets the grid lay out only the visible buttons.
        rewardInfo.Reposition();
    }

    //! 보상받기
    public void OnReward()
    {
        ActionManager.instance.RewardAchievement(achievementInfo, delegate
            {
				// The mission panel is refreshed only after the reward action calls back.
				Messenger.Broadcast("UpdateMissionPanel", MessengerMode.DONT_REQUIRE_LISTENER);
            });
    }
}
