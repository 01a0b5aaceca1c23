/*
 * Coupon entry: OnRegistration normalises the input with Utility.CheckCoupon, sends a non-empty
 * result to ActionManager and shows the rewards from its callback. An empty result shows an error
 * box instead. The input is cleared on enable and after each request returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelCouponRegistration : UIPanelBase
{
    public UIInput couponInput;

    void OnEnable()
    {
        InputClear();
    }

    public void OnRegistration()
    {
		string couponString = Utility.CheckCoupon(couponInput.value);
		// A null or empty result counts as an invalid coupon.
		if (false == string.IsNullOrEmpty(couponString))
		{
            ActionManager.instance.OnCouponReward(couponString, (List<ItemInfo> reward_list) =>
			{
				if (null != reward_list)
				{
					Utility.ShowRewardPopup(reward_list);
				}

                // Cleared even when the reward list is null.
                InputClear();
            });
		}
		else
		{
			Utility.ShowMessageBox(Localization.Get("coupon_popup_title_2"), Localization.Get("coupon_inbox_message"), MessageBoxType.OK);
		}
    }

    public void OnClose()
    {
        UISystem.instance.HidePanel(transform);
    }

    void InputClear()
    {
        couponInput.value = string.Empty;
        couponInput.UpdateLabel();
    }
}
