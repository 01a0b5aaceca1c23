/*
 * Tracks mission and achievement progress. LoadFromAccountData pulls the saved lists, then
 * SetupMission and SetupAchievement align them with GameData, build connect-hour windows and flag
 * which CompleteTypes feed missions or achievements. Callers report progress through IncreaseValue
 * (adds) or UpdateValue (keeps the maximum), which route by those flags to SetMissionCount and
 * SetAchievementCount and then report Social achievement tiers. Entries that first reach their
 * completeValue, or a connect window that gets credited, are queued in clearQueue and shown by
 * UpdateClearNotify once notifications are enabled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Network.Protocols.Game;
using Common;
using Security;
using Util;

public class MissionSystem : Singleton<MissionSystem>
{
    /// <summary>
    /// One connect-hour window. min and max are inclusive start and end hours taken from a
    /// mission's completeValue, info is that mission's progress entry, and isValid gates whether
    /// UpdateConnectList may still credit it.
    /// </summary>
    public class ConnectTime
    {
        public bool isValid;
        public int min;
        public int max;
        public MissionInfo info;
    }

    /// <summary>
    /// Per-CompleteType flags set during setup. IncreaseValue and UpdateValue only touch missions
    /// or achievements whose flag is true, so a type no entry uses changes nothing but the Social
    /// report.
    /// </summary>
    public class CompleteTypeInfo
    {
        public bool isMission;
        public bool isAchievement;
    }

    private bool _isLoadFromAccountData = false;
	public bool isLoadFromAccountData
	{
		get { return _isLoadFromAccountData; }
	}

    /// <summary>
    /// While false, cleared entries only pile up in clearQueue; UpdateClearNotify shows them once
    /// OnNotifyEnable(true) has been called.
    /// </summary>
    private bool isNotifyEnable = false;
    /// <summary>
    /// Holds both MissionInfo and AchievementInfo objects, hence the object type. An entry is
    /// enqueued on the call that crosses its completeValue, not on later calls above it.
    /// </summary>
    private Queue<object> clearQueue = new Queue<object>();
    public DateTime lastUpdateTime = new DateTime();
	public List<MissionInfo> missionList = new List<MissionInfo>();
    private List<ConnectTime> connectList = new List<ConnectTime>();
	public List<AchievementInfo> achievementList = new List<AchievementInfo>();

    private Dictionary<CompleteType, CompleteTypeInfo> completeTypeInfos = new Dictionary<CompleteType, CompleteTypeInfo>();

	/// <summary>
	/// True when any daily mission has reached its GameData completeValue while isReward is still
	/// false; entries whose id has no MissionData are ignored. The weekly and achievement
	/// properties below use the same test.
	/// </summary>
	public bool isRewardDailyMission
	{
		get
        {
            if (missionList != null)
            {
			    for(int i = 0; i < missionList.Count; ++i)
			    {
                    MissionData data = GameData.instance.GetMissionData(missionList [i].id);
                    if (data != null &&
                        missionList[i].missionType == MissionType.Daily &&
                        missionList [i].value >= data.completeValue &&
                        !missionList [i].isReward)
				    {
					    return true;
				    }
			    }
            }
            return false;
        }
	}

	public bool isRewardWeeklyMission
	{
		get
        {
            if (missionList != null)
            {
			for(int i = 0; i < missionList.Count; ++i)
			{
                MissionData data = GameData.instance.GetMissionData(missionList [i].id);
                    if (data != null &&
                        missionList[i].missionType == MissionType.Weekly &&
                        missionList [i].value >= data.completeValue &&
                        !missionList [i].isReward)
				{
					return true;
				}
			}
            }
            return false;
        }
	}

	/// <summary>
	/// Each achievement is checked against the data for its own current phase.
	/// </summary>
	public bool isRewardAchievement
	{
		get
        {
            if (achievementList != null)
            {
            for(int i = 0; i < achievementList.Count; ++i)
			{
                AchievementData data = GameData.instance.GetAchievementData(achievementList [i].id, achievementList [i].phase);
                    if (data != null &&
                        achievementList [i].value >= data.completeValue &&
                        !achievementList [i].isReward)
				{
					return true;
				}
			}
            }
            return false;
        }
	}

    /// <summary>
    /// Must run before progress is counted, because until SetupMission and SetupAchievement flag
    /// the complete types, IncreaseValue and UpdateValue change no mission or achievement.
    /// </summary>
    public void LoadFromAccountData()
    {
        _isLoadFromAccountData = true;

        // The saved time is parsed with the current culture, which reads the round-trip form
        // SaveToAccountData writes under any culture, and a time saved earlier in the device's
        // culture. With no saved time, the current unbiased time is used.
        if (!string.IsNullOrEmpty(AccountData.Instance.missionInventory.lastUpdateTime))
            lastUpdateTime = DateTime.Parse(AccountData.Instance.missionInventory.lastUpdateTime);
        else
            lastUpdateTime = UnbiasedTime.Instance.Now();

        // The lists are assigned before setup because SetupMission and SetupAchievement prune and
        // extend these lists in place.
        missionList = AccountData.Instance.missionInventory.missionList;
        achievementList = AccountData.Instance.missionInventory.achievementList;

        SetupMission();
        SetupAchievement();
    }

    public void SaveToAccountData()
    {
        // The round-trip format "o" keeps the full date, time and kind, and DateTime.Parse reads
        // it back on load.
        AccountData.Instance.missionInventory.lastUpdateTime = lastUpdateTime.ToString("o");
        AccountData.Instance.missionInventory.missionList = missionList;
        AccountData.Instance.missionInventory.achievementList = achievementList;
    }

    /// <summary>
    /// Drops saved entries whose id has no MissionData and adds a zero-progress entry for each
    /// GameData id that has none. It also creates a connect window for each ConnectTime mission
    /// lacking one and flags each mission's CompleteType. A null list skips all of this, leaving no
    /// type flagged for missions.
    /// </summary>
    private void SetupMission()
    {
        if (missionList == null)
            return;

        missionList.RemoveAll((mInfo) =>
            {
                return GameData.instance.GetMissionData(mInfo.id) == null;
            }
        );

        var data = GameData.instance.GetMissionDataList();
        for(int i = 0; i < data.Count; ++i)
        {
            MissionInfo info = missionList.Find((mInfo) => { return mInfo.id == data[i].id; });
            if (info == null)
            {
                info = new MissionInfo();
                info.id = data[i].id;
                info.missionType = data[i].missionType;
                info.value = 0;
                info.isReward = false;
                missionList.Add(info);
            }

            if(data[i].completeType == CompleteType.ConnectTime)
            {
                DateTime now = UnbiasedTime.Instance.Now();
                // Windows match by MissionInfo reference, so a repeated call with the same entries
                // adds no second window.
                ConnectTime connect = connectList.Find((c) => { return c.info == info; });
                if (connect == null)
                {
                    ConnectTime connectTime = new ConnectTime();
                    // completeValue packs the window: its last two digits are the end hour and the
                    // rest the start hour, so 1214 gives min 12 and max 14, and 709 gives min 7
                    // and max 9. It needs at least three digits: 14 leaves an empty start that
                    // int.Parse rejects, and 9 makes Substring throw.
                    string temp = data[i].completeValue.ToString();
                    connectTime.info = info;
                    connectTime.min = int.Parse(temp.Substring(0, temp.Length - 2));
                    connectTime.max = int.Parse(temp.Substring(temp.Length - 2, 2));
                    // A window whose end hour is before the current hour starts invalid until
                    // ResetMissionList.
                    connectTime.isValid = connectTime.max >= now.Hour;
                    connectList.Add(connectTime);
                }
            }

            CompleteTypeInfo completeTypeInfo = GetCompleteInfo(data[i].completeType);
            completeTypeInfo.isMission = true;
        }
    }

    /// <summary>
    /// Achievements are pruned against GameData's id list, and new entries start at phase 1 with
    /// phase-1 data. Every listed id needs phase-1 data, or data.id throws. The type flag also
    /// comes from phase 1, for saved entries too.
    /// </summary>
    private void SetupAchievement()
    {
        if (achievementList == null)
            return;

        List<int> ids = GameData.instance.GetAchievementIdList();
        achievementList.RemoveAll((aInfo) =>
            {
                return !ids.Contains(aInfo.id);
            }
        );

        for (int i = 0; i < ids.Count; ++i)
        {
            AchievementData data = GameData.instance.GetAchievementData(ids[i], 1);
            AchievementInfo info = achievementList.Find((aInfo) => { return aInfo.id == ids[i]; });
            if (info == null)
            {
                info = new AchievementInfo();
                info.id = data.id;
                info.completeType = data.completeType;
                info.isReward = false;
                info.value = 0;
                info.phase = 1;
                achievementList.Add(info);
            }

            CompleteTypeInfo completeTypeInfo = GetCompleteInfo(data.completeType);
            completeTypeInfo.isAchievement = true;
        }
    }
    
    /// <summary>
    /// Creates the entry on first lookup, so this never returns null. Querying a type that no entry
    /// uses adds an entry with both flags false.
    /// </summary>
    private CompleteTypeInfo GetCompleteInfo(CompleteType type)
    {
        CompleteTypeInfo info = null;
        if (!completeTypeInfos.TryGetValue(type, out info))
        {
            info = new CompleteTypeInfo();        
            completeTypeInfos.Add(type, info);
        }
        return info;
    }

    public void OnNotifyEnable(bool enable)
    {
        isNotifyEnable = enable;
    }

    /// <summary>
    /// Adds value to counters, and a negative value adds zero for both missions and achievements.
    /// The Social report runs whatever the flags say.
    /// </summary>
    public void IncreaseValue(CompleteType type, int value)
    {
        CompleteTypeInfo completeTypeInfo = GetCompleteInfo(type);
        if (completeTypeInfo.isMission)
        {
		    IncreaseMission(type, value);
        }
        if (completeTypeInfo.isAchievement)
        {
            IncreaseAchievement(type, value);
        }

        UpdateSocialAchievement(type);
    }
    
    /// <summary>
    /// Raises counters to at least value without ever lowering them. The Social report runs
    /// whatever the flags say.
    /// </summary>
    public void UpdateValue(CompleteType type, int value)
    {
        CompleteTypeInfo completeTypeInfo = GetCompleteInfo(type);
        if (completeTypeInfo.isMission)
        {
            UpdateMission(type, value);
        }
        if (completeTypeInfo.isAchievement)
        {
            UpdateAchievement(type, value);
        }

        UpdateSocialAchievement(type);
    }

    private void IncreaseMission(CompleteType type, int value)
    {
        SetMissionCount(type, value, false);
    }

    private void UpdateMission(CompleteType type, int value)
    {
        SetMissionCount(type, value, true);
    }

    /// <summary>
    /// update chooses between keeping the maximum and adding. A mission is enqueued and logged only
    /// on the call that takes it from below completeValue to at or above it, and only while
    /// unrewarded. For example, with completeValue 10 and value 8, adding 3 gives 11 and enqueues;
    /// a further add from 11 does not.
    /// </summary>
    private void SetMissionCount(CompleteType type, int value, bool update)
    {
        if (type == CompleteType.ConnectTime)
        {
            // Here value is a window key built by joining min and max (two digits), as
            // UpdateConnectList does: min 12 and max 14 give 1214, min 7 and max 9 give 709. Only
            // the first matching window changes.
            for (int i = 0; i < connectList.Count; ++i)
            {
                if (connectList[i].min.ToString() + connectList[i].max.ToString("00") == value.ToString())
                {
                    int temp = connectList[i].info.value;
                    // The stored value becomes the key itself, which equals the window's
                    // completeValue (1214 for min 12, max 14), so the reward checks see the
                    // mission as complete. It is enqueued only when the value actually changed,
                    // and update plays no part in this branch.
                    connectList[i].info.value = value;
                    if(!connectList[i].info.isReward && temp != value)
                    {
                        clearQueue.Enqueue(connectList[i].info);
                        ActionManager.instance.MissionLog(true, connectList[i].info.id);
                    }
                    break;
                }
            }
        }
        else
        {
            // Every mission of this complete type advances, daily and weekly alike, each against
            // its own completeValue.
            var datas = GameData.instance.GetMissionDataList(type);
            if (datas == null)
                return;

            if (missionList == null)
                return;

            for (int i = 0; i < datas.Count; ++i)
            {
                MissionInfo info = missionList.Find((m) => { return m.id == datas[i].id; });
                if (info != null)
                {
                    int temp = info.value;
                    if (update)
                    {
                        info.value = Mathf.Max(temp, value);
                    }
                    else
                    {
                        info.value += Mathf.Max(0, value);
                    }

                    if (!info.isReward && temp < datas[i].completeValue && info.value >= datas[i].completeValue)
                    {
                        clearQueue.Enqueue(info);
                        ActionManager.instance.MissionLog(true, info.id);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the value of the first mission whose data matches both the complete type and
    /// missionType, or -1 when the list is null or no entry matches.
    /// </summary>
    private int GetMissionCount(CompleteType type, MissionType missionType)
    {
        if (missionList != null)
        {
            var datas = GameData.instance.GetMissionDataList(type);
            for (int i = 0; i < datas.Count; ++i)
            {
                if (datas[i].missionType == missionType)
                {
                    MissionInfo info = missionList.Find((m) => { return m.id == datas[i].id; });
                    if (info != null)
                    {
                        return info.value;
                    }
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Daily and other non-weekly missions always restart at zero and unrewarded, while weekly ones
    /// restart only when weeklyReset is true. All connect windows become valid again, including
    /// those SetupMission created invalid. missionList must be non-null.
    /// </summary>
    public void ResetMissionList(bool weeklyReset)
    {
        for(int i = 0; i < missionList.Count; ++i)
        {
            bool reset = true;
            if (missionList[i].missionType == MissionType.Weekly)
            {
                reset = weeklyReset;
            }
            if (reset)
            {
                missionList[i].isReward = false;
                missionList[i].value = 0;
            }
        }

        for(int i  = 0; i < connectList.Count; ++i)
        {
            connectList[i].isValid = true;
        }
    }

    /// <summary>
    /// Credits each valid, uncredited window whose inclusive hour range holds nowTime's hour; min
    /// 12 and max 14 match hours 12, 13 and 14. Because the credit goes through UpdateValue, it
    /// applies only once SetupMission has flagged ConnectTime for missions.
    /// </summary>
    public void UpdateConnectList(DateTime nowTime)
    {
        for(int i = 0; i < connectList.Count; ++i)
        {
            // A value above zero marks a window already credited until ResetMissionList zeros it,
            // so each window counts once per reset.
            if (!connectList[i].isValid || connectList[i].info.value > 0)
                continue;
            if (connectList[i].min <= nowTime.Hour &&
                connectList[i].max >= nowTime.Hour)
            {
                UpdateValue(CompleteType.ConnectTime, int.Parse(connectList[i].min.ToString() + connectList[i].max.ToString("00")));
            }
        }
    }

    private void IncreaseAchievement(CompleteType type, int value)
    {
        SetAchievementCount(type, value, false);
    }

    private void UpdateAchievement(CompleteType type, int value)
    {
        SetAchievementCount(type, value, true);
    }

    /// <summary>
    /// Only the first achievement with this complete type advances, measured against the data for
    /// its current phase. A null list, no entry, or no data for that phase leaves everything
    /// unchanged.
    /// </summary>
    private void SetAchievementCount(CompleteType type, int value, bool update)
    {
        if (achievementList == null)
            return;

        AchievementInfo info = achievementList.Find( (a) => { return a.completeType == type; });
        if (info != null)
        {
            AchievementData data = GameData.instance.GetAchievementData(type, info.phase);
            if (data != null)
            {
                int temp = 0;
                switch(type)
                {
                    // 스테이지 클리어 업적은 클리어가 체크되었을때만 씀
                    case CompleteType.StageClear:
                        temp = info.value;
                        // For StageClear, value is looked up with FieldTable.FindFieldInfo and
                        // stored, never lowered, only when that field's clear flag is set; update
                        // plays no part in this case.
                        FieldTable.Field f = FieldTable.FindFieldInfo(value);
                        if (f != null && f.clear)
                        {
                            info.value = Mathf.Max(temp, value);
                        }
                        break;
                    default:
                        temp = info.value;
                        if (update)
                        {
                            info.value = Mathf.Max(temp, value);
                        }
                        else
                        {
                            info.value += Mathf.Max(0, value);
                        }
                        // Neither path lowers the value except through int overflow in an
                        // unchecked context. For example, adding 5 to int.MaxValue - 1 wraps
                        // negative, so the old value is restored and no clear is queued.
                        if (info.value < temp)
                        {
                            info.value = temp;
                            return;
                        }
                        break;
                }

                if (!info.isReward && temp < data.completeValue && info.value >= data.completeValue)
                {
                    clearQueue.Enqueue(info);
                    // MissionLog gets false here and true for missions, the only difference
                    // between the two kinds of log call.
                    ActionManager.instance.MissionLog(false, info.id);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first matching achievement's value, or -1 when there is none; since every Social
    /// threshold is at least 1, -1 reports nothing.
    /// </summary>
    public int GetAchievementCount(CompleteType type)
    {
        if (achievementList != null)
        {
            AchievementInfo info = achievementList.Find((a) => { return a.completeType == type; });
            if (info != null) 
            {
                return info.value;
            }
        }

        return -1;
    }

    /// <summary>
    /// Relies on the five CompleteType members from NormalGradeArm being consecutive: idx 0 to 4
    /// map to grades 1 to 5, each counting equipped armor of at least that grade. With armor grades
    /// 1, 3 and 3, grade 1 counts 3, grades 2 and 3 count 2, and grades 4 and 5 count 0. A count is
    /// pushed only when it is above the saved one, and a saved -1 lets even 0 through.
    /// </summary>
    public void GradeCheck()
    {
        for (int idx = 0; idx < 5; ++idx)
        {
            int count = 0;
            int grade = idx + 1;
            CompleteType type = CompleteType.NormalGradeArm + idx;

            for (int j = 0; j < GameInfo.equippedArmors.Length; j++)
            {
                if (GameInfo.equippedArmors[j] != null &&
                    GameInfo.equippedArmors[j].grade >= grade)
                {
                    count++;
                }
            }

            int savedCount = GetAchievementCount(type);
            if (count > savedCount)
            {
                UpdateValue(type, count);
            }
        }
    }

    /// <summary>
    /// Pushes enhance only when it reaches the current phase's completeValue and beats the stored
    /// value. achievementList must be non-null.
    /// </summary>
    public void ArmsEnhanceGradeCheck(int enhance)
    {
        AchievementInfo info = achievementList.Find((a) => { return a.completeType == CompleteType.ArmsEnhanceGrade; });
        if (info != null)
        {
            AchievementData data = GameData.instance.GetAchievementData(CompleteType.ArmsEnhanceGrade, info.phase);
            if (enhance >= data.completeValue && enhance > info.value)
            {
                UpdateValue(CompleteType.ArmsEnhanceGrade, enhance);
            }
        }
    }

    /// <summary>
    /// Drains the whole queue into one panel, then broadcasts UpdateMissionPanel, which needs no
    /// listener under DONT_REQUIRE_LISTENER. While notification is off or ShowPanel returns null,
    /// the queue is kept for a later call.
    /// </summary>
    public void UpdateClearNotify()
    {
		if(isNotifyEnable && clearQueue.Count > 0)
        {
            var panel = UISystem.instance.ShowPanel<UIPanelClearPopup>("Panel Clear Popup", false);
			if(panel != null)
            {
			    while(clearQueue.Count > 0)
                {
                    panel.Setup(clearQueue.Dequeue());
			    }

			    Messenger.Broadcast("UpdateMissionPanel", MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
    }

    public override void Init()
    {
    }

    public override void UnInit()
    {
    }

    /// <summary>
    /// Clears only the loaded flag; lists, connect windows, type flags and queued clears stay.
    /// </summary>
    public void ResetInfo()
    {
        _isLoadFromAccountData = false;
    }

    /// <summary>
    /// counter is the stored achievement value, not a mission count. Each tier at or below it is
    /// reported, so a ViewAdCount of 150 reports the 50 and 100 tiers. Types without a case report
    /// nothing.
    /// </summary>
    private void UpdateSocialAchievement(CompleteType completeType)
    {
        int counter = GetAchievementCount(completeType);

        switch (completeType)
        {
            // 캐릭터 레벨
            case CompleteType.CharacterLevel:
                ReportSoicalAchievement("ACHIEVEMENT_ID_CHARACTER_LEVEL_20", counter, 20);
                ReportSoicalAchievement("ACHIEVEMENT_ID_CHARACTER_LEVEL_100", counter, 100);
                ReportSoicalAchievement("ACHIEVEMENT_ID_CHARACTER_LEVEL_200", counter, 200);
                ReportSoicalAchievement("ACHIEVEMENT_ID_CHARACTER_LEVEL_300", counter, 300);
                break;
            // 광고 시청 횟수
            case CompleteType.ViewAdCount:
                ReportSoicalAchievement("ACHIEVEMENT_ID_VIEW_AD_50", counter, 50);
                ReportSoicalAchievement("ACHIEVEMENT_ID_VIEW_AD_100", counter, 100);
                ReportSoicalAchievement("ACHIEVEMENT_ID_VIEW_AD_200", counter, 200);
                ReportSoicalAchievement("ACHIEVEMENT_ID_VIEW_AD_300", counter, 300);
                break;
            // PVE 클리어 횟수
            case CompleteType.PVEClearCount:
                ReportSoicalAchievement("ACHIEVEMENT_ID_PVE_CLEAR_50", counter, 50);
                ReportSoicalAchievement("ACHIEVEMENT_ID_PVE_CLEAR_100", counter, 100);
                ReportSoicalAchievement("ACHIEVEMENT_ID_PVE_CLEAR_200", counter, 200);
                ReportSoicalAchievement("ACHIEVEMENT_ID_PVE_CLEAR_300", counter, 300);
                break;
            // 보물상자 획득 횟수
            case CompleteType.TreasureBoxCount:
                ReportSoicalAchievement("ACHIEVEMENT_ID_TREASURE_BOX_50", counter, 50);
                ReportSoicalAchievement("ACHIEVEMENT_ID_TREASURE_BOX_100", counter, 100);
                ReportSoicalAchievement("ACHIEVEMENT_ID_TREASURE_BOX_200", counter, 200);
                ReportSoicalAchievement("ACHIEVEMENT_ID_TREASURE_BOX_300", counter, 300);
                break;
            // 무기 레벨업
            case CompleteType.ArmsLevelUp:
                ReportSoicalAchievement("ACHIEVEMENT_ID_ARMS_LEVEL_UP_50", counter, 50);
                ReportSoicalAchievement("ACHIEVEMENT_ID_ARMS_LEVEL_UP_100", counter, 100);
                ReportSoicalAchievement("ACHIEVEMENT_ID_ARMS_LEVEL_UP_200", counter, 200);
                ReportSoicalAchievement("ACHIEVEMENT_ID_ARMS_LEVEL_UP_300", counter, 300);
                break;
            // 무기 승급
            case CompleteType.ArmsGradeUp:
                ReportSoicalAchievement("ACHIEVEMENT_ID_ARMS_GRADE_UP_5", counter, 5);
                ReportSoicalAchievement("ACHIEVEMENT_ID_ARMS_GRADE_UP_10", counter, 10);
                ReportSoicalAchievement("ACHIEVEMENT_ID_ARMS_GRADE_UP_20", counter, 20);
                ReportSoicalAchievement("ACHIEVEMENT_ID_ARMS_GRADE_UP_30", counter, 30);
                break;
            // 무기 강화 횟수
            case CompleteType.ArmsEnhanceCount:
                ReportSoicalAchievement("ACHIEVEMENT_ID_ARMS_ENHANCE_5", counter, 5);
                ReportSoicalAchievement("ACHIEVEMENT_ID_ARMS_ENHANCE_10", counter, 10);
                ReportSoicalAchievement("ACHIEVEMENT_ID_ARMS_ENHANCE_20", counter, 20);
                ReportSoicalAchievement("ACHIEVEMENT_ID_ARMS_ENHANCE_30", counter, 30);
                break;
            // 스텟 타입 횟수
            case CompleteType.AbilityStatsTypeCount:
                ReportSoicalAchievement("ACHIEVEMENT_ID_STATS_TYPE_1", counter, 1);
                ReportSoicalAchievement("ACHIEVEMENT_ID_STATS_TYPE_5", counter, 5);
                ReportSoicalAchievement("ACHIEVEMENT_ID_STATS_TYPE_10", counter, 10);
                ReportSoicalAchievement("ACHIEVEMENT_ID_STATS_TYPE_20", counter, 20);
                break;
            // 스텟 승급 횟수
            case CompleteType.AbilityStatsGradeUpCount:
                ReportSoicalAchievement("ACHIEVEMENT_ID_STATS_GRADE_UP_5", counter, 5);
                ReportSoicalAchievement("ACHIEVEMENT_ID_STATS_GRADE_UP_10", counter, 10);
                ReportSoicalAchievement("ACHIEVEMENT_ID_STATS_GRADE_UP_20", counter, 20);
                ReportSoicalAchievement("ACHIEVEMENT_ID_STATS_GRADE_UP_30", counter, 30);
                break;
            // 고급 티켓 획득 횟수
            case CompleteType.AddAdvancedTicketCount:
                ReportSoicalAchievement("ACHIEVEMENT_ID_ADVANCED_TICKET_10", counter, 10);
                ReportSoicalAchievement("ACHIEVEMENT_ID_ADVANCED_TICKET_50", counter, 50);
                ReportSoicalAchievement("ACHIEVEMENT_ID_ADVANCED_TICKET_100", counter, 100);
                ReportSoicalAchievement("ACHIEVEMENT_ID_ADVANCED_TICKET_200", counter, 200);
                break;
            // 적 처치 횟수
            case CompleteType.MonsterKillCount:
                ReportSoicalAchievement("ACHIEVEMENT_ID_MONSTER_KILL_50", counter, 50);
                ReportSoicalAchievement("ACHIEVEMENT_ID_MONSTER_KILL_100", counter, 100);
                ReportSoicalAchievement("ACHIEVEMENT_ID_MONSTER_KILL_200", counter, 200);
                ReportSoicalAchievement("ACHIEVEMENT_ID_MONSTER_KILL_300", counter, 300);
                break;
            // 방어 횟수
            case CompleteType.DefenceCount:
                ReportSoicalAchievement("ACHIEVEMENT_ID_DEFENCE_100", counter, 100);
                ReportSoicalAchievement("ACHIEVEMENT_ID_DEFENCE_500", counter, 500);
                ReportSoicalAchievement("ACHIEVEMENT_ID_DEFENCE_1000", counter, 1000);
                ReportSoicalAchievement("ACHIEVEMENT_ID_DEFENCE_2000", counter, 2000);
                break;
            // 반격 횟수
            case CompleteType.CounterAttackCount:
                ReportSoicalAchievement("ACHIEVEMENT_ID_COUNTER_ATTACK_100", counter, 100);
                ReportSoicalAchievement("ACHIEVEMENT_ID_COUNTER_ATTACK_500", counter, 500);
                ReportSoicalAchievement("ACHIEVEMENT_ID_COUNTER_ATTACK_1000", counter, 1000);
                ReportSoicalAchievement("ACHIEVEMENT_ID_COUNTER_ATTACK_2000", counter, 2000);
                break;
            // 소모품 사용 횟수
            case CompleteType.ConsumableUseCount:
                ReportSoicalAchievement("ACHIEVEMENT_ID_CONSUMABLE_USE_5", counter, 5);
                ReportSoicalAchievement("ACHIEVEMENT_ID_CONSUMABLE_USE_10", counter, 10);
                ReportSoicalAchievement("ACHIEVEMENT_ID_CONSUMABLE_USE_20", counter, 20);
                ReportSoicalAchievement("ACHIEVEMENT_ID_CONSUMABLE_USE_30", counter, 30);
                break;
        }
    }

    private void ReportSoicalAchievement(string id, int currentCount, int maxCount)
    {
        // Skips empty ids and ids SocialManager reports complete, so repeated calls on later
        // progress don't report those again.
        if(currentCount >= maxCount && !string.IsNullOrEmpty(id) && !SocialManager.Instance.IsCompleteAchievement(id))
        {
            SocialManager.Instance.ReportAchievement(id);
        }
    }
}
