/*
 * Asset bar showing stamina, advanced tickets, gold and cubes. Counts refresh on enable and on
 * each UpdateAssetInfo message, and Update redraws the stamina recharge countdown once per second.
 * The Open methods send button presses to the reborn panel or to the matching cash store page.
 */
using UnityEngine;
using System;

public class UIAsset : MonoBehaviour
{
    [SerializeField]
    UILabel labelAdvancedTicket = null;
    [SerializeField]
    UILabel labelStamina = null;
    [SerializeField]
    UILabel labelGold = null;
    [SerializeField]
    UILabel labelCube = null;
    [SerializeField]
    UILabel labelStaminaState = null;

    /// <summary>
    /// Seconds gathered since the last countdown redraw; reset to zero once it reaches
    /// updateIntervalTime.
    /// </summary>
    float elpasedTime = 0.0f;
    readonly float updateIntervalTime = 1.0f;

    void OnEnable()
    {
        UpdateData();
        Messenger.AddListener("UpdateAssetInfo", UpdateData);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("UpdateAssetInfo", UpdateData);
    }

    void Update()
    {
        elpasedTime += GameTime.deltaTime;
        if (elpasedTime >= updateIntervalTime)
        {
            elpasedTime = 0.0f;

            // ReChargable 타임을 표시 해준다.
            if (Rechargeable.Instance.isMax)
            {
                if (labelStaminaState != null)
                    labelStaminaState.text = "Max";
            }
            else
            {
                DateTime nowTime = UnbiasedTime.Instance.Now();
                // Once the next charge time has passed, the label keeps its last text.
                if (nowTime <= Rechargeable.Instance.nextChargeTime)
                {
                    // Shows minutes and zero-padded seconds, so 4 min 7 s reads "4:07".
                    // TimeSpan.Minutes holds only the minutes part, so hours do not appear.
                    TimeSpan diffTime = Rechargeable.Instance.nextChargeTime - nowTime;
                    if (labelStaminaState != null)
                        labelStaminaState.text = string.Format("{0}:{1:D2}", diffTime.Minutes, diffTime.Seconds);
                }
            }

        }
    }

    void UpdateData()
    {
        // Current over maximum stamina through the gagebar format, followed by "+N" (for example
        // "+3") when expanded stamina exists.
        if (labelStamina != null)
            labelStamina.text = string.Format("{0} {1}",
                Localization.Format("gagebar", Rechargeable.Instance.defaultCount, GlobalValues.staminaDefaultMaxCount),
                Rechargeable.Instance.expandCount > 0 ? string.Format("+{0}", Rechargeable.Instance.expandCount) : string.Empty
                );
        
        if (labelAdvancedTicket != null)
            labelAdvancedTicket.text = GameInfo.GetCurrencyCount(CurrencyType.AdvancedTicket).ToString();

        if (labelGold != null)
            labelGold.text = GameInfo.GetCurrencyCount(CurrencyType.Gold).ToString();

        if (labelCube != null)
            labelCube.text = GameInfo.GetCurrencyCount(CurrencyType.Cube).ToString();

        // Runs one timer step here too, but the countdown label changes only if the interval has
        // already passed.
        Update();
    }

    public void OpenAdvancedTicket()
    {
        Utility.ShowPanelReborn();
    }

    public void OpenStoreStamina()
    {
        Utility.ShowCashStore(ProductType.Stamina);
    }

    public void OpenStoreGold()
    {
        Utility.ShowCashStore(ProductType.Gold);
    }

    public void OpenStoreCube()
    {
        Utility.ShowCashStore(ProductType.Cube);
    }
}
