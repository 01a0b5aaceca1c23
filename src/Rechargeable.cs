using UnityEngine;
using System;
using Common;

// 해당 클래스에서 clear timer 를 외부에 노출하지 말 것Rechargeable 으로부터..

/// <summary>
/// 충전 가능. 관리.
//  역할 : 스태미나 업데이트 | 충전 시간 갱신 - 로컬 시간 기준, 계정 데이터 스태미나로 저장.
/// </summary>
public class Rechargeable : Singleton<Rechargeable>
{
    [HideInInspector]
    public int defaultCount;            	// 기본 충전 카운트
    
    [HideInInspector]
	public int expandCount;				// 확장 충전 카운트
    
    [HideInInspector]
	public DateTime nextChargeTime = new DateTime();	// 다음 충전 시간

    [HideInInspector]
	public DateTime maxChargeTime = new DateTime();		// 최대시 시간

    private bool _isLoadFromAccountData = false; // 계정 데이터로 부터 로드 되었는지?

	/// <summary>
    /// 계정 데이터로 부터 로드가 완료되었음?
	/// </summary>
	public bool isLoadFromAccountData { get { return _isLoadFromAccountData; } }

    /// <summary>
    /// 기본 충전 카운트와 확장 카운트를 합산한 값. 즉 실제 충전 카운트의 수.
    /// </summary>
    public int currentTotalCount
    {
        get
        {
            return defaultCount + expandCount;
        }
    }

	/// <summary>
	/// 최대 충전 카운트 
	/// </summary>
    public bool isMax
	{
		get
		{
            // Full means only the base count reaches 60; expandCount does not count.
            return defaultCount >= GlobalValues.staminaDefaultMaxCount;
        }
    }

    #region Method

    /// <summary>
    /// 스태미나 업데이트. 충전 시간 갱신 - 로컬 시간 기준
	/// 설명 . 기본 충전 카운트만 업데이트함 (확장은 아님)
    /// </summary>
    /// <param name="value">Value.</param>
    public void UpdateValue(int value)
    {
        // Clamps to at most 60; values above the cap are cut off, not moved to expandCount.
        defaultCount = Mathf.Min(value, GlobalValues.staminaDefaultMaxCount);
    }

    /// <summary>
    /// 스태미나 증가 - 충전
    /// </summary>
    /// <param name="value">Value.</param>
    public void IncreaseValue(int value)
    {
        int total = defaultCount;

        if (total >= GlobalValues.staminaDefaultMaxCount)
        {
            expandCount += value;
        }
        else
        {
            // Overflow goes to expandCount: 55 plus 10 gives 60 base and 5 extra.
            if (total + value > GlobalValues.staminaDefaultMaxCount)
            {
                expandCount += (total + value) - GlobalValues.staminaDefaultMaxCount;
            }

            UpdateValue(total + value);
        }
    }

    /// <summary>
    /// 스태미나 감소 (확장치가 존재)
    /// </summary>
    /// <param name="value">Value.</param>
    public void DecreaseValue(int value)
    {
		// 확장치 존재
        if (this.expandCount > 0)
        {
            // Extra stamina is spent before the base count.
            this.expandCount -= value;
			
			// 확장치 한계 이상
            if (this.expandCount < 0)
            {

                // When extra runs out, the shortfall comes from the base count and 10 minutes of
                // recharge are scheduled per point; a shortfall of 3 gives a full recharge in 30
                // minutes.
                nextChargeTime = UnbiasedTime.Instance.Now().AddMinutes(GlobalValues.staminaChargeIntervalMinute);
				maxChargeTime = UnbiasedTime.Instance.Now().AddMinutes(GlobalValues.staminaChargeIntervalMinute * Mathf.Abs(this.expandCount));
				defaultCount = Mathf.Max(0, defaultCount + this.expandCount); // 차감분 반영
				expandCount = 0;
            }
        }
        else
        {
			// 확장치가 존재하지않음
            int add = 0;

            if (defaultCount - value < 0)
            {
                // add is the amount actually taken from base: 4 left and a cost of 6 gives add 4.
                add = value - Mathf.Abs(defaultCount - value);
            }
            else
            {
                add = value;
            }

            DateTime now = UnbiasedTime.Instance.Now();

            // Starts a new timer if no recharge is pending; otherwise adds 10 minutes per spent
            // point to the current full-recharge time.
            if (nextChargeTime < now)
            {
                nextChargeTime = now.AddMinutes(GlobalValues.staminaChargeIntervalMinute);
                maxChargeTime = now.AddMinutes(GlobalValues.staminaChargeIntervalMinute * add);
            }
            else
            {
                maxChargeTime = maxChargeTime.AddMinutes(GlobalValues.staminaChargeIntervalMinute * add);
            }

            // When the cost is more than what is left, base drops to 0 instead of going negative.
            if (value != add)
            {
                UpdateValue(0);
            }
            else
            {
                defaultCount -= value;
            }
        }
    }

    /// <summary>
    /// 계정 데이터로 부터 로드
    /// </summary>
    public void LoadFromAccountData()
    {
        _isLoadFromAccountData = true;

        if (!string.IsNullOrEmpty(AccountData.Instance.rechargeData.nextChargeTimeString))
        {
            // Parsed with the current culture, which reads the round-trip form SaveToAccountData
            // writes under any culture, and a time saved earlier in the device's culture.
            nextChargeTime = DateTime.Parse(AccountData.Instance.rechargeData.nextChargeTimeString);
        }

        if (!string.IsNullOrEmpty(AccountData.Instance.rechargeData.maxChargeTimeString))
        {
            maxChargeTime = DateTime.Parse(AccountData.Instance.rechargeData.maxChargeTimeString);
        }

        expandCount = AccountData.Instance.rechargeData.expandCount;
        // The base count comes from the account's ap currency, not from rechargeData.
        defaultCount = AccountData.Instance.currency.ap;
    }

    /// <summary>
    /// 계정 데이터로 부터 저장
    /// </summary>
    public void SaveToAccountData()
    {
        AccountData.Instance.rechargeData.nextChargeTimeString = nextChargeTime.ToString("o");
        AccountData.Instance.rechargeData.maxChargeTimeString = maxChargeTime.ToString("o");
        AccountData.Instance.currency.ap = defaultCount;
        AccountData.Instance.rechargeData.expandCount = expandCount;
    }

    /// <summary>
    /// 초기화
    /// </summary>
    public void ResetInfo()
    {
        _isLoadFromAccountData = false;
		defaultCount = 0;
		expandCount= 0;
        nextChargeTime = new DateTime();
        maxChargeTime = new DateTime();
    }

    #endregion

    #region Abstrcats: Singleton

    /// <summary>
    /// 초기화
    /// </summary>
    public override void Init()
    {
    }

    /// <summary>
    /// 초기화 해제
    /// </summary>
    public override void UnInit()
    {
    }

    #endregion
}
