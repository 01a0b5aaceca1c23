/*
 * Shows the reborn offer for the player's current reborn grade. Each time the panel is enabled it
 * looks up that grade's data and shows the cost and reward slots. Two buttons confirm a free or
 * paid reborn; after the action, "RebornEvent" is broadcast with the rewards received. If no data
 * exists for the grade, the panel closes and returns to the character status panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPanelReborn : UIPanelBase
{
	private List<UIButtonItemData> rewards;
	
	[SerializeField]
	private UIGrid rewardGrid;
	
	[SerializeField]
	private UITexture spriteCurrency;
	
	[SerializeField]
	private UILabel labelCurrency;
	
	private RebornData rebornData = null;
    
	public override void Awake() {
		base.Awake();
		
		// Reward buttons are created once and reused; OnEnable hides any slots beyond
		// rebornData.rewardItems.Length.
		rewards = UIButtonItemBase.CreateButtonList<UIButtonItemData>(rewardGrid.transform, 4, 1);
		rewardGrid.Reposition();
	}

	void OnEnable()
	{
		// Looked up again on every enable, so the cost and rewards follow the grade at the moment
		// the panel is shown.
		rebornData = GameData.instance.GetRebornData(GameInfo.GetRebornPointToRebornGrade());
		
		if (rebornData == null) {
			OnBack();
			return;
		}

		// Cost
		{
			CurrencyType type = Utility.GetCurrencyType(rebornData.buyType);
			if (type == CurrencyType.FREE) {
				spriteCurrency.gameObject.SetActive(false);
			}
			else {
				spriteCurrency.gameObject.SetActive(true);
				spriteCurrency.mainTexture = Utility.GetIconTexture(Utility.GetCurrencyIcon(type));
			}
		}
		labelCurrency.text = Utility.GetPurchasePriceName(rebornData.buyType, rebornData.price.ToString());
		
		// Rewards
		for (int i = 0; i < rewards.Count; i++) {
			if (i < rebornData.rewardItems.Length) {
				rewards[i].gameObject.SetActive(true);
				rewards[i].Setup(rebornData.rewardItems[i]);
			}
			else {
				rewards[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The free path checks only the level, then asks for confirmation before calling
	/// ActionManager.
	/// </summary>
	public void OnRebornFree() {
		if (IsValid(false)) {
			Utility.ShowMessageBox(Localization.Get("reborn"), Localization.Get("reborn_msg"), MessageBoxType.OKCANCEL, () => {
				ActionManager.instance.OnReborn(PriceType.Free, rebornData, (rewardList) => {
					Messenger<List<ItemInfo>>.Broadcast("RebornEvent", rewardList, MessengerMode.DONT_REQUIRE_LISTENER);
				});
			});
		}
	}
	
	public void OnRebornPaid() {
		if (IsValid(true)) {
			Utility.ShowPurchasePopupMessage(Localization.Get("reborn"), Localization.Get("reborn_gem_msg"), rebornData.price, rebornData.buyType, () => {
				ActionManager.instance.OnReborn(PriceType.Paid, rebornData, (rewardList) => {
					Messenger<List<ItemInfo>>.Broadcast("RebornEvent", rewardList, MessengerMode.DONT_REQUIRE_LISTENER);
				});
			});
		}
	}
	
	public void OnBack() {
		UISystem.instance.HidePanel(cachedTransform, false);
		
		Transform statusPanel = UISystem.instance.FindPanel("Panel CharacterStatus");
		if (statusPanel != null) {
			UISystem.instance.ShowPanel(statusPanel.name, false);
		}
	}
	
	/// <summary>
	/// Both paths require the minimum reborn level. A paid reborn with Cash or AD skips the balance
	/// check; any other buy type needs enough of its currency to cover the price, and this method
	/// shows no message when that check fails.
	/// </summary>
	bool IsValid(bool isPaid) {
		if (GameInfo.level < GlobalValues.possibleRebornLevel) {
			Utility.ShowMessageBox(Localization.Get("reborn_fail_title"), Localization.Format("reborn_fail_msg", GlobalValues.possibleRebornLevel), MessageBoxType.OK);
			return false;
		}
		
		if (isPaid) {
			switch(rebornData.buyType) {
				case BuyType.Cash:
				case BuyType.AD:
					return true;
				default:
					return Utility.IsSatisfyCurrency(Utility.GetCurrencyType(rebornData.buyType), rebornData.price);
			}
		}
		
		return true;
	}
}
