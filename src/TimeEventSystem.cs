/*
 * Drives time-based game rules from a single per-frame clock tick. Init registers a reset handler
 * and an update handler each for ranking, stamina and missions into two multicast delegates. While
 * initialized, Update passes UnbiasedTime's current time to every update handler each frame.
 * ResetInfo runs all reset handlers first, and then UnInit clears both delegates, so Init must be
 * called again before updates resume.
 */
using UnityEngine;
using System;

public class TimeEventSystem : Util.MonoSingleton<TimeEventSystem>
{   
    public delegate void OnResetInfo();
    public delegate void OnUpdate(DateTime nowTime);

    private bool refresh_season_ = false;
    private bool is_init_ = false;
    private OnUpdate onUpdate = null;
    private OnResetInfo onResetInfo = null;

    #region Mission

    private void InitMission()
    {
        onResetInfo += ResetInfoMission;
        onUpdate += UpdateMission;
    }

    private void ResetInfoMission()
    {
        Singleton<MissionSystem>.Instance.ResetInfo();
    }

    private void UpdateMission(DateTime nowTime)
    {
        // 리셋
        DateTime resetDate = Singleton<MissionSystem>.Instance.lastUpdateTime.Date.AddDays(1).Date;
        // resetDate is the midnight after the day of the last update; for example, a last update
        // at 15:00 on the 3rd resets at 00:00 on the 4th.
        if (resetDate <= nowTime)
        {
            Singleton<MissionSystem>.Instance.lastUpdateTime = nowTime;

            // 크리스탈 미션 리셋을 위한 체크
            bool isLongTimeNotPlayer = false;
            // When less than seven days have passed since the reset point, a Monday, or a
            // converted weekday earlier than resetDate's, means a week boundary was crossed; seven
            // days or more always counts as crossed.
            if ((nowTime - resetDate).Days < 7)
            {
                // 다른 요일일 경우 통신 누적 체크를 초기화로 판단
                isLongTimeNotPlayer = (nowTime.DayOfWeek == DayOfWeek.Monday || Utility.ConvertDayOfWeek(nowTime.DayOfWeek) < Utility.ConvertDayOfWeek(resetDate.DayOfWeek));
            }
            else
            {
                // 장기간 미접속일 경우 판단
                isLongTimeNotPlayer = true;
            }
            Singleton<MissionSystem>.Instance.ResetMissionList(isLongTimeNotPlayer);
        }
        else
        {
            // Before the next midnight, only the connection tracking is updated.
            Singleton<MissionSystem>.Instance.UpdateConnectList(nowTime);
        }

        Singleton<MissionSystem>.Instance.UpdateClearNotify();
    }
    #endregion

    #region Ranking

    private void InitRanking()
    {
        onResetInfo += ResetInfoRanking;
        onUpdate += UpdateRanking;
    }

    private void ResetInfoRanking()
    {
        refresh_season_ = false;
    }

    private void UpdateRanking(DateTime nowTime)
    {
        double remain_time = (RankingManager.Instance.finishTime - nowTime).TotalSeconds;

        // refresh_season_ works as a latch: it is set while the season still has time left, and
        // the first tick after finishTime clears it and raises GameInfo.refreshSeasonInfo, so one
        // season end triggers one download. If the season had already ended before any tick saw it
        // running, this path raises nothing.
        if (remain_time <= 0.0)
        {
            if (refresh_season_ == true)
            {
                refresh_season_ = false;

                GameInfo.refreshSeasonInfo = true;
            }
        }
        else
        {
            refresh_season_ = true;
        }

        if (GameInfo.refreshSeasonInfo == true)
        {
            // The flag is cleared before the request is sent, so a failed download is not retried
            // by this loop.
            GameInfo.refreshSeasonInfo = false;

            Util.MonoSingleton<RequestQueue>.Instance.DownloadRankingSeasonInfo((Network.Packets.DownloadRankingSeasonInfoAck ack) => {
                if(ack.errorType == Network.Packets.ErrorType.None)
                {
                    GameInfo.ResetDungeonScore();

                    ActionManager.instance.OnResetRankingList(null);
                }
            });
        }
    }
    #endregion

    #region Stamina

    private void InitStamina()
    {
        onResetInfo += ResetInfoStamina;
        onUpdate += UpdateStamina;
    }

    private void ResetInfoStamina()
    {
        Singleton<Rechargeable>.Instance.ResetInfo();
    }

    private void UpdateStamina(DateTime nowTime)
    {
        if (Singleton<Rechargeable>.Instance.isLoadFromAccountData == false)
            return;

        int count = Singleton<Rechargeable>.Instance.defaultCount;
        if (GlobalValues.staminaDefaultMaxCount > count)
        {
            bool isApply = false;
            // Once maxChargeTime has passed, stamina is filled to the maximum in one step.
            if (Singleton<Rechargeable>.Instance.maxChargeTime <= nowTime)
            {
                isApply = true;
                Singleton<Rechargeable>.Instance.UpdateValue(GlobalValues.staminaDefaultMaxCount);
            }
            else
            {
                // Grants one point for each elapsed charge time and moves nextChargeTime forward
                // by the interval each time. For example, with count 3, max 5, interval 10, next
                // 12:00 and now 12:25: 12:00 gives 4 and sets next to 12:10, then 12:10 gives 5,
                // which reaches the maximum, so nextChargeTime becomes now and the loop stops.
                while (Singleton<Rechargeable>.Instance.nextChargeTime <= nowTime)
                {
                    isApply = true;

                    count = Mathf.Min(count + 1, GlobalValues.staminaDefaultMaxCount);
                    Singleton<Rechargeable>.Instance.UpdateValue(count);

                    if (GlobalValues.staminaDefaultMaxCount <= count)
                    {
                        Singleton<Rechargeable>.Instance.nextChargeTime = nowTime;
                        break;
                    }

                    Singleton<Rechargeable>.Instance.nextChargeTime = Singleton<Rechargeable>.Instance.nextChargeTime.AddMinutes(GlobalValues.staminaChargeIntervalMinute);
                }
            }

            if(isApply == true)
            {
                Messenger.Broadcast("UpdateAssetInfo", MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }
    #endregion

    public void Init()
    {
        is_init_ = true;

        InitRanking();
        InitStamina();
        InitMission();
    }

    public void UnInit()
    {
        is_init_ = false;

        onUpdate = null;
        onResetInfo = null;
    }

    public override void ResetInfo()
    {
        if (onResetInfo != null)
        {
            onResetInfo();
        }

        UnInit();
    }

    void Update()
    {
        if (is_init_ == false)
            return;

        if (onUpdate != null)
        {
            onUpdate(UnbiasedTime.Instance.Now());
        }
    }
}
