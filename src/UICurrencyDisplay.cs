/*
 * Shows the player's count of one currency, coloured by whether it reaches maxValue, and refreshes
 * on Initialize, on enable and on each "UpdateAssetInfo" message.
 */
using UnityEngine;

public class UICurrencyDisplay : MonoBehaviour
{
	public UISprite		mark;
	public UILabel		currency;

	CurrencyType		currencyType;
	int			maxValue;

	public void Initialize(CurrencyType type, int maxValue = 0)
	{
		currencyType = type;
		this.maxValue = maxValue;

		mark.spriteName = Utility.GetCurrencyIcon(type);
		UpdateAssetInfo();
	}

	void OnEnable()
	{
		Messenger.AddListener("UpdateAssetInfo", UpdateAssetInfo);
		UpdateAssetInfo();
	}

	void OnDisable()
	{
		Messenger.RemoveListener("UpdateAssetInfo", UpdateAssetInfo);
	}

	void UpdateAssetInfo() 
	{
		var count = GameInfo.GetCurrencyCount(currencyType);

		currency.text = count.ToString();
		// With the default maxValue of 0, any count of zero or more gets the abundance colour.
		currency.color = count >= maxValue ? UISystem.instance.GetColorSetting().GetAbundanceColorCurrency(currencyType) :
			UISystem.instance.GetColorSetting().GetLackColorCurrency(currencyType);
	}
}
