/*
 * Mission row. Setup stores the mission and fills the title, progress bar, state objects and three
 * reward slots from GameData's mission definition. Connect-time missions count as done only when
 * the value equals completeValue; other missions show progress clamped to the target. The reward
 * buttons are created on the first Setup and reused. The grid is repositioned only while active,
 * and OnEnable repeats the repositioning once the row is shown. OnReward passes the mission to
 * ActionManager and broadcasts a panel refresh in its callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIButtonMission : MonoBehaviour
{
	public UIGrid rewardGrid = null;
	
	public UIProgressBar progress = null;

	public UILabel labelProgress = null;

	public UILabel title = null;
	
	public GameObject rewardButton = null;

	public GameObject waitforReward = null;

	public GameObject clear = null;

	private List<UIButtonItemData> rewards = null;

	private MissionInfo current = null;

	private MissionType missionType;

	void OnEnable()
	{
		RepositionGrid();
	}

	public void Setup(MissionInfo info, MissionType type)
	{
		missionType = type;
		current = info;
		UISetting(current.id, current.value ,current.isReward);
	}

	/// <summary>
	/// The current parameter is the mission value and shadows the MissionInfo field, which the
	/// connect-time branch reads as this.current.value. A missing mission definition leaves the row
	/// as it was.
	/// </summary>
	void UISetting(int id, int current,bool isReward)
	{
		MissionData data = GameData.instance.GetMissionData(id);
		
		if(data != null)
		{
			title.text = Localization.Get("repeatmission_" + id);	
			
			// Connect-time missions are all or nothing: the label reads 1/1 when the value equals
			// completeValue, otherwise 0/0.
			if(data.completeType == CompleteType.ConnectTime)
			{
				if(this.current.value == data.completeValue)
				{
					progress.value = 1.0f;
					labelProgress.text = string.Format(Localization.Get("gagebar"), 1, 1);
				}
				else
				{
					progress.value = 0.0f;
					labelProgress.text = string.Format(Localization.Get("gagebar"), 0, 0);
				}
				
				if(isReward == true)
				{
					clear.SetActive(true);
					waitforReward.SetActive(false);
					rewardButton.SetActive(false);
				}
				else
				{
					clear.SetActive(false);
					// If not yet rewarded, the waiting marker and the reward button are mutually
					// exclusive, depending on completion.
					waitforReward.SetActive(this.current.value != data.completeValue);
					rewardButton.SetActive(this.current.value == data.completeValue);
				}
			}
			else
			{
				// Clamps the value so the bar and label never pass the target. For example, 12 of
				// 10 shows 10/10 with value 1.0.
				if(current >= data.completeValue)
				{
					current = data.completeValue;
				}
				progress.value = (float)current / data.completeValue;
				labelProgress.text = string.Format(Localization.Get("gagebar"), current, data.completeValue);
				waitforReward.SetActive(false);
				
				if(isReward == true)
				{
					clear.SetActive(true);
					rewardButton.SetActive(false);
				}
				else
				{
					clear.SetActive(false);
					// The reward button appears once the bar is full.
					rewardButton.SetActive(progress.value >= 1.0f);
				}
			}
			if(rewards == null)
			{
				// Slot 0 holds exp or gold, and slots 1 and 2 hold reward items.
				rewards = UIButtonItemBase.CreateButtonList<UIButtonItemData>(rewardGrid.transform, 3);
			}
			// Below the level cap, slot 0 shows exp; at the cap it shows supersedeGold as gold
			// instead.
			if(GameInfo.level < GlobalValues.characterMaxLevel)
			{
				if(data.rewardExp > 0)
				{
					rewards[0].Setup("icon_exp_point", data.rewardExp);
					rewards[0].gameObject.SetActive(true);
				}
				else
				{
					rewards[0].gameObject.SetActive(false);
				}
			}
			else
			{
				if(data.supersedeGold > 0)
				{
					rewards[0].SetupCurrency(Utility.GetCurrencyIDFromType(CurrencyType.Gold), data.supersedeGold);
					rewards[0].gameObject.SetActive(true);
				}
				else
				{
					rewards[0].gameObject.SetActive(false);
				}
			}
			
			// i walks the slots from 1 and j walks rewardItems from 0. Unused slots are hidden,
			// and items beyond the last slot are not shown. For example, one reward item fills
			// slot 1 and hides slot 2.
			for(int i=1,j=0; i<rewards.Count; ++i,++j)
			{
				if(j < data.rewardItems.Length)
				{
					rewards[i].gameObject.SetActive(true);
					rewards[i].Setup(data.rewardItems[j]);
				}
				else
				{
					rewards[i].gameObject.SetActive(false);
				}
			}
			
			RepositionGrid();
		}
	}


	void RepositionGrid()
	{
		// Skipped while hidden; OnEnable repositions once the grid becomes active.
		if(rewardGrid.gameObject.activeInHierarchy == true)
		{
			rewardGrid.Reposition();
		}
	}
	/// <summary>
	/// Splits completeValue's digits: all but the last two give the start hour, and the last two
	/// give the end hour. For example, 1822 gives 18 and 22. Returns whether the current unbiased
	/// hour has reached the start hour when isMin is true, otherwise the end hour.
	/// </summary>
	private bool TimeCheck(int id, bool isMin)
	{
		MissionData data = GameData.instance.GetMissionData(id);
		int hour = UnbiasedTime.Instance.Now().Hour;
		string valueText = data.completeValue.ToString();
		if(isMin)
		{
			int startHour = int.Parse(valueText.Substring(0, valueText.Length - 2));
			return hour >= startHour;
		}
		int endHour = int.Parse(valueText.Substring(valueText.Length - 2, 2));
		return hour >= endHour;
	}

	public void OnReward()
	{
		ActionManager.instance.RewardMission(current, () => {
			// The broadcast is sent after the reward call completes so a mission panel can
			// rebuild; no listener is required.
			Messenger.Broadcast("UpdateMissionPanel", MessengerMode.DONT_REQUIRE_LISTENER);
		});
		
	}
		
}
