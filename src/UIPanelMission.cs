/*
 * Lists daily missions, weekly missions or achievements in one scrolling grid, using pools of
 * reusable buttons. Each tab handler stores itself in currentSetup, hides every pooled button,
 * shows and fills one button per entry, then repositions the grid and scroll. An
 * UpdateMissionPanel message, or re-enabling the panel, reruns the stored handler. The three badge
 * objects follow the mission system's reward flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPanelMission : UIPanelBase {
	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private UIScrollView scroll;
	[SerializeField]
	private GameObject[] spriteUps;

	/// <summary>
	/// Null until a tab is chosen, so the first OnEnable refresh draws nothing.
	/// </summary>
	protected Callback currentSetup;
	protected List<UIButtonMission> buttonMissionList = new List<UIButtonMission>();
	protected List<UIButtonAchievement> buttonAchievementList = new List<UIButtonAchievement>();

	private void OnEnable () {
		Messenger.AddListener("UpdateMissionPanel", OnCurrentSetup);
		OnCurrentSetup();
	}

	private void OnDisable () {
		Messenger.RemoveListener("UpdateMissionPanel", OnCurrentSetup);
	}

	private void OnCurrentSetup () {
		if (currentSetup != null) {
			currentSetup();
		}
	}

	public void OnDailyMission () {
		currentSetup = OnDailyMission;
		SetupMission(MissionType.Daily);
		UpdateSpriteUp ();
	}

	public void OnWeeklyMission () {
		currentSetup = OnWeeklyMission;
		SetupMission(MissionType.Weekly);
		UpdateSpriteUp ();
	}

	private void SetupMission (MissionType missionType) {
		// Hiding both pools first leaves only the buttons reused below visible.
		HideButtons();
		var list = Singleton<MissionSystem>.Instance.missionList;
		for (int i = 0; i < list.Count; ++i) {
			MissionData data = GameData.instance.GetMissionData(list[i].id);
			if (list[i].missionType == missionType) {
				UIButtonMission btn = GetMissionButton (i);
				btn.Setup (list[i], missionType);
			}
		}

		grid.Reposition();
		scroll.ResetPosition();
	}

	public void OnAchievement () {
		currentSetup = OnAchievement;
		HideButtons();
		var list = Singleton<MissionSystem>.Instance.achievementList;
		for (int i = 0, index = 0; i < list.Count; ++i) {
			UIButtonAchievement btn = GetAchievementButton (index);
			btn.Setup (list[i]);
			index++;
		}
		grid.Reposition();
		scroll.ResetPosition();
		UpdateSpriteUp ();
	}


	/// <summary>
	/// Indexes 0, 1 and 2 follow the daily, weekly and achievement reward flags.
	/// </summary>
	private void UpdateSpriteUp () {
		spriteUps[0].SetActive (Singleton<MissionSystem>.Instance.isRewardDailyMission);
		spriteUps[1].SetActive (Singleton<MissionSystem>.Instance.isRewardWeeklyMission);
		spriteUps[2].SetActive (Singleton<MissionSystem>.Instance.isRewardAchievement);
	}

	private void HideButtons () {
		for (int i = 0; i < buttonMissionList.Count; ++i) {
			buttonMissionList[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < buttonAchievementList.Count; ++i) {
			buttonAchievementList[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Reuses and shows the pooled button at index, or instantiates a new one, adds it to the pool
	/// and parents it under the grid; it returns null if the prefab can't be created.
	/// </summary>
	private UIButtonMission GetMissionButton (int index) {
		if (index < buttonMissionList.Count) {
			buttonMissionList[index].gameObject.SetActive(true);
			return buttonMissionList[index];
		} else {
			var obj = GameHelper.Instantiate("UI/Button Mission") as GameObject;
			if (obj != null) {
				UIButtonMission btn = obj.GetComponent<UIButtonMission>();
				buttonMissionList.Add(btn);
				Utility.SetParent(grid.transform, obj.transform);
				return btn;
			}
		}
		return null;
	}

	/// <summary>
	/// Same pooling as GetMissionButton, with the achievement prefab and pool.
	/// </summary>
	private UIButtonAchievement GetAchievementButton (int index) {
		if (index < buttonAchievementList.Count) {
			buttonAchievementList[index].gameObject.SetActive(true);
			return buttonAchievementList[index];
		} else {
			var obj = GameHelper.Instantiate("UI/Button Achievement") as GameObject;
			if (obj != null) {
				UIButtonAchievement btn = obj.GetComponent<UIButtonAchievement>();
				buttonAchievementList.Add(btn);
				Utility.SetParent(grid.transform, obj.transform);
				return btn;
			}
		}
		return null;
	}

}
