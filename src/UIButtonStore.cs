/*
 * Store product button. Setup fills the icon, name, reward text and price from a ProductData; for
 * ad products it also looks up advertisement info, which Update then polls. While the ad is
 * unavailable, the price label shows a cooldown and buying is disabled. When the ad becomes
 * available, the label, price icon and button are restored once. OnBuy shows a confirmation popup
 * whose callback buys through ActionManager and shows rewards if any come back.
 */
using UnityEngine;

public class UIButtonStore : MonoBehaviour
{
	[SerializeField] private UITexture spriteIcon;
	[SerializeField] private UITexture spritePrice;
	[SerializeField] private UILabel labelPrice;
	[SerializeField] private UILabel labelProductReward;
	[SerializeField] private UILabel labelProductName;
	[SerializeField] private UIButton buttonBuy;

	private ProductData productData = null;

	private AdvertisementInfo advertisementInfo = null;

	/// <summary>
	/// Makes the restore in Update run once per switch to available, not every frame.
	/// </summary>
	private bool isRefresh = false;
	
	public void Setup(ProductData data)
	{
		if(data == null)
			return;

		productData = data;

		spritePrice.mainTexture = Utility.GetIconTexture(Utility.GetPurchasePriceSpriteName(data.buyType));
		spriteIcon.mainTexture = Utility.GetIconTexture(Utility.GetProductSpriteName(data.id));
		labelProductName.text = Utility.GetProductName(data.id);
		labelProductReward.text = Utility.GetProductRewardName(data.id);

        buttonBuy.isEnabled = true;

		if(data.buyType == BuyType.AD)
		{
			isRefresh = false;
			// For ad products the price label is left for Update to fill.
			advertisementInfo = Util.MonoSingleton<AdvertisementView>.Instance.FindAdvertisementInfo(data.id);
		}
		else
		{
			labelPrice.text = Utility.GetPurchasePriceName(data.id);
			// Clearing this stops Update's polling when a reused button switches to a paid
			// product.
			advertisementInfo = null;
		}
	}

	public void OnBuy()
	{
		Utility.ShowProductBuyPopup(productData, Buy);
	}

	void Buy()
	{
		ActionManager.instance.BuyProduct(productData, resultList =>
		{
			if(resultList != null && resultList.Count > 0)
			{
				Utility.ShowRewardPopup(resultList);
			}
		});
	}

	void Update()
	{
		if(advertisementInfo != null)
		{
			if(advertisementInfo.isViewEnable == false)
			{
				this.isRefresh = false;
                // Rewritten every frame during the cooldown so the countdown stays current; the
                // price icon is cleared.
                labelPrice.text = Utility.ConvertTimeScore(advertisementInfo.GetCoolTime());
                buttonBuy.isEnabled = false;
				spritePrice.mainTexture = null;
            }
			else
			{
				if(this.isRefresh == false)
				{
					this.isRefresh = true;
					labelPrice.text = Localization.Get("ad_reward");
					
					buttonBuy.isEnabled = true;
					spritePrice.mainTexture = Utility.GetIconTexture(Utility.GetPurchasePriceSpriteName(productData.buyType));
				}
            }
		}
	}
}
